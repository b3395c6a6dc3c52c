using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>Runs the host (stubs/AndroidHost) as the README starts it, with the app's files under HOME, feeds it the
/// commands and returns what it printed; the test projects that drive the app through the host link this file.</summary>
static class HostProcess
{
	public static string Run (string home, string commands, int timeoutMilliseconds, out int exitCode)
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
		Assert.True (host.WaitForExit (timeoutMilliseconds));
		exitCode = host.ExitCode;
		return output;
	}
}
