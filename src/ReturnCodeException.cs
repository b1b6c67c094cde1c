/*
 * Exception tied to a return code. It carries a message plus a NotRelay flag that a catcher can
 * read to decide how to proceed.
 */
using System;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Relay.Common
{
    /// <summary>
    /// ReturnCodeï¿½ï¿½ï¿½Ì‚ï¿½ï¿½ÌƒGï¿½ï¿½ï¿½[ï¿½p.<para/>
    /// </summary>
    public class ReturnCodeException : UserException
    {      
        /// <summary>
        /// ï¿½ï¿½ï¿½Vï¿½[ï¿½iï¿½pï¿½ï¿½ï¿½Yï¿½É—ï¿½ï¿½Xï¿½Vï¿½ï¿½ï¿½Ê’mï¿½ï¿½ï¿½ß‚é“®ï¿½ì‚©ï¿½Ù‚ï¿½ï¿½ï¿½ê‡ï¿½ï¿½true.
        /// </summary>
        public bool NotRelay { get; private set; }

        /// <summary>
        /// ï¿½Rï¿½ï¿½ï¿½Xï¿½gï¿½ï¿½ï¿½Nï¿½^.
        /// </summary>
        /// <param name="inMessage">
        /// ï¿½Gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½bï¿½Zï¿½[ï¿½W.<para/>
        /// </param>
        /// <param name="inNotRelay">
        /// ï¿½ï¿½ï¿½Vï¿½[ï¿½iï¿½pï¿½ï¿½ï¿½Yï¿½É—ï¿½ï¿½Xï¿½Vï¿½ï¿½ï¿½Ê’mï¿½ï¿½ï¿½ß‚é“®ï¿½ì‚©ï¿½Ù‚ï¿½ï¿½ï¿½ê‡ï¿½ï¿½true.
        /// </param>
        public ReturnCodeException(String inMessage, bool inNotRelay)
            : base(inMessage)
        {
            // The flag is fixed here, and its setter is private, so it cannot change after
            // construction.
            this.NotRelay = inNotRelay;
            return;
        }        
    }
}
