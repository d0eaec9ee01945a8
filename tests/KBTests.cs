/*
 * Shows a Host form, calls KB and checks the key events the form records in KeysSeen, waiting for
 * them with Pump.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace WjDataGrid.Tests
{
	public class KBTests
	{
		[Fact]
		public void Send_PressesEachKeyThenReleasesThemInReverseOrder()
		{
			using (Host Host = new Host())
			{
				Host.List(0).Focus();
				KB.Send((byte) 65);
				KB.Send((byte) 16, (byte) 66);
				KB.Send((byte) 17, (byte) 16, (byte) 67);
				// One-, two- and three-key calls give 2 + 4 + 6 = 12 events.
				Host.Pump(() => Host.KeysSeen.Count == 12);
				Assert.Equal(new[] {
					"down A", "up A",
					"down ShiftKey", "down B", "up B", "up ShiftKey",
					"down ControlKey", "down ShiftKey", "down C", "up C", "up ShiftKey", "up ControlKey" }, Host.KeysSeen);
			}
		}

		[Fact]
		public void CaptureForm_PressesPrintScreenAboveVersionFour()
		{
			Assert.Equal(Environment.OSVersion.Version.Major, KB.GetOsMajorVersion());
			using (Host Host = new Host())
			{
				KB.CaptureForm();
				// The first recorded event must be the key-down; Pump waits again, up to three
				// seconds, for its key-up.
				Assert.True(Host.Pump(() => Host.KeysSeen.Count > 0));
				Assert.Equal("down PrintScreen", Host.KeysSeen[0]);
				Assert.True(Host.Pump(() => Host.KeysSeen.Contains("up PrintScreen")));
			}
		}
	}
}
