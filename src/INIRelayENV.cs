using System;
using System.IO;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Rest;

namespace lorrevia.com.UCS.Relay.Common
{

	/// <summary>
	/// UCS中継システム環境.
	/// </summary>
	public class INIRelayENV
	{

#region メンバ

		/// <summary>
		/// 自己のシングルトン取得用.
		/// </summary>
		private static INIRelayENV s_INIRelayENV = null;

		/// <summary>
		/// 既定のファイル名.
		/// </summary>
		private const string c_FileName = "UCSRelayENV.ini";

		/// <summary>
		/// INIファイル.
		/// </summary>
		private INIFile m_INIFile = null;

		/// <summary>
		/// FQDN設定用INIキー名.
		/// </summary>
		private const string c_FQDN = "FQDN";

		/// <summary>
		/// FQDN.
		/// </summary>
		private string m_FQDN = null;

		/// <summary>
		/// FQDNが更新されたかどうか.
		/// </summary>
		private bool m_UpdatedFQDN = false;

		/// <summary>
		/// ポート設定用INIキー名.
		/// </summary>
		private const string c_Port = "Port";

		/// <summary>
		/// ポート.
		/// </summary>
		private int m_Port = -1;

		/// <summary>
		/// ポートが更新されたかどうか.
		/// </summary>
		private bool m_UpdatedPort = false;

		/// <summary>
		/// Httpタイムアウト秒数設定用INIキー名.
		/// </summary>
		private const string c_HttpTimeoutSeconds = "HttpTimeoutSeconds";

		/// <summary>
		/// Httpタイムアウト秒数.
		/// </summary>
		private int m_HttpTimeoutSeconds = -1;

		/// <summary>
		/// Httpタイムアウト秒数が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedHttpTimeoutSeconds = false;

		/// <summary>
		/// 認証情報暗号化キー.
		/// </summary>
		private const string c_AuthEncodeKey = "YOUR_AUTH_ENCODE_KEY_HERE";

		/// <summary>
		/// 認証情報設定用INIキー名.
		/// </summary>
		private const string c_AuthKey = "AuthKey";

#endregion メンバ

#region プロパティ

		/// <summary>
		/// INIコンフィグオブジェクトを取得する.
		/// </summary>
		/// <returns> INIコンフィグオブジェクト. </returns>
		public static INIRelayENV GetInstance()
		{
			// Returns the same object as INIInstance, so both entry points share one lazily
			// created instance.
			return INIInstance;
		}

		/// <summary>
		/// INIインスタンス.
		/// </summary>
		/// <value> INIインスタンス. </value>
		public static INIRelayENV INIInstance
		{
			get
			{
				// This first check skips the named mutex once the instance exists. The second
				// check inside the mutex means that two callers who both pass this check still
				// create only one instance.
				if (s_INIRelayENV == null)
				{
					using (WaitMutex tWaitMutex = new WaitMutex("lorrevia.com.UCS.Relay.Common.INIRelayENV.GetInstance"))
					{
						if (s_INIRelayENV == null)
						{
							// The default constructor reads the default file at this point. The
							// shared instance therefore holds the file contents from its first
							// use, and later edits to the file are not reread here.
							s_INIRelayENV = new INIRelayENV();
						}
					}
				}
				return s_INIRelayENV;
			}
		}

		/// <summary>
		/// INIファイル既定名.
		/// </summary>
		/// <value> INIファイル既定名. </value>
		public static string DefaultFileName
		{
			get { return c_FileName; }
		}

		/// <summary>
		/// オープンしているINIファイルを返す.
		/// </summary>
		/// <value> INIファイル. </value>
		public INIFile INIFile
		{
			get { return m_INIFile; }
		}

		/// <summary>
		/// FQDNを取得、設定する.
		/// </summary>
		/// <value> FQDN. </value>
		public string FQDN
		{
			get
			{
				return m_FQDN;
			}
			set
			{
				// Assigning an equal value does not set the flag, so Save leaves that key in the
				// file as it was.
				if (m_FQDN != value)
				{
					m_FQDN = value;
					m_UpdatedFQDN = true;
				}
			}
		}

