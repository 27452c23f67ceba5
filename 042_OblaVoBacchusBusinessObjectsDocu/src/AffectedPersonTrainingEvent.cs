/*
 * Loads the training events tied to a document's affected people, lets each one be flagged for
 * renewal, and saves it with an optional audit entry. The list runs a stored procedure inside a
 * transaction the caller supplies, and turns every row into an AffectedPersonTrainingEvent that is
 * marked as unchanged. SetToRenew only records a pending date and marks the object dirty.
 * DoUpdateThis later applies that date, resets the renewal flags and saves the object. When the
 * audit logger is installed, a clone taken before those changes and the saved object go to
 * AffectedPersonTrainingEventChangeSetGenerator, which writes the difference as XML.
 */
using System;
using System.Text;
using System.Data;
using System.Xml;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.ComponentModel;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	#region Audit Trail

	[Serializable()]
	public class AffectedPersonTrainingEvent : BacchusBusinessBase2
	{
		#region Member Variables

		/// <summary>
		/// Stays -1 until Fetch reads the TrainingEventID column.
		/// </summary>
		private int mTrainingEventID = -1;

		private string mTrainingEventTitle = string.Empty;

		/// <summary>
		/// Holds the pending renew-by date from SetToRenew until DoUpdateThis copies it into
		/// mRenewByDate. If the object is saved without a prior SetToRenew, DateTime.MaxValue is
		/// what gets copied.
		/// </summary>
		private DateTime mTempRenewByDate = DateTime.MaxValue;

		private bool mTrainingEventIsRenewable;

		/// <summary>
		/// Starts empty and is replaced by the RenewByDate column in Fetch.
		/// </summary>
		private SmartDate mRenewByDate = new SmartDate(true);

		private bool mIsRenewed;

        private string mPersonName = string.Empty;

		#endregion

		#region Private Methods and Constructors

		/// <summary>
		/// Changes no visible property. The date only reaches RenewByDateTime when the object is
		/// saved, and MarkDirty is what puts the object on that save path.
		/// </summary>
		internal void SetToRenew(DateTime renewByDate)
		{
			mTempRenewByDate = renewByDate;
			MarkDirty();
		}

		/// <summary>
		/// Private, so instances come only from GetAffectedPersonTrainingEvent.
		/// </summary>
		private AffectedPersonTrainingEvent()
		{
		}

		#endregion

		#region Properties

		public int TrainingEventID
		{
			get { return mTrainingEventID;}
		}

		public bool TrainingEventIsRenewable
		{
			get { return mTrainingEventIsRenewable;}
		}

		public string TrainingEventTitle
		{
			get { return mTrainingEventTitle;}
		}

		[Visibility(VisibilityTargets.TextBasedDeleteReason)]
		public bool IsRenewed
		{
			get { return mIsRenewed;}
		}

		[Visibility(VisibilityTargets.TextBasedDeleteReason)]
		public DateTime RenewByDateTime
		{
			get { return mRenewByDate.Date;}
		}

        public string PersonName
        {
            get { return mPersonName; }
        }

		#endregion

		#region Factory, Create and Fetch Methods

		/// <summary>
		/// The reader must already be positioned on a row that has every column Fetch reads.
		/// </summary>
		internal static AffectedPersonTrainingEvent GetAffectedPersonTrainingEvent(SafeDataReader reader)
		{
			AffectedPersonTrainingEvent pte = new AffectedPersonTrainingEvent();
			pte.Fetch(reader, true);
			return pte;
		}

		/// <summary>
		/// The textBased argument is not used here. MarkOld runs last, after all fields are loaded,
		/// so the object counts as an existing, unchanged record and a later save is an update.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.SetID(reader.GetInt32("ID"));
			mIsRenewed = reader.GetBoolean("IsRenewed");
			mRenewByDate = reader.GetSmartDate("RenewByDate",true);
			mTrainingEventID = reader.GetInt32("TrainingEventID");
			mTrainingEventIsRenewable = reader.GetBoolean("IsRenewable");
            mPersonName = reader.GetString("PersonName");
			mTrainingEventTitle = reader.GetString("Title");
			MarkOld();
		}

		#endregion

		#region Update Methods

		/// <summary>
		/// The clone must be taken before the three field assignments, so that origObj holds the
		/// state before renewal for the change set. For example, a fetched row with IsRenewable
		/// false ends up logged as going from False to True.
		/// </summary>
		protected override void DoUpdateThis(UpdateEventArgs args)
		{
			BusinessObjectAuditLogger logger = new BusinessObjectAuditLogger(ConnectionID);
			AffectedPersonTrainingEvent origObj = null;
			try
			{
				// When the logger is not installed, origObj stays null and no log entry is
				// written.
				if(logger.Installed)
				{
					logger.BeginTransaction();
					origObj = Clone() as AffectedPersonTrainingEvent;
				}
			
				mIsRenewed = false;
				mTrainingEventIsRenewable = true;
				mRenewByDate.Date = mTempRenewByDate;
				base.DoUpdateThis(args);
				
				if(logger.Installed)
				{
					// The entry is keyed by the training event ID and not this record's ID. The
					// old and new objects are passed on to the change-set generator.
					logger.PopulateLogEntry(SessionID,TrainingEventID,ModuleKey.Training,FriendlyName,SecurableObjectType.TRAINING,
						origObj,this,new AffectedPersonTrainingEventChangeSetGenerator());
					logger.CommitTransaction();
				}
			}
			catch(Exception ex)
			{
				// Any failure, from the save itself or from logging, rolls back the logger
				// transaction and rethrows the exception.
				logger.RollbackTransaction();
				throw ex;
			}
		}

		/// <summary>
		/// The parameter names must match those the update command expects. RenewByDate is sent
		/// through DBValue, so an empty SmartDate is converted by that property.
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			ArrayList paramList = new ArrayList();

			paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@TrainingEventID", mTrainingEventID, -1));
			paramList.Add(ConnectionFactory.GetParameter("@IsRenewed", mIsRenewed));
			paramList.Add(ConnectionFactory.GetParameter("@IsRenewable", mTrainingEventIsRenewable));
			paramList.Add(ConnectionFactory.GetParameter("@RenewByDate", mRenewByDate.DBValue));

			return (IDataParameter[])(paramList.ToArray(typeof(IDataParameter)));
		}

		#endregion

		#region Implementation

		protected override void ReFetch()
		{
		}

		protected override void CheckConcurrency(BacchusBusinessBase parent, BacchusBusinessBase serverState)
		{
		}

		/// <summary>
		/// The training event title serves as the name shown in audit entries.
		/// </summary>
		public override string FriendlyName
		{
			get	{ return mTrainingEventTitle; }
		}
		#endregion
	}

	/// <summary>
	/// Builds an XML change set that is shaped like a training event's changes, with one attendee
	/// nested under an Attendees collection.
	/// </summary>
	public class AffectedPersonTrainingEventChangeSetGenerator : XmlChangeSetGenerator
	{
		#region Constants

		private const string CTrainingEventTypeName = "OblaVo.Bacchus.BusinessObjects.Training.TrainingEvent";

		private const string CIsRenewablePropertyName = "IsRenewable";
		private const string CBoolTypeName = "System.Boolean";

		private const string CFromElementName = "from";
		private const string CTOElementName = "to";

		private const string CAttendeesCollectionTypeName = "OblaVo.Bacchus.BusinessObjects.Training.AttendeesCollection";
		private const string CAttendeesPropertyName = "Attendees";

		private const string CAttendeeTypeName = "OblaVo.Bacchus.BusinessObjects.Training.Attendee";

		#endregion

		#region Overrides

		/// <summary>
		/// Both states are cast without a null check, so both must be AffectedPersonTrainingEvent
		/// instances. The root element's name and id come from the new state's event title and
		/// event ID.
		/// </summary>
		protected override XmlNode DoGenerateChangeSet(object oldState, object newState, Type type)
		{
			AffectedPersonTrainingEvent oldPTE = oldState as AffectedPersonTrainingEvent;
			AffectedPersonTrainingEvent newPTE = newState as AffectedPersonTrainingEvent;

			XmlNode node = mXmlDoc.CreateElement("changes");

			//create the type name attr
			XmlAttribute att = mXmlDoc.CreateAttribute("typeName");
			att.Value = CTrainingEventTypeName;
			node.Attributes.Append(att);

			//create the name attr
			att = mXmlDoc.CreateAttribute("name");
			att.Value = newPTE.TrainingEventTitle;
			node.Attributes.Append(att);

			//create the typeid attr
			att = mXmlDoc.CreateAttribute("id");
			att.Value = newPTE.TrainingEventID.ToString();
			node.Attributes.Append(att);

			//Check whether is renewable
			if(oldPTE.TrainingEventIsRenewable != newPTE.TrainingEventIsRenewable)
			{
				XmlNode isRenChangeNode = mXmlDoc.CreateElement("propertyChange");
				XmlAttribute isRenNameAtt = mXmlDoc.CreateAttribute("name");
				isRenNameAtt.Value = CIsRenewablePropertyName;
				isRenChangeNode.Attributes.Append(isRenNameAtt);
				
				XmlAttribute isRenTypeAtt = mXmlDoc.CreateAttribute("typeName");
				isRenTypeAtt.Value = CBoolTypeName;
				isRenChangeNode.Attributes.Append(isRenTypeAtt);
				
				XmlElement fromNode = mXmlDoc.CreateElement(CFromElementName);
				fromNode.AppendChild(mXmlDoc.CreateTextNode(oldPTE.TrainingEventIsRenewable.ToString()));
				
				isRenChangeNode.AppendChild(fromNode);
				
				XmlElement toNode = mXmlDoc.CreateElement(CTOElementName);
				toNode.AppendChild(mXmlDoc.CreateTextNode(newPTE.TrainingEventIsRenewable.ToString()));

				isRenChangeNode.AppendChild(toNode);

				node.AppendChild(isRenChangeNode);
			}
			//Add attendees collection
			node.AppendChild(GetAttendeesCollectionChangeNode(oldPTE,newPTE,type));

			return node;
		}
		#endregion

		#region Implemenation

		/// <summary>
		/// Wraps exactly one attendee change element in a collectionChanges element named
		/// Attendees.
		/// </summary>
		private XmlNode GetAttendeesCollectionChangeNode(AffectedPersonTrainingEvent oldPTE, AffectedPersonTrainingEvent newPTE, Type type)
		{
			XmlNode node = mXmlDoc.CreateElement("collectionChanges");
			XmlAttribute att = mXmlDoc.CreateAttribute("typeName");
			att.Value = CAttendeesCollectionTypeName;
			node.Attributes.Append(att);

			att = mXmlDoc.CreateAttribute("name");
			att.Value = CAttendeesPropertyName;
			node.Attributes.Append(att);

			//get each child node (there will only be one in this situation)
			node.AppendChild(GetAttendeeChangedNode(oldPTE,newPTE,type));
			return node;
		}

		/// <summary>
		/// The attendee element uses PersonName and this record's own ID. Its children come from
		/// the new object's runtime properties: ignored properties are skipped, collection and
		/// plain properties are handled separately, and only non-null results are appended.
		/// </summary>
		private XmlNode GetAttendeeChangedNode(AffectedPersonTrainingEvent oldPTE, AffectedPersonTrainingEvent newPTE, Type type)
		{
			XmlNode node = mXmlDoc.CreateElement("changes");

			//create the type name attr
			XmlAttribute att = mXmlDoc.CreateAttribute("typeName");
			att.Value = CAttendeeTypeName;
			node.Attributes.Append(att);

			//create the name attr
			att = mXmlDoc.CreateAttribute("name");
			att.Value = newPTE.PersonName;
			node.Attributes.Append(att);

			//create the typeid attr
			att = mXmlDoc.CreateAttribute("id");
			att.Value = newPTE.ID.ToString();
			node.Attributes.Append(att);

			//now cycle through all the properties and check for changes
			XmlNode propNode = null;

			foreach(PropertyDescriptor pDesc in TypeDescriptor.GetProperties(newPTE))
			{
				if(!IgnoreProperty(pDesc))
				{
					if(IsCollection(pDesc))
					{
						propNode = ProcessCollectionProperty(oldPTE,newPTE,pDesc);
					}
					else
					{
						propNode = ProcessProperty(oldPTE,newPTE,pDesc);
					}
					if(propNode != null)
					{
						node.AppendChild(propNode);
					}
				}
			}

			return node;
		}

		#endregion
	}

	#endregion

	#region List

	[Serializable()]
	public class AffectedPersonTrainingEventsList : BacchusRootCollectionBase2
	{
		#region Constructors

		private AffectedPersonTrainingEventsList()
		{
		}

		#endregion

		#region Factory/Fetch Methods

		/// <summary>
		/// Passing the transaction through the criteria lets the read take part in the caller's
		/// open transaction.
		/// </summary>
		public static AffectedPersonTrainingEventsList GetAffectedPersonTrainingEventsList(int documentID, IDbTransaction trans)
		{
			//Session Managed here...
			return Session2.Instance().GetList(new AffectedPersonTrainingEventsCriteria(documentID, trans)) as AffectedPersonTrainingEventsList;
		}
		
		protected override void DataPortal_Fetch(object criteria)
		{
			AffectedPersonTrainingEventsCriteria c = criteria as AffectedPersonTrainingEventsCriteria;
			Fetch(c);
		}

		private void Fetch(AffectedPersonTrainingEventsCriteria criteria)
		{
			AdoHelper ado = AdoHelper.CreateHelper(Provider);
			// The stored procedure receives the caller's transaction and the document ID as its
			// single argument.
			SafeDataReader reader = new SafeDataReader(ado.ExecuteReader(criteria.mTransaction,"SelectAffectedPersonTrainingEventsByDocumentID", criteria.mDocumentID));

			try
			{
				// The outer loop moves through every result set with NextResult, so rows from all
				// of them are added, not just the first.
				do
				{
					while(reader.Read())
					{
						Add(PopulateObject(reader));
					}
				}
				while(reader.NextResult());
			}
			finally
			{
				// The reader is closed even when building an object from a row throws.
				reader.Close();
			}
		}

		#endregion

		#region Implementation

		protected override FieldCollection GetSelectFields()
		{
			return null;
		}

		/// <summary>
		/// Each row is turned into an object through the reader factory, which also marks it as
		/// old.
		/// </summary>
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return AffectedPersonTrainingEvent.GetAffectedPersonTrainingEvent(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return null;
		}

		protected override string GetFetchContext()
		{
			return "";
		}

		#endregion

		#region Criteria

		[Serializable()]
		private class AffectedPersonTrainingEventsCriteria: CriteriaBase
		{
			/// <summary>
			/// These fields are public so that the list's Fetch can read them directly.
			/// </summary>
			public IDbTransaction mTransaction;

			public int mDocumentID = -1;

			public AffectedPersonTrainingEventsCriteria(int documentID, IDbTransaction trans)
                : base(typeof(AffectedPersonTrainingEventsList))
			{
				mDocumentID = documentID;
				mTransaction = trans;
			}
		}

		#endregion
	}

	#endregion
}
