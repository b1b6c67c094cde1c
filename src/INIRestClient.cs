using System.IO;
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Rest;

namespace lorrevia.com.UCS.Relay.Common
{
	/// <summary>
	/// REST接続クラス.
	/// </summary>
	/// <remarks> INIファイルオブジェクトをリリース処理する機能付き.</remarks>
	public class INIRestClient : DisposeBase
	{

#region メンバ

		/// <summary>
		/// コマンドライン引数：INIファイル検索フォルダ.
		/// </summary>
		public const string c_INIFileFolderPath = "-ifp";

		/// <summary>
		/// コマンドライン引数：INIファイル名.
		/// </summary>
		public const string c_INIFileName = "-ini";

		/// <summary>
		/// INIファイル検索フォルダ.
		/// </summary>
		private string m_INIFileFolderPath = null;

		/// <summary>
		/// INIファイル名.
		/// </summary>
		private string m_INIFileName = null;

		/// <summary>
		/// UCS接続用クライアント.
		/// </summary>
		private UCSRestClient m_UCSRestClient = null;

		/// <summary>
		/// UCS中継システム環境.
		/// </summary>
		private INIRelayENV m_INIRelayENV = null;

#endregion メンバ

#region プロパティ

		/// <summary>
		/// コマンドライン引数の既定値を設定する.
		/// </summary>
		/// <param name="inArgumentDictionary">引数情報.</param>
		public static void SetArgumentDictionary(Dictionary<string, string> inArgumentDictionary)
		{
			// Dictionary.Add throws when a key already exists, so call this only once for each
			// dictionary.
			inArgumentDictionary.Add(c_INIFileFolderPath, UCSEnvironments.BRGEnvironments.INIFileFolderPath);
			// The default file name is the INIRelayENV file, not the INIRelaySRV one.
			inArgumentDictionary.Add(c_INIFileName, INIRelayENV.DefaultFileName);
		}

		/// <summary>
		/// INIファイル検索フォルダ.
		/// </summary>
		/// <value> INIファイル検索フォルダ. </value>
		public string INIFileFolderPath
		{
			get { return m_INIFileFolderPath; }
		}

		/// <summary>
		/// INIファイル名.
		/// </summary>
		/// <value> INIファイル名. </value>
		public string INIFileName
		{
			get { return m_INIFileName; }
		}

		/// <summary> UCS中継システム環境. </summary>
		public INIRelayENV INIRelayENV
		{
			get
			{
				// The first access checks the folder and file and may throw
				// EXEArgumentsErrorException or RelaySettingErrorException. On failure nothing is
				// stored, so the next access repeats the checks.
				if (m_INIRelayENV == null)
				{ 
					// INIファイルの準備
					m_INIRelayENV = doGetINIRelayENV();
				}
				return m_INIRelayENV;
			}
		}

		/// <summary>
		/// INIRelayENVの取得
		/// </summary>
		/// <returns> INIRelayENV取得・生成 </returns>
		private INIRelayENV doGetINIRelayENV()
		{
			DirectoryInfo zDirectoryInfo;
			// The folder is checked before the file, so the exception names the argument that
			// failed.
			if (FileControl.CheckFolderPath(INIFileFolderPath, out zDirectoryInfo) != CheckPathResultCode.C100_True)
			{
				throw new EXEArgumentsErrorException("Invalid " + c_INIFileFolderPath);
			}
			if (zDirectoryInfo.Exists == false)
			{
				throw new EXEArgumentsErrorException("Not Found " + c_INIFileFolderPath);
			}

			FileInfo zFileInfo;
			if (FileControl.CheckFilePath(Path.Combine(zDirectoryInfo.FullName, INIFileName), out zFileInfo) != CheckPathResultCode.C100_True)
			{
				throw new EXEArgumentsErrorException("Invalid " + c_INIFileName);
			}
			if (zFileInfo.Exists == false)
			{
				throw new EXEArgumentsErrorException("Not Found " + c_INIFileName);
			}

			// Builds a separate instance from the given file. It is not the INIRelayENV shared
			// instance.
			INIRelayENV zINIRelayENV = new INIRelayENV(zFileInfo);
			// Throws when the file has no FQDN, before any client is built from it.
			zINIRelayENV.CheckSetting2Throw();

			return zINIRelayENV;
		}

		/// <summary> UCS接続用クライアント. </summary>
		public UCSRestClient UCSRestClient
		{
			get
			{
				// The client is built once and reused. After ReleaseClient, the next access builds
				// a new one from the same settings.
				if (m_UCSRestClient == null)
				{
					// クライアントの準備
					m_UCSRestClient = INIRelayENV.GetUCSRestClient();
				}
				return m_UCSRestClient;
			}
		}

#endregion プロパティ

#region コンストラクタ

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="inEXEArguments">コマンドライン引数.</param>
		/// <exception cref="EXEArgumentsErrorException"> コマンドライン引数に不備が見つかったとき. </exception>
		/// <exception cref="RelaySettingErrorException"> 中継システムの認証情報に不備が見つかったとき. </exception>
		public INIRestClient(EXEArguments inEXEArguments)
		{

			// Disposeの処理登録
			AddRelease(new ReleaseMethod(doRelease));

			// The release method is registered before this point, so Dispose and the failure path
			// below both reach ReleaseClient.
			try
			{
				// コマンドラインの解析
				m_INIFileFolderPath = inEXEArguments[c_INIFileFolderPath];
				m_INIFileName = inEXEArguments[c_INIFileName];
			}
			catch
			{
				// コンストラクタで失敗したときもDispose
				doRelease();
				// Rethrows the original exception after the release, so callers see the argument
				// error itself.
				throw;
			}

		}

#endregion コンストラクタ

#region メソッド

		/// <summary>
		/// 解放処理.
		/// </summary>
		private void doRelease()
		{
			ReleaseClient();
		}

		/// <summary>
		/// UCS接続用クライアントを破棄する.
		/// </summary>
		public void ReleaseClient()
		{
			// No client exists until UCSRestClient is first read, so a release before that does
			// nothing.
			if (m_UCSRestClient == null)
			{
				// 初期化されていないので何もせず終了
				return;
			}
			m_UCSRestClient.Dispose();
			// Cleared after disposal, so a repeated release does nothing and the property builds a
			// fresh client.
			m_UCSRestClient = null;
		}

#endregion メソッド

	}

}
