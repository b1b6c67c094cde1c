/*
 * Loads the relay service settings from an INI file into one shared instance, tracks which values
 * callers change, and writes back only those keys on Save. INIInstance builds the instance at most
 * once under a WaitMutex. The constructor opens the default file in INISystem.INIFileFolderPath,
 * or a file of the same name opened by name alone when that one is absent, and doLoad then fills
 * every field from its key or a built-in default. Each setter raises that field's Updated flag
 * only when the value really differs. Save writes the flagged keys, saves the file and clears the
 * flags. WorkerThreadCount and BatchMaximumCount keep -1 as a stored sentinel that the getters
 * turn into a usable value on every read.
 */
using System;
using System.IO;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Relay.Common
{
	/// <summary>
	/// UCS中継システムサービス環境.
	/// </summary>
	public class INIRelaySRV
	{
#region メンバ

		/// <summary>
		/// 自己のシングルトン取得用.
		/// </summary>
		private static INIRelaySRV s_INIRelaySRV = null;

		/// <summary>
		/// 既定のファイル名.
		/// </summary>
		private const string c_FileName = "UCSRelaySRV.ini";

		/// <summary>
		/// INIファイル.
		/// </summary>
		private INIFile m_INIFile = null;

		/// <summary>
		/// サービス起動待機秒数設定用INIキー名（ブート）.
		/// </summary>
		private const string c_ServiceStartWaitSeconds_Boot = "ServiceStartWaitSeconds_Boot";

		/// <summary>
		/// サービス起動待機秒数（ブート）.
		/// </summary>
		private int m_ServiceStartWaitSeconds_Boot = -1;

		/// <summary>
		/// サービス起動待機秒数（ブート）が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedServiceStartWaitSeconds_Boot = false;

		/// <summary>
		/// サービス起動待機秒数設定用INIキー名（クイック）.
		/// </summary>
		private const string c_ServiceStartWaitSeconds_Quick = "ServiceStartWaitSeconds_Quick";

		/// <summary>
		/// サービス起動待機秒数（クイック）.
		/// </summary>
		private int m_ServiceStartWaitSeconds_Quick = -1;

		/// <summary>
		/// サービス起動待機秒数（クイック）が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedServiceStartWaitSeconds_Quick = false;

		/// <summary>
		/// 放送者個別フォルダパス設定用INIキー名.
		/// </summary>
		private const string c_OwnerFolderPath = "OwnerFolderPath";

		/// <summary>
		/// 放送者個別フォルダパス.
		/// </summary>
		private string m_OwnerFolderPath = null;

		/// <summary>
		/// 放送者個別フォルダパスが更新されたかどうか.
		/// </summary>
		private bool m_UpdatedOwnerFolderPath = false;

		/// <summary>
		/// ワーカスレッド数設定用INIキー名.
		/// </summary>
		private const string c_WorkerThreadCount = "WorkerThreadCount";

		/// <summary>
		/// ローカルサーバのOSからスレッド数の既定値を取得する.
		/// </summary>
		/// <returns> ローカルサーバのOSから取得したスレッド数の既定値. </returns>
		private int doGetDefaultWorkerThreadCount()
		{
			// Calling INIRelayENV.GetInstance here creates and loads that singleton if nothing has
			// done so yet, so the first read of an unset WorkerThreadCount can read a second INI
			// file. Worked values for this branch: 8 logical processors give 10, 5 give 10, 4 give
			// 8, and 1 gives 2, so the result is never above 10.
			if (INIRelayENV.GetInstance().IsABM)
			{
				// ABMの場合
				if (Environment.ProcessorCount > 5)
				{
					// ローカルサーバのCPUが論理コア数6以上なら最大10スレッド.
					return 10;
				}
				else
				{
					// ローカルサーバのCPUが論理コア数5以下なら論理コアの2倍かつ10以下の値を設定する.
					return Environment.ProcessorCount * 2;
				}
			}
			else
			{
				// The owner settings are fetched again on every call and only their count is used:
				// two or more entries give 2 threads, while one entry or an empty array gives 1.
				if (INIOwnerSetting.GetINIOwnerSettings().Length > 1)
				{
					// 放送者配下が2社以上なら2スレッド.
					return 2;
				}
				else
				{
					// 放送者配下が1社なら1スレッド.
					return 1;
				}
			}
		}

		/// <summary>
		/// ワーカスレッド数.
		/// </summary>
		/// <remarks>
		/// <para>スレッドテーブルに存在するデータに対して、接続・転送処理を行うスレッドの数を定義します。</para>
		/// <para>省略（-1）した場合、制御システムがいる環境により、設定を行います。</para>
		/// <para>・放送者配下が1社なら1スレッド、放送者配下が2社以上なら2スレッドがデフォルトで設定されています。</para>
		/// <para>・ABMの場合はローカルサーバのCPUの論理コア数により既定値が定まります。</para>
		/// <para>・ローカルサーバのCPUが論理コア数6以上なら10スレッドになります。</para>
		/// <para>・ローカルサーバのCPUが論理コア数5以下なら論理コアの2倍を設定します。</para>
		/// </remarks>
		private int m_WorkerThreadCount = -1;

		/// <summary>
		/// ワーカスレッド数が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedWorkerThreadCount = false;

		/// <summary>
		/// ワーカスレッド待機ミリ秒数設定用INIキー名.
		/// </summary>
		private const string c_WorkerThreadIntervalMilliSeconds = "WorkerThreadIntervalMilliSeconds";

		/// <summary>
		/// ワーカスレッド待機ミリ秒数.
		/// </summary>
		private int m_WorkerThreadIntervalMilliSeconds = -1;

		/// <summary>
		/// ワーカスレッド待機ミリ秒数が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedWorkerThreadIntervalMilliSeconds = false;

		/// <summary>
		/// エンキューチェック待機ミリ秒数設定用INIキー名.
		/// </summary>
		private const string c_CheckEnqueueIntervalMilliSeconds = "CheckEnqueueIntervalMilliSeconds";

		/// <summary>
		/// エンキューチェック待機ミリ秒数の既定値を取得する.
		/// </summary>
		/// <returns> エンキューチェック待機ミリ秒数の既定値. </returns>
		private int doGetDefaultCheckEnqueueIntervalMilliSeconds()
		{
			// Returns a fixed 30000 milliseconds. doLoad uses it only as the fallback when the
			// CheckEnqueueIntervalMilliseconds key yields nothing.
			return 30000;
		}

		/// <summary>
		/// エンキューチェック待機ミリ秒数.
		/// </summary>
		private int m_CheckEnqueueIntervalMilliSeconds = -1;

		/// <summary>
		/// エンキューチェック待機ミリ秒数が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedCheckEnqueueIntervalMilliSeconds = false;

		/// <summary>
		/// 最終件数確認からの間隔最大時間（分）設定用INIキー名.
		/// </summary>
		private const string c_LastIntervalMaximumMinutes = "LastIntervalMaximumMinutes";

		/// <summary>
		/// 最終件数確認からの間隔最大時間（分）.
		/// </summary>
		private int m_LastIntervalMaximumMinutes = -1;

		/// <summary>
		/// 最終件数更新からの時間が経った場合の負荷軽減：経過確認から件数を確認する間隔の最大時間（分）が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedLastIntervalMaximumMinutes = false;

		/// <summary>
		/// 取得上限が設定用INIキー名.
		/// </summary>
		private const string c_GetMaximumCount = "GetMaximumCount";

		/// <summary>
		/// 取得件数上限.
		/// </summary>
		private int m_GetMaximumCount = -1;

		/// <summary>
		/// 取得上限数が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedGetMaximumCount = false;

		/// <summary>
		/// バッチ上限数設定用INIキー名.
		/// </summary>
		private const string c_BatchMaximumCount = "BatchMaximumCount";

		/// <summary>
		/// バッチ件数上限.
		/// </summary>
		private int m_BatchMaximumCount = -1;

		/// <summary>
		/// バッチ上限数が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedBatchMaximumCount = false;

		/// <summary>
		/// 引数上限長設定用INIキー名.
		/// </summary>
		private const string c_CommandArgumentsMaximumLength = "CommandArgumentsMaximumLength";

		/// <summary>
		/// 引数上限長.
		/// </summary>
		private int m_CommandArgumentsMaximumLength = -1;

		/// <summary>
		/// 引数上限長が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedCommandArgumentsMaximumLength = false;

		/// <summary>
		/// 排他文字列長設定用INIキー名.
		/// </summary>
		private const string c_CommandExclusiveStringMaximumLength = "CommandExclusiveStringMaximumLength";

		/// <summary>
		/// 排他文字列長.
		/// </summary>
		private int m_CommandExclusiveStringMaximumLength = -1;

		/// <summary>
		/// 排他文字列長が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedCommandExclusiveStringMaximumLength = false;

		/// <summary>
		/// 中継ファイルフォルダパス設定用INIキー名.
		/// </summary>
		private const string c_RelayFolderPath = "RelayFolderPath";

		/// <summary>
		/// 中継ファイルフォルダパス.
		/// </summary>
		private string m_RelayFolderPath = null;

		/// <summary>
		/// 中継ファイルフォルダパスが更新されたかどうか.
		/// </summary>
		private bool m_UpdatedRelayFolderPath = false;

		/// <summary>
		/// 中継ファイル名設定用INIキー名.
		/// </summary>
		private const string c_RelayFileName = "RelayFileName";

		/// <summary>
		/// 中継ファイル名.
		/// </summary>
		private string m_RelayFileName = null;

		/// <summary>
		/// 中継ファイル名が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedRelayFileName = false;

		/// <summary>
		/// 中継ファイルのフルパスを取得する.
		/// </summary>
		/// <returns> 中継ファイルのフルパス. </returns>
		public string GetRelayFilePath()
		{
			// Each call builds a new name, because %TIME% takes the current UTC timestamp with
			// milliseconds and %GUID% takes a freshly generated GUID. With the default template
			// RelayFile_%TIME%_%GUID%.json, two calls in the same millisecond still differ by
			// their GUID part. String.Replace matches the tokens case-sensitively, so %time% is
			// left unchanged.
			string zRelayFileName = RelayFileName.Replace("%TIME%", UTCDateTime.NowDateTime.SaveDateTimeWithMillisec);
			zRelayFileName = zRelayFileName.Replace("%GUID%", GUID.GetGUID());
			// Path.Combine joins the folder, which defaults to the temp folder path, with the
			// expanded name. If the configured name is itself a rooted path, Path.Combine returns
			// that name alone and ignores the folder.
			return Path.Combine(this.RelayFolderPath, zRelayFileName);
		}

		/// <summary>
		/// 中継ファイル削除設定用INIキー名.
		/// </summary>
		private const string c_RemoveRelayFile = "RemoveRelayFile";

		/// <summary>
		/// 中継ファイル削除.
		/// </summary>
		private bool m_RemoveRelayFile = false;

		/// <summary>
		/// 中継ファイル削除が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedRemoveRelayFile = false;

		/// <summary>
		/// 接続・転送設定情報テーブル定期リフレッシュ間隔設定用INIキー名.
		/// </summary>
		private const string c_NodeInfoRefreshIntervalMinutes = "NodeInfoRefreshIntervalMinutes";

		/// <summary>
		/// 接続・転送設定情報テーブル定期リフレッシュ間隔（分）.
		/// </summary>
		private int m_NodeInfoRefreshIntervalMinutes = -1;

		/// <summary>
		/// 接続・転送設定情報テーブル定期リフレッシュ間隔（分）が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedNodeInfoRefreshIntervalMinutes = false;

		/// <summary>
		/// エラー出力内容設定用INIキー名.
		/// </summary>
		private const string c_UseExceptionMessage = "UseExceptionMessage";

		/// <summary>
		/// エラー出力内容.
		/// </summary>
		private bool m_UseExceptionMessage = false;

		/// <summary>
		/// エラー出力内容が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedUseExceptionMessage = false;

		/// <summary>
		/// API010800使用有無設定用INIキー名.
		/// </summary>
		private const string c_UseAPI010800 = "UseAPI010800";

		/// <summary>
		/// API010800使用有無.
		/// </summary>
		private bool m_UseAPI010800 = false;

		/// <summary>
		/// API010800使用有無が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedUseAPI010800 = false;

		/// <summary>
		/// 事前登録データ未着確認用URLの使用有無設定用.
		/// </summary>
		private const string c_UseNotificationCheck = "UseNotificationCheck";

		/// <summary>
		/// 事前登録データ未着確認用URLの使用有無.
		/// </summary>
		private bool m_UseNotificationCheck = false;

		/// <summary>
		/// 事前登録データ未着確認用URLの使用有無が更新されたかどうか.
		/// </summary>
		private bool m_UpdatedUseNotificationCheck = false;

#endregion メンバ

#region プロパティ

		/// <summary>
		/// INIコンフィグオブジェクトを取得する.
		/// </summary>
		/// <returns> INIコンフィグオブジェクト. </returns>
		/// <remarks> INIInstance と同じ.</remarks>
		public static INIRelaySRV GetInstance()
		{
			// Returns the same shared object as INIInstance.
			return INIInstance;
		}

		/// <summary>
		/// INIインスタンス.
		/// </summary>
		/// <value> INIインスタンス. </value>
		public static INIRelaySRV INIInstance
		{
			get
			{
				// Double-checked creation. The outer test avoids taking the mutex once the
				// instance exists. The inner test, run while the mutex is held, keeps a second
				// caller that waited on the mutex from building another instance.
				if (s_INIRelaySRV == null)
				{
					using (WaitMutex tWaitMutex = new WaitMutex("lorrevia.com.UCS.Relay.Common.INIRelaySRV.GetInstance"))
					{
						if (s_INIRelaySRV == null)
						{
							// The file is read only inside this constructor, so the shared
							// instance keeps its loaded values until the process ends. Later edits
							// to the file on disk are not picked up through this instance.
							s_INIRelaySRV = new INIRelaySRV();
						}
					}
				}
				return s_INIRelaySRV;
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
		/// サービス起動待機秒数（ブート）を取得、設定する.
		/// </summary>
		/// <value> サービス起動待機秒数（ブート）. </value>
		public int ServiceStartWaitSeconds_Boot
		{
			get
			{
				return m_ServiceStartWaitSeconds_Boot;
			}
			set
			{
				// As in every setter of this class, assigning the current value leaves the flag
				// untouched, so Save does not rewrite that key. Once raised, the flag stays up
				// until Save or doClearUpdate runs, even if the value is later set back to what
				// was loaded.
				if (m_ServiceStartWaitSeconds_Boot != value)
				{
					m_ServiceStartWaitSeconds_Boot = value;
					m_UpdatedServiceStartWaitSeconds_Boot = true;
				}
			}
		}

		/// <summary>
		/// サービス起動待機秒数（クイック）を取得、設定する.
		/// </summary>
		/// <value> サービス起動待機秒数（クイック）. </value>
		public int ServiceStartWaitSeconds_Quick
		{
			get
			{
				return m_ServiceStartWaitSeconds_Quick;
			}
			set
			{
				if (m_ServiceStartWaitSeconds_Quick != value)
				{
					m_ServiceStartWaitSeconds_Quick = value;
					m_UpdatedServiceStartWaitSeconds_Quick = true;
				}
			}
		}

		/// <summary>
		/// 放送者個別フォルダパスを取得、設定する.
		/// </summary>
		/// <value> 放送者個別フォルダパス. </value>
		public string OwnerFolderPath
		{
			get
			{
				return m_OwnerFolderPath;
			}
			set
			{
				if (m_OwnerFolderPath != value)
				{
					m_OwnerFolderPath = value;
					m_UpdatedOwnerFolderPath = true;
				}
			}
		}

		/// <summary>
		/// ワーカスレッド数を取得、設定する.
		/// </summary>
		/// <remarks> スレッドテーブルに存在するデータに対して、接続・転送処理を行うスレッドの数を定義します。</remarks>
		/// <value> ワーカスレッド数. </value>
		public int WorkerThreadCount
		{
			get
			{
				// -1 means not configured. The default is recalculated on each read from the owner
				// code and the owner settings at that moment, rather than once at load time.
				if (m_WorkerThreadCount == -1)
				{
					return doGetDefaultWorkerThreadCount();
				}
				return m_WorkerThreadCount;
			}
			set
			{
				// The comparison uses the raw field, so assigning -1 stores the sentinel again.
				// Save then writes -1, and the next load falls back to the computed default.
				if (m_WorkerThreadCount != value)
				{
					m_WorkerThreadCount = value;
					m_UpdatedWorkerThreadCount = true;
				}
			}
		}

		/// <summary>
		/// ワーカスレッド待機ミリ秒数を取得、設定する.
		/// </summary>
		/// <value> ワーカスレッド待機ミリ秒数. </value>
		public int WorkerThreadIntervalMilliSeconds
		{
			get
			{
				return m_WorkerThreadIntervalMilliSeconds;
			}
			set
			{
				if (m_WorkerThreadIntervalMilliSeconds != value)
				{
					m_WorkerThreadIntervalMilliSeconds = value;
					m_UpdatedWorkerThreadIntervalMilliSeconds = true;
				}
			}
		}

		/// <summary>
		/// エンキューチェック待機ミリ秒数を取得、設定する.
		/// </summary>
		/// <value> エンキューチェック待機ミリ秒数. </value>
		public int CheckEnqueueIntervalMilliSeconds
		{
			get
			{
				return m_CheckEnqueueIntervalMilliSeconds;
			}
			set
			{
				if (m_CheckEnqueueIntervalMilliSeconds != value)
				{
					m_CheckEnqueueIntervalMilliSeconds = value;
					m_UpdatedCheckEnqueueIntervalMilliSeconds = true;
				}
			}
		}

		/// <summary>
		/// 最終件数更新からの時間が経った場合の負荷軽減：経過を確認から件数を確認する間隔の最大時間（分）を取得する.
		/// </summary>
		public int LastIntervalMaximumMinutes
		{
			get
			{
				return m_LastIntervalMaximumMinutes;
			}
			set
			{
				if (m_LastIntervalMaximumMinutes != value)
				{
					m_LastIntervalMaximumMinutes = value;
					m_UpdatedLastIntervalMaximumMinutes = true;
				}
			}
		}

		/// <summary>
		/// 取得件数上限を取得、設定する.
		/// </summary>
		/// <value> 取得件数上限. </value>
		public int GetMaximumCount
		{
			get
			{
				return m_GetMaximumCount;
			}
			set
			{
				if (m_GetMaximumCount != value)
				{
					m_GetMaximumCount = value;
					m_UpdatedGetMaximumCount = true;
				}
			}
		}

		/// <summary>
		/// バッチ件数上限を取得する.
		/// </summary>
		/// <value> バッチ件数上限. </value>
		public int BatchMaximumCount
		{
			get
			{
				// A stored -1 means no limit and is returned as int.MaxValue. This lets callers
				// compare counts against it without a special case.
				if (m_BatchMaximumCount == -1)
				{
					return int.MaxValue;
				}
				return m_BatchMaximumCount;
			}
			set
			{
				int zValue = value;
				// int.MaxValue is stored as -1, so the file holds the sentinel rather than the
				// large number. Example: setting 2147483647 stores -1, Save writes -1, the next
				// load reads -1 and the getter returns 2147483647 again. Setting -1 directly has
				// the same effect.
				if (zValue == int.MaxValue)
				{
					zValue = -1;
				}
				if (m_BatchMaximumCount != zValue)
				{
					m_BatchMaximumCount = zValue;
					m_UpdatedBatchMaximumCount = true;
				}
			}
		}

		/// <summary>
		/// 引数上限長を取得、設定する.
		/// </summary>
		/// <value> 引数上限長. </value>
		public int CommandArgumentsMaximumLength
		{
			get
			{
				return m_CommandArgumentsMaximumLength;
			}
			set
			{
				if (m_CommandArgumentsMaximumLength != value)
				{
					m_CommandArgumentsMaximumLength = value;
					m_UpdatedCommandArgumentsMaximumLength = true;
				}
			}
		}

		/// <summary>
		/// 排他文字列長を取得、設定する.
		/// </summary>
		/// <value> 排他文字列長. </value>
		public int CommandExclusiveStringMaximumLength
		{
			get
			{
				return m_CommandExclusiveStringMaximumLength;
			}
			set
			{
				if (m_CommandExclusiveStringMaximumLength != value)
				{
					m_CommandExclusiveStringMaximumLength = value;
					m_UpdatedCommandExclusiveStringMaximumLength = true;
				}
			}
		}

		/// <summary>
		/// 中継ファイルフォルダパスを取得、設定する.
		/// </summary>
		/// <value> 中継ファイルフォルダパス. </value>
		public string RelayFolderPath
		{
			get
			{
				return m_RelayFolderPath;
			}
			set
			{
				if (m_RelayFolderPath != value)
				{
					m_RelayFolderPath = value;
					m_UpdatedRelayFolderPath = true;
				}
			}
		}

		/// <summary>
		/// 中継ファイル名を取得、設定する.
		/// </summary>
		/// <value> 中継ファイル名. </value>
		public string RelayFileName
		{
			get
			{
				return m_RelayFileName;
			}
			set
			{
				if (m_RelayFileName != value)
				{
					m_RelayFileName = value;
					m_UpdatedRelayFileName = true;
				}
			}
		}

		/// <summary>
		/// 中継ファイル削除を取得、設定する.
		/// </summary>
		/// <value> 中継ファイル削除. </value>
		public bool RemoveRelayFile
		{
			get
			{
				return m_RemoveRelayFile;
			}
			set
			{
				if (m_RemoveRelayFile != value)
				{
					m_RemoveRelayFile = value;
					m_UpdatedRemoveRelayFile = true;
				}
			}
		}

		/// <summary>
		/// 接続・転送設定情報テーブル定期リフレッシュ間隔（分）を取得、設定する.
		/// </summary>
		/// <value> 接続・転送設定情報テーブル定期リフレッシュ間隔（分）. </value>
		public int NodeInfoRefreshIntervalMinutes
		{
			get
			{
				return m_NodeInfoRefreshIntervalMinutes;
			}
			set
			{
				if (m_NodeInfoRefreshIntervalMinutes != value)
				{
					m_NodeInfoRefreshIntervalMinutes = value;
					m_UpdatedNodeInfoRefreshIntervalMinutes = true;
				}
			}
		}

		/// <summary>
		/// メッセージ出力有無設定を取得、設定する.
		/// </summary>
		/// <value> エラー出力内容. </value>
		public bool UseExceptionMessage
		{
			get
			{
				return m_UseExceptionMessage;
			}
			set
			{
				if (m_UseExceptionMessage != value)
				{
					m_UseExceptionMessage = value;
					m_UpdatedUseExceptionMessage = true;
				}
			}
		}

		/// <summary>
		/// API010800使用有無を取得、設定する.
		/// </summary>
		public bool UseAPI010800
		{
			get
			{
				return m_UseAPI010800;
			}
			set
			{
				if (m_UseAPI010800 != value)
				{
					m_UseAPI010800 = value;
					m_UpdatedUseAPI010800 = true;
				}
			}
		}

		/// <summary>
		/// 事前登録データ未着確認用URLの使用有無を取得及び設定する.
		/// </summary>
		public bool UseNotificationCheck
		{
			get
			{
				return m_UseNotificationCheck;
			}
			set
			{
				if (m_UseNotificationCheck != value)
				{
					m_UseNotificationCheck = value;
					m_UpdatedUseNotificationCheck = true;
				}
			}
		}

#endregion プロパティ

#region コンストラクタ

		/// <summary>
		/// コンストラクタ(既定INIファイル).
		/// </summary>
		public INIRelaySRV()
		{
			// 既定INIファイル.
			m_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
			// When the file in the INI folder is missing, a second INIFile is opened from the bare
			// file name. Where that name resolves is decided by INIFile. doLoad runs in both
			// cases, so any key either file lacks gets the fallback passed in doLoad.
			if (m_INIFile.INIAttribute.Exists == false)
			{
				m_INIFile = new INIFile(c_FileName, false, false);
			}
			doLoad();
		}

#endregion コンストラクタ

#region メソッド

		/// <summary>
		/// 読み込み.
		/// </summary>
		private void doLoad()
		{
			// Each call below passes the value used when the key yields nothing: 90 seconds for
			// boot start and 0 for quick start.
			m_ServiceStartWaitSeconds_Boot = m_INIFile[c_ServiceStartWaitSeconds_Boot].GetIntSingleValue(90);
			m_ServiceStartWaitSeconds_Quick = m_INIFile[c_ServiceStartWaitSeconds_Quick].GetIntSingleValue(0);
			// The owner folder falls back to the same folder that holds the INI files.
			m_OwnerFolderPath = m_INIFile[c_OwnerFolderPath].GetStringSingleValue(INISystem.INIFileFolderPath);
			// The fallback is the -1 sentinel rather than a computed number. This keeps the
			// INIRelayENV lookup out of construction and defers it to the first read of
			// WorkerThreadCount.
			m_WorkerThreadCount = m_INIFile[c_WorkerThreadCount].GetIntSingleValue(-1);
			m_WorkerThreadIntervalMilliSeconds = m_INIFile[c_WorkerThreadIntervalMilliSeconds].GetIntSingleValue(1000);
			// The fallback comes from the helper, giving 30000 milliseconds.
			m_CheckEnqueueIntervalMilliSeconds = m_INIFile[c_CheckEnqueueIntervalMilliSeconds].GetIntSingleValue(doGetDefaultCheckEnqueueIntervalMilliSeconds());
			m_LastIntervalMaximumMinutes = m_INIFile[c_LastIntervalMaximumMinutes].GetIntSingleValue(240);
			m_GetMaximumCount = m_INIFile[c_GetMaximumCount].GetIntSingleValue(100);
			// Without the key the limit is 500, not unlimited. Only an explicit -1 in the file
			// gives the int.MaxValue behaviour of the getter.
			m_BatchMaximumCount = m_INIFile[c_BatchMaximumCount].GetIntSingleValue(500);
			m_CommandArgumentsMaximumLength = m_INIFile[c_CommandArgumentsMaximumLength].GetIntSingleValue(1000);
			m_CommandExclusiveStringMaximumLength = m_INIFile[c_CommandExclusiveStringMaximumLength].GetIntSingleValue(100);
			// Relay files go to the temp folder path of the environment unless a folder is
			// configured.
			m_RelayFolderPath = m_INIFile[c_RelayFolderPath].GetStringSingleValue(UCSEnvironments.BRGEnvironments.TempFolderPath);
			// The fallback template contains both tokens, so GetRelayFilePath produces a distinct
			// name on each call.
			m_RelayFileName = m_INIFile[c_RelayFileName].GetStringSingleValue("RelayFile_%TIME%_%GUID%.json");
			// Removing relay files and using exception messages both default to true. The two
			// flags below default to false.
			m_RemoveRelayFile = m_INIFile[c_RemoveRelayFile].GetBoolSingleValue(true);
			m_NodeInfoRefreshIntervalMinutes = m_INIFile[c_NodeInfoRefreshIntervalMinutes].GetIntSingleValue(60);
			m_UseExceptionMessage = m_INIFile[c_UseExceptionMessage].GetBoolSingleValue(true);
			m_UseAPI010800 = m_INIFile[c_UseAPI010800].GetBoolSingleValue(false);
			m_UseNotificationCheck = m_INIFile[c_UseNotificationCheck].GetBoolSingleValue(false);
			// The loads above assign the fields directly and bypass the setters. Clearing the
			// flags leaves the object in the unchanged state, so a Save right after construction
			// writes no keys.
			doClearUpdate();
		}

		/// <summary>
		/// 入力状態のクリア.
		/// </summary>
		private void doClearUpdate()
		{
			// Every flag here is paired with one key in doLoad and one branch in Save. A new
			// setting needs an entry in all three places, or its changes will not reach the file
			// or will persist across saves.
			m_UpdatedServiceStartWaitSeconds_Boot = false;
			m_UpdatedServiceStartWaitSeconds_Quick = false;
			m_UpdatedOwnerFolderPath = false;
			m_UpdatedWorkerThreadCount = false;
			m_UpdatedWorkerThreadIntervalMilliSeconds = false;
			m_UpdatedCheckEnqueueIntervalMilliSeconds = false;
			m_UpdatedLastIntervalMaximumMinutes = false;
			m_UpdatedGetMaximumCount = false;
			m_UpdatedBatchMaximumCount = false;
			m_UpdatedCommandArgumentsMaximumLength = false;
			m_UpdatedCommandExclusiveStringMaximumLength = false;
			m_UpdatedRelayFolderPath = false;
			m_UpdatedRelayFileName = false;
			m_UpdatedRemoveRelayFile = false;
			m_UpdatedNodeInfoRefreshIntervalMinutes = false;
			m_UpdatedUseExceptionMessage = false;
			m_UpdatedUseAPI010800 = false;
			m_UpdatedUseNotificationCheck = false;
		}

		/// <summary>
		/// 保存.
		/// </summary>
		public void Save()
		{
			// Only keys whose flag is up are written. A key that was missing from the file and
			// never set stays missing, so its fallback keeps applying on the next load.
			if (m_UpdatedServiceStartWaitSeconds_Boot == true)
			{
				m_INIFile[c_ServiceStartWaitSeconds_Boot].SetIntSingleValue(m_ServiceStartWaitSeconds_Boot);
			}
			if (m_UpdatedServiceStartWaitSeconds_Quick == true)
			{
				m_INIFile[c_ServiceStartWaitSeconds_Quick].SetIntSingleValue(m_ServiceStartWaitSeconds_Quick);
			}
			if (m_UpdatedOwnerFolderPath == true)
			{
				m_INIFile[c_OwnerFolderPath].SetStringSingleValue(m_OwnerFolderPath);
			}
			// The raw field is written, so a count left at the default is saved as -1 rather than
			// the computed thread count.
			if (m_UpdatedWorkerThreadCount == true)
			{
				m_INIFile[c_WorkerThreadCount].SetIntSingleValue(m_WorkerThreadCount);
			}
			if (m_UpdatedWorkerThreadIntervalMilliSeconds == true)
			{
				m_INIFile[c_WorkerThreadIntervalMilliSeconds].SetIntSingleValue(m_WorkerThreadIntervalMilliSeconds);
			}
			if (m_UpdatedCheckEnqueueIntervalMilliSeconds == true)
			{
				m_INIFile[c_CheckEnqueueIntervalMilliSeconds].SetIntSingleValue(m_CheckEnqueueIntervalMilliSeconds);
			}
			if (m_UpdatedLastIntervalMaximumMinutes == true)
			{
				m_INIFile[c_LastIntervalMaximumMinutes].SetIntSingleValue(m_LastIntervalMaximumMinutes);
			}
			if (m_UpdatedGetMaximumCount == true)
			{
				m_INIFile[c_GetMaximumCount].SetIntSingleValue(m_GetMaximumCount);
			}
			// The stored form is written, so an unlimited batch size is saved as -1.
			if (m_UpdatedBatchMaximumCount == true)
			{
				m_INIFile[c_BatchMaximumCount].SetIntSingleValue(m_BatchMaximumCount);
			}
			if (m_UpdatedCommandArgumentsMaximumLength == true)
			{
				m_INIFile[c_CommandArgumentsMaximumLength].SetIntSingleValue(m_CommandArgumentsMaximumLength);
			}
			if (m_UpdatedCommandExclusiveStringMaximumLength == true)
			{
				m_INIFile[c_CommandExclusiveStringMaximumLength].SetIntSingleValue(m_CommandExclusiveStringMaximumLength);
			}
			if (m_UpdatedRelayFolderPath == true)
			{
				m_INIFile[c_RelayFolderPath].SetStringSingleValue(m_RelayFolderPath);
			}
			if (m_UpdatedRelayFileName == true)
			{
				m_INIFile[c_RelayFileName].SetStringSingleValue(m_RelayFileName);
			}
			if (m_UpdatedRemoveRelayFile == true)
			{
				m_INIFile[c_RemoveRelayFile].SetBoolSingleValue(m_RemoveRelayFile);
			}
			if (m_UpdatedNodeInfoRefreshIntervalMinutes == true)
			{
				m_INIFile[c_NodeInfoRefreshIntervalMinutes].SetIntSingleValue(m_NodeInfoRefreshIntervalMinutes);
			}
			if (m_UpdatedUseExceptionMessage == true)
			{
				m_INIFile[c_UseExceptionMessage].SetBoolSingleValue(m_UseExceptionMessage);
			}
			if (m_UpdatedUseAPI010800 == true)
			{
				m_INIFile[c_UseAPI010800].SetBoolSingleValue(m_UseAPI010800);
			}
			if (m_UpdatedUseNotificationCheck == true)
			{
				m_INIFile[c_UseNotificationCheck].SetBoolSingleValue(m_UseNotificationCheck);
			}
			// The flags are cleared only after the file save returns. If it throws, the flags stay
			// raised, and a later Save tries to write the same keys again.
			m_INIFile.Save(UCSEnvironments.SystemCD);
			doClearUpdate();
		}

#endregion メソッド

	}

}
