/*
 * Holds a change request's owner, raiser, creator and status, all as plain integer IDs.
 */
namespace OblaVo.Bacchus.Security.Poco
{
    public class DocumentChangeRequest : SecurityPoco, ISecurableRecord
    {
        public int OwnerPersonID { get; set; }
        public int RaisedByPersonID { get; set; }
        public int CreatedByPersonID { get; set; }
        public int StatusID { get; set; }
    }
}
