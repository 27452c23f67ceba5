/*
 * Read-only location. Instances built from a reader row by GetROLocation are hierarchical, because
 * the parameterless constructor passes true to ReferenceItem. NewROLocation instead copies the
 * name, parent, path and hierarchy flag from an editable Location through the base ApplyValues.
 */
using System;
using Csla;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Csla.Validation;
using Csla.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// A read only class for Locations
    /// </summary>
    [Serializable]
    public class ROLocation : ReferenceItem<ROLocation>
    {
        protected ROLocation()
            : base(true)
        { /* Require use of factory method */ }

        private ROLocation(ROLocation fromItem)
            : base(fromItem)
        { /* Require use of factory methods */ }

        private ROLocation(Location fromItem)
            : base(fromItem)
        { /* Require use of factory methods */ }

        /// <summary>
        /// Returns the stored path read from the CalculatedPath column. Unlike FullName, it does
        /// not check IsHierarchical.
        /// </summary>
        public string CalculatedPath
        {
            get { return mFullName; }
        }

       
        public static FieldCollection GetSelectProperties()
        {
            // Yields Location.ID, Location.Name, Location.ParentID and Location.CalculatedPath, in
            // the order that the ordinal branch of the base Fetch reads them.
            return GetSelectProperties("Location", true);
        }

        protected override string DBAlias
        {
            get { return "Location"; }
        }

        internal static ROLocation GetROLocation(SafeDataReader reader, bool textBased)
        {
            ROLocation retVal = new ROLocation();

            retVal.Fetch(reader, textBased);

            return retVal;
        }

        internal static ROLocation NewROLocation(Location location)
        {
            return new ROLocation(location);
        }
    }
}
