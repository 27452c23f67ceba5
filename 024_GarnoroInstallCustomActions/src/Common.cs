/*
 * Deletes files in the folder named by GQ_REMOVEFILESPATH that match GQ_REMOVEFILESPATTERN,
 * optionally recursing, and reports the result as the action's outcome.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Microsoft.Deployment.WindowsInstaller;

namespace Garnoro.Install.CustomActions
{
    public class Common
    {
        [CustomAction]
        public static ActionResult RemoveFiles(Session session)
        {
            string tempDirectoryPath = session["GQ_REMOVEFILESPATH"];
            string removeFilesPattern = session["GQ_REMOVEFILESPATTERN"];
            string removeFilesSearchSubFolder = session["GQ_REMOVEFILESSEARCHSUBDIR"];

            if (Directory.Exists(tempDirectoryPath))
            {
                // Only the exact value Yes in GQ_REMOVEFILESSEARCHSUBDIR searches subfolders;
                // anything else searches the top folder only.
                string[] files = Directory.GetFiles(tempDirectoryPath, removeFilesPattern, ((removeFilesSearchSubFolder.CompareTo("Yes") == 0) ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly));
                foreach (string filePath in files)
                {
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch (System.Exception)
                    {
                        // The first file that cannot be deleted stops the loop, so files already
                        // removed stay deleted and later matches remain.
                        return ActionResult.Failure;
                    }
                }
            }

            return ActionResult.Success;
        }
    }
}
