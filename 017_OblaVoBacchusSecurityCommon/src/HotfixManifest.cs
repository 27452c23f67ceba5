/*
 * Pairs a hotfix number with a dictionary of files, each holding a file name and a Version. The
 * dictionary starts empty and has a private setter, so callers fill it through the getter.
 */
using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public class HotfixManifest
    {
        public Dictionary<string, HotfixFile> HotFixedFiles { get; private set; }

        public HotfixManifest(int hotfixnumber)
        {
            HotFixNumber = hotfixnumber;
            HotFixedFiles = new Dictionary<string, HotfixFile>();
        }

        public int HotFixNumber { get; private set; }
    }

    [Serializable]
    public class HotfixFile
    {
        public Version Version { get; private set; }

        public string FileName { get; private set; }

        public HotfixFile(string fileName, Version version)
        {
            FileName = fileName;
            Version = version;
        }
    }
}
