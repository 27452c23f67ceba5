/*
 * Maps suppliers between the contract model and two business forms, the editable business supplier
 * and the XPO entity. UpdateObjectFromContract patches a business supplier with the contract's
 * populated fields and always returns an empty broken-rule list. When no positive ID is given, it
 * resolves category and country names through managed lists, and it turns dates into text. The XPO
 * ObjectToContract puts -1 IDs and empty names in place of missing references, while the business
 * overload copies values across and reads dates from DateTime-typed properties.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Suppliers;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Core.EntityTranslators
{
    public class SupplierTranslator
    {
        public static IEnumerable<BrokenRule> UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier bo, Contracts.Data.Supplier contract)
        {
            // A new resolver is created on each call and is used for both the category and the
            // country name lookups.
            ReferenceListItemResolver itemResolver = new ReferenceListItemResolver();
            // Strings are copied only when non-null and non-empty, so an empty contract string
            // never clears a business value.
            if (!string.IsNullOrEmpty(contract.ReferenceNumber))
            {
                bo.ReferenceNumber = contract.ReferenceNumber;
            }
            if (contract.AccountManagerID != null)
            {
                bo.AccountManagerID = (int)contract.AccountManagerID;
            }
            // A positive CategoryID wins. Otherwise a non-empty CategoryName is looked up in the
            // SupplierCategory list and applied only if a positive ID comes back. A CategoryID of
            // -1, as the XPO overload gives for a supplier with no category, together with an
            // empty name leaves the category unchanged.
            if (contract.CategoryID != null && contract.CategoryID > 0)
            {
                bo.SupplierCategoryID = (int)contract.CategoryID;
            }
            else if (!string.IsNullOrEmpty(contract.CategoryName))
            {
                int categoryID = itemResolver.GetID(ManagedListType.SupplierCategory, contract.CategoryName);
                if (categoryID > 0) bo.SupplierCategoryID = categoryID;
            }
            if (!string.IsNullOrEmpty(contract.Name))
            {
                bo.Name = contract.Name;
            }
            if (!string.IsNullOrEmpty(contract.Address))
            {
                bo.Address = contract.Address;
            }
            if (!string.IsNullOrEmpty(contract.City))
            {
                bo.City = contract.City;
            }
            if (contract.CountryID > 0)
            {
                bo.CountryID = contract.CountryID;
            }
            // A positive CountryID is applied directly. When it is zero or below, a non-empty
            // Country name is resolved through the Country list, and a name that resolves to zero
            // or below changes nothing.
            if (contract.CountryID > 0)
            {
                bo.CountryID = contract.CountryID;
            }
            else if (!string.IsNullOrEmpty(contract.Country))
            {
                int countryID = itemResolver.GetID(ManagedListType.Country, contract.Country);
                if (countryID > 0) bo.CountryID = countryID;
            }
            if (!string.IsNullOrEmpty(contract.PostCode))
            {
                bo.PostCode = contract.PostCode;
            }
            if (!string.IsNullOrEmpty(contract.Website))
            {
                bo.WebsiteURL = contract.Website;
            }
            if (!string.IsNullOrEmpty(contract.TelephoneNumber))
            {
                // The contract's TelephoneNumber is written to the business Telephone property.
                bo.Telephone = contract.TelephoneNumber;
            }
            if (!string.IsNullOrEmpty(contract.FaxNumber))
            {
                bo.Fax = contract.FaxNumber;
            }
            if (!string.IsNullOrEmpty(contract.Email1))
            {
                bo.Email1 = contract.Email1;
            }
            if (!string.IsNullOrEmpty(contract.Email2))
            {
                bo.Email2 = contract.Email2;
            }
            if (!string.IsNullOrEmpty(contract.Email3))
            {
                bo.Email3 = contract.Email3;
            }
            if (!string.IsNullOrEmpty(contract.BusinessScope))
            {
                bo.BusinessScope = contract.BusinessScope;
            }
            // Approval status and basis IDs are applied only when positive, so the -1 values from
            // the XPO overload never overwrite them. Unlike category and country, they have no
            // name fallback.
            if (contract.ApprovalStatusID > 0)
            {
                bo.SupplierApprovalStatusID = contract.ApprovalStatusID;
            }
            if (contract.ApprovalBasisID > 0)
            {
                bo.SupplierApprovalBasisID = contract.ApprovalBasisID;
            }
            // The date arrives as DateTime? and is stored on the business supplier as text through
            // ToSmartDateCompatibleString. Null keeps the existing date.
            if (contract.ApprovalDate != null)
            {
                bo.ApprovalDate = ((System.DateTime)contract.ApprovalDate).ToSmartDateCompatibleString();
            }
            if (!string.IsNullOrEmpty(contract.Rating))
            {
                bo.Rating = contract.Rating;
            }
            if (contract.ReviewDate != null)
            {
                bo.ReviewDate = ((System.DateTime)contract.ReviewDate).ToSmartDateCompatibleString();
            }
            // IsArchived is stored inverted as IsVisible, and null leaves visibility unchanged.
            if (contract.IsArchived != null)
            {
                bo.IsVisible = (!(bool)contract.IsArchived);
            }

            // No validation happens here, so the returned list is always empty.
            return new BrokenRule[] { };
        }

        /// <summary>
        /// A missing category, country, approval status or approval basis gives an ID of -1. A
        /// missing category or country gives an empty-string name, not null as in the customer
        /// mapping. Dates are copied from the entity without formatting.
        /// </summary>
        public static Contracts.Data.Supplier ObjectToContract(OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Supplier xpo)
        {
            return new Contracts.Data.Supplier()
                {
                    ID = xpo.ID,
                    ReferenceNumber = xpo.ReferenceNumber,
                    CategoryName = xpo.SupplierCategory != null ? xpo.SupplierCategory.Name : string.Empty,
                    CategoryID = xpo.SupplierCategory != null ? xpo.SupplierCategory.ID : -1,
                    AccountManagerID = xpo.AccountManager != null ? xpo.AccountManager.ID : -1,
                    Name = xpo.Name,
                    Address = xpo.Address,
                    City = xpo.City,
                    Country = xpo.Country != null ? xpo.Country.Name : string.Empty,
                    CountryID = xpo.Country != null ? xpo.Country.ID : -1,
                    PostCode = xpo.PostCode,
                    Website = xpo.WebsiteURL,
                    TelephoneNumber = xpo.Telephone,
                    FaxNumber = xpo.Fax,
                    Email1 = xpo.Email1,
                    Email2 = xpo.Email2,
                    Email3 = xpo.Email3,
                    BusinessScope = xpo.BusinessScope,
                    ApprovalStatusID = xpo.SupplierApprovalStatus != null ? xpo.SupplierApprovalStatus.ID : -1,
                    ApprovalBasisID = xpo.SupplierApprovalBasis != null ? xpo.SupplierApprovalBasis.ID : -1,
                    ApprovalDate = xpo.ApprovalDate,
                    Rating = xpo.Rating,
                    ReviewDate = xpo.ReviewDate,
                    IsArchived = !xpo.IsVisible
                };
        }

        /// <summary>
        /// The contract dates come from ApprovalDateTime and ReviewDateTime, not from the
        /// ApprovalDate and ReviewDate text that UpdateObjectFromContract writes.
        /// </summary>
        public static Contracts.Data.Supplier ObjectToContract(OblaVo.Bacchus.BusinessObjects.Suppliers.Supplier bo)
        {
            return new Contracts.Data.Supplier()
                {
                    ID = bo.ID,
                    ReferenceNumber = bo.ReferenceNumber,
                    CategoryName = bo.CategoryName,
                    CategoryID = bo.SupplierCategoryID,
                    AccountManagerID = bo.AccountManagerID,
                    Name = bo.Name,
                    Address = bo.Address,
                    City = bo.City,
                    Country = bo.Country,
                    CountryID = bo.CountryID,
                    PostCode = bo.PostCode,
                    Website = bo.WebsiteURL,
                    TelephoneNumber = bo.Telephone,
                    FaxNumber = bo.Fax,
                    Email1 = bo.Email1,
                    Email2 = bo.Email2,
                    Email3 = bo.Email3,
                    BusinessScope = bo.BusinessScope,
                    ApprovalStatusID = bo.SupplierApprovalStatusID,
                    ApprovalBasisID = bo.SupplierApprovalBasisID,
                    ApprovalDate = bo.ApprovalDateTime,
                    Rating = bo.Rating,
                    ReviewDate = bo.ReviewDateTime,
                    IsArchived = !bo.IsVisible
                };
        }
    }
}
