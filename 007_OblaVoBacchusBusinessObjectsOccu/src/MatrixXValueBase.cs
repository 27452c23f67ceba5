/*
 * Holds the name, description and sort order of an X axis value and maps them to and from the
 * database. Fetch always reads by column name, then runs the base fetch, then resets child
 * collections. GetParametersCollection builds the insert and modify parameters, and CopyValuesFrom
 * takes the editable values from a reloaded instance. The setters raise PropertyHasChanged only
 * when the value actually differs.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using Csla;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable()]
    public abstract class MatrixXValueBase<T> : BacchusBusinessBase<T>
        where T : MatrixXValueBase<T>
    {
        #region "FIELD DECLARATIONS"

        protected string mName = string.Empty;
        protected string mDescription = string.Empty;

        /// <summary>
        /// Starts at 0. The collection's NextSortOrder and PromoteSortOrders work on this value.
        /// </summary>
        protected int mSortOrder = 0;

        #endregion

        #region "PROPERTIES"

        // properties

        [Visibility(VisibilityTargets.BOTH)]
        public virtual int SortOrder
        {
            get {return mSortOrder;}
            set
            {
                // Equal values are ignored, so rewriting the current order raises no change.
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    PropertyHasChanged("SortOrder");
                }
            }
        }


        [Visibility(VisibilityTargets.BOTH)]
        public virtual string Name
        {
            get { return mName; }
            set
            {
                // Raises PropertyHasChanged only for a different name.
                if (value != mName)
                {
                    mName = value;
                    PropertyHasChanged("Name");
                }
            }
        }

        [Visibility(VisibilityTargets.BOTH)]
        public virtual string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    PropertyHasChanged("Description");
                }
            }
        }

        #endregion

        #region "DATA ACCESS"

        protected override void Fetch(Csla.Data.SafeDataReader reader, bool textBased)
        {
            // The textBased argument is ignored: fields are always read by column name, and the
            // base is always passed true.
            FetchViaColumnNames(reader);
            base.Fetch(reader, true);
            // Runs last, after this type's fields and the base fetch have both completed.
            ResetChildCollections();
        }

        protected virtual void FetchViaColumnNames(Csla.Data.SafeDataReader reader)
        {
            // Expects the columns ID, MatrixID, SortOrder, Name and Description. MatrixID becomes
            // the parent ID.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("MatrixID"));
            mSortOrder = reader.GetInt32("SortOrder");
            mName = reader.GetString("Name");
            mDescription = reader.GetString("Description");
        }

        /// <summary>
        /// Values are not refetched for this object.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region "ABSTRACT BUSINESSBASE MEMBERS"

        /// <summary>
        /// Returns the parameters collection corresponding to the
        /// type of database update required.
        /// </summary>
        /// <returns>The parameters collection to pass to the FieldManagers InsertUpdate() method.</returns>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses the base parameters unchanged.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);
            
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            // ID is added only for Modify. An insert carries just MatrixID, SortOrder, Name and
            // Description.
            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, "Sql"));

            parameters.Add(ConnectionFactory.GetParameter("MatrixID", ParentID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SortOrder", mSortOrder, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Name", mName, string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Description", mDescription, string.Empty, "Sql"));

            return parameters;
        }

        protected override void CopyValuesFrom(T refreshed)
        {
            // A null instance leaves the fields untouched. ID and parent ID are never copied.
            if (refreshed != null)
            {
                mSortOrder = refreshed.SortOrder;
                mName = refreshed.Name;
                mDescription = refreshed.Description;
            }
        }

        protected override void AddClientSideRules()
        {
            // Name is required and limited to 200 characters. Description is limited to 2000
            // characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Name", "", 200));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", "", 2000));
            ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("Name", ""));

            return;
        }

        #endregion

    }
}
