/*
 * Wraps native firmware-update and device-change calls in static methods that log failures and
 * turn managed exceptions into error codes instead of letting them escape. Init, UpdateFirm and
 * Exit call one native module and share two static flags, NeedsInit and NeedsExit, which record
 * whether a native exit is still owed. Each of their setters writes the other flag as the opposite
 * value. SSFU_LastErr keeps the last native result that Init or UpdateFirm got back. DeviceChange
 * calls a separate native module, touches none of the shared flags and reports through its own
 * enum.
 */
namespace RenriLor.DevControl {
	using System;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using RenriLor.Utility;

	public class DeviceControl {
		/// <summary>
		/// Result codes of the device-change native call. They are numbered from 0 in declared
		/// order, so NODEVICE is 1 here but 5 in ErrorCode, and ErrControl has to map them by name
		/// rather than by a cast.
		/// </summary>
		public enum ErrCodeDeviceChange {
			SUCCESS,
			NODEVICE,
			MULTIDEVICE,
			INTERNAL_ERROR,
			RUNNING_WIFITOOL,
			SHARING_VIOLATION,
			USED_OTHERPC,
			USED_MOBILE,
			DIAGNOSTIC_ERROR,
			Exception,
			TimeOut
		}

		/// <summary>
		/// Result codes of the RenriLorFirmUp.dll entry points. This must stay numbered exactly
		/// like ErrControl.ErrorCode.
		/// </summary>
		public enum ErrorCode {
			NOT_ERROR,
			INVALID_PARAMETER,
			RUNNING_MANAGER,
			RUNNING_WIFITOOL,
			INTERNAL_ERROR,
			NODEVICE,
			MULTIDEVICE,
			NOT_TARGET,
			/// <summary>
			/// The explicit values match the implicit positions, so the members run from 0 to 22
			/// without gaps. For example, USED_OTHERPC is 17 here and also 17 in
			/// ErrControl.ErrorCode.
			/// </summary>
			SHARING_VIOLATION = 8,
			DIAGNOSTIC_ERROR = 9,
			NEWVERSION = 10,
			USED_MOBILE,
			NOT_INIT,
			DISCONNECTED_DEVICE,
			FAILED_UPDATE,
			ERROR_SUBVERSION,
			BATTERY_EMPTY,
			USED_OTHERPC,
			USED_FIRMUPTOOL,
			WIFISWITCH_ON,
			Exception,
			TimeOut,
			InternalError
		}

		/// <summary>
		/// Phase reported to the update callback through Progress.status.
		/// </summary>
		public enum KindUpdateStatus {
			INITIALIZING,
			PREPROCESSING,
			UPDATING,
			POSTPROCRSSING,
			FINALIZING,
			UNINITIALIZING
		}

		/// <summary>
		/// Becomes true only after a successful native init. It is always written through
		/// ResultInit so that NeedsExit follows it.
		/// </summary>
		private static bool resultInit = false;
		/// <summary>
		/// Both flags start out true. From the first write through a setter onward, they are kept
		/// opposite.
		/// </summary>
		private static bool needsInit = true;
		private static bool needsExit = true;
		/// <summary>
		/// Holds only results that the native call returned. The Exception and TimeOut codes made
		/// in the catch blocks are never stored here.
		/// </summary>
		private static DeviceControl.ErrorCode lastErr = DeviceControl.ErrorCode.NOT_ERROR;

		/// <summary>
		/// Cdecl lets the native update call back into this delegate. The delegate instance passed
		/// in must stay referenced until SSFU_UpdateFirm returns, because the garbage collector
		/// does not track the native pointer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate bool UpdCallback(DeviceControl.Progress progress);

		/// <summary>
		/// Passed by value to the callback. A C# struct is laid out sequentially by default, so the
		/// order of the fields is part of the native contract.
		/// </summary>
		public struct Progress {
			public DeviceControl.KindUpdateStatus status;
			public int percent;
		}

		[DllImport("RenriLorFirmUp.dll")]
		private static extern DeviceControl.ErrorCode SSFU_Init(string firmPath, SSType SStype);

		/// <summary>
		/// Writing true sets NeedsExit to true and NeedsInit to false. Writing false sets NeedsExit
		/// to false and NeedsInit to true.
		/// </summary>
		private static bool ResultInit {
			get { return resultInit; }
			set {
				resultInit = value;
				NeedsExit = value;
			}
		}

		public static bool NeedsInit {
			get { return needsInit; }
			private set {
				needsInit = value;
				needsExit = !value;
			}
		}

		public static bool NeedsExit {
			get { return needsExit; }
			private set {
				needsExit = value;
				needsInit = !value;
			}
		}

		public static DeviceControl.ErrorCode SSFU_LastErr {
			get { return lastErr; }
			private set { lastErr = value; }
		}


