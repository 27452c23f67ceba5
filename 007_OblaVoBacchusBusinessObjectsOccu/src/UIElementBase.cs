/*
 * Abstract base for a business object that stores one UI element definition: its category, element
 * and field names, label, data and control types, list binding, display flags and a child
 * validator list. Data comes in by one of three routes. Fetch reads a reader by column name or by
 * position; the positions match the order that GetPropertiesForType builds. The two CopyValuesFrom
 * overloads copy from an IUIElement or from a refreshed instance. On save, GetParametersCollection
 * builds a different parameter set for insert, modify and delete. The IsSummaryField setter and
 * DoBeforeUpdate raise two private flags. DoAfterUpdate reads them to decide whether to register
 * the element with the data portal cache and whether to start a background keyword refresh.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Collections.ObjectModel;
using System.Text;
using System.Data;
using System.ComponentModel;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Utilities;
using System.Threading.Tasks;
using Garnoro.BusinessObjects.OccurrencesCommon;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
   /// <summary>
   /// UIElementBase class.
   /// This is an generated <see cref="UIElementBase"/> base class.
   /// </summary>
   [Serializable]
   public abstract class UIElementBase<T> : BacchusAuditableBase<T>  where T : UIElementBase<T> {
      #region Field declarations

      #region BC Field declarations

     /// <summary>
     /// Starts at -1 until a value is set or read; AddClientSideRules puts the ForeignKeyRequired
     /// rule on this property.
     /// </summary>
     protected int mFieldCategoryID = -1;



     /// <summary>
     /// Has no setter path of its own; only the fetch and copy methods fill it, and
     /// GetParametersCollection never sends it.
     /// </summary>
     protected string mCategoryName = string.Empty;



     /// <summary>
     /// Is exposed read-only. It is sent only on Insert, and UpdateKeywords passes it to the
     /// keyword procedure.
     /// </summary>
     protected string mElementName = string.Empty;



     /// <summary>
     /// Like ElementName and DataType, it goes into the parameters only on Insert, so a Modify save
     /// never sends a changed value.
     /// </summary>
     protected string mFieldName = string.Empty;



     protected string mDefaultLabel = string.Empty;



     protected string mDataType = string.Empty;



     protected string mControlType = string.Empty;



     protected string mTooltip = string.Empty;



     protected bool mIsMultiSelect;



     protected bool mIsConfidential;



     protected bool mIsSummaryField;



     protected bool mIsMatchingField;



     protected bool mOfficeUseOnly;



     protected string mPrefix = string.Empty;



     protected string mSuffix = string.Empty;



     protected string mDefaultValue = string.Empty;



     /// <summary>
     /// -1 until set or read, mirroring mFieldCategoryID.
     /// </summary>
     protected int mListID = -1;



     /// <summary>
     /// Filled from the list's DisplayName path when read; it is never sent back on save.
     /// </summary>
     protected string mListName = string.Empty;



     protected string mListItems = string.Empty;



     protected bool mArchived;



    /// <summary>
    /// Starts as an empty list. ResetChildCollections sets it to null, and LoadValidatorCollection
    /// or FetchChildCollectionsFromReader fill it again.
    /// </summary>
    [RegisterNotify("___ALL_EVENTS___")]
     protected ValidatorList mValidatorCollection = ValidatorList.NewValidatorList();
      #endregion

       /// <summary>
       /// Raised by the IsSummaryField setter. DoAfterUpdate starts the keyword refresh only when
       /// this is set and DataType is "string".
       /// </summary>
       private bool mTriggerKeywordUpdate;
       /// <summary>
       /// Raised by the IsSummaryField setter, or by DoBeforeUpdate for a new object.
       /// UpdateDataPortalCache clears it only after it has registered the field with the cache.
       /// </summary>
       private bool mSummaryFieldChanged;
       /// <summary>
       /// Assigned here only by CopyValuesFrom(IUIElement), from the source element's
       /// HasValidators.
       /// </summary>
       protected bool mHasValidators;
      #endregion

      #region Properties

	 #region BC Properties

	#region FieldCategoryID

	/// <summary>
	/// Like the other setters, it calls PropertyHasChanged only for a different value, which in
	/// CSLA marks the object dirty and rechecks this property's rules. CategoryName is not updated
	/// here and keeps the name it was read with.
	/// </summary>
	[ReferenceTypeName("FieldCategory")]
	public virtual int FieldCategoryID
	{
	get { return mFieldCategoryID; }
	set
			{
			   if (value != mFieldCategoryID) 
				{
				   mFieldCategoryID = value;
                PropertyHasChanged("FieldCategoryID");
				}
			}
	}

	#endregion FieldCategoryID

	#region CategoryName

	/// <summary>
	/// SystemKeyField ties this read-only name to FieldCategoryID; its value comes from the
	/// FieldCategoryID.Name select path.
	/// </summary>
	[Visibility(VisibilityTargets.WebServiceAccess)]
	[SystemKeyField("FieldCategoryID")]
	public virtual string CategoryName
	{
	get { return mCategoryName; }
	}

	#endregion CategoryName

	#region ElementName

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string ElementName
	{
	get { return mElementName; }
	}

	#endregion ElementName

	#region FieldName

	/// <summary>
	/// StringRequired is registered on this property, and the select query sorts results ascending
	/// by it.
	/// </summary>
	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string FieldName
	{
	get { return mFieldName; }
	set
			{
			   if (value != mFieldName) 
				{
				   mFieldName = value;
                PropertyHasChanged("FieldName");
				}
			}
	}

	#endregion FieldName

	#region DefaultLabel

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string DefaultLabel
	{
	get { return mDefaultLabel; }
	set
			{
			   if (value != mDefaultLabel) 
				{
				   mDefaultLabel = value;
                PropertyHasChanged("DefaultLabel");
				}
			}
	}

	#endregion DefaultLabel

	#region DataType

	/// <summary>
	/// DoAfterUpdate compares this to the exact string "string", so any other spelling or casing
	/// skips the keyword refresh.
	/// </summary>
	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string DataType
	{
	get { return mDataType; }
	set
			{
			   if (value != mDataType) 
				{
				   mDataType = value;
                PropertyHasChanged("DataType");
				}
			}
	}

	#endregion DataType

	#region ControlType

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string ControlType
	{
	get { return mControlType; }
	set
			{
			   if (value != mControlType) 
				{
				   mControlType = value;
                PropertyHasChanged("ControlType");
				}
			}
	}

	#endregion ControlType

	#region Tooltip

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string Tooltip
	{
	get { return mTooltip; }
	set
			{
			   if (value != mTooltip) 
				{
				   mTooltip = value;
                PropertyHasChanged("Tooltip");
				}
			}
	}

	#endregion Tooltip

	#region IsMultiSelect

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual bool IsMultiSelect
	{
	get { return mIsMultiSelect; }
	set
			{
			   if (value != mIsMultiSelect) 
				{
				   mIsMultiSelect = value;
                PropertyHasChanged("IsMultiSelect");
				}
			}
	}

	#endregion IsMultiSelect

	#region IsConfidential

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual bool IsConfidential
	{
	get { return mIsConfidential; }
	set
			{
			   if (value != mIsConfidential) 
				{
				   mIsConfidential = value;
                PropertyHasChanged("IsConfidential");
				}
			}
	}

	#endregion IsConfidential

	#region IsSummaryField

	/// <summary>
	/// A real change sets both the cache flag and the keyword flag, and neither setter path lowers
	/// them. Setting true and then back to false before saving still leaves both flags raised.
	/// </summary>
	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual bool IsSummaryField
	{
	get { return mIsSummaryField; }
	set
			{
			   if (value != mIsSummaryField) 
				{
				   if (!mSummaryFieldChanged)
				      mSummaryFieldChanged = true;

				   mIsSummaryField = value;
                PropertyHasChanged("IsSummaryField");
				   // Set after PropertyHasChanged, so the flag is raised even if that call's rule
				   // checks fail.
				   mTriggerKeywordUpdate = true;
				}
			}
	}

	#endregion IsSummaryField

	#region IsMatchingField

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual bool IsMatchingField
	{
	get { return mIsMatchingField; }
	set
			{
			   if (value != mIsMatchingField) 
				{
				   mIsMatchingField = value;
                PropertyHasChanged("IsMatchingField");
				}
			}
	}

	#endregion IsMatchingField

	#region OfficeUseOnly

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual bool OfficeUseOnly
	{
	get { return mOfficeUseOnly; }
	set
			{
			   if (value != mOfficeUseOnly) 
				{
				   mOfficeUseOnly = value;
                PropertyHasChanged("OfficeUseOnly");
				}
			}
	}

	#endregion OfficeUseOnly

	#region Prefix

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string Prefix
	{
	get { return mPrefix; }
	set
			{
			   if (value != mPrefix) 
				{
				   mPrefix = value;
                PropertyHasChanged("Prefix");
				}
			}
	}

	#endregion Prefix

	#region Suffix

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string Suffix
	{
	get { return mSuffix; }
	set
			{
			   if (value != mSuffix) 
				{
				   mSuffix = value;
                PropertyHasChanged("Suffix");
				}
			}
	}

	#endregion Suffix

	#region DefaultValue

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string DefaultValue
	{
	get { return mDefaultValue; }
	set
			{
			   if (value != mDefaultValue) 
				{
				   mDefaultValue = value;
                PropertyHasChanged("DefaultValue");
				}
			}
	}

	#endregion DefaultValue

	#region ListID

	/// <summary>
	/// Unlike most neighbouring properties, this one has no Visibility attribute; ListName is keyed
	/// to it through SystemKeyField.
	/// </summary>
	public virtual int ListID
	{
	get { return mListID; }
	set
			{
			   if (value != mListID) 
				{
				   mListID = value;
                PropertyHasChanged("ListID");
				}
			}
	}

	#endregion ListID

	#region ListName

	/// <summary>
	/// Read-only, and filled from the ListID.DisplayName select path.
	/// </summary>
	[Visibility(VisibilityTargets.WebServiceAccess)]
	[SystemKeyField("ListID")]
	public virtual string ListName
	{
	get { return mListName; }
	}

	#endregion ListName

	#region ListItems

	/// <summary>
	/// Capped at 2000 characters by AddClientSideRules, as are Tooltip and DefaultValue.
	/// </summary>
	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual string ListItems
	{
	get { return mListItems; }
	set
			{
			   if (value != mListItems) 
				{
				   mListItems = value;
                PropertyHasChanged("ListItems");
				}
			}
	}

	#endregion ListItems

	#region Archived

	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual bool Archived
	{
	get { return mArchived; }
	set
			{
			   if (value != mArchived) 
				{
				   mArchived = value;
                PropertyHasChanged("Archived");
				}
			}
	}

	#endregion Archived
	#endregion

	#region CC Properties
	#region ValidatorCollection

	/// <summary>
	/// May return null after ResetChildCollections until LoadValidatorCollection or a child fetch
	/// runs.
	/// </summary>
	[Visibility(VisibilityTargets.WebServiceAccess)]
	public virtual ValidatorList ValidatorCollection
	{
	get { return mValidatorCollection; }
	}

	#endregion ValidatorCollection

	#endregion
      #endregion

      #region Factory Methods
      /// <summary>
      /// Loads only when the collection is null, so any existing list, including the empty one
      /// created at construction, is kept. The list is built for this owner and then finished with
      /// CompleteLazyLoad.
      /// </summary>
      public virtual void LoadValidatorCollection()
      {
	                         if(mValidatorCollection == null)
			{
			    mValidatorCollection = ValidatorList.GetValidatorList(this);
				    mValidatorCollection.CompleteLazyLoad(this);}
      }
      #endregion


	    #region Criteria
		#region Select Properties
            /// <summary>
            /// Returns the fields to select for this type and how the results are ordered.
            /// </summary>
            /// <returns>
            /// The collection of fields used to construct the select query.
            /// </returns>
        public static FieldCollection GetSelectProperties()
	     {
	      // Uses "UIElement" as the path prefix, so the sort field becomes "UIElement.FieldName".
	      return GetPropertiesForType("UIElement"); 
	     }

       /// <summary>
       /// Builds the select paths as "{typeName}.{member}"; for example, typeName "Item" gives
       /// "Item.ID" first and "Item.Version" last, 22 fields in all. FetchViaIndex reads positions
       /// 0 to 21 in this same order, so adding, removing or reordering a field here needs the same
       /// change there. Only FieldName carries a sort order.
       /// </summary>
       protected static FieldCollection GetPropertiesForType(string typeName)
       {
        FieldCollection collection = new FieldCollection();
        #region BC SQL

		        collection.Add(new Field(String.Format("{0}.ID", typeName)));
		        collection.Add(new Field(String.Format("{0}.FieldCategoryID", typeName)));
		        // The .Name path supplies CategoryName at position 2, and the ListID.DisplayName
		        // path supplies ListName at position 18.
		        collection.Add(new Field(String.Format("{0}.FieldCategoryID.Name", typeName)));
		        collection.Add(new Field(String.Format("{0}.ElementName", typeName)));
		        collection.Add(new Field(String.Format("{0}.FieldName", typeName)){ Order = Order.Asc });
		        collection.Add(new Field(String.Format("{0}.DefaultLabel", typeName)));
		        collection.Add(new Field(String.Format("{0}.DataType", typeName)));
		        collection.Add(new Field(String.Format("{0}.ControlType", typeName)));
		        collection.Add(new Field(String.Format("{0}.Tooltip", typeName)));
		        collection.Add(new Field(String.Format("{0}.IsMultiSelect", typeName)));
		        collection.Add(new Field(String.Format("{0}.IsConfidential", typeName)));
		        collection.Add(new Field(String.Format("{0}.IsSummaryField", typeName)));
		        collection.Add(new Field(String.Format("{0}.IsMatchingField", typeName)));
		        collection.Add(new Field(String.Format("{0}.OfficeUseOnly", typeName)));
		        collection.Add(new Field(String.Format("{0}.Prefix", typeName)));
		        collection.Add(new Field(String.Format("{0}.Suffix", typeName)));
		        collection.Add(new Field(String.Format("{0}.DefaultValue", typeName)));
		        collection.Add(new Field(String.Format("{0}.ListID", typeName)));
		        collection.Add(new Field(String.Format("{0}.ListID.DisplayName", typeName)));
		        collection.Add(new Field(String.Format("{0}.ListItems", typeName)));
		        collection.Add(new Field(String.Format("{0}.Archived", typeName)));
		        collection.Add(new Field(String.Format("{0}.Version", typeName)));

            #endregion
        return collection;
       }
		#endregion
	    #endregion

      #region Fetch Methods

      /// <summary>
      /// Fills this class's fields before calling base.Fetch, so the base sees them already set.
      /// </summary>
      protected override void Fetch(SafeDataReader reader, bool textBased)
      {
	      if (textBased)
	        FetchViaColumnNames(reader);
	     else
	        FetchViaIndex(reader);

	     base.Fetch(reader, textBased);
      }

	     /// <summary>
	     /// Reads by column name, so the result columns must be named CategoryName and ListName
	     /// rather than the dotted select paths.
	     /// </summary>
	     protected virtual void FetchViaColumnNames(SafeDataReader reader)
	        {
        #region BC SQL

			        SetID(reader.GetInt32("ID"));
			        mFieldCategoryID = reader.GetInt32("FieldCategoryID");
			        mCategoryName = reader.GetString("CategoryName");
			        mElementName = reader.GetString("ElementName");
			        mFieldName = reader.GetString("FieldName");
			        mDefaultLabel = reader.GetString("DefaultLabel");
			        mDataType = reader.GetString("DataType");
			        mControlType = reader.GetString("ControlType");
			        mTooltip = reader.GetString("Tooltip");
			        mIsMultiSelect = reader.GetBoolean("IsMultiSelect");
			        mIsConfidential = reader.GetBoolean("IsConfidential");
			        mIsSummaryField = reader.GetBoolean("IsSummaryField");
			        mIsMatchingField = reader.GetBoolean("IsMatchingField");
			        mOfficeUseOnly = reader.GetBoolean("OfficeUseOnly");
			        mPrefix = reader.GetString("Prefix");
			        mSuffix = reader.GetString("Suffix");
			        mDefaultValue = reader.GetString("DefaultValue");
			        mListID = reader.GetInt32("ListID");
			        mListName = reader.GetString("ListName");
			        mListItems = reader.GetString("ListItems");
			        mArchived = reader.GetBoolean("Archived");
                // Copies up to 8 bytes from the start of Version into VersionString at offset 0.
                reader.GetBytes("Version", 0, VersionString,0,8  );

            #endregion
        }

	     /// <summary>
	     /// Assumes the column order of GetPropertiesForType: ID at 0, FieldCategoryID at 1, and so
	     /// on up to Version at 21.
	     /// </summary>
	     protected virtual void FetchViaIndex(SafeDataReader reader)
	        {
        #region BC SQL

			        SetID(reader.GetInt32(0));
			        mFieldCategoryID = reader.GetInt32(1);
			        mCategoryName = reader.GetString(2);
			        mElementName = reader.GetString(3);
			        mFieldName = reader.GetString(4);
			        mDefaultLabel = reader.GetString(5);
			        mDataType = reader.GetString(6);
			        mControlType = reader.GetString(7);
			        mTooltip = reader.GetString(8);
			        mIsMultiSelect = reader.GetBoolean(9);
			        mIsConfidential = reader.GetBoolean(10);
			        mIsSummaryField = reader.GetBoolean(11);
			        mIsMatchingField = reader.GetBoolean(12);
			        mOfficeUseOnly = reader.GetBoolean(13);
			        mPrefix = reader.GetString(14);
			        mSuffix = reader.GetString(15);
			        mDefaultValue = reader.GetString(16);
			        mListID = reader.GetInt32(17);
			        mListName = reader.GetString(18);
			        mListItems = reader.GetString(19);
			        mArchived = reader.GetBoolean(20);
                reader.GetBytes(21, 0, VersionString, 0, 8);

            #endregion
        }

        #region CopyValuesFrom

	    /// <summary>
	    /// Maps renamed members from the interface: CategoryID becomes mFieldCategoryID and
	    /// ListRegisterID becomes mListID. It also copies ID, Version and HasValidators, then calls
	    /// AfterFetch so the object is finished as if read from the database. The validator
	    /// collection is left as it is.
	    /// </summary>
	    protected void CopyValuesFrom(IUIElement element)
	       {
        #region BC SQL
			  SetID(element.ID);
			  mFieldCategoryID = element.CategoryID;
               mCategoryName = element.CategoryName;
               mElementName = element.ElementName;
               mFieldName = element.FieldName;
               mDefaultLabel = element.DefaultLabel;
               mDataType = element.DataType;
               mControlType = element.ControlType;
               mTooltip = element.Tooltip;
               mIsMultiSelect = element.IsMultiSelect;
               mIsConfidential = element.IsConfidential;
               mIsSummaryField = element.IsSummaryField;
               mIsMatchingField = element.IsMatchingField;
               mOfficeUseOnly = element.OfficeUseOnly;
               mPrefix = element.Prefix;
               mSuffix = element.Suffix;
               mDefaultValue = element.DefaultValue;
               mListID = element.ListRegisterID;
               mListName = element.ListName;
               mListItems = element.ListItems;
               mArchived = element.Archived;
               mHasValidators = element.HasValidators;
              VersionString = element.Version;

            #endregion
            // Called last so that AfterFetch sees every copied value.
            AfterFetch();
        }
	    #endregion

         #region CollectionRelated

         /// <summary>
         /// Moves the reader to its next result set, which must hold this element's validators, and
         /// replaces the current collection with a list read from it.
         /// </summary>
         protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
         {
          reader.NextResult();
          mValidatorCollection = ValidatorList.GetValidatorList(reader);
         }

         /// <summary>
         /// Leaves the collection null so that LoadValidatorCollection will load it again on
         /// demand.
         /// </summary>
         protected override void ResetChildCollections()
         {
          mValidatorCollection = null;
         }
         #endregion
         
          /// <summary>
          /// Reloads the object by its current ID.
          /// </summary>
          protected override void ReFetch()
          {
                  Fetch(ID);
          }

      /// <summary>
      /// Perform pre-update handling via BeforeUpdate event
      /// </summary>
      protected override void DoBeforeUpdate(UpdateEventArgs args)
      {
         // A new object counts as a summary-field change, so its first save registers it with the
         // data portal cache. An existing true value is never lowered here.
         if (!mSummaryFieldChanged)
            mSummaryFieldChanged = IsNew;

         base.DoBeforeUpdate(args);
      }

      /// <summary>
      /// Perform post-update handling vi AfterUpdate event, including refreshing the data portal cache and the occurrence keywords.
      /// </summary>
      /// <param name="args">Update event args.</param>
      protected override void DoAfterUpdate(UpdateEventArgs args)
      {
          // Runs before base.DoAfterUpdate, while mSummaryFieldChanged still holds the value from
          // this save.
          UpdateDataPortalCache();

          base.DoAfterUpdate(args);
          // Keyword refresh needs both a string data type and a prior IsSummaryField change.
          if (DataType != "string")
             return;

          if (!mTriggerKeywordUpdate)
             return;

          UpdateKeywords();
      }

      /// <summary>
      /// Returns early when nothing changed, when no cache service is present, or when the object
      /// is invalid. The flag stays raised in those cases, so the next save tries again.
      /// </summary>
      private void UpdateDataPortalCache()
      {
          if (!mSummaryFieldChanged)
              return;

          if ((XpoDataPortalCacheLocator.Service == null) || (!IsValid))
              return;

          XpoDataPortalCacheLocator.Service.AddDynamicField(ServerConnectionRetriever.GetConnection(ConnectionID), ID);
          mSummaryFieldChanged = false;
      }

      /// <summary>
      /// Starts the work with Task.Factory.StartNew and does not wait for it. The lambda reads
      /// mElementName when the task runs, not when it is started.
      /// </summary>
      private void UpdateKeywords()
      {
          Task.Factory.StartNew(() =>
          {
              // If we need to update keywords, do that as a separate task that we don't wait on.
              var parameters = new Collection<IDataParameter>
              {
                  ConnectionFactory.GetParameter(
                      "elementName",
                      mElementName,
                      string.Empty,
                      "Sql")
              };

              // The procedure receives only the element name; the connection is this object's
              // ConnectionID, and 360 is passed as the last argument.
              DatabaseHelper.ExecuteNonQuery("UpdateOccurrenceKeywordsByElementName",
                                             parameters,
                                             ConnectionID, 360);
          });
      }

      /// <summary>
      /// Perform update handling for any child collections.
      /// </summary>
      /// <param name="args">Update event args.</param>
      protected override void DoUpdateChildCollections(UpdateEventArgs args)
      {
          // Validators are saved only when the collection is loaded. A null collection, after a
          // reset, is skipped.
          if (mValidatorCollection != null)
             mValidatorCollection.Update(this, args);
      }
      

      #endregion

      #region Insert

      /// <summary>
      /// Delete uses the base parameters. Modify sends ID plus 15 shared values, 16 in all. Insert
      /// sends the 15 shared values plus ElementName, FieldName and DataType, 18 in all.
      /// CategoryName, ListName and Version are never sent.
      /// </summary>
      protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
      {
       if(updateType == BusinessBaseUpdateType.Delete)
         return base.GetParametersCollection(updateType);

	   Collection<IDataParameter> parameters = new Collection<IDataParameter>();

       #region BC SQL
            if(updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1));
		    

			parameters.Add(ConnectionFactory.GetParameter("FieldCategoryID", mFieldCategoryID, -1));

			parameters.Add(ConnectionFactory.GetParameter("DefaultLabel", mDefaultLabel, string.Empty));

			parameters.Add(ConnectionFactory.GetParameter("ControlType", mControlType, string.Empty));

			parameters.Add(ConnectionFactory.GetParameter("Tooltip", mTooltip, string.Empty));

			parameters.Add(ConnectionFactory.GetParameter("IsMultiSelect", mIsMultiSelect, null));

			parameters.Add(ConnectionFactory.GetParameter("IsConfidential", mIsConfidential, null));

			parameters.Add(ConnectionFactory.GetParameter("IsSummaryField", mIsSummaryField, null));

			parameters.Add(ConnectionFactory.GetParameter("IsMatchingField", mIsMatchingField, null));

			parameters.Add(ConnectionFactory.GetParameter("OfficeUseOnly", mOfficeUseOnly, null));

			parameters.Add(ConnectionFactory.GetParameter("Prefix", mPrefix, string.Empty));

			parameters.Add(ConnectionFactory.GetParameter("Suffix", mSuffix, string.Empty));

			parameters.Add(ConnectionFactory.GetParameter("DefaultValue", mDefaultValue, string.Empty));

			parameters.Add(ConnectionFactory.GetParameter("ListID", mListID, -1));

			parameters.Add(ConnectionFactory.GetParameter("ListItems", mListItems, string.Empty));

			parameters.Add(ConnectionFactory.GetParameter("Archived", mArchived, null));
            if(updateType == BusinessBaseUpdateType.Insert)
            {
				parameters.Add(ConnectionFactory.GetParameter("ElementName", mElementName, string.Empty));

				parameters.Add(ConnectionFactory.GetParameter("FieldName", mFieldName, string.Empty));

				parameters.Add(ConnectionFactory.GetParameter("DataType", mDataType, string.Empty));
                }

            #endregion
            return parameters;
           }

        #endregion

      #region CopyValuesFrom

      /// <summary>
      /// A null source is ignored. ID, version, mHasValidators and the validator collection are not
      /// copied. The fields are written directly, so PropertyHasChanged is not called and the rules
      /// are not rechecked.
      /// </summary>
      protected override void CopyValuesFrom(T refreshed)
      {

	     if (refreshed != null)
	     {
            #region BC SQLred
              mFieldCategoryID = refreshed.FieldCategoryID;
               mCategoryName = refreshed.CategoryName;
               mElementName = refreshed.ElementName;
               mFieldName = refreshed.FieldName;
               mDefaultLabel = refreshed.DefaultLabel;
               mDataType = refreshed.DataType;
               mControlType = refreshed.ControlType;
               mTooltip = refreshed.Tooltip;
               mIsMultiSelect = refreshed.IsMultiSelect;
               mIsConfidential = refreshed.IsConfidential;
               mIsSummaryField = refreshed.IsSummaryField;
               mIsMatchingField = refreshed.IsMatchingField;
               mOfficeUseOnly = refreshed.OfficeUseOnly;
               mPrefix = refreshed.Prefix;
               mSuffix = refreshed.Suffix;
               mDefaultValue = refreshed.DefaultValue;
               mListID = refreshed.ListID;
               mListName = refreshed.ListName;
               mListItems = refreshed.ListItems;
               mArchived = refreshed.Archived;

            #endregion
       }
      }
      #endregion
      #region Data Access

      #region Add Business Rules

      /// <summary>
      /// Adds the validation rules of this type.
      /// </summary>
      protected override void AddClientSideRules()
      {
	  #region BC VRS

         // Caps the three long text properties at 2000 characters each.
         ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Tooltip", string.Empty,2000));
	     ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DefaultValue", string.Empty,2000));
	     ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ListItems", string.Empty,2000));
		// Requires a category key and non-empty FieldName, DefaultLabel, DataType and ControlType.
		ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("FieldCategoryID", string.Empty));
		ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("FieldName", string.Empty)); 
		ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("DefaultLabel", string.Empty)); 
		ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("DataType", string.Empty)); 
		ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("ControlType", string.Empty)); 

         #endregion

      }

      #endregion

   #endregion
   }
}
