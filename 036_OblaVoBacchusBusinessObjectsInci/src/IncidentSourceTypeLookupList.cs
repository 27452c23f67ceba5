/*
 * Holds read-only ROIncidentSourceType items for lookups and keeps them in step with edits through
 * a notification channel. The three factory methods create or fetch a list and register it on the
 * channel named after IncidentSourceType before returning it. Loading is driven by the base class,
 * which asks this class for the select fields, the per-row read-only object, the fetch context and
 * the stored procedure name. NewROFromRootObject turns a saved IncidentSourceType into a new
 * read-only item, and OnChannelNotification updates the template of a held item when its template
 * association changes.
 */
using System;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;

using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using Observer;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;


namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// IncidentSourceTypeLookupList (read only list).
	/// </summary>
	/// <remarks>
	/// This class is an read-only collection of <see cref="ROIncidentSourceType"/> objects.
	/// </remarks>
	[Serializable()]
	public class IncidentSourceTypeLookupList : BacchusLookupCollectionBase
	{
		#region  Business Methods

		/// <summary>
		/// Hides the base indexer; returns null if the entry is not an ROIncidentSourceType.
		/// </summary>
		public new ROIncidentSourceType this[int index]
		{
			get
			{
				return List[index] as ROIncidentSourceType;
			}
		}

		/// <summary>
		/// Linear scan returning the first item with a matching ID, or null when none matches.
		/// </summary>
		public ROIncidentSourceType ItemByID(int id)
		{
			foreach (ROIncidentSourceType item in List)
			{
				if (item.ID == id)
				{
					return item;
				}
			}
			return null;
		}
		
		#endregion Business Methods

		#region Constructors
		private IncidentSourceTypeLookupList()
		{}

		#endregion Constructors
		
		#region Startup methods
		#region Method NewIncidentSourceTypeLookupList

		/// <summary>
		/// Creates a new empty instance of the <see cref="IncidentSourceTypeLookupList"/> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="IncidentSourceTypeLookupList"/> collection.</returns>
		public static IncidentSourceTypeLookupList NewIncidentSourceTypeLookupList()
		{
			IncidentSourceTypeLookupList lookupList = new IncidentSourceTypeLookupList();
			// Registration on the IncidentSourceType channel is what lets OnChannelNotification
			// receive association events for this list.
			lookupList.RegisterToChannel(typeof(IncidentSourceType).Name);
			return lookupList;
		}

		#endregion Method NewIncidentSourceTypeLookupList

		#region Method GetIncidentSourceTypeLookupList

		/// <summary>
		/// Returns a  <see cref="IncidentSourceTypeLookupList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="IncidentSourceTypeLookupList"/> collection.</returns>
		public static IncidentSourceTypeLookupList GetIncidentSourceTypeLookupList()
		{
			IncidentSourceTypeLookupList lookupList = Session2.Instance().GetList(new DefaultCriteria(typeof(IncidentSourceTypeLookupList))) as IncidentSourceTypeLookupList;
			lookupList.RegisterToChannel(typeof(IncidentSourceType).Name);
			return lookupList;
		}
		#endregion Method GetIncidentSourceTypeLookupList

		#region GetIncidentSourceTypeLookupList SearchExpression

		/// <summary>
		/// Returns a <see cref="IncidentSourceTypeLookupList"/> collection.
		/// </summary>
		public static IncidentSourceTypeLookupList GetIncidentSourceTypeLookupList(Condition searchCondition)
		{
			IncidentSourceTypeLookupList lookupList = (IncidentSourceTypeLookupList)Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(IncidentSourceTypeLookupList)));
			lookupList.RegisterToChannel(typeof(IncidentSourceType).Name);
			return lookupList;
		}
		#endregion GetIncidentSourceTypeLookupList

		#region Method AddIncidentSourceType

		/// <summary>
		/// Adds a  <see cref="IncidentSourceType"/> to the database
		/// </summary>
		public static IncidentSourceType AddIncidentSourceType(string path)
		{
			IncidentSourceType cl = IncidentSourceType.NewIncidentSourceType();
			cl.CalculatedPath = path;
			// The path goes into CalculatedPath rather than Name, and the caller gets the saved
			// copy that Save returns.
			return cl.Save() as IncidentSourceType;
		}
		#endregion Method AddIncidentSourceType
		#endregion Startup methods
		
		#region Data Access
		protected override FieldCollection GetSelectFields()
		{
			return ROIncidentSourceType.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROIncidentSourceType.GetROIncidentSourceType(reader, textBased);
		}

		protected override string FetchContext	{ get { return typeof(IncidentSourceType).Name; } }
		
		/// <summary>
		/// Resolves to SelectIncidentSourceTypes.
		/// </summary>
		protected override string FetchSprocName { get { return "Select" + typeof(IncidentSourceType).Name + "s"; } }

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// Any other updated type yields null.
			if (updatedObject is IncidentSourceType)
				return ROIncidentSourceType.NewROIncidentSourceType(updatedObject as IncidentSourceType);
			else
				return null;
		}

		protected override void OnChannelNotification(EventBase evt)
		{	
			ChannelEvent cEvent = (ChannelEvent)evt;
			string name = cEvent.Name;
			if (name == "AssociatedToTemplate" || name == "DisassociatedFromTemplate")
			{
				// Both stay -1 when the event value is neither supported type, so no item is
				// touched unless one has ID -1.
				int id = -1;
				int templateID = -1;
				if (cEvent.Value is IncidentSourceType)
				{
					IncidentSourceType incidentSourceType = (IncidentSourceType)cEvent.Value;
					id = incidentSourceType.ID;
					templateID = incidentSourceType.IncidentTemplateID;
				}
				else if (cEvent.Value is IncidentTemplateAssignedSource)
				{
					IncidentTemplateAssignedSource incidentTemplateSource = (IncidentTemplateAssignedSource)cEvent.Value;
					id = incidentTemplateSource.ID;
					templateID = incidentTemplateSource.IncidentTemplateID;
				}
				
				ROIncidentSourceType incidentSourceTypeReference = ItemByID(id);
				if (incidentSourceTypeReference != null)
				{
					// Association applies the event's template ID; disassociation clears it to -1.
					incidentSourceTypeReference.UpdateTemplate(cEvent.Name == "AssociatedToTemplate" ? templateID : -1);
				}
			}

			// The base handler still runs for every event, handled here or not.
			base.OnChannelNotification(evt);
		}
		#endregion
	}
}
