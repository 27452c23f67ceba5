/*
 * A serializable record of a file path to delete, plus whether its directory is also removed on
 * commit.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class PathDeleteInfo
    {
         #region constructor
        /// <summary>
        /// Chains to the one-argument constructor, then overrides the directory flag.
        /// </summary>
        public PathDeleteInfo(string filePath, bool deleteDirOnCommit):
                this(filePath)
        { mDeleteDirOnCommit = deleteDirOnCommit; }

        #endregion constructor

        #region members

        private string mFilePath = String.Empty;
        /// <summary>
        /// Stays true when the one-argument constructor is used.
        /// </summary>
        private bool mDeleteDirOnCommit = true;

        #endregion members


        public PathDeleteInfo(string filePath)
        {
            mFilePath = filePath;
        }

        public string FilePath { get => mFilePath; }

        public bool DeleteDirOnCommit { get => mDeleteDirOnCommit; }
    }
}
