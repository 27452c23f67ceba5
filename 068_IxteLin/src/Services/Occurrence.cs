using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Csla;
using IxteLin.Contracts;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Contracts.Service;
using IxteLin.Core;
using IxteLin.Core.EntityTranslators;
using IxteLin.Core.Utils;
using IxteLin.Core.Sessions;
using IxteLin.Core.EntityTranslators.ManagedLists;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Utils.FormLayout;
using IxteLin.Core.Utils.ManagedLists;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.OccurrenceAnalysis;
using OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Security.Common;
using IxteLin.Core.Resources;
using OblaVo.Filters.Conditions;
using OccurrenceBO = OblaVo.Bacchus.BusinessObjects.Occurrences.Occurrence;

namespace IxteLin.Services
{
    /// <summary>
    /// Implements the core Bacchus LorbeLia Occurrence web service operations.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode =
        AspNetCompatibilityRequirementsMode.Allowed)]
    [ErrorHandlerBehavior]
    [ServiceBehavior(Namespace = "http://services.example/IxteLin/v1.2/")]
    public class Occurrence : ServiceBase, IOccurrence
    {
        #region accept or close by ID
        /// <summary>
        /// Converts an Occurrence into an Incident.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="occurrenceID">The ID of the occurrence that will be accepted or closed.</param>
        /// <param name="type">The operation to perform</param>
        /// <param name="standardEventTemplateName">The name of the Incident Template that will be used when creating the Incident.</param>        
        /// <param name="username">User name used to sign the closure.</param>
        /// <param name="password">Password used to sign the closure.</param>
        /// <param name="accessToken">Access token used to sign the closure for single sign-on users.</param>
        /// <returns>The resulting <see cref="Occurrence"/> instance.  If an occurrence is rejected an empty object is returned.</returns>
        /// <exception cref="ServiceException"><paramref name="occurrenceID"/> could not be found.</exception>
        /// <exception cref="ServiceException"><paramref name="occurrenceID"/> has already been accepted.</exception>
        public Contracts.Data.Occurrence AcceptOccurrence(string token, int occurrenceID, OccurrenceAcceptanceType type,
                                                          string standardEventTemplateName, string username, string password, string accessToken)
        {
            using (new PerformanceCounterHelper("Occurrence.AcceptOccurrence", 3))
            {
                var parameters = new List<object> { token, occurrenceID, type };
                var names = new List<string> { "token", "occurrenceID", "type" };
                using (var session = new ServiceSession(token))
                {
                    bool signatureRequired = SignaturePointIsActive("Incident Closure");
                    var auth = AuthenticationToken.FromTextToken(token);
                    if (type == OccurrenceAcceptanceType.Close)
                    {
                        AddParameterValidation(parameters, names, auth, signatureRequired, standardEventTemplateName,
                                               username, password, accessToken);
                    }
                    ParameterValidation.ValidateParams(parameters, names);

                    var occurrence = OccurrenceBO.GetOccurrence(occurrenceID);
                    if (!OccurrenceExists(occurrence))
                    {
                        Global.Throw(string.Format("Occurrence {0} could not be found", occurrenceID),
                                     ServiceFaultCode.EntityNotFound);
                    }
                    return AcceptOrCloseOccurrence(session, new OccurrenceTranslator(), occurrence, type, auth, true,
                                                   standardEventTemplateName, signatureRequired, username, password, accessToken);
                }
            }
        }

        #endregion
        #region accept or close by number
        /// <summary>
        /// Converts an Occurrence into an Incident.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="occurrenceNumber">The Occurrence Number of the occurrence that will be accepted or closed.</param>
        /// <param name="type">The operation to perform</param>
        /// <param name="standardEventTemplateName">The name of the Incident Template that will be used when creating the Incident.</param>        
        /// <param name="username">User name used to sign the closure.</param>
        /// <param name="password">Password used to sign the closure.</param>
        /// <param name="accessToken">Access token used to sign the closure for single sign-on users.</param>
        /// <returns>The resulting <see cref="Occurrence"/> instance.  If an occurrence is rejected an empty object is returned.</returns>
        /// <exception cref="ServiceException"><paramref name="occurrenceNumber"/> could not be found.</exception>
        /// <exception cref="ServiceException"><paramref name="occurrenceNumber"/> has already been accepted.</exception>
        public Contracts.Data.Occurrence AcceptOccurrenceByNumber(string token, string occurrenceNumber, OccurrenceAcceptanceType type,
                                                          string standardEventTemplateName, string username, string password, string accessToken)
        {
            using (new PerformanceCounterHelper("Occurrence.AcceptOccurrence", 3))
            {
                var parameters = new List<object> { token, occurrenceNumber, type };
                var names = new List<string> { "token", "occurrenceNumber", "type" };
                using (var session = new ServiceSession(token))
                {
                    bool signatureRequired = SignaturePointIsActive("Incident Closure");
                    var auth = AuthenticationToken.FromTextToken(token);
                    if (type == OccurrenceAcceptanceType.Close)
                    {
                        AddParameterValidation(parameters, names, auth, signatureRequired, standardEventTemplateName,
                                               username, password, accessToken);
                    }
                    ParameterValidation.ValidateParams(parameters, names);

                    if (string.IsNullOrWhiteSpace(occurrenceNumber))
                    {
                        Global.Throw("occurrenceNumber parameter value is empty", ServiceFaultCode.InvalidParameters);
                    }

                    var query = new OccurrenceQuery();
                    query.Number = occurrenceNumber;
                    var translator = new OccurrenceTranslator();
                    // if security does not allow the operation, allow it to proceed for now so the filter can verify it
                    var occurrences = GetOccurrenceList(query, translator.Resolver);
                    if (occurrences == null || !occurrences.Any())
                    {
                        session.VerifyPermission(SecurableCommandID.ServicesOCListAll);
                        Global.Throw("Occurrence " + occurrenceNumber + " could not be found", ServiceFaultCode.EntityNotFound);
                    }
                    var occurrence = occurrences[0]; // there should only ever be one

                    return AcceptOrCloseOccurrence(session, translator, occurrence, type, auth, false,
                                                   standardEventTemplateName, signatureRequired, username, password, accessToken);
                }
            }
        }
        #endregion
        #region accept or close helpers
        private void AddParameterValidation(List<object> lstParams, List<string> lstNames, AuthenticationToken auth, bool signatureRequired,
            string standardEventTemplateName, string username, string password, string accessToken)
        {
            lstParams.Add(standardEventTemplateName);
            lstNames.Add("standardEventTemplateName");
            if (signatureRequired)
            {
                if (auth?.TokenType == AuthenticationTokenType.ExternalSSO)
                {
                    var ssoPass = new List<object>
                    {
                        accessToken
                    };
                    var ssoPassNames = new List<string>
                    {
                        "accessToken"
                    };
                    lstParams.AddRange(ssoPass);
                    lstNames.AddRange(ssoPassNames);
                }
                else
                {
                    var userPass = new List<object>
                    {
                        username,
                        password
                    };
                    var userPassNames = new List<string>
                    {
                        "username",
                        "password"
                    };
                    lstParams.AddRange(userPass);
                    lstNames.AddRange(userPassNames);
                }
            }
        }

        private int GetStandardEventTemplateID(string standardEventTemplateName)
        {
            if (string.IsNullOrEmpty(standardEventTemplateName))
            {
                Global.Throw("standardEventTemplateName parameter value is empty",
                             ServiceFaultCode.InvalidParameters);
            }

            var stepTemplates = GetStandardEventTemplateList(new StandardEventTemplateQuery{Title = standardEventTemplateName});
            if (stepTemplates == null || !stepTemplates.Any() || !stepTemplates.Where(x => string.Equals(x.Title, standardEventTemplateName)).Any())
            {
                Global.Throw("Standard Event Template '" + standardEventTemplateName + "' could not be found", ServiceFaultCode.EntityNotFound);
            }
            return stepTemplates.Where(x => string.Equals(x.Title, standardEventTemplateName)).First().ID;
        }

        private void VerifyOccurrencePermission(ServiceSession session, OccurrenceBO occurrence, OccurrenceAcceptanceType type)
        {
            if (type == OccurrenceAcceptanceType.Close)
            {
                // close
                session.VerifyPermission(SecurableCommandID.ServicesOCClose, occurrence.ExtendedSecurityInfo);
            }
            else if (type == OccurrenceAcceptanceType.Accept)
            {
                // accept
                session.VerifyPermission(SecurableCommandID.ServicesOCAccept, occurrence.ExtendedSecurityInfo);
            }
        }
        private OccurrenceIncident NewOccurrenceIncident(ServiceSession session, ref OccurrenceBO occurrence, OccurrenceAcceptanceType type, int standardEventTemplateID,
            AuthenticationToken auth, bool requireSignature = false, string username = "", string password = "", string accessToken = "")
        {
            OccurrenceIncident incident = null;
            if (type == OccurrenceAcceptanceType.Accept)
            {
                // Accept
                occurrence.IsRejected = false;
                occurrence.IsAccepted = true;

                incident = OccurrenceIncident.NewOccurrenceIncident(occurrence);
            }
            else if (type == OccurrenceAcceptanceType.Close)
            {
                // Close
                incident = OccurrenceIncident.NewOccurrenceIncident(standardEventTemplateID, occurrence);
                incident.CloseIncident();
                if (requireSignature)
                {
                    incident.Save();
                    if (auth?.TokenType == AuthenticationTokenType.ExternalSSO)
                    {
                        var loggedInUPN = session.GetLoggedInUpn(auth.UserName, auth.Database);
                        incident.SignatureData.AddSSOAuthentication(loggedInUPN, accessToken);
                    }
                    else
                    {
                        incident.SignatureData.AddAuthentication(username, password);
                    }
                }
            }
            return incident;
        }

        private bool SignaturePointIsActive(string name)
        {
            var points = SignaturePointsList.GetSignaturePointsList(new SimpleCondition("SignaturePoint.Name", Operator.Equals, name));
            return (points.Count == 1 && points[0].IsActive);
        }


        private Contracts.Data.Occurrence AcceptOrCloseOccurrence(ServiceSession session, OccurrenceTranslator occurrenceTranslator, OccurrenceBO occurrence, OccurrenceAcceptanceType type, AuthenticationToken auth,
            bool isOccurrenceByID = true, string standardEventTemplateName = "", bool requireSignature = false, string username = "", string password = "", string accessToken = "")
        {
            int standardEventTemplateID = 0;
            if (type == OccurrenceAcceptanceType.Close) // resolve standard step
            {
                standardEventTemplateID = GetStandardEventTemplateID(standardEventTemplateName);
            }

            VerifyOccurrencePermission(session, occurrence, type);

            // check if occurrence was already accepted
            if (occurrence.IncidentID != -1)
            {
                Global.Throw(string.Format("Occurrence '{0}' has already been associated with another Incident", isOccurrenceByID ? occurrence.ID.ToString() : occurrence.Number),
                    ServiceFaultCode.BusinessRuleException);
            }

            // Prepare for conversion
            var result = occurrenceTranslator.ObjectToContract(occurrence);
            var newIncident = NewOccurrenceIncident(session, ref occurrence, type, standardEventTemplateID, auth, requireSignature, username, password, accessToken);
            var brokenRules = new List<BrokenRule>();

            if (newIncident != null)
            {
                // Save and convert
                try
                {
                    var editedIncident = newIncident.Save();
                    if (editedIncident != null)
                    {
                        occurrence = OccurrenceBO.GetOccurrence(result.ID);
                        result = occurrenceTranslator.ObjectToContract(occurrence);

                        if (editedIncident.BrokenRulesCollection != null &&
                            editedIncident.BrokenRulesCollection.Count() > 0)
                        {
                            foreach (Csla.Validation.BrokenRule rule in editedIncident.BrokenRulesCollection)
                            {
                                brokenRules.Add(
                                    new BrokenRule {Description = rule.Description, Severity = BrokenRuleSeverity.Error});
                            }
                        }
                    }
                    else
                    {
                        // Occurrence was rejected; return empty Occurrence.
                        return new Contracts.Data.Occurrence();
                    }
                }
                catch (Exception ex)
                {
                    // Hate to do this, but we do not want to throw exeptions on bind.
                    // Just load the entity into the UI with broken rules.
                    brokenRules.Add(new BrokenRule { Description = ex.Message, Severity = BrokenRuleSeverity.Error });
                }
                if (brokenRules.Count > 0)
                {
                    result.BrokenRules = brokenRules.ToArray();
                }
            }
            return result;
        }
        #endregion
        #region CreateNewOccurrence
        /// <summary>
        /// Creates a new Occurrence by specifying a subject and description.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="newOcc">The <see cref="Occurrence"/> entity to be created</param>
        /// <returns>The newly created Occurrence.</returns>
        public Contracts.Data.Occurrence CreateNewOccurrence(string token, Contracts.Data.Occurrence newOcc)
        {
            using (new PerformanceCounterHelper("Occurrence.RaiseNewOccurrence", 10))
            {
                const string tokenParamName = "token";
                const string occurrenceParamName = "newOcc";

                // Parameter strings are not localised, so use text name here rather than placeholder
                var parameters = new List<object> { token, newOcc };
                var names = new List<string> { tokenParamName, occurrenceParamName };
                ParameterValidation.ValidateParams(parameters, names);

                using (var session = new ServiceSession(token))
                {
                    OccurrenceBO occurrence = null;
                    var result = new Contracts.Data.Occurrence();
                    var brokenRules = new List<BrokenRule>();

                    var resolver = new ReferenceListItemResolver();

                    OccurrenceBO toSave = OccurrenceBO.NewOccurrence(resolver.GetID(ManagedListType.OccurrenceReportType, newOcc.ReportTypeName));
                    session.VerifyPermission(SecurableCommandID.ServicesOCCreate, toSave.ExtendedSecurityInfo);
                    var translator = new OccurrenceTranslator(resolver);
                    var contractBrokenRules = translator.UpdateObjectFromContract(ref toSave, newOcc);
                    if (contractBrokenRules.Any())
                    {
                        brokenRules.AddRange(contractBrokenRules);
                    }
                    else
                    {
                        try
                        {
                            occurrence = toSave.Save();

                            result = occurrence != null ? translator.ObjectToContract(occurrence) : new Contracts.Data.Occurrence();
                        }
                        catch (Exception ex)
                        {
                            // Hate to do this, but we do not want to throw exeptions on bind.
                            // Just load the entity into the UI with broken rules.
                            brokenRules.Add(new BrokenRule { Description = ex.Message, Severity = BrokenRuleSeverity.Error });
                        }
                    }
                    if (brokenRules.Count > 0)
                    {
                        newOcc.BrokenRules = brokenRules.ToArray();
                        return newOcc;
                    }
                    return result;
                }
            }
        }
        #endregion
        #region GetDataFieldsForReportType
        /// <summary>
        /// Returns a <see cref="DataField"/> array containing all data fields for a report form associated with a report type.
        /// </summary>
        /// <param name="reportTypeName">Report Type Name</param>
        /// <param name="databaseName">The name of the Lorbelia database being accessed.</param>
        /// <returns>Report Form Data Fields array</returns>
        /// <exception cref="ServiceException">Report Type could not be resolved from name.</exception>
        public DataField[] GetDataFieldsForReportType(string reportTypeName, string databaseName)
        {
            using (new PerformanceCounterHelper("Occurrence.GetDataFieldsForReportType", 3))
            {
                ParameterValidation.ValidateParams(new List<object> { reportTypeName, databaseName },
                                                   new List<string> { "reportTypeName", "databaseName" });
                using (new AnonymousServiceSession(databaseName))
                {
                    var uiElements = UIElementList.GetUIElementList();

                    //Get the ReportForm ID from the Report Type name
                    var reportForms = ReportTypeLookupList.GetReportTypeLookupList(new SimpleCondition("ReportType.Name", Operator.Equals, reportTypeName));
                    if (reportForms.Count != 1)
                    {
                        Global.Throw(ErrorStrings.ReportTypeNameCannotBeResolvedError, ServiceFaultCode.EntityNotFound);
                    }

                    if (reportForms[0].ReportFormID < 1)
                    {
                        Global.Throw(ErrorStrings.ReportTypeHasNoAssociatedForm, ServiceFaultCode.BusinessRuleException);
                    }
                    var reportForm = ReportForm.GetReportForm(reportForms[0].ReportFormID);
                    return ReportFormDataTranslator.GetFormDataFields(reportForm, uiElements);
                }
            }
        }
        #endregion
        #region GetDataFields
        /// <summary>
        /// Returns a. <see cref="DataField"/> array containing all UI elements used in report forms.
        /// </summary>
        /// <param name="databaseName">The name of the Lorbelia database being accessed.</param>
        /// <param name="showArchived">Boolean: Show Archived Data Fields.</param>
        /// <returns>Data Fields array.</returns>
        /// <exception cref="ServiceException">Report Type could not be resolved from name.</exception>
        public DataField[] GetDataFields(string databaseName, string showArchived)
        {
            using (new PerformanceCounterHelper("Occurrence.GetDataFields", 3))
            {
                ParameterValidation.ValidateParams(new List<object> { databaseName, showArchived },
                                                    new List<string> { "databaseName", "showArchived" });
                using (new AnonymousServiceSession(databaseName))
                {
                    bool archived;
                    bool.TryParse(showArchived, out archived);
                    var uiElements = UIElementList.GetUIElementList();

                    return uiElements.Where(element => archived || !element.Archived)
                                     .Select(element => DataFieldTranslator.UIElementObjectToContract(element, uiElements))
                                     .ToArray();
                }
            }
        }

        #endregion
        #region ReferenceLists
        /// <summary>
        /// Gets a managed list by name.
        /// </summary>
        /// <remarks>
        ///     This method is deprecated because it does not require authentication.
        ///     Use the form that requires authentication instead.
        /// </remarks>
        public ManagedList GetReferenceList(string referenceListName, string databaseName)
        {
            using (new PerformanceCounterHelper("Occurrence.GetReferenceList", 3))
            {
                ParameterValidation.ValidateParams(new List<object> { referenceListName, databaseName }, new List<string> { "referenceListName", "databaseName" });
                if (DisableUnsecureMethods)
                {
                    Global.Throw("Unsecure method deprecated", ServiceFaultCode.BusinessRuleException);
                }

                using (new AnonymousServiceSession(databaseName))
                {
                    return GetReferenceListInternal(referenceListName);
                }
            }
        }

        /// <summary>
        /// Gets a managed list by name.
        /// </summary>
        public ManagedList GetReferenceListSecure(string token, string referenceListName, string databaseName)
        {
            using (new PerformanceCounterHelper("Occurrence.GetReferenceList", 3))
            {
                ParameterValidation.ValidateParams(new List<object> {token, referenceListName, databaseName }, new List<string> {"token", "referenceListName", "databaseName" });
                using (new ServiceSession(token))
                {
                }

                using (new AnonymousServiceSession(databaseName))
                {
                    return GetReferenceListInternal(referenceListName);
                }
            }
        }

        #region RetrieveManagedList
        private bool DisableUnsecureMethods
        {
            get
            {
                if (ConfigurationManager.AppSettings["DisabledUnsecureMethods"] == null)
                {
                    return false;
                }
                bool disabled;
                return bool.TryParse(ConfigurationManager.AppSettings["DisabledUnsecureMethods"], out disabled) && disabled;
            }
        }

        /// <summary>
        /// Workhorse for GetReferenceList
        /// </summary>
        private static ManagedList GetReferenceListInternal(string referenceListName)
        {
            if (Enum.GetNames(typeof(ManagedListType)).Contains(referenceListName))
            {
                // must be a built-in static list
                var list = Core.RetrieveManagedList((ManagedListType)Enum.Parse(typeof(ManagedListType), referenceListName));

                if (list == null)
                {
                    Global.Throw(string.Format("Reference List of type '{0}' not found", referenceListName), ServiceFaultCode.ReferenceListNotFound);
                }
                if (list != null)
                {
                    list.ReferenceListName = referenceListName;
                }
                return list;
            }
            var resolver = new ReferenceListItemResolver();
            var listInfo = FetchFactory.FetchManagedListInfo(ManagedListType.ReferenceList, referenceListName, resolver);

            var rv = ManagedListTranslatorFactory.GetManagedListTranslator(ManagedListType.ReferenceList, listInfo.Item2, listInfo.Item3).ContractFromBusinessObject(listInfo.Item1);
            rv.ReferenceListName = referenceListName;
            rv.IsHierarchy = listInfo.Item3;
            return rv;
        }

        #endregion
        #endregion

        #region GetReportTypes
        /// <summary>
        /// Gets a flat <see cref="ManagedList"/> of all the available report types.
        /// </summary>
        /// <returns>A flat <see cref="ManagedList"/> of all the available report types.</returns>
        public ManagedList ListAvailableReportTypes(string databaseName)
        {
            using (new PerformanceCounterHelper("Occurrence.ListAvailableReportTypes", 1))
            {
                ParameterValidation.ValidateParams(new List<object> { databaseName },
                                                   new List<string> { "databaseName" });
                using (new AnonymousServiceSession(databaseName))
                {
                    var realLightReportTypeslist = ReportTypeLookupList.GetReportTypeLookupList();
                    return GetReportTypesManagedList(realLightReportTypeslist);
                }
            }
        }

        /// <summary>
        /// Gets a a flat <see cref="ReportTypeManagedListItem"/> array of all the report types the current user has access to.
        /// </summary>
        /// <returns>A flat <see cref="ReportTypeManagedListItem"/> array of all the report types the current user has access to.</returns>
        public Contracts.Data.ReportTypeManagedListItem[] GetReportTypesForJobRole(string token)
        {
            using (new PerformanceCounterHelper("Occurrence.GetReportTypesForJobRole", 1))
            {
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });
                using (var session = new ServiceSession(token))
                {
                    session.VerifyPermission(SecurableCommandID.ServicesOCListByJobRole);
                    return ReportTypeTranslator.ObjectListToContractList(ReportTypesList.GetReportTypesList(GetReportTypeJobRoleCondition()).Where((r) => r.ReportFormID > 0 && r.ReportFormIsActive && !r.ReportFormIsArchived));
                }
            }
        }

        #region GetReportTypesForJobRole

        private Condition GetReportTypeJobRoleCondition()
        {
            return new Conjunction(
                new Disjunction(
                    new SimpleCondition("ReportType.ReportTypeJobRole.JobRoleID.PersonJobRole.PersonID", Operator.Equals, IdentityUtils.GetCurrentUserID()),
                    new SimpleCondition("ReportType.ReportTypeJobRole.JobRoleID", Operator.IsNull)
                ),
                new SimpleCondition("ReportType.IsVisible", Operator.IsTrue)
            );
        }

        /// <summary>
        /// Used for the client's combo populating methods.
        /// </summary>
        private ManagedList GetReportTypesManagedList(ReportTypeLookupList list)
        {
            var resultList = new List<ManagedListItem>();

            foreach (var item in list)
            {
                var listItem = new ManagedListItem
                {
                    ID = item.ID,
                    ParentID = -1,
                    Name = item.Name,
                    FullPath = item.FullName
                };

                resultList.Add(listItem);
            }
            //add managed list info
            var managedRetList = new ManagedList
            {
                ListType = ManagedListType.OccurrenceReportType,
                Items = resultList.ToArray()
            };

            return managedRetList;
        }

        #endregion
        #endregion
        #region Bind

        /// <summary>
        /// Returns the Occurrence that matches the unique identifier occurrenceID.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="occurrenceID">The unique identifier of the occurrence to retrieve.</param>
        /// <returns>The occurrence requested by occurrenceID, if it exists.</returns>
        /// <exception cref="ServiceException">An occurrence with a unique identifier equal to occurrenceID could not be found.</exception>
        public Contracts.Data.Occurrence GetOccurrence(string token, int occurrenceID)
        {
            using (new PerformanceCounterHelper("Occurrence.GetOccurrence", 8))
            {
                ParameterValidation.ValidateParams(new List<object> { token, occurrenceID },
                                          new List<string> { "token", "occurrenceID" });

                using (var session = new ServiceSession(token))
                {
                    var toReturn = OccurrenceBO.GetOccurrence(occurrenceID);
                    if (!OccurrenceExists(toReturn))
                    {
                        Global.Throw(string.Format("Occurrence '{0}' could not be found", occurrenceID),
                                     ServiceFaultCode.EntityNotFound);
                    }

                    session.VerifyPermission(SecurableCommandID.ServicesOCListAll, toReturn.ExtendedSecurityInfo);

                    var translator = new OccurrenceTranslator();
                    return translator.ObjectToContract(toReturn);
                }
            }
        }
        #endregion

        #region Search
        /// <summary>
        /// Returns a <see cref="Contracts.Data.Occurrence"/> array.  Populated with the <see cref="Contracts.Data.Occurrence"/> instances that represent all the occurrences matching the the search criteria specified in the <paramref name="query"/> instance.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="query">A <see cref="OccurrenceQuery"/> Instance that defines the search criteria to apply when searching for occurrences.</param>
        /// <returns>A <see cref="Contracts.Data.Occurrence"/> array populated with Occurrence instances matching the the search criteria specified in <paramref name="query"/>.</returns>
        /// <exception cref="ServiceException">Failure while applying search criteria.</exception>
        public Contracts.Data.Occurrence[] GetOccurrences(string token, OccurrenceQuery query)
        {
            ParameterValidation.ValidateParams(new List<object> { token, query },
                                               new List<string> { "token", "query" });

            int qty = 7;
            if (query.IsMandatory.HasValue)
            {
                qty++;
            }
            if (query.Keywords != null)
            {
                qty++;
            }
            if (query.Number != null)
            {
                qty++;
            }
            if (query.RecordedByPersonName != null)
            {
                qty++;
            }
            if (query.ReportedOnOrAfter.HasValue)
            {
                qty++;
            }
            if (query.ReportedOnOrBefore.HasValue)
            {
                qty++;
            }
            if (query.ReportTypeName != null)
            {
                qty++;
            }
            if (query.Status.HasValue)
            {
                qty++;
            }

            using (new PerformanceCounterHelper("Occurrence.GetOccurrences", qty))
            {
                using (var session = new ServiceSession(token))
                {
                    var translator = new OccurrenceTranslator();
                    // if security does not allow the operation, allow it to proceed for now so the filter can verify it
                    var list = GetOccurrenceList(query, translator.Resolver);

                    var contracts = new List<Contracts.Data.Occurrence>();
                    foreach (var o in list)
                    {
                        contracts.Add(translator.ObjectToContract(o));
                    }

                    return contracts.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="int"/> array.  Populated with the occurrence IDs that represent all the occurrences matching the the search criteria specified in the <paramref name="query"/> instance.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="query">A <see cref="OccurrenceQuery"/> Instance that defines the search criteria to apply when searching for occurrences.</param>
        /// <returns>A <see cref="int"/> array populated with Occurrence ids matching the the search criteria specified in <paramref name="query"/>.</returns>
        /// <exception cref="ServiceException">Failure while applying search criteria.</exception>
        public int[] GetOccurrenceIDs(string token, OccurrenceQuery query)
        {
            ParameterValidation.ValidateParams(new List<object> { token, query },
                                               new List<string> { "token", "query" });

            int qty = 6;
            if (query.IsMandatory.HasValue)
            {
                qty++;
            }
            if (query.Keywords != null)
            {
                qty++;
            }
            if (query.Number != null)
            {
                qty++;
            }
            if (query.RecordedByPersonName != null)
            {
                qty++;
            }
            if (query.ReportedOnOrAfter.HasValue)
            {
                qty++;
            }
            if (query.ReportedOnOrBefore.HasValue)
            {
                qty++;
            }
            if (query.ReportTypeName != null)
            {
                qty++;
            }
            if (query.Status.HasValue)
            {
                qty++;
            }

            using (new PerformanceCounterHelper("Occurrence.GetOccurrenceIDs", qty))
            {
                using (var session = new ServiceSession(token))
                {
                    var translator = new OccurrenceTranslator();
                    // if security does not allow the operation, allow it to proceed for now so the filter can verify it
                    var list = GetOccurrenceList(query, translator.Resolver);

                    var contracts = new List<int>();
                    foreach (var o in list)
                    {
                        contracts.Add(o.ID);
                    }

                    return contracts.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns a list of Occurrence instances that match the specified conditions.
        /// </summary>
        private static OccurrencesList GetOccurrenceList(OccurrenceQuery query, ReferenceListItemResolver resolver)
        {
            using (new PerformanceCounterHelper("Occurrence.GetOccurrenceList", 5))
            {
                var conds = OccurrenceQueryTranslator.ContractToObject(query, resolver);
                try
                {
                    return OccurrencesList.GetOccurrencesList(conds);
                }
                catch (DataPortalException)
                {
                    Global.Throw("An invalid operation was performed", ServiceFaultCode.BusinessRuleException);
                    return null;
                }
            }
        }

        private static StandardEventTemplatesList GetStandardEventTemplateList(StandardEventTemplateQuery query)
        {
            using (new PerformanceCounterHelper("Occurrence.GetStandardEventTemplateList", 5))
            {
                var conds = StandardEventTemplateQueryTranslator.ContractToObject(query);
                try
                {
                    return StandardEventTemplatesList.GetStandardEventTemplatesList(conds);
                }
                catch (DataPortalException)
                {
                    Global.Throw("An invalid operation was performed", ServiceFaultCode.BusinessRuleException);
                    return null;
                }
            }
        }
        #endregion

        #region GotoUrl
        /// <summary>
        /// Generates a URL (Uniform Resource Locator) that takes the client to the Control that displays the occurrenceID.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="occurrenceID">The identifier of the occurrence to 'goto'.</param>
        /// <exception cref="ServiceException">An occurrence with a unique identifier equal to occurrenceID could not be found.</exception>
        public string GetOccurrenceGotoUrl(string token, int occurrenceID)
        {
            using (new PerformanceCounterHelper("Occurrence.GetOccurrenceGotoUrl", 8))
            {
                ParameterValidation.ValidateParams(new List<object> { token, occurrenceID },
                                          new List<string> { "token", "occurrenceID" });

                using (var session = new ServiceSession(token))
                {
                    var toShow = OccurrenceBO.GetOccurrence(occurrenceID);
                    if (!OccurrenceExists(toShow))
                    {
                        Global.Throw(string.Format("Occurrence '{0}' could not be found", occurrenceID),
                                     ServiceFaultCode.EntityNotFound);
                    }

                    session.VerifyPermission(SecurableCommandID.ServicesOCListAll, toShow.ExtendedSecurityInfo);

                    return GotoLinkGenerator.GenerateGotoLink(GetGotoCondition(toShow), GetGotoListType());
                }
            }
        }

        private bool OccurrenceExists(OccurrenceBO occurrence)
        {
            return occurrence != null && !occurrence.IsNew;
        }
        private Condition GetGotoCondition(OccurrenceBO occurrence)
        {
            return new SimpleCondition("Occurrence.ID", Operator.Equals, occurrence.ID);
        }

        private Type GetGotoListType()
        {
            return typeof(OccurrencesList);
        }

        #endregion

        #region RejectOccurrence
        /// <summary>
        /// Changes a LorbeLia Occurrence's status to "Rejected".
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="occurrenceID">The identifier of the occurrence to 'reject'.</param>
        /// <param name="note">Optional note added to the occurrence.</param>
        /// <exception cref="ServiceException">An occurrence with a unique identifier equal to occurrenceID could not be found.</exception>
        /// <exception cref="ServiceException">The occurrence failed to save interally.</exception>
        public void RejectOccurrence(string token, int occurrenceID, string note)
        {
            using (new PerformanceCounterHelper("Occurrence.RejectOccurrence", 1))
            {
                ParameterValidation.ValidateParams(new List<object> { token, occurrenceID },
                                          new List<string> { "token", "occurrenceID" });

                using (var session = new ServiceSession(token))
                {
                    var toUpdate = OccurrenceBO.GetOccurrence(occurrenceID);
                    if (!OccurrenceExists(toUpdate))
                    {
                        Global.Throw(string.Format(WebServicesResource.SOccurrenceNotFound, occurrenceID),
                                     ServiceFaultCode.EntityNotFound);
                    }

                    session.VerifyPermission(SecurableCommandID.ServicesOCModify, toUpdate.ExtendedSecurityInfo);

                    if (!toUpdate.IsRejected && toUpdate.IncidentID != -1)
                    {
                        Global.Throw(string.Format(WebServicesResource.SOccurrenceAlreadyAccepted, occurrenceID),
                             ServiceFaultCode.BusinessRuleException);
                    }

                    if (toUpdate.IsRejected)
                    {
                        Global.Throw(string.Format(WebServicesResource.SOccurrenceAlreadyRejected, occurrenceID),
                             ServiceFaultCode.BusinessRuleException);
                    }

                    try
                    {
                        toUpdate.IsRejected = true;
                        if (!string.IsNullOrEmpty(note))
                        {
                            toUpdate.Notes.AddNewNote(note);
                        }
                        toUpdate.Save();
                    }
                    catch (Exception ex)
                    {
                        Global.Throw(ex.Message, ServiceFaultCode.BusinessRuleException, ex.InnerException);
                    }
                }
            }
        }
        #endregion

        #region GetChangedFormList
        /// <summary>
        /// Returns a <see cref="Contracts.Contracts.Data.OccurrenceReportFormData"/> array populated with <see cref="Contracts.Contracts.Data.OccurrenceReportFormData"/> instances that represent all the
        /// report form data matching the the search criteria specified in the <paramref name="formIDs"/>.<see cref="int"/> array.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="formIDs">A <see cref="int"/> array.Populated with <see cref="int"/> instances that represent report form data.</param>
        /// <returns>A <see cref="Contracts.Contracts.Data.OccurrenceReportFormData"/> array populated with <see cref="Contracts.Contracts.Data.OccurrenceReportFormData"/> instances that represent all the
        /// report form data matching the the search criteria specified in the <paramref name="formIDs"/>.<see cref="int"/> array.</returns>
        public Contracts.Contracts.Data.OccurrenceReportFormData[] GetFormDataByFormIDs(string token, int[] formIDs)
        {
            using (new PerformanceCounterHelper("Occurrence.GetFormDataList", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token, formIDs },
                  new List<string> { "token", "formIDs" });
                using (var session = new ServiceSession(token))
                {
                    session.VerifyPermission(SecurableCommandID.ServicesOCListByJobRole);
                    var uiElements = UIElementList.GetUIElementList();
                    return formIDs.Select(id => ReportFormDataTranslator.ObjectToContract(ReportForm.GetReportForm(id), uiElements)).ToArray();
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="Contracts.Contracts.Data.ReportFormChange"/> array [populated with <see cref="Contracts.Contracts.Data.ReportFormChange"/> instances that represent all the
        /// report form data matching the the search criteria specified in the <paramref name="reportFormVersions"/>.<see cref="Contracts.Contracts.Data.RecordVersion"/> array and the <paramref name="lastSynced"/>.<see cref="DateTime"/>].
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="reportFormVersions">A <see cref="Contracts.Contracts.Data.RecordVersion"/> array populated with <see cref="Contracts.Contracts.Data.RecordVersion"/> instances representing the local version of report forms.</param>
        /// <param name="lastSynced">Date to compare form versioning against.</param>
        /// <returns>A <see cref="Contracts.Contracts.Data.ReportFormChange"/> array populated with <see cref="Contracts.Contracts.Data.ReportFormChange"/> instances that represent all the
        /// report form data matching the the search criteria specified in the <paramref name="reportFormVersions"/>.<see cref="Contracts.Contracts.Data.RecordVersion"/> array.</returns>
        public Contracts.Contracts.Data.ReportFormChange[] GetChangedForms(string token, Contracts.Contracts.Data.RecordVersion[] reportFormVersions, DateTime lastSynced)
        {
            using (new PerformanceCounterHelper("Occurrence.GetFormDataList", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token, reportFormVersions },
                  new List<string> { "token", "reportFormVersions" });
                using (var session = new ServiceSession(token))
                {
                    session.VerifyPermission(SecurableCommandID.ServicesOCListByJobRole);
                    var uiElements = UIElementList.GetUIElementList();
                    var changedFormsContracts = new List<Contracts.Contracts.Data.ReportFormChange>();
                    foreach (var formVersionInfo in reportFormVersions)
                    {
                        var report = ReportForm.GetReportForm(formVersionInfo.ID);
                        report.PopulateUIElementListFromDelimitedString(uiElements);
                        if (FormChangeFinder.HasFormChanged(report, formVersionInfo.Version, lastSynced))
                        {
                            changedFormsContracts.Add(new Contracts.Contracts.Data.ReportFormChange
                            {
                                ID = report.ID,
                                IsDeleted = FormChangeFinder.HasFormBeenDeleted(report)
                            });
                        }
                    }
                    return changedFormsContracts.ToArray();
                }
            }
        }

        #endregion

        #region Operational Data Set
        /// <summary>
        /// Returns a <see cref="Contracts.Contracts.Data.OccurrenceOperationalDataSet"/> array of all data sets.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        public Contracts.Contracts.Data.OccurrenceOperationalDataSet[] GetOperationalDataSets(string token)
        {
            using (new PerformanceCounterHelper("Occurrence.GetOperationalDataSets", 2))
            {
                ParameterValidation.ValidateParams(new List<object> {token},
                    new List<string> {"token"});
                using (var session = new ServiceSession(token))
                {
                    session.VerifyPermission(SecurableCommandID.UPDATE_COT_TIME);
                    return OccurrenceOperationalDataSetList.GetOccurrenceOperationalDataSetList().GetContracts();
                }
            }
        }

        /// <summary>
        /// Insert or update a <see cref="Contracts.Contracts.Data.OccurrenceOperationalDataSet"/>.
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="operationalDataSet">The data set to insert or update.</param>
        /// <returns>Created or updated record.</returns>
        /// <exception cref="ServiceException">Failure while applying search criteria.</exception>
        public Contracts.Contracts.Data.OccurrenceOperationalDataSet UpsertOperationalDataSet(string token,
            Contracts.Contracts.Data.OccurrenceOperationalDataSet operationalDataSet)
        {
            using (new PerformanceCounterHelper("Occurrence.UpsertOperationalDataSet", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token, operationalDataSet },
                    new List<string> { "token", "operationalDataSet" });
                using (var session = new ServiceSession(token))
                {
                    session.VerifyPermission(SecurableCommandID.UPDATE_COT_TIME);
                    return operationalDataSet.Upsert();
                }
            }
        }
        #endregion

        #region AddNoteToOccurrence
        /// <summary>
        /// Adds a note to an occurrence
        /// </summary>
        /// <param name="token">Authentication token of a user.</param>
        /// <param name="occurrenceID">Occurrence ID</param>
        /// <param name="note">note text</param>        
        /// <exception cref="ServiceException">An occurrence with a unique identifier equal to occurrenceID could not be found.</exception>
        public Contracts.Data.Occurrence AddNote(string token, int occurrenceID, string note)
        {
            using (new PerformanceCounterHelper("Occurrence.AddNote", 10))
            {
                ParameterValidation.ValidateParams(new List<object> { token, occurrenceID, note },
                                                    new List<string> { "token", "occurrenceID", "note" });

                using (var session = new ServiceSession(token))
                {
                    var toUpdate = OccurrenceBO.GetOccurrence(occurrenceID);
                    if (!OccurrenceExists(toUpdate))
                    {
                        Global.Throw(string.Format("Occurrence '{0}' could not be found", occurrenceID),
                                        ServiceFaultCode.EntityNotFound);
                    }

                    session.VerifyPermission(SecurableCommandID.ServicesOCListAll, toUpdate.ExtendedSecurityInfo);
                    session.VerifyPermission(SecurableCommandID.ServicesOCModify, toUpdate.ExtendedSecurityInfo);

                    var result = new Contracts.Data.Occurrence();
                    OccurrenceBO toSave = null;
                    var brokenRules = new List<BrokenRule>();

                    try
                    {
                        toUpdate.BeginEdit();
                        toUpdate.Notes.AddNewNote(note);
                        toUpdate.ApplyEdit();
                        toSave = toUpdate.Save();
                    }
                    catch (Exception ex)
                    {
                        //Hate to do this, but we do not want to throw exeptions on bind.
                        //Just load the entity into the UI with broken rules.
                        brokenRules.Add(new BrokenRule { Description = ex.Message, Severity = BrokenRuleSeverity.Error });
                    }

                    var translator = new OccurrenceTranslator();
                    result = toSave != null ? translator.ObjectToContract(toSave) : new Contracts.Data.Occurrence();
                    if (brokenRules.Any())
                    {
                        result.BrokenRules = brokenRules.ToArray();
                    }
                    return result;
                }
            }
        }
        #endregion
    }
}
