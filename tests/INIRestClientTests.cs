/*
 * Checks INIRestClient: the UCS client it builds carries the relay environment's settings, is kept
 * until ReleaseClient and is built again afterwards, and a missing settings file, folder or FQDN
 * throws when the client is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Rest;
using Xunit;

namespace lorrevia.com.UCS.Relay.Common.Tests
{
	public class INIRestClientTests : SettingsFolder
	{
		/// <summary>
		/// Builds the client the way Program does: fill the argument dictionary first, then make
		/// EXEArguments from it.
		/// </summary>
		private static INIRestClient doCreateINIRestClient()
		{
			Dictionary<string, string> wArgumentDictionary = new Dictionary<string, string>();
			INIRestClient.SetArgumentDictionary(wArgumentDictionary);
			return new INIRestClient(new EXEArguments(wArgumentDictionary));
		}

		[Fact]
		public void ClientCarriesTheSettingsAndIsMadeAgainAfterRelease()
		{
			File.WriteAllText(doGetPath(INIRelayENV.DefaultFileName), "HttpTimeoutSeconds=15\n");
			INIRelayENV wINIRelayENV = doSaveRelayENV();

			using (INIRestClient wINIRestClient = doCreateINIRestClient())
			{
				UCSRestClient wUCSRestClient = wINIRestClient.UCSRestClient;
				Assert.Equal("relay.localhost", wUCSRestClient.FQDN);
				Assert.Equal(8443, wUCSRestClient.Port);
				// The file's 15 seconds reach the client as 15000 milliseconds.
				Assert.Equal(15000, wUCSRestClient.HttpTimeoutMilliseconds);
				Assert.Equal("OWNER1", wUCSRestClient.PrimaryOwnerCD);
				Assert.Equal("relayuser", wUCSRestClient.UserCD);
				Assert.Equal("secret-word", wUCSRestClient.Password);
				// The same client is returned until ReleaseClient, after which the next read
				// builds a new one.
				Assert.Same(wUCSRestClient, wINIRestClient.UCSRestClient);
				wINIRestClient.ReleaseClient();
				Assert.NotSame(wUCSRestClient, wINIRestClient.UCSRestClient);
			}
			// GetUCSRestClient takes its timeout in milliseconds directly and leaves
			// HttpTimeoutSeconds at 15.
			Assert.Equal(2000, wINIRelayENV.GetUCSRestClient(2000).HttpTimeoutMilliseconds);
			Assert.Equal(15, wINIRelayENV.HttpTimeoutSeconds);
		}

		[Fact]
		public void MissingFolderFileOrFQDNThrows()
		{
			using (INIRestClient wINIRestClient = doCreateINIRestClient())
			{
				// The settings file is looked up when UCSRestClient is read, not when
				// INIRestClient is made, so the file written next is seen by the same client.
				Assert.Equal("Not Found -ini", Assert.Throws<EXEArgumentsErrorException>(() => wINIRestClient.UCSRestClient).Message);
				File.WriteAllText(doGetPath(INIRelayENV.DefaultFileName), "Port=443\n");
				// A file with only Port leaves FQDN empty and fails the setting check.
				Assert.Throws<RelaySettingErrorException>(() => wINIRestClient.UCSRestClient);
			}
			// Overrides the folder that SettingsFolder set; the next test's constructor sets it
			// again.
			Environment.SetEnvironmentVariable("RELAY_INI_FOLDER", doGetPath("missing"));
			using (INIRestClient wINIRestClient = doCreateINIRestClient())
			{
				Assert.Equal("Not Found -ifp", Assert.Throws<EXEArgumentsErrorException>(() => wINIRestClient.UCSRestClient).Message);
			}
		}
	}
}