		/// <summary>
		/// ポートを取得、設定する.
		/// </summary>
		/// <value> ポート番号. </value>
		public int Port
		{
			get
			{
				return m_Port;
			}
			set
			{
				if (m_Port != value)
				{
					m_Port = value;
					m_UpdatedPort = true;
				}
			}
		}

		/// <summary>
		/// Httpタイムアウト秒数を取得、設定する.
		/// </summary>
		/// <value> Httpタイムアウト秒数. </value>
		public int HttpTimeoutSeconds
		{
			get
			{
				return m_HttpTimeoutSeconds;
			}
			set
			{
				if (m_HttpTimeoutSeconds != value)
				{
					m_HttpTimeoutSeconds = value;
					m_UpdatedHttpTimeoutSeconds = true;
				}
			}
		}

		/// <summary>
		/// Httpタイムアウトミリ秒数.
		/// </summary>
		/// <value> Httpタイムアウトミリ秒数. </value>
		public int HttpTimeoutMilliseconds
		{
			get
			{
				// Converts the stored seconds to milliseconds, for example 240 seconds gives
				// 240000. No range check is done.
				return HttpTimeoutSeconds * 1000;
			}
		}

		/// <summary>
		/// 認証情報.
		/// </summary>
		/// <value> 認証情報. </value>
		public string AuthKey
		{
			get
			{
				// The three codes are packed at indexes 0, 1 and 2. The setter reads them back at
				// the same indexes, so the order must match in both places.
				BSTRX zBSTRX = new BSTRX(3);
				zBSTRX[0] = PrimaryOwnerCD;
				zBSTRX[1] = UserCD;
				zBSTRX[2] = Password;

				CryptoP2 tCryptoP2 = new CryptoP2(c_AuthEncodeKey);

				// Produces the hex string form that the setter passes to DecodeHexString.
				return tCryptoP2.EncodeHexString(zBSTRX.Plain);
			}
			set
			{
				// A null or empty value clears all three codes to empty strings instead of
				// decoding. A missing AuthKey entry therefore leaves empty codes, not null ones.
				if (String.IsNullOrEmpty(value))
				{
					PrimaryOwnerCD = String.Empty;
					UserCD = String.Empty;
					Password = String.Empty;
				}
				else
				{
					// The decoded text is split with the LF and CR styles and read back in the
					// order the getter packed it.
					BSTRX zBSTRX = new BSTRX(new CryptoP2(c_AuthEncodeKey).DecodeHexString(value), BSTRX.StringStyle.LF | BSTRX.StringStyle.CR);
					PrimaryOwnerCD = zBSTRX[0];
					UserCD = zBSTRX[1];
					Password = zBSTRX[2];
				}
			}
		}

		/// <summary>放送者コードを取得、設定する.</summary>
		public string PrimaryOwnerCD { get; set; }

		/// <summary>abm判定.</summary>
		public bool IsABM { get { if (String.Compare(PrimaryOwnerCD, "abm", true) == 0) return true; return false; } }

		/// <summary>放送者IDを取得.</summary>
		public string PrimaryOwnerID { get { return Code_OwnerCD.GetID(PrimaryOwnerCD); } }

		/// <summary>事業者ユーザコードを取得、設定する.</summary>
		public string UserCD { get; set; }

		/// <summary>パスワードを取得、設定する.</summary>
		public string Password { get; set; }

#endregion プロパティ

#region メソッド

		/// <summary>
		/// UCS接続用クライアント取得.
		/// </summary>
		/// <returns> UCS接続用クライアント. </returns>
		public UCSRestClient GetUCSRestClient()
		{
			return new UCSRestClient(FQDN, Port, HttpTimeoutMilliseconds, PrimaryOwnerCD, UserCD, Password);
		}

