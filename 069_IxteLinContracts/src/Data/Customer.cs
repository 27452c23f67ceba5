namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A Customer - a tpye of organisation
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class Customer
  {
    /// <summary>
    /// Identifier of the customer
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ID;

    /// <summary>
    /// The reference number assigned to the customer
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ReferenceNumber;

    /// <summary>
    /// The customer name
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Name;

    /// <summary>
    /// The address of the customer
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Address;

    /// <summary>
    /// City
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string City;

    /// <summary>
    /// The country where the customer is based
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Country;

    /// <summary>
    /// Identifier of the country where the customer is based
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int CountryID;

    /// <summary>
    /// The PostCode of the customer
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string PostCode;

    /// <summary>
    /// A link to the customer website
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Website;

    /// <summary>
    /// The Telephone number of the customer
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string TelephoneNumber;

    /// <summary>
    /// The Fax number of the customer
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string FaxNumber;

    /// <summary>
    /// The first email address to contact the customer on
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Email1;

    /// <summary>
    /// The second email address to contact the customer on
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Email2;

    /// <summary>
    /// The third pemail address to contact the customer on
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Email3;

    /// <summary>
    /// Identifier of a person who is the Account Manager for this customer
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int? AccountManagerID { get; set; }

    /// <summary>
    /// The date the customer was added to LorbeLia
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string CustomerSince;

    /// <summary>
    /// Provides true if the Customer has been archived
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public System.Nullable<bool> IsArchived;

    /// <summary>
    /// Starts empty rather than null, so callers can check its Length directly. An empty array is
    /// still written to the message; only a null one is omitted.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public BrokenRule[] BrokenRules = new BrokenRule[0];
  }
}
