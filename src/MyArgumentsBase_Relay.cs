/*
 * Reads the relay program's INI location from command-line arguments and loads its settings. The
 * constructor fills a dictionary with the "-ifp" folder and "-ini" file name keys, lets a subclass
 * add its own keys, and builds an EXEArguments from it. It then resolves and validates the INI
 * file into INIRelayENV, and finally lets a subclass check its arguments. Any bad or missing
 * folder or file stops construction with EXEArgumentsErrorException.
 */
using System.IO;
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;
using static lorrevia.com.UCS.Common.UCSEnvironments;

namespace lorrevia.com.UCS.Relay.Common
{
    /// <summary>
    /// ï¿½Jï¿½ï¿½ï¿½Cï¿½Aï¿½ï¿½ï¿½gï¿½pï¿½ï¿½ï¿½ï¿½ï¿½Rï¿½}ï¿½ï¿½ï¿½hï¿½ï¿½ï¿½Cï¿½ï¿½ï¿½Aï¿½ï¿½ï¿½Gï¿½ï¿½
    /// </summary>
    public class MyArgumentsBase_Relay
    {
        /// <summary>
        /// ï¿½ï¿½İIniï¿½tï¿½@ï¿½Cï¿½ï¿½ï¿½Ìƒtï¿½@ï¿½Cï¿½ï¿½ï¿½pï¿½X
        /// </summary>
        public INIRelayENV INIRelayENV { get; private set; }

        /// <summary>
        /// ï¿½Rï¿½}ï¿½ï¿½ï¿½hï¿½ï¿½ï¿½Cï¿½ï¿½ï¿½Aï¿½ï¿½ï¿½Gï¿½ï¿½ï¿½vï¿½ï¿½ï¿½pï¿½eï¿½B
        /// </summary>
        private const string c_INIFileFolderPath = "-ifp";
        /// <summary>
        /// ï¿½rï¿½ï¿½ï¿½vï¿½ï¿½ï¿½ÖƒRï¿½}ï¿½ï¿½ï¿½hï¿½ï¿½ï¿½Cï¿½ï¿½ï¿½Aï¿½ï¿½ï¿½Gï¿½ï¿½ï¿½vï¿½ï¿½ï¿½pï¿½eï¿½B
        /// </summary>
        private const string c_INIFileName = "-ini";

        /// <summary>
        /// ï¿½Rï¿½ï¿½ï¿½Xï¿½gï¿½ï¿½ï¿½Nï¿½^
        /// </summary>
        public MyArgumentsBase_Relay()
        {
            Dictionary<string, string> argumentDictionary = new Dictionary<string, string>();

            // The values paired with the two keys come from BRGEnvironments.INIFileFolderPath and
            // INIRelayENV.DefaultFileName.
            argumentDictionary.Add(c_INIFileFolderPath, BRGEnvironments.INIFileFolderPath);
            argumentDictionary.Add(c_INIFileName, INIRelayENV.DefaultFileName);

            // This runs before EXEArguments is built, so keys added by an override are part of it.
            // It is a virtual call from a constructor, so an override runs before the derived
            // constructor body has run.
            this.AddArgumentDictionary(argumentDictionary);

            EXEArguments exeArguments = new EXEArguments(argumentDictionary);

            // INIRelayENV is set before CheckArguments, so an override of CheckArguments can read
            // it.
            this.INIRelayENV = this.doGetRelayENV(exeArguments);

            this.CheckArguments(exeArguments);

            return;
        }

        /// <summary>
        /// ï¿½Rï¿½ï¿½ï¿½Xï¿½gï¿½ï¿½ï¿½Nï¿½^ï¿½Å‚ï¿½ï¿½Ìƒï¿½ï¿½ï¿½ï¿½[ï¿½Jï¿½ï¿½ï¿½Rï¿½}ï¿½ï¿½ï¿½hï¿½ï¿½ï¿½Cï¿½ï¿½ï¿½Aï¿½ï¿½ï¿½Gï¿½ï¿½ï¿½`ï¿½Fï¿½bï¿½N.
        /// </summary>
        protected virtual void CheckArguments(EXEArguments inEXEArguments)
        {
            // Default hook does nothing. Subclasses override it to validate their own keys.
            return;
        }

        protected virtual void AddArgumentDictionary(Dictionary<string, string> inArgumentDictionary)
        {
            // Default hook adds no keys.
            return;
        }

        /// <summary>
        /// ï¿½Rï¿½}ï¿½ï¿½ï¿½hï¿½ï¿½ï¿½Cï¿½ï¿½ï¿½Aï¿½ï¿½ï¿½Gï¿½ï¿½ï¿½ï¿½ï¿½ç‚Ì“Ç‚İï¿½ï¿½İ‚ï¿½ï¿½sï¿½ï¿½.
        /// </summary>
        /// <param name="inEXEArguments">ï¿½Rï¿½}ï¿½ï¿½ï¿½hï¿½ï¿½ï¿½Cï¿½ï¿½ï¿½Aï¿½ï¿½ï¿½Gï¿½ï¿½ï¿½ï¿½ï¿½ï¿½ï¿½Ìƒpï¿½ï¿½ï¿½Nï¿½^ï¿½[</param>
        /// <returns>ï¿½w/ï¿½pï¿½ï¿½ï¿½ÖƒRï¿½}ï¿½ï¿½ï¿½hï¿½ï¿½ï¿½Cï¿½ï¿½ï¿½Aï¿½ï¿½ï¿½Gï¿½ï¿½ï¿½Ì‚ï¿½ï¿½ï¿½ï¿½j</returns>
        private INIRelayENV doGetRelayENV(EXEArguments inEXEArguments)
        {
            // ï¿½eï¿½Bï¿½ï¿½ï¿½Nï¿½gï¿½ï¿½ï¿½pï¿½X
            DirectoryInfo iniDir;

            // The folder must yield PathFormat1 and then must exist. These are checked in that
            // order, so a badly formed path is reported before a missing folder.
            if (FileControl.CheckFolderPath(inEXEArguments[c_INIFileFolderPath], out iniDir) != CheckPathResultCode.PathFormat1) {
                throw new EXEArgumentsErrorException("Invalid Folder Path : -ifp");
            }

            if (!iniDir.Exists) {
                throw new EXEArgumentsErrorException("Not Found Folde : -ifp");
            }

            // ï¿½tï¿½@ï¿½Cï¿½ï¿½ï¿½Ú‚ï¿½ï¿½ï¿½ï¿½ÜÅ‚Ìƒtï¿½ï¿½ï¿½pï¿½X
            FileInfo iniFullPath;

            // The "-ini" value is joined to the folder's full name, so it is read relative to the
            // "-ifp" folder and is checked the same two ways.
            if (FileControl.CheckFilePath(Path.Combine(iniDir.FullName, inEXEArguments[c_INIFileName]), out iniFullPath) != CheckPathResultCode.PathFormat1) {
                throw new EXEArgumentsErrorException("Invalid File Name : -ini");
            }

            if (!iniFullPath.Exists) {
                throw new EXEArgumentsErrorException("Not Found File : -ini");
            }

            INIRelayENV rtnRelayENV = new INIRelayENV(iniFullPath);

            // The loaded settings go through CheckSetting2Throw before the object is returned to
            // the constructor.
            rtnRelayENV.CheckSetting2Throw();

            return rtnRelayENV;
        }
    }
}
