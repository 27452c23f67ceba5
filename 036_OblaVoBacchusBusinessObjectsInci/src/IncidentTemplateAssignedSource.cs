#region Using Directives

using System;
using CSLA;
using CSLA.Data;
using Observer;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using GotDotNet.ApplicationBlocks.Data;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	#region IncidentTemplateAssignedSources

	/// <summary>
	/// IncidentTemplateAssignedSources is an editable class representing a source type on which
	/// there is a relation between the incident template and the source type.
	/// </summary>
	[Serializable()]
	public class IncidentTemplateAssignedSource : BacchusBusinessBase, IAssignedItem
	{
		#region Business Methods

		/// <summary>
		/// Constructor
		/// </summary>
		private IncidentTemplateAssignedSource()
		{
			// It is marked as a child, so it is saved only through its parent collection.
			MarkAsChild();
		}

		private IncidentTemplateAssignedSource(int sourceTypeID)
			: this()
		{
			// The ID is the source type ID and ParentID is the template, so one row joins a source
			// and a template.
			SetID(sourceTypeID);
		}

		private string mSourceDescription = string.Empty;

		/// <summary>
		/// Get/Set the full description of the source to which a template is to be assigned
		/// </summary>
		[VisibilityAttribute(VisibilityTargets.Administration)]
		public string SourceDescription
		{
			get
			{
				return mSourceDescription;
			}
			set
			{
				mSourceDescription = value;
			}
		}

		/// <summary>
		/// Get the name (without the family stuff) of the source
		/// </summary>
		public string SourceName
		{
			get
			{
				return PathUtilities.GetPathLeaf(SourceDescription);
			}
		}

		/// <summary>
		/// Get the ID of the template to which this source is to be assigned
		/// </summary>
		public int IncidentTemplateID
		{
			get
			{
				return ParentID;
			}
		}

		#region Base Class Overrides
		/// <summary>
		/// Get a description of the object's current state.
		/// </summary>
		/// <returns>The type name, parent ID and ID of the object.</returns>
		public override string ToString()
		{
			return this.GetType().Name + "/" + ParentID.ToString() + "/" + ID.ToString();
		}

		/// <summary>
		/// Get the hashcode for this object
		/// </summary>
		public override int GetHashCode()
		{
			// The hash uses the same type/parent/ID text as ToString, so two objects for the same
			// source and template hash alike.
			return (this.GetType().Name + "/" + ParentID.ToString() + "/" + ID.ToString()).GetHashCode();
		}
		#endregion

		#endregion

		#region Factory Methods

		internal static IncidentTemplateAssignedSource NewIncidentTemplateAssignedSource()
		{
			return new IncidentTemplateAssignedSource();
		}

		internal static IncidentTemplateAssignedSource NewIncidentTemplateAssignedSource(int sourceTypeID)
		{
			return new IncidentTemplateAssignedSource(sourceTypeID);
		}

		internal static IncidentTemplateAssignedSource GetIncidentTemplateAssignedSource(SafeDataReader reader)
		{
			IncidentTemplateAssignedSource incidentTemplateAssignedSource = new IncidentTemplateAssignedSource();
			incidentTemplateAssignedSource.Fetch(reader);
			return incidentTemplateAssignedSource;
		}
		#endregion

		#region Data Access

		private void Fetch(SafeDataReader reader)
		{
			SetParentID(reader.GetInt32("IncidentTemplateID"));
			SetID(reader.GetInt32("ID"));
			mSourceDescription = reader.GetString("SourceDescription");

			MarkOld();
		}

		/// <summary>
		/// Insert an instance of this class.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			int check;
			// The check reads the source row first. No row means the source was deleted, and a
			// positive value means it already has a template. Either case breaks a rule and throws
			// BacchusConcurrencyException, which rolls back the transaction.
			using (SafeDataReader reader =
				new SafeDataReader(helper.ExecuteReader(args.Transaction, "CheckSourceForTemplateID", new object[] { ID })))
			{
				if (reader.Read())
				{
					check = reader.GetInt32(0);
				}
				else
				{
					check = int.MinValue;
				}
			}
			if (check == int.MinValue)
			{
				BrokenRules.Assert(this.GetType().Name + "Deleted", string.Format("The item {0} has been deleted by another user", FriendlyName), "ObjectConcurrency", true);
			}
			else if (check > 0)
			{
				BrokenRules.Assert(this.GetType().Name + "Assigned", string.Format("The source {0} has already been assigned a template by another user", FriendlyName), "ObjectConcurrency", true);
			}

			if (this.IsValid)
			{
				helper.ExecuteNonQuery(args.Transaction, "AssignTemplateToSource", new object[] { ID, IncidentTemplateID });

				args.AddEvent("IncidentSourceType", string.Format("{0}{1}", "AssociatedToTemplate", ID),
					new SourceEventInfo { EventName = "AssociatedToTemplate", EventSource = this });
			}
			else
			{
				throw new BacchusConcurrencyException();
			}
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Unassigning goes by source ID only, so it clears that source's template whatever the
			// parent is.
			helper.ExecuteNonQuery(args.Transaction, "UnassignTemplateFromSourceBySourceID", new object[] { ID });

			args.AddEvent("IncidentSourceType", string.Format("{0}{1}", "DisassociatedFromTemplate", ID),
				new SourceEventInfo { EventName = "DisassociatedFromTemplate", EventSource = this });
		}

		#endregion

		#region Server Side Methods

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				// Finds the matching server copy under the parent template by source ID; a parent
				// that is not an IncidentTemplate throws.
				return ((parentServerObject as IncidentTemplate).IncidentTemplateAssignedSourcesCollection.ItemByID(ID));
			}
			return null;
		}

		#endregion

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria();
		}

		#region Criteria
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Criteria() : base(typeof(IncidentTemplateAssignedSource)) { }
		}
		#endregion

		#region IBacchusBusinessObject Members

		#region Base Class Overridables
		/// <summary>
		/// Left empty: the row is only reloaded through the parent collection.
		/// </summary>
		protected override void ReFetch()
		{
		}
		#endregion

		public override string FriendlyName
		{
			get { return SourceDescription; }
		}

		#endregion

		#region IAssignedItem Members

		public string Description
		{
			get { return SourceDescription; }
		}

		public string Name
		{
			get { return SourceName; }
		}

		#endregion
	}
	#endregion
}
