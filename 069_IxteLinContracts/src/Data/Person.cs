/*
 * Describes one person: names, contact details, job and department data, direct reports, job
 * roles, employment details, user-defined fields, account settings and broken rules. Every member
 * has EmitDefaultValue = false, so unset strings, zero ints, false flags and null dates are left
 * out. DirectReportsAppend and AssignJobRoleCompetencies are flags sent next to the nested arrays,
 * and nothing in this type acts on them.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class Person
    {
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        [DataMember(EmitDefaultValue = false)]
        public string Name;
        [DataMember(EmitDefaultValue = false)]
        public string Title;
        [DataMember(EmitDefaultValue = false)]
        public string FirstName;
        [DataMember(EmitDefaultValue = false)]
        public string MiddleName;
        /// <summary>
        /// The element name follows the field name exactly, so Lastname keeps its lowercase n in
        /// the payload, and renaming the field changes the contract.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Lastname;
        [DataMember(EmitDefaultValue = false)]
        public string EMailAddress;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public string TelephoneNumber;
        [DataMember(EmitDefaultValue = false)]
        public bool IsUser;
        [DataMember(EmitDefaultValue = false)]
        public string JobTitle;
        [DataMember(EmitDefaultValue = false)]
        public string DepartmentPath;
        [DataMember(EmitDefaultValue = false)]
        public PersonDirectReport[] DirectReportsCollection;
        [DataMember(EmitDefaultValue = false)]
        public bool AssignJobRoleCompetencies;
        [DataMember(EmitDefaultValue = false)]
        public PersonJobRole[] JobRolesCollection;
        [DataMember(EmitDefaultValue = false)]
        public bool DirectReportsAppend;
        /// <summary>
        /// DefaultEmailIndex is a plain int, so an index of 0 is omitted and reads back as 0 when
        /// absent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int DefaultEmailIndex;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? StartDate;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? DateOfBirth;
        [DataMember(EmitDefaultValue = false)]
        public string NextOfKin;
        [DataMember(EmitDefaultValue = false)]
        public string History;
        [DataMember(EmitDefaultValue = false)]
        public string PreviousEmployment;
        [DataMember(EmitDefaultValue = false)]
        public string Banking;
        /// <summary>
        /// User-defined fields 1 and 2 pair a nullable ID with a description string, while fields 3
        /// and 4 are plain strings.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField1ID;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField1Description;
        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField2ID;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField2Description;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField3;
        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField4;
        [DataMember(EmitDefaultValue = false)]
        public string Username;
        [DataMember(EmitDefaultValue = false)]
        public string ActiveDirectoryAlias;
        [DataMember(EmitDefaultValue = false)]
        public string LicenseType;
        [DataMember(EmitDefaultValue = false)]
        public bool IsArchived;
        /// <summary>
        /// The initializer runs only on construction with new. A deserialized Person whose payload
        /// has no BrokenRules element holds null, while an empty array is still written as an empty
        /// element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public BrokenRule[] BrokenRules = new BrokenRule[0];
    }
}
