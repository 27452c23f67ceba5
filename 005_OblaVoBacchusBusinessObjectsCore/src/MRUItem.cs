/*
 * Pairs a description with an integer key in a small serializable record; the setters store values
 * as given, without validation or change notification.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable]
    public class MRUItem
    {
        private string mDescription = string.Empty;
        /// <summary>
        /// The only constructor always overwrites this -1 default with the caller's key.
        /// </summary>
        private int mKey = -1;

        public MRUItem(string description, int key)
        {
            this.Description = description;
            this.Key = key;
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public int Key
        {
            get { return mKey; }
            set { mKey = value; }
        }
    }
}
