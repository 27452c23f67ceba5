/*
 * Copies an EquipmentItem business object into the Asset contract. Each ID field is paired with
 * its display text, taking the item's Description property for that field into the contract's Name
 * field. The class also holds a ReferenceListItemResolver, either supplied by the caller or
 * created on first use.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Equipment;
using OblaVo.Bacchus.BusinessObjects.People;
using OblaVo.Bacchus.BusinessObjects.Suppliers;
using Contracts = IxteLin.Contracts;

namespace IxteLin.Core.EntityTranslators
{
    public class AssetTranslator
    {
        /// <summary>
        /// Stays null until the second constructor supplies a resolver or Resolver is first read.
        /// </summary>
        private Utils.ManagedLists.ReferenceListItemResolver mResolver;

        /// <summary>
        /// Creates a ReferenceListItemResolver the first time it is read while none is set, then
        /// returns that same instance on every later read from this translator.
        /// </summary>
        internal Utils.ManagedLists.ReferenceListItemResolver Resolver
        {
            get
            {
                if (mResolver == null)
                {
                    mResolver = new Utils.ManagedLists.ReferenceListItemResolver();
                }
                return mResolver;
            }
        }

        /// <summary>
        /// Leaves the resolver unset, so it is built on demand.
        /// </summary>
        public AssetTranslator()
        {
        }

        /// <summary>
        /// Passing null here has the same effect as the parameterless constructor, because the
        /// Resolver getter then creates its own resolver on first access.
        /// </summary>
        public AssetTranslator(Utils.ManagedLists.ReferenceListItemResolver resolver)
        {
            mResolver = resolver;
        }

        /// <summary>
        /// A plain one-to-one copy with no lookups: descriptions become names,
        /// AssociatedDocumentDescription fills AssociatedDocumentRevisionReferenceAndTitle, and all
        /// nine user-defined fields pass through unchanged. A null item fails on the first property
        /// read.
        /// </summary>
        internal Contracts.Data.Asset ObjectToContract(EquipmentItem from)
        {
            return new Contracts.Data.Asset()
            {
                ID = from.ID,
                Number = from.Number,

                CreatedByPersonID = from.CreatedByPersonID,
                CreatedByPersonName = from.CreatedByPersonName,
                DateCreated = from.DateCreated,
                IsArchived = from.IsArchived,

                EquipmentItemTypeID = from.EquipmentItemTypeID,
                EquipmentItemTypeName = from.EquipmentItemTypeDescription,

                SerialNumber = from.SerialNumber,

                OwnerPersonID = from.OwnerPersonID,
                OwnerPersonName = from.OwnerPersonName,

                EquipmentItemLocationID = from.EquipmentItemLocationID,
                EquipmentItemLocationName = from.EquipmentItemLocationDescription,

                Description = from.Description,

                ManufacturerID = from.ManufacturerID,
                ManufacturerName = from.ManufacturerDescription,

                DepartmentID = from.DepartmentID,
                DepartmentName = from.DepartmentDescription,

                IsAvailable = from.IsAvailable,

                UnavailableReasonID = from.UnavailableReasonID,
                UnavailableReasonName = from.UnavailableReasonDescription,

                AssociatedDocumentID = from.AssociatedDocumentID,
                AssociatedDocumentRevisionReferenceAndTitle = from.AssociatedDocumentDescription,

                PurchaseDate = from.PurchaseDate,
                Cost = from.Cost,
                CurrencyID = from.CurrencyID,
                CurrencyName = from.CurrencyDescription,

                UserDefinedField1 = from.UserDefinedField1,
                UserDefinedField2 = from.UserDefinedField2,
                UserDefinedField3 = from.UserDefinedField3,
                UserDefinedField4 = from.UserDefinedField4,
                UserDefinedField5 = from.UserDefinedField5,

                UserDefinedField6 = from.UserDefinedField6,
                UserDefinedField7 = from.UserDefinedField7,
                UserDefinedField8 = from.UserDefinedField8,
                UserDefinedField9 = from.UserDefinedField9
            };
        }
    }
}
