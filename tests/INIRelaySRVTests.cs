/*
 * Checks the service settings file: saving one change keeps the other keys, the file in the
 * current folder is read when the settings folder has none, a batch limit of -1 stands for no
 * limit, relay file names get the time and a GUID filled in, and the default worker count follows
 * the number of owners.
 */
using System.IO;
using Xunit;

namespace lorrevia.com.UCS.Relay.Common.Tests
{
	public class INIRelaySRVTests : SettingsFolder
	{
		[Fact]
		public void SavedChangeIsReadBackAndOtherKeysKeepTheirValues()
		{
			// Only NodeInfoRefreshIntervalMinutes changes, so GetMaximumCount keeps 50 from the
			// file and WorkerThreadIntervalMilliSeconds keeps its default of 1000.
			File.WriteAllText(doGetPath(INIRelaySRV.DefaultFileName), "GetMaximumCount=50\n");
			INIRelaySRV wINIRelaySRV = new INIRelaySRV();
			wINIRelaySRV.NodeInfoRefreshIntervalMinutes = 5;
			wINIRelaySRV.Save();

			INIRelaySRV wReread = new INIRelaySRV();
			Assert.Equal(5, wReread.NodeInfoRefreshIntervalMinutes);
			Assert.Equal(50, wReread.GetMaximumCount);
			Assert.Equal(1000, wReread.WorkerThreadIntervalMilliSeconds);
		}

		[Fact]
		public void FileInTheCurrentFolderIsTakenWhenTheSettingsFolderHasNone()
		{
			// The current folder is process-wide; it is restored in finally so the tests after
			// this one start from the same folder.
			string wCurrentFolder = Directory.GetCurrentDirectory();
			string wOtherFolder = Directory.CreateDirectory(doGetPath("current")).FullName;
			File.WriteAllText(Path.Combine(wOtherFolder, INIRelaySRV.DefaultFileName), "GetMaximumCount=7\n");
			try
			{
				Directory.SetCurrentDirectory(wOtherFolder);
				Assert.Equal(7, new INIRelaySRV().GetMaximumCount);
			}
			finally
			{
				Directory.SetCurrentDirectory(wCurrentFolder);
			}
		}

		[Fact]
		public void NoBatchLimitIsKeptAsMinusOne()
		{
			File.WriteAllText(doGetPath(INIRelaySRV.DefaultFileName), "BatchMaximumCount=-1\n");
			// -1 in the file reads as int.MaxValue, and saving int.MaxValue writes -1 back; saving
			// 20 first makes that last save a real change to the file.
			Assert.Equal(int.MaxValue, new INIRelaySRV().BatchMaximumCount);

			INIRelaySRV wINIRelaySRV = new INIRelaySRV();
			wINIRelaySRV.BatchMaximumCount = 20;
			wINIRelaySRV.Save();
			wINIRelaySRV.BatchMaximumCount = int.MaxValue;
			wINIRelaySRV.Save();
			Assert.Contains("BatchMaximumCount=-1", File.ReadAllLines(doGetPath(INIRelaySRV.DefaultFileName)));
		}

		[Fact]
		public void RelayFilePathTakesTimeAndGUID()
		{
			INIRelaySRV wINIRelaySRV = new INIRelaySRV();
			wINIRelaySRV.RelayFolderPath = m_FolderPath;
			// Both %TIME% and %GUID% must be replaced, and two calls must give different paths.
			wINIRelaySRV.RelayFileName = "Relay_%TIME%_%GUID%.json";
			string wFirstPath = wINIRelaySRV.GetRelayFilePath();
			Assert.Equal(m_FolderPath, Path.GetDirectoryName(wFirstPath));
			Assert.DoesNotContain("%", wFirstPath);
			Assert.NotEqual(wFirstPath, wINIRelaySRV.GetRelayFilePath());
		}

		[Fact]
		public void DefaultWorkerThreadCountFollowsTheOwnerCount()
		{
			new INIOwnerSetting("OWNER1").Save();
			// With no WorkerThreadCount in the file, the default is expected to equal the number
			// of saved owner settings: 1, then 2.
			Assert.Equal(1, new INIRelaySRV().WorkerThreadCount);
			new INIOwnerSetting("OWNER2").Save();
			Assert.Equal(2, new INIRelaySRV().WorkerThreadCount);
		}
	}
}
