/*
 * Represents one editable incident source type: on top of the managed list item base it adds a
 * link to an incident template, a numbering sequence ID and a mandatory field set ID, each
 * starting at -1. Instances come from the session by ID or by path, or from a data reader during
 * list fetches, where Fetch reads the extra columns either by name or by position. On insert, a
 * backslash-separated Name makes DoInsertUpdate create the missing segments of that path instead
 * of inserting one row. A modify that changes the template ID adds an association event to the
 * update args, using the event names that IncidentSourceTypeLookupList reacts to. After each
 * update the security cache is cleared when a cache service is present and the object is valid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using CSLA;
using CSLA.Data;

using Observer;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// IncidentSourceType (editable, ManagedListItem).
	/// </summary>
	[Serializable()]
	public class IncidentSourceType : ManagedListItemBase
	{
		#region Constructors

		/// <summary>
		/// Parameterless form used only by the reader factory, which then fills every field through
		/// Fetch.
		/// </summary>
		private IncidentSourceType()
		: base (true) 
		{
			// Prevent direct creation.
		}

		/// <summary>
		/// Used by NewIncidentSourceType with a fresh ID from Session2.NewID.
		/// </summary>
		private IncidentSourceType(int ID)
		: base(ID, true)  
		{
			// Prevent direct creation.
		}
		#endregion

		#region Properties

		#region Property IncidentMandatoryFieldSetID

		/// <summary>
		/// -1 means no linked mandatory field set; like the other setters here, assigning the value
		/// already held neither marks the object dirty nor raises a change notification.
		/// </summary>
		private int mIncidentMandatoryFieldSetID = -1;
		

		/// <summary>
		/// Gets and sets the IncidentMandatoryFieldSetID.<br/>
		/// If value is -1 then there is no association.
		/// </summary>
		public int IncidentMandatoryFieldSetID
		{
			get
			{
				return mIncidentMandatoryFieldSetID;
			}
			set
			{
				if (value != mIncidentMandatoryFieldSetID)
				{
					mIncidentMandatoryFieldSetID = value;
					MarkDirtyNotify("IncidentMandatoryFieldSetID", mIncidentMandatoryFieldSetID);
				}
			}
		}

		#endregion Property IncidentMandatoryFieldSetID
		#region Property IncidentNumberingSequenceID

		/// <summary>
		/// -1 until set; Fetch reads it from IncidentNumberDefinitionID, and
		/// GetParametersCollection writes it to a parameter of that name, not one matching the
		/// property.
		/// </summary>
		private int mIncidentNumberingSequenceID = -1;
		

		/// <summary>
		/// Gets and sets the IncidentNumberingSequenceID.
		/// </summary>
		public int IncidentNumberingSequenceID
		{
			get
			{
				return mIncidentNumberingSequenceID;
			}
			set
			{
				if (value != mIncidentNumberingSequenceID)
				{
					mIncidentNumberingSequenceID = value;
					MarkDirtyNotify("IncidentNumberingSequenceID", mIncidentNumberingSequenceID);
				}
			}
		}

		#endregion Property IncidentNumberingSequenceID
		#region IncidentTemplateID

		private int mIncidentTemplateID = -1;
		/// <summary>
		/// Display name of the linked template, set only by Fetch and CopyValuesTo; assigning
		/// IncidentTemplateID leaves it unchanged.
		/// </summary>
		private string mIncidentTemplateName = "";

		/// <summary>
		/// Gets and sets the <see cref="IncidentTemplate"/> ID.
		/// </summary>
		/// <see cref="IncidentTemplateName"/>
		public int IncidentTemplateID
		{
			get
			{
				return mIncidentTemplateID;
			}
			set
			{
				if (value != mIncidentTemplateID)
				{
					mIncidentTemplateID = value;
					MarkDirtyNotify("IncidentTemplateID", mIncidentTemplateID);
				}
			}
		}

		/// <summary>
		/// Gets the Name regarding the <see cref="IncidentTemplateID"/>.
		/// </summary>
		/// <see cref="IncidentTemplateID"/>
		[Visibility(VisibilityTargets.ViewOnly)]
		[SystemKeyField("IncidentTemplateID")]
		public string IncidentTemplateName
		{
			get
			{
				return mIncidentTemplateName;
			}
		}

		#endregion IncidentTemplateID

		#endregion Properties
		
		#region Factory Methods
		/// <summary>
		/// Factory method. Creates a new <see cref="IncidentSourceType"/>.
		/// </summary>
		/// <returns>A reference to the created <see cref="IncidentSourceType"/>.</returns>
		public static IncidentSourceType NewIncidentSourceType()
		{
			return new IncidentSourceType(Session2.NewID);
		}
		#endregion

		#region Factory Methods

		public static IncidentSourceType GetIncidentSourceType(int id)
		{
			// The as cast yields null when the session returns anything other than an
			// IncidentSourceType.
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof (IncidentSourceType))) as IncidentSourceType;
		}
		public static IncidentSourceType GetIncidentSourceType(string path)
		{	
			return Session2.Instance().GetObject(new PathCriteria(path, typeof (IncidentSourceType))) as IncidentSourceType;
		}
		
		internal static IncidentSourceType GetIncidentSourceType(SafeDataReader reader)
		{	
			IncidentSourceType item = new IncidentSourceType();
			// false selects the ordinal branch of Fetch.
			item.Fetch(reader, false);
			return item;
		}

		#endregion
		
		#region Required for Full Fetch
		
		/// <summary>
		/// Appends four fields after the base managed-list fields; the ordinal branch of Fetch
		/// reads positions 8 to 11 in this same order, so a change here must be matched there.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			FieldCollection fields = ManagedListItemBase.GetSelectProperties(typeof(IncidentSourceType).Name, true);
			fields.Add(@"IncidentSourceType.IncidentTemplateID");
			fields.Add(@"IncidentSourceType.IncidentTemplateID.Name");
			fields.Add(@"IncidentSourceType.IncidentNumberingSequenceID");
			fields.Add(@"IncidentSourceType.IncidentMandatoryFieldSetID");
			return fields;
		}
		
		#endregion

		#region Data Access

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch(reader, textBased);
			// Name-based reads; the numbering sequence comes from the IncidentNumberDefinitionID
			// column.
			if (textBased)
			{
			mIncidentTemplateID = reader.GetInt32("IncidentTemplateID");
			mIncidentTemplateName = reader.GetString("IncidentTemplateName");
			mIncidentNumberingSequenceID = reader.GetInt32("IncidentNumberDefinitionID");
			mIncidentMandatoryFieldSetID = reader.GetInt32("IncidentMandatoryFieldSetID");
			} else {
			mIncidentTemplateID = reader.GetInt32(8);
			mIncidentTemplateName = reader.GetString(9);
			mIncidentNumberingSequenceID = reader.GetInt32(10);
			mIncidentMandatoryFieldSetID = reader.GetInt32(11);
			}
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// A Name containing backslashes, such as A\B\C, is treated as a path: rather than
			// inserting one row, this creates whichever segments do not exist yet, each under the
			// previous one, and adopts the ID of the last.
			string[] childValues = this.Name.Split(new char[] { '\\' });
			if (childValues.Length > 1)
			{
				IncidentSourceType incidentSourceType = null;
				int index = -1;
				// Walks from the last index down to 0 and stops at the first lookup whose ID is
				// positive; index stays -1 if none is found. For A\B\C where only the lookup at
				// i=0 succeeds, index becomes 0 and segments B and C are created next.
				for (int i = childValues.Length - 1; i > -1; i--)
				{
					incidentSourceType = IncidentSourceType.GetIncidentSourceType(PathUtils.GetPathFromStringArray(childValues, i));
					if (incidentSourceType.ID > 0)
					{
						index = i;
						break;
					}
				}

				for (int i = index + 1; i < childValues.Length; i++)
				{
					
					int parentID = this.ParentID;
					// On the first pass the parent is the found item if its ID is above -1,
					// otherwise this object's own ParentID; on later passes it is the item saved
					// in the previous pass.
					if (incidentSourceType.ID > -1)
					{
						parentID = incidentSourceType.ID;
					}
					incidentSourceType = IncidentSourceType.NewIncidentSourceType();
					incidentSourceType.SetParentID(parentID);
					incidentSourceType.Name = childValues[i];
					// The saved copy returned by Save replaces the local reference, so the next
					// segment is parented on its ID.
					incidentSourceType = incidentSourceType.Save() as IncidentSourceType;
				}
				// The base insert is skipped: this object takes the ID of the last created segment
				// instead of writing its own row.
				SetID(incidentSourceType.ID);
				return;
			}

			base.DoInsertUpdate(helper, args);
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// args.ServerObject holds the stored state, so comparing its template ID with the
			// local one detects a change; the event name follows the new value, -1 giving
			// DisassociatedFromTemplate.
			base.DoModifyUpdate(helper, args);
			IncidentSourceType type = (IncidentSourceType)args.ServerObject;

			if (type.IncidentTemplateID != this.mIncidentTemplateID)
				args.AddEvent(typeof(IncidentSourceType).Name, (mIncidentTemplateID > -1) ? "AssociatedToTemplate" : "DisassociatedFromTemplate");

		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);
			// Values flow from dbObj into this instance; a dbObj of another type leaves the four
			// fields as they were.
			IncidentSourceType otherObj = dbObj as IncidentSourceType;
			if (otherObj != null)
			{
				mIncidentTemplateID = otherObj.IncidentTemplateID;
				mIncidentTemplateName = otherObj.IncidentTemplateName;
				mIncidentNumberingSequenceID = otherObj.IncidentNumberingSequenceID;
				mIncidentMandatoryFieldSetID = otherObj.IncidentMandatoryFieldSetID;
			}
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Deletes send only the base parameters; inserts and modifies add the template and
			// numbering IDs, and the mandatory field set ID is not among them.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);
			
			ArrayList paramsCol = new ArrayList(base.GetParametersCollection(updateType));

			paramsCol.Add(ConnectionFactory.GetParameter("@IncidentTemplateID", mIncidentTemplateID, -1, "Sql"));
			paramsCol.Add(ConnectionFactory.GetParameter("@IncidentNumberDefinitionID", mIncidentNumberingSequenceID, -1, "Sql"));
			return (IDataParameter[])paramsCol.ToArray(typeof(IDataParameter));
		}

		
		protected override void DoAfterUpdate(UpdateEventArgs args)
		{
			base.DoAfterUpdate(args);

			// Runs after the base handling of every update.
			ResetXpoSecurityCache();
        }

		#endregion

		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.INCIDENTSOURCETYPE; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Incidents; }
		}

		private void ResetXpoSecurityCache()
		{
			// Skipped when no cache service is registered or the object is not valid.
			if (XpoDataPortalCacheLocator.Service != null && this.IsValid)
				XpoDataPortalCacheLocator.Service.ClearSecurity(ServerConnectionRetriever.GetConnection(this.ConnectionID));
		}
	}
}
