/*
 * Translates people between the business-object layer and the service contracts, in both
 * directions. ObjectToContract builds a contract from a person and that person's user account.
 * UpdateObjectFromContract applies a contract onto an existing person and copies only the fields
 * that are filled in. It resolves titles, department paths and direct-report names to IDs through
 * ReferenceListItemResolver, and creates any departments missing from a path. UpsertUserInfo is a
 * separate step that needs a person that already has an ID: it updates, validates and saves the
 * linked user account. The ToPersonList overloads flatten two kinds of person list into User
 * summaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.People;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Core;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;
using CSLA;
using CSLA.BrokenRules;
using Department = OblaVo.Bacchus.BusinessObjects.Common.Department;
using JobRoleLookupList = OblaVo.Bacchus.BusinessObjects.Core.JobRoleLookupList;
using ROJobRole = OblaVo.Bacchus.BusinessObjects.Core.ROJobRole;
namespace IxteLin.Core.EntityTranslators
{
    public class PersonTranslator
    {
        /// <summary>
        /// Backing field for Resolver, created on first read.
        /// </summary>
        private ReferenceListItemResolver mResolver;
        /// <summary>
        /// Creates the resolver on first access and returns the same instance afterwards.
        /// </summary>
        internal ReferenceListItemResolver Resolver
        {
            get
            {
                if (mResolver == null)
                {
                    mResolver = new ReferenceListItemResolver();
                }
                return mResolver;
            }
        }

        /// <summary>
        /// Copies the person's scalar fields, then fills the username, alias and licence type from
        /// the user account with the same ID. When no account exists, those three fields become
        /// empty strings rather than null.
        /// </summary>
        internal Contracts.Data.Person ObjectToContract(OblaVo.Bacchus.BusinessObjects.People.Person from)
        {
            // The lookup can return null for people who have no account, so every account read
            // below is guarded.
            UserAccount acc = UserAccount.GetUserAccount(from.ID);

            Contracts.Data.Person retVal = new Contracts.Data.Person
            {
                ID = from.ID,
                FirstName = from.FirstName,
                MiddleName = from.MiddleName,
                Lastname = from.LastName,
                Name = from.FullName,
                Title = from.TitleDescription,
                EMailAddress = from.PrimaryEmailAddress,
                Number = from.Number,
                DepartmentPath = from.DepartmentPath,
                JobTitle = from.JobTitle,
                TelephoneNumber = from.TelephoneNumber,
                IsUser = from.IsUser,
                DefaultEmailIndex = from.DefaultEmailIndex,
                StartDate = from.StartDateTime,
                DateOfBirth = from.DateOfBirthDateTime,
                NextOfKin = from.NextOfKin,
                History = from.History,
                PreviousEmployment = from.PreviousEmployment,
                Banking = from.Banking,
                UserDefinedField1ID = from.UserDefinedField1ID,
                UserDefinedField1Description = from.UserDefinedField1Description,
                UserDefinedField2ID = from.UserDefinedField2ID,
                UserDefinedField2Description = from.UserDefinedField2Description,
                UserDefinedField3 = from.UserDefinedField3,
                UserDefinedField4 = from.UserDefinedField4
            };

            retVal.Username = acc != null ? acc.UserName : string.Empty;
            retVal.ActiveDirectoryAlias = acc != null ? acc.ActiveDirectoryAlias : string.Empty;
            retVal.LicenseType = acc != null ? acc.AssignedLicenceType : string.Empty;
            retVal.IsArchived = from.IsPersonDeleted;

            // Only strings have been copied out of the account by this point, so it can be
            // disposed before the contract is returned.
            if (acc != null)
            {
                acc.Dispose();
            }

            // OfType keeps only PersonJobRole items. Only each role's title goes into the
            // contract.
            retVal.JobRolesCollection = from.JobRoles.OfType<OblaVo.Bacchus.BusinessObjects.People.PersonJobRole>().Select(r => new Contracts.Data.PersonJobRole
            {
                Title = r.Title
            }).ToArray();

            // Direct reports are reduced to ID and full name, the same name that
            // UpdateObjectFromContract later resolves back to an ID.
            retVal.DirectReportsCollection = from.DirectReportsCollection.OfType<PersonRelatedPerson>().Select(p => 
                new PersonDirectReport
                {
                    ID = p.ID,
                    FullName = p.FullName
                }).ToArray();

            // When there is no broken-rules collection, an empty array is returned instead of
            // null, so callers can always enumerate BrokenRules.
            retVal.BrokenRules = from.BrokenRulesCollection != null
                ? from.GetAllBrokenRules().OfType<Rule>().Select(BrokenRulesTranslator.ObjectToContract).ToArray()
                : new BrokenRule[] { };
            return retVal;
        }

        /// <summary>
        /// Walks a backslash-separated department path from the root, looking up each cumulative
        /// prefix. Any missing level is created under the previous one, and the ID of the deepest
        /// level is returned. Example "Sales\North\Leeds" with only "Sales" (ID 4) existing:
        /// "Sales" resolves to 4, then "North" is created with ParentID 4, then "Leeds" is created
        /// under North. A newly created root level gets ParentID -1.
        /// </summary>
        private static int ProcessDepartmentPath(string deptPath)
        {
            ReferenceListItemResolver resolver = new ReferenceListItemResolver();

            string[] pathList = deptPath.Split('\\');
            string currentPath = "";
            int currentParentId = -1;
            foreach (string t in pathList)
            {
                // The first segment is used as is, and later segments are joined with a backslash.
                // This makes each lookup key the full path from the root, not just the segment
                // name.
                if (string.IsNullOrEmpty(currentPath))
                {
                    currentPath += t;
                }
                else
                {
                    currentPath = currentPath + "\\" + t;
                }

                int currentDeptId = -1;
                try
                {
                    currentDeptId = resolver.GetID(ManagedListType.Department, currentPath);
                }
                catch (FaultException<ServiceFault> fex)
                {
                    if (fex.Detail.FaultCode != ServiceFaultCode.InstanceNotFoundError)
                    {
                        throw;
                    }
                }

                if (currentDeptId < 0)
                {
                    // The new department is named with the single segment, not the full path, and
                    // is attached to the parent found or created in the previous iteration.
                    Department dept = Department.NewDepartment();
                    dept.Name = t;
                    dept.ParentID = currentParentId;
                    // The department must be saved before its ID is read, because that ID becomes
                    // the parent of the next level.
                    dept.Save();
                    currentParentId = dept.ID;
                }
                else
                {
                    currentParentId = currentDeptId;
                }
            }

            return currentParentId;
        }

        /// <summary>
        /// Partial update: any contract field that is empty, null or unresolvable leaves the
        /// person's current value in place. The returned list holds warnings for direct reports
        /// that could not be found. Nothing is saved here.
        /// </summary>
        public IEnumerable<BrokenRule> UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.People.Person to, Contracts.Data.Person from)
        {
            List<BrokenRule> retVal = new List<BrokenRule>();
            ReferenceListItemResolver resolver = new ReferenceListItemResolver();

            // An unknown or missing title gives -1, which leaves the person's title unchanged.
            int ttlID = resolver.GetID(ManagedListType.Title, from.Title);
            int deptID = -1;
            try
            {
                // The whole path is looked up first. A not-found fault leaves deptID at -1 so the
                // path can be built below.
                deptID = resolver.GetID(ManagedListType.Department, from.DepartmentPath);
            }
            catch (FaultException<ServiceFault> fex)
            {
                if (fex.Detail.FaultCode != ServiceFaultCode.InstanceNotFoundError)
                {
                    throw;
                }
            }

            // Departments are created only when a path was supplied and not found. With no path,
            // deptID stays -1 and the department is left unchanged.
            if (deptID < 0 && !string.IsNullOrEmpty(from.DepartmentPath))
            {
                deptID = ProcessDepartmentPath(from.DepartmentPath);
            }

            // Empty strings mean "keep the current value", so a contract cannot clear these name
            // fields.
            if (!string.IsNullOrEmpty(from.FirstName))
            {
                to.FirstName = from.FirstName;
            }

            if (!string.IsNullOrEmpty(from.MiddleName))
            {
                to.MiddleName = from.MiddleName;
            }

            if (!string.IsNullOrEmpty(from.Lastname))
            {
                to.LastName = from.Lastname;
            }

            if (ttlID > 0)
            {
                to.TitleID = ttlID;
            }

            if (!string.IsNullOrEmpty(from.Number))
            {
                to.Number = from.Number;
            }

            if (!string.IsNullOrEmpty(from.JobTitle))
            {
                to.JobTitle = from.JobTitle;
            }

            if (!string.IsNullOrEmpty(from.TelephoneNumber))
            {
                to.TelephoneNumber = from.TelephoneNumber;
            }

            // IsUser can only be switched on, and only when a username is supplied as well. A
            // false value in the contract never clears it.
            if (from.IsUser && !string.IsNullOrEmpty(from.Username))
            {
                to.IsUser = from.IsUser;
            }
            if (deptID > 0)
            {
                to.DepartmentID = deptID;
            }

            // Matched roles are added alongside the person's existing roles, not in place of them.
            // Titles are compared exactly against the job-role list. Titles with no match are
            // skipped without a warning.
            if (from.JobRolesCollection != null)
            {
                JobRoleLookupList jobRolelist = JobRoleLookupList.GetROJobRoleList();
                foreach (Contracts.Data.PersonJobRole jobRole in from.JobRolesCollection)
                {
                    ROJobRole ro = jobRolelist.FirstOrDefault(x => x.Title == jobRole.Title);
                    if (ro != null)
                    {
                        JobRole role = JobRole.GetJobRole(ro.ID);
                        to.JobRoles.AddNewPersonJobRole(role);
                        // When requested, each competency of the added role is also added to the
                        // person.
                        if (from.AssignJobRoleCompetencies)
                        {
                            foreach (JobRoleCompetency jrsc in role.Competencies.OfType<JobRoleCompetency>())
                            {
                                to.Competencies.AddNewPersonCompetency(jrsc);
                            }
                        }
                    }
                }
            }           

            // A null collection leaves relationships untouched. A non-null collection replaces
            // them unless DirectReportsAppend is set, so an empty array with append off removes
            // every direct report.
            if (from.DirectReportsCollection != null)
            {
                if (!from.DirectReportsAppend)
                {
                    to.PersonRelatedPersonsCollection.Clear();
                }

                foreach (PersonDirectReport directReport in from.DirectReportsCollection)
                {
                    int personId = -1;
                    try
                    {
                        // Each report is resolved by full name. A name that is not found produces
                        // a Warning instead of failing the update, and the remaining reports are
                        // still processed.
                        personId = resolver.GetID(ManagedListType.Person, directReport.FullName);
                    }
                    catch (FaultException<ServiceFault> fex)
                    {
                        if (fex.Detail.FaultCode != ServiceFaultCode.InstanceNotFoundError)
                        {
                            throw;
                        }
                    }
                    if (personId > 0)
                    {
                        to.PersonRelatedPersonsCollection.AddNewPersonRelatedPerson(personId);
                    }
                    else
                    {
                        retVal.Add(new BrokenRule
                        {
                            Description = string.Format("Direct Report [{0}] could not be found in the database.", 
                                directReport.FullName),
                            Severity = BrokenRuleSeverity.Warning,
                            PropertyName = "PersonDirectReport"
                        });
                    }
                }
            }

            // Indexes outside 0..2 fall back to 0. For example, 5 or -1 both store 0.
            to.DefaultEmailIndex = from.DefaultEmailIndex >= 0 && from.DefaultEmailIndex <= 2 ? from.DefaultEmailIndex : 0;

            // The address is placed in the slot chosen by the contract's raw index. With an
            // out-of-range index such as 5, no slot matches and the address is not stored,
            // although DefaultEmailIndex has become 0.
            if (!string.IsNullOrEmpty(from.EMailAddress))
            {
                if (from.DefaultEmailIndex == 0)
                {
                    to.Email1 = from.EMailAddress;
                }

                if (from.DefaultEmailIndex == 1)
                {
                    to.Email2 = from.EMailAddress;
                }

                if (from.DefaultEmailIndex == 2)
                {
                    to.Email3 = from.EMailAddress;
                }
            }

            // Dates are passed to the business object as strings formatted with the current
            // culture.
            if (from.StartDate.HasValue)
            {
                to.StartDate = from.StartDate.ToString();
            }

            if (from.DateOfBirth.HasValue)
            {
                to.DateOfBirth = from.DateOfBirth.ToString();
            }

            if (!string.IsNullOrEmpty(from.NextOfKin))
            {
                to.NextOfKin = from.NextOfKin;
            }

            if (!string.IsNullOrEmpty(from.History))
            {
                to.History = from.History;
            }

            if (!string.IsNullOrEmpty(from.PreviousEmployment))
            {
                to.PreviousEmployment = from.PreviousEmployment;
            }

            if (!string.IsNullOrEmpty(from.Banking))
            {
                to.Banking = from.Banking;
            }

            if (from.UserDefinedField1ID.HasValue)
            {
                to.UserDefinedField1ID = from.UserDefinedField1ID.Value;
            }

            // This description is checked only for null, so an empty string does overwrite it,
            // unlike the string fields around it.
            if (from.UserDefinedField1Description != null)
            {
                to.UserDefinedField1Description = from.UserDefinedField1Description;
            }

            if (from.UserDefinedField2ID.HasValue)
            {
                to.UserDefinedField2ID = from.UserDefinedField2ID.Value;
            }

            if (!string.IsNullOrEmpty(from.UserDefinedField3))
            {
                to.UserDefinedField3 = from.UserDefinedField3;
            }

            if (!string.IsNullOrEmpty(from.UserDefinedField4))
            {
                to.UserDefinedField4 = from.UserDefinedField4;
            }

            // Unlike the other fields, the archived flag is always copied, so a contract left at
            // false un-archives the person.
            to.IsPersonDeleted = from.IsArchived;

            return retVal;
        }

        /// <summary>
        /// Updates the user account of an already-saved person. Without a positive result ID or an
        /// existing account, it returns an empty list and does nothing. When validation fails, the
        /// broken rules are returned and nothing is saved. After a save, the stored username and
        /// alias are written back onto result.
        /// </summary>
        public IEnumerable<BrokenRule> UpsertUserInfo(Contracts.Data.Person request, Contracts.Data.Person result, bool isNew = false)
        {
            List<BrokenRule> retVal = new List<BrokenRule>();
            if (result == null || result.ID <= 0)
            {
                return retVal;
            }

            UserAccount acc = UserAccount.GetUserAccount(result.ID);
            if (acc == null)
            {
                return retVal;
            }

            if (!string.IsNullOrEmpty(request.Username))
            {
                acc.UserName = request.Username;
            }
            if (!string.IsNullOrEmpty(request.ActiveDirectoryAlias))
            {
                acc.ActiveDirectoryAlias = request.ActiveDirectoryAlias;
            }

            // Licence type is matched case-insensitively: "primary" sets 0 and "secondary" sets 1.
            // Any other value leaves the account's priority licence type unchanged.
            if (!string.IsNullOrEmpty(request.LicenseType))
            {
                if (request.LicenseType.ToLowerInvariant().Equals("primary"))
                {
                    acc.PriorityLicenceType = 0;
                }

                if (request.LicenseType.ToLowerInvariant().Equals("secondary"))
                {
                    acc.PriorityLicenceType = 1;
                }
            }

            // Template static roles are added only when isNew is set. Updates leave the account's
            // roles as they are.
            if (isNew)
            {
                ApplyStaticRoles(acc);
            }

            // Called before IsValid is read, so the validity check below takes these rules into
            // account.
            acc.DataPortalCheckDelayedRules();
            if (!acc.IsValid)
            {
                retVal.AddRange(acc.BrokenRulesCollection.OfType<Rule>().Select(BrokenRulesTranslator.ObjectToContract));
                return retVal;
            }

            // If Save does not return a UserAccount, result keeps its earlier username and alias,
            // and an empty list is returned.
            UserAccount savedAccount = acc.Save() as UserAccount;
            if (savedAccount == null)
            {
                return retVal;
            }
            result.Username = savedAccount.UserName;
            result.ActiveDirectoryAlias = savedAccount.ActiveDirectoryAlias;

            return retVal;
        }

        /// <summary>
        /// Adds every static role of the account template to the account. When there is no
        /// template, nothing is added.
        /// </summary>
        private static void ApplyStaticRoles(UserAccount acc)
        {
            AccountTemplate acTemplate = AccountTemplate.GetAccountTemplate();
            if (acTemplate == null)
            {
                return;
            }
            foreach (AccountTemplateStaticRole role in acTemplate.StaticRoles.OfType<AccountTemplateStaticRole>())
            {
                acc.StaticRoles.AddNewUserStaticRole(acc.ID, role);
            }
        }

        /// <summary>
        /// Flattens a lookup list into User summaries. Items that are not ROPerson are skipped by
        /// OfType.
        /// </summary>
        public User[] ToPersonList(PersonLookupList list)
        {
            return list.OfType<ROPerson>().Select(person => new User()
            {
                ID = person.ID,
                FullName = person.FullName,
                JobTitle = person.JobTitle,
                Department = person.DepartmentDescription,
                Email = person.PrimaryEmail,
                Number = person.Number,
                IsUser = person.IsUser,
                UserName=person.UserName,
                IsArchived=person.IsArchived
            }).ToArray();
        }

        /// <summary>
        /// XPO variant. A person without a department gets an empty department name. Unlike the
        /// lookup overload, it also fills LicenceType.
        /// </summary>
        public User[] ToPersonList(DevExpress.Xpo.XPCollection<OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Person> list)
        {
            return list.Select(person => new User()
            {
                ID = person.ID,
                FullName = person.FullName,
                JobTitle = person.JobTitle,
                Department = person.Department != null ? person.Department.Name : string.Empty,
                Email = person.PrimaryEMailAddress,
                Number = person.Number,
                IsUser = person.IsUser,
                UserName = person.UserName,
                LicenceType = person.LicenceType,
                IsArchived = person.IsArchived
            }).ToArray();
        }
    }
}
