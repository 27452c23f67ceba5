using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using OblaVo.QueryBuilder;
using Xunit;

namespace OblaVo.QueryBuilder.Tests
{
    public class FieldCollectionTests
    {
        // A select list as a business object builds it (ManagedListItemBase, JobRolesList).
        private static FieldCollection SelectList()
        {
            FieldCollection fields = new FieldCollection(3);
            fields.Add("JobRole.ID");
            // Order.First reads back as Order.FirstAscending, in both XML and binary form.
            fields.Add(new Field("JobRole.Title", Order.First));
            fields.Add(new Field("Document.Revision.ID") { Format = "dbo.GetCurrentApprovalCycleID({0})" });
            return fields;
        }

        // Escalation.Fields and WorkloadMetric.GroupElement are stored as this XML text and read back.
        [Fact]
        public void StoredAsXml_ReadsBackTheSameFields()
        {
            string xml;
            using (MemoryStream stream = new MemoryStream())
            {
                // Written with the same serializer FromXml reads with, and turned into UTF-8 text
                // as it is stored.
                SelectList().SaveAsXml(stream, FieldCollection.XmlSerializer);
                xml = Encoding.UTF8.GetString(stream.ToArray());
            }
            FieldCollection read = FieldCollection.FromXml(new MemoryStream(Encoding.UTF8.GetBytes(xml)), FieldCollection.XmlSerializer);

            Assert.Equal(3, read.Count);
            Assert.Equal("JobRole.ID", read[0].Path);
            Assert.Equal(Order.None, read[0].Order);
            Assert.Equal("JobRole.Title", read[1].Path);
            Assert.Equal(Order.FirstAscending, read[1].Order);
            Assert.Equal("dbo.GetCurrentApprovalCycleID({0})", read[2].Format);
        }

        // The list crosses remoting to the metadata server (IMetadataServer.BuildSql) with its summary.
        [Fact]
        public void SentOverRemoting_KeepsPathsOrderAndSummary()
        {
            FieldCollection fields = SelectList();
            // Summary is checked only here; the XML test does not cover it.
            fields[0].Summary = Summary.Sum;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, fields);
                // Rewound so Deserialize reads from the start.
                stream.Position = 0;
                FieldCollection read = (FieldCollection)formatter.Deserialize(stream);
                Assert.Equal(Summary.Sum, read[0].Summary);
                Assert.Equal(Order.FirstAscending, read[1].Order);
                Assert.Equal("Document.Revision.ID", read[2].Path);
            }
        }
    }
}
