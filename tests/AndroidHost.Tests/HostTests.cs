using System;
using System.Diagnostics;
using System.IO;

namespace AndroidHost.Tests
{
	public class HostTests
	{
		/// <summary>Runs the host as the README starts it, with the app's files under a fresh HOME, and returns what it printed.</summary>
		static string Run (string home, string commands)
		{
			var output = HostProcess.Run (home, commands, 120000, out int exitCode);
			Assert.Equal (0, exitCode);
			return output;
		}

		/// <summary>On a first start the app shows the licence agreement; Agree leads through the start and what's-new
		/// screens (skipped) to the home screen with its tiles; started again, it goes straight to home.</summary>
		[Fact]
		public void FirstStartAgreesToTheLicenceAndRestartGoesHome ()
		{
			var home = Directory.CreateTempSubdirectory ("host").FullName;
			var first = Run (home, "screen\ndrag scrollView 540 2000 540 200\ntap agreeBtn\ntap start_screen_skip_btn\ntap start_screen_skip_btn\nscreen\nquit\n");
			var again = Run (home, "screen\nquit\n");
			Directory.Delete (home, true);
			Assert.Contains ("fragment LicenseAgreementFragment", first);
			Assert.Contains ("agreeBtn Button \"Agree\"", first);
			Assert.Contains ("fragment HomeFragment", first);
			Assert.Contains ("home_tile_label TextView \"Sketch on grid\"", first);
			Assert.Contains ("activity HomeActivity", again);
			Assert.DoesNotContain ("LicenseAgreementFragment", again);
			Assert.Contains ("home_tile_label TextView \"Sketch on grid\"", again);
		}
	}
}
