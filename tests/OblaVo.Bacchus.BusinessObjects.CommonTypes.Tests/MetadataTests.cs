using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.Metadata;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Tests
{
    public class MetadataTests
    {
        [Fact]
        public void RegisteredDescriptor_IsFoundWithItsFieldsByName()
        {
            // As the field registrars do: the params overload keys each field by its descriptor's name.
            BusinessObjectDescriptor stored = ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("TestNote", ObjectSelectStyle.AddEdit,
                new BusinessObjectFieldDescriptor("NoteText"),
                new BusinessObjectFieldDescriptor("DateCreated", FieldDataType.DateField)));

            BusinessObjectDescriptor found;
            Assert.True(ObjectDescriptorStore.Instance.TryGetObjectDescriptor("TestNote", out found));
            // The store hands back the very instance that Add returned.
            Assert.Same(stored, found);
            Assert.Equal(FieldDataType.DateField, ObjectDescriptorStore.Instance.GetFieldDescriptor("TestNote", "DateCreated").DataType);
            Assert.NotNull(ObjectDescriptorStore.Instance.GetFieldDescriptor("TestNote", "NoteText"));
            // An unknown name gives false rather than throwing.
            Assert.False(ObjectDescriptorStore.Instance.TryGetObjectDescriptor("TestNoSuchObject", out found));
        }

        [Fact]
        public void FieldDataTypes_MapToConditionDataTypesBySubType()
        {
            // Numeric splits on the sub-type: Float gives Float and None gives Integer. A
            // Hierarchy reference becomes writable, and a Memo string becomes Memo.
            Assert.Equal(DataType.Float, DataTypeUtils.GetDataTypeFromFieldDataType(FieldDataType.Numeric, FieldDataSubType.Float));
            Assert.Equal(DataType.Integer, DataTypeUtils.GetDataTypeFromFieldDataType(FieldDataType.Numeric, FieldDataSubType.None));
            Assert.Equal(DataType.WritableHierarchyReference, DataTypeUtils.GetDataTypeFromFieldDataType(FieldDataType.Reference, FieldDataSubType.Hierarchy));
            Assert.Equal(DataType.Memo, DataTypeUtils.GetDataTypeFromFieldDataType(FieldDataType.String, FieldDataSubType.Memo));
        }

        [Fact]
        public void ConnectionStringValues_AreReadUpToTheSemicolonOrTheEnd()
        {
            // A value runs from after its key, which includes the '=', to the next ';' or to the
            // end, as for the last key, "initial catalog=".
            const string cs = "data source=localhost;initial catalog=Bacchus";
            Assert.Equal("localhost", ConnectionStringUtils.GetValueFromConnectionString(cs, "data source="));
            Assert.Equal("Bacchus", ConnectionStringUtils.GetValueFromConnectionString(cs, "initial catalog="));
            // A missing key gives an empty string, not null.
            Assert.Equal(string.Empty, ConnectionStringUtils.GetValueFromConnectionString(cs, "password="));
        }
    }
}
