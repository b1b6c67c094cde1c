/*
 * Exception for relay setting errors. It adds no members to UserException and only passes its
 * message to the base constructor.
 */
using System;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Relay.Common
{
    /// <summary>
    /// ï¿½ï¿½ï¿½Vï¿½[ï¿½iï¿½Jï¿½ï¿½ï¿½ÈŠOï¿½ÌART-UCSï¿½8ï¿½ï¿½ï¿½ï¿½ï¿½`UCSï¿½8ï¿½ï¿½ï¿½ÌƒGï¿½ï¿½ï¿½[ï¿½p.<para/>
    /// </summary>
    public class RelaySettingErrorException : UserException
    {
        /// <summary>
        /// ï¿½Rï¿½ï¿½ï¿½Xï¿½gï¿½ï¿½ï¿½Nï¿½^.
        /// </summary>
        /// <param name="inMessage">
        /// ï¿½Gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½bï¿½Zï¿½[ï¿½W.<para/>
        /// </param>
        public RelaySettingErrorException(String inMessage)
            : base(inMessage)
        {
            return;
        }        
    }
}
