using System;
using System.Data;
using System.Linq;
using Csla.Data;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Core.Tests
{
	/// <summary>A register's settings, saved as the Settings parameter and fetched back from that column.</summary>
	[Serializable]
	public class RegisterSettings : ModuleSettingsBase<RegisterSettings>
	{
		internal string Saved()
		{
			// The Settings value an insert would send.
			return (string)GetParametersCollection(BusinessBaseUpdateType.Insert).Single(p => p.ParameterName == "Settings").Value;
		}

		internal static RegisterSettings Fetched(string settings)
		{
			// One row shaped as fetched: the settings text and an 8-byte row version.
			DataTable row = new DataTable();
			row.Columns.Add("Settings", typeof(string));
			row.Columns.Add("Version", typeof(byte[]));
			row.Rows.Add(settings, new byte[8]);
			RegisterSettings fetched = new RegisterSettings();
			using (SafeDataReader reader = new SafeDataReader(row.CreateDataReader()))
			{
				reader.Read();
				fetched.Fetch(reader, true);
			}
			return fetched;
		}
	}

	public class ModuleSettingsBaseTests : StandInTests
	{
		[Fact]
		public void KeywordSearchFields_AreKeptThroughSaveAndFetch()
		{
			RegisterSettings settings = new RegisterSettings();
			// Commas are kept as given, just as the stored semicolon form is.
			settings.KeywordSearchFields = "Title,Reference";

			Assert.Equal("Title,Reference", RegisterSettings.Fetched(settings.Saved()).KeywordSearchFields);
		}

		[Fact]
		public void MRUList_KeepsItsOrderThroughSaveAndFetch()
		{
			RegisterSettings settings = new RegisterSettings();
			// Keys 3, 1, 2 are neither ascending nor descending, so only an order kept through the
			// saved XML passes.
			settings.MRUList.Add(new MRUItem("Audit 3", 3));
			settings.MRUList.Add(new MRUItem("Audit 1", 1));
			settings.MRUList.Add(new MRUItem("Audit 2", 2));

			RegisterSettings fetched = RegisterSettings.Fetched(settings.Saved());

			Assert.Equal(new[] { 3, 1, 2 }, fetched.MRUList.Cast<MRUItem>().Select(i => i.Key));
		}
	}
}
