/*
 * Turns result codes from the device and application layers into one ErrorCode enum, decides per
 * stage whether the flow may go on, and picks the title and message resource strings for the user.
 * DeviceControl and application codes go in through the ConvertErrCode_ methods. The result is
 * then checked by a CanContinue_ method and passed to SetErrorTitleAndMessage. One lazily created
 * instance is shared through Instance, and it holds no state of its own.
 */
namespace RenriLor.DevControl {
	using RenriLor.Utility;
	using TeldanexSSEEConverter.Properties;

	public class ErrControl {
		/// <summary>
		/// Must keep the same numbers as DeviceControl.ErrorCode, because ConvertErrCode_SSFU
		/// converts between them with a plain numeric cast.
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
		/// isError false with empty title and message means success. This is the shape returned by
		/// SetErrorTitleAndMessage and by both helper methods.
		/// </summary>
		public class ResultText {
			public bool isError;
			public string ErrorTitle = "";
			public string ErrorMessage = "";
		}

		private static ErrControl singleInstance = null;
		/// <summary>
		/// Created on first read and reused on every later read.
		/// </summary>
		public static ErrControl Instance {
			get {
				if (singleInstance == null) {
					singleInstance = new ErrControl();
				}
				return singleInstance;
			}
		}

		/// <summary>
		/// Returns the progress text for a stage. A stage without a case returns an empty string.
		/// </summary>
		public string GetProgressStatusText(MainControl.StatusApp status) {
			switch (status) {
				case MainControl.StatusApp.ExitApp: return Resources.Str_Msg_UpdatingPanel_1_ExitApp;
				case MainControl.StatusApp.FirmUp_Init: return Resources.Str_Msg_UpdatingPanel_2_FirmUpInit;
				case MainControl.StatusApp.FirmUp_Do: return Resources.Str_Msg_UpdatingPanel_3_FirmUpDo;
				case MainControl.StatusApp.FirmUp_End: return Resources.Str_Msg_UpdatingPanel_4_FirmUpEnd;
				case MainControl.StatusApp.DeviceChange: return Resources.Str_Msg_UpdatingPanel_5_DeviceChange;
				default:
					return "";
			}
		}

		/// <summary>
		/// NOT_ERROR and NEWVERSION both count as success. Every error case uses the common title.
		/// Codes with no case of their own, such as DIAGNOSTIC_ERROR, TimeOut, Exception and
		/// INTERNAL_ERROR, fall to the default and get the internal-error text.
		/// </summary>
		public ErrControl.ResultText SetErrorTitleAndMessage(ErrControl.ErrorCode err, int runCount) {
			ErrControl.ResultText t = new ErrControl.ResultText();

			switch (err) {
				case ErrControl.ErrorCode.NOT_ERROR:
				case ErrControl.ErrorCode.NEWVERSION:
					t = GetErrorTitleAndMessage_Success();
					break;
				case ErrControl.ErrorCode.DISCONNECTED_DEVICE:
					t.isError = true;
					t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
					t.ErrorMessage = Resources.Str_Msg_ErrPanel_DisconnectedDevice;
					break;
				case ErrControl.ErrorCode.MULTIDEVICE:
					t.isError = true;
					t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
					t.ErrorMessage = Resources.Str_Msg_ErrPanel_MultiDevice;
					break;
				case ErrControl.ErrorCode.NOT_TARGET:
				case ErrControl.ErrorCode.NODEVICE:
					t.isError = true;
					t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
					// A runCount of exactly 1 picks the first no-device message. Any other value,
					// including 0 or 2, picks the retry message.
					if (runCount == 1) {
						t.ErrorMessage = Resources.Str_Msg_ErrPanel_NoDevice;
					} else {
						t.ErrorMessage = Resources.Str_Msg_ErrPanel_NoDevice_Retry;
					}
					break;
				case ErrControl.ErrorCode.RUNNING_MANAGER:
					t.isError = true;
					t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
					t.ErrorMessage = Resources.Str_Msg_ErrPanel_SSEEManagerRunning;
					break;
				case ErrControl.ErrorCode.RUNNING_WIFITOOL:
					t.isError = true;
					t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
					t.ErrorMessage = Resources.Str_Msg_ErrPanel_SSWiFiToolRunning;
					break;
				// All three codes for a device in use elsewhere share one message.
				case ErrControl.ErrorCode.USED_MOBILE:
				case ErrControl.ErrorCode.USED_OTHERPC:
				case ErrControl.ErrorCode.USED_FIRMUPTOOL:
					t.isError = true;
					t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
					t.ErrorMessage = Resources.Str_Msg_ErrPanel_UsedMobileOrOtherPC;
					break;
				case ErrControl.ErrorCode.SHARING_VIOLATION:
					t.isError = true;
					t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
					t.ErrorMessage = Resources.Str_Msg_ErrPanel_SharingViolation;
					break;
				case ErrControl.ErrorCode.InternalError:
				default:
					t = GetErrorTitleAndMessage_InternalError();
					break;
			}

			return t;
		}

		/// <summary>
		/// Same result as the default branch of SetErrorTitleAndMessage.
		/// </summary>
		public ErrControl.ResultText GetErrorTitleAndMessage_InternalError() {
			ErrControl.ResultText t = new ErrControl.ResultText();

			t.isError = true;
			t.ErrorTitle = Resources.Str_Msg_ErrPanel_Common_T;
			t.ErrorMessage = Resources.Str_Msg_ErrPanel_InternalError;
			return t;
		}

