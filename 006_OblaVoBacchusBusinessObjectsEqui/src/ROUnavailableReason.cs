/*
 * Read-only reference entry for an unavailable reason that also carries an ArchiveAsset flag. The
 * flag is read from an extra column appended to the base select fields. It can also come from the
 * editable UnavailableReason the entry is built from or updated with, or from another read-only
 * entry it copies. Each of these paths sets the flag in addition to what the base class handles.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    [Serializable]
    public class ROUnavailableReason : ReferenceItem
    {
        /// <summary>
        /// Filled by Fetch, by either copy constructor, or by ApplyValues; there is no setter.
        /// </summary>
        private bool mArchiveAsset;

        #region Constructors

        private ROUnavailableReason()
            : base(false)
        {
        }

        private ROUnavailableReason(ROUnavailableReason fromItem)
            : base(fromItem)
        {
            this.mArchiveAsset = fromItem.mArchiveAsset;
        }

        private ROUnavailableReason(UnavailableReason fromRootItem)
            : base(fromRootItem)
        {
            this.mArchiveAsset = fromRootItem.ArchiveAsset;
        }

        #endregion

        #region Properties

        public bool ArchiveAsset {
            get {
                return this.mArchiveAsset;
            }
        }

        /// <summary>
        /// A source that is not an UnavailableReason leaves the flag as it was and only the base
        /// values are applied.
        /// </summary>
        public override void ApplyValues(IReferenceItem fromItem)
        {
            // An edited reason brings its flag before the base apply raises EndUpdate.
            UnavailableReason fromRootItem = fromItem as UnavailableReason;
            if (fromRootItem != null)
            {
                this.mArchiveAsset = fromRootItem.ArchiveAsset;
            }
            base.ApplyValues(fromItem);
        }

        #endregion

        #region Factory Methods

        new public static FieldCollection GetSelectProperties()
        {
            // The false flag matches the parameterless constructor.
            FieldCollection fields = ReferenceItem.GetSelectProperties(typeof(UnavailableReason).Name, false);
            // Appended after the base fields as "UnavailableReason.ArchiveAsset"; the positional
            // read in Fetch depends on its being last.
            fields.Add(string.Format("{0}.{1}", typeof(UnavailableReason).Name, "ArchiveAsset"));
            return fields;
        }

        #endregion

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The base reads its columns first, so the flag is read after them.
            base.Fetch(reader, textBased);
            if (textBased)
            {
                // A text-based reader finds the flag by the column name ArchiveAsset.
                this.mArchiveAsset = reader.GetBoolean("ArchiveAsset");
            }
            else
            {
                // The flag sits right after the base columns: at index 2 behind two base columns,
                // or at index 4 when the entry is hierarchical.
                int offset = (base.IsHierarchical) ? 4 : 2;
                this.mArchiveAsset = reader.GetBoolean(offset);
            }
        }

        internal static ROUnavailableReason GetROUnavailableReason(SafeDataReader reader, bool textBased)
        {
            ROUnavailableReason item = new ROUnavailableReason();
            item.Fetch(reader, textBased);
            return item;
        }

        #region Non-Factory Methods

        internal static ROUnavailableReason NewROUnavailableReason(ROUnavailableReason fromItem)
        {
            return new ROUnavailableReason(fromItem);
        }

        internal static ROUnavailableReason NewROUnavailableReason(UnavailableReason fromRootItem)
        {
            return new ROUnavailableReason(fromRootItem);
        }
        #endregion
    }
}
