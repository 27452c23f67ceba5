/*
 * Maps customers between the contract model and two business forms, the editable business customer
 * and the XPO entity. UpdateObjectFromContract patches a business customer with the contract's
 * populated fields. When no positive country ID is given, it resolves a country name through
 * ReferenceListItemResolver, and it always returns an empty broken-rule list. The XPO
 * ObjectToContract fills missing references with -1 and formats the since date, while the business
 * overload copies values straight across.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Customers;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils.ManagedLists;


namespace IxteLin.Core.EntityTranslators
{
    public class CustomerTranslator
    {
        public static IEnumerable<BrokenRule> UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Customers.Customer bo, Contracts.Data.Customer contract)
        {
            // A new resolver is created on each call and is used only for the country-name lookup.
            ReferenceListItemResolver itemResolver = new ReferenceListItemResolver();
            // Strings are copied only when non-null and non-empty, so an empty contract string
            // keeps the existing value instead of clearing it.
            if (!string.IsNullOrEmpty(contract.ReferenceNumber))
            {
                bo.ReferenceNumber = contract.ReferenceNumber;
            }
            // Any non-null AccountManagerID is written, including the -1 that the XPO overload
            // produces for a customer with no account manager.
            if (contract.AccountManagerID != null)
            {
                bo.AccountManagerID = (int)contract.AccountManagerID;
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
            // A CountryID above zero wins over the name. Otherwise a non-empty Country name is
            // looked up in the Country managed list, and the result is applied only if it is
            // positive. For example, CountryID -1 with Country set is resolved by name, while
            // CountryID -1 with no name leaves the business value untouched.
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
                bo.TelephoneNumber = contract.TelephoneNumber;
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
            if (!string.IsNullOrEmpty(contract.CustomerSince))
            {
                bo.Since = contract.CustomerSince;
            }
            // IsArchived is stored inverted as IsVisible: true hides the customer, false shows it,
            // and null leaves it as it is.
            if (contract.IsArchived != null)
            {
                bo.IsVisible = (!(bool)contract.IsArchived);
            }

            // No validation happens here, so the returned list is always empty.
            return new BrokenRule[] {};
        }

        /// <summary>
        /// Null references become -1 IDs and a null Country name. A DateTime.MinValue since date
        /// becomes an empty string, and any other date becomes text through
        /// ToSmartDateCompatibleString.
        /// </summary>
        public static Contracts.Data.Customer ObjectToContract(OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Customer xpo)
        {
            return new Contracts.Data.Customer()
            {
                ID = xpo.ID,
                ReferenceNumber = xpo.ReferenceNumber,
                AccountManagerID = xpo.AccountManager != null ? xpo.AccountManager.ID : -1,
                Name = xpo.Name,
                Address = xpo.Address,
                City = xpo.City,
                Country = xpo.Country != null ? xpo.Country.Name : null,
                CountryID = xpo.Country != null ? xpo.Country.ID : -1,
                PostCode = xpo.PostCode,
                Website = xpo.WebsiteURL,
                TelephoneNumber = xpo.TelephoneNumber,
                FaxNumber = xpo.Fax,
                Email1 = xpo.Email1,
                Email2 = xpo.Email2,
                Email3 = xpo.Email3,
                CustomerSince = xpo.Since != System.DateTime.MinValue ? xpo.Since.ToSmartDateCompatibleString() : string.Empty,
                IsArchived = !xpo.IsVisible
            };
        }

        /// <summary>
        /// Values are copied directly. Country and Since are read from the business customer
        /// without any lookup or date formatting.
        /// </summary>
        public static Contracts.Data.Customer ObjectToContract(OblaVo.Bacchus.BusinessObjects.Customers.Customer bo)
        {
            return new Contracts.Data.Customer()
            {
                ID = bo.ID,
                ReferenceNumber = bo.ReferenceNumber,
                AccountManagerID = bo.AccountManagerID,
                Name = bo.Name,
                Address = bo.Address,
                City = bo.City,
                Country = bo.Country,
                CountryID = bo.CountryID,
                PostCode = bo.PostCode,
                Website = bo.WebsiteURL,
                TelephoneNumber = bo.TelephoneNumber,
                FaxNumber = bo.Fax,
                Email1 = bo.Email1,
                Email2 = bo.Email2,
                Email3 = bo.Email3,
                CustomerSince = bo.Since,
                IsArchived = !bo.IsVisible
            };
        }
    }
}
