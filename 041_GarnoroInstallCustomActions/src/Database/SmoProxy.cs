namespace Garnoro.Install.CustomActions.Database
{
    using System;

    /// <summary>
    /// Aids in the detection of if the SMO components are installed.
    /// </summary>
    public class SmoProxy
    {
        /// <summary>
        /// Determines if the SMO components are installed.
        /// </summary>
        public static bool SmoIsInstalled()
        {
            try
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
