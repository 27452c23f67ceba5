/*
 * Holds an incident note's ID and the person who created it.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class IncidentNote : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
    }
}
