using System;
using System.Collections.Specialized;

namespace CSLA
{
  /// <summary>
  /// Values the client hands along with its data portal calls (the caller's IP address, the
  /// cached connection...). Each thread has its own.
  /// </summary>
  public class ApplicationContext
  {
    [ThreadStatic()]
    private static HybridDictionary mClientContext;

    private ApplicationContext()
    {
    }

    public static HybridDictionary ClientContext
    {
      get
      {
        if (mClientContext == null)
          mClientContext = new HybridDictionary();
        return mClientContext;
      }
    }
  }
}
