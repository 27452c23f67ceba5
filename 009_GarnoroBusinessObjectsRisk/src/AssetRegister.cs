/*
 * Models an asset register returned by the risk API, so it can be used as an API result, as a
 * reference item and as a source of a details-page link. Instances are filled by JSON
 * deserialisation in RiskApiRequestBase. The explicit interface members map identity onto
 * AssetRegisterId and every name or title onto Name.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace Garnoro.BusinessObjects.Risk
{
    public sealed class AssetRegister : IApiJsonObject, IReferenceItem, IApiLink
    {
        public int AssetRegisterId { get; set; }

        public String Name { get; set; }

        public String Description { get; set; }

        public int NumberOfAssets { get; set; }

        public string Guid { get; set; }

        public List<string> OrganisationalUnitGuids { get; set; }
        
        /// <summary>
        /// Tags the link as AssetRegister, so RiskApiLink.GetUrl resolves it to
        /// AssetRegister/Details/{id}.
        /// </summary>
        public RiskApiLink GetLink()
        {
            return new RiskApiLink { Source = SourceEnum.AssetRegister, Id = AssetRegisterId };
        }

        #region Interface implementations

        /// <summary>
        /// Copies only the ID and name from the other item; Description, NumberOfAssets, Guid and
        /// OrganisationalUnitGuids keep their current values.
        /// </summary>
        void IReferenceItem.ApplyValues(IReferenceItem fromItem)
        {
            AssetRegisterId = fromItem.ID;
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
                return AssetRegisterId;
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
            get { return AssetRegisterId; }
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
