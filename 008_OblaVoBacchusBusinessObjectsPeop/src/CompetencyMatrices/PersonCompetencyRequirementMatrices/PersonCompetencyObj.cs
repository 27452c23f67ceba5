/*
 * Holds one competency record of one person, as read by the person competency query. Merge matches
 * it by Title, LevelName and PersonID, and PersonCompetencyRequirementItem copies its status,
 * colour, dates and ID. Both dates start as empty SmartDate values until they are set.
 */
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices
{
    /// <summary>
    /// Simple POCO POBO example of read only object 
    /// </summary>
    public class PersonCompetencyObj : BaseObj
    {
        public string LevelName { get; set; }
        public int PersonID { get; set; }
        public string Title { get; set; }
        public string CompetencyStatus { get; set; }
        public string CompetencyStatusColor { get; set; }
        public SmartDate CompetencyTargetDate
        {
            get { return mCompetencyTargetDate; }
            set { mCompetencyTargetDate = value; }
        }
        public SmartDate CompetencyActualDate
        {
            get { return mCompetencyActualDate; }
            set { mCompetencyActualDate = value; }
        }

        private SmartDate mCompetencyTargetDate = new SmartDate(true);
        private SmartDate mCompetencyActualDate = new SmartDate(true);
    }
}
