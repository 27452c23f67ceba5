/*
 * Manages the requirement children of a CompetencyTemplateLevel, where each child is tied to a
 * training event template. Instances come only from the two internal factories. One returns an
 * empty collection; the other loads through Session2 with criteria that carry the parent level's
 * ID. The overrides supply the stored procedure name, build a CompetencyTemplateRequirement from
 * each reader row, and build a new requirement from an existing one. Add and Remove hand straight
 * off to the base AddItem and RemoveItem.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CSLA.Data;
using DevExpress.Xpo;
using CSLA;
using System.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
	public class CompetencyTemplateRequirementsCollection : RequirementsCollectionBase
	{
		#region Business Properties

        public new CompetencyTemplateRequirement this[int index]
        {
            // The as cast gives null instead of throwing when the entry at this index is not a
            // CompetencyTemplateRequirement.
            get { return List[index] as CompetencyTemplateRequirement; }
        }

        #endregion

        #region Constructors

        private CompetencyTemplateRequirementsCollection()
        { /* require use of factory methods */ }

        #endregion

        #region Public Methods

        public void Add(CompetencyTemplateRequirement item)
        {
            AddItem(item);
        }

        public CompetencyTemplateRequirement AddNewCompetencyTemplateRequirement()
        {
            var newItem = CompetencyTemplateRequirement.NewCompetencyTemplateRequirement();
            Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Adds at most one requirement per event template. If any existing item already has
        /// EventTemplateID equal to template.ID, nothing is created and null is returned, so
        /// callers must check for null. Otherwise a requirement is built for the template. If
        /// Contains then finds an equal item, the new requirement is returned but not added to the
        /// list.
        /// </summary>
        public CompetencyTemplateRequirement
            AddNewCompetencyTemplateRequirement(TrainingEventTemplate template)
        {
            if (!ContainsTrainingEventTemplate(template))
            {
                var newItem = CompetencyTemplateRequirement.NewCompetencyTemplateRequirement(template);
                if (!Contains(newItem))
                {
                    Add(newItem);
                }
                return newItem;
            }
            return null;
        }

        public void Remove(CompetencyTemplateRequirement item)
        {
            RemoveItem(item);
        }

        public CompetencyTemplateRequirement GetByID(int ID)
        {
            // Linear scan that returns null when no child has this ID. Cast throws if any entry is
            // not a CompetencyTemplateRequirement.
            return List.Cast<CompetencyTemplateRequirement>().
                FirstOrDefault(child => child.ID.Equals(ID));
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Matches on EventTemplateID against template.ID only, so two requirements for the same
        /// template ID count as the same template.
        /// </summary>
        private bool ContainsTrainingEventTemplate(TrainingEventTemplate template)
        {
            foreach (CompetencyTemplateRequirement item in List)
            {
                if (item.EventTemplateID == template.ID)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        internal static CompetencyTemplateRequirementsCollection NewCompetencyTemplateRequirementsCollection()
        {
            return new CompetencyTemplateRequirementsCollection();
        }

        internal static CompetencyTemplateRequirementsCollection GetCompetencyTemplateRequirementsCollection(
            CompetencyTemplateLevel parent)
        {
            // The criteria pair the parent level's ID with this collection's type. The as cast
            // yields null if the session returns any other object.
            return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof (CompetencyTemplateRequirementsCollection)))
                as CompetencyTemplateRequirementsCollection;
        }

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return CompetencyTemplateRequirement.GetCompetencyTemplateRequirement(reader);
        }

        protected override RequirementBase CreateNewRequirement(RequirementBase existingReqt)
        {
            return CompetencyTemplateRequirement.NewCompetencyTemplateRequirement(existingReqt);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stored procedure used to fetch the children of one CompetencyTemplateLevel by its ID.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectCompetencyTemplateRequirementsByCompetencyTemplateLevelIDOnCompetencyTemplateLevelID"; }
        }
        #endregion

    }
}
