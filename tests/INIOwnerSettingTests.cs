/*
 * Checks owner settings kept as UCSRelaySRV_Setting_<OwnerCD>.ini files: how owners are listed and
 * validated, how a new owner is seeded from the NewOwner.default file, that saves from two objects
 * on one file merge, that Remove deletes both the setting and instance files, how return-code
 * lists are checked and merged, and the working-folder fallback.
 */
using System.IO;
using System.Linq;
using lorrevia.com.Bridge.Common;
using Xunit;

namespace lorrevia.com.UCS.Relay.Common.Tests
{
	public class INIOwnerSettingTests : SettingsFolder
	{
		[Fact]
		public void OwnersAreListedByNameAndAnInvalidCodeThrows()
		{
			// Only Setting_*.ini files are expected to count as owners: the .default and Instance
			// files are skipped, and the result comes out as A1 then B2 although B2 is written
			// first.
			File.WriteAllText(doGetPath("UCSRelaySRV_Setting_B2.ini"), "Enable=False\n");
			File.WriteAllText(doGetPath("UCSRelaySRV_Setting_A1.ini"), "");
			File.WriteAllText(doGetPath("UCSRelaySRV_Setting_NewOwner.default"), "");
			File.WriteAllText(doGetPath("UCSRelaySRV_Instance_C3.ini"), "");

			INIOwnerSetting[] wINIOwnerSettings = INIOwnerSetting.GetINIOwnerSettings();
			Assert.Equal(new[] { "A1", "B2" }, wINIOwnerSettings.Select(inSetting => inSetting.OwnerCD));
			// A1's empty file leaves Enable at its default of true; B2's file sets it to false.
			Assert.True(wINIOwnerSettings[0].Enable);
			Assert.False(wINIOwnerSettings[1].Enable);

			// The hyphen makes the owner code invalid, and listing then throws a UserException
			// naming it.
			File.WriteAllText(doGetPath("UCSRelaySRV_Setting_A-1.ini"), "");
			Assert.Equal("Invalid OwnerCD:A-1", Assert.Throws<UserException>(() => INIOwnerSetting.GetINIOwnerSettings()).Message);
		}

		[Fact]
		public void NewOwnerReadsTheDefaultFile()
		{
			// With no owner code, the setting is expected to take RelayType 300 from the .default
			// file, which reads as RelayTypeCode.Batch.
			File.WriteAllText(doGetPath("UCSRelaySRV_Setting_NewOwner.default"), "RelayType=300\n");
			Assert.Equal(INIOwnerSetting.RelayTypeCode.Batch, new INIOwnerSetting().RelayType);
		}

		[Fact]
		public void OwnerSettingIsSavedAndReadBack()
		{
			// Neither object sets this key, so reading 932 back shows that both saves keep keys
			// they did not change.
			File.WriteAllText(doGetPath("UCSRelaySRV_Setting_OWNER1.ini"), "RedirectEncoding_StandardOutput=932\n");
			INIOwnerSetting wINIOwnerSetting = new INIOwnerSetting("OWNER1");
			// Both objects load the file before either saves; wOther's later save, which changes
			// only CommandArguments, must not undo the first object's changes.
			INIOwnerSetting wOther = new INIOwnerSetting("OWNER1");
			wINIOwnerSetting.Enable = false;
			wINIOwnerSetting.RelayType = INIOwnerSetting.RelayTypeCode.Batch;
			wINIOwnerSetting.CommandPath = "/usr/bin/relay-command";
			wINIOwnerSetting.AcceptReturnCodeString = "0,1";
			wINIOwnerSetting.Save();
			wOther.CommandArguments = "-v";
			wOther.Save();

			INIOwnerSetting wReread = new INIOwnerSetting("OWNER1");
			Assert.Equal(932, wReread.RedirectEncoding_StandardOutput.CodePage);
			Assert.Equal("-v", wReread.CommandArguments);
			Assert.False(wReread.Enable);
			Assert.Equal(INIOwnerSetting.RelayTypeCode.Batch, wReread.RelayType);
			Assert.Equal("/usr/bin/relay-command", wReread.CommandPath);
			Assert.Equal(new[] { 0, 1 }, wReread.AcceptReturnCodes.Select(inReturnCode => inReturnCode.ReturnCode));
		}

		[Fact]
		public void RemoveDeletesSettingAndInstanceFiles()
		{
			INIOwnerSetting wINIOwnerSetting = new INIOwnerSetting("OWNER1");
			wINIOwnerSetting.Save();
			wINIOwnerSetting.INIOwnerInstance.Save();
			wINIOwnerSetting.Remove();
			Assert.False(File.Exists(doGetPath("UCSRelaySRV_Setting_OWNER1.ini")));
			Assert.False(File.Exists(doGetPath("UCSRelaySRV_Instance_OWNER1.ini")));
		}

		/// <summary>
		/// Each row gives the accept list, the not-relay list, the expected message and the
		/// expected NotRelay flag; only the bad entry in the not-relay list sets the flag.
		/// </summary>
		[Theory]
		[InlineData("", "", "AcceptReturnCodes No Values", false)]
		[InlineData("0,,1", "", "ReturnCode Invalid String:<Empty>", false)]
		[InlineData("0", "x", "Invalid ReturnCode String:x", true)]
		[InlineData("-1", "", "Invalid ReturnCode Value:-1", false)]
		[InlineData("0,1", "1", "ReturnCode Duplicated:1", false)]
		public void BadReturnCodeListsThrow(string inAccept, string inNotRelay, string inMessage, bool inNotRelayFlag)
		{
			INIOwnerSetting wINIOwnerSetting = new INIOwnerSetting("OWNER1");
			wINIOwnerSetting.AcceptReturnCodeString = inAccept;
			wINIOwnerSetting.NotRelayReturnCodeString = inNotRelay;
			// The lists are checked when AcceptReturnCodes is read, not when the strings are set.
			ReturnCodeException wException = Assert.Throws<ReturnCodeException>(() => wINIOwnerSetting.AcceptReturnCodes);
			Assert.Equal(inMessage, wException.Message);
			Assert.Equal(inNotRelayFlag, wException.NotRelay);
		}

		[Fact]
		public void ReturnCodesAreSortedWithTheirLists()
		{
			// Spaces around codes are allowed, and the two lists merge into one ascending list: 0,
			// 1, 2, with only 1 marked NotRelay because it came from the second list.
			INIOwnerSetting_ReturnCode[] wReturnCodes = INIOwnerSetting.GetReturnCodes("2, 0", "1");
			Assert.Equal(new[] { 0, 1, 2 }, wReturnCodes.Select(inReturnCode => inReturnCode.ReturnCode));
			Assert.Equal(new[] { false, true, false }, wReturnCodes.Select(inReturnCode => inReturnCode.NotRelay));
		}

		[Fact]
		public void MissingWorkingFolderFallsBackToTheCommandFolder()
		{
			File.WriteAllText(doGetPath("command.sh"), "");
			INIOwnerSetting wINIOwnerSetting = new INIOwnerSetting("OWNER1");
			wINIOwnerSetting.WorkingDirectoryPath = doGetPath("missing");
			wINIOwnerSetting.CommandPath = doGetPath("command.sh");
			// The working folder does not exist, so the expected result is the folder that holds
			// CommandPath, which is the settings folder.
			Assert.Equal(m_FolderPath, wINIOwnerSetting.GetWorkingDirectoryPath());
		}
	}
}
