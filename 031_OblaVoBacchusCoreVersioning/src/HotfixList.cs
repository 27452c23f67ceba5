using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Core.Versioning
{
    /// <summary>
    /// This class gives the hotfix manifest of the product
    /// </summary>
    public class HotfixList
    {
        /// <summary>
        /// A fresh manifest is built on every read, so callers never share one instance; the
        /// argument is always zero.
        /// </summary>
        public static HotfixManifest Current
        {
            get
            {
                return new HotfixManifest(0);
            }
        }
    }
}