		/// <summary>
		/// Success result: isError is false and both texts are empty.
		/// </summary>
		public ErrControl.ResultText GetErrorTitleAndMessage_Success() {
			ErrControl.ResultText t = new ErrControl.ResultText();

			t.isError = false;
			t.ErrorTitle = "";
			t.ErrorMessage = "";
			return t;
		}

		/// <summary>
		/// Only NOT_ERROR lets the flow continue. Any other code is logged as an error and stops
		/// it.
		/// </summary>
		public bool CanContinue_ExitApp(ErrControl.ErrorCode errCode) {
			if (errCode != ErrControl.ErrorCode.NOT_ERROR) {
				LogManager.we("ExitApp=" + errCode.ToString());
				return false;
			}

			LogManager.wi("ExitApp Success=" + errCode.ToString());
			return true;
		}

		/// <summary>
		/// Same rule as CanContinue_ExitApp: only NOT_ERROR passes.
		/// </summary>
		public bool CanContinue_DeviceChange(ErrControl.ErrorCode errCode) {
			if (errCode != ErrControl.ErrorCode.NOT_ERROR) {
				LogManager.we("DeviceChange=" + errCode.ToString());
				return false;
			}

			LogManager.wi("DeviceChange Success=" + errCode.ToString());
			return true;
		}

		/// <summary>
		/// NEWVERSION also lets the flow continue and is logged as a success.
		/// </summary>
		public bool CanContinue_FirmUp_Init(ErrControl.ErrorCode errCode) {
			if (errCode == ErrControl.ErrorCode.NOT_ERROR || errCode == ErrControl.ErrorCode.NEWVERSION) {
				LogManager.wi("FirmUp_Init Success=" + errCode.ToString());
				return true;
			}

			LogManager.we("FirmUp_Init=" + errCode.ToString());
			return false;
		}

		/// <summary>
		/// Accepts the same two codes as CanContinue_FirmUp_Init.
		/// </summary>
		public bool CanContinue_FirmUp_Do(ErrControl.ErrorCode errCode) {
			if (errCode == ErrControl.ErrorCode.NOT_ERROR || errCode == ErrControl.ErrorCode.NEWVERSION) {
				LogManager.wi("UpdateFirm Success=" + errCode.ToString());
				return true;
			}
			LogManager.we("UpdateFirm=" + errCode.ToString());
			return false;
		}

		/// <summary>
		/// NoStart and SuccessEnd map to NOT_ERROR. Every other application status is reported as
		/// RUNNING_MANAGER.
		/// </summary>
		public ErrControl.ErrorCode ConvertErrCode_ExitApp(ControlRenriLorApp.ApplicationStatus errCode) {
			if (errCode == ControlRenriLorApp.ApplicationStatus.NoStart || errCode == ControlRenriLorApp.ApplicationStatus.SuccessEnd) {
				return ErrControl.ErrorCode.NOT_ERROR;
			}
			return ErrControl.ErrorCode.RUNNING_MANAGER;
		}

		/// <summary>
		/// A numeric cast, so 17 (USED_OTHERPC) stays 17 (USED_OTHERPC). It is correct only while
		/// both enums keep the same numbering.
		/// </summary>
		public ErrControl.ErrorCode ConvertErrCode_SSFU(DeviceControl.ErrorCode errCode) {
			return (ErrControl.ErrorCode)errCode;
		}

		/// <summary>
		/// Maps by name because the numbering differs between the two enums. DeviceControl's
		/// INTERNAL_ERROR and any value not listed fall through to INTERNAL_ERROR (4), not
		/// InternalError (22).
		/// </summary>
		public ErrControl.ErrorCode ConvertErrCode_SSDevChg(DeviceControl.ErrCodeDeviceChange errCode) {
			switch (errCode) {
				case DeviceControl.ErrCodeDeviceChange.SUCCESS:
					return ErrControl.ErrorCode.NOT_ERROR;
				case DeviceControl.ErrCodeDeviceChange.DIAGNOSTIC_ERROR:
					return ErrControl.ErrorCode.DIAGNOSTIC_ERROR;
				case DeviceControl.ErrCodeDeviceChange.MULTIDEVICE:
					return ErrControl.ErrorCode.MULTIDEVICE;
				case DeviceControl.ErrCodeDeviceChange.NODEVICE:
					return ErrControl.ErrorCode.NODEVICE;
				case DeviceControl.ErrCodeDeviceChange.RUNNING_WIFITOOL:
					return ErrControl.ErrorCode.RUNNING_WIFITOOL;
				case DeviceControl.ErrCodeDeviceChange.SHARING_VIOLATION:
					return ErrControl.ErrorCode.SHARING_VIOLATION;
				case DeviceControl.ErrCodeDeviceChange.USED_MOBILE:
					return ErrControl.ErrorCode.USED_MOBILE;
				case DeviceControl.ErrCodeDeviceChange.USED_OTHERPC:
					return ErrControl.ErrorCode.USED_OTHERPC;
				case DeviceControl.ErrCodeDeviceChange.TimeOut:
					return ErrControl.ErrorCode.TimeOut;
				case DeviceControl.ErrCodeDeviceChange.Exception:
					return ErrControl.ErrorCode.Exception;
			}
			return ErrControl.ErrorCode.INTERNAL_ERROR;
		}
	}
}
