/*
 * Maps one row per table name, holding a change counter and a last-updated time. Each setter goes
 * through SetPropertyValue so that XPO records the change.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public class CacheChangeNotification : XPLiteObject
    {
        public CacheChangeNotification(Session session) : base(session) { }

        private DateTime _LastUpdated;
        private int _ChangeID;
        private string _TableName;

        /// <summary>
        /// The table name is the primary key, so there is at most one row per table.
        /// </summary>
        [Key]
        public string TableName
        {
            get { return _TableName; }
            set { SetPropertyValue("TableName", ref _TableName, value); }
        }

        public int ChangeID
        {
            get { return _ChangeID; }
            set { SetPropertyValue("ChangeID", ref _ChangeID, value); }
        }

        public DateTime LastUpdated
        {
            get { return _LastUpdated; }
            set { SetPropertyValue("LastUpdated", ref _LastUpdated, value); }
        }
    }
}
