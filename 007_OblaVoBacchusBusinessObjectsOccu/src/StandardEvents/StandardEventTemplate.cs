/*
 * Editable standard event template whose owner is either a named person or "whoever creates the
 * incident". Its settings, risk assessments and classifications can be copied onto an occurrence
 * incident. In memory, creator ownership is shown by OwnerPersonID holding the int.MinValue
 * sentinel. Before saving, the sentinel is swapped for -1, and after fetching it is restored when
 * CreatorIsOwner is set. The extension class copies risk assessments in both directions between
 * templates and incidents, and stores matrix perspectives as "perspectiveId,cellId" pairs joined
 * by ';'.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Csla;
using Csla.Data;

using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
    # region StandardEventTemplate

    [Serializable]
    [RegisterAttribute("___ALL_EVENTS___")]
    public class StandardEventTemplate : StandardEventTemplateBase<StandardEventTemplate>
    {
        #region Factory Methods

        /// <summary>
        /// Sentinel owner ID meaning "the creator owns it". It lives only in memory, because
        /// DoBeforeUpdate writes -1 in its place whenever CreatorIsOwner is true.
        /// </summary>
        public const int OwnerAsCreatorPersonID = int.MinValue;

        public static StandardEventTemplate NewStandardEventTemplate()
        {
            return new StandardEventTemplate();
        }

        /// <summary>
        /// Loads through the shared Session using DefaultCriteria for this type, and casts the
        /// result to StandardEventTemplate.
        /// </summary>
        public static StandardEventTemplate GetStandardEventTemplate(int id)
        {
            return (StandardEventTemplate)Session.Instance().GetObject(new DefaultCriteria(id, typeof(StandardEventTemplate)));
        }



        /// <summary>
        /// Fills a fresh template from the current reader row, passing textBased false to Fetch.
        /// </summary>
        public static StandardEventTemplate GetStandardEventTemplate(SafeDataReader reader)
        {
            var retval = NewStandardEventTemplate();
            retval.Fetch(reader, false);
            return retval;
        }

        #endregion

        protected override void ApplySecurity()
        {
            mCanView = true;
        }

	    protected override void DoBeforeUpdate(UpdateEventArgs args)
	    {
            // The sentinel is not a person, so -1 is stored instead. AfterFetch reverses this the
            // next time the template is loaded.
            if (CreatorIsOwner)
            {
                mOwnerPersonID = -1;
            }
            

            base.DoBeforeUpdate(args);
	    }

	    protected override void AfterFetch()
	    {
            base.AfterFetch();
            // Runs after the base has loaded the fields, so the sentinel overwrites whatever owner
            // ID was read.
            if (CreatorIsOwner)
                mOwnerPersonID = OwnerAsCreatorPersonID;
	    }

	    /// <summary>
	    /// Setting the sentinel switches CreatorIsOwner on, and setting any other new value
	    /// switches it off. For example, setting 42 on a creator-owned template stores 42 and sets
	    /// CreatorIsOwner to false. Assigning the current value does nothing.
	    /// </summary>
	    [ReferenceTypeName("Person")]
        public override int OwnerPersonID
        {
            get
            {
                return base.OwnerPersonID;
            }
            set
            {
                if (value != OwnerPersonID)
                {
                    base.OwnerPersonID = value;
                    CreatorIsOwner= value == OwnerAsCreatorPersonID;
                }
            }
        }

        /// <summary>
        /// Unchanged values return early. Setting true writes the sentinel through
        /// base.OwnerPersonID rather than the override, which stops the two setters from calling
        /// each other in a loop. Setting false leaves the stored owner ID as it is.
        /// </summary>
        public override bool CreatorIsOwner
        {
            get { return base.CreatorIsOwner; }
            set
            {
                if (value == base.CreatorIsOwner)
                    return;
                if (value)
                    base.OwnerPersonID = OwnerAsCreatorPersonID;
                base.CreatorIsOwner = value;
                PropertyHasChanged("CreatorIsOwner");
            }
        }

        /// <summary>
        /// Appends to the incident rather than replacing: one new risk assessment per template
        /// assessment, and one classification per template classification. A creator-owned template
        /// or assessment gives the current user's ID as owner.
        /// </summary>
        internal void ApplyToIncident(OccurrenceIncident occurrenceIncident)
        {
            occurrenceIncident.OwnerPersonID = CreatorIsOwner ? IdentityUtils.GetCurrentUserID() : OwnerPersonID;
            occurrenceIncident.PriorityID = PriorityID;
            occurrenceIncident.DepartmentID = DepartmentID;
            foreach (StandardEventTemplateRiskAssessment t in RiskAssessments)
            {
                OccurrenceIncidentRiskAssessment d = occurrenceIncident.RiskAssessments.AddNewOccurrenceIncidentRiskAssessment();
                d.OwnerPersonID = t.CreatorIsOwner ? IdentityUtils.GetCurrentUserID() : t.OwnerPersonID;

                d.Title = t.Title;
                d.XAxisTitle = t.MatrixXAxisTitle;
                d.YAxisTitle = t.MatrixYAxisTitle;
                d.MatrixUsed = t.MatrixUsed;
                d.MatrixXValue = t.MatrixXValue;
                d.MatrixYValue = t.MatrixYValue;
                d.DefaultActionID = t.DefaultActionID;
                d.RiskValue = t.RiskValue;
                d.Comment = t.Comment;

                // Matrix ID, justification, colour, result cell and perspectives are copied only
                // for V6 matrices. Other assessments keep the incident-side defaults.
                if (t.IsV6Matrix)
                {
                    d.RiskAssessmentMatrixID = t.RiskAssessmentMatrixID;
                    d.Justification = t.Justification;
                    d.RiskColour = t.RiskColour;
                    d.ResultCell = t.ResultCell;

                    d.AssessmentPerspectivesCollection.LoadFromString(t.RiskPerspectives);
                }

                // PerformedDate is set only when a risk value was copied. DateTime.Today gives
                // today's date at midnight, formatted in the current culture.
                if (!string.IsNullOrEmpty(d.RiskValue))
                    d.PerformedDate = DateTime.Today.ToString();

            }
            foreach (StandardEventTemplateClassification t in Classifications)
            {
                occurrenceIncident.Classifications.AddNewOccurrenceIncidentClassification(t);
            }
        }




        /// <summary>
        /// Deleted risk assessments and classifications are saved before the base saves the
        /// remaining child collections.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            DeleteRiskAssessments(args);
            DeleteClassifications(args);
            base.DoUpdateChildCollections(args);
        }

        /// <summary>
        /// A null collection means it was never loaded, so there is nothing to delete. Deletion
        /// happens in two passes: items still in the list that are flagged IsDeleted, then items
        /// held by GetDeletedClassifications. Each one is updated and then marked old.
        /// </summary>
        private void DeleteClassifications(UpdateEventArgs args)
        {
            if (mClassifications == null)
            {
                return;
            }

            foreach (StandardEventTemplateClassification r in mClassifications)
            {
                if (r.IsDeleted)
                {
                    r.Update(this, args);
                    r.SetOld();
                }
            }
            var deletedClassifications = mClassifications.GetDeletedClassifications();
            foreach (StandardEventTemplateClassification r in deletedClassifications)
            {
                r.Update(this, args);
                r.SetOld();
            }
        }

        /// <summary>
        /// Same two-pass deletion as DeleteClassifications, applied to risk assessments.
        /// </summary>
        private void DeleteRiskAssessments(UpdateEventArgs args)
        {
            if (mRiskAssessments == null)
            {
                return;
            }

            foreach (StandardEventTemplateRiskAssessment r in mRiskAssessments)
            {
                if (r.IsDeleted)
                {
                    r.Update(this, args);
                    r.SetOld();
                }
            }
            var deletedRiskAssessment = mRiskAssessments.GetDeletedRiskAssessments();
            foreach (StandardEventTemplateRiskAssessment r in deletedRiskAssessment)
            {
                r.Update(this, args);
                r.SetOld();
            }
        }
        /// <summary>
        /// After the base insert, records an "Added" event under the type name, for example
        /// "StandardEventTemplate".
        /// </summary>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            base.DoInsertUpdate(args);
            args.AddEvent(GetType().Name, "Added");
        }
    }
    # endregion

    public static class StandardEventRiskAssessmentExtensions
    {
        /// <summary>
        /// Copies an incident's risk assessment back into a template assessment. The owner ID is
        /// copied as-is, and the perspectives are flattened with ConvertToString.
        /// </summary>
        public static void ApplyRiskAssessmentToTemplate(this StandardEventTemplateRiskAssessment d, OccurrenceIncidentRiskAssessment s)
        {
            d.Title = s.Title;
            d.MatrixUsed = s.MatrixUsed;
            d.MatrixXValue = s.MatrixXValue;
            d.MatrixYValue = s.MatrixYValue;
            d.RiskValue = s.RiskValue;
            d.OwnerPersonID = s.OwnerPersonID;
            d.DefaultActionID = s.DefaultActionID;
            d.MatrixXAxisTitle = s.MatrixXAxisTitle;
            d.MatrixYAxisTitle = s.MatrixYAxisTitle;
            d.Comment = s.Comment;
            d.RiskAssessmentMatrixID = s.RiskAssessmentMatrixID;
            d.Justification = s.Justification;
            d.RiskColour = s.RiskColour;
            d.ResultCell = s.ResultCell;
            d.RiskPerspectives = ConvertToString(s.AssessmentPerspectivesCollection);
        }

        /// <summary>
        /// Like ApplyToIncident, a creator-owned template gives the current user's ID as owner,
        /// since the sentinel is not a real person.
        /// </summary>
        public static void ApplyTemplateToRiskAssessment(this OccurrenceIncidentRiskAssessment d, StandardEventTemplateRiskAssessment s)
        {
            d.Title = s.Title;
            d.MatrixUsed = s.MatrixUsed;
            d.MatrixXValue = s.MatrixXValue;
            d.MatrixYValue = s.MatrixYValue;
            d.RiskValue = s.RiskValue;
            d.OwnerPersonID = s.CreatorIsOwner ? IdentityUtils.GetCurrentUserID() : s.OwnerPersonID;
            d.DefaultActionID = s.DefaultActionID;
            d.MatrixXAxisTitle = s.MatrixXAxisTitle;
            d.MatrixYAxisTitle = s.MatrixYAxisTitle;
            d.Comment = s.Comment;
            d.RiskAssessmentMatrixID = s.RiskAssessmentMatrixID;
            d.Justification = s.Justification;
            d.RiskColour = s.RiskColour;
            d.ResultCell = s.ResultCell;
            d.AssessmentPerspectivesCollection.LoadFromString(s.RiskPerspectives);

            // PerformedDate is filled with the current date and time only when it is empty and a
            // risk value exists.
            if (string.IsNullOrEmpty(d.PerformedDate) && !String.IsNullOrEmpty(d.RiskValue))
            {
                d.PerformedDate = DateTime.Now.ToString();
            }
            // A creator ID of zero or less is treated as unset and replaced with the current user.
            if (d.CreatedByPersonID <= 0)
                d.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            

        }




        /// <summary>
        /// Parses "3,7;4,9" into two perspectives, (3,7) and (4,9). A null collection or an empty
        /// string adds nothing. Every segment must hold two integers separated by a comma;
        /// otherwise int.Parse or the index [1] throws.
        /// </summary>
        internal static void LoadFromString(this OccurrenceIncidentRiskAssessmentPerspectiveCollection col, string str)
        {
            if (col == null || String.IsNullOrEmpty(str))
                return;

            string[] ids = str.Split(';');
            foreach (string id in ids)
            {
                string[] matrixCellSet = id.Split(',');
                var p = new OccurrenceIncidentRiskAssessmentPerspective
                           {
                               MatrixPerspectiveID = int.Parse(matrixCellSet[0]),
                               MatrixPerspectiveCellID = int.Parse(matrixCellSet[1])
                           };
                col.Add(p);
            }
        }

        /// <summary>
        /// Inverse of LoadFromString: perspectives (3,7) and (4,9) become "3,7;4,9", and an empty
        /// collection gives "".
        /// </summary>
        internal static string ConvertToString(this IEnumerable<OccurrenceIncidentRiskAssessmentPerspective> collection)
        {
            return String.Join(";", collection.Select(p => String.Format("{0},{1}", p.MatrixPerspectiveID, p.MatrixPerspectiveCellID)));
        }
        
    }

}
