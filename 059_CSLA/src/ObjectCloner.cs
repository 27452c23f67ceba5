using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CSLA
{
  /// <summary>
  /// Deep copies made by serialization, as the data portal would hand them over.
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
