// Stand-in for the outside library lorrevia.com.UCS.Common: only the members that this library calls.
using System;
using System.IO;
using System.Linq;

namespace lorrevia.com.UCS.Common
{
	public static class UCSEnvironments
	{
		public const string SystemCD = "UCSRelay";

		public static class BRGEnvironments
		{
			private const string c_INIFolderVariable = "RELAY_INI_FOLDER";

			public static string INIFileFolderPath
			{
				get
				{
					string wFolderPath = Environment.GetEnvironmentVariable(c_INIFolderVariable);
					if (String.IsNullOrEmpty(wFolderPath))
					{
						return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SystemCD);
					}
					return wFolderPath;
				}
			}

			public static string TempFolderPath
			{
				get { return Path.GetTempPath(); }
			}
		}
	}

	public static class INISystem
	{
		public static string INIFileFolderPath
		{
			get { return UCSEnvironments.BRGEnvironments.INIFileFolderPath; }
		}
	}

	public static class Code_OwnerCD
	{
		public enum CheckResultCode
		{
			OK = 100,
			Invalid = 900,
		}

		public static CheckResultCode Check_All(string inOwnerCD, out string outOwnerCD)
		{
			string wOwnerCD = (inOwnerCD ?? String.Empty).Trim();
			if ((wOwnerCD.Length == 0) || (wOwnerCD.All(char.IsAsciiLetterOrDigit) == false))
			{
				outOwnerCD = String.Empty;
				return CheckResultCode.Invalid;
			}
			outOwnerCD = wOwnerCD;
			return CheckResultCode.OK;
		}

		public static string GetID(string inOwnerCD)
		{
			string wOwnerCD;
			Check_All(inOwnerCD, out wOwnerCD);
			return wOwnerCD;
		}
	}
}
