using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Contracts.Service;
using IxteLin.Core.EntityTranslators;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Sessions;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Services
{
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	[ServiceBehavior(Namespace = "http://webservices.example/IxteLin/v1.2/")]
	[ErrorHandlerBehavior]
	public class Incident : ServiceBase, IIncident
	{
        #region IIncident Members

        /// <summary>
        /// Gets the incident with the given ID, and includes the occurrence it is attached to if the includeOccurrence parameter is true. 
        /// </summary>
        public IxteLin.Contracts.Data.Incident GetIncident(
            string token,
            int incidentID,
            bool includeOccurrence)
        {
            //verify params
            ParameterValidation.ValidateParams(
                new List<object>() {
                    token,
                    incidentID,
                    includeOccurrence},
                new List<string>() { 
                    "token",
                    "incidentID",
                    "includeOccurrence" });

            //set the marker
            int flags = 8; //start with the 'includeOccurrence' flag at 8
            // With includeOccurrence true the flags become 16, otherwise they stay at 8.
            if (includeOccurrence)
            {
                flags += 8;
            }

            // The counter helper wraps the whole call, so the session lookup, the fetch and the
            // translation all fall inside its scope.
            using (new PerformanceCounterHelper("Incident.GetIncident", flags))
            {
                //get the service session from the token
                using (ServiceSession session = new ServiceSession(token))
                {
                    //get the BO ;)
                    OccurrenceIncidentsList list = OccurrenceIncidentsList.GetOccurrenceIncidentsList(
                        new SimpleCondition(
                            "OccurrenceIncident.ID",
                            Operator.Equal,
                            new object[] { incidentID }));

                    //throw if we couldn't find it
                    if (list.Count == 0)
                    {
                        // The throw happens before list[0] is read below, so an empty result never
                        // reaches the indexer.
                        Global.Throw(string.Format("Incident '{0}' could not be found", incidentID), ServiceFaultCode.ItemDoesNotExist);
                    }

                    //verify permission
                    session.VerifyPermission(SecurableCommandID.OccurrenceDescribed_ViewOccurrence, list[0].ExtendedSecurityInfo);

                    //yay! do the conversion
                    IncidentTranslator translator = new IncidentTranslator();
                    // list[0] is used because the lookup filters on the incident ID, so at most
                    // the first match is the record asked for; the includeOccurrence flag decides
                    // whether the attached occurrence is translated too.
                    return translator.ObjectToContract(list[0], includeOccurrence);
                }
            }
        }

        /// <summary>
        /// Gets a list of incidents that match the query
        /// </summary>
        public IxteLin.Contracts.Data.Incident[] GetIncidents(
            string token,
            IncidentQuery query,
            bool includeOccurrences)
        {
            //verify params
            ParameterValidation.ValidateParams(
                new List<object>() {
                    token,
                    query,
                    includeOccurrences},
                new List<string>() { 
                    "token",
                    "query",
                    "includeOccurrences" });

            //set the marker with the default args
            int flags = 9; //note we have the TenantCode and Incident.Incident... always
            if (query.EventDateOnOrAfter != null)
            {
                flags++;
            }
            if (query.EventDateOnOrBefore != null)
            {
                flags++;
            }
            if (query.DateCreatedOnOrAfter != null)
            {
                flags++;
            }
            if (query.DateCreatedOnOrBefore != null)
            {
                flags++;
            }
            if (query.ClosedDateOnOrAfter != null)
            {
                flags++;
            }
            if (query.ClosedDateOnOrBefore != null)
            {
                flags++;
            }
            if (query.ModifiedDateOnOrAfter != null)
            {
                flags++;
            }
            if (query.ModifiedDateOnOrBefore != null)
            {
                flags++;
            }
            if (query.IsMandatory != null)
            {
                flags++;
            }
            if (query.Keywords != null)
            {
                // Keywords add 2, so a query with only Keywords set gives flags of 11.
                flags += 2; //yes, it counts double
            }
            if (query.Number != null)
            {
                flags++;
            }
            if (query.OwnerName != null)
            {
                flags++;
            }
            if (query.PriorityName != null)
            {
                flags++;
            }
            // PriorityName is tested a second time here, so a query that sets it adds 2 to the
            // flags in total.
            if (query.PriorityName != null)
            {
                flags++;
            }
            if (query.ReportTypeName != null)
            {
                flags++;
            }
            if (query.StatusName != null)
            {
                flags++;
            }
            if (query.ClassificationItemID != null)
            {
                flags++;
            }
            if (query.ClassificationItemType != null)
            {
                flags++;
            }

            // The flag count passed here follows from the checks above, so with no optional
            // criteria it stays at 9 and each set criterion raises it.
            using (new PerformanceCounterHelper("Incident.GetIncidents", flags))
            {
                //get the service session from the token
                using (ServiceSession session = new ServiceSession(token))
                {
                    //need to be able to resolve managed list items
                    ReferenceListItemResolver eslXrefResolver = new ReferenceListItemResolver();

                    //get the BO ;)
                    OccurrenceIncidentsList list = GetIncidentList(query, eslXrefResolver);

                    //yay! do the conversion
                    IncidentTranslator translator = new IncidentTranslator(eslXrefResolver);
                    // With no matches the loop adds nothing and an empty array is returned rather
                    // than a fault.
                    List<IxteLin.Contracts.Data.Incident> retVal = new List<IxteLin.Contracts.Data.Incident>();
                    foreach (OccurrenceIncident incident in list)
                    {                        
                        //leave out the records the caller may not view
                        if (session.HasInsufficientPermission(SecurableCommandID.OccurrenceDescribed_ViewOccurrence, incident.ExtendedSecurityInfo))
                        {
                            continue;
                        }

                        // Each record is translated one at a time, and includeOccurrences applies
                        // to every record in the result.
                        retVal.Add(translator.ObjectToContract(incident, includeOccurrences));
                    }
                    return retVal.ToArray();
                }
            }
        }

        /// <summary>
        /// Gets the IDs of the incidents that match the query
        /// </summary>
        public int[] GetIncidentIDs(
            string token,
            IncidentQuery query)
        {
            //verify params
            ParameterValidation.ValidateParams(
                new List<object>() {
                    token,
                    query},
                new List<string>() { 
                    "token",
                    "query" });

            // This call passes a fixed value of 5 to the counter whatever the query holds, unlike
            // GetIncidents, which derives its value from the criteria that are set.
            using (new PerformanceCounterHelper("Incident.GetIncidentIDs", 5))
            {
                //get the service session from the token
                using (ServiceSession session = new ServiceSession(token))
                {
                    //need to be able to resolve managed list items
                    ReferenceListItemResolver eslXrefResolver = new ReferenceListItemResolver();

                    //get the BO ;)
                    OccurrenceIncidentsList list = GetIncidentList(query, eslXrefResolver);
                    
                    //yay! do the conversion
                    List<int> retVal = new List<int>();
                    // Only the IDs are read here, so no translator is built and no occurrence data
                    // is converted.
                    foreach (OccurrenceIncident incident in list)
                    {
                        retVal.Add(incident.ID);
                    }
                    return retVal.ToArray();
                }
            }
        }

        /// <summary>
        /// This is shared by GetIncidents and GetIncidentIDs. GetIncidentIDs runs no view permission
        /// check on the matching records, whereas GetIncidents leaves out the records the caller may
        /// not view, and GetIncident and GetIncidentUrlById refuse them.
        /// </summary>
        private static OccurrenceIncidentsList GetIncidentList(IncidentQuery query, ReferenceListItemResolver resolver)
        {
            // The query is validated again here, so any future caller of this helper gets the same
            // null check as the public methods.
            using (new PerformanceCounterHelper("Incident.GetIncidentList", 5))
            {
                //verify params
                ParameterValidation.ValidateParams(
                    new List<object>() {
                        query},
                    new List<string>() { 
                        "query" });
                //get the BO ;)
                return OblaVo.Bacchus.BusinessObjects.Occurrences.OccurrenceIncidentsList.GetOccurrenceIncidentsList(
                    IncidentQueryTranslator.ContractToObject(query, resolver));
            }
        }

        /// <summary>
        /// GetIncidentUrlById generates a LVO link for a given incidentId
        /// </summary>
        public string GetIncidentUrlById(string token, int incidentId)
        {
            using (new PerformanceCounterHelper("Incident.GetIncidentGotoLink", 8))
            {
                // Here validation happens inside the counter scope, while the other methods
                // validate before they start their counter.
                ParameterValidation.ValidateParams(
                    new List<object>()
                    {
                        token,
                        incidentId
                    },
                    new List<string>()
                    {
                        "token",
                        "incidentId"
                    });

                // The session is opened from the token before the incident is fetched, so a bad
                // token fails before any lookup.
                using (ServiceSession session = new ServiceSession(token))
                {
                    var incident = OccurrenceIncident.GetOccurrenceIncident(incidentId);

                    //throw if we couldn't find it
                    if (incident.ID == -1) //have to do this silliness since incident will never be null if the incidentId isnt found
                    {
                        Global.Throw(string.Format("Incident {0} could not be found", incidentId), ServiceFaultCode.ItemDoesNotExist);
                    }

                    // check caller has correct view permissions
                    session.VerifyPermission(SecurableCommandID.View_LinkedView, incident?.ExtendedSecurityInfo);

                    // The link is built from the incidentId argument, which at this point is known
                    // to match an existing incident the caller may view.
                    return GotoLinkGenerator.GenerateGotoIncidentLink(incidentId);
                }
            }
        }

        #endregion
	}
}
