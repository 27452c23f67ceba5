/*
 * Holds a stage action's creator and owner person IDs.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class IncidentStageAction : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }
    }
}
