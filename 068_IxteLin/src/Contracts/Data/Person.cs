/*
 * Carries a person's identifier and name. An ID of 0 or a null Name is left out of the serialized
 * message.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;
    using Garnoro.BusinessObjects.Administration;

    /// <summary>
    /// Basic information about a LorbeLia person.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class Person
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID;

        [DataMember(EmitDefaultValue = false)]
        public string Name;
    }
}
