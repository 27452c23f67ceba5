using System;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Business class encapsulating an occurrence incident note.
    /// </summary>
    [Serializable]
    [ChildOf("OccurrenceIncident")]
    public class OccurrenceIncidentNote : NoteBase<OccurrenceIncidentNote>
    {
        #region Constructors

        /// <summary>
        /// Each note gets a temporary new ID straight away, including notes that Fetch fills
        /// afterwards.
        /// </summary>
        private OccurrenceIncidentNote()
        {
            /* require use of factory method */
            SetID(NewID);
        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentNote GetOccurrenceIncidentNote(SafeDataReader reader)
        {
            OccurrenceIncidentNote childObj = new OccurrenceIncidentNote();
            childObj.Fetch(reader, true);
            return childObj;
        }

        internal static OccurrenceIncidentNote NewOccurrenceIncidentNote()
        {
            return new OccurrenceIncidentNote();
        }
        #endregion

        #region Data Access - Fetch

        /// <summary>
        /// Fetch the single object from the database.
        /// The data reader is fetched with data for the object being fetched.
        /// </summary>
        /// <param name="reader">DataReader to get the data from</param>
        /// <param name="textBased">Boolean to indicate if the values contained in this are "Text Based"</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The textBased argument is ignored; notes are always read as text-based.
            base.Fetch(reader, true);
        }

        /// <summary>
        /// Get the current object off of the server object
        /// </summary>
        /// <param name="parentServerObject"></param>
        /// <returns></returns>
        protected override OccurrenceIncidentNote GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Throws a NullReferenceException if the parent is not an OccurrenceIncident.
                return (parentServerObject as OccurrenceIncident).Notes.ItemByID(ID);
            }

            return null;
        }

        #endregion

        #region Methods

        protected override void ApplySecurity()
        {
            SecurityClient security = SecurityClient.GetInstance();
            BacchusIdentity principal = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;

            ExtendedSecurityInfo = security.GetInstanceSpecificPermissions(principal.SessionID, this, OblaVo.Bacchus.Security.Common.SecurableObjectType.OccurrenceIncidentNote, principal.UserID, ID);
            // Every note can be viewed; the instance permissions above govern the other actions.
            mCanView = true;
        }

        #endregion
    }
}
