/*
 * Represents one note attached to an equipment item, built on NoteBase. New notes get their ID
 * from Session2.NewID. Existing notes are created empty and filled by Fetch from a data reader.
 * The server-side counterpart is found in the parent item's Notes by this note's ID, and
 * per-instance permissions come from SecurityClient.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using System.Threading;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// EquipmentItemNote object for equipment item processes.
    /// </summary>
    [Serializable()]
    public class EquipmentItemNote : NoteBase
    {
        #region Constructors

        /// <summary>
        /// Forces use of factory methods
        /// </summary>
        private EquipmentItemNote()
        {
            // for factory access
        }

        private EquipmentItemNote(int id) : base(id)
        {
            // for factory access
        }

        #endregion

        #region Factory methods

        internal static EquipmentItemNote GetEquipmentItemNote(SafeDataReader reader)
        {
            var note = new EquipmentItemNote();
            note.Fetch(reader);
            return note;
        }


        internal static EquipmentItemNote NewEquipmentItemNote()
        {
            return new EquipmentItemNote(Session2.NewID);
        }
        #endregion

        #region Base Overrides

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // A null parent gives null. A non-null parent must be an EquipmentItem, or the as-cast
            // result is dereferenced as null.
            return parentServerObject != null ? (parentServerObject as EquipmentItem).Notes.ItemByID(ID) : null;
        }

        protected override void ApplySecurity()
        {
            // The current principal's identity must be a BacchusIdentity, or this cast throws
            // InvalidCastException.
            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            this.ExtendedSecurityInfo = SecurityClient.GetInstance().GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.EquipmentItemNote, identity.UserID, ID);
        }

        #endregion
    }
}
