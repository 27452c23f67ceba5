/*
 * Models a threat entry from the API's managed list as a flat reference item and API result. Its
 * identity is Id, and every name, title and description member returns Name. It does not implement
 * IApiLink.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class Threat : IApiJsonObject, IReferenceItem
    {
        public int Id { get; set; }

        public String Name { get; set; }

        #region Interface implementations

        /// <summary>
        /// Copies only the ID and name from the source item.
        /// </summary>
        void IReferenceItem.ApplyValues(IReferenceItem fromItem)
        {
            Id = fromItem.ID;
            Name = fromItem.Name;
        }

        String IReferenceItem.FriendlyName
        {
            get
            {
                return Name;
            }
        }

        String IReferenceItem.FullName
        {
            get
            {
                return Name;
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
                return Name;
            }
        }

        /// <summary>
        /// There is no hierarchy: the parent is -1, and HasChildren and IsHierarchical are false.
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
            get { return Name; }
        }

        string IApiJsonObject.Description
        {
            get { return Name; }
        }

        #endregion
    }
}
