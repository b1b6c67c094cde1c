/*
 * Keeps a small persisted record per owner code (the last time, the last message's create time,
 * sequence and ID, and a relay time number) in its own INI file in the owner folder given by
 * INIRelaySRV. The constructor builds the file name from the owner code, opens the file and loads
 * each value with a fallback default, then clears all change flags. Each setter raises its own
 * flag only when the value really changes. Save writes just the flagged keys, saves the file and
 * clears the flags, so unchanged keys keep whatever text the file already holds.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Relay.Common
{
	/// <summary>
	/// コードごとのインスタンス管理INIファイルの制御
	/// <para>インスタンス管理の記録・取得は、このクラスから行う</para>
	/// </summary>
	public class INIOwnerInstance
    {
		//ファイル名：UCSRelaySRV_Instance_{OwnerCD}.ini
		//				{UCSRelaySRV_Instance_*.ini} →　FileNameMask

		// → 管理するのは、コードごとの最終送信成功時
		//		・プロセスの起動に依存しない、ベースラインとして管理が必要
		//		・必要な情報
		//			a)最終送信成功時の日時
		//			b)最終メッセージの日時と連番、MessageID
		//		　 → 重複メッセージ受信時の、２重送信の防止
		//			c)最終コードRelayTimeNumber

		public static string FileNameMask
		{
			// The wildcard sits where the owner code goes, so the mask matches the instance file
			// of every owner in a folder.
			get { return c_FileNamePrefix + "*" + c_FileNameExtension; }
		}

		private const string c_FileNamePrefix = "UCSRelaySRV_Instance" + C.USCORE;
		private const string c_FileNameExtension = ".ini";

		private INIFile m_INIFile;
		public INIFile INIFile
		{
			get { return m_INIFile; }
		}
		
		public string OwnerCD { get; private set; }

		private const string c_LastTime = "LastTime";
		private UTCDateTime m_LastTime;
		public UTCDateTime LastTime
		{
			get { return m_LastTime; }
			set 
			{
				// Comparing before assigning means that assigning the same value again does not
				// mark the key dirty, so Save leaves it alone.
				if( m_LastTime != value )
				{
					m_LastTime = value;
					m_UpdatedLastTime = true;
				}
			}
		}
		private bool m_UpdatedLastTime;

		private const string c_LastMessageCreateTime = "LastMessageCreateTime";
		private UTCDateTime m_LastMessageCreateTime;
		public UTCDateTime LastMessageCreateTime
		{
			get { return m_LastMessageCreateTime; }
			set 
			{
				if( m_LastMessageCreateTime != value )
				{
					m_LastMessageCreateTime = value;
					m_UpdatedLastMessageCreateTime = true;
				}
			}
		}
		private bool m_UpdatedLastMessageCreateTime;

		private const string c_LastMessageCreateSequence = "LastMessageCreateSequence";
		private int m_LastMessageCreateSequence;
		public int LastMessageCreateSequence
		{
			get { return m_LastMessageCreateSequence; }
			set 
			{
				if( m_LastMessageCreateSequence != value )
				{
					m_LastMessageCreateSequence = value;
					m_UpdatedLastMessageCreateSequence = true;
				}
			}
		}
		private bool m_UpdatedLastMessageCreateSequence;

		private const string c_LastMessageID = "LastMessageID";
		private string m_LastMessageID;
		public string LastMessageID
		{
			get { return m_LastMessageID; }
			set 
			{
				if( m_LastMessageID != value )
				{
					m_LastMessageID = value;
					m_UpdatedLastMessageID = true;
				}
			}
		}
		private bool m_UpdatedLastMessageID;

		private const string c_LastRelayTimeNumber = "LastRelayTimeNumber";
		private long m_LastRelayTimeNumber;
		public long LastRelayTimeNumber
		{
			get { return m_LastRelayTimeNumber; }
			set
			{
				if( m_LastRelayTimeNumber != value )
				{
					m_LastRelayTimeNumber = value;
					m_UpdatedLastRelayTimeNumber = true;
				}
			}
		}
		private bool m_UpdatedLastRelayTimeNumber;

		/// <summary>
		/// The file name is prefix + owner code + ".ini", in the same owner folder as the setting
		/// files; INIOwnerSetting creates one of these lazily for its own owner code.
		/// </summary>
		internal INIOwnerInstance( string inOwnerCD )
        {
			OwnerCD = inOwnerCD;

			string wSettingFileName = c_FileNamePrefix + OwnerCD + c_FileNameExtension;
			INIRelaySRV wINIRelaySRV = INIRelaySRV.GetInstance();
			m_INIFile = new INIFile( wINIRelaySRV.OwnerFolderPath, wSettingFileName, false, false );

			doLoad();
		}

		private void doLoad()
		{
			// Missing keys fall back to defaults: both times to JsonBase.PointTime, the sequence
			// to -1, the ID to an empty string and the relay number to 0.
			m_LastTime = m_INIFile[c_LastTime].GetUTCDateTimeSingleValue( JsonBase.PointTime );
			m_LastMessageCreateTime = m_INIFile[c_LastMessageCreateTime].GetUTCDateTimeSingleValue( JsonBase.PointTime );
			m_LastMessageCreateSequence = m_INIFile[c_LastMessageCreateSequence].GetIntSingleValue( -1 );
			m_LastMessageID = m_INIFile[c_LastMessageID].GetStringSingleValue( string.Empty );
			m_LastRelayTimeNumber = m_INIFile[c_LastRelayTimeNumber].GetLongSingleValue( 0 );

			// The fields are assigned directly, not through the setters, and clearing here makes
			// the object start with nothing pending.
			doClearUpdate();
		}
		
		private void doClearUpdate()
		{
			m_UpdatedLastTime = false;
			m_UpdatedLastMessageCreateTime = false;
			m_UpdatedLastMessageCreateSequence = false;
			m_UpdatedLastMessageID = false;
			m_UpdatedLastRelayTimeNumber = false;
		}

		public void Save()
		{
			if( m_UpdatedLastTime )
			{
				m_INIFile[c_LastTime].SetUTCDateTimeSingleValue( m_LastTime );
			}
			if( m_UpdatedLastMessageCreateTime )
			{
				m_INIFile[c_LastMessageCreateTime].SetUTCDateTimeSingleValue( m_LastMessageCreateTime );
			}
			if( m_UpdatedLastMessageCreateSequence )
			{
				m_INIFile[c_LastMessageCreateSequence].SetIntSingleValue( m_LastMessageCreateSequence );
			}
			if( m_UpdatedLastMessageID )
			{
				m_INIFile[c_LastMessageID].SetStringSingleValue( m_LastMessageID );
			}
			if( m_UpdatedLastRelayTimeNumber )
			{
				m_INIFile[c_LastRelayTimeNumber].SetLongSingleValue( m_LastRelayTimeNumber );
			}

			m_INIFile.Save( UCSEnvironments.SystemCD );

			// Flags are cleared only after m_INIFile.Save returns; if it throws they stay set and
			// the next Save writes the same keys again.
			doClearUpdate();
		}
	}
}
