// Stands in for CSLA .NET's Csla.Core.ObjectCloner, written from the calls this product makes.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Csla.Core
{
    /// <summary>
    /// Deep copy of a serializable object graph.
    /// </summary>
    internal static class ObjectCloner
    {
        public static object Clone(object obj)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(buffer, obj);
                buffer.Position = 0;
                return formatter.Deserialize(buffer);
            }
        }
    }
}
