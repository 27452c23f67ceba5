/*
 * Pairs a file path with a DeleteDirOnCommit flag. The flag is true unless the two-argument
 * constructor sets it, and neither value can change after construction.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable]
    public class PathDeleteInfo
    {
        /// <summary>
        /// Chains to the one-argument constructor to store the path first, then replaces the
        /// default flag.
        /// </summary>
        public PathDeleteInfo(string filePath, bool deleteDirOnCommit) : this(filePath) { mDeleteDirOnCommit = deleteDirOnCommit; }

        private string mFilePath = String.Empty;

        private bool mDeleteDirOnCommit = true;


        public PathDeleteInfo(string filePath)
        {
            mFilePath = filePath;
        }
        public string FilePath
        {
            get
            {
                return mFilePath;
            }
        }
        public bool DeleteDirOnCommit
        {
            get
            {
                return mDeleteDirOnCommit;
            }
        }
    }
}
