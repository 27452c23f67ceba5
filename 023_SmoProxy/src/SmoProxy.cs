/*
 * Refers to the SMO Server type inside a try block whose empty catch swallows any exception, and
 * returns nothing.
 */
using System;
using System.Runtime.CompilerServices;

using Microsoft.SqlServer.Management;

namespace SmoProxy
{
    public class SmoProxy
    {
        public static void SmoIsInstalled()
        {

            try
            {
                var x = typeof (Microsoft.SqlServer.Management.Smo.Server);
            }
            catch (Exception)
            {
            }             
        }
    }
}
