/*
 * Models a risk control from the API as an API result and a flat reference item. It is keyed by
 * RiskControlId, and every name and title member returns Title. It does not implement IApiLink,
 * although RiskApiLink defines a RiskControl details path.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class RiskControl : IApiJsonObject, IReferenceItem
    {
        public int RiskControlId { get; set; }

        public String Title { get; set; }

        public String Desciption { get; set; }
        
        public String Owner { get; set; }

        #region Interface implementations

        /// <summary>
        /// Copies only the ID and name into RiskControlId and Title; Desciption and Owner keep
        /// their values.
        /// </summary>
        void IReferenceItem.ApplyValues(IReferenceItem fromItem)
        {
            RiskControlId = fromItem.ID;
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
                return RiskControlId;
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
        /// Flat: the parent is -1, and HasChildren and IsHierarchical are false.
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
            get { return RiskControlId; }
        }

        string IApiJsonObject.Title
        {
            get { return Title; }
        }

        /// <summary>
        /// The API-facing description is taken from the Desciption property.
        /// </summary>
        string IApiJsonObject.Description
        {
            get { return Desciption; }
        }

        #endregion
    }
}
