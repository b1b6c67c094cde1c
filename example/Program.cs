/*
 * Loads the relay's settings and prints them to the console: the relay environment's host and
 * port, the UCS REST client built from them, the service's worker count and relay file path, and
 * each owner's settings with its last run time. A UserException ends the run with its message on
 * standard error and exit code 1; otherwise Main returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Relay.Common;
using lorrevia.com.UCS.Rest;

namespace lorrevia.com.UCS.Relay.Example
{
	public static class Program
	{
		public static int Main()
		{
			try
			{
				MyArgumentsBase_Relay wArguments = new MyArgumentsBase_Relay();
				Console.WriteLine("Relay environment: FQDN " + wArguments.INIRelayENV.FQDN + ", Port " + wArguments.INIRelayENV.Port);

				Dictionary<string, string> wArgumentDictionary = new Dictionary<string, string>();
				// The dictionary goes to SetArgumentDictionary before EXEArguments is built from
				// it, the same order INIRestClientTests uses.
				INIRestClient.SetArgumentDictionary(wArgumentDictionary);
				using (INIRestClient wINIRestClient = new INIRestClient(new EXEArguments(wArgumentDictionary)))
				{
					UCSRestClient wUCSRestClient = wINIRestClient.UCSRestClient;
					// Password is left out of this line, and ExampleTests checks that the sample
					// password never appears in the output.
					Console.WriteLine("UCS client: " + wUCSRestClient.FQDN + ":" + wUCSRestClient.Port + ", timeout " + wUCSRestClient.HttpTimeoutMilliseconds + " ms, primary owner " + wUCSRestClient.PrimaryOwnerCD + ", user " + wUCSRestClient.UserCD);
				}

				INIRelaySRV wINIRelaySRV = INIRelaySRV.GetInstance();
				Console.WriteLine("Service: WorkerThreadCount " + wINIRelaySRV.WorkerThreadCount + ", relay file " + wINIRelaySRV.GetRelayFilePath());

				foreach (INIOwnerSetting wINIOwnerSetting in INIOwnerSetting.GetINIOwnerSettings())
				{
					// Codes flagged NotRelay get a suffix: codes 0 and 1 with 1 not relayed print
					// as "0,1(NotRelay)".
					string wReturnCodes = String.Join(",", wINIOwnerSetting.AcceptReturnCodes.Select(inReturnCode => inReturnCode.ReturnCode + (inReturnCode.NotRelay ? "(NotRelay)" : "")));
					Console.WriteLine("Owner " + wINIOwnerSetting.OwnerCD + ": Enable " + wINIOwnerSetting.Enable + ", RelayType " + wINIOwnerSetting.RelayType + ", AcceptReturnCodes " + wReturnCodes + ", LastTime " + wINIOwnerSetting.INIOwnerInstance.LastTime.SaveDateTimeWithMillisec);
				}
				return 0;
			}
			catch (UserException wUserException)
			{
				Console.Error.WriteLine(wUserException.Message);
				return 1;
			}
		}
	}
}
