/*
 * Checks an owner's run-state record: values saved through one INIOwnerSetting's INIOwnerInstance
 * are read back by a new one, and an owner with no saved state starts from fixed defaults. Each
 * test gets an empty settings folder from SettingsFolder.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using Xunit;

namespace lorrevia.com.UCS.Relay.Common.Tests
{
	public class INIOwnerInstanceTests : SettingsFolder
	{
		[Fact]
		public void RunStateIsSavedAndReadBack()
		{
			UTCDateTime wNow = UTCDateTime.NowDateTime;
			INIOwnerInstance wINIOwnerInstance = new INIOwnerSetting("OWNER1").INIOwnerInstance;
			wINIOwnerInstance.LastTime = wNow;
			wINIOwnerInstance.LastMessageCreateTime = wNow;
			wINIOwnerInstance.LastMessageCreateSequence = 3;
			wINIOwnerInstance.LastMessageID = "MSG-3";
			// 12345678901 is above int.MaxValue (2147483647), so this checks that the full long
			// survives the save and reload.
			wINIOwnerInstance.LastRelayTimeNumber = 12345678901L;
			wINIOwnerInstance.Save();

			INIOwnerInstance wReread = new INIOwnerSetting("OWNER1").INIOwnerInstance;
			// Times are compared through SaveDateTimeWithMillisec rather than by equality of the
			// values.
			Assert.Equal(wNow.SaveDateTimeWithMillisec, wReread.LastTime.SaveDateTimeWithMillisec);
			Assert.Equal(wNow.SaveDateTimeWithMillisec, wReread.LastMessageCreateTime.SaveDateTimeWithMillisec);
			Assert.Equal(3, wReread.LastMessageCreateSequence);
			Assert.Equal("MSG-3", wReread.LastMessageID);
			Assert.Equal(12345678901L, wReread.LastRelayTimeNumber);
		}

		[Fact]
		public void FreshOwnerHasNoRunStateYet()
		{
			INIOwnerInstance wINIOwnerInstance = new INIOwnerSetting("OWNER1").INIOwnerInstance;
			// Nothing has been saved in the new folder, so the expected defaults are
			// JsonBase.PointTime for both times, -1 for the sequence, an empty ID and 0.
			Assert.Equal(JsonBase.PointTime, wINIOwnerInstance.LastTime);
			Assert.Equal(JsonBase.PointTime, wINIOwnerInstance.LastMessageCreateTime);
			Assert.Equal(-1, wINIOwnerInstance.LastMessageCreateSequence);
			Assert.Equal(string.Empty, wINIOwnerInstance.LastMessageID);
			Assert.Equal(0, wINIOwnerInstance.LastRelayTimeNumber);
		}
	}
}
