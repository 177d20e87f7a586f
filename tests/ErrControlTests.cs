/*
 * Checks how ErrControl maps DeviceControl and ControlRenriLorApp results to its own ErrorCode,
 * which texts it picks for a code and run number, and the line LogManager writes for a refused
 * step.
 */
namespace TeldanexSSEEConverter.Tests {
	using System;
	using System.IO;
	using RenriLor.DevControl;
	using TeldanexSSEEConverter.Properties;
	using Xunit;

	public class ErrControlTests {
		private readonly ErrControl err = ErrControl.Instance;

		[Fact]
		public void SetErrorTitleAndMessage_ChoosesTextByCodeAndRun() {
			// On run 1, NODEVICE gives the plain no-device message; NOT_TARGET on run 2 is an
			// error with the common title and the retry message.
			Assert.Equal(Resources.Str_Msg_ErrPanel_NoDevice, err.SetErrorTitleAndMessage(ErrControl.ErrorCode.NODEVICE, 1).ErrorMessage);
			ErrControl.ResultText retry = err.SetErrorTitleAndMessage(ErrControl.ErrorCode.NOT_TARGET, 2);
			Assert.True(retry.isError);
			Assert.Equal(Resources.Str_Msg_ErrPanel_Common_T, retry.ErrorTitle);
			Assert.Equal(Resources.Str_Msg_ErrPanel_NoDevice_Retry, retry.ErrorMessage);
			// NEWVERSION counts as success, while FAILED_UPDATE shows the internal-error message.
			Assert.False(err.SetErrorTitleAndMessage(ErrControl.ErrorCode.NEWVERSION, 1).isError);
			Assert.Equal(Resources.Str_Msg_ErrPanel_InternalError, err.SetErrorTitleAndMessage(ErrControl.ErrorCode.FAILED_UPDATE, 1).ErrorMessage);
		}

		[Fact]
		public void ConvertErrCode_SSFU_KeepsEveryName() {
			foreach (DeviceControl.ErrorCode code in Enum.GetValues(typeof(DeviceControl.ErrorCode))) {
				// Each DeviceControl.ErrorCode must map to an ErrControl.ErrorCode of the same
				// name, so a value added to one enum alone fails here.
				Assert.Equal(code.ToString(), err.ConvertErrCode_SSFU(code).ToString());
			}
		}

		[Fact]
		public void ConvertErrCode_SSDevChg_MapsByName() {
			foreach (DeviceControl.ErrCodeDeviceChange code in Enum.GetValues(typeof(DeviceControl.ErrCodeDeviceChange))) {
				// SUCCESS is the one name that changes, to NOT_ERROR; a value outside the enum,
				// such as 99, becomes INTERNAL_ERROR.
				string expected = code == DeviceControl.ErrCodeDeviceChange.SUCCESS ? "NOT_ERROR" : code.ToString();
				Assert.Equal(expected, err.ConvertErrCode_SSDevChg(code).ToString());
			}
			Assert.Equal(ErrControl.ErrorCode.INTERNAL_ERROR, err.ConvertErrCode_SSDevChg((DeviceControl.ErrCodeDeviceChange)99));
		}

		[Fact]
		public void ConvertErrCode_ExitApp_OnlyAnEndedManagerGoesOn() {
			// A manager that never ran and one that closed both let the run go on; only FailedEnd
			// becomes RUNNING_MANAGER.
			Assert.Equal(ErrControl.ErrorCode.NOT_ERROR, err.ConvertErrCode_ExitApp(ControlRenriLorApp.ApplicationStatus.NoStart));
			Assert.Equal(ErrControl.ErrorCode.NOT_ERROR, err.ConvertErrCode_ExitApp(ControlRenriLorApp.ApplicationStatus.SuccessEnd));
			Assert.Equal(ErrControl.ErrorCode.RUNNING_MANAGER, err.ConvertErrCode_ExitApp(ControlRenriLorApp.ApplicationStatus.FailedEnd));
		}

		[Fact]
		public void LogManager_WritesCallerClassAndMethod() {
			// The last log line must name ErrControl.CanContinue_DeviceChange, the caller
			// LogManager reads from the stack.
			err.CanContinue_DeviceChange(ErrControl.ErrorCode.NODEVICE);
			string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TeldanexSSEEConverter.log"));
			Assert.Contains("ERROR ErrControl.CanContinue_DeviceChange DeviceChange=NODEVICE", lines[lines.Length - 1]);
		}
	}
}
