using System;
using System.Collections.ObjectModel;
using System.Data;

using Csla.Data;
using Csla.Validation;

using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Core.NumberSequences
{
	/// <summary>
	/// Base for numbered-item sequences. Subclasses supply the referenced items; this class keeps
	/// prefix, optional suffix and the two fixed entries, IDs 1 and 2.
	/// </summary>
	[Serializable]
	public abstract class NumberSequence<T> : BacchusCachableBase<T>, INumberSequence, IBacchusGenericBusinessBase, ISecurable
		where T : NumberSequence<T>
	{
        /// <summary>
        /// Fields that hold the value of the properties.
        /// </summary>
        protected int mReferencedItemsCount;

        /// <summary>
        /// Set only after the count has been loaded. ResetCalculatedValues clears it so the next
        /// read of ReferencedItemCount reloads.
        /// </summary>
        protected bool mReferencedItemCountIsValid;

        #region Required by NumberSequenceBase

        /// <summary>
        /// Must fill ReferencedItems before ReferencedItemCount reads its Count.
        /// </summary>
        public abstract void LoadReferencedItems();

        public abstract IAssignedReferenceItemsCollection ReferencedItems
        {
            get;
        }

        #endregion

        #region INumberSequence Members

        /// <summary>
        /// Returns the prefix.
        /// </summary>
        private string mPrefix = string.Empty;

        public int ReferencedItemCount
        {
            get
            {
                // Loads at most once until the flag is reset, so later reads reuse the stored
                // count instead of loading the items again.
                if (!mReferencedItemCountIsValid)
                {
                    LoadReferencedItems();

                    mReferencedItemsCount = ReferencedItems.Count;

                    mReferencedItemCountIsValid = true;
                }
                return mReferencedItemsCount;
            }
        }

        /// <summary>
        /// Gets the display value of the number sequence.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                // return a special value in case this is the counter only number sequence
                if (ID == NumberSequenceConstants.CounterOnlyID)
                {
                    return Strings.SCounterOnlyLabel;
                }
                // The suffix and its "#" separator are shown only when HasSuffix is true. For
                // example, prefix "INV" with suffix "A" on a suffixed type gives "INV#A ", and the
                // entry with DefaultID gets its label after the space.
                return string.Format("{0}{1}{2} {3}", mPrefix, HasSuffix ? "#" : "", HasSuffix ? mSuffix : "", ID == NumberSequenceConstants.DefaultID ? Strings.SDefaultLabel : "");
            }
        }

        #endregion

        #region H_INumberSequences
        /// <summary>
        /// Gets the prefix.
        /// </summary>
        public string Prefix
        {
            get
            {
                return mPrefix;
            }
            set
            {
                // A null value throws here. Setting an equal value raises no change notification.
                if (!value.Equals(mPrefix))
                {
                    mPrefix = value;
                    PropertyHasChanged("Prefix");
                }
            }
        }
        #endregion

        #region H_HasSuffix

        /// <summary>
        /// Returns the suffix.
        /// </summary>
        private string mSuffix = string.Empty;

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        public string Suffix
        {
            get
            {
                return mSuffix;
            }
            set
            {
                if (!value.Equals(mSuffix))
                {
                    mSuffix = value;
                    PropertyHasChanged("Suffix");
                }
            }
        }

        /// <summary>
        /// Returns true if the number sequence has a suffix.
        /// </summary>
        public virtual bool HasSuffix
        {
            get
            {
                // Subclasses override this to turn on suffix handling. Validation, selected
                // columns, parameters and fetch column positions all follow this value.
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Defines whether the number sequence object can be deleted or not.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                // Both fixed entries, the default one and the counter-only one, can never be
                // deleted. Only the counter-only one is also locked against edits.
                return ID != NumberSequenceConstants.CounterOnlyID && ID != NumberSequenceConstants.DefaultID;
            }
        }

        public bool CanEdit
        {
            get
            {
                return ID != NumberSequenceConstants.CounterOnlyID;
            }
        }

        /// <summary>
        /// This method copies the values from the specified number sequences into this one.
        /// </summary>
        /// <param name="dbObj">The number sequences that contains the values to copy.</param>
        protected override void CopyValuesFrom(T dbObj)
        {
            mPrefix = dbObj.Prefix;
            mSuffix = dbObj.Suffix;
            // The count is copied together with its validity flag, so a stale count is never
            // marked as valid.
            mReferencedItemsCount = dbObj.mReferencedItemsCount;
            mReferencedItemCountIsValid = dbObj.mReferencedItemCountIsValid;
        }

        /// <summary>
        /// Column order must match the ordinal reads in Fetch: ID, Prefix, Suffix when present,
        /// then Version.
        /// </summary>
        protected static FieldCollection GetSelectProperties(string numberSequenceName, bool hasSuffix)
        {
            FieldCollection properties = new FieldCollection();
            properties.Add(string.Format("{0}.ID", numberSequenceName));
            properties.Add(string.Format("{0}.Prefix", numberSequenceName));
            if (hasSuffix)
            {
                properties.Add(string.Format("{0}.Suffix", numberSequenceName));
            }
            properties.Add(string.Format("{0}.Version", numberSequenceName));
            return properties;
        }

        /// <summary>
        /// Overwritten to add different validation rules.
        /// </summary>
        protected override void AddClientSideRules()
        {
            ValidationRules.AddRule(PrefixNotDefinedRule, "Prefix");
            // Kept within 200 characters, the same limit as Suffix.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Prefix", 200));

            // Rules are attached only when HasSuffix is true, so sequences without a suffix never
            // validate Suffix.
            if (HasSuffix)
            {
                ValidationRules.AddRule(CommonRules.StringRequired, "Suffix");
                ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Suffix", 200));
            }
        }

        /// <summary>
        /// Overwritten to add additional server side validation rules.
        /// </summary>
        protected override void AddServerSideRules()
        {
            base.AddServerSideRules();

            // This is a server rule because it runs a count query against the database.
            ValidationRules.AddServerRule(SequenceNotUniqueRule, "Prefix");
        }

        public static bool PrefixNotDefinedRule(object target, RuleArgs e)
        {
            T ns = (T)target;
            // The counter-only entry is the single sequence allowed to have an empty prefix.
            if (ns.ID != NumberSequenceConstants.CounterOnlyID && string.IsNullOrEmpty(ns.Prefix))
            {
                e.Description = Strings.SPrefixRequiredRule;
                return false;
            }
            return true;
        }

        public static bool SequenceNotUniqueRule(object target, RuleArgs e)
        {
            T ns = (T)target;

            // The runtime type name is used as the entity name, so each subclass checks against
            // its own table.
            string nsName = target.GetType().Name;
            // Counts other rows with the same prefix, leaving out this record by its ID.
            Conjunction conjunction = new Conjunction(
                new SimpleCondition(string.Format("{0}.Prefix", nsName), Operator.Equal, ns.Prefix),
                new SimpleCondition(string.Format("{0}.ID", nsName), Operator.NotEqual, ns.ID));
            // The suffix test is the same whether this record's suffix is empty or not. Either way
            // it matches only rows with an equal suffix.
            if (ns.HasSuffix)
            {
                if (string.IsNullOrEmpty(ns.Suffix))
                {
                    conjunction.Add(string.Format("{0}.Suffix", nsName), Operator.Equal, ns.Suffix);
                }
                else
                {
                    conjunction.Add(string.Format("{0}.Suffix", nsName), Operator.Equal, ns.Suffix);
                }
            }
            RecordsCount rc = RecordsCount.GetRecordsCount(conjunction, nsName);
            if (rc.Count > 0)
            {
                e.Description = Strings.SNumberSequenceNotUnique;
                return false;
            }
            return true;
        }
        #region Data Access

        /// <summary>
        /// Fetches the values from the specified reader.
        /// </summary>
        /// <param name="reader">The active reader.</param>
        /// <param name="textBased">Specifies whether the data to fetch comes from the Show command or not.</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mPrefix = reader.GetString("Prefix");
                if (HasSuffix)
                {
                    mSuffix = reader.GetString("Suffix");
                }
                // Version is read as 8 bytes into VersionString. GetParametersCollection does not
                // pass it for updates.
                reader.GetBytes("Version", 0, VersionString, 0, 8);
            }
            else
            {
                // Ordinal reads rely on the column order built in GetSelectProperties. Version
                // moves to index 3 when a suffix column is present.
                SetID(reader.GetInt32(0));
                mPrefix = reader.GetString(1);
                if (HasSuffix)
                {
                    mSuffix = reader.GetString(2);
                    reader.GetBytes(3, 0, VersionString, 0, 8);
                }
                else
                {
                    reader.GetBytes(2, 0, VersionString, 0, 8);
                }
            }
            // The base fetch runs after the local fields are set.
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Overwritten to raise different update events.
        /// </summary>
        /// <param name="args">Update event arguments.</param>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            base.DoInsertUpdate(args);
            args.AddEvent(GetType().Name, "Added");
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // With no update type, the parameters come from the base class.
            if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection(updateType);
            
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                // ID is sent only on Modify; on Insert the database assigns it.
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1));
            }
            parameters.Add(ConnectionFactory.GetParameter("Prefix", mPrefix, string.Empty));
            if (HasSuffix)
            {
                parameters.Add(ConnectionFactory.GetParameter("Suffix", mSuffix, string.Empty));
            }
            
            return parameters;
        }
        #endregion

        #region AlwaysCheckChangesForFields

        /// <summary>
        /// Overwritten to check if the domain object did have its referenced items count updated.
        /// </summary>
        /// <param name="dbObj">The domain object to copy from.</param>
        protected override bool AlwaysCopyFrom(T dbObj)
        {
            // Forces a copy whenever the source's count validity differs from this object's, even
            // if no other field changed.
            return dbObj.mReferencedItemCountIsValid != mReferencedItemCountIsValid;
        }
        #endregion

        #region CalculatedValuesNotClonedWithContent

        protected override void ResetCalculatedValues()
        {
            mReferencedItemCountIsValid = false;
        }
        #endregion

        protected override void ApplySecurity()
        {
            // Viewing is always allowed for number sequences.
            mCanView = true;
        }

        protected override void ReFetch()
        {
            Fetch(ID);
        }

        /// <summary>
        /// Uses the prefix, which can be empty for the counter-only entry.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return Prefix;
            }
        }

        /// <summary>
        /// A protected constructor to make impossible to create the type without inheriting from it.
        /// </summary>
        protected NumberSequence() { }

        int IBacchusGenericBusinessBase.EditLevel
        {
            get
            {
                return base.EditLevel;
            }
        }
	}

    /// <summary>
    /// Fixed IDs of the protected entries. ID 1 is the default, which can be edited but not
    /// deleted. ID 2 is counter-only, which can be neither edited nor deleted.
    /// </summary>
    public sealed class NumberSequenceConstants
    {
        public const int DefaultID = 1;
        public const int CounterOnlyID = 2;
    }
}
