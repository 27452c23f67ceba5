using System;
using System.Data;
using Garnoro.BusinessObjects.Security;
using Garnoro.BusinessObjects.Application_Modules;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections;
using CSLA;
using CSLA.Data;
using CSLA.Validation;
using Observer;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using Garnoro.BusinessObjects.Classifications;
using Garnoro.BusinessObjects.Common;
using Garnoro.BusinessObjects.Translations;
using Garnoro.BusinessObjects.Translations.Data;
using Garnoro.BusinessObjects.Translations.Exceptions;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Geography;
using OblaVo.Bacchus.BusinessObjects.Geography.ConvertCoordinates;
using OblaVo.Bacchus.BusinessObjects.Collection_m;
#pragma warning disable 1591

namespace OblaVo.Bacchus.BusinessObjects.Administration
{		
  	#region CustomFieldLabel
  	
  	/// <summary>
  	/// CustomFieldLabel (editable child object).<br/>
  	/// This class is an item of <see cref="CustomFieldLabelColl"/> collection.
  	/// </summary>
    [Serializable]
    public class CustomFieldLabel : BacchusBusinessBase
    {
		 #region Fields and Properties

		/// <summary>
		/// -1 means the label has no field definition yet. It is set when the parent is saved.
		/// </summary>
		private int mCustomFieldInfoID = -1;
		private string mCulture = string.Empty;
		private string mLabelText = "";

      	/// <summary>
		/// Gets or sets the CustomFieldInfoID.
		/// </summary>
		public int CustomFieldInfoID
		{
			get { return mCustomFieldInfoID; }
			set { if (value != mCustomFieldInfoID)
				{mCustomFieldInfoID = value;
				MarkDirtyNotify("CustomFieldInfoID", mCustomFieldInfoID, "");
			}}
		}

		/// <summary>
		/// Contains the culture string for the CustomFieldLabel
		/// </summary>
		public string Culture
		{
			get { return mCulture; }
			set{if (value != mCulture)
				{mCulture = value;
				// The change is reported under the name "SupportedCultureID", not "Culture".
				// Anything listening for property changes sees that name.
				MarkDirtyNotify("SupportedCultureID", mCulture, "");}}
		}


		/// <summary>
		/// Gets or sets the LabelText.
		/// </summary>
		[Visibility(VisibilityTargets.StandardView)]
		public string LabelText
		{
			get { return mLabelText; }
			set { if (value != mLabelText)
				{mLabelText = value;
				MarkDirtyNotify("LabelText", mLabelText, "");}}
		}


		
		#endregion
		
		#region Creation

		private CustomFieldLabel()
		{
			MarkAsChild();
		}

		private CustomFieldLabel(int ID) : this()
		{
			SetID(ID);
		}

		/// <summary>
		/// Creates a new <see cref="CustomFieldLabel"/> object.
		/// </summary>
		public static CustomFieldLabel NewCustomFieldLabel()
		{			
			// A new label gets its ID from Session2.NewID before it is ever saved.
			return new CustomFieldLabel(Session2.NewID);
		}
        /// <summary>
        /// Get the <see cref="CustomFieldLabel"/> object identified by a <see cref="int"/>.
        /// </summary>
        /// <param name="ID"><see cref="int"/>.</param>
        public static CustomFieldLabel GetCustomFieldLabel(int ID)
        {
            // The label is looked up through the session by its ID. The result is null if the
            // object returned is not a CustomFieldLabel.
            return Session2.Instance().GetObject(new Criteria(ID)) as CustomFieldLabel;
        }


		/// <summary>
		/// Factory method. Loads a <see cref="CustomFieldLabel" /> object from the given SafeDataReader.
		/// </summary>
		/// <param name="reader">The SafeDataReader to use.</param>
		/// <returns>A <see cref="CustomFieldLabel"/> object.</returns>
		internal static CustomFieldLabel GetCustomFieldLabel(SafeDataReader reader)
		{
			CustomFieldLabel itm = new CustomFieldLabel();
			// The private constructor has already called MarkAsChild, so this call repeats it.
			itm.MarkAsChild();
			itm.Fetch(reader);
			return itm;
		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			CustomFieldLabel obj = dbObj as CustomFieldLabel;
			if(obj != null)
			{
				// These two fields are assigned directly and raise no dirty notification.
				// LabelText goes through its setter, so a differing text marks the object dirty
				// and notifies listeners.
				mCustomFieldInfoID = obj.CustomFieldInfoID;
				mCulture = obj.Culture;
				this.LabelText = obj.LabelText;
			}
		}

		#endregion   
		
		#region Server-Side Code
			
