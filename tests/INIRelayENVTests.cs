/*
 * Checks the relay environment file: saved values read back while keys not set keep their values,
 * the sign-in values stay encrypted on disk, an empty FQDN fails the setting check, and IsABM is
 * matched on the primary owner code.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace lorrevia.com.UCS.Relay.Common.Tests
{
	public class INIRelayENVTests : SettingsFolder
	{
		[Fact]
		public void SavedSettingsComeBackAndSignInCodesStayEncrypted()
		{
			FileInfo wFileInfo = new FileInfo(doGetPath(INIRelayENV.DefaultFileName));
			// HttpTimeoutSeconds=30 is not set by doSaveRelayENV, so reading 30 back shows the
			// save keeps it, while the FQDN written here is replaced.
			File.WriteAllText(wFileInfo.FullName, "FQDN=old.localhost\nHttpTimeoutSeconds=30\n");
			doSaveRelayENV();

			INIRelayENV wReread = new INIRelayENV();
			Assert.Equal("relay.localhost", wReread.FQDN);
			Assert.Equal(8443, wReread.Port);
			Assert.Equal(30, wReread.HttpTimeoutSeconds);
			Assert.Equal("OWNER1", wReread.PrimaryOwnerCD);
			Assert.Equal("relayuser", wReread.UserCD);
			Assert.Equal("secret-word", wReread.Password);
			// Exactly one line starts with AuthKey=, and none of the three sign-in values appears
			// in it as plain text.
			string wAuthKeyLine = File.ReadAllLines(wFileInfo.FullName).Single(inLine => inLine.StartsWith("AuthKey="));
			Assert.DoesNotContain("OWNER1", wAuthKeyLine);
			Assert.DoesNotContain("relayuser", wAuthKeyLine);
			Assert.DoesNotContain("secret-word", wAuthKeyLine);
		}

		[Fact]
		public void EmptyFQDNFailsTheCheck()
		{
			// The file was never written, so FQDN is empty and the check throws.
			INIRelayENV wINIRelayENV = new INIRelayENV(new FileInfo(doGetPath(INIRelayENV.DefaultFileName)));
			Assert.Throws<RelaySettingErrorException>(() => wINIRelayENV.CheckSetting2Throw());
		}

		[Fact]
		public void ABMIsKnownWhateverItsCase()
		{
			INIRelayENV wINIRelayENV = new INIRelayENV(new FileInfo(doGetPath(INIRelayENV.DefaultFileName)));
			// Case is ignored but the match is exact: "Abm" counts, "abm1" does not.
			wINIRelayENV.PrimaryOwnerCD = "Abm";
			Assert.True(wINIRelayENV.IsABM);
			wINIRelayENV.PrimaryOwnerCD = "abm1";
			Assert.False(wINIRelayENV.IsABM);
		}
	}
}
