/*
 * WizardTemplate is a business object for a wizard template: name, description, module key, wizard
 * module, intro and finish text, and a collection of page definitions. It is loaded through
 * Session2 by ID, or from a data reader whose columns Fetch reads by name or by position before it
 * loads the pages. Saving runs through the base update pipeline. GetParametersCollection supplies
 * the SQL parameters, and DoUpdateChildCollections saves the pages after the template row. A copy
 * factory clones another template under a new ID, and FilteredPages is a lazily built view that is
 * filtered again on each read and each notification.
 */
using System;
using System.Data;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using System.Xml.Serialization;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using System.Reflection;
using System.Text;

using Observer;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;

using Conjunction = OblaVo.Filters.Conditions.Conjunction;
using SimpleCondition = OblaVo.Filters.Conditions.SimpleCondition;
using Session2 = OblaVo.CSLAUtils.Session.Session2;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards
{
	/// <summary>
	/// A business object representing an WizardTemplate record
	/// </summary>
	[Serializable]
	public class WizardTemplate : BacchusAuditableBase
	{
		#region Constants
		
		/// <summary>
		/// Maximum trimmed lengths checked by CheckSimpleRules; for example, a name that is 201
		/// characters after trimming breaks NameLengthExceeded.
		/// </summary>
		private const int NameLength=200;
		private const int DescriptionLength=2000;
		
		#endregion
		#region State fields
		private String mName 						= String.Empty;
		private String mDescription 				= String.Empty;
		/// <summary>
		/// Set to Incidents by the constructor. The uniqueness check also matches on it, so the
		/// same name can exist under different module keys.
		/// </summary>
		private ModuleKey mModuleKey;
		private IncidentWizardTemplateModule mWizardModule;
		private String mIntroText                   = String.Empty;
		private String mFinishText                  = String.Empty;
		/// <summary>
		/// CopyFromExistingTemplate calls GetPage(0) on a freshly created collection, so it depends
		/// on that collection already holding a page numbered 0.
		/// </summary>
		[AutoObserve]
		[AutoDispose]
		private WizardPageDefinitionCollection mPageDefinitions              = WizardPageDefinitionCollection.NewWizardPageDefinitionCollection();

        /// <summary>
        /// The view is neither serialized nor undoable. It is null after deserialization or
        /// CopyValuesTo, and FilteredPages rebuilds it on demand.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
	    private WizardPageFilteredList mFilteredPages;
        #endregion

        #region Constructor
        /// <summary>
        /// Assigns no ID; NewWizardTemplate, the copy constructor and Fetch set one.
        /// </summary>
        public WizardTemplate()
		{
			mModuleKey = ModuleKey.Incidents;
			RegisterToObjects();
		}

        /// <summary>
        /// Chaining to this() sets the defaults first. The fresh session ID then makes the copy
        /// unequal to its source, because Equals compares IDs.
        /// </summary>
        private WizardTemplate(WizardTemplate template) : this()
        {
            SetID(Session2.NewID);
            CopyFromExistingTemplate(template);
        }

        /// <summary>
        /// Scalars are copied first. Pages numbered above 0 are cloned and added, while page 0 is
        /// not added again: only its fields are cloned into the new collection's own page 0. For
        /// example, source pages 0, 1 and 2 give the copy its own page 0 plus clones of 1 and 2.
        /// </summary>
        private void CopyFromExistingTemplate(WizardTemplate existingTemplate)
        {
            mName = existingTemplate.Name;
            mDescription = existingTemplate.Description;
            mModuleKey = existingTemplate.ModuleKey;
            mIntroText = existingTemplate.IntroText;
            mFinishText = existingTemplate.FinishText;
            mWizardModule = existingTemplate.WizardModule;
            
            foreach(WizardPageDefinition pageDef in existingTemplate.Pages)
            {
                if (pageDef.PageNumber > 0)//first page definition built by constructor
                    mPageDefinitions.Add(new WizardPageDefinition(pageDef));
            }

            foreach (WizardFieldDefinition wizardFieldDefinition in existingTemplate.Pages.GetPage(0).Fields)
            {
                mPageDefinitions.GetPage(0).Fields.Add(WizardFieldDefinition.NewWizardFieldDefinition(wizardFieldDefinition));
            }
        }

		/// <summary>
		/// Only sets the ID and does not read anything from storage.
		/// </summary>
		private WizardTemplate(Int32 ID) : this()
		{
			SetID(ID);
		}

        public bool PagesCollectionHaveFieldsWithArchivedDefaultValues()
        {
            return mPageDefinitions.FieldsCollectionsHaveArchivedDefaultValues();
        }

		#endregion

		#region Properties

		/// <summary>
		/// The Name property.
		/// </summary>
		[Visibility(VisibilityTargets.Selectable)]
		public String Name
		{
			get{return mName;}
			// The value is stored and MarkDirtyNotify is raised only on a real change, so
			// assigning the current value leaves the dirty state alone. The other property setters
			// follow the same pattern.
			set{
				if(value != mName)
				{
					mName = value;
					MarkDirtyNotify("Name",mName, string.Empty);
				}
			}
		}

		/// <summary>
		/// The Description property.
		/// </summary>
		[Visibility(VisibilityTargets.Selectable)]
		public String Description
		{
			get{return mDescription;}
			set{
				if(value != mDescription)
				{
					mDescription = value;
					MarkDirtyNotify("Description",mDescription, string.Empty);
				}
			}
		}
        
        /// <summary>
        /// The ModuleKey property.
        /// </summary>
        [Visibility(VisibilityTargets.Selectable)]
        public ModuleKey ModuleKey
		{
			get{return mModuleKey;}
			set{
				if(value != mModuleKey)
				{
					mModuleKey = value;
					MarkDirtyNotify("ModuleKey",mModuleKey, string.Empty);
				}
			}
		}

		[Visibility(VisibilityTargets.Selectable)]
        public IncidentWizardTemplateModule WizardModule
		{
			get{return mWizardModule;}
			set{
				if(value != mWizardModule)
				{
					mWizardModule = value;
					MarkDirtyNotify("WizardModule",mWizardModule, string.Empty);
				}
			}
		}

		/// <summary>
        /// The Pages property.
        /// </summary>
        [Visibility(VisibilityTargets.Selectable)]
        public WizardPageDefinitionCollection Pages
        {
            get { return mPageDefinitions; }
            // This assignment is not tracked: no dirty mark or notification is raised, and
            // mFilteredPages is left as it is.
            set { mPageDefinitions = value; }
        }

		/// <summary>
		/// The IntroText property.
		/// </summary>
		[Visibility(VisibilityTargets.Selectable)]
        public String IntroText
		{
			get{return mIntroText;}
			set{
					if(mIntroText != value) 
					{
						mIntroText = value; 
						MarkDirtyNotify("IntroText",mIntroText, string.Empty); 
					}
				}
		}

		/// <summary>
		/// The FinishText property.
		/// </summary>
        [Visibility(VisibilityTargets.Selectable)]
		public String FinishText
		{
			get{return mFinishText;}
			set{
					if(mFinishText != value) 
					{
						mFinishText = value; 
						MarkDirtyNotify("FinishText",mFinishText, string.Empty); 
					}
				}
		}

		#endregion

		#region Custom Methods

		/// <summary>
		/// Makes the base MarkDirty callable from outside the object.
		/// </summary>
		public void MarkDirty()
		{
			base.MarkDirty();
		}

		/// <summary>
		/// The unique-name condition, built from mName and this ID, is ANDed with an equal module
		/// key and counted against the WizardTemplate table. The method returns true when any
		/// record matches, which CheckDelayedRules treats as a broken rule.
		/// </summary>
		private bool CheckNameUnique()
		{
			Condition uniqueNameCondition = 
				new Conjunction(ConditionUtils.GetUniqueNameCondition("WizardTemplate",mName,ID) ,
                                 new SimpleCondition("WizardTemplate.ModuleKey", Operator.Equals, (int)mModuleKey));

			RecordsCount count = RecordsCount.GetRecordsCount(uniqueNameCondition, "WizardTemplate");
            
            return count.Count > 0;
		}
	
		/// <summary>
		/// ToString and GetHashCode share this format, so ID 42 gives "WizardTemplate/42", and
		/// templates that are equal by ID hash alike.
		/// </summary>
		public override String ToString()
		{
			
			return "WizardTemplate/" + ID.ToString();
		}

		/// <summary>
		/// Identity is the ID alone: two instances with the same ID but different names are equal.
		/// Null or any other type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{ 
			if (obj==null || obj as WizardTemplate == null) 
			{ 
				return false; 
			} 

			return this.ID.Equals( ((WizardTemplate)obj).ID); 
		}

		/// <summary>
		/// Object.Equals returns true for two nulls and false when only one is null; otherwise it
		/// calls the overridden Equals.
		/// </summary>
		public static bool operator==(WizardTemplate itemA, WizardTemplate itemB)
		{
			return Object.Equals(itemA, itemB);
		}

		public static bool operator!=(WizardTemplate itemA, WizardTemplate itemB)
		{
			return !(itemA == itemB);
		}
	
		public override int GetHashCode()
		{ 
			return ("WizardTemplate/" + ID.ToString()).GetHashCode() ; 
		} 

		#endregion

		#region Factory Methods

		public static WizardTemplate NewWizardTemplate()
		{
			// This factory assigns a fresh ID. A template made by copying gets one from its
			// constructor.
			return new WizardTemplate(Session2.NewID);
		}

        public static WizardTemplate NewWizardTemplate(WizardTemplate template)
        {
            return new WizardTemplate(template);
        }

		/// <summary>
		/// The session resolves the criteria. The 'as' cast yields null if the returned object is
		/// not a WizardTemplate.
		/// </summary>
		public static WizardTemplate GetWizardTemplate(Int32 ID)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(WizardTemplate))) as WizardTemplate;
		}

		/// <summary>
		/// Reads the current row by column position (textBased false).
		/// </summary>
		internal static WizardTemplate GetWizardTemplate(SafeDataReader reader)
		{
			WizardTemplate child = new WizardTemplate();
			child.Fetch(reader, false);

			return child;
		}
        
		#endregion

		#region Data Access

		/// <summary>
		/// With textBased, columns are read by name. Otherwise they are read by position: 4 is
		/// skipped, 6 is the 8-byte Version, and IntroText and FinishText are at 7 and 8.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if(textBased)
			{
				SetID(reader.GetInt32("ID"));
				mName = reader.GetString("Name");
				mDescription = reader.GetString("Description");
				mModuleKey = (ModuleKey) reader.GetInt32("ModuleKey");
				mIntroText = reader.GetString("IntroText");
				mFinishText = reader.GetString("FinishText");
                mWizardModule = (IncidentWizardTemplateModule)reader.GetInt32("WizardModule");
				reader.GetBytes("Version",0,VersionString,0,8);
			}
			else
			{
				SetID(reader.GetInt32(0));
				mName = reader.GetString(1);
				mDescription = reader.GetString(2);
				mModuleKey = (ModuleKey) reader.GetInt32(3);
                mWizardModule = (IncidentWizardTemplateModule)reader.GetInt32(5);
				reader.GetBytes(6,0,VersionString,0,8);
				mIntroText = reader.GetString(7);
				mFinishText = reader.GetString(8);

			}

			// FetchPages passes this template, so the ID has to be set above before pages are
			// loaded.
			FetchPages();
			RegisterToObjects();
			mOID = this.ID;
			// Runs last, after the direct field assignments, so the object is treated as an
			// existing record rather than a new one.
			this.MarkOld();
		}

        private void FetchPages()
		{
			mPageDefinitions = WizardPageDefinitionCollection.GetWizardPageDefinitionCollection(this);
		}

        /// <summary>
        /// Mark ourselves as dirty if one of our collections is dirty.
        /// This informs a client app that it should save this object.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            if (IsDirty)
                MarkDirty();
            
			
			base.DoBeforeUpdate(args);
		}

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// After the base insert or update, adds a "WizardTemplate"/"Added" event to args on
			// every call.
			base.DoInsertUpdate(helper, args);
            args.AddEvent("WizardTemplate", "Added");
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
            // Pages are saved after the template row, with this as parent. The call is skipped if
            // the Pages setter left the collection null.
            if (mPageDefinitions != null)
				mPageDefinitions.Update(this, args);
		}

		/// <summary>
		/// Reloads by the current ID through the base Fetch(ID), not the reader overload above.
		/// </summary>
		protected override void ReFetch()
		{
			Fetch(ID);
		}

		#endregion

		#region Validation Rules
		/// <summary>
		/// All delayed rules will be performed 
		/// on the Database.
		/// </summary>
		protected override void CheckDelayedRules()
		{
			// Kept as a delayed rule because the check queries the database.
			this.BrokenRules.Assert("NameNotUnique", "The name specified for the WizardTemplate was not unique", "Name", CheckNameUnique());
			base.CheckDelayedRules();
		}
		/// <summary>
		/// All simple rules will be performed on 
		/// the client as well as the server (when
		/// inserting/updating).
		/// </summary>
		protected override void CheckSimpleRules()
		{
			// The rules trim before measuring, so a name made only of spaces counts as empty. An
			// empty description passes.
			this.BrokenRules.Assert("NoNameSpecified", "You must specify a name for the WizardTemplate", "Name", mName.Trim().Length == 0);
			this.BrokenRules.Assert("NameLengthExceeded", String.Format("The name specified has exceeded the maximum length of {0}", NameLength), "Name", mName.Trim().Length > NameLength);
			this.BrokenRules.Assert("DescriptionLengthExceeded", String.Format("The description specified has exceeded the maximum length of {0}", DescriptionLength), "Description",  mDescription.Trim().Length > DescriptionLength);
			base.CheckSimpleRules();
		}
		#endregion

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

			ArrayList parameters = new ArrayList();
			if(updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter("@ID",ID, -1,"Sql")); 
			parameters.Add(ConnectionFactory.GetParameter("@Name",mName.Trim(), String.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Description",mDescription.Trim(), String.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ModuleKey",(int)mModuleKey, String.Empty ,"Sql"));
            parameters.Add(ConnectionFactory.GetParameter("@WizardModule", (int)mWizardModule, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@IntroText",mIntroText.Trim(), String.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@FinishText",mFinishText.Trim(), String.Empty, "Sql"));
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		} 

		/// <summary>
        /// The object friendly name (to be displayed in grid header, tab headers etc.....)
        /// </summary>
        public override string FriendlyName
        {
            get { return this.Name; }
        }

        public bool ContainsFieldInGroup(string groupName)
        {
            return mPageDefinitions.ContainsFieldInGroup(groupName);
        }

        /// <summary>
        /// Overwrites the fields directly without notifications, and does nothing if dbObj is not a
        /// WizardTemplate. The page collection is shared rather than cloned. Clearing
        /// mFilteredPages makes the next FilteredPages read build a view over the new collection.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            WizardTemplate wizard = dbObj as WizardTemplate;
            if (wizard != null)
            {
                mName = wizard.Name;
                mDescription = wizard.Description;
                mModuleKey = wizard.ModuleKey;
                mWizardModule = wizard.WizardModule;
                mIntroText = wizard.IntroText;
                mFinishText = wizard.FinishText;
                mPageDefinitions = wizard.Pages;
                mFilteredPages = null;
            }

        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.WizardTemplate; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Incidents; }
        }
        #region FilteredPages

        /// <summary>
        /// Built on first access over the current mPageDefinitions. ApplyFilter runs on every read,
        /// so callers always get a freshly filtered view.
        /// </summary>
        public WizardPageFilteredList FilteredPages
        {
            get
            {
                if (mFilteredPages == null)
                    mFilteredPages = (new WizardPageFilteredList(mPageDefinitions));

                mFilteredPages.ApplyFilter();

                return mFilteredPages;
            }
        }
        #endregion

        /// <summary>
        /// Reading through FilteredPages builds the view if it does not exist yet, then filters
        /// again after the base handling.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            base.OnChannelNotification(evt);
            
            FilteredPages.ApplyFilter();
        }

        /// <summary>
        /// Same refresh as for channel notifications, done after the base handler runs.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            base.OnNotification(evt);
            
            FilteredPages.ApplyFilter();
        }
    }
}