		/// <summary>
		/// UCS接続用クライアント取得.
		/// </summary>
		/// <param name="inHttpTimeoutMilliseconds"> HTTPタイムアウト値(ms). </param>
		/// <returns> UCS接続用クライアント. </returns>
		public UCSRestClient GetUCSRestClient(int inHttpTimeoutMilliseconds)
		{
			// The given timeout is used for this client only. HttpTimeoutSeconds and its update
			// flag are left unchanged.
			return new UCSRestClient(FQDN, Port, inHttpTimeoutMilliseconds, PrimaryOwnerCD, UserCD, Password);
		}

        /// <summary>
		/// コンストラクタ(既定INIファイル).
		/// </summary>
		public INIRelayENV()
		{
			// 既定INIファイル.
			m_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
			// doLoad clears the update flags at its end, so a new object has nothing pending for
			// Save.
			doLoad();
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="inFileName"> ファイル名. </param>
		public INIRelayENV(string inFileName)
		{
			m_INIFile = new INIFile(INISystem.INIFileFolderPath, inFileName, false, false);
			doLoad();
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="inFileInfo"> INIファイル. </param>
		public INIRelayENV(FileInfo inFileInfo)
		{
			// Uses the file's own folder instead of INISystem.INIFileFolderPath.
			m_INIFile = new INIFile(inFileInfo.Directory.FullName, inFileInfo.Name, false, false);
			doLoad();
		}

		/// <summary>
		/// 読み込み.
		/// </summary>
		private void doLoad()
		{
			// Values used when a key is absent: empty FQDN, port 443 and a 240 second timeout.
			m_FQDN = m_INIFile[c_FQDN].GetStringSingleValue(String.Empty);
			m_Port = m_INIFile[c_Port].GetIntSingleValue(443);
			m_HttpTimeoutSeconds = m_INIFile[c_HttpTimeoutSeconds].GetIntSingleValue(240);

			// Goes through the AuthKey setter, which fills PrimaryOwnerCD, UserCD and Password.
			// These three have no update flags.
			AuthKey = m_INIFile[c_AuthKey].GetStringSingleValue(String.Empty);
			doClearUpdate();
		}

		/// <summary>
		/// 入力状態のクリア.
		/// </summary>
		private void doClearUpdate()
		{
			m_UpdatedFQDN = false;
			m_UpdatedPort = false;
			m_UpdatedHttpTimeoutSeconds = false;
		}

		/// <summary>
		/// 検証.
		/// </summary>
		/// <returns> true:設定されている false:未設定 </returns>
		public bool CheckSetting()
		{
			// Only FQDN is required. Port, timeout and sign-in codes are not checked.
			if (String.IsNullOrEmpty(FQDN))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 検証（例外発生）.
		/// </summary>
		public void CheckSetting2Throw()
		{
			if (CheckSetting() != true)
			{
				throw new RelaySettingErrorException("Access Authentication is not setup.");
			}
		}

		/// <summary>
		/// 保存.
		/// </summary>
		public void Save()
		{
			if (m_UpdatedFQDN == true)
			{
				m_INIFile[c_FQDN].SetStringSingleValue(m_FQDN);
			}
			if (m_UpdatedPort == true)
			{
				m_INIFile[c_Port].SetIntSingleValue(m_Port);
			}
			if (m_UpdatedHttpTimeoutSeconds == true)
			{
				m_INIFile[c_HttpTimeoutSeconds].SetIntSingleValue(m_HttpTimeoutSeconds);
			}
			// AuthKey has no update flag, so it is re-encoded from the three codes and written on
			// every Save.
			m_INIFile[c_AuthKey].SetStringSingleValue(AuthKey);
			// Flags are cleared only after this call returns. If it throws, they stay set and a
			// later Save writes the same keys again.
			m_INIFile.Save(UCSEnvironments.SystemCD);
			doClearUpdate();
		}

#endregion メソッド

	}

}
