/*
 * Extends a read-only person with one extra date for reports. GetSelectProperties appends either a
 * planned requirement date or a training-event renew-by date after the person fields. Fetch reads
 * that appended column by position when asked.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security.Principal;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	/// <summary>
	/// Report only object.
	/// </summary>
    [Serializable]
    public class PossibleAttendee : ROPerson
    {
        /// <summary>
        /// Empty counts as the minimum date, so RelevantDateTime returns DateTime.MinValue when
        /// Fetch skips the date.
        /// </summary>
        private SmartDate mRelevantDate = new SmartDate(true);

        #region Constructors
        
        private PossibleAttendee()
        {
            // prevent direct creation
        }
        
        #endregion
        
        #region Properties
        
        public DateTime RelevantDateTime
        {
            get
            {
                return mRelevantDate.Date;
            }
        }


        #endregion
        #region Factory Methods

        internal static PossibleAttendee GetPossibleAttendee(SafeDataReader reader, bool fetchDate)
        {
            var possibleAttendee = new PossibleAttendee();
            possibleAttendee.Fetch(reader, fetchDate);
            return possibleAttendee;
        }

        #endregion
        #region Data Access

        #region Fetch

        protected override void Fetch(SafeDataReader reader, bool fetchDate)
        {
            base.Fetch(reader, false);
            if (fetchDate)
            {
                // The ordinal equals the number of base select fields, so the date must be the
                // column right after them; with 10 base fields it is read from ordinal 10.
                mRelevantDate = reader.GetSmartDate(ROPerson.GetSelectProperties().Count, true);
            }
        }


        #endregion

        #endregion

        #region Factory Methods

        /// <summary>
        /// Appends one field after the base fields, which is the position Fetch reads.
        /// fetchTargeted picks the planned requirement date, and otherwise the renew-by date is
        /// used.
        /// </summary>
        internal new static FieldCollection GetSelectProperties(bool fetchTargeted)
        {
            FieldCollection fields = ROPerson.GetSelectProperties();
            if (fetchTargeted)
            {
                fields.Add(new Field("Person.PersonCompetency.PersonRequirement.PlannedDate"));
            } 
            else
            {
                fields.Add(new Field("Person.PersonTrainingEvent.RenewByDate"));
            }
            return fields;
        }

        #endregion
    }
}
