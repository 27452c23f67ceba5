/*
 * Holds one requirement record, read by the person requirement query and linked to a person's
 * competency record through CompetencyID. Merge matches it by Title and that ID, and
 * PersonCompetencyRequirementItem copies its dates, renewal settings and expiry flag. The three
 * dates start as empty SmartDate values until they are set.
 */
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices
{
    /// <summary>
    /// Simple POCO POBO example of read only object 
    /// </summary>
    public class PersonRequirementObj : BaseObj
    {
        private SmartDate mScheduledDate = new SmartDate(true);
        private SmartDate mCompletedDate = new SmartDate(true);
        private SmartDate mTargetDate = new SmartDate(true);

        public string Title { get; set; }

        public int CompetencyID { get; set; }

        public SmartDate CompletedDate
        {
            get { return mCompletedDate; }
            set { mCompletedDate = value; }
        }

        public SmartDate ScheduledDate
        {
            get { return mScheduledDate; }
            set { mScheduledDate = value; }
        }

        public SmartDate TargetDate
        {
            get { return mTargetDate; }
            set { mTargetDate = value; }
        }

        public bool IsRenewable { get; set; }

        public int RenewValue { get; set; }

        public int RenewMeasure { get; set; }

        public bool IsActiveRevisionExpired { get; set; }
    }
}
