/*
 * Escalation rules are persisted business objects: EscalationBase holds a rule's title,
 * description, active flag, serialized base condition and field list, module and type codes, and a
 * child collection of escalation points, and Escalation adds typed views and module lookups on
 * top. Rows are read either by column name or by position, and the positional order must match the
 * field list built by GetPropertiesForType. After the scalar values are read, AfterFetch runs and,
 * when mCanView is set, the points collection is loaded for this escalation. Saving sends the
 * scalar values as named parameters and then updates the points collection. The rule's module can
 * be read two ways: the stored ModuleKey, or DataModuleKey, derived from the first field's path.
 */
using System;
using System.Data;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;
using System.Text;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	///  Escalation rule business object ( no child class )
	/// </summary>
	[Serializable()]
	public class Escalation : EscalationBase
	{
        #region Private constructors

        /// <summary>
        /// Private constructor prevents creation of new instances
        /// </summary>
        private Escalation()
        {
            // A new escalation starts with an empty conjunction as its base condition and an empty
            // field list, so BaseCondition and Fields are non-null before any fetch, and Context
            // gives an empty string until a field is added.
            mBaseCondition = new Filters.Conditions.Conjunction();
            mFields = new FieldCollection();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Unique key of this escalation
        /// </summary>
        public string Context
        {
            get
            {
                // Only the Path of the first field counts; a null or empty field list gives an
                // empty string rather than throwing.
                if ((Fields != null) && (Fields.Count > 0))
                    return Fields[0].Path;

                return string.Empty;
            }
        }

        public string RootContext
        {
            // Takes the text before the first dot of Context: a first field path of
            // "Incident.Title" gives "Incident", a path with no dot is returned whole, and an
            // empty Context gives an empty string, since splitting an empty string yields one
            // empty element.
            get { return Context.Split(new char[] { '.' })[0]; }
        }

        public ModuleKey DataModuleKey
        {
            // Derives the module from the field paths rather than from the stored ModuleKey, so
            // the two can differ. With "Incident.Title" as the first field path, RootContext is
            // "Incident" and this returns ModuleKey.Incidents; with no fields it returns
            // ModuleKey.None.
            get { return GetModuleKey(RootContext); }
        }

        #endregion

        #region Properties

        public EscalationType EscalationType
        {
            // Casts the stored integer code to the enum; a code with no named member still casts
            // without error.
            get { return (EscalationType)base.EscalationType; }
            set { base.EscalationType = (int)value; }
        }

        /// <summary>
        /// Hides the base's protected integer ModuleKey with a public enum-typed view; both read
        /// and write m_ModuleKey, so setting a different value here marks the object dirty through
        /// the base setter.
        /// </summary>
        public new OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey ModuleKey
        {
            get { return (BusinessObjects.CommonTypes.ModuleKey)base.ModuleKey; }
            set { base.ModuleKey = (int)value; }
        }

		#endregion

        #region static methods

        /// <summary>
        /// Maps a module to the type name used as the root of field paths, the reverse of
        /// GetModuleKey for the ten modules listed; any other module, including None, gives an
        /// empty string. For example ModuleKey.Equipment gives "EquipmentItem", and
        /// GetModuleKey("EquipmentItem") returns ModuleKey.Equipment again.
        /// </summary>
        public static string GetContext(ModuleKey moduleKey)
        {
            switch (moduleKey)
            {
                case ModuleKey.Audits:
                    return "Audit";
                case ModuleKey.Customers:
                    return "Customer";
                case ModuleKey.Documents:
                    return "Document";
                case ModuleKey.Equipment:
                    return "EquipmentItem";
                case ModuleKey.Incidents:
                    return "Incident";
                case ModuleKey.People:
                    return "Person";
                case ModuleKey.Suppliers:
                    return "Supplier";
                case ModuleKey.Training:
                    return "TrainingEvent";
                case ModuleKey.Occurrences:
                    return "Occurrence";
                case ModuleKey.OccurrenceIncidents:
                    return "OccurrenceIncident";                
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Matching is case-sensitive and exact, so "incident" or an empty context gives
        /// ModuleKey.None.
        /// </summary>
        public static ModuleKey GetModuleKey(string context)
        {
            switch (context)
            {
                case "Audit":
                    return ModuleKey.Audits;
                case "Customer":
                    return ModuleKey.Customers;
                case "Document":
                    return ModuleKey.Documents;
                case "EquipmentItem":
                    return ModuleKey.Equipment;
                case "Incident":
                    return ModuleKey.Incidents;
                case "Person":
                    return ModuleKey.People;
                case "Supplier":
                    return ModuleKey.Suppliers;
                case "TrainingEvent":
                    return ModuleKey.Training;
                case "Occurrence":
                    return ModuleKey.Occurrences;
                case "OccurrenceIncident":
                    return ModuleKey.OccurrenceIncidents;
                default:
                    return ModuleKey.None;
            }
        }

        #endregion

        #region Accessories to SCs
        /// <summary>
        /// Rebuilt on every read, so each access returns a new list and repeats the
        /// implied-permission lookups.
        /// </summary>
        public IList AssociatedSercurableCommands
        {
            get { return FetchAssociatedSecurableCommands(); }

        }

        #region AssociatedSercurableCommands logic

        /// <summary>
        /// Chooses the securable commands tied to this escalation from its ModuleKey and its ID.
        /// Only Incidents and Documents escalations get entries; each group of IDs adds one main
        /// command followed by the commands ImpliedPermissions reports for it, so the main command
        /// is always first in a non-empty list. Any other module or unlisted ID gives an empty
        /// list, never null.
        /// </summary>
        private IList FetchAssociatedSecurableCommands()
        {
            ArrayList assocSecCmds = new ArrayList();

            if (ModuleKey == ModuleKey.Incidents || ModuleKey == ModuleKey.Documents)
            {
                switch (ID)
                {
                    case 28:
                    case 30:
                    case 32:
                    case 37:
                    case 42:
                    case 90:
                    case 92:
                    case 101:
                    case 102:
                        assocSecCmds.Add(SecurableCommandID.SubmitDocumentForApproval);
                        assocSecCmds.AddRange(ImpliedPermissions.GetImpliedPermissions(SecurableCommandID.SubmitDocumentForApproval));
                        break;
                    case 33:
                    case 38:
                    case 43:
                        assocSecCmds.Add(SecurableCommandID.EditDocument);//edit from security command
                        assocSecCmds.AddRange(ImpliedPermissions.GetImpliedPermissions(SecurableCommandID.EditDocument));
                        break;
                    case 34:
                    case 39:
                    case 44:
                        assocSecCmds.Add(SecurableCommandID.View);//view from security command
                        assocSecCmds.AddRange(ImpliedPermissions.GetImpliedPermissions(SecurableCommandID.View));
                        break;
                    case 50:
                    case 51:
                    case 52:
                    case 55:
                        assocSecCmds.Add(SecurableCommandID.MarkDocumentForReview);//mark for review from security command
                        assocSecCmds.AddRange(ImpliedPermissions.GetImpliedPermissions(SecurableCommandID.MarkDocumentForReview));
                        break;
                    case 62:
                    case 63:
                        assocSecCmds.Add(SecurableCommandID.RejectIncidentReport);
                        assocSecCmds.AddRange(ImpliedPermissions.GetImpliedPermissions(SecurableCommandID.RejectIncidentReport));                        
                        break;

                }
            }
            return assocSecCmds;
        }

        #endregion

        #endregion
        
        #region Factory Methods

		/// <summary>
		/// Returns an unsaved escalation with the constructor defaults: an empty conjunction
		/// condition, an empty field list and an empty points collection.
		/// </summary>
		static public Escalation NewEscalation()
		{
			return new Escalation();
		} //  end of factory method NewEscalation
        
		/// <param name="id">A System.Int32 value containing the ID value.</param>
        static public Escalation GetEscalation(int id)
        {
            // Loads through the session with a criteria object built from the ID and this type;
            // the result is cast directly, so a returned object of another type throws
            // InvalidCastException.
            return (Escalation)Session2.Instance().GetObject( new DefaultCriteria(id, typeof(Escalation)) );
        } //  end of factory method GetEscalation
        
		/// <summary>
		/// Reads the current row by position (textBased is false), so its columns must follow the
		/// order of GetSelectProperties; this path also reaches FetchChildren with load false,
		/// which calls DoGetLazyLoadData before the points are read.
		/// </summary>
		static internal Escalation GetEscalation(SafeDataReader reader)
		{
			Escalation result = new Escalation();
			result.Fetch(reader,false);
			return result;
		} //  end of factory method GetEscalation

        #endregion
        #region ApplySecurity

        /// <summary>
        /// Runs the base checks first, then sets mCanView to true whatever the base decided, so
        /// Fetch goes on to load the points whenever this has run before it.
        /// </summary>
        protected override void ApplySecurity()
        {
            base.ApplySecurity ();
			mCanView = true;
        }

        #endregion // ApplySecurity

    }  //  end of Escalation

    [Serializable()]
	/// <summary>
	///  Escalation rule base object class
	/// </summary>
	public abstract class EscalationBase : BacchusCachableBase
    {
        #region Fields
        protected string mTitle = string.Empty;  //  end of private field Title
        protected string mDescription = string.Empty;  //  end of private field Description
        protected bool mActive;  //  end of private field Active
        /// <summary>
        /// Both hold parsed objects; in the database they are text in the BaseFilter and Fields
        /// columns, converted by ConditionUtils and FieldCollectionUtils on read and write.
        /// </summary>
        protected Filters.Conditions.Condition mBaseCondition;  //  end of private field BaseCondition
        protected FieldCollection mFields;  //  end of private field Fields
        /// <summary>
        /// Module and escalation type are kept as raw ints here, with enum views in Escalation;
        /// both are read from the database as 16-bit values.
        /// </summary>
        protected int m_ModuleKey;  //  end of private field ModuleKey
        protected string mDataTypeName = string.Empty;  //  end of private field DataTypeName
        protected int m_EscalationType;  //  end of private field EscalationType

        /// <summary>
        /// Starts as a new empty collection so Points is non-null on new objects; FetchChildren
        /// replaces it with the stored points.
        /// </summary>
        [AutoObserve()]
        [AutoDispose()]
        protected EscalationPointsCollection mPoints = EscalationPointsCollection.NewEscalationPointsCollection();  //  Created by default.

        /// <summary>
        /// Set only from the Register column during a fetch and exposed read-only.
        /// </summary>
        protected int mRegister;
        #endregion  //  end of definition of private fields.

        #region Properties

        #region Active

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
		public virtual bool Active
		{
			get
			{
                return mActive;
			} //  end of method Get Active
			set
			{
                // Setters in this class assign and call MarkDirtyNotify only when the value
                // differs, so assigning the current value leaves the object clean.
                if (!value.Equals(mActive))
                {
					mActive = value;
					MarkDirtyNotify("Active",mActive);
				}
			} //  end of method Set Active
		} //  end of property Active

        #endregion

        #region Register

        public int Register
		{
			get
			{
				return mRegister;
			}
        }
        #endregion
        #region BaseCondition

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.AuditLogCustomComparison(typeof(OblaVo.Bacchus.BusinessObjects.CommonTypes.ConditionComparer))]
		public virtual Filters.Conditions.Condition BaseCondition
		{
			get
			{
                return mBaseCondition;
			} //  end of method Get BaseCondition
			set
			{
                // Compared with != on the condition type, so assigning a different instance marks
                // the object dirty even when its content matches, while edits made inside the
                // current instance never pass through this setter.
                if (value != mBaseCondition)
                {
					mBaseCondition = value;
					MarkDirtyNotify("BaseCondition",mBaseCondition);
				}
			} //  end of method Set BaseCondition
		} //  end of property BaseCondition

        #endregion

        #region Title

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
		public virtual string Title
		{
			get
			{
                return mTitle;
			} //  end of method Get Title
			set
			{
                if (value != mTitle)
                {
					mTitle = value;
					MarkDirtyNotify("Title",mTitle);
				}
			} //  end of method Set Title
		} //  end of property Title

        #endregion

        #region Description

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
		public virtual string Description
		{
			get
			{
                return mDescription;
			} //  end of method Get Description
			set
			{
                if (value != mDescription)
                {
					mDescription = value;
					MarkDirtyNotify("Description",mDescription);
				}
			} //  end of method Set Description
		} //  end of property Description

        #endregion

        #region Fields

		public virtual FieldCollection Fields
		{
			get
			{
                return mFields;
			} //  end of method Get Fields
			set
			{
                // As with BaseCondition, a new instance marks the object dirty but edits inside
                // the current collection bypass this setter; Context reads the first item of
                // whatever collection is set here.
                if (value != mFields)
                {
					mFields = value;
					MarkDirtyNotify("Fields",mFields);
				}
			} //  end of method Set Fields
		} //  end of property Fields

        #endregion

        #region ModuleKey

		/// <summary>
		/// Protected and integer-typed; outside code reaches it through Escalation's public
		/// enum-typed ModuleKey.
		/// </summary>
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
		protected virtual int ModuleKey
		{
			get
			{
                return m_ModuleKey;
			} //  end of method Get ModuleKey
			set
			{
                if (value != m_ModuleKey)
                {
					m_ModuleKey = value;
					MarkDirtyNotify("ModuleKey",m_ModuleKey);
				}
			} //  end of method Set ModuleKey
		} //  end of property ModuleKey

        #endregion

        #region DataTypeName

		public virtual string DataTypeName
		{
			get
			{
                return mDataTypeName;
			} //  end of method Get DataTypeName
			set
			{
                if (value != mDataTypeName)
                {
					mDataTypeName = value;
					MarkDirtyNotify("DataTypeName",mDataTypeName);
				}
			} //  end of method Set DataTypeName
		} //  end of property DataTypeName

        #endregion

        #region EscalationType

		public virtual int EscalationType
		{
			get
			{
                return m_EscalationType;
			} //  end of method Get EscalationType
			set
			{
                if (value != m_EscalationType)
                {
					m_EscalationType = value;
					MarkDirtyNotify("EscalationType",m_EscalationType);
				}
			} //  end of method Set EscalationType
		} //  end of property EscalationType

        #endregion

        #region Points

		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.XmlSerialization)]
		public virtual EscalationPointsCollection Points
		{
			get
			{
                return mPoints;
			} //  end of method Get Points
		} //  end of property Points

        #endregion

        #endregion  //  end of definition of Properties

        #region Static methods

		/// <summary>
		/// Lists the eleven columns selected for escalations, in the order FetchViaIndex reads
		/// them: ID at index 0 through Version at index 10.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType( "Escalation" );
		} //  end of method GetSelectProperties

        /// <summary>
        /// Prefixes each property name with typeName, so "Escalation" yields "Escalation.ID",
        /// "Escalation.Active" and so on; positional fetches rely on the order of these Add calls.
        /// </summary>
        protected static FieldCollection  GetPropertiesForType(string typeName)
        {
            FieldCollection retVal = new FieldCollection();

            retVal.Add(new Field(string.Format("{0}.ID", typeName)));
            retVal.Add(new Field(string.Format("{0}.Active", typeName)));
            retVal.Add(new Field(string.Format("{0}.BaseCondition", typeName)));
            retVal.Add(new Field(string.Format("{0}.Title", typeName)));
            retVal.Add(new Field(string.Format("{0}.Description", typeName)));
            retVal.Add(new Field(string.Format("{0}.Fields", typeName)));
            retVal.Add(new Field(string.Format("{0}.ModuleKey", typeName)));
            retVal.Add(new Field(string.Format("{0}.DataTypeName", typeName)));
            retVal.Add(new Field(string.Format("{0}.EscalationType", typeName)));
            retVal.Add(new Field(string.Format("{0}.Register", typeName)));            
            retVal.Add(new Field(string.Format("{0}.Version", typeName)));
            return retVal;
        }

        #endregion

        #region DataAccess

        /// <summary>
        /// Reads the scalar fields by name or by position, then calls AfterFetch, so children are
        /// loaded only after every scalar, including the ID, is set. The textBased flag is passed
        /// on to FetchChildren as its load argument.
        /// </summary>
        protected override void Fetch( SafeDataReader reader, bool textBased )
        {
            if (textBased) 
                FetchViaColumnNames(reader);
            else 
                FetchViaIndex(reader);

            AfterFetch();

            if (mCanView) 
                FetchChildren(textBased);
        }

        /// <summary>
        /// The base condition comes from the BaseFilter column and the module from Module, not from
        /// columns named after the properties.
        /// </summary>
        protected virtual void FetchViaColumnNames( SafeDataReader reader )
        {
            SetID( reader.GetInt32( "ID" ) );
            mActive = reader.GetBoolean( "Active" );
            mBaseCondition = ConditionUtils.DeserializeCondition( reader.GetString( "BaseFilter" ) );
			mTitle = reader.GetString( "Title" );
            mDescription = reader.GetString( "Description" );
            mFields = FieldCollectionUtils.DeserializeFieldCollection( reader.GetString( "Fields" ) );
            m_ModuleKey = reader.GetInt16( "Module" );
            mDataTypeName = reader.GetString( "DataTypeName" );
            m_EscalationType = reader.GetInt16( "EscalationType" );
            mRegister = reader.GetInt32("Register");
            // Copies 8 bytes of the Version column into VersionString, starting at offset 0 in
            // both.
            reader.GetBytes( "Version", 0, VersionString, 0, 8 );
        }

        /// <summary>
        /// Reads the same eleven values in the same order as FetchViaColumnNames; index 2 is the
        /// serialized base filter and index 5 the serialized field list.
        /// </summary>
        protected virtual void FetchViaIndex( SafeDataReader reader )
        {
            SetID( reader.GetInt32( 0 ) );
            mActive = reader.GetBoolean( 1 );
            mBaseCondition = ConditionUtils.DeserializeCondition( reader.GetString(2) );
            mTitle = reader.GetString(3);
            mDescription = reader.GetString(4);
            mFields = FieldCollectionUtils.DeserializeFieldCollection( reader.GetString(5) );
            m_ModuleKey = reader.GetInt16(6);
            mDataTypeName = reader.GetString(7);
            m_EscalationType = reader.GetInt16(8);
            mRegister = reader.GetInt32(9);            
            reader.GetBytes( 10, 0, VersionString, 0, 8 );
        }
        
        /// <summary>
        /// When load is false, as on the positional path, DoGetLazyLoadData runs first; the points
        /// are then fetched with this escalation as parent, replacing the default empty collection,
        /// and RegisterToObjects runs once the new collection is in place.
        /// </summary>
        protected virtual void FetchChildren( bool load )
        {
            if (!load)
                this.DoGetLazyLoadData();
             
            mPoints = EscalationPointsCollection.GetEscalationPointsCollection( this );
            RegisterToObjects();
        } //  end of method FetchChildren

        protected override void ReFetch()
        {
            // Reloads through the Fetch overload that takes this object's ID.
            Fetch(ID);
        }

        #endregion  //  end of DataAccess region

        #region Update

        /// <summary>
        /// Updates this object and all children.
        /// </summary>
        /// <param name="args">An <see cref="UpdateEventArgs"/> object containing the necessary event parameters for the function.</param>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            //Update child collections
            if (mPoints != null)
                mPoints.Update(this, args);
        }

        #region GetParameters stuff

        /// <summary>
        /// Delete reuses the base parameters unchanged; Modify passes the real ID, and any other
        /// update type is treated as an insert and passes the NothingOnInsert marker instead of an
        /// ID.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList @params = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
                @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@ID", ID ) );

			else // updateType == BusinessUpdateType.Insert
                @params.Add(  Bacchus.DataAccess.ConnectionFactory.GetParameter( "@ID", StoredProcedureSession.NothingOnInsert ) );

            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@Active", mActive ) );
            // The condition and the field list are serialized to text for @BaseFilter and @Fields;
            // the third argument on these calls is a StoredProcedureSession marker handed to
            // GetParameter.
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("@BaseFilter", ConditionUtils.SerializeCondition(mBaseCondition), StoredProcedureSession.NothingOnDbUpdate));
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@Title", mTitle, StoredProcedureSession.NothingOnEmptyStringOnDbUpdate ) );
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@Description", mDescription, StoredProcedureSession.NothingOnEmptyStringOnDbUpdate ) );
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter("@Fields", FieldCollectionUtils.SerializeCondition(mFields), StoredProcedureSession.NothingOnDbUpdate));
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@Module", m_ModuleKey, StoredProcedureSession.NothingOnMinIntOnDbUpdate ) );
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@DataTypeName", mDataTypeName, StoredProcedureSession.NothingOnEmptyStringOnDbUpdate ) );
            @params.Add(Bacchus.DataAccess.ConnectionFactory.GetParameter( "@EscalationType", m_EscalationType, StoredProcedureSession.NothingOnMinIntOnDbUpdate ) );            
            return  (IDataParameter[])@params.ToArray(typeof(IDataParameter) );
        } //  end of method GetParametersCollection

        
		#endregion  //  end of GetParameters stuff

        /// <summary>
        /// Copy all fileds except Primary Key value from argument.
        /// </summary>
        /// <param name="dbObj">Source object to copy its fields from.</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // A source that is not an EscalationBase is ignored and every field stays unchanged;
            // the ID is never copied. The base condition is taken through Clone(), so the source's
            // BaseCondition must be non-null, while the field list is assigned directly.
            EscalationBase source = dbObj as EscalationBase;

            if (source != null)
            {
                mActive = source.Active;
                mBaseCondition = source.BaseCondition.Clone();
                mTitle = source.Title;
                mDescription = source.Description;
                mFields = source.Fields;
                m_ModuleKey = source.ModuleKey;
                mDataTypeName = source.DataTypeName;
                m_EscalationType = source.EscalationType;
            }
        }

        #endregion  //  end of Update region

        #region ValidationRules

        protected override void CheckSimpleRules()
        {
            // Checks Description against a 200-character limit before the base rules run.
            CheckStringLength(mDescription, 200, "Description");
            base.CheckSimpleRules();
        }

        #endregion  //  end of ValidationRules region
        
    }  //  end of EscalationBase
}
