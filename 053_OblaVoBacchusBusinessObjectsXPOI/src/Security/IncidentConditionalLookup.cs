using System.Collections.Generic;
using DevExpress.Xpo;
using Garnoro.BusinessObjects.XPO.Security;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security
{
    /// <summary>
    /// The source type and department trees the incident security conditions match on, read once
    /// from the data layer.
    /// </summary>
    public sealed class IncidentConditionalLookup : XpoConditionalLookupBase, IIncidentConditionalLookup
    {
        /// <summary>
        /// These two names are the only keys CreateHierarchicalCollections recognises, and the
        /// properties below pass the same constants, so both sides must change together.
        /// </summary>
        private const string IncidentSourceTypesList = "IncidentSourceType";
        private const string DepartmentsList = "Departments";

        public IncidentConditionalLookup(IDataLayer dataLayer) : base(dataLayer) { }

        protected override IEnumerable<IHierarchicalNode> CreateHierarchicalCollections(string listName)
        {
            if (listName == IncidentSourceTypesList)
                return MapHierarchicalCollection<IncidentSourceType>();
            if (listName == DepartmentsList)
                return MapHierarchicalCollection<Department>();
            // Any other list name gets null.
            return null;
        }

        public IEnumerable<IHierarchicalNode> IncidentSourceType { get { return GetHierarchicalCollection(IncidentSourceTypesList); } }

        public IEnumerable<IHierarchicalNode> Departments { get { return GetHierarchicalCollection(DepartmentsList); } }
    }
}