		/// <summary>
		/// Clears ResultInit first, so a failed or throwing native init leaves NeedsInit true. If
		/// the call throws, Exit is called and Exception is returned without updating SSFU_LastErr.
		/// Any other non-NOT_ERROR result is logged and returned. Only NOT_ERROR sets ResultInit,
		/// which makes NeedsExit true.
		/// </summary>
		public static DeviceControl.ErrorCode Init(string firmUpdateModulePath, SSType connectScanSnapType) {
			LogManager.wi("");
			DeviceControl.ErrorCode result = DeviceControl.ErrorCode.NOT_ERROR;

			ResultInit = false;

			try {
				result = SSFU_Init(firmUpdateModulePath, connectScanSnapType);
				SSFU_LastErr = result;
			} catch (Exception e) {
				LogManager.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									LogManager.KindLogLevel.ERROR,
									string.Format(" {0}", "Exception:" + e.GetType().FullName));
				Exit();
				return ErrorCode.Exception;
			}

			if (result != DeviceControl.ErrorCode.NOT_ERROR) {
				LogManager.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									LogManager.KindLogLevel.ERROR,
									string.Format(" {0}", "ErrCode:" + result.ToString()));
			} else {
				ResultInit = true;
			}

			return result;
		}

		[DllImport("RenriLorFirmUp.dll")]
		private static extern DeviceControl.ErrorCode SSFU_Exit();

		/// <summary>
		/// Raises NeedsExit before the call, so the flag still says an exit is owed when the native
		/// call throws or returns an error. Only a NOT_ERROR result clears it, which also sets
		/// NeedsInit true. SSFU_LastErr is not changed here.
		/// </summary>
		public static DeviceControl.ErrorCode Exit() {
			LogManager.wi("");
			DeviceControl.ErrorCode result = DeviceControl.ErrorCode.NOT_ERROR;

			NeedsExit = true;

			try {
				result = SSFU_Exit();
			} catch (Exception e) {

				LogManager.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									LogManager.KindLogLevel.ERROR,
									string.Format(" {0}", "Exception:" + e.GetType().FullName));

				return ErrorCode.Exception;
			}

			if (result != DeviceControl.ErrorCode.NOT_ERROR) {
				LogManager.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									LogManager.KindLogLevel.ERROR,
									string.Format(" {0}", "ErrCode:" + result.ToString()));
			} else {
				NeedsExit = false;
			}

			return result;
		}

		[DllImport("RenriLorFirmUp.dll")]
		private static extern DeviceControl.ErrorCode SSFU_UpdateFirm(string firmPath, DeviceControl.UpdCallback callback);

		/// <summary>
		/// NeedsExit stays raised only while the native update runs. Once the call returns, the
		/// flag is cleared whatever code came back, so a returned error does not leave an exit
		/// owed. If the thread is aborted during the call, Exit is called and TimeOut is returned.
		/// Any other exception also calls Exit and returns Exception.
		/// </summary>
		public static DeviceControl.ErrorCode UpdateFirm(string firmPath, DeviceControl.UpdCallback callback) {
			LogManager.wi("");
			DeviceControl.ErrorCode result = DeviceControl.ErrorCode.NOT_ERROR;

			NeedsExit = true;

			try {
				result = SSFU_UpdateFirm(firmPath, callback);
				SSFU_LastErr = result;
				NeedsExit = false;
			} catch (System.Threading.ThreadAbortException) {
				LogManager.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									LogManager.KindLogLevel.ERROR, string.Format(" {0}", "ErrCode:TimeOut"));
				Exit();
				// Forced false after Exit, because Exit leaves NeedsExit true when its own native
				// call fails.
				NeedsExit = false;

				return ErrorCode.TimeOut;
			} catch (Exception e) {
				LogManager.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									LogManager.KindLogLevel.ERROR,
									string.Format(" {0}", "Exception:" + e.GetType().FullName));
				Exit();
				NeedsExit = false;

				return ErrorCode.Exception;
			}

			if (result != DeviceControl.ErrorCode.NOT_ERROR) {
				LogManager.WriteLog(MethodBase.GetCurrentMethod().DeclaringType.Name,
									MethodBase.GetCurrentMethod().Name,
									LogManager.KindLogLevel.ERROR,
									string.Format(" {0}", "ErrCode:" + result.ToString()));
			}

			return result;
		}

		[DllImport("RenriLorDevChg.dll")]
		private static extern DeviceControl.ErrCodeDeviceChange SSDevChgProc();

		/// <summary>
		/// Maps a thread abort to TimeOut and any other exception to Exception. A non-SUCCESS
		/// native result is logged and returned unchanged.
		/// </summary>
		public static DeviceControl.ErrCodeDeviceChange DeviceChange() {
			LogManager.wi("");
			DeviceControl.ErrCodeDeviceChange result = DeviceControl.ErrCodeDeviceChange.SUCCESS;

			try {
				result = SSDevChgProc();
			} catch (System.Threading.ThreadAbortException) {
				LogManager.we("Exception=ThreadAbortException");
				return ErrCodeDeviceChange.TimeOut;
			} catch (Exception e) {
				LogManager.we("Exception=" + e.GetType().FullName);
				return ErrCodeDeviceChange.Exception;
			}

			if (result != DeviceControl.ErrCodeDeviceChange.SUCCESS) {
				LogManager.we("ErrCode=" + result.ToString());
			}

			return result;
		}

	}
}
