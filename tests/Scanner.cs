[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TeldanexSSEEConverter.Tests {
	using System;
	using System.IO;

	/// <summary>
	/// The stand-in scanner: a file "MODEL VERSION" named by RENRILOR_DEVICE. The shipped
	/// Firmware.dat holds version 2.
	/// </summary>
	public abstract class Scanner : IDisposable {
		protected readonly string path = Path.GetTempFileName();

		protected Scanner() {
			Environment.SetEnvironmentVariable("RENRILOR_DEVICE", path);
			File.Delete(path);
		}

		protected void Connect(string model, int version) {
			File.WriteAllText(path, model + " " + version + "\n");
		}

		protected string Read() {
			return File.ReadAllText(path).Trim();
		}

		public void Dispose() {
			File.Delete(path);
		}
	}
}
