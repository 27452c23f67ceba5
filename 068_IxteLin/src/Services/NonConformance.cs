/*
 * Serves non-conformance records, held as incident business objects, through a WCF service that
 * can create one, fetch one by ID, query full records, or query only their IDs. Each public
 * operation validates its parameters, opens a ServiceSession from the caller's token, and works on
 * IncidentBo or IncidentsList objects inside that session. NonConformanceTranslator converts
 * between contract and business objects in both directions. Each public operation runs inside a
 * PerformanceCounterHelper whose second argument is a weight, and the two query operations raise
 * that weight by one for each filter set on the query.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using OblaVo.Bacchus.BusinessObjects.Incidents;
using OblaVo.Bacchus.Security.Common;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Contracts.Service;
using IxteLin.Core.EntityTranslators;
using IxteLin.Core.ExceptionHandling;
using IxteLin.Core.Sessions;
using IxteLin.Core.Utils;
using OblaVo.Filters.Conditions;
using IncidentBo = OblaVo.Bacchus.BusinessObjects.Incidents.Incident;

namespace IxteLin.Services
{
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	[ServiceBehavior(Namespace = "http://services.example/IxteLin/v1.2/", IncludeExceptionDetailInFaults = true)]
	[ErrorHandlerBehavior]
	public class NonConformance : ServiceBase, INonConformance
	{
		/// <summary>
		/// Creates the incident from seed values, checks permission, copies the contract fields
		/// onto it and saves it. Translation problems and save exceptions are collected as broken
		/// rules rather than thrown, so the caller always gets a contract back.
		/// </summary>
		public Contracts.Data.NonConformance CreateNewNonConformance(string token, Contracts.Data.NonConformance newNonConformance)
		{
			using (var perfCounter = new PerformanceCounterHelper("NonConformance.RaiseNewNonConformance", 10))
			{
				// validate parameters
				ParameterValidation.ValidateParams(new List<object> { token, newNonConformance }, new List<string> { "token", "newNonConformance" });
				
				// connect to the server using given credentials
				using (var session = new ServiceSession(token))
				{
					// validate data in the contract
					List<Contracts.Data.BrokenRule> brokenRules = new List<Contracts.Data.BrokenRule>();
					// These seed values go to NewIncident, ahead of the permission check that
					// reads the new object's ExtendedSecurityInfo.
					ListDictionary insertValues = new ListDictionary();
					// A source type ID wins over a path: if both are set only the ID is used, and
					// if neither is set no source key is added.
					if (newNonConformance.IncidentSourceTypeID != null)
					{
						insertValues.Add("IncidentSourceTypeID", newNonConformance.IncidentSourceTypeID);
					}
					else if (!string.IsNullOrEmpty(newNonConformance.IncidentSourceTypePath))
					{
						insertValues.Add("IncidentSource", newNonConformance.IncidentSourceTypePath);
					}
					if (newNonConformance.RaisedAgainstProductServiceID != null)
					{
						insertValues.Add("ProductServicePrimaryScopeItem", newNonConformance.RaisedAgainstProductServiceID);
					}

					// connect to the BO
					IncidentBo nonConformance = IncidentBo.NewIncident(insertValues);
					// Runs before any field is copied from the contract and before anything is
					// saved.
					session.VerifyPermission(SecurableCommandID.NewIncident, nonConformance.ExtendedSecurityInfo);

					// populate the BO with the data from the contract
					var translator = new NonConformanceTranslator();
					// The business object is passed by ref, so the translator may replace it; any
					// rules it returns are kept, and the save below is still attempted.
					var nonConformanceModelState = translator.UpdateObjectFromContract(ref nonConformance, newNonConformance);
					if (nonConformanceModelState.Any())
						brokenRules.AddRange(nonConformanceModelState);

					IncidentBo savedNonConformance = null;
					try
					{
						// The object returned by Save, not the local one, is what gets translated
						// back. If Save throws, savedNonConformance stays null and the message
						// becomes an Error-severity broken rule.
						savedNonConformance = (IncidentBo)nonConformance.Save();
					}
					catch (Exception e)
					{
						// this is a discovered exception, convert to a BrokenRule
						brokenRules.Add(new Contracts.Data.BrokenRule { Description = e.Message, Severity = BrokenRuleSeverity.Error });
					}

					// After a failed save the caller receives an empty contract whose only content
					// is the broken rules.
					var contractResult = savedNonConformance != null
						? translator.ObjectToContract(savedNonConformance)
						: new Contracts.Data.NonConformance();
					// BrokenRulesCollection is left unset when there are no rules.
					if (brokenRules.Count > 0)
						contractResult.BrokenRulesCollection = brokenRules.ToArray();
					return contractResult;
				}
			}
		}

		/// <summary>
		/// Loads the record by an equality condition on Incident.ID and returns the first match.
		/// </summary>
		public Contracts.Data.NonConformance GetNonConformance(string token, int nonConformanceID)
		{
			using (var perfCounter = new PerformanceCounterHelper("NonConformance.GetNonConformance", 8))
			{
				// validate parameters
				ParameterValidation.ValidateParams(new List<object> { token, nonConformanceID }, new List<string> { "token", "nonConformanceID" });
				
				// connect to the server using given credentials
				using (var session = new ServiceSession(token))
				{
					// load the BO from the database
					var nonConformances = IncidentsList.GetIncidentsList(new SimpleCondition("Incident.ID", Operator.EqualTo, new object[] { nonConformanceID }));
					// An unknown ID is reported through Global.Throw with the NonExistent fault
					// code, before index 0 is read.
					if (nonConformances.Count == 0)
					{
						Global.Throw(string.Format("NonConformance record '{0}' could not be found", nonConformanceID),
										ServiceFaultCode.NonExistent);
					}
					
					// check permissions on record
					session.VerifyPermission(SecurableCommandID.DownloadDocument, nonConformances[0].ExtendedSecurityInfo);
					
					//convert object and return to the client
					var translator = new NonConformanceTranslator();
					// Only the first matching record is translated and returned.
					return translator.ObjectToContract(nonConformances[0]);
				}
			}
		}

		/// <summary>
		/// Weight starts at 7 and rises by one per set filter: a query with Keywords and StatusID
		/// gives 9, and all nine filters give 16.
		/// </summary>
		public Contracts.Data.NonConformance[] GetNonConformances(string token, NonConformanceQuery query)
		{
			// validate parameters
			ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

			int perfCounterWeight = 7;
			if (query.Keywords != null)
				perfCounterWeight++;
			if (query.RaisedDateCondition != null)
				perfCounterWeight++;
			if (query.SeverityID.HasValue)
				perfCounterWeight++;
			if (query.SourceTypeID.HasValue)
				perfCounterWeight++;
			if (query.StatusID.HasValue)
				perfCounterWeight++;
			if (query.TargetDateCondition != null)
				perfCounterWeight++;
			if (query.BatchNumber != null)
				perfCounterWeight++;
			if (query.WorkOrderNumber != null)
				perfCounterWeight++;
			if (query.CustomerReference != null)
				perfCounterWeight++;

			using (var perfCounter = new PerformanceCounterHelper("NonConformance.GetNonConformances", perfCounterWeight))
			{
				// connect to the server using given credentials
				using (var session = new ServiceSession(token))
				{
					// Uses the same query translation as GetNonConformanceIDs, so both operations
					// select the same records.
					var dbResult = GetNonConformanceList(query);
					//convert objects and return to the client
					List<Contracts.Data.NonConformance> apiResult = new List<Contracts.Data.NonConformance>();
					var translator = new NonConformanceTranslator();
					// Permission is verified on each record before it is translated; the result
					// keeps the list's order.
					foreach (IncidentBo nonConformance in dbResult)
					{
						// check permissions on record
						session.VerifyPermission(SecurableCommandID.DownloadDocument, nonConformance.ExtendedSecurityInfo);
						apiResult.Add(translator.ObjectToContract(nonConformance));
					}
					return apiResult.ToArray();
				}
			}
		}

		/// <summary>
		/// Weight starts at 6 and counts only six filters here; BatchNumber, WorkOrderNumber and
		/// CustomerReference do not raise it, so the maximum is 12.
		/// </summary>
		public int[] GetNonConformanceIDs(string token, NonConformanceQuery query)
		{
			// validate parameters
			ParameterValidation.ValidateParams(new List<object> { token, query }, new List<string> { "token", "query" });

			int perfCounterWeight = 6;
			if (query.Keywords != null)
				perfCounterWeight++;
			if (query.RaisedDateCondition != null)
				perfCounterWeight++;
			if (query.SeverityID.HasValue)
				perfCounterWeight++;
			if (query.SourceTypeID.HasValue)
				perfCounterWeight++;
			if (query.StatusID.HasValue)
				perfCounterWeight++;
			if (query.TargetDateCondition != null)
				perfCounterWeight++;
			
			using (var perfCounter = new PerformanceCounterHelper("NonConformance.GetNonConformanceIDs", perfCounterWeight))
			{
				// connect to the server using given credentials
				using (var session = new ServiceSession(token))
				{
					var dbResult = GetNonConformanceList(query);

					//convert objects and return to the client
					List<int> apiResult = new List<int>();
					foreach (IncidentBo nonConformance in dbResult)
					{
						// Only the ID is read, so no translator is created here.
						apiResult.Add(nonConformance.ID);
					}
					return apiResult.ToArray();
				}
			}
		}

		/// <summary>
		/// NonConformanceQueryTranslator turns the contract query into a condition for
		/// IncidentsList.GetIncidentsList, and both query operations go through this one helper.
		/// </summary>
		static IncidentsList GetNonConformanceList(NonConformanceQuery query)
		{
			return IncidentsList.GetIncidentsList(NonConformanceQueryTranslator.ContractToObject(query));
		}

	}
}