		/// <summary>
		/// Criteria for <see cref="CustomFieldLabel" /> type.
		/// </summary>
		[Serializable()]
		private class Criteria
			: CSLA.CriteriaBase
		{
			public int mID = -1;
		
			/// <summary>
			/// Initializes a new instance of the <see cref="CustomFieldLabel.Criteria"/> class.
			/// </summary>
			public Criteria(int ID) : base(typeof(CustomFieldLabel))
            {mID = ID;}

		}

        /// <summary>
        /// Initializes a new <see cref="CustomFieldLabel" /> object with the ID from the given criteria.
		/// </summary>
        /// <param name="criteria">The criteria holding the ID.</param>
		protected override void DataPortal_Create(object criteria)
		{
			Criteria aCriteria = (Criteria)criteria;
			SetID(aCriteria.mID);
		}
		

		/// <summary>
		/// Loads a <see cref="CustomFieldLabel"/> object from the given reader.
		/// </summary>
		/// <param name="reader">The reader to use.</param>
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));			
			mCustomFieldInfoID = reader.GetInt32("CustomFieldInfoID");
			mCulture = reader.GetString("Culture");
			mLabelText = reader.GetString("LabelText");
			// Reads exactly 8 bytes of the row version into VersionString for change tracking.
			// VersionString must already hold at least 8 bytes.
			reader.GetBytes("Version", 0, this.VersionString, 0, 8);
			// mOID is set to the ID just read, so both identifiers hold the database row ID.
			this.mOID = ID;
			// Marking the object old makes the next save an update rather than an insert.
			this.MarkOld();
		}




        /// <summary>
        /// Before saving, the label takes its parent field definition's ID from the update
        /// arguments, so a CustomFieldInfoID set earlier is overwritten. The label has to be saved
        /// through its parent for this to hold.
        /// </summary>
        protected override void DoInsertUpdate(GotDotNet.ApplicationBlocks.Data.AdoHelper helper, UpdateEventArgs args)
        {
            this.CustomFieldInfoID = args.Parent.ID;
            base.DoInsertUpdate(helper, args);
        }

		/// <summary>
		/// Manage the collections of child objects from the update event
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
		}

        /// <summary>
        /// Manage the events after the update process.
        /// </summary>
        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
        }
        #endregion

        #region ReSync

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The server copy is looked up by this label's ID in the parent's CustomFields
                // collection. The parent must be a CustomFieldInfo, or the cast gives null and the
                // lookup throws.
                return (parentServerObject as CustomFieldInfo).CustomFields.ItemByID(this.ID);
            }
            else
                return null;
        }

        #endregion

        #region DataAccess

	    /// <summary>
	    /// Check the delayed rules
	    /// </summary>
	    /// <seealso cref="CustomFieldLabel.NewCustomFieldLabel()"/>
		protected override void CheckDelayedRules()
		{
			base.CheckDelayedRules();
		}

	    /// <summary>
	    /// Check the simple rules
	    /// </summary>
	    /// <seealso cref="CustomFieldLabel.NewCustomFieldLabel()"/>
		protected override void CheckSimpleRules()
		{
			base.CheckSimpleRules();
        }

        /// <summary>
        /// Gets the parameters collection. Override to generate the appropriate setup. IMPORTANT - Altering this changes what is sent to the database.
        /// </summary>
        /// <param name="updateType">Type of the update.</param>
        /// <returns></returns>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList paramList = new ArrayList();
            // A create sends the base class parameters, not the field list built below. A delete
            // sends @ID plus the same three field parameters. Any other update type sends only the
            // three field parameters, without @ID.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                return base.GetParametersCollection(updateType);
            }
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                paramList.Add(ConnectionFactory.GetParameter("@ID", ID,-1, "Sql"));
            }
                paramList.Add(ConnectionFactory.GetParameter("@CustomFieldInfoID", mCustomFieldInfoID,-1, "Sql"));
                // The parameter name has a trailing space inside the quotes. The stored procedure
                // parameter must match it as written, so keep the name as it stands.
                paramList.Add(ConnectionFactory.GetParameter("@Culture ",mCulture,"", "Sql"));
                paramList.Add(ConnectionFactory.GetParameter("@LabelText",mLabelText,"", "Sql"));
                
            return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
        }

	    #endregion

	    #region Pseudo Events

		/// <summary>
		/// Get a new, populated instance of <see cref="Criteria"/>
		/// </summary>
		/// <seealso cref="IBacchusBusinessBase.NewCriteria"/>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(this.ID);
		}
		
		/// <summary>
		/// Re-fetches the object on demand when a property marked with the <see cref="ReFetchAttribute"/> attribute is changed.
		/// </summary>
		/// <seealso cref="ReFetchAttribute"/>
		protected override void ReFetch()
		{
		}		
		

        #endregion

        #region FriendlyName
        public override string FriendlyName
        {
            get
            {
                // The friendly name is only the numeric ID, for example "42". It does not use the
                // label text.
                return this.ID.ToString();
            }
        }

        #endregion
    }
	#endregion
}
#pragma warning restore 1591
