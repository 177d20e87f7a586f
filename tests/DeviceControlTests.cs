/*
 * Checks DeviceControl's static calls against the scanner file from Scanner, where each test
 * starts with no scanner until Connect writes one.
 */
namespace TeldanexSSEEConverter.Tests {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using RenriLor;
	using RenriLor.DevControl;
	using Xunit;

	public class DeviceControlTests : Scanner {
		private static readonly string firmPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Firmware.dat");

		[Fact]
		public void Init_NoScanner_NeedsInitAgain() {
			// With no scanner file, Init returns NODEVICE and leaves NeedsInit set.
			Assert.Equal(DeviceControl.ErrorCode.NODEVICE, DeviceControl.Init(firmPath, SSType.iX500));
			Assert.True(DeviceControl.NeedsInit);
		}

		[Fact]
		public void InitAndUpdateFirm_ReportEveryStatusAndWriteTheVersion() {
			// Version 1 is older than the firmware's 2, so Init opens a session that Exit is owed
			// for.
			Connect("iX500", 1);
			Assert.Equal(DeviceControl.ErrorCode.NOT_ERROR, DeviceControl.Init(firmPath, SSType.iX500));
			Assert.True(DeviceControl.NeedsExit);

			List<DeviceControl.Progress> reports = new List<DeviceControl.Progress>();
			DeviceControl.UpdCallback callback = progress => { reports.Add(progress); return true; };
			Assert.Equal(DeviceControl.ErrorCode.NOT_ERROR, DeviceControl.UpdateFirm(firmPath, callback));

			// Each KindUpdateStatus value must be reported once, in declaration order.
			Assert.Equal(Enum.GetValues(typeof(DeviceControl.KindUpdateStatus)), reports.ConvertAll(p => p.status).ToArray());
			Assert.Equal(100, reports[reports.Count - 1].percent);
			Assert.Equal("iX500 2", Read());
			// An update leaves NeedsInit set again.
			Assert.True(DeviceControl.NeedsInit);
		}

		[Fact]
		public void Exit_NothingOpen_StaysOwed() {
			// Exit with nothing open returns NOT_INIT, and NeedsExit stays true.
			Assert.Equal(DeviceControl.ErrorCode.NOT_INIT, DeviceControl.Exit());
			Assert.True(DeviceControl.NeedsExit);
		}

		[Fact]
		public void DeviceChange_ConvertsTheScanner() {
			// Without a scanner the result converts to NODEVICE; connected, the model gains EE and
			// keeps its version.
			Assert.Equal(ErrControl.ErrorCode.NODEVICE, ErrControl.Instance.ConvertErrCode_SSDevChg(DeviceControl.DeviceChange()));
			Connect("iX500", 2);
			Assert.Equal(DeviceControl.ErrCodeDeviceChange.SUCCESS, DeviceControl.DeviceChange());
			Assert.Equal("iX500EE 2", Read());
		}
	}
}
