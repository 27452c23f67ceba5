/*
 * Holds the report types assigned to one occurrence incident template. A list comes empty from the
 * factory, from the Session keyed by the parent template's ID, or from a reader whose rows each
 * become one item through PopulateChildObject. Items enter through Add overloads: an ROReportType
 * is wrapped in a new assigned item, other reference items are ignored, and an item the list
 * already Contains is not added again. Contains and Remove by ID scan the list in order and act on
 * the first match.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [Serializable]
    [Register(OblaVo.Observer.Constants.CAllEvents)]
    public class OccurrenceIncidentTemplateAssignedTypesCollection : BacchusBusinessListBase<OccurrenceIncidentTemplateAssignedTypesCollection, OccurrenceIncidentTemplateAssignedType>, IAssignedReferenceItemsCollection
    {
        #region Constructors

        private OccurrenceIncidentTemplateAssignedTypesCollection()
        {
            // Use factory methods and do not use direct creation.
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Adds through the hiding Add below, so a duplicate is skipped. The new item is returned
        /// whether or not it was added.
        /// </summary>
        public OccurrenceIncidentTemplateAssignedType AddNewOccurrenceIncidentTemplateAssignedType(ROReportType reportType)
        {
            OccurrenceIncidentTemplateAssignedType assignedType = OccurrenceIncidentTemplateAssignedType.NewOccurrenceIncidentTemplateAssignedType(reportType);
            Add(assignedType);

            return assignedType;
        }

        #endregion // Methods

        #region IAssignedReferenceItemsCollection Methods

        public IAssignedReferenceItem ItemAtIndex(int index)
        {
            // Exposes items by position through the IAssignedReferenceItem interface.
            return this[index];
        }

        /// <summary>
        /// Hides the base Add so that adds through this type check Contains first. A call made
        /// through a base-class reference does not run this check.
        /// </summary>
        new public void Add(OccurrenceIncidentTemplateAssignedType type)
        {
            if (!this.Contains(type))
                base.Add(type);
        }

        public OccurrenceIncidentTemplate GetParentTemplate()
        {
            // Parent is cast to OccurrenceIncidentTemplate, and the cast throws if it is any other
            // type.
            if (Parent != null)
                return (OccurrenceIncidentTemplate)Parent;
            else
                return null;
        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentTemplateAssignedTypesCollection NewOccurrenceIncidentTemplateAssignedTypesCollection()
        { 
            return new OccurrenceIncidentTemplateAssignedTypesCollection(); 
        }

        internal static OccurrenceIncidentTemplateAssignedTypesCollection GetOccurrenceIncidentTemplateAssignedTypesCollection(IBacchusGenericBusinessBase parent)
        {
            // Goes through Session.Instance().GetList with criteria built from the parent's ID and
            // this type, instead of reading the database here.
            return Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentTemplateAssignedTypesCollection))) as OccurrenceIncidentTemplateAssignedTypesCollection;
        }

        internal static OccurrenceIncidentTemplateAssignedTypesCollection GetOccurrenceIncidentTemplateAssignedTypesCollection(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateAssignedTypesCollection assignedTypes = new OccurrenceIncidentTemplateAssignedTypesCollection();
            // PopulateChildObject below turns each row into one assigned item.
            assignedTypes.Fetch(reader);

            return assignedTypes;
        }

        #endregion

        #region Data Access Methods

        protected override OccurrenceIncidentTemplateAssignedType PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentTemplateAssignedType.GetOccurrenceIncidentTemplateAssignedType(reader);
        }

        // Data access sprocs.
        protected override string FetchSprocName { get { return "SelectOccurrenceIncidentTemplateAssignedTypesByOccurrenceIncidentTemplateID"; } }

        #endregion // Data Access Methods

        #region ListBase Methods

        public void Add(IReferenceItem refItem)
        {
            // A reference item that is not an ROReportType is ignored without error.
            if (refItem is ROReportType)
                AddNewOccurrenceIncidentTemplateAssignedType(refItem as ROReportType);
        }

        public bool Contains(int ID)
        {
            // Returns false for an empty list. Otherwise it returns true at the first item whose
            // ID matches.
            if (this.Count > 0)
            {
                foreach (OccurrenceIncidentTemplateAssignedType item in this)
                    if (item.ID == ID)
                        return true;
            }
            return false;
        }

        public void Remove(int ID)
        {
            // The match is kept and removed after the loop, so the list is not changed while the
            // foreach is still running. An unknown ID does nothing.
            OccurrenceIncidentTemplateAssignedType itemToRemove = null;

            if (this.Count > 0)
            {
                foreach (OccurrenceIncidentTemplateAssignedType item in this)
                {
                    if (item.ID == ID)
                    {
                        itemToRemove = item;
                        break;
                    }
                }
            }
            if (itemToRemove != null)
                this.Remove(itemToRemove);
        }

        #endregion // ListBase Methods
    }
}
