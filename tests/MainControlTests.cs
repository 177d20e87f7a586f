/*
 * Runs MainControl end to end against the scanner file, recording each announced step and the last
 * update percent.
 */
namespace TeldanexSSEEConverter.Tests {
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using RenriLor;
	using RenriLor.DevControl;
	using TeldanexSSEEConverter.Properties;
	using Xunit;

	public class MainControlTests : Scanner {
		private readonly MainControl mainControl = new MainControl();
		private readonly List<MainControl.StatusApp> steps = new List<MainControl.StatusApp>();
		private int lastPercent = 0;

		/// <summary>
		/// Clears the steps first, since one test calls Run twice on the same instance.
		/// </summary>
		private ErrControl.ResultText Run() {
			steps.Clear();
			return mainControl.Run(steps.Add, percent => lastPercent = percent);
		}

		[Fact]
		public void Run_ConvertsAnIX500() {
			Connect("iX500", 1);
			Assert.False(Run().isError);
			// Version 1 passes through every step, including the firmware update.
			Assert.Equal("ExitApp FirmUp_Init FirmUp_Do FirmUp_End DeviceChange", string.Join(" ", steps));
			Assert.Equal(100, lastPercent);
			Assert.Equal("iX500EE 2", Read());
		}

		[Fact]
		public void Run_NoScanner_StopsWithNoDeviceThenRetry() {
			Assert.Equal(Resources.Str_Msg_ErrPanel_NoDevice, Run().ErrorMessage);
			Assert.Equal("ExitApp FirmUp_Init", string.Join(" ", steps));
			// A second NODEVICE run on this instance gets the retry message, as runCount is now 2.
			Assert.Equal(Resources.Str_Msg_ErrPanel_NoDevice_Retry, Run().ErrorMessage);
		}

		[Fact]
		public void Run_FirmwareCurrent_SkipsUpdateAndConverts() {
			// Firmware is already current, so FirmUp_Do is skipped but the conversion still
			// happens.
			Connect("iX500", 2);
			Assert.False(Run().isError);
			Assert.DoesNotContain(MainControl.StatusApp.FirmUp_Do, steps);
			Assert.Equal("iX500EE 2", Read());
		}

		[Fact]
		public void Run_ClosesTheRunningManager() {
			string manager = Path.Combine(Path.GetTempPath(), ControlRenriLorApp.ManagerProcessName);
			// A copy of sleep named ManagerProcessName runs for 60 seconds, so ExitApp finds it by
			// name and the run must end it.
			File.Copy("/bin/sleep", manager, true);
			Process process = Process.Start(manager, "60");
			Connect("iX500", 2);

			Assert.False(Run().isError);
			Assert.True(process.HasExited);
			Assert.Equal("iX500EE 2", Read());
		}
	}
}
