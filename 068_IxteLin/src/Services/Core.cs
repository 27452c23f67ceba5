/*
 * Exposes a service endpoint for login discovery, authentication, managed lists, email and people
 * records, mostly by delegating to business objects and translators. Most public operations follow
 * the same path: they open a PerformanceCounterHelper scope, check their arguments with
 * ParameterValidation, and then open a ServiceSession from the caller's token. Inside that session
 * block the code reads the caller's identity from Thread.CurrentPrincipal, so identity-dependent
 * work is done before the session is disposed. The authentication operations instead check
 * credentials through Authentication and return an encrypted AuthenticationToken string. Later
 * calls pass that string back as the token.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Messaging.Dispatch;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

using IxteLin.Core.EntityTranslators;
using IxteLin.Core.EntityTranslators.ManagedLists;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Sessions;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;
using IxteLin.Core.XpoUtils;
using IxteLin.Contracts.Contracts.Data;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Contracts.Service;

using IMessage = OblaVo.Bacchus.Messaging.ServerInterface.Message;
using PersonBO = OblaVo.Bacchus.BusinessObjects.People.Person;
using PersonEntity = OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.Person;
using Person = IxteLin.Contracts.Data.Person;

namespace IxteLin.Services
{
    /// <summary>
    /// This service acts as the entry point into all IxteLin.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ErrorHandlerBehavior]
    [ServiceBehavior(Namespace = "http://services.example/IxteLin/v1.2/")]
    public class Core : ServiceBase, ICore
    {
        /// <summary>
        /// Value assigned to message.Format in SendEmail when the body is sent as HTML; otherFormat
        /// below is used for every other case.
        /// </summary>
        const int htmlFormat = 2;
        const int otherFormat = 1;
        
        /// <summary>
        /// Returns a list of the available connections on the connections list.
        /// </summary>
        /// <returns></returns>
        public string[] AvailableConnections()
        {
            // The scope object is disposed when the block ends, including on early return or
            // exception, so the counter scope always closes.
            using (new PerformanceCounterHelper("Core.AvailableConnections", 1))
            {
                var connectionInfos = LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections;
                var connectionInfoKeys = new List<string>();
                
                // The keys collection is non-generic, so each key is read as a string in this
                // loop.
                foreach (string key in connectionInfos.Keys)
                {
                    connectionInfoKeys.Add(key);
                }

                // Sorted with the default string comparer, so clients get a stable alphabetical
                // order rather than the collection's own order.
                connectionInfoKeys.Sort();

                return connectionInfoKeys.ToArray();
            }
        }

        public ServerInfo GetServerInfo()
        {
            using (new PerformanceCounterHelper("Core.GetAvailableDatabaseInfo", 1))
            {
                ServerInfo serverInfo = new ServerInfo();
                List<DatabaseInfo> databaseList = new List<DatabaseInfo>();
                List<ExternalIdentityProviderInfo> externalIdProviders = new List<ExternalIdentityProviderInfo>();

                ConnectionInfoCollection mAvailableConnections = LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections;
                // Each connection entry becomes a DatabaseInfo carrying its ConnectionID as the
                // name, with its authentication mode mapped to the contract enum by
                // AuthenticationTypeTranslator.
                mAvailableConnections.Keys.Cast<string>().ToList().ForEach(key => databaseList.Add(new DatabaseInfo() { Name = mAvailableConnections[key].ConnectionID, AuthenticationType = AuthenticationTypeTranslator.ObjectToContract(mAvailableConnections[key].AuthenticationMode) }));
                
                var licencDetails = ApplicationServerClientProxy.DefaultInstance().GetCurrentLicenceDetails();
                // Takes a G or g followed by 4 or 5 digits that sits right after "- " and right
                // before whitespace and "#". For a licensee of "Sample Org - G12345 #7" this
                // yields "G12345"; with no match, Value is the empty string.
                serverInfo.LicenceGNumber = System.Text.RegularExpressions.Regex.Match(licencDetails.Licencee, @"(?<=-\s)[Gg]\d{4,5}(?=\s#)").Value;
                // Takes everything before the " - G1234" style marker, so the same "Sample Org -
                // G12345 #7" gives "Sample Org"; an unmatched licensee gives an empty name.
                serverInfo.LicenceeName = System.Text.RegularExpressions.Regex.Match(licencDetails.Licencee, "^.+(?=\\s-\\s[Gg]\\d{4,5})").Value;
                serverInfo.WebServicesVersion = GetLorbeLiaWebServiceVersion();
                // Sorted here rather than at insertion, because the list is built in the
                // collection's key order.
                serverInfo.AvailableDatabases = databaseList.OrderBy(d => d.Name).ToArray();
                serverInfo.EnabledFeatures = LicenceFeatureTranslator.ObjectsToContract(licencDetails.EnabledFeatures);
                // Fills the list only when SSO is enabled, so ExternalIdentityProviders may be an
                // empty array.
                AssignIdentityProviders(externalIdProviders);
                serverInfo.ExternalIdentityProviders = externalIdProviders.ToArray();
                return serverInfo;
            }
        }

        public string Authenticate(string userName, string password, string database)
        {
            using (new PerformanceCounterHelper("Core.Authenticate", 3))
            {
                // All three values are checked together, so a fault can name the parameter that
                // failed.
                ParameterValidation.ValidateParams(new List<object> { userName, password, database }, new List<string> { "userName", "password", "database" });
                ServiceValidator.Validate();
                
                // The token below is built only after this Start/End pair returns without
                // throwing, so a failed check never yields a token string.
                Authentication.End(Authentication.Start(userName, password, database, false));
                                
                // The token carries the username, password and database, so later calls can
                // rebuild a session from the encrypted string alone.
                var authenticationToken = new AuthenticationToken(userName, password, database);                

                return authenticationToken.ToEncryptedString();
            }
        }

        public string AuthenticateWindowsID(string windowsUserName, string database)
        {
            using (new PerformanceCounterHelper("Core.AuthenticateWindowsID", 3))
            {
                ParameterValidation.ValidateParams(new List<object> {  windowsUserName, database }, new List<string> {"windowsUserName", "database" });
                ServiceValidator.Validate();

                // No password is checked here; only the Windows user name and database are passed
                // to Authentication.Start.
                Authentication.End(Authentication.Start(windowsUserName, database));
                
                var authenticationToken = new AuthenticationToken(windowsUserName, database);

                return authenticationToken.ToEncryptedString();
            }
        }

        public string AuthenticateWindowsIDAndPassword(string windowsUserName, string password, string database)
        {
            using (new PerformanceCounterHelper("Core.AuthenticateWindowsIDAndPassword", 3))
            {
                ParameterValidation.ValidateParams(new List<object> { windowsUserName, password, database }, new List<string> { "windowsUserName", "password", "database" });
                ServiceValidator.Validate();

                Authentication.End(Authentication.StartWindowsUserAndPassword(windowsUserName, password, database, false));

                // Tagged WindowsUsernameAndPassword so the token is told apart from the plain
                // username/password token that Authenticate builds from the same three values.
                var authenticationToken = new AuthenticationToken(windowsUserName, password, database, AuthenticationTokenType.WindowsUsernameAndPassword);                

                return authenticationToken.ToEncryptedString();
            }
        }

        public AuthenticateSSOResult AuthenticateSSO(string accessToken, string database)
        {
            using (new PerformanceCounterHelper("Core.AuthenticateSSO", 3))
            {
                ParameterValidation.ValidateParams(new List<object> { accessToken, database }, new List<string> { "accessToken", "database" });
                ServiceValidator.Validate();

                string username;
                // StartSSO resolves the username from the access token through the out parameter,
                // and that name is both stored in the token and returned to the caller.
                Authentication.End(Authentication.StartSSO(accessToken, database, out username));

                // The access token takes the password slot of AuthenticationToken, marked as
                // ExternalSSO.
                var authenticationToken = new AuthenticationToken(username, accessToken, database, AuthenticationTokenType.ExternalSSO);
                return new AuthenticateSSOResult()
                {
                    AuthenticationToken = authenticationToken.ToEncryptedString(),
                    Username = username
                };
            }
        }

        public PasswordChangeResponse ChangeUserPassword(PasswordChangeRequest request)
        {
            using (new PerformanceCounterHelper("Core.ChangeUserPassword", 3))
            {
                // Checked before the try block, so a null request is reported as a fault rather
                // than being turned into an ErrorMessage.
                ParameterValidation.ValidateParams(new List<object> { request }, new List<string> { "request" });
                PasswordChangeResponse returnValue = new PasswordChangeResponse();

                // From here on, any exception is caught and returned as ErrorMessage with Success
                // left false, so callers must inspect the response instead of relying on faults.
                try
                {
                    ParameterValidation.ValidateParams(new List<object>() { request.DatabaseAlias, request.OldPassword, request.NewPassword, request.UserName },
                    new List<string>() { "request.DatabaseAlias", "request.OldPassword", "request.NewPassword", "request.UserName" });

                    ServiceValidator.Validate();

                    // The old password must authenticate first; if it does not, the exception goes
                    // to the catch and its message becomes the error.
                    Authentication.End(Authentication.Start(request.UserName, request.OldPassword, request.DatabaseAlias, true));

                    // The token is made from the old password because the new one is not yet
                    // saved; the session opened with it sets the principal that GetCurrentUserID
                    // reads.
                    string authToken = new AuthenticationToken(request.UserName, request.OldPassword, request.DatabaseAlias).ToEncryptedString();
                    var session = new ServiceSession(authToken, true);
                    using (session)
                    {
                        // Loaded inside the session so the current principal identifies the user
                        // whose password is changed.
                        Password existingPassword = Password.GetPassword(GetCurrentUserID());

                        existingPassword.NewPassword = request.NewPassword;
                        // The confirm field is set to the same value, so only the business
                        // object's other rules can reject the new password.
                        existingPassword.NewPasswordConfirm = request.NewPassword;
                        existingPassword.CurrentPassword = request.OldPassword;

                        // A direct cast, which throws if the principal's identity is of another
                        // type; the exception ends up in the catch below.
                        BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;

                        if ((identity != null) && !string.IsNullOrEmpty(identity.Name))
                        {
                            existingPassword.UserName = identity.Name;
                        }

                        //If the password still can not pass rules, error out and return the broken rules string to the caller
                        if (!existingPassword.CheckAllRules())
                        {
                            returnValue.ErrorMessage = existingPassword.BrokenRulesString;
                            return returnValue;
                        }

                        //Execute password maintenance rules (resetting expiry dates)
                        AccountTemplate accountTemplate = AccountTemplate.GetAccountTemplate();

                        // Expiry is copied from the account template each time, so a template with
                        // expiry turned off clears UseExpiry on this password.
                        existingPassword.UseExpiry = accountTemplate.UseExpiry;
                        if (accountTemplate.UseExpiry)
                        {
                            // The expiry is set from now, not from any earlier date: with
                            // ExpiresEveryXDays = 90, a change made now expires 90 days later. The
                            // value is stored as DateTime.ToString text, in the current culture's
                            // format.
                            existingPassword.PasswordExpires = DateTime.Now.Add(new TimeSpan(accountTemplate.ExpiresEveryXDays, 0, 0, 0)).ToString();
                        }

                        // ApplyEdit and EndUpdate run before Save so the edits are committed on
                        // the object being saved.
                        existingPassword.ApplyEdit();
                        existingPassword.EndUpdate();

                        // Save returns the saved instance, which replaces the local reference so
                        // the checks below look at the stored result.
                        existingPassword = (Password)existingPassword.Save();

                        // An object still marked new or invalid after Save counts as failed, and
                        // its broken-rules text becomes the error message.
                        if (existingPassword.IsNew || !existingPassword.IsValid)
                        {
                            returnValue.ErrorMessage = existingPassword.BrokenRulesString;
                        }
                        else
                        {
                            returnValue.Success = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    returnValue.ErrorMessage = ex.Message;
                }
                
                return returnValue;

            }
        }

        /// <summary>
        /// Reads the user ID of the current principal. ChangeUserPassword calls it only inside its
        /// session block, and the cast throws if the identity is of another type.
        /// </summary>
        private static int GetCurrentUserID()
        {
            return ((BacchusIdentity)Thread.CurrentPrincipal.Identity).UserID;
        }
                
        /// <summary>
        /// Searches for the ManagedLists
        /// </summary>
        /// <param name="token">Token.</param>
        /// <param name="substringToMatch">SubstringToMatch.</param>
        /// <returns>A ManagedList of type 'type' populated with all items that contain the 'substringToMatch'.</returns>
        public ManagedList SearchManagedList(string token, ManagedListType type, string substringToMatch)
        {
            // The second argument to PerformanceCounterHelper varies per operation and is passed
            // as given.
            using (new PerformanceCounterHelper("Core.SearchManagedList", 4))
            {
                ParameterValidation.ValidateParams(new List<object> { token, type, substringToMatch }, new List<string> { "token", "type", "substringToMatch" });
                // Goes through the public GetManagedList, so the token is validated and a session
                // is opened for the fetch; the session is closed again before the filter runs.
                var managedList = GetManagedList(token, type);
                // Filters in memory on FullPath using string.Contains, which is ordinal and
                // case-sensitive: "Cat" matches "Root/Category" but not "root/category". An empty
                // substring keeps every item.
                managedList.Items = managedList.Items.Where(item => item.FullPath.Contains(substringToMatch)).ToArray();

                return managedList;
            }
        }

        /// <summary>
        /// Returns the authentication type the server is currently configured to accept.
        /// </summary>
        /// <returns></returns>
        public AuthenticationType GetServerAuthenticationType(string dbName)
        {
            using (new PerformanceCounterHelper("Core.ServerAuthenticationType", 1))
            {
                // Every mode other than the two checked below, including any added later, is
                // reported as AuthenticationType.User.
                var authMode = GetServerAuthenticationMode(dbName);

                if (authMode == AuthenticationMode.UserOrWindowsUser)
                {
                    return AuthenticationType.UserOrWindowsUser;
                }

                if (authMode == AuthenticationMode.WindowsUser)
                {
                    return AuthenticationType.WindowsUser;
                }

                return AuthenticationType.User;
            }
        }

        /// <summary>
        /// Looks up the named database and returns its configured mode; a null lookup result goes
        /// to Global.Throw as a validation fault.
        /// </summary>
        private AuthenticationMode GetServerAuthenticationMode(string dbName)
        {
            var info = SelectedDatabase(dbName);

            if (info == null)
            {
                Global.Throw("Invalid Database", ServiceFaultCode.FaultValidation);
            }

            return info.AuthenticationMode;
        }

        /// <summary>
        /// Returns whether or not the server license has expired or not.
        /// </summary>
        /// <returns></returns>
        public bool? HasServerLicenseExpired()
        {
            using (new PerformanceCounterHelper("Core.ServerLicenseExpired", 1))
            {
                // Nullable, so the caller can get a value meaning the expiry state is unknown as
                // well as true or false.
                return LoginAvailabilityInfo.GetLoginAvailabilityInfo().LicenceExpired;
            }
        }

        public Person GetLoggedInPersonDetails(string token)
        {
            using (new PerformanceCounterHelper("Core.LoggedInPersonDetails", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });

                // The session must be open while the identity is read, because the values come
                // from Thread.CurrentPrincipal.
                using (var session = new ServiceSession(token))
                {
                    var identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
                    return new Person()
                    {
                        ID = identity.UserID,
                        Name = identity.UserFullName
                    };
                }
            }
        }

        public ManagedList GetManagedList(string token, ManagedListType type)
        {
            using (new PerformanceCounterHelper("Core.GetManagedList", 3))
            {
                ParameterValidation.ValidateParams(new List<object> { token, type }, new List<string> { "token", "type" });

                using (new ServiceSession(token))
                {
                    // RetrieveManagedList rejects ReferenceList, so that type cannot be fetched
                    // through this operation.
                    return RetrieveManagedList(type);
                }
            }
        }
        
        /// <summary>
        /// Returns the changes to ManagedLists based on current list versions.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="currentChangeList">A list of managedListItems with their current lastUpdated dates to check against.</param>
        public ManagedListLastUpdatedInfo[] GetChangedManagedLists(string token, ManagedListLastUpdatedInfo[] currentChangeList)
        {
            using (new PerformanceCounterHelper("Core.GetManagedList", 4))
            {
                ParameterValidation.ValidateParams(new List<object> { token, currentChangeList }, new List<string> { "token", "currentChangeList" });

                using (new ServiceSession(token))
                {
                    // One resolver is shared by every entry in the request, so it is built once
                    // here rather than per item.
                    var referenceListItemResolver = new ReferenceListItemResolver();

                    // For each client entry, the server's current last-updated time is looked up
                    // and only entries whose time differs are returned, carrying the server time.
                    // If a client sends three lists and one was edited since, one entry comes
                    // back; an empty request gives an empty array.
                    return currentChangeList.
                        Select(listChangeInfo => new { listChangeInfo, currentLastUpdatedDate = ChangeResolver.GetLastUpdatedDateTime(listChangeInfo, referenceListItemResolver) }).
                        Where(a => a.listChangeInfo.LastUpdated != a.currentLastUpdatedDate).
                        Select(a => new ManagedListLastUpdatedInfo() { LastUpdated = a.currentLastUpdatedDate, ListType = a.listChangeInfo.ListType, ManagedListName = a.listChangeInfo.ManagedListName }).ToArray();
                }
            }
        }

        /// <summary>
        /// Returns the item changes to ManagedLists based on the current version of each item
        /// </summary>
        /// <param name="token"></param>
        /// <param name="listVersionInfo">A list of itemVersions representing the version of each item currently sitting on the client side</param>
        public ManagedListChanges GetManagedListChanges(string token, ManagedListVersionInfo listVersionInfo)
        {
            using (new PerformanceCounterHelper("Core.GetManagedList", 5))
            {
                ParameterValidation.ValidateParams(new List<object> { token, listVersionInfo }, new List<string> { "token", "listVersionInfo" });

                using (new ServiceSession(token))
                {
                    var referenceListItemResolver = new ReferenceListItemResolver();

                    // When a list name is given it overrides the caller's ListType: an exact,
                    // case-sensitive enum name such as "Manufacturers" picks that type, and any
                    // other name is treated as a reference list name. With an empty name the
                    // supplied ListType is used unchanged.
                    if (!string.IsNullOrEmpty(listVersionInfo.ManagedListName))
                    {
                        if (Enum.GetNames(typeof(ManagedListType)).Contains(listVersionInfo.ManagedListName))
                        {
                            listVersionInfo.ListType = (ManagedListType)Enum.Parse(typeof(ManagedListType), listVersionInfo.ManagedListName);
                        }
                        else
                        {
                            listVersionInfo.ListType = ManagedListType.ReferenceList;
                        }
                    }

                    // Item1 holds the fetched list and is compared with the client's item
                    // versions. Item2 and Item3 only configure the translator.
                    var tuple = FetchFactory.FetchManagedListInfo(listVersionInfo.ListType, listVersionInfo.ManagedListName, referenceListItemResolver);
                    var managedListTranslator = ManagedListTranslatorFactory.GetManagedListTranslator(listVersionInfo.ListType, tuple.Item2, tuple.Item3);

                    // Added, updated and deleted items are each worked out separately against the
                    // same client versions, so the three sets are derived from one fetch.
                    return new ManagedListChanges()
                    {
                        ListType = listVersionInfo.ListType,
                        ManagedListName = listVersionInfo.ManagedListName,
                        AddedItems = managedListTranslator.GetNewItems(tuple.Item1, listVersionInfo.ItemVersions),
                        UpdatedItems = managedListTranslator.GetUpdatedItems(tuple.Item1, listVersionInfo.ItemVersions),
                        DeletedItems = managedListTranslator.GetDeletedItems(tuple.Item1, listVersionInfo.ItemVersions)
                    };
                }
            }
        }

        /// <summary>
        /// Creates a new item and returns the translated object. Visible items can not have parents that are invisible and should be checked for in-code.
        /// </summary>
        /// <param name="token">Token.</param>
        /// <param name="type"> ManagedListType in which to save. E.g. Manufacturers, Categories.</param>
        /// <param name="name"> Name for the item.</param>
        /// <param name="parentFullPath"> Full path for the item's parent.</param>
        /// <returns>ManagedListItem. This may contain broken rules for child items failing to generate/save.</returns>
        public CreateManagedListItemResponse CreateNewManagedListItem(string token, ManagedListItemType type, string name, string parentFullPath)
        {
            using (new PerformanceCounterHelper("Core.CreateManagedListItem", 5))
            {
                ParameterValidation.ValidateParams(new List<object> { token, type, name }, new List<string> { "token", "type", "name" });

                using (var session = new ServiceSession(token))

                {
                    // The manage-reference-list permission is always needed; office items also
                    // need the office-create permission, and every other type needs the
                    // reference-list-item-add permission.
                    var commandIDs = new List<SecurableCommandID> { SecurableCommandID.ModuleSystemManageReferenceList };
                    commandIDs.Add(type == ManagedListItemType.OccurrenceOffice ? SecurableCommandID.PermissionAdminOfficeCreate : SecurableCommandID.SecurityReferenceListItemAdd);

                    // All listed permissions must hold, and the check happens before anything is
                    // created.
                    session.VerifyAllPermissions(commandIDs.ToArray());

                    return CreateNewManagedListItem(type, name, parentFullPath);
                }                
            }
        }

        /// <summary>
        /// Builds an item of the given type, places it under its parent when one applies, saves it,
        /// and returns the translated item. Save errors are returned as broken rules on the
        /// response instead of being thrown.
        /// </summary>
        private CreateManagedListItemResponse CreateNewManagedListItem(ManagedListItemType type, string name, string parentFullPath)
        {                        
            var newItem = ManagedListItemBaseFactory.Create(type);
            newItem.Name = name;

            var mlItemTranslator = new ManagedListItemTranslator();
            CreateManagedListItemResponse returnVal;
            var brokenRules = new List<BrokenRule>();

            //Handle an existing item we need the parent Visibility
            if (newItem.IsHierarchical && !string.IsNullOrWhiteSpace(parentFullPath))
            {
                var referenceListItemResolver = new ReferenceListItemResolver();

                var parentItemID = referenceListItemResolver.GetReferenceListItemID(type.ToString(), parentFullPath);
                // The new item takes its parent's visibility, so a child created under a hidden
                // parent is hidden too.
                newItem.IsVisible = referenceListItemResolver.GetManagedListItemBaseBO(parentItemID, type).IsVisible;

                newItem.ParentID = parentItemID;                
            }

            // Translated before saving, so if Save throws the response still describes the item
            // that was attempted.
            returnVal = mlItemTranslator.ObjectToContract(newItem);

            try
            {
                var updatedItem = (ManagedListItemBase)newItem.Save();
                // A null result from Save gives an empty response; a result of another type fails
                // the cast and is caught below.
                returnVal = updatedItem != null ? mlItemTranslator.ObjectToContract(updatedItem) : new CreateManagedListItemResponse();
            }
            catch (Exception ex)
            {
                // The exception message becomes a single Error-severity rule rather than a fault.
                brokenRules.Add(new BrokenRule() { Description = ex.Message, Severity = BrokenRuleSeverity.Error });
            }

            if (brokenRules.Count > 0)
            {
                // BrokenRules is set only when something failed, so a successful create leaves it
                // as the translator produced it.
                returnVal.BrokenRules = brokenRules.ToArray();
            }

            return returnVal;            
        }
                
        /// <summary>
        /// Public and static so it can be used without an instance. The reference-list and
        /// not-found checks run before any translator is built.
        /// </summary>
        public static ManagedList RetrieveManagedList(ManagedListType type)
        {
            if (type == ManagedListType.ReferenceList)
            {
                // Reference lists can only be fetched by name through other paths, so the request
                // is refused here with an export fault.
                Global.Throw("You cannot directly request a Managed List of type 'Reference List'. Use the GetReferenceList() method in the Occurrence Module.", ServiceFaultCode.FaultExport);
            }

            // No name or resolver is passed, which fits only the non-reference list types allowed
            // past the check above.
            var tuple = FetchFactory.FetchManagedListInfo(type, null, null);

            if (tuple.Item1 == null)
            {
                Global.Throw("The requested managed list was not found.", ServiceFaultCode.FaultNotFound);
            }

            var managedListTranslator = ManagedListTranslatorFactory.GetManagedListTranslator(type, tuple.Item2, tuple.Item3);
            // The business-object list from Item1 is turned into the returned contract by the
            // type-specific translator.
            return managedListTranslator.ContractFromBusinessObject(tuple.Item1);

        }

        /// <summary>
        /// Sends an email to a person through the message dispatch server.
        /// </summary>
        /// <param name="token">Token.</param>
        /// <param name="subject">Optional subject.</param>
        /// <param name="body">PlainText or HTML.</param>
        /// <param name="isHtml">Whether the body participating is plainText or HTML. False for plainText, true for HTML.</param>
        /// <param name="recipient">
        /// The LorbeLia Id of the primary recipient, whose primary email address is used, plus optional CC and BCC addresses.
        /// </param>
        /// <param name="from">Sender Email Address.
        /// If not provided, the default from address of the message dispatch server is used.
        /// </param>
        public void SendEmail(string token, string subject, string body, string isHtml, Recipient recipient, string from)
        {
            using (new PerformanceCounterHelper("Core.SendEmail", 1))
            {
                // Every argument, including from and isHtml, goes through ParameterValidation
                // before the session opens.
                ParameterValidation.ValidateParams(new List<object> { token, subject, body, isHtml, recipient, from }, new List<string> { "token", "subject", "body", "isHtml", "recipient", "from" });

                using (new ServiceSession(token))
                {
                    var message = new IMessage()
                    {
                        Subject = subject,
                        To = GetEmailAddress(recipient.To),
                        CC = recipient.Cc ?? "",
                        BCC = recipient.Bcc ?? "",
                    };

                    bool isMailHtml;
                    // A failed parse leaves isMailHtml false, so only "true" in any letter case
                    // sends HTML; "yes", "1" or garbage send plain text.
                    bool.TryParse(isHtml, out isMailHtml);

                    if (isMailHtml)
                    {
                        message.Body.HTMLBody = body;
                    }
                    else
                    {
                        message.Body.PlainTextBody = body;
                    }

                    var connectionInfo = ServerConnectionRetriever.GetConnection(IdentityUtils.GetCurrentUserConnectionID());
                    // The current user's connection is copied into the messaging ConnectionInfo
                    // type together with the user's culture, because PostMessage takes that type.
                    var xpoConnectionInfo = new OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo(connectionInfo.DisplayName, connectionInfo.ConnectionString, connectionInfo.Provider, connectionInfo.DBType, IdentityUtils.GetCurrentuserCulture());
                    message.Format = isMailHtml ? htmlFormat : otherFormat;
                    var msgClient = new OblaVo.Bacchus.Messaging.ServiceClient.MessageDispatchClient();

                    // An empty or null sender falls back to the dispatch server's default address.
                    // If the settings are not the expected type, the sender becomes an empty
                    // string.
                    if (string.IsNullOrEmpty(from))
                    {
                        var messageSettings = msgClient.Settings() as MessageDispatchServerSettings;
                        from = messageSettings != null ? messageSettings.DefaultFromAddress : "";
                    }

                    message.From = from;

                    // A message with an empty To address is skipped silently rather than posted.
                    if (!string.IsNullOrEmpty(message.To))
                    {
                        msgClient.PostMessage(xpoConnectionInfo, message);
                    }

                    msgClient.Dispose();
                }
            }
        }


        /// <summary>
        /// Looks up a person by ID and returns their primary email. An ID below zero on the fetched
        /// person counts as not found, and a blank address is reported with the person's full name.
        /// </summary>
        private string GetEmailAddress(int recipientId)
        {
            var recipient = PersonBO.GetPerson(recipientId, false);

            if (recipient.ID < 0)
            {
                Global.Throw(string.Format(WebServicesResource.SUserDoesNotExist, recipientId), ServiceFaultCode.FaultUserInput);
            }

            var emailAddress = recipient.PrimaryEmailAddress;

            if (string.IsNullOrEmpty(emailAddress))
            {
                Global.Throw(string.Format(WebServicesResource.SPrimaryEmailDoesNotExist, recipient.FullName), ServiceFaultCode.FaultUserInput);
            }

            return emailAddress;
        }

        /// <summary>
        /// Looks the name up in the current list of available connections on every call;
        /// GetServerAuthenticationMode treats a null result as an invalid database.
        /// </summary>
        private static OblaVo.Bacchus.BusinessObjects.Common.ConnectionInfo SelectedDatabase(string dbName)
        {
            var availableConnections = LoginAvailabilityInfo.GetLoginAvailabilityInfo().AvailableConnections;

            return availableConnections[dbName];
        }

        public string GetLorbeLiaWebServiceVersion()
        {
            using (new PerformanceCounterHelper("Core.GetLorbeLiaWebServiceVersion", 1))
            {
                // Reads the product version stored in the file of the assembly running this code,
                // so it changes only when that assembly is rebuilt with a new version.
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            }
        }

        public Contracts.Contracts.Data.CustomBrandingInfo GetCustomBrandingInfo(string token)
        {
            using (new PerformanceCounterHelper("Core.GetCustomBrandingInfo", 1))
            {
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });

                using (new ServiceSession(token))
                {
                    var customBrandingBO = CustomBranding.GetCustomBranding();
                    return CustomBrandingTranslator.ObjectToContract(customBrandingBO);
                }
            }
        }

        public User[] GetUsers(string token)
        {
            using (new PerformanceCounterHelper("Core.GetUsers", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });

                using (new ServiceSession(token))
                {
                    using (var xpoSession = XpoApiSessionHelper.CreateSession())
                    {
                        // Only person records flagged IsUser are loaded, and archived users are
                        // included.
                        CriteriaOperator where = new DevExpress.Data.Filtering.BinaryOperator("IsUser", true);
                        using (var persons = new XPCollection<PersonEntity>(xpoSession, where))
                        {
                            return new PersonTranslator().ToPersonList(persons);
                        }
                    }
                }
            }
        }

        public User[] GetPeople(string token, bool showUsersOnly, bool showArchived)
        {
            using (new PerformanceCounterHelper("Core.GetPeople", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });

                using (new ServiceSession(token))
                {
                    // Operands are ANDed, the GroupOperator default. showUsersOnly = true with
                    // showArchived = false loads only active users; showUsersOnly = false with
                    // showArchived = true adds no operand at all.
                    var criteria = new GroupOperator();
                    if (showUsersOnly)
                    {
                        criteria.Operands.Add(new BinaryOperator("IsUser", true));
                    }
                    if (!showArchived)
                    {
                        criteria.Operands.Add(new BinaryOperator("IsArchived", false));
                    }
                    using (var xpoSession = XpoApiSessionHelper.CreateSession())
                    {
                        using (var persons = new XPCollection<PersonEntity>(xpoSession, criteria))
                        {
                            // The collection is read inside both using blocks, so the XPO session
                            // is still open while records are translated.
                            return new PersonTranslator().ToPersonList(persons);
                        }
                    }
                }
            }
        }

        public Person UpsertPerson(string token, Person personData)
        {
            using (new PerformanceCounterHelper("Core.UpsertPerson", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token, personData }, new List<string> { "token", "personData" });

                using (var session = new ServiceSession(token))
                {
                    //Start out by assuming we're going to create a new Person. We can check for modifying existing people at a later step.
                    PersonBO person = null;
                    Person responsePerson = new Person(); //store the response to the Save action
                    var brokenRules = new List<BrokenRule>(); //Collect broken rules - we'll respond with them to the caller
                    // Any ID above zero is an update; zero or a negative ID creates a new person.
                    var existingPerson = personData.ID > 0; //a quick check to determine whether or not we're dealing with an existing object                    

                    //If we have an Existing person we need to fetch the person (and check the security) so that we can make the modifications
                    if (existingPerson)
                    {
                        // The permission check uses the fetched person's own security info, so
                        // edit rights can differ from one person to another.
                        person = PersonBO.GetPerson(personData.ID, false);
                        //If we can not edit the person then throw a security error.
                        session.VerifyPermission(SecurableCommandID.PermissionPersonEdit, person.ExtendedSecurityInfo);                        
                    }
                    else //It's a new person that's required.
                    {
                        person = PersonBO.NewPerson();
                        //If we can not create the person then throw a security error.
                        session.VerifyPermission(SecurableCommandID.PermissionPersonCreate, person.ExtendedSecurityInfo);
                    }

                    var personTranslator = new PersonTranslator();
                    // Passed by ref, so the translator may replace the person instance before
                    // saving; rules from the copy step are kept even if Save succeeds.
                    IEnumerable<BrokenRule> updateRules = personTranslator.UpdateObjectFromContract(ref person, personData); //make modifications, setting attributes to our person.
                    if (updateRules.Any()) //If there are any errors from updating the Contracts
                        brokenRules.AddRange(updateRules);

                    try
                    {
                        //Run a hard save                        
                        PersonBO responseBOPerson = person.Save() as PersonBO; //responseBOPerson is the Person after modification

                        // Rules left on the saved object are translated and added to those from
                        // the copy step.
                        if (responseBOPerson != null && responseBOPerson.BrokenRulesCollection.Count > 0)
                            brokenRules.AddRange(responseBOPerson.BrokenRulesCollection
                                                   .OfType<CSLA.BrokenRules.Rule>()
                                                   .Select(BrokenRulesTranslator.ObjectToContract));
                        //Set the response to the translated responseBOPerson, if there is one
                        responsePerson = (responseBOPerson != null) ? personTranslator.ObjectToContract(responseBOPerson) : responsePerson;
                        //Update the user info for the response person and collect any broken rules.
                        brokenRules.AddRange(personTranslator.UpsertUserInfo(personData, responsePerson, !existingPerson));
                    }
                    catch (Exception ex)
                    {
                        // A save failure becomes one Error rule, and responsePerson stays as the
                        // empty Person created above.
                        brokenRules.Add(new BrokenRule()
                        {
                            Description = ex.Message,
                            Severity = BrokenRuleSeverity.Error
                        });
                    }

                    //If there are no errors, return responsePerson (which is the item we tried to save)
                    if (brokenRules.Count > 0 && !brokenRules.All(x => x.Severity != BrokenRuleSeverity.Error))
                    {
                        personData.BrokenRules = brokenRules.ToArray();
                        return personData;
                    }

                    return responsePerson;
                }
            }
        }

        public Contracts.Contracts.Data.PersonPermission GetLoggedInPersonPermission(string token)
        {
            using (new PerformanceCounterHelper("Core.GetLoggedInPersonPermission", 2))
            {
                ParameterValidation.ValidateParams(new List<object> { token }, new List<string> { "token" });

                using (var session = new ServiceSession(token))
                {
                    return new Contracts.Contracts.Data.PersonPermission()
                    {
                        HasStaticOccurrenceOfficeUseEditPermission = session.VerifyHasPermission(SecurableCommandID.PermissionStaticOccurrenceOfficeUseEdit),
                    };
                }
            }
        }

        /// <summary>
        /// Adds at most one provider, and only when SSO is enabled. An Azure client type uses the
        /// Authority and ClientId settings; any other type uses the Win-prefixed pair.
        /// </summary>
        private void AssignIdentityProviders(List<ExternalIdentityProviderInfo> externalIdentityProviders)
        {
            var ssoSettings = SSOSettings.GetSSOSettings();
            if (ssoSettings.SSOEnabled)
            {
                var externalIdentityProvider = new ExternalIdentityProviderInfo();
                externalIdentityProvider.Name = ssoSettings.IdentityClientType;

                // The settings' client type is a string, so it is compared with the enum member's
                // name, which is case-sensitive.
                if (ssoSettings.IdentityClientType == IdentityClientType.MicrosoftAzure.ToString())
                {
                    externalIdentityProvider.AuthorityURL = ssoSettings.Authority;
                    externalIdentityProvider.ClientID = ssoSettings.ClientId;
                }
                else
                {
                    externalIdentityProvider.AuthorityURL = ssoSettings.WinAuthority;
                    externalIdentityProvider.ClientID = ssoSettings.WinClientId;
                }

                externalIdentityProvider.AuthenticationType = AuthenticationType.ExternalSSO;
                // Names the operation in this class that clients call with the provider's access
                // token.
                externalIdentityProvider.AuthenticationServiceOperation = "AuthenticateSSO";

                externalIdentityProviders.Add(externalIdentityProvider);
            }
        }
    }
}
