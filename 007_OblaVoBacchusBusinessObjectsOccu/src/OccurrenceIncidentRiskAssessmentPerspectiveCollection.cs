#pragma warning disable 0169
#pragma warning disable 0649

using System;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Utilities;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Implements the <see cref="OccurrenceIncidentRiskAssessmentPerspective"/> List Collection 
    /// within the <see cref="Table(name)"/> Table/>
    /// </summary>
    [Serializable]
    public class OccurrenceIncidentRiskAssessmentPerspectiveCollection : BacchusBusinessListBase<OccurrenceIncidentRiskAssessmentPerspectiveCollection, OccurrenceIncidentRiskAssessmentPerspective>
    {   
        #region constructors
        /// <summary>
        /// Instantiate a new Risk Collection to contain the items contained
        /// in a specific Risk assessment item</summary>
        /// <remarks>Don't call this directly unless you are sure of what you are doing!</remarks>
        private OccurrenceIncidentRiskAssessmentPerspectiveCollection() { }
        #endregion

        #region static factories

        /// <summary>
        /// Creates a new <see cref="Table.Table(name)" /> <see cref="List"/> object collection.
        /// </summary>
        /// <returns>Returns a new <see cref="Table.Table(name)" /> <see cref="List"/> object
        /// collection.</returns>
        public static OccurrenceIncidentRiskAssessmentPerspectiveCollection NewAssessmentPerspectivesCollection()
        {
            // Returns an empty list; items are added by the caller.
            return new OccurrenceIncidentRiskAssessmentPerspectiveCollection();
        }

        /// <summary>
        /// Builds the list from a reader that is already positioned on the rows of this set.
        /// </summary>
        internal static OccurrenceIncidentRiskAssessmentPerspectiveCollection GetAssessmentPerspectiveCollection(SafeDataReader reader)
        {
            OccurrenceIncidentRiskAssessmentPerspectiveCollection collection = new OccurrenceIncidentRiskAssessmentPerspectiveCollection();
            collection.Fetch(reader);
            return collection;
        }

        /// <summary>
        /// Loads through the session by the parent's ID, using FetchSprocName to select the rows of
        /// that parent.
        /// </summary>
        internal static OccurrenceIncidentRiskAssessmentPerspectiveCollection GetAssessmentPerspectiveCollection(IBacchusGenericBusinessBase parent)
        {
            return (OccurrenceIncidentRiskAssessmentPerspectiveCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentRiskAssessmentPerspectiveCollection)));
        }
        #endregion

        /// <summary>
        /// Each reader row becomes one perspective item.
        /// </summary>
        protected override OccurrenceIncidentRiskAssessmentPerspective PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentRiskAssessmentPerspective.GetAssessmentPerspective(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                // Stored procedure that selects all perspective rows for one parent ID.
                return "SelectOccurrenceIncidentRiskAssessmentPerspectiveByParentID";
            }
        }
    }
}
