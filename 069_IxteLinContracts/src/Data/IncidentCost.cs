/*
 * Serializable cost entry pairing a decimal amount with a category name; both members are always
 * emitted.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class IncidentCost
    {
        [DataMember]
        public decimal Cost;

        [DataMember]
        public string CostCategoryName;
    }
}
