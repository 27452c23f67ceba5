/*
 * Adds nothing to BaseObject. Being NonPersistent, it gets no table of its own; only its
 * persistent subclasses get tables.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
	[NonPersistent]
    public partial class IncidentBaseObject : BaseObject
    {
        public IncidentBaseObject(Session session) : base (session)
        {
        }

    }

}
