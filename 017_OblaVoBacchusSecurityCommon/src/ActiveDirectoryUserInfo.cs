/*
 * Holds one directory user's account name, common name and object GUID, fixed at construction.
 * Groups is a mutable collection that starts empty and is filled by
 * ActiveDirectoryService.AddUserGroups after creation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace OblaVo.Bacchus.Security.Common
{
    [Serializable]
    public sealed class ActiveDirectoryUserInfo : IActiveDirectoryUserInfo
    {
        private readonly string mAccountName;
        private readonly string mCommonName;
        private readonly Guid mObjectGuid;
        private readonly ICollection<string> mGroups;

        public ActiveDirectoryUserInfo(string accountName, string commonName, Guid uid)
        {
            mAccountName = accountName;
            mCommonName = commonName;
            mObjectGuid = uid;
            mGroups = new Collection<string>();
        }

        public string AccountName
        {
            get
            {
                return mAccountName;
            }
        }

        public string CommonName
        {
            get
            {
                return mCommonName;
            }
        }

        public Guid ObjectID
        {
            get
            {
                return mObjectGuid;
            }
        }

        public ICollection<string> Groups
        {
            get
            {
                return mGroups;
            }
        }

        public override string ToString()
        {
            // Leaves out CommonName. Groups are joined with commas, giving text like "alice -
            // <guid>, Groups: Sales,IT".
            return string.Format("{0} - {1}, Groups: {2}", mAccountName, mObjectGuid, string.Join(",", mGroups));
        }
    }
}
