// Stand-in for the REST client of the UCS server (lorrevia.com.UCS.Rest), which can't be had here: it keeps what it was made with and connects nowhere.
using System;

namespace lorrevia.com.UCS.Rest
{
	public class UCSRestClient : IDisposable
	{
		public UCSRestClient(string inFQDN, int inPort, int inHttpTimeoutMilliseconds, string inPrimaryOwnerCD, string inUserCD, string inPassword)
		{
			FQDN = inFQDN;
			Port = inPort;
			HttpTimeoutMilliseconds = inHttpTimeoutMilliseconds;
			PrimaryOwnerCD = inPrimaryOwnerCD;
			UserCD = inUserCD;
			Password = inPassword;
		}

		public string FQDN { get; }

		public int Port { get; }

		public int HttpTimeoutMilliseconds { get; }

		public string PrimaryOwnerCD { get; }

		public string UserCD { get; }

		public string Password { get; }

		public void Dispose()
		{
		}
	}
}
