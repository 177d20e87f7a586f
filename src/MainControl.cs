namespace RenriLor {
	using System;
	using System.IO;
	using RenriLor.DevControl;

	/// <summary>
	/// Runs one conversion through DeviceControl and ErrControl, telling the caller each step as it
	/// starts and each firmware update percent.
	/// </summary>
	public class MainControl {
		/// <summary>
		/// The steps of one conversion, in the order they run.
		/// </summary>
		public enum StatusApp {
			ExitApp,
			FirmUp_Init,
			FirmUp_Do,
			FirmUp_End,
			DeviceChange
		}

		/// <summary>
		/// The firmware file shipped beside the program.
		/// </summary>
		private static readonly string firmPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Firmware.dat");

		/// <summary>
		/// Runs of this instance, counted from 1.
		/// </summary>
		private int runCount = 0;

		public ErrControl.ResultText Run(Action<MainControl.StatusApp> onStep, Action<int> onPercent) {
			runCount++;
			DeviceControl.UpdCallback callback = delegate (DeviceControl.Progress progress) {
				onPercent(progress.percent);
				return true;
			};
			ErrControl.ErrorCode code = RunSteps(onStep, callback);

			return ErrControl.Instance.SetErrorTitleAndMessage(code, runCount);
		}

		/// <summary>
		/// Stops at the first step that cannot go on, after making an exit that is owed.
		/// </summary>
		private static ErrControl.ErrorCode RunSteps(Action<MainControl.StatusApp> onStep, DeviceControl.UpdCallback callback) {
			ErrControl err = ErrControl.Instance;

			onStep(MainControl.StatusApp.ExitApp);
			ErrControl.ErrorCode code = err.ConvertErrCode_ExitApp(ControlRenriLorApp.ExitApp());
			if (!err.CanContinue_ExitApp(code)) {
				return code;
			}

			onStep(MainControl.StatusApp.FirmUp_Init);
			code = err.ConvertErrCode_SSFU(DeviceControl.Init(firmPath, SSType.iX500));
			bool canContinue = err.CanContinue_FirmUp_Init(code);

			// NEWVERSION opens no session, so there is nothing to update.
			if (canContinue && DeviceControl.NeedsExit) {
				onStep(MainControl.StatusApp.FirmUp_Do);
				code = err.ConvertErrCode_SSFU(DeviceControl.UpdateFirm(firmPath, callback));
				GC.KeepAlive(callback);
				canContinue = err.CanContinue_FirmUp_Do(code);
			}

			if (canContinue) {
				onStep(MainControl.StatusApp.FirmUp_End);
			}
			if (DeviceControl.NeedsExit) {
				DeviceControl.Exit();
			}
			if (!canContinue) {
				return code;
			}

			onStep(MainControl.StatusApp.DeviceChange);
			code = err.ConvertErrCode_SSDevChg(DeviceControl.DeviceChange());
			err.CanContinue_DeviceChange(code);
			return code;
		}
	}
}
