/*
 * Holds one risk assessment: its matrix name, both axis titles and values, risk value and
 * suggested action, with ID an int and the rest strings. Every member except Comment is written
 * even when null or 0; Comment alone is omitted when null.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class RiskAssessment
    {
        [DataMember]
        public int ID;
        [DataMember]
        public string Title;
        [DataMember]
        public string MatrixName;
        [DataMember]
        public string MatrixXAxisTitle;
        [DataMember]
        public string MatrixXValue;
        [DataMember]
        public string MatrixYAxisTitle;
        [DataMember]
        public string MatrixYValue;
        [DataMember]
        public string RiskValue;
        [DataMember]
        public string SuggestedAction;
        [DataMember(EmitDefaultValue = false)]
        public string Comment;
    }
}
