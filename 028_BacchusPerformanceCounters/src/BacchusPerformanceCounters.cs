/*
 * Rebuilds a Windows performance counter category for the listed web service methods. Any existing
 * category of the same name is deleted first. Then two 32-bit item counters, "Operations" and
 * "Load", are defined for each method name, and the whole set is registered in one call. Security
 * exceptions from the delete and create steps propagate to the caller.
 */
using System;
using System.Diagnostics;

namespace BacchusPerformanceCounters
{
	public class BacchusPerformanceCounters
	{
		/// <summary>
		/// Used as the category name for the existence check, the deletion and the creation, so all
		/// three steps act on the same category.
		/// </summary>
		private const String IXTELIN = "Q-Pulse Web Services";

		// Setup the performance counters for Q-Pulse Web Services to use.
		// It requires administrator rights in order to create the performance counters.
		public static void CreatePerformanceCounters()
		{
			// Create fails if the category already exists, so deleting it first lets a rerun
			// replace the old counter definitions.
			if (PerformanceCounterCategory.Exists(IXTELIN))
				RemoveCounterCategory(IXTELIN);

			CounterCreationDataCollection counters = new CounterCreationDataCollection();
			//Define the different counters.
			string[] methodNames = new string[]
			{
				//attachment stats
				"Attachment.Upload", "Attachment.Download",
				//core stats
				"Core.AvailableConnections",
				"Core.Authenticate", "Core.AuthenticateWindowsID", "Core.ServerAuthenticationType", "Core.ServerLicenseExpired",
				"Core.LoggedInPersonDetails", "Core.GetManagedList", "Core.SearchManagedList",
				//incident stats
				"Incident.GetIncident", "Incident.GetIncidents", "Incident.GetIncidentIDs",
				//occurrence stats
				"Occurrence.GetDataFieldsForReportType", "Occurrence.ListAvailableReportTypes", "Occurrence.GetReferenceList",
				"Occurrence.RaiseNewOccurrence", "Occurrence.GetOccurrence", "Occurrence.GetOccurrences", "Occurrence.GetOccurrenceIDs",
				"Occurrence.DeleteOccurrence",
				//audit stats
				 "Audit.RaiseNewAudit", "Audit.GetAudit", "Audit.GetAudits", "Audit.GetAuditIDs",
				//document stats
				"Document.RaiseNewDocument", "Document.GetDocument", "Document.GetDocuments", "Document.GetDocumentIDs",
				//capa stats
				"Capa.RaiseNewCapa", "Capa.GetCapa", "Capa.GetCapas", "Capa.GetCapaIDs" 
			};

			// The 33 names yield 66 counters, one "Operations" and one "Load" counter per name.
			foreach (string methodName in methodNames)
			{
				counters.Add(new CounterCreationData(methodName + " Operations", String.Format("To track the number of calls of the {0} method", methodName), PerformanceCounterType.NumberOfItems32));
				counters.Add(new CounterCreationData(methodName + " Load", String.Format("To track the load of the {0} method", methodName), PerformanceCounterType.NumberOfItems32));
			}
			//Now register the counter data.
			RegisterCounterCategory(counters, IXTELIN);
		}

		private static void RegisterCounterCategory(CounterCreationDataCollection category, String categoryName)
		{
			try
			{
				// The category is created as single-instance, so its counters are used without an
				// instance name.
				PerformanceCounterCategory.Create(categoryName, "Counters for Q-Pulse Web Services", PerformanceCounterCategoryType.SingleInstance, category);
				Console.WriteLine("Counters created successfully.");
			}
			catch (System.Security.SecurityException)
			{
				// A bare throw keeps the original stack trace.
				throw;
			}
		}

		private static void RemoveCounterCategory(String categoryName)
		{
			try
			{
				PerformanceCounterCategory.Delete(categoryName);
				Console.WriteLine("Existing counters removed.");
			}
			catch (System.Security.SecurityException)
			{
				throw;
			}
		}

	}
}
