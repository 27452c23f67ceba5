/*
 * Models a hazard register from the risk API, so it can be used as an API result, as a reference
 * item and as a source of a details-page link. Values arrive through JSON deserialisation in
 * RiskApiRequestBase. The explicit interface members map identity onto HazardRegisterId and every
 * name or title onto Name.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class HazardRegister : IApiJsonObject, IReferenceItem, IApiLink
    {
        public int HazardRegisterId { get; set; }

        public String Name { get; set; }

        public String Description { get; set; }

        public int NumberOfHazards { get; set; }

        public string Guid { get; set; }

        public List<string> OrganisationalUnitGuids { get; set; }
                
        /// <summary>
        /// Tags the link as HazardRegister, so RiskApiLink.GetUrl resolves it to
        /// HazardRegister/Details/{id}.
        /// </summary>
        public RiskApiLink GetLink()
        {
            return new RiskApiLink { Source = SourceEnum.HazardRegister, Id = HazardRegisterId };
        }

        #region Interface implementations
        /// <summary>
        /// Copies only the ID and name from the other item; Description, NumberOfHazards, Guid and
        /// OrganisationalUnitGuids keep their current values.
        /// </summary>
        void IReferenceItem.ApplyValues(IReferenceItem fromItem)
        {
            HazardRegisterId = fromItem.ID;
            Name = fromItem.Name;
        }

        String IReferenceItem.FriendlyName
        {
            get
            {
                return Name;
            }
        }

        string IReferenceItem.FullName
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
                return HazardRegisterId;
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
        /// Registers are flat: the parent is reported as -1, and HasChildren and IsHierarchical are
        /// both false.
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
            get { return HazardRegisterId; }
        }

        string IApiJsonObject.Title
        {
            get { return Name; }
        }

        /// <summary>
        /// The API-facing description reports Name rather than the Description property.
        /// </summary>
        string IApiJsonObject.Description
        {
            get { return Name; }
        }

        #endregion
    }
}
