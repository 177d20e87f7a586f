namespace RenriLor.Utility {
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Appends one line a call (time, level, class.method, message) to TeldanexSSEEConverter.log
	/// in the program's folder.
	/// </summary>
	public static class LogManager {
		public enum KindLogLevel {
			INFO,
			ERROR
		}

		private static readonly string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TeldanexSSEEConverter.log");
		private static readonly object logLock = new object();

		/// <summary>
		/// Logs at INFO under the calling class and method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void wi(string message) {
			MethodBase caller = new StackFrame(1).GetMethod();
			WriteLog(caller.DeclaringType.Name, caller.Name, KindLogLevel.INFO, message);
		}

		/// <summary>
		/// Logs at ERROR under the calling class and method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void we(string message) {
			MethodBase caller = new StackFrame(1).GetMethod();
			WriteLog(caller.DeclaringType.Name, caller.Name, KindLogLevel.ERROR, message);
		}

		public static void WriteLog(string className, string methodName, KindLogLevel level, string message) {
			lock (logLock) {
				File.AppendAllText(logPath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}.{3} {4}{5}",
														  DateTime.Now, level, className, methodName, message, Environment.NewLine));
			}
		}
	}
}
