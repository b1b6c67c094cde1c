/*
 * Base for the settings tests: each test gets a new temporary folder, made the settings folder
 * through RELAY_INI_FOLDER and the shared INIRelaySRV instance's OwnerFolderPath, and deleted with
 * its contents on Dispose. Because both settings are process-wide, the assembly attribute turns
 * off parallel test runs.
 */
using System;
using System.IO;
using lorrevia.com.UCS.Relay.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lorrevia.com.UCS.Relay.Common.Tests
{
	public abstract class SettingsFolder : IDisposable
	{
		protected string m_FolderPath;

		protected SettingsFolder()
		{
			m_FolderPath = Directory.CreateTempSubdirectory("relay-test").FullName;
			Environment.SetEnvironmentVariable("RELAY_INI_FOLDER", m_FolderPath);
			INIRelaySRV.GetInstance().OwnerFolderPath = m_FolderPath;
		}

		protected string doGetPath(string inFileName)
		{
			return Path.Combine(m_FolderPath, inFileName);
		}

		protected INIRelayENV doSaveRelayENV()
		{
			// Writes a fixed FQDN, port, owner, user and password to the folder's environment
			// file; tests compare against these values.
			INIRelayENV wINIRelayENV = new INIRelayENV(new FileInfo(doGetPath(INIRelayENV.DefaultFileName)));
			wINIRelayENV.FQDN = "relay.localhost";
			wINIRelayENV.Port = 8443;
			wINIRelayENV.PrimaryOwnerCD = "OWNER1";
			wINIRelayENV.UserCD = "relayuser";
			wINIRelayENV.Password = "secret-word";
			wINIRelayENV.Save();
			return wINIRelayENV;
		}

		public void Dispose()
		{
			Directory.Delete(m_FolderPath, true);
		}
	}
}
