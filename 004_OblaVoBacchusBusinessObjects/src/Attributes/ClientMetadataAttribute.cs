/*
 * Gives the client-metadata attributes a common abstract base and three value-holding variants,
 * for a bool, an object and a string. Each variant takes its value in the constructor and exposes
 * it read-only through Value.
 */
namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
    public abstract class ClientMetadataAttribute : System.Attribute
    {
    }

    public class ClientMetadataBooleanAttribute : ClientMetadataAttribute
    {
        /// <summary>
        /// With no argument the flag defaults to true, so bare use of any derived attribute means
        /// the setting is on.
        /// </summary>
        public ClientMetadataBooleanAttribute() : this(true)
        {
        }
        public ClientMetadataBooleanAttribute(bool value)
        {
            Value = value;
        }

        public bool Value { get; private set;}
    }

    public class ClientMetadataObjectAttribute : ClientMetadataAttribute
    {
        public ClientMetadataObjectAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; private set;}
    }

    public class ClientMetadataStringAttribute : ClientMetadataAttribute
    {
        public ClientMetadataStringAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; private set;}
    }
}
