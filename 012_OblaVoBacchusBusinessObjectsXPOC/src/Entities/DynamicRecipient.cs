/*
 * Persistent XPO record holding a recipient's name, a module ID, a short ApplyTo code and a
 * manager flag. It holds data only, and every setter routes through SetPropertyValue so XPO tracks
 * and saves the change.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public class DynamicRecipient : BaseObject
    {
        private string _Name;
        /// <summary>
        /// Stored as a plain int rather than as an object reference, so XPO does not resolve it to
        /// a related object.
        /// </summary>
        private int _ModuleID;
        short _ApplyTo;
        bool _IsManagerRecipient;

        public DynamicRecipient(Session session) : base(session) { }

        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }
        public int ModuleID
        {
            get { return _ModuleID; }
            set { SetPropertyValue("ModuleID", ref _ModuleID, value); }
        }
        public short ApplyTo
        {
            get { return _ApplyTo; }
            set { SetPropertyValue("ApplyTo", ref _ApplyTo, value); }
        }
        public bool IsManagerRecipient
        {
            get { return _IsManagerRecipient; }
            set { SetPropertyValue("IsManagerRecipient", ref _IsManagerRecipient, value); }
        }
    }
}
