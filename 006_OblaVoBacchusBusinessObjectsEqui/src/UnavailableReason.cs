/*
 * An editable unavailable-reason record that adds an ArchiveAsset flag to the fields handled by
 * ManagedListItemBase. New instances get an ID from Session2.NewID. Existing ones come through the
 * session by ID, the data portal by path, or a data reader row. The flag is read in Fetch before
 * the base fields, added to the select fields and to the parameters of every non-delete save, and
 * taken from another instance in CopyValuesTo.
 */
using System;
using System.Data;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	[Serializable()]
	public class UnavailableReason : ManagedListItemBase
	{
		#region Member Variables

	    private bool mArchiveAsset;

		#endregion

		#region Constructors

		private UnavailableReason(int id)
			: base(id, false)
		{ /* require use of factory methods */ }

		private UnavailableReason()
			: base(false)
		{ /* require use of factory methods */ }

		#endregion

        #region Properties

        public bool ArchiveAsset
        {

            get
            {
                return mArchiveAsset;
            }
            set
            {
                // The record is marked dirty only on a real change, so assigning the current value
                // does not flag it for saving.
                if (value != mArchiveAsset)
                {
                    mArchiveAsset = value;
                    MarkDirtyNotify("ArchiveAsset", mArchiveAsset, "");

                }
            }
        }

        #endregion

		#region Factory Methods


		public static UnavailableReason NewUnavailableReason()
		{
			return new UnavailableReason(Session2.NewID);
		}

        public static UnavailableReason GetUnavailableReason(int id)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(UnavailableReason))) as UnavailableReason;
		}

        public static UnavailableReason GetUnavailableReason(string path)
		{
			return CSLA.DataPortal.Fetch(new PathCriteria(path, typeof(UnavailableReason))) as UnavailableReason;
		}

        /// <summary>
        /// UnavailableReasonsList uses this when it builds objects from rows. Passing false makes
        /// Fetch read columns by position.
        /// </summary>
        internal static UnavailableReason GetUnavailableReason(SafeDataReader reader)
		{
			UnavailableReason t = new UnavailableReason();
			t.Fetch(reader, false);
			return t;
		}

		public static FieldCollection GetSelectProperties()
		{
			FieldCollection fields = ManagedListItemBase.GetSelectProperties(typeof(UnavailableReason).Name, false);
			// The qualified column is appended after the base fields, so its position follows
			// them, which matches the index used in Fetch.
			fields.Add(string.Format("{0}.{1}", typeof(UnavailableReason).Name, "ArchiveAsset"));

			return fields;
		}


		#endregion

		#region ManagedListItemBase Overrides


		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.UnavailableReason; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Equipment; }
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
            // By name when text-based; otherwise by position. That is 4 + 2 = 6 for a flat item
            // and 4 + 4 = 8 for a hierarchical one, because hierarchical base selects carry two
            // more columns before it.
            mArchiveAsset = (textBased ? reader.GetBoolean("ArchiveAsset") : reader.GetBoolean(!IsHierarchical ? 4 + 2 : 4 + 4));
            base.Fetch(reader, textBased);
		}

		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// A delete sends only the base parameters; the flag matters only when a row is
			// written.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			System.Collections.ArrayList parms = new System.Collections.ArrayList(base.GetParametersCollection(updateType));
            parms.Add(ConnectionFactory.GetParameter("@ArchiveAsset", mArchiveAsset, null, "Sql"));
			return (System.Data.IDataParameter[])parms.ToArray(typeof(System.Data.IDataParameter));
		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);

            // Copies ArchiveAsset from dbObj into this object's field directly, bypassing the
            // setter so no dirty notification fires. This is skipped when dbObj is not an
            // UnavailableReason.
            UnavailableReason dbUnavailableReason = dbObj as UnavailableReason;
            if (dbUnavailableReason != null)
            {
                mArchiveAsset = dbUnavailableReason.ArchiveAsset;
            }
		}

		#endregion
		
	}

}
