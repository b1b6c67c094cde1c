/*
 * Runs the built example as a separate dotnet process, with RELAY_INI_FOLDER pointed at the sample
 * folder beside the test binaries, and checks its exit code, standard output and standard error.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace lorrevia.com.UCS.Relay.Common.Tests
{
	public class ExampleTests
	{
		private static int doRunExample(string inArguments, out string outOutput, out string outError)
		{
			// Example.dll is resolved against the working directory set next, so it has to sit in
			// the test output folder.
			ProcessStartInfo wStartInfo = new ProcessStartInfo("dotnet", "Example.dll " + inArguments);
			wStartInfo.WorkingDirectory = AppContext.BaseDirectory;
			wStartInfo.RedirectStandardOutput = true;
			wStartInfo.RedirectStandardError = true;
			// Set on the child process only, so this process's own RELAY_INI_FOLDER is untouched.
			wStartInfo.Environment["RELAY_INI_FOLDER"] = Path.Combine(AppContext.BaseDirectory, "sample");
			using (Process wProcess = Process.Start(wStartInfo))
			{
				outOutput = wProcess.StandardOutput.ReadToEnd();
				outError = wProcess.StandardError.ReadToEnd();
				wProcess.WaitForExit();
				return wProcess.ExitCode;
			}
		}

		[Fact]
		public void ExamplePrintsTheSampleSettings()
		{
			string wOutput;
			string wError;
			Assert.Equal(0, doRunExample("", out wOutput, out wError));
			Assert.Contains("FQDN localhost", wOutput);
			Assert.Contains("primary owner OWNER1, user relayuser", wOutput);
			Assert.Contains("Owner OWNER1: Enable True", wOutput);
			Assert.DoesNotContain("sample-password", wOutput);
		}

		[Fact]
		public void MissingFolderExitsWithItsMessage()
		{
			string wOutput;
			string wError;
			Assert.Equal(1, doRunExample("-ifp " + Path.Combine(AppContext.BaseDirectory, "missing"), out wOutput, out wError));
			// The message comes from Program's catch of UserException, written to standard error.
			Assert.Contains("Not Found Folde : -ifp", wError);
		}
	}
}
