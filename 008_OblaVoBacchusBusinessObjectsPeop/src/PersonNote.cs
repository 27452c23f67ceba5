/*
 * Stores a note attached to a person, adding person-specific loading, permissions and save
 * parameters to the shared note base. A note is created by NewPersonNote with an ID from
 * Session2.NewID, or read from a data reader, where FetchViaColumnNames reads the note columns and
 * an 8-byte version. Before an insert or modify, the parent ID is reset from the Person being
 * saved. GetParametersCollection then sends a different set of fields for insert, modify and
 * delete.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.DataProvider;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable()]
    public class PersonNote : NoteBase
    {
        private PersonNote() 
        { }

        private PersonNote(int ID) : base(ID)
        { }

        internal static PersonNote NewPersonNote()
        {
            return new PersonNote(CSLAUtils.Session.Session2.NewID);
        }

        internal static PersonNote GetPersonNote(SafeDataReader reader)
        {
            PersonNote p = new PersonNote();
            p.Fetch(reader);
            return p;
        }
        
		public bool PersonIsArchived
		{
            // Looked up on every read through the owning collection's parent, so the note must sit
            // in a collection whose Parent is a Person.
            get { return 
                    (ParentCollection.Parent as Person).IsPersonDeleted;
            }
		}                
		
        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("PersonID"));
            mNoteText = reader.GetString("NoteText");
            mNoteSubject = reader.GetString("NoteSubject");
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            // Copies exactly 8 bytes of the Version column into VersionString, starting at offset
            // 0 on both sides.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }

        protected override void ApplySecurity ()
        {
            // Permissions are resolved per note for the current session and user; the thread
            // principal's identity must be a BacchusIdentity or the cast throws.
            SecurityClient securityClient = SecurityClient.GetInstance();
            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions (identity.SessionID, this, SecurableObjectType.PersonNote, identity.UserID, ID);
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Taken from the saving Person immediately before the base insert, so @PersonID
            // carries that person's current ID.
            SetParentID((args.Parent as Person).ID);
            base.DoInsertUpdate (helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as Person).ID);
            base.DoModifyUpdate (helper, args);
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Finds the server copy of this note by ID in the server Person's notes; null when
            // there is no server parent.
            return parentServerObject == null ? null : (parentServerObject as Person).PersonNotesCollection.ItemByID(ID);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete needs only the base parameters.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);
            else
            {
                System.Collections.ArrayList arrList = new System.Collections.ArrayList();

                // Only a modify sends @ID; an insert does not.
                if (updateType == BusinessBaseUpdateType.Modify)
                    arrList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, DataProviders.Sql));

                arrList.Add(ConnectionFactory.GetParameter("@PersonID", ParentID, -1, DataProviders.Sql));
                // Text and subject are trimmed of surrounding white space before being sent.
                arrList.Add(ConnectionFactory.GetParameter("@NoteText", mNoteText.Trim(), string.Empty, DataProviders.Sql));
                arrList.Add(ConnectionFactory.GetParameter("@NoteSubject", mNoteSubject.Trim(), string.Empty, DataProviders.Sql));

                // The creation date and creator are sent only on insert.
                if (updateType == BusinessBaseUpdateType.Insert)
                {
                    arrList.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue));
                    arrList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, DataProviders.Sql));
                }

                return (IDataParameter[])arrList.ToArray(typeof(System.Data.IDataParameter));
            }
        }
    }
}
