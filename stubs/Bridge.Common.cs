// Stand-in for the outside library lorrevia.com.Bridge.Common: only the members that this library calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace lorrevia.com.Bridge.Common
{
	public static class C
	{
		public const string USCORE = "_";
	}

	public class UserException : Exception
	{
		public UserException(string inMessage)
			: base(inMessage)
		{
		}
	}

	public class EXEArgumentsErrorException : UserException
	{
		public EXEArgumentsErrorException(string inMessage)
			: base(inMessage)
		{
		}
	}

	public class EXEArguments
	{
		private Dictionary<string, string> m_Arguments;

		public EXEArguments(Dictionary<string, string> inArgumentDictionary)
		{
			m_Arguments = new Dictionary<string, string>(inArgumentDictionary);
			string[] wWords = Environment.GetCommandLineArgs();
			for (int wI = 1; wI < wWords.Length; wI++)
			{
				if (m_Arguments.ContainsKey(wWords[wI]))
				{
					if (wI + 1 >= wWords.Length)
					{
						throw new EXEArgumentsErrorException("No Value : " + wWords[wI]);
					}
					m_Arguments[wWords[wI]] = wWords[wI + 1];
					wI++;
				}
			}
		}

		public string this[string inKey]
		{
			get
			{
				string wValue;
				if (m_Arguments.TryGetValue(inKey, out wValue) == false)
				{
					throw new EXEArgumentsErrorException("Unknown Argument : " + inKey);
				}
				return wValue;
			}
		}
	}

	public delegate void ReleaseMethod();

	public class DisposeBase : IDisposable
	{
		private List<ReleaseMethod> m_ReleaseMethods = new List<ReleaseMethod>();

		protected void AddRelease(ReleaseMethod inReleaseMethod)
		{
			m_ReleaseMethods.Add(inReleaseMethod);
		}

		public void Dispose()
		{
			foreach (ReleaseMethod wReleaseMethod in m_ReleaseMethods)
			{
				wReleaseMethod();
			}
		}
	}

	public class WaitMutex : IDisposable
	{
		private Mutex m_Mutex;

		public WaitMutex(string inName)
		{
			m_Mutex = new Mutex(false, inName);
			m_Mutex.WaitOne();
		}

		public void Dispose()
		{
			m_Mutex.ReleaseMutex();
			m_Mutex.Dispose();
		}
	}

	public enum CheckPathResultCode
	{
		C100_True = 100,
		PathFormat1 = C100_True,
		C200_InvalidFormat = 200,
	}

	public static class FileControl
	{
		public static CheckPathResultCode CheckFolderPath(string inFolderPath, out DirectoryInfo outDirectoryInfo)
		{
			string wFullPath = doGetFullPath(inFolderPath);
			outDirectoryInfo = (wFullPath == null) ? null : new DirectoryInfo(wFullPath);
			return (wFullPath == null) ? CheckPathResultCode.C200_InvalidFormat : CheckPathResultCode.C100_True;
		}

		public static CheckPathResultCode CheckFilePath(string inFilePath, out FileInfo outFileInfo)
		{
			string wFullPath = doGetFullPath(inFilePath);
			outFileInfo = (wFullPath == null) ? null : new FileInfo(wFullPath);
			return (wFullPath == null) ? CheckPathResultCode.C200_InvalidFormat : CheckPathResultCode.C100_True;
		}

		private static string doGetFullPath(string inPath)
		{
			if (String.IsNullOrEmpty(inPath))
			{
				return null;
			}
			try
			{
				return Path.GetFullPath(inPath);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		public static FileInfo[] GetSortingFilesByFileName(string inFolderPath, string inFileNameMask)
		{
			DirectoryInfo wDirectoryInfo = new DirectoryInfo(inFolderPath);
			if (wDirectoryInfo.Exists == false)
			{
				return new FileInfo[0];
			}
			FileInfo[] wFileInfos = wDirectoryInfo.GetFiles(inFileNameMask);
			Array.Sort(wFileInfos, (inX, inY) => String.CompareOrdinal(inX.Name, inY.Name));
			return wFileInfos;
		}
	}

	public class INIFile
	{
		private string m_INIFilePath;

		private Dictionary<string, INIItem> m_Items = new Dictionary<string, INIItem>();

		private Dictionary<string, string> m_SavedValues = new Dictionary<string, string>();

		public INIFile(string inFolderPath, string inFileName, bool inOption1, bool inOption2)
			: this(Path.Combine(inFolderPath, inFileName), inOption1, inOption2)
		{
		}

		public INIFile(string inFilePath, bool inOption1, bool inOption2)
		{
			m_INIFilePath = Path.GetFullPath(inFilePath);
			if (File.Exists(m_INIFilePath))
			{
				foreach (string wLine in File.ReadAllLines(m_INIFilePath))
				{
					int wIndex = wLine.IndexOf('=');
					if (wIndex > 0)
					{
						m_SavedValues[wLine.Substring(0, wIndex).Trim()] = wLine.Substring(wIndex + 1).Trim();
					}
				}
			}
			foreach (KeyValuePair<string, string> wPair in m_SavedValues)
			{
				this[wPair.Key].SetStringSingleValue(wPair.Value);
			}
		}

		public string INIFilePath
		{
			get { return m_INIFilePath; }
		}

		public FileInfo INIAttribute
		{
			get { return new FileInfo(m_INIFilePath); }
		}

		public INIItem this[string inKey]
		{
			get
			{
				INIItem wItem;
				if (m_Items.TryGetValue(inKey, out wItem) == false)
				{
					wItem = new INIItem();
					m_Items.Add(inKey, wItem);
				}
				return wItem;
			}
		}

		public void Save(string inSystemCD)
		{
			INIFile wINIFile = new INIFile(m_INIFilePath, false, false);
			foreach (KeyValuePair<string, INIItem> wPair in m_Items)
			{
				if (m_SavedValues.GetValueOrDefault(wPair.Key) != wPair.Value.Value)
				{
					wINIFile[wPair.Key].SetStringSingleValue(wPair.Value.Value);
					m_SavedValues[wPair.Key] = wPair.Value.Value;
				}
			}
			List<string> wLines = new List<string>();
			foreach (KeyValuePair<string, INIItem> wPair in wINIFile.m_Items)
			{
				if (wPair.Value.Value != null)
				{
					wLines.Add(wPair.Key + "=" + wPair.Value.Value);
				}
			}
			Directory.CreateDirectory(Path.GetDirectoryName(m_INIFilePath));
			File.WriteAllLines(m_INIFilePath, wLines);
		}
	}

	public class INIItem
	{
		internal string Value { get; private set; }

		public string GetStringSingleValue(string inDefault)
		{
			return Value ?? inDefault;
		}

		public int GetIntSingleValue(int inDefault)
		{
			int wValue;
			return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out wValue) ? wValue : inDefault;
		}

		public long GetLongSingleValue(long inDefault)
		{
			long wValue;
			return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out wValue) ? wValue : inDefault;
		}

		public bool GetBoolSingleValue(bool inDefault)
		{
			bool wValue;
			return bool.TryParse(Value, out wValue) ? wValue : inDefault;
		}

		public UTCDateTime GetUTCDateTimeSingleValue(UTCDateTime inDefault)
		{
			DateTime wValue;
			if (DateTime.TryParseExact(Value, UTCDateTime.c_SaveFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out wValue))
			{
				return new UTCDateTime(wValue);
			}
			return inDefault;
		}

		public void SetStringSingleValue(string inValue)
		{
			Value = inValue;
		}

		public void SetIntSingleValue(int inValue)
		{
			Value = inValue.ToString(CultureInfo.InvariantCulture);
		}

		public void SetLongSingleValue(long inValue)
		{
			Value = inValue.ToString(CultureInfo.InvariantCulture);
		}

		public void SetBoolSingleValue(bool inValue)
		{
			Value = inValue.ToString();
		}

		public void SetUTCDateTimeSingleValue(UTCDateTime inValue)
		{
			Value = inValue.SaveDateTimeWithMillisec;
		}
	}

	public struct UTCDateTime
	{
		internal const string c_SaveFormat = "yyyyMMddHHmmssfff";

		private DateTime m_DateTime;

		internal UTCDateTime(DateTime inDateTime)
		{
			m_DateTime = inDateTime;
		}

		public static UTCDateTime NowDateTime
		{
			get { return new UTCDateTime(DateTime.UtcNow); }
		}

		public string SaveDateTimeWithMillisec
		{
			get { return m_DateTime.ToString(c_SaveFormat, CultureInfo.InvariantCulture); }
		}

		public static bool operator ==(UTCDateTime inX, UTCDateTime inY)
		{
			return inX.m_DateTime == inY.m_DateTime;
		}

		public static bool operator !=(UTCDateTime inX, UTCDateTime inY)
		{
			return inX.m_DateTime != inY.m_DateTime;
		}

		public override bool Equals(object inObject)
		{
			return (inObject is UTCDateTime) && (this == (UTCDateTime) inObject);
		}

		public override int GetHashCode()
		{
			return m_DateTime.GetHashCode();
		}
	}

	public static class GUID
	{
		public static string GetGUID()
		{
			return Guid.NewGuid().ToString();
		}
	}

	public class CSV
	{
		public enum StringStyle
		{
			SpaceTrim_DQList,
		}

		private List<string> m_Items = new List<string>();

		public CSV(string inCSVString, StringStyle inStringStyle)
		{
			if (String.IsNullOrEmpty(inCSVString))
			{
				return;
			}
			bool wQuoted = false;
			StringBuilder wItem = new StringBuilder();
			foreach (char wChar in inCSVString)
			{
				if (wChar == '"')
				{
					wQuoted = !wQuoted;
				}
				else if ((wChar == ',') && (wQuoted == false))
				{
					m_Items.Add(wItem.ToString().Trim());
					wItem.Clear();
				}
				else
				{
					wItem.Append(wChar);
				}
			}
			m_Items.Add(wItem.ToString().Trim());
		}

		public string[] Items
		{
			get { return m_Items.ToArray(); }
		}
	}

	public class BSTRX
	{
		[Flags]
		public enum StringStyle
		{
			LF = 1,
			CR = 2,
		}

		private const string c_CRLF = "\r\n";

		private string[] m_Items;

		public BSTRX(int inCount)
		{
			m_Items = new string[inCount];
			Array.Fill(m_Items, String.Empty);
		}

		public BSTRX(string inString, StringStyle inStringStyle)
		{
			List<string> wSeparators = new List<string>();
			if (inStringStyle.HasFlag(StringStyle.LF | StringStyle.CR))
			{
				wSeparators.Add(c_CRLF);
			}
			if (inStringStyle.HasFlag(StringStyle.LF))
			{
				wSeparators.Add("\n");
			}
			if (inStringStyle.HasFlag(StringStyle.CR))
			{
				wSeparators.Add("\r");
			}
			m_Items = inString.Split(wSeparators.ToArray(), StringSplitOptions.None);
		}

		public string this[int inIndex]
		{
			get { return m_Items[inIndex]; }
			set { m_Items[inIndex] = value; }
		}

		public string Plain
		{
			get { return String.Join(c_CRLF, m_Items); }
		}
	}

	public class CryptoP2
	{
		private byte[] m_Key;

		public CryptoP2(string inKey)
		{
			m_Key = SHA256.HashData(Encoding.UTF8.GetBytes(inKey));
		}

		public string EncodeHexString(string inText)
		{
			using (Aes wAes = Aes.Create())
			{
				wAes.Key = m_Key;
				byte[] wCipher = wAes.EncryptCbc(Encoding.UTF8.GetBytes(inText), wAes.IV);
				return Convert.ToHexString(wAes.IV) + Convert.ToHexString(wCipher);
			}
		}

		public string DecodeHexString(string inHexString)
		{
			byte[] wBytes = Convert.FromHexString(inHexString);
			using (Aes wAes = Aes.Create())
			{
				wAes.Key = m_Key;
				int wIVLength = wAes.BlockSize / 8;
				return Encoding.UTF8.GetString(wAes.DecryptCbc(wBytes.AsSpan(wIVLength), wBytes.AsSpan(0, wIVLength)));
			}
		}
	}
}
