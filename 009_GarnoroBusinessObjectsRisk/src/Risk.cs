/*
 * Models a single risk from the API, holding its rating, status, owner and linked-entity text as
 * received. It acts as an API result, a flat reference item and a link source. Its Title and
 * Description are real properties, so the explicit IApiJsonObject members pass them through, and
 * every reference-item name is Title.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class Risk : IApiJsonObject, IReferenceItem, IApiLink
    {
        public int Id { get; set; }

        public String Title { get; set; }

        public String Description { get; set; }

        public String QuantificationRating { get; set; }

        public String InherentRiskRating { get; set; }

        public String RiskStatus { get; set; }

        public String Owner { get; set; }

        public String LinkedEntity { get; set; }

        public String Guid { get; set; }

   
     
        /// <summary>
        /// Tags the link as Risk, so GetUrl resolves it to Risk/Details/{Id}.
        /// </summary>
        public RiskApiLink GetLink()
        {
            return new RiskApiLink() {Source = SourceEnum.Risk, Id = Id};
        }

        #region Interface implementations
        /// <summary>
        /// Copies the source ID and name into Id and Title; all other fields are left untouched.
        /// </summary>
        void IReferenceItem.ApplyValues(IReferenceItem fromItem)
        {
            Id = fromItem.ID;
            Title = fromItem.Name;
        }

        String IReferenceItem.FriendlyName
        {
            get
            {
                return Title;
            }
        }

        string IReferenceItem.FullName
        {
            get
            {
                return Title;
            }
        }

        bool IReferenceItem.HasChildren
        {
            get
            {
                return false;
            }
        }

        int IReferenceItem.ID
        {
            get
            {
                return Id;
            }
        }

        bool IReferenceItem.IsHierarchical
        {
            get
            {
                return false;
            }
        }

        string IReferenceItem.Name
        {
            get
            {
                return Title;
            }
        }

        /// <summary>
        /// There is no hierarchy: the parent is -1, and the item reports no children.
        /// </summary>
        int IReferenceItem.ParentID
        {
            get
            {
                return -1;
            }
        }

        int IApiJsonObject.ID
        {
            get { return Id; }
        }

        string IApiJsonObject.Title
        {
            get { return Title; }
        }

        string IApiJsonObject.Description
        {
            get { return Description; }
        }

        #endregion
    }
}
