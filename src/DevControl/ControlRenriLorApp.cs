namespace RenriLor.DevControl {
	using System.Diagnostics;
	using RenriLor.Utility;

	/// <summary>
	/// Ends the scanner's manager application before the conversion.
	/// </summary>
	public class ControlRenriLorApp {
		public enum ApplicationStatus {
			NoStart,
			SuccessEnd,
			FailedEnd
		}

		/// <summary>
		/// Process name of the manager application.
		/// </summary>
		public const string ManagerProcessName = "RenriLorManager";

		private const int ExitWaitMilliseconds = 10000;

		/// <summary>
		/// Asks every running manager to close and waits a bounded time for each.
		/// </summary>
		public static ControlRenriLorApp.ApplicationStatus ExitApp() {
			LogManager.wi("");
			Process[] processes = Process.GetProcessesByName(ManagerProcessName);
			if (processes.Length == 0) {
				return ControlRenriLorApp.ApplicationStatus.NoStart;
			}

			foreach (Process process in processes) {
				process.CloseMainWindow();
				if (!process.WaitForExit(ExitWaitMilliseconds)) {
					LogManager.we("NotEnded=" + process.Id);
					return ControlRenriLorApp.ApplicationStatus.FailedEnd;
				}
			}
			return ControlRenriLorApp.ApplicationStatus.SuccessEnd;
		}
	}
}
