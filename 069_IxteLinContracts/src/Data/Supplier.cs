namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A Supplier - a tpye of organisation
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class Supplier
  {
    /// <summary>
    /// Identifier of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ID;

    /// <summary>
    /// The reference number of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ReferenceNumber;

    /// <summary>
    /// The name of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Name;

    /// <summary>
    /// The address of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Address;

    /// <summary>
    /// City
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string City;

    /// <summary>
    /// The country where the Supplier is based
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Country;

    /// <summary>
    /// Identifier of the country where the Supplier is based
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int CountryID;

    /// <summary>
    /// The PostCode of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string PostCode;

    /// <summary>
    /// A link to the Supplier website
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Website;

    /// <summary>
    /// The Telephone number of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string TelephoneNumber;

    /// <summary>
    /// The Fax number of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string FaxNumber;

    /// <summary>
    /// The first email address to contact the Supplier on
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Email1;

    /// <summary>
    /// The second email address to contact the Supplier on
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Email2;

    /// <summary>
    /// The third pemail address to contact the Supplier on
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Email3;

    /// <summary>
    /// The categiry of the supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int? CategoryID { get; set; }

    /// <summary>
    /// The description of the supplier category
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string CategoryName { get; set; }

    /// <summary>
    /// The business scope of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string BusinessScope;

    /// <summary>
    /// The approval status of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ApprovalStatusID;

    /// <summary>
    /// Identifier of a person who is the Account Manager for this account
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int? AccountManagerID { get; set; }

    /// <summary>
    /// The approval basis for the supplier, such as e.g. Product, Service, Site etc.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ApprovalBasisID;

    /// <summary>
    /// The data the Supplier was approved
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<DateTime> ApprovalDate;

    /// <summary>
    /// The rating of the Supplier
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Rating;

    /// <summary>
    /// The date of the next satisfaction review
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<DateTime> ReviewDate;

    /// <summary>
    /// Provides True if the Supplier has been archived
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<bool> IsArchived;

    /// <summary>
    /// Starts empty rather than null, so its Length can be read directly. Setting it to null drops
    /// the element from the message, and the receiver then sees null.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public BrokenRule[] BrokenRules = new BrokenRule[0];
  }
}
