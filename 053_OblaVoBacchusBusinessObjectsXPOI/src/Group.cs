/*
 * Persists a named group; Name has no Size attribute, so it uses XPO's default string column
 * length.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    public class Group : IncidentBaseObject
    {
        public Group(Session session)
            : base(session)
        {

        }
        string _fName;
        public string Name
        {
            get
            {
                return _fName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref _fName, value);
            }
        }
    }
}
