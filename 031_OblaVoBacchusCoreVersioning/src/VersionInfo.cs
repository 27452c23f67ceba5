using System;
using System.Reflection;

namespace OblaVo.Bacchus.Core.Versioning
{
    /// <summary>
    /// This class show the Version of the product
    /// </summary>
    public class VersionInfo
    {
        public static string GetCurrent()
        {
           // Reads the version of the assembly that holds this class, not the calling program.
           return Assembly.GetAssembly(typeof(VersionInfo)).GetName().Version.ToString();
        }

    }
}
