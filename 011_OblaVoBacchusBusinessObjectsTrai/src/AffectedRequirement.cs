/*
 * Loads one person's competency requirement row together with the training evidence linked to it,
 * and later saves only the evidence link and its two dates. An instance is built from a data
 * reader by GetAffectedRequirement, which calls Fetch and marks it old (existing). A caller then
 * assigns Evidence, built from a training event and an attendee, which marks the object dirty. On
 * update, DoUpdateThis copies the evidence values into the fields that GetParametersCollection
 * reads, and accepts only a Modify. When the audit logger is installed, the update runs inside the
 * logger's transaction. AffectedRequirementChangeSetGenerator then records the change as nested
 * XML: person, competencies, competency, requirements and requirement.
 */
using System;

using System.Data;
using System.Collections;
using System.Reflection;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.People;
using OblaVo.Bacchus.Traceability;
using OblaVo.Bacchus.DataAccess;

using System.Xml;
using System.ComponentModel;

using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Training {
	[Serializable()]
	public class AffectedRequirement : BacchusBusinessBase2
    {
        /// <summary>
        /// Holds -1 while no evidence is linked, and DoUpdateThis sets it back to -1 when Evidence
        /// is null.
        /// </summary>
        private int                             mEvidenceID = -1;
        private string                          mEvidenceTitle = string.Empty;
        /// <summary>
        /// Passing true to the CSLA SmartDate constructor treats an empty date as the minimum date,
        /// and Fetch keeps the same setting by passing EmptyIsMin back.
        /// </summary>
        private SmartDate                       mScheduledDate = new SmartDate( true );
        private SmartDate                       mCompletedDate = new SmartDate( true );
        private int                             mPersonID = -1;
        private string                          mPersonName = string.Empty;
        private int                             mCompetencyID = -1;
        private string                          mCompetencyTitle = string.Empty;
        private string                          mRequirementTitle = string.Empty;
        
        /// <summary>
        /// Fetch does not load this. It stays null until the internal setter runs, and a null value
        /// at update time clears all four evidence fields.
        /// </summary>
        private AffectedRequirementEvidence        mEvidence;
        
        #region Constructors

        /// <summary>
        /// Private, so instances come only from the factory method.
        /// </summary>
        private AffectedRequirement() { /* require use of factory method */ }

        /// <summary>
        /// Sets just the identifier; every other field keeps its declared default.
        /// </summary>
        private AffectedRequirement( int ID )
            : base()
        {
            base.SetID( ID );
        }

        public int EvidenceID
        {
            get { return mEvidenceID; }
        }

        [Visibility( VisibilityTargets.ListView )]
        [SystemKeyField( "EvidenceID" )]
        public string EvidenceTitle
        {
            get { return mEvidenceTitle; }
        }

        public string RequirementTitle
        {
            get { return mRequirementTitle; }
        }

        public int PersonID
        {
            get { return mPersonID; }
        }

        public string PersonName
        {
            get { return mPersonName; }
        }

        public int CompetencyID
        {
            get { return mCompetencyID; }
        }

        public string CompetencyTitle
        {
            get { return mCompetencyTitle; }
        }

        /// <summary>
        /// With an empty SmartDate whose empty-is-min setting is true, this returns
        /// DateTime.MinValue rather than failing.
        /// </summary>
        [Visibility( VisibilityTargets.ListView )]
        public DateTime ScheduledDateTime
        {
            get { return mScheduledDate.Date; }
        }

        /// <summary>
        /// Text form of the date, which is an empty string when no date is set.
        /// </summary>
        public string ScheduledDate
        {
            get { return mScheduledDate.Text; }
        }

        [Visibility( VisibilityTargets.ListView )]
        public DateTime CompletedDateTime
        {
            get { return mCompletedDate.Date; }
        }

        public string CompletedDate
        {
            get { return mCompletedDate.Text; }
        }

        /// <summary>
        /// Setting this only stores the evidence and marks the object dirty. EvidenceID,
        /// EvidenceTitle and the two dates keep their old values until DoUpdateThis copies them
        /// over.
        /// </summary>
        internal AffectedRequirementEvidence
                        Evidence
        {
            get { return mEvidence; }
            set
            {
                mEvidence   = value;
                MarkDirty();
            }
        }

        #endregion

        #region Factory Methods

		/// <summary>
		/// Fetch ignores the textBased flag, so passing true here has no effect on which columns
		/// are read.
		/// </summary>
		internal static AffectedRequirement GetAffectedRequirement(SafeDataReader reader) 
		{
			AffectedRequirement	item = new AffectedRequirement();
			item.Fetch(reader, true);
			return item;
		}
		
		#endregion

        #region Server Methods - ReFetch
   
        /// <summary>
        /// Reads every column by name, so the reader must supply ID, PersonID, PersonName,
        /// CompetencyID, CompetencyTitle, Title, EvidenceID, EvidenceTitle, ScheduledDate and
        /// CompletedDate. The requirement title comes from the plain Title column.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.SetID(reader.GetInt32("ID"));
            mPersonID = reader.GetInt32("PersonID");
            mPersonName = reader.GetString("PersonName");
            mCompetencyID = reader.GetInt32("CompetencyID");
            mCompetencyTitle = reader.GetString("CompetencyTitle");
            mRequirementTitle = reader.GetString("Title");
            mEvidenceID = reader.GetInt32("EvidenceID");
            mEvidenceTitle = reader.GetString("EvidenceTitle");
            mScheduledDate = reader.GetSmartDate("ScheduledDate", mScheduledDate.EmptyIsMin);
            mCompletedDate = reader.GetSmartDate("CompletedDate", mCompletedDate.EmptyIsMin);

            // Marks the object as existing rather than new. This matters because
            // GetParametersCollection rejects every update type except Modify.
            MarkOld();
        }

        /// <summary>
        /// Does nothing, so no values are reloaded after a save.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region Concurrency

        /// <summary>
        /// Skips the concurrency comparison entirely and returns at once.
        /// </summary>
        protected override void CheckConcurrency( BacchusBusinessBase parent, BacchusBusinessBase serverState )
        {
            // only portion of this object saved 
            return;
        }

        #endregion

        #region Friendly Methods
            
        /// <summary>
        /// The person's name also serves as the entry name in the audit log written by
        /// DoUpdateThis.
        /// </summary>
        public override string FriendlyName
        {
            get { return mPersonName; }
        }
        
        /// <summary>
        /// Applies the pending evidence and then runs the base update. When auditing is installed,
        /// both happen inside the logger's transaction, and a change set is built from the before
        /// and after states.
        /// </summary>
        protected override void DoUpdateThis( UpdateEventArgs args )
        {
            BusinessObjectAuditLogger   logger = new BusinessObjectAuditLogger( base.ConnectionID );
            AffectedRequirement   priot = null;

            try
            {
                if ( logger.Installed )
                {
                    logger.BeginTransaction();
                    // The clone is taken before the evidence fields are overwritten, so it holds
                    // the old values for comparison. Without an installed logger it stays null,
                    // and no log entry is written.
                    priot   = Clone() as AffectedRequirement;
                }

                // Example: with Evidence null, EvidenceID becomes -1, the title becomes empty, and
                // both dates get empty text. Otherwise all four values are taken from the evidence
                // object.
                mEvidenceID     = ( mEvidence != null ) ? mEvidence.EvidenceID : -1;
                mEvidenceTitle  = ( mEvidence != null ) ? mEvidence.EvidenceTitle : "";
                mScheduledDate.Text = ( mEvidence != null ) ? mEvidence.ScheduledDate : "";
                mCompletedDate.Text = ( mEvidence != null ) ? mEvidence.CompletedDate : "";

                // Runs only after the fields are refreshed, so the update sees the new evidence
                // values.
                base.DoUpdateThis( args );

                if ( logger.Installed )
                {
                    // The entry is keyed to this person's ID under the Admin module, as a Person
                    // object. It passes the prior clone and the current object to the
                    // requirement-specific change set generator.
                    logger.PopulateLogEntry(    SessionID,
                                                PersonID,
                                                ModuleKey.Admin,
                                                this.FriendlyName,
                                                SecurableObjectType.Person,
                                                priot,
                                                this,
                                                new AffectedRequirementChangeSetGenerator() );
                    logger.CommitTransaction();
                }
            }
            catch( Exception ex )
            {
                // Any failure, whether in the update or in logging, rolls back the logger's
                // transaction and then rethrows.
                logger.RollbackTransaction();
                throw ex;
            }
        }

        #endregion
        
        #region Overrides

        /// <summary>
        /// Only Modify is supported, and insert or delete throws NotImplementedException. The
        /// parameters are the row ID, the evidence ID and the two dates. CSLA's SmartDate.DBValue
        /// gives DBNull for an empty date.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
        {
            ArrayList pc = new ArrayList();
            if( updateType != BusinessBaseUpdateType.Modify )
                throw new NotImplementedException( "Cannot insert or delete affected requirement" );

            pc.Add( ConnectionFactory.GetParameter( "@ID", base.ID, -1, "Sql" ) );
            pc.Add( ConnectionFactory.GetParameter( "@EvidenceID", mEvidenceID, -1, "Sql" ) );
            pc.Add( ConnectionFactory.GetParameter( "@ScheduledDate", mScheduledDate.DBValue, null, "Sql" ) );
            pc.Add( ConnectionFactory.GetParameter( "@CompletedDate", mCompletedDate.DBValue, null, "Sql" ) );

            return pc.ToArray( typeof( IDataParameter ) ) as IDataParameter[];
        }

        #endregion
    }

    /// <summary>
    /// Used for placing data back on an instance of the affected 
    /// requirement as trainee attends (as necessary proof of evidence)
    /// </summary>
    [Serializable()]
    public class AffectedRequirementEvidence
    {
        /// <summary>
        /// Plain value holder: the constructor fills all four fields, and nothing changes them
        /// afterwards.
        /// </summary>
        private int               mEvidenceID = -1;
        private string            mEvidenceTitle = string.Empty;
        private string            mScheduledDate = string.Empty;
        private string            mCompletedDate = string.Empty;

        public AffectedRequirementEvidence(TrainingEvent tEvent, Attendee attendee)
        {
            // The evidence ID is the attendee's ID, not the training event's. The title and both
            // dates come from the event as text.
            mEvidenceID = attendee.ID;
            mEvidenceTitle = tEvent.Title;
            mScheduledDate = tEvent.ScheduledDate;
            mCompletedDate = tEvent.CompletedDate;
        }

        public int EvidenceID
        {
            get { return mEvidenceID; }
        }
        public string EvidenceTitle
        {
            get { return mEvidenceTitle; }
        }
        public string ScheduledDate
        {
            get { return mScheduledDate; }
        }
        public string CompletedDate
        {
            get { return mCompletedDate; }
        }
    }

    /// <summary>
    /// Builds the audit XML for one AffectedRequirement as a fixed chain of nested nodes. Only the
    /// innermost requirement node compares properties.
    /// </summary>
    public class AffectedRequirementChangeSetGenerator : XmlChangeSetGenerator
    {
        /// <summary>
        /// Fixed type names written into the typeName attributes of each level.
        /// </summary>
        private const string CPersonTypeName                = "OblaVo.Bacchus.BusinessObjects.People.Person";
        private const string CCompetenciesCollectionTypeName = "OblaVo.Bacchus.BusinessObjects.People.PersonCompetenciesCollection";
        private const string CCompetenciesPropertyName      = "Competencies";
        private const string CCompetencyTypeName            = "OblaVo.Bacchus.BusinessObjects.People.PersonCompetency";
        private const string CRequirementsCollectionTypeName = "OblaVo.Bacchus.BusinessObjects.People.PersonRequirementsCollection";
        private const string CRequirementPropertyName       = "Requirements";
        private const string CRequirementTypeName           = "OblaVo.Bacchus.BusinessObjects.People.PersonRequirement";

        /// <summary>
        /// The new state must be an AffectedRequirement: any other type makes the as-cast yield
        /// null, and reading PersonName then throws. The root node's name and id describe the
        /// person.
        /// </summary>
        protected override XmlNode DoGenerateChangeSet( object oldState, object newState, Type type )
        {
            AffectedRequirement     oldRequirement    = oldState as AffectedRequirement;
            AffectedRequirement     newRequirement    = newState as AffectedRequirement;
            
            XmlNode changes  = mXmlDoc.CreateElement( "changes" );
            
            XmlAttribute typeNameAtt = mXmlDoc.CreateAttribute( "typeName" );
            typeNameAtt.Value = CPersonTypeName;
            changes.Attributes.Append( typeNameAtt );

            XmlAttribute nameAtt = mXmlDoc.CreateAttribute( "name" );
            nameAtt.Value = newRequirement.PersonName;
            changes.Attributes.Append( nameAtt );

            XmlAttribute IDAtt = mXmlDoc.CreateAttribute( "id" );
            IDAtt.Value = newRequirement.PersonID.ToString();
            changes.Attributes.Append( IDAtt );

            changes.AppendChild( GetCompetenciesCollectionChangeNode( oldRequirement, newRequirement, type ) );

            return changes;
        }

        /// <summary>
        /// Wraps the single competency node in a collection node named after the Competencies
        /// property.
        /// </summary>
        private XmlNode GetCompetenciesCollectionChangeNode(AffectedRequirement oldState, AffectedRequirement newState, Type type)
        {
            XmlNode node = mXmlDoc.CreateElement( "collectionChanges" );

            XmlAttribute typeNameAtt = mXmlDoc.CreateAttribute( "typeName" );
            typeNameAtt.Value = CCompetenciesCollectionTypeName;
            node.Attributes.Append( typeNameAtt );
            
            XmlAttribute nameAtt = mXmlDoc.CreateAttribute( "name" );
            nameAtt.Value = CCompetenciesPropertyName;
            node.Attributes.Append( nameAtt );

            node.AppendChild( GetCompetencyChangeNode( oldState, newState, type ) );

            return node;
        }

        /// <summary>
        /// Describes the competency by its title and ID taken from the new state.
        /// </summary>
        private XmlNode GetCompetencyChangeNode(AffectedRequirement oldState, AffectedRequirement newState, Type type)
        {
            XmlNode node = mXmlDoc.CreateElement( "changes" );

            XmlAttribute typeNameAtt = mXmlDoc.CreateAttribute( "typeName" );
            typeNameAtt.Value = CCompetencyTypeName;
            node.Attributes.Append( typeNameAtt );
            
            XmlAttribute nameAtt = mXmlDoc.CreateAttribute( "name" );
            nameAtt.Value = newState.CompetencyTitle;
            node.Attributes.Append( nameAtt );

            XmlAttribute IDAtt = mXmlDoc.CreateAttribute( "id" );
            IDAtt.Value = newState.CompetencyID.ToString();
            node.Attributes.Append( IDAtt );

            node.AppendChild( GetRequirementsCollectionChangeNode( oldState, newState, type ) );

            return node;
        }

        /// <summary>
        /// Wraps the single requirement node in a collection node named after the Requirements
        /// property.
        /// </summary>
        private XmlNode GetRequirementsCollectionChangeNode(AffectedRequirement oldState, AffectedRequirement newState, Type type)
        {
            XmlNode node = mXmlDoc.CreateElement( "collectionChanges" );

            XmlAttribute typeNameAtt = mXmlDoc.CreateAttribute( "typeName" );
            typeNameAtt.Value = CRequirementsCollectionTypeName;
            node.Attributes.Append( typeNameAtt );
            
            XmlAttribute nameAtt = mXmlDoc.CreateAttribute( "name" );
            nameAtt.Value = CRequirementPropertyName;
            node.Attributes.Append( nameAtt );

            node.AppendChild( GetRequirementChangeNode( oldState, newState, type ) );

            return node;
        }

        /// <summary>
        /// The requirement node takes its name from RequirementTitle, while its id attribute is
        /// filled from CompetencyID.
        /// </summary>
        private XmlNode GetRequirementChangeNode(AffectedRequirement oldState, AffectedRequirement newState, Type type)
        {
            XmlNode node = mXmlDoc.CreateElement( "changes" );

            XmlAttribute typeNameAtt = mXmlDoc.CreateAttribute( "typeName" );
            typeNameAtt.Value = CRequirementTypeName;
            node.Attributes.Append( typeNameAtt );
            
            XmlAttribute nameAtt = mXmlDoc.CreateAttribute( "name" );
            nameAtt.Value = newState.RequirementTitle;
            node.Attributes.Append( nameAtt );

            XmlAttribute IDAtt = mXmlDoc.CreateAttribute( "id" );
            IDAtt.Value = newState.CompetencyID.ToString();
            node.Attributes.Append( IDAtt );

            XmlNode changeNode = null;

            // Walks every property of the new state that TypeDescriptor reports. Properties that
            // IgnoreProperty rejects are skipped. Collection properties go to
            // ProcessCollectionProperty and the rest to ProcessProperty. A result is appended only
            // when it is not null.
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties( newState ))
            {
                if ( IgnoreProperty( descriptor ) )
                    continue;

                if ( IsCollection( descriptor ) )
                    changeNode = ProcessCollectionProperty( oldState, newState, descriptor );
                else
                    changeNode = ProcessProperty( oldState, newState, descriptor );

                if ( changeNode != null )
                    node.AppendChild( changeNode );
            }

            return node;
        }
    }
}
