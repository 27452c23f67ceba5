using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Tests
{
    public class FieldEditInfoTests
    {
        [Fact]
        public void FieldEditInfo_KeepsItsDataTypeThroughSerialization()
        {
            // DataType must come back as DateField after a BinaryFormatter round trip.
            var info = new FieldEditInfo("Incident", "DateRaised", FieldDataType.DateField, null);
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, info);
                stream.Position = 0;
                Assert.Equal(FieldDataType.DateField, ((FieldEditInfo)formatter.Deserialize(stream)).DataType);
            }
        }
    }
}
