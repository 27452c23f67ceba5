/*
 * Represents one note on an attendee, using NoteBase for its fields and storage. It supplies only
 * its database alias and the lookup of its server-side counterpart. Fetched notes are filled from
 * a reader row, and new ones get a session-issued ID.
 */
using System;
using System.Data.SqlClient;
using CSLA;
using CSLA.Core;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
    /// <summary>
    /// Summary description for AttendeeNote.
    /// </summary>
    [Serializable()]
    public class AttendeeNote : NoteBase
    {
        #region Constructors

        private AttendeeNote()
        { /* require use of factory methods */ }

        private AttendeeNote(int id) : base(id) { }

        #endregion

        #region Factory Methods

        internal static AttendeeNote GetAttendeeNote(SafeDataReader reader)
        {
            var aNote = new AttendeeNote();
            aNote.Fetch(reader);
            return aNote;
        }

        internal static AttendeeNote NewAttendeeNote()
        {
            return new AttendeeNote(Session2.NewID);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Looks the note up by ID in the parent attendee's Notes. Returns null when no parent
        /// server object is given.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return ((Attendee)parentServerObject).Notes.ItemByID(ID);
            }
            return null;
        }

        protected override string DBAlias
        {
            get
            {
                return "PersonTrainingEventNote";
            }
        }

        #endregion

    }
}
