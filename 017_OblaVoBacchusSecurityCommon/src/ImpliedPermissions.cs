/*
 * Every public query returns a fixed answer whatever command it is given: an empty array of
 * implied permissions and false for the viewer check.
 */
using System.Collections;

namespace OblaVo.Bacchus.Security.Common
{
    public class ImpliedPermissions
    {
        private ArrayList mImpliedPermissions = new ArrayList();

        public static SecurableCommandID[] GetImpliedPermissions(SecurableCommandID cmd)
        {
            return new SecurableCommandID[0];
        }
        
        private SecurableCommandID[] GetImpliedPermissions(SecurableCommandID cmd, ref bool complete, ref ArrayList impliedPermissions)
        {
            return new SecurableCommandID[0];
        }

        /// <summary>
        /// Returns false for every command.
        /// </summary>
        public static bool DenyToViewer(SecurableCommandID cmd)
        {
            return false;
        }
    }
}
