// Stand-in for the outside library lorrevia.com.Bridge.Json: only the member that this library calls.
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.Bridge.Json
{
	public static class JsonBase
	{
		public static UTCDateTime PointTime
		{
			get { return new UTCDateTime(DateTime.UnixEpoch); }
		}
	}
}
