using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Concrete type of LorbeLiaDataType_1.
    /// </summary>
    /// <typeparam name="T">Type that is to be represented by this type.</typeparam>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class LorbeLiaDataType<T>
    {
        /// <summary>
        /// The wrapped value. It is always emitted, even when it holds the default for T.
        /// </summary>
        [DataMember]
        public T Value;

        /// <summary>
        /// True when Value has been set, which tells an unset value apart from one set to the
        /// default of T.
        /// </summary>
        [DataMember]
        public bool IsSet;
    }
}
