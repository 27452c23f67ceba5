/*
 * Holds the editable fields shared by matrix result records (name, description, default action,
 * colour, banding flag and sort order) and maps them to and from the database. Rows load through
 * Fetch, which reads either by column name or by column position. GetPropertiesForType builds the
 * select list whose order the positional path depends on. Saves go through
 * GetParametersCollection, ReFetch reloads the instance by its ID, and CopyValuesFrom copies a
 * reloaded instance's values back onto this one. The property setters raise PropertyHasChanged
 * only for a real change, while the fetch and copy paths write the fields directly without any
 * notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Transactions;
using OblaVo.Bacchus.DataAccess;
using Csla;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable()]
    public abstract class MatrixResultBase<T> : BacchusBusinessBase<T>
        where T : MatrixResultBase<T>
    {
        #region "BUSINESS RULES & PROPERTIES"

        // DECLARATIONS
        protected string mName = string.Empty;
        protected string mDescription = string.Empty;
        /// <summary>
        /// Stays at -1 until a row is fetched or a value is assigned.
        /// </summary>
        protected int mDefaultActionID = -1;
        /// <summary>
        /// Set only by the fetch paths and CopyValuesFrom. Assigning DefaultActionID does not
        /// update it, so it can differ from the chosen ID until the object is reloaded.
        /// </summary>
        protected string mDefaultActionName = string.Empty;
        /// <summary>
        /// Stays at -1 until fetched or assigned.
        /// </summary>
        protected int mColour = -1;
        private bool mIsDefaultBanding;
        protected int mSortOrder = 0;

        // PROPERTIES


        /// <summary>
        /// Gets and sets the Name.
        /// </summary>
        [Visibility(VisibilityTargets.BOTH)]
        public virtual string Name
        {
            get { return mName; }
            set
            {
                // Returning early on an equal value means assigning the current name raises no
                // PropertyHasChanged.
                if (value == mName)
                    return;

                mName = value;
                PropertyHasChanged("Name");
            }
        }


        /// <summary>
        /// Gets and sets the Description.
        /// </summary>
        [Visibility(VisibilityTargets.BOTH)]
        public virtual string Description
        {
            get { return mDescription; }
            set
            {
                if (value == mDescription)
                    return;

                mDescription = value;
                PropertyHasChanged("Description");
            }
        }


        /// <summary>
        /// Gets and sets the DefaultActionID.
        /// </summary>
        [ReferenceTypeName("DefaultAction")]
        public virtual int DefaultActionID
        {
            get { return mDefaultActionID; }
            set
            {
                if (value == mDefaultActionID)
                    return;

                mDefaultActionID = value;
                PropertyHasChanged("DefaultActionID");
            }
        }

        /// <summary>
        /// Gets the Name from DefaultAction.
        /// </summary>
        [Visibility(VisibilityTargets.BOTH)]
        [SystemKeyField("DefaultActionID")]
        public virtual string DefaultActionName
        {
            // Read-only. Callers cannot set it; it only reflects the last fetch or copy.
            get { return mDefaultActionName; }
        }


        /// <summary>
        /// Gets and sets the Colour.
        /// </summary>
        [Visibility(VisibilityTargets.BOTH)]
        public virtual int Colour
        {
            get { return mColour; }
            set
            {
                if (mColour == value)
                    return;

                mColour = value;
                PropertyHasChanged("Colour");
            }
        }


        /// <summary>
        /// Gets and sets the IsDefaultBanding flag.
        /// </summary>
        public virtual bool IsDefaultBanding
        {
            get { return mIsDefaultBanding; }
            set
            {
                if (mIsDefaultBanding == value)
                    return;

                mIsDefaultBanding = value;
                // Raised only after the flag really flips, as with the other setters.
                PropertyHasChanged("IsDefaultBanding");
            }
        }

        /// <summary>
        /// Gets and sets the SortOrder.
        /// </summary>
        [Visibility(VisibilityTargets.BOTH)]
        public virtual int SortOrder
        {
            get { return mSortOrder; }
            set
            {
                // Same early return as the other setters, so rewriting the current order does not
                // raise a change.
                if (value == mSortOrder)
                    return;

                mSortOrder = value;
                PropertyHasChanged("SortOrder");

            }
        }

        #endregion

        #region "FETCH METHODS"

        public static FieldCollection GetSelectProperties()
        {
            // Uses "MatrixResult" as the prefix, giving fields such as "MatrixResult.ID" and
            // "MatrixResult.DefaultAction.Name".
            return GetPropertiesForType("MatrixResult");
        }

        protected static FieldCollection GetPropertiesForType(string typeName)
        {
            // The nine fields are added in the order FetchViaIndex reads positions 0 to 8.
            // Reordering them here without the same change there puts values into the wrong
            // fields.
            FieldCollection properties = new FieldCollection();

            properties.Add(new Field(string.Format("{0}.ID", typeName)));
            properties.Add(new Field(string.Format("{0}.MatrixID", typeName)));
            properties.Add(new Field(string.Format("{0}.Name", typeName)));
            properties.Add(new Field(string.Format("{0}.Description", typeName)));
            properties.Add(new Field(string.Format("{0}.DefaultActionID", typeName)));
            // Follows the default action reference for its name. The named-column path reads this
            // value back from a column called "DefaultActionName".
            properties.Add(new Field(string.Format("{0}.DefaultAction.Name", typeName)));
            properties.Add(new Field(string.Format("{0}.Colour", typeName)));
            properties.Add(new Field(string.Format("{0}.IsDefaultBanding", typeName)));
            properties.Add(new Field(string.Format("{0}.SortOrder", typeName)));

            return properties;
        }

        protected override void Fetch(Csla.Data.SafeDataReader reader, bool textBased)
        {
            // Both branches fill the same fields: one looks columns up by name, the other by
            // position.
            if (textBased)
                FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);

            // The base fetch runs only after this type's own fields are loaded.
            base.Fetch(reader, textBased);
        }

        protected virtual void FetchViaColumnNames(Csla.Data.SafeDataReader reader)
        {
            // MatrixID becomes the parent ID, which GetParametersCollection later sends back under
            // the same MatrixID name.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("MatrixID"));
            mName = reader.GetString("Name");
            mDescription = reader.GetString("Description");
            mDefaultActionID = reader.GetInt32("DefaultActionID");
            mDefaultActionName = reader.GetString("DefaultActionName");
            mColour = reader.GetInt32("Colour");
            mIsDefaultBanding = reader.GetBoolean("IsDefaultBanding");
            mSortOrder = reader.GetInt32("SortOrder");
        }

        protected virtual void FetchViaIndex(Csla.Data.SafeDataReader reader)
        {
            // Positions follow GetPropertiesForType: 0 ID, 1 MatrixID, 2 Name, 3 Description, 4
            // DefaultActionID, 5 default action name, 6 Colour, 7 IsDefaultBanding, 8 SortOrder.
            SetID(reader.GetInt32(0));
            SetParentID(reader.GetInt32(1));
            mName = reader.GetString(2);
            mDescription = reader.GetString(3);
            mDefaultActionID = reader.GetInt32(4);
            mDefaultActionName = reader.GetString(5);
            mColour = reader.GetInt32(6);
            mIsDefaultBanding = reader.GetBoolean(7);
            mSortOrder = reader.GetInt32(8);
        }

        /// <summary>
        /// ReFetches the object, and copies the values back onto this instance
        /// to reflect any db amendments made after its creation.
        /// </summary>
        protected override void ReFetch()
        {
            // Reloads by the current ID through the Fetch(int) overload.
            Fetch(ID);
        }

        #endregion


        #region "ABSTRACT BUSINESSBASE MEMBERS"

        /// <summary>
        /// Returns the parameters collection corresponding to the
        /// type of database update required.
        /// </summary>
        /// <returns>The parameters collection to pass to the FieldManagers InsertUpdate() method.</returns>
        protected override System.Collections.ObjectModel.Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete takes the base parameters unchanged; insert and modify build the full field
            // list below.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);
            
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            // Only Modify adds ID. An insert sends the remaining fields without it.
            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));

            // ParentID goes out under the MatrixID name, the same column the fetch paths read it
            // from.
            parameters.Add(ConnectionFactory.GetParameter("MatrixID", ParentID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Name", mName, string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Description", mDescription, string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("DefaultActionID", mDefaultActionID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Colour", mColour, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("IsDefaultBanding", mIsDefaultBanding, false, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SortOrder", mSortOrder, -1, "Sql"));

            return parameters;
        }

        protected override void CopyValuesFrom(T refreshed)
        {
            // A null instance leaves every field as it was.
            if (refreshed == null)
                return;

            // ID and ParentID are not copied, only the editable values and the default action
            // name.
            mName = refreshed.Name;
            mDescription = refreshed.Description;
            mDefaultActionID = refreshed.DefaultActionID;
            mDefaultActionName = refreshed.DefaultActionName;
            mColour = refreshed.Colour;
            mIsDefaultBanding = refreshed.IsDefaultBanding;
            mSortOrder = refreshed.SortOrder;
        }


        /// <summary>
        /// Adds the required business rules to the ValidationRules collection.
        /// </summary>
        protected override void AddClientSideRules()
        {
            // Name must be non-empty and at most 200 characters. Description may be empty but is
            // limited to 2000 characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", "", 2000));
            ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("Name", ""));
        }
        #endregion

    }
}
