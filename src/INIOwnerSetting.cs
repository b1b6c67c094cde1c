/*
 * Loads, edits and saves one owner's relay settings, kept as an INI file in the owner folder given
 * by INIRelaySRV, and lists all such files found there. Each constructor picks a file (a template
 * named with "NewOwner" and ".default", one built from an owner code, or an existing file whose
 * owner code is cut out of its name), then loads every key with a default and clears the change
 * flags. Setters raise per-key flags only on real changes, and Save writes just those keys. The
 * return-code strings are parsed on demand by INIOwnerSetting_ReturnCode into a sorted,
 * duplicate-free array, and Remove deletes both the instance file and the setting file.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace lorrevia.com.UCS.Relay.Common
{
	public class INIOwnerSetting
	{
		//ファイル名：UCSRelaySRV_Setting_{OwnerCD}.ini
		//				{UCSRelaySRV_Setting_*.ini} →　FileNameMask

		public static INIOwnerSetting[] GetINIOwnerSettings()
		{
			// Builds one setting per file matched by FileNameMask, in the order
			// GetSortingFilesByFileName returns them; a name that yields an invalid owner code
			// makes the OwnerCD setter throw and aborts the whole listing.
			INIRelaySRV wINIRelaySRV = INIRelaySRV.GetInstance();

			List<INIOwnerSetting> wINIOwnerSettings = new List<INIOwnerSetting>();
			FileInfo [] wFileInfos = FileControl.GetSortingFilesByFileName( wINIRelaySRV.OwnerFolderPath, FileNameMask );
			foreach( FileInfo wFileInfo in wFileInfos )
			{
				wINIOwnerSettings.Add( new INIOwnerSetting( wFileInfo ) );
			}
			return wINIOwnerSettings.ToArray();
		}

		public static string FileNameMask
		{
			get { return c_FileNamePrefix + "*" + c_FileNameExtension; }
		}

		/// <summary>
		/// The FileInfo constructor also uses these lengths to cut the owner code out of a file
		/// name, so changing either changes which part of existing names is read as the code.
		/// </summary>
		private const string c_FileNamePrefix = "UCSRelaySRV_Setting" + C.USCORE;
		private const string c_FileNameExtension = ".ini";

		private INIFile m_INIFile;
		public INIFile INIFile
		{
			get { return m_INIFile; }
		}
		
		private string m_OwnerCD;
		public  string OwnerCD 
		{
			get { return m_OwnerCD; }
			private set 
			{
				// Check_All writes its output straight into m_OwnerCD through the out parameter,
				// and any result other than OK becomes a UserException carrying the rejected
				// value.
				if( Code_OwnerCD.Check_All( value, out m_OwnerCD ) != Code_OwnerCD.CheckResultCode.OK )
				{
					throw new UserException( "Invalid OwnerCD:" + value );
				}
			}
		}

		private const string c_Enable = "Enable";
		private bool m_Enable;
		public bool Enable
		{
			get { return m_Enable; }
			set 
			{
				if( m_Enable != value)
				{
					m_Enable = value;
					m_UpdatedEnable = true;
				}
			}
		}
		private bool m_UpdatedEnable;


		public enum RelayFileEncoding
		{
			UTF8 = 100, 
			Default = 900
		}
		
		public enum SelectTypeCode
		{
			ConfirmError = 100,
			UnconfirmError = 200,
			ExceptedError = 300,
			UnexceptedError = 400,

			AllError = 900,
			AllMessage = 9999,
		}
		private const string c_SelectType = "SelectType";
		private SelectTypeCode m_SelectType;
		public SelectTypeCode SelectType
		{
			get { return m_SelectType; }
			set 
			{
				if( m_SelectType != value)
				{
					m_SelectType = value;
					m_UpdatedSelectType = true;
				}
			}
		}
		private bool m_UpdatedSelectType;

		private const string c_Custom = "Custom";
		private bool m_Custom;
		public bool Custom
		{
			get { return m_Custom; }
			set 
			{
				if( m_Custom != value)
				{
					m_Custom = value;
					m_UpdatedCustom = true;
				}
			}
		}
		private bool m_UpdatedCustom;

		public enum RelayTypeCode
		{
			AllMessage = 100,
			FirstMessage = 200,
			Batch = 300,
		}
		private const string c_RelayType = "RelayType";
		private RelayTypeCode m_RelayType;
		public RelayTypeCode RelayType
		{
			get { return m_RelayType; }
			set 
			{
				if( m_RelayType != value)
				{
					m_RelayType = value;
					m_UpdatedRelayType = true;
				}
			}
		}
		private bool m_UpdatedRelayType;

		private const string c_CommandPath = "CommandPath";
		private string m_CommandPath;
		public string CommandPath
		{
			get { return m_CommandPath; }
			set 
			{
				if( m_CommandPath != value)
				{
					m_CommandPath = value;
					m_UpdatedCommandPath = true;
				}
			}
		}
		private bool m_UpdatedCommandPath;

		private const string c_CommandArguments = "CommandArguments";
		private string m_CommandArguments;
		public string CommandArguments
		{
			get { return m_CommandArguments; }
			set 
			{
				if( m_CommandArguments != value)
				{
					m_CommandArguments = value;
					m_UpdatedCommandArguments = true;
				}
			}
		}
		private bool m_UpdatedCommandArguments;

		private const string c_WorkingDirectoryPath = "WorkingDirectoryPath";
		private string m_WorkingDirectoryPath;
		public string WorkingDirectoryPath
		{
			get { return m_WorkingDirectoryPath; }
			set 
			{
				if( m_WorkingDirectoryPath != value)
				{
					m_WorkingDirectoryPath = value;
					m_UpdatedWorkingDirectoryPath = true;
				}
			}
		}
		private bool m_UpdatedWorkingDirectoryPath;
		/// <summary>
		/// Resolves in three steps: WorkingDirectoryPath if it is non-empty and exists, else the
		/// folder holding CommandPath if that file exists, else the CommonApplicationData folder.
		/// For example, an empty WorkingDirectoryPath with an existing CommandPath of
		/// C:\Tools\relay.exe gives C:\Tools.
		/// </summary>
		public string GetWorkingDirectoryPath()
		{
			if( this.WorkingDirectoryPath.Length != 0 )
			{
				DirectoryInfo wWorkingDirectoryInfo = new DirectoryInfo( this.WorkingDirectoryPath );
				if( wWorkingDirectoryInfo.Exists )
				{
					return wWorkingDirectoryInfo.FullName;
				}
			}
			if( this.CommandPath.Length != 0 )
			{
				FileInfo wCommandPathInfo = new FileInfo( this.CommandPath );
				if( wCommandPathInfo.Exists )
				{
					return wCommandPathInfo.Directory.FullName;
				}
			}
			return System.Environment.GetFolderPath( System.Environment.SpecialFolder.CommonApplicationData );
		}

		private const string c_AcceptReturnCodeString = "AcceptReturnCodeString";
		private string m_AcceptReturnCodeString;
		public string AcceptReturnCodeString
		{
			get { return m_AcceptReturnCodeString; }
			set 
			{
				if( m_AcceptReturnCodeString != value)
				{
					m_AcceptReturnCodeString = value;
					// Dropping the cached array makes the next read of AcceptReturnCodes reparse
					// both strings.
					m_AcceptReturnCodes = null;
					m_UpdatedAcceptReturnCodeString = true;
				}
			}
		}
		private bool m_UpdatedAcceptReturnCodeString;
		private const string c_NotRelayReturnCodeString = "NotRelayReturnCodeString";
		private string m_NotRelayReturnCodeString;
		public string NotRelayReturnCodeString
		{
			get { return m_NotRelayReturnCodeString; }
			set 
			{
				if( m_NotRelayReturnCodeString != value)
				{
					m_NotRelayReturnCodeString = value;
					m_AcceptReturnCodes = null;
					m_UpdatedNotRelayReturnCodeString = true;
				}
			}
		}
		private bool m_UpdatedNotRelayReturnCodeString;
		/// <summary>
		/// Accept codes are parsed with NotRelay false and not-relay codes with NotRelay true, then
		/// merged, sorted ascending and checked, so a code may appear only once across both lists.
		/// An empty accept list throws; an empty not-relay list is allowed. Example: accept "0,1"
		/// and not-relay "2,1" sort to 0,1,1,2, and the pair 1,1 throws "ReturnCode Duplicated:1".
		/// </summary>
		public static INIOwnerSetting_ReturnCode[] GetReturnCodes( string inAcceptCSVString, string inNotRelayCSVString )
		{
			List<INIOwnerSetting_ReturnCode> wReturnCodes = new List<INIOwnerSetting_ReturnCode>();

			wReturnCodes.AddRange( INIOwnerSetting_ReturnCode.GetReturnCodes( inAcceptCSVString, false ) );
			if( wReturnCodes.Count == 0 )
			{
				throw new ReturnCodeException( "AcceptReturnCodes No Values", false );
			}
			wReturnCodes.AddRange( INIOwnerSetting_ReturnCode.GetReturnCodes( inNotRelayCSVString, true ) );

			wReturnCodes.Sort( INIOwnerSetting_ReturnCode.Compare );
			if( wReturnCodes.Count > 1 )
			{
				// Sorting puts equal codes next to each other, so one pass over neighbouring pairs
				// finds any duplicate.
				for( int wI = 0; wI < (wReturnCodes.Count - 1); wI++ )
				{ 
					if( wReturnCodes[wI].ReturnCode == wReturnCodes[wI + 1].ReturnCode )
					{
						throw new ReturnCodeException( "ReturnCode Duplicated:" + wReturnCodes[wI].ReturnCode.ToString(), wReturnCodes[wI].NotRelay );
					}
				}
			}

			return wReturnCodes.ToArray();
		}
		private INIOwnerSetting_ReturnCode[] m_AcceptReturnCodes;
		public INIOwnerSetting_ReturnCode[] AcceptReturnCodes
		{
			get 
			{
				// Parsing waits for the first read, so a bad string in the file surfaces here as a
				// ReturnCodeException; after a throw the cache stays null and each later read
				// tries again.
				if( m_AcceptReturnCodes == null )
				{
					m_AcceptReturnCodes = INIOwnerSetting.GetReturnCodes( AcceptReturnCodeString, NotRelayReturnCodeString );
				}
				return m_AcceptReturnCodes; 
			}
		}

		private const string c_CheckStandardErrorOutput = "CheckStandardErrorOutput";
		private bool m_CheckStandardErrorOutput;
		public bool CheckStandardErrorOutput
		{
			get { return m_CheckStandardErrorOutput; }
			set 
			{
				if( m_CheckStandardErrorOutput != value )
				{
					m_CheckStandardErrorOutput = value;
					m_AcceptReturnCodes = null;
					m_UpdatedCheckStandardErrorOutput = true;
				}
			}
		}
		private bool m_UpdatedCheckStandardErrorOutput;

		private const string c_UseCommandExclusive = "UseCommandExclusive";
		private bool m_UseCommandExclusive;
		public bool UseCommandExclusive
		{
			get { return m_UseCommandExclusive; }
			set 
			{
				if (m_UseCommandExclusive!= value)
				{
					m_UseCommandExclusive= value;
					m_UpdatedUseCommandExclusive = true;
				}
			}
		}
		private bool m_UpdatedUseCommandExclusive;

		private const string c_CommandExclusiveString = "CommandExclusiveString";
		private string m_CommandExclusiveString;
		public string CommandExclusiveString
		{
			get { return m_CommandExclusiveString; }
			set
			{
				if (m_CommandExclusiveString != value)
				{
					m_CommandExclusiveString = value;
					m_UpdatedCommandExclusiveString = true;
				}
			}
		}
		private bool m_UpdatedCommandExclusiveString;

		private INIOwnerInstance m_INIOwnerInstance;
		public INIOwnerInstance INIOwnerInstance
		{
			get 
			{
				// Created on first access and then reused, so the instance file is opened and
				// loaded once per setting object.
				if( m_INIOwnerInstance == null )
				{
					m_INIOwnerInstance = new INIOwnerInstance( this.OwnerCD );
				}
				return m_INIOwnerInstance; 
			}
		}

		private const string c_RedirectEncoding_StandardOutput = "RedirectEncoding_StandardOutput";
		/// <summary>
		/// Both redirect encodings are set only while loading and have no change flag.
		/// </summary>
		public Encoding RedirectEncoding_StandardOutput { get; private set; }
		private const string c_RedirectEncoding_StandardError = "RedirectEncoding_StandardError";
		public Encoding RedirectEncoding_StandardError { get; private set; }

		private const string c_RelayFileEncode = "RelayFileEncode";
		private RelayFileEncoding m_RelayFileEncode;
		public RelayFileEncoding RelayFileEncode
		{
			get { return m_RelayFileEncode; }
			set
			{
				if (m_RelayFileEncode != value)
				{
					m_RelayFileEncode = value;
					m_UpdatedRelayFileEncode = true;
				}
			}
		}
		private bool m_UpdatedRelayFileEncode;

		/// <summary>
		/// 新規
		/// </summary>
		public INIOwnerSetting()
		{
			// The ".default" extension keeps this template out of FileNameMask, so
			// GetINIOwnerSettings never lists it; OwnerCD is not set here.
			string wSettingFileName = c_FileNamePrefix + "NewOwner" + ".default";
			INIRelaySRV wINIRelaySRV = INIRelaySRV.GetInstance();
			m_INIFile = new INIFile( wINIRelaySRV.OwnerFolderPath, wSettingFileName, false, false );

			doLoad();
		}

		public INIOwnerSetting( string inOwnerCD )
		{
			OwnerCD = inOwnerCD;

			string wSettingFileName = c_FileNamePrefix + OwnerCD + c_FileNameExtension;
			INIRelaySRV wINIRelaySRV = INIRelaySRV.GetInstance();
			m_INIFile = new INIFile( wINIRelaySRV.OwnerFolderPath, wSettingFileName, false, false );

			doLoad();
		}
		public INIOwnerSetting( FileInfo inFileInfo )
		{
			// The owner code is the middle of the name. For a name made of the prefix, "ABC" and
			// ".ini", the start is the prefix length and the length is the total minus the prefix
			// minus 4, which is 3, giving "ABC". The validating setter then checks it.
			OwnerCD = inFileInfo.Name.Substring( c_FileNamePrefix.Length, inFileInfo.Name.Length - c_FileNamePrefix.Length - c_FileNameExtension.Length );

			m_INIFile = new INIFile( inFileInfo.Directory.FullName, inFileInfo.Name, false, false );

			doLoad();
		}

		private void doLoad()
		{
			// Defaults when a key is missing: Enable true, SelectType UnexceptedError, Custom
			// false, RelayType FirstMessage, empty paths and arguments, accept codes "0", empty
			// not-relay codes, the remaining flags false and RelayFileEncode UTF8.
			m_Enable    = m_INIFile[c_Enable].GetBoolSingleValue( true );
			// The stored integer is cast to the enum without a range check, so a number that
			// matches no member is kept as that raw value.
			m_SelectType = (SelectTypeCode) m_INIFile[c_SelectType].GetIntSingleValue( (int) SelectTypeCode.UnexceptedError );
			m_Custom    = m_INIFile[c_Custom].GetBoolSingleValue( false );
			m_RelayType = (RelayTypeCode) m_INIFile[c_RelayType].GetIntSingleValue( (int) RelayTypeCode.FirstMessage );
			m_CommandPath = m_INIFile[c_CommandPath].GetStringSingleValue( string.Empty );
			m_CommandArguments = m_INIFile[c_CommandArguments].GetStringSingleValue( string.Empty );
			m_WorkingDirectoryPath = m_INIFile[c_WorkingDirectoryPath].GetStringSingleValue( string.Empty );
			m_AcceptReturnCodeString = m_INIFile[c_AcceptReturnCodeString].GetStringSingleValue( "0" );
			m_NotRelayReturnCodeString = m_INIFile[c_NotRelayReturnCodeString].GetStringSingleValue( string.Empty );
			m_CheckStandardErrorOutput = m_INIFile[c_CheckStandardErrorOutput].GetBoolSingleValue( false );
			m_UseCommandExclusive = m_INIFile[c_UseCommandExclusive].GetBoolSingleValue(false);
			m_CommandExclusiveString = m_INIFile[c_CommandExclusiveString].GetStringSingleValue(string.Empty);
			// Registering CodePagesEncodingProvider lets Encoding.GetEncoding return code-page
			// encodings on .NET Core and later, where they are otherwise unavailable; the default
			// code page is that of Encoding.Default.
			Encoding.RegisterProvider( CodePagesEncodingProvider.Instance );
			this.RedirectEncoding_StandardOutput = Encoding.GetEncoding( m_INIFile[c_RedirectEncoding_StandardOutput].GetIntSingleValue( Encoding.Default.CodePage ) );
			this.RedirectEncoding_StandardError  = Encoding.GetEncoding( m_INIFile[c_RedirectEncoding_StandardError].GetIntSingleValue( Encoding.Default.CodePage ) );
			m_RelayFileEncode = (RelayFileEncoding) m_INIFile[c_RelayFileEncode].GetIntSingleValue( (int) RelayFileEncoding.UTF8 );
			
			doClearUpdate();
		}

		private void doClearUpdate()
		{
			m_UpdatedEnable = false;
			m_UpdatedSelectType = false;
			m_UpdatedCustom = false;
			m_UpdatedRelayType = false;
			m_UpdatedCommandPath = false;
			m_UpdatedCommandArguments = false;
			m_UpdatedWorkingDirectoryPath = false;
			m_UpdatedAcceptReturnCodeString = false;
			m_UpdatedNotRelayReturnCodeString = false;
			m_UpdatedCheckStandardErrorOutput = false;
			m_UpdatedUseCommandExclusive = false;
			m_UpdatedCommandExclusiveString = false;
			m_UpdatedRelayFileEncode = false;
		}

		public void Save()
		{
			// Only flagged keys are written, so a key that was never assigned keeps its current
			// file text, including a missing key that loading filled with a default.
			if( m_UpdatedEnable )
			{
				m_INIFile[c_Enable].SetBoolSingleValue( m_Enable );
			}
			if (m_UpdatedSelectType)
			{
				m_INIFile[c_SelectType].SetIntSingleValue((int)m_SelectType);
			}
			if( m_UpdatedCustom )
			{
				m_INIFile[c_Custom].SetBoolSingleValue( m_Custom );
			}
			if( m_UpdatedRelayType )
			{
				m_INIFile[c_RelayType].SetIntSingleValue( (int) m_RelayType );
			}
			if( m_UpdatedCommandPath )
			{
				m_INIFile[c_CommandPath].SetStringSingleValue( m_CommandPath );
			}
			if( m_UpdatedCommandArguments )
			{
				m_INIFile[c_CommandArguments].SetStringSingleValue( m_CommandArguments );
			}
			if( m_UpdatedWorkingDirectoryPath )
			{
				m_INIFile[c_WorkingDirectoryPath].SetStringSingleValue( m_WorkingDirectoryPath );
			}
			if( m_UpdatedAcceptReturnCodeString )
			{
				m_INIFile[c_AcceptReturnCodeString].SetStringSingleValue( m_AcceptReturnCodeString );
			}
			if( m_UpdatedNotRelayReturnCodeString )
			{
				m_INIFile[c_NotRelayReturnCodeString].SetStringSingleValue( m_NotRelayReturnCodeString );
			}
			if( m_UpdatedCheckStandardErrorOutput )
			{
				m_INIFile[c_CheckStandardErrorOutput].SetBoolSingleValue( m_CheckStandardErrorOutput );
			}
			if (m_UpdatedUseCommandExclusive)
			{
				m_INIFile[c_UseCommandExclusive].SetBoolSingleValue(m_UseCommandExclusive);
			}
			if (m_UpdatedCommandExclusiveString)
			{
				m_INIFile[c_CommandExclusiveString].SetStringSingleValue(m_CommandExclusiveString);
			}
			if(m_UpdatedRelayFileEncode)
			{
				m_INIFile[c_RelayFileEncode].SetIntSingleValue((int) m_RelayFileEncode);
			}

			m_INIFile.Save( UCSEnvironments.SystemCD );

			doClearUpdate();
		}

		/// <summary>
		/// The instance file is deleted first, then the setting file, each only if it exists;
		/// reading INIOwnerInstance here may create and load the instance object just to get its
		/// path.
		/// </summary>
		public void Remove()
		{
			if( this.INIOwnerInstance.INIFile.INIAttribute.Exists )
			{
				File.Delete( this.INIOwnerInstance.INIFile.INIFilePath );
			}

			if( INIFile.INIAttribute.Exists )
			{
				File.Delete( INIFile.INIFilePath );
			}
		}
	}

	/// <summary>
	/// NotRelay records which list a code came from and is passed to every ReturnCodeException
	/// thrown for it.
	/// </summary>
	public class INIOwnerSetting_ReturnCode
	{
		public int ReturnCode { get; private set; }
		public bool NotRelay { get; private set; }
		public INIOwnerSetting_ReturnCode( int inReturnCode, bool inNotRelay )
		{
			this.ReturnCode = inReturnCode;
			this.NotRelay = inNotRelay;
		}

		public static INIOwnerSetting_ReturnCode[] GetReturnCodes( string inCSVString, bool inNotRelay )
		{
			// Each CSV item becomes one return code, and the first invalid item throws, so no
			// partial array is returned.
			CSV wCSV = new CSV( inCSVString, CSV.StringStyle.SpaceTrim_DQList );
			List<INIOwnerSetting_ReturnCode> wReturnCodes = new List<INIOwnerSetting_ReturnCode>();
			foreach( string wReturnCodeString in wCSV.Items )
			{
				wReturnCodes.Add( doGetReturnCode( wReturnCodeString, inNotRelay ) );
			}
			return wReturnCodes.ToArray();
		}

		private static INIOwnerSetting_ReturnCode doGetReturnCode( string inItemString, bool inNotRelay )
		{
			// Checks run in order: empty, not an integer, negative. "abc" fails the second check
			// and "-5" the third, while "7" gives code 7.
			if( inItemString.Length == 0 )
			{
				throw new ReturnCodeException( "ReturnCode Invalid String:<Empty>", inNotRelay );
			}
			int wInt;
			if( int.TryParse( inItemString, out wInt ) == false )
			{
				throw new ReturnCodeException( "Invalid ReturnCode String:" + inItemString, inNotRelay );
			}
			if( wInt < 0 )
			{
				throw new ReturnCodeException( "Invalid ReturnCode Value:" + inItemString, inNotRelay );
			}

			return new INIOwnerSetting_ReturnCode( wInt, inNotRelay );
		}

		public static int Compare( INIOwnerSetting_ReturnCode inX, INIOwnerSetting_ReturnCode inY )
		{
			// Both values are non-negative because doGetReturnCode rejects negatives, so the
			// subtraction cannot overflow; 3 against 7 gives -4, which puts lower codes first.
			return inX.ReturnCode - inY.ReturnCode;
		}
	}
}
