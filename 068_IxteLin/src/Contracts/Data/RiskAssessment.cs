/*
 * Describes one risk assessment. It holds a titled matrix, the title of each axis with the value
 * chosen on it, the resulting risk value and a suggested action.
 */
namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// A risk assessment.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class RiskAssessment
    {
        /// <summary>
        /// Unlike Comment, these members keep the default emit setting, so a null string is still
        /// written, as an element marked nil.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Title;

        [System.Runtime.Serialization.DataMember]
        public string MatrixName;

        [System.Runtime.Serialization.DataMember]
        public string MatrixXAxisTitle;

        [System.Runtime.Serialization.DataMember]
        public string MatrixXValue;

        [System.Runtime.Serialization.DataMember]
        public string MatrixYAxisTitle;

        [System.Runtime.Serialization.DataMember]
        public string MatrixYValue;

        [System.Runtime.Serialization.DataMember]
        public string RiskValue;

        [System.Runtime.Serialization.DataMember]
        public string SuggestedAction;

        /// <summary>
        /// Comment about the risk assessment.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string Comment;
    }
}
