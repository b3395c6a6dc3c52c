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
			var start = new ProcessStartInfo ("dotnet", "\"" + Path.Combine (AppContext.BaseDirectory, "AndroidHost.dll") + "\"") {
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			start.Environment ["HOME"] = home;
			using var host = Process.Start (start);
			host.ErrorDataReceived += (s, e) => { };
			host.BeginErrorReadLine ();
			host.StandardInput.Write (commands);
			host.StandardInput.Close ();
			var output = host.StandardOutput.ReadToEnd ();
			Assert.True (host.WaitForExit (120000));
			Assert.Equal (0, host.ExitCode);
			return output;
		}

		/// <summary>On a first start the app shows the licence agreement (the start screen's licence fragment with its Agree button).</summary>
		[Fact]
		public void FirstStartShowsTheLicenceAgreement ()
		{
			var home = Directory.CreateTempSubdirectory ("host").FullName;
			var screen = Run (home, "screen\nquit\n");
			Directory.Delete (home, true);
			Assert.Contains ("activity StartupActivity", screen);
			Assert.Contains ("fragment LicenseAgreementFragment", screen);
			Assert.Contains ("agreeBtn Button \"Agree\"", screen);
		}
	}
}
