using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Represents a <see cref="BacchusAuditableBase"/> derived object which defines a wizard template.
    /// </summary>
    /// <remarks>The class holds the name, the description, the module and the <see cref="WizardDefinition"/>
    /// defining the data content of the template.
    /// This class serializes its "WizardDefinition" member that describes the <see cref="WizardTemplate"/>
    /// inside the BLOB of the database, which allows the template's definition to be as complex and
    /// elaborate as desired</remarks>
    [Serializable()]
    public class WizardTemplate : BacchusAuditableBase
    {
        #region Attributes
        private OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey mModuleKey;

        [AutoObserve, AutoDispose]
        private WizardDefinition mWizardData;

        private IncidentWizardTemplateModule mWizardModule;
        
        private const int NameLength = 200;
        private const int DescriptionLength = 2000;
        private String mName = string.Empty;
        private String mDescription = string.Empty;
        #endregion Attributes
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        private WizardTemplate() : base()
        {
            this.mWizardData = new WizardDefinition();
            this.mModuleKey = ModuleKey.Incidents;
            this.RegisterToObjects();
        }
        /// <summary>
        /// Copy-constructor. Same treatment as the .ctor
        /// </summary>
        /// <param name="template">a reference to the <see cref="WizardTemplate"/> to serve as initial
        /// values of the instance</param>
        private WizardTemplate(WizardTemplate template) : this()
        {
            base.SetID(Session2.NewID);
            this.CopyFromExistingTemplate(template);
        }
        /// <summary>
        /// Copies all values from an existing <see cref="WizardTemplate"/> onto the this template,
        /// but still maintains this object's identification isolated and distinct from
        /// the existing instance (i.e. is a unique object in all except values)
        /// </summary>
        /// <param name="existingTemplate">the existing template to copy from</param>
        private void CopyFromExistingTemplate(WizardTemplate existingTemplate)
        {
            this.mName = existingTemplate.Name;
            this.mDescription = existingTemplate.Description;
            this.mModuleKey = existingTemplate.ModuleKey;
            this.mWizardModule = existingTemplate.WizardModule;
            this.mWizardData.CopyFromExisting(existingTemplate.WizardData);
        }
        /// <summary>
        /// Same as the .ctor
        /// </summary>
        /// <param name="ID">the ID of the newly allocated instance</param>
        private WizardTemplate(int ID) : this()
        {
            base.SetID(ID);
        }
        #endregion Constructors
        #region Properties
        /// <summary>
        /// Gets or sets the name of the template
        /// </summary>
        [Visibility(VisibilityTargets.Create | VisibilityTargets.Edit)]
        public String Name
		{
			get { return this.mName; }
			set
			{
				// The template is marked dirty only on an actual change; assigning the same value
				// leaves it clean.
				if (value != this.mName)
				{
					this.mName = value;
					this.MarkDirtyNotify("Name", this.mName, string.Empty);
				}
			}
		}
        /// <summary>
        /// Gets or sets the description of the template
        /// </summary>
        [Visibility(VisibilityTargets.Create | VisibilityTargets.Edit)]
        public String Description
        {
            get { return this.mDescription; }
            set
            {
                if (value != this.mDescription)
                {
                    this.mDescription = value;
                    this.MarkDirtyNotify("Description", this.mDescription, string.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the name of the module for which to associate this template
        /// </summary>
        [Visibility(VisibilityTargets.Create | VisibilityTargets.Edit)]
        public ModuleKey ModuleKey
        {
            get { return this.mModuleKey; }
            set
            {
                if (value != this.mModuleKey)
                {
                    this.mModuleKey = value;
                    this.MarkDirtyNotify("ModuleKey", this.mModuleKey, string.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets an instance of the <see cref="WizardDefinition"/> defning
        /// the content of the data sheet
        /// </summary>
        [Traverse, Visibility(VisibilityTargets.Create | VisibilityTargets.Edit)]
        public WizardDefinition WizardData
        {
            get { return this.mWizardData; }
            set
            {
                if (value != this.mWizardData)
                {
                    this.mWizardData = value;
                    this.MarkDirtyNotify("WizardData", this.mWizardData, string.Empty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="IncidentWizardTemplateModule"/> to associate
        /// this template with
        /// </summary>
        [Visibility(VisibilityTargets.Create | VisibilityTargets.Edit)]
        public IncidentWizardTemplateModule WizardModule
        {
            get { return this.mWizardModule; }
            set
            {
                if (value != this.mWizardModule)
                {
                    this.mWizardModule = value;
                    this.MarkDirtyNotify("WizardModule", this.mWizardModule, string.Empty);
                }
            }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Marks the entire object dirty (need update on server)
        /// </summary>
        public void MarkDirty()
        {
            base.MarkDirty();
        }
        /// <summary>
        /// Checks to see if another template of the same module has the same name
        /// </summary>
        /// <returns>true if the name is already used, false otherwise</returns>
        private bool CheckNameUnique()
        {
            Condition c1 = ConditionUtils.GetUniqueNameCondition("WizardTemplate", this.mName, this.ID);
            // ModuleKey is compared as its int value, matching how it is written in
            // GetParametersCollection.
            Condition c2 = new SimpleCondition("WizardTemplate.ModuleKey", Operator.EqualTo, new object[] { (int)this.mModuleKey });
            RecordsCount rc = RecordsCount.GetRecordsCount(
                new Conjunction(new Condition[] { c1, c2 }), "WizardTemplate");
            return rc.Count > 0;
        }
        public override string ToString()
        {
            return "WizardTemplate/" + this.ID.ToString();
        }
        /// <summary>
        /// Identity is the ID alone: two instances with the same ID are equal even when their names
        /// or definitions differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (null != obj && null != (obj as WizardTemplate)) ?
                (this.ID.Equals((obj as WizardTemplate).ID)) : false;
        }
        /// <summary>
        /// object.Equals handles null on either side before calling the Equals override, so
        /// comparing against null never throws.
        /// </summary>
        public static bool operator ==(WizardTemplate itemA, WizardTemplate itemB)
        {
            return (object.Equals(itemA, itemB));
        }
        public static bool operator !=(WizardTemplate itemA, WizardTemplate itemB)
        {
            return !(itemA == itemB);
        }
        /// <summary>
        /// Hashes the same ID-based string as ToString, which keeps it consistent with Equals. ID
        /// 42 hashes "WizardTemplate/42".
        /// </summary>
        public override int GetHashCode()
        {
            return ("WizardTemplate/" + this.ID.ToString()).GetHashCode();
        }
        #endregion Methods
        #region Factory methods
        /// <summary>
        /// Returns a new <see cref="WizardTemplate"/> instance
        /// </summary>
        /// <returns>a reference to the newly allocated object</returns>
        public static WizardTemplate NewWizardTemplate()
        {
            // The ID is allocated from Session2 up front, before the object is ever saved.
            return new WizardTemplate(Session2.NewID);
        }
        /// <summary>
        /// Creates a <see cref="WizardTemplate"/> instance from another <see cref="WizardTemplate"/>,
        /// but treats it as a new instance
        /// </summary>
        /// <param name="template">a reference to the <see cref="WizardTemplate"/> to copy from</param>
        /// <returns>a brand new reference to the <see cref="WizardTemplate"/> instance</returns>
        public static WizardTemplate NewWizardTemplate(WizardTemplate template)
        {
            return new WizardTemplate(template);
        }
		/// <summary>
		/// Returns a <see cref="WizardTemplate"/> based on its <b>Id</b> parameter.
		/// </summary>
		/// <param name="ID">is the identification of persisted object</param>
        /// <returns>And instance of the <see cref="WizardTemplate"/> object</returns>
		public static WizardTemplate GetWizardTemplate(int ID)
		{
            BacchusBusinessBase2.DefaultCriteria criteria =
                new BacchusBusinessBase2.DefaultCriteria(ID, typeof(WizardTemplate));
            return Session2.Instance().GetObject(criteria) as WizardTemplate;
		}
        /// <summary>
        /// Instantiates a <see cref="WizardTemplate"/> instance from a data reader
        /// </summary>
        /// <param name="reader">the <see cref="SafeDataReader"/> instance</param>
        /// <returns>a reference to the <see cref="WizardTemplate"/> instance</returns>
        internal static WizardTemplate GetWizardTemplate(SafeDataReader reader)
        {
            WizardTemplate obj = new WizardTemplate();
            obj.Fetch(reader, false);
            return obj;
        }
        /// <summary>
        /// Initializes the <see cref="WizardTemplate"/> instance from a <see cref="SafeDataReader"/>
        /// </summary>
        /// <param name="reader">the <see cref="SafeDataReader"/> instance</param>
        /// <param name="textBased">whether the columns are read by name rather than by ordinal</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                this.SetID(reader.GetInt32("ID"));
                this.mName = reader.GetString("Name");
                this.mDescription = reader.GetString("Description");
                // The int is cast to ModuleKey as read, with no range check.
                this.mModuleKey = (ModuleKey)reader.GetInt32("ModuleKey");
                // WizardDefinition is sent as a binary blob
                using (MemoryStream stream = new MemoryStream())
                {
                    byte[] buffer = new byte[8192];
                    long len;
                    long pos = 0;
                    // Reads the BLOB in 8192-byte chunks until GetBytes returns 0, advancing pos
                    // by the count actually read. A 20000-byte BLOB arrives as 8192, 8192 and 3616
                    // bytes, then 0 ends the loop.
                    while ((len = reader.GetBytes("WizardDefs", pos, buffer, 0, buffer.Length)) > 0)
                    {
                        stream.Write(buffer, 0, (int)len);
                        pos += len;
                    }
                    this.mWizardData = DeserializeWizardData(stream);
                }
                this.mWizardModule = (IncidentWizardTemplateModule)reader.GetInt32("WizardModule");
                // Copies exactly 8 bytes of the Version column into VersionString.
                reader.GetBytes("Version", 0, this.VersionString, 0, 8);
            }
            else
            {
                this.SetID(reader.GetInt32(0));
                this.mName = reader.GetString(1);
                this.mDescription = reader.GetString(2);
                this.mModuleKey = (ModuleKey)reader.GetInt32(3);
                // WizardDefinition is sent as a binary blob
                using (MemoryStream stream = new MemoryStream())
                {
                    byte[] buffer = new byte[8192];
                    long len;
                    long pos = 0;
                    // Ordinal reads assume the column order ID, Name, Description, ModuleKey,
                    // WizardDefs, WizardModule, Version. Reordering the query's columns breaks
                    // this branch but not the name-based one.
                    while ((len = reader.GetBytes(4, pos, buffer, 0, buffer.Length)) > 0)
                    {
                        stream.Write(buffer, 0, (int)len);
                        pos += len;
                    }
                    this.mWizardData = DeserializeWizardData(stream);
                }
                this.mWizardModule = (IncidentWizardTemplateModule)reader.GetInt32(5);
                reader.GetBytes(6, 0, this.VersionString, 0, 8);
            }
            // Runs after mWizardData has been replaced by the fetched definition, just as the
            // constructor runs it after creating its default one.
            this.RegisterToObjects();
			// mOID is set from the fetched ID before MarkOld so the loaded object carries its
			// persisted identity.
			this.mOID = this.ID;

			this.MarkOld();
        }
        #endregion Factory methods
        #region Data Access
		/// <summary>
		/// Processes the update values of the <see cref="WizardTemplate"/> object
		/// </summary>
        /// <param name="args">A reference to the event-specific, user defined, event arguments</param>
		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
            // When any property has changed, the whole object is marked dirty before the base
            // update runs.
            if (this.IsDirty)
            {
                this.MarkDirty();
            }
            base.DoBeforeUpdate(args);
		}
        /// <summary>
        /// Performs the actual insert or update operation on the object
        /// </summary>
        /// <param name="helper">the <see cref="AdoHelper"/> instance to wrap</param>
        /// <param name="args">the event arguments</param>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            base.DoInsertUpdate(helper, args);
            // The "Added" event is recorded after the base write for both inserts and updates.
            args.AddEvent(typeof(WizardTemplate).Name, "Added");
        }
        protected override void ReFetch()
        {
            this.Fetch(this.ID);
        }
        #endregion Data Access
        #region Business Rules
        protected override void CheckDelayedRules()
        {
            this.BrokenRules.Assert("NameNotUnique",
                "The name specified for the WizardTemplate was not unique", "Name", this.CheckNameUnique());
            base.CheckDelayedRules();
        }
        protected override void CheckSimpleRules()
        {
            // A name of only whitespace counts as missing. Name must be non-null, because both the
            // rules and the parameters call Trim on it.
            this.BrokenRules.Assert("NoNameSpecified",
                "You must specify a name for the WizardTemplate", "Name", this.mName.Trim().Length == 0);
            // Length is measured after Trim, matching the trimmed value that is saved. A
            // 205-character name with 10 trailing spaces passes as 195.
            this.BrokenRules.Assert("NameLengthExceeded",
                string.Format("The name specified has exceeded the maximum length of {0}", NameLength),
                    "Name", (this.mName.Trim().Length > NameLength));
            this.BrokenRules.Assert("DescriptionLengthExceeded",
                string.Format("The description specified has exceeded the maximum length of {0}", DescriptionLength),
                    "Description", (this.mDescription.Trim().Length > DescriptionLength));
            this.BrokenRules.Assert("NoDataSpecified",
                "You must supply a WizardDefinition for the WizardTemplate", "WizardData", this.mWizardData == null);
            base.CheckSimpleRules();
        }
        #endregion Business Rules
        #region Data Access Helpers
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
			// Delete uses only the base parameters. @ID is sent for Modify only, never for an
			// insert.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);
            ArrayList inputs = new ArrayList();
			if (updateType == BusinessBaseUpdateType.Modify)
            {
		        inputs.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            inputs.Add(ConnectionFactory.GetParameter("@Name", this.mName.Trim(), string.Empty, "Sql"));
            inputs.Add(ConnectionFactory.GetParameter("@Description", this.mDescription.Trim(), string.Empty, "Sql"));
            inputs.Add(ConnectionFactory.GetParameter("@ModuleKey", (int)this.mModuleKey, string.Empty, "Sql"));
            // Serialize WizardDefinition as a binary blob
			BinaryFormatter fmt = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				fmt.Serialize(stream, this.mWizardData);
				// ToArray copies the whole buffer regardless of the stream position, so no rewind
				// is needed here.
				inputs.Add(ConnectionFactory.GetParameter("@WizardDefs", stream.ToArray(), null, "Sql"));
			}
            inputs.Add(ConnectionFactory.GetParameter("@WizardModule", (int)this.mWizardModule, -1, "Sql"));
            return (IDataParameter[])inputs.ToArray(typeof(IDataParameter));
        }
        #endregion Data Access Helpers
        #region BacchusSecureableBaseObject
        public override string FriendlyName
        {
            get
            { 
                return this.Name; 
            }
        }
        /// <summary>
        /// Checks whether the current WizardTemplate instance has a field that groups all fields of the current
        /// template into an absolute-parent group that easely identify names.
        /// </summary>
        /// <param name="groupName">is the name of the group included in the WizardTemplate definition to search
        /// for.</param>
        /// <returns>true if the Current WizardTemplate defines the name of the container, false otherwise.</returns>
        public bool ContainsFieldInGroup(string groupName)
        {
            // Relies on mWizardData being non-null, which the constructor and Fetch both ensure.
            return this.mWizardData.Pages.ContainsFieldInGroup(groupName);
        }
        /// <summary>
        /// Restores the <see cref="WizardDefinition"/> from the BLOB read from the database
        /// </summary>
        /// <param name="stream">the stream holding the BLOB</param>
        /// <returns>the deserialized definition, or an empty one if the BLOB is empty</returns>
        private WizardDefinition DeserializeWizardData(MemoryStream stream)
        {
            // An empty BLOB yields a fresh empty WizardDefinition, so a fetched template never
            // holds a null mWizardData.
            if (stream.Length > 0)
            {
                // BLOB isn't empty, deserialize data to retrieve WizardDefinition
                BinaryFormatter fmt = new BinaryFormatter();
                // After the chunked writes the stream sits at its end, so it must be rewound
                // before deserializing, or Deserialize would start past the data.
                stream.Seek(0, SeekOrigin.Begin);
                return (WizardDefinition)fmt.Deserialize(stream);
            }
            // BLOB is empty, create new (empty) WizardDefinition
            return new WizardDefinition();
        }
        #endregion
        /// <summary>
        /// Despite the name, values flow from dbObj into this instance. mWizardData is taken by
        /// reference, not copied as in CopyFromExistingTemplate. Nothing happens if dbObj is not a
        /// WizardTemplate.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            WizardTemplate obj = dbObj as WizardTemplate;
            if(obj != null)
            {
                this.mName = obj.Name;
                this.mDescription = obj.Description;
                this.mModuleKey = obj.ModuleKey;
                this.mWizardData = obj.WizardData;
                this.mWizardModule = obj.WizardModule;
            }
        }
        protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get
            {
                return OblaVo.Bacchus.Security.Common.SecurableObjectType.WizardTemplate;
            }
        }
        protected override ModuleKey Module
        {
            get
            {
                // Always Incidents, independent of the ModuleKey property.
                return ModuleKey.Incidents;
            }
        }
    }
}
