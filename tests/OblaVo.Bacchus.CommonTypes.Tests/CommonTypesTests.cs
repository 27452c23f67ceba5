using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace OblaVo.Bacchus.CommonTypes.Tests
{
    public class Row
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
    }

    public class CommonTypesTests
    {
        [Fact]
        public void LocalSettings_SavedValuesAreReadBack()
        {
            // Save writes the values out of the object, so a fresh instance must read them back.
            var settings = new GlobalSettingsLocal();
            settings.NumDetails = 7;
            settings.NumList = 9;
            settings.WindowHeight = 480;
            settings.LastUserName = "ann";
            settings.WindowMaximized = true;
            settings.Save();

            var loaded = new GlobalSettingsLocal();
            Assert.Equal(new object[] { 7, 9, 480, "ann", true },
                new object[] { loaded.NumDetails, loaded.NumList, loaded.WindowHeight, loaded.LastUserName, loaded.WindowMaximized });

            // After ResetToDefaults is saved, the asserted default for NumDetails is 0.
            loaded.ResetToDefaults();
            loaded.Save();
            Assert.Equal(0, new GlobalSettingsLocal().NumDetails);
        }

        [Fact]
        public void LookupItemList_PutsExtraEntriesAheadOfTheWrappedList()
        {
            var rows = new BindingList<Row> { new Row { ID = 5, Name = "Leeds", FullName = "Sites/Leeds" } };
            // "None" becomes entry 0 and the added "Other" entry 1. The wrapped rows follow, so
            // Leeds sits at index 2 and Count is 3.
            var list = new LookupItemList(rows, "None");
            list.AddNewAdditionalItem("Other");

            var item = (LookupItem)list[2];
            // DirectoryName is the FullName without the trailing Name: "Sites/Leeds" gives
            // "Sites/".
            Assert.Equal(new object[] { 3, 5, "Leeds", "Sites/", "None" },
                new object[] { list.Count, item.ID, item.Name, item.DirectoryName, list[0].ToString() });
            Assert.Equal(new object[] { list[0], list[1], rows[0] }, new ArrayList(list).ToArray());

            int changedAt = -1;
            list.ListChanged += (s, e) => changedAt = e.NewIndex;
            // A change in the wrapped list is reported shifted past the two extra entries: York
            // lands at 1 in rows and is reported at 1 + 2 = 3.
            rows.Add(new Row { ID = 6, Name = "York" });
            Assert.Equal(3, changedAt);
        }

        [Fact]
        public void BooleanLogicList_HoldsAnyTrueAndFalse()
        {
            var list = BooleanLogicList.GetBooleanLogicList();
            // "(Any)" carries ID -1; the other two carry the booleans themselves as their IDs.
            Assert.Equal(new object[] { -1, true, false }, new object[] { ((LookupItem)list[0]).ID, ((LookupItem)list[1]).ID, ((LookupItem)list[2]).ID });
            Assert.Equal("(Any) Yes No", list[0] + " " + list[1] + " " + list[2]);
            Assert.NotNull(CommonStrings.GetResourceString(CommonStringsConstants.S_CouldNotContactServer));
        }

        [Fact]
        public void ApplicationException_KeepsItsIdentifierAcrossSerialization()
        {
            // Identifier and OSVersion must survive a BinaryFormatter round trip, as when the
            // exception crosses the data portal.
            var raised = new BacchusApplicationException("boom");
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, raised);
            stream.Position = 0;
            var received = (BacchusApplicationException)new BinaryFormatter().Deserialize(stream);
            Assert.Equal(new[] { "boom", raised.Identifier, raised.OSVersion }, new[] { received.Message, received.Identifier, received.OSVersion });
        }
    }
}
