/*
 * Read-only reference item for an area of standard that adds a sort order to the fields
 * ReferenceItem carries. It is filled from a data reader row, whose query columns come from
 * GetSelectProperties. It can also be copied from an editable AreaOfStandard or from another
 * read-only item, through the constructors or the ApplyValues overloads, each of which copies
 * SortOrder along with the base values.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROAreaOfStandard : ReferenceItem
	{
		private int mSortOrder;

		protected ROAreaOfStandard()	: base(true)
		{
		}

		private ROAreaOfStandard(ROAreaOfStandard fromItem) : base(fromItem)
		{
		}

		private ROAreaOfStandard(AreaOfStandard areaOfStandard) : base(areaOfStandard)
		{
			this.mSortOrder = areaOfStandard.SortOrder;
		}

		public string CalculatedPath
		{
			get
			{
				return this.FullName;
			}
		}

		public int SortOrder
		{
			get
			{
				return this.mSortOrder;
			}
			set
			{
				this.mSortOrder = value;
			}
		}		

		public override void ApplyValues(BacchusReadOnlyBase roObject)
		{
			// Base values are applied first, and SortOrder is copied only when the source is also
			// an ROAreaOfStandard; any other source leaves it unchanged.
			base.ApplyValues(roObject);
			ROAreaOfStandard ROaos = roObject as ROAreaOfStandard;
			if (ROaos != null)
			{
				this.mSortOrder = ROaos.SortOrder;
			}
		}

		public override void ApplyValues(IReferenceItem fromItem)
		{
			// The sort order comes from a read-only or an edited area, before the base apply
			// raises EndUpdate.
			if (fromItem is ROAreaOfStandard)
				this.mSortOrder = ((ROAreaOfStandard)fromItem).SortOrder;
			else if (fromItem is AreaOfStandard)
				this.mSortOrder = ((AreaOfStandard)fromItem).SortOrder;
			base.ApplyValues(fromItem);
		}

		public new static QueryBuilder.FieldCollection GetSelectProperties()
		{
			QueryBuilder.FieldCollection fc = GetSelectProperties("AreaOfStandard", true);
			// The positional branch of Fetch reads SortOrder at ordinal 4, so this column must
			// stay at that position in the select list.
			fc.Add("AreaOfStandard.SortOrder");
			return fc;
		}

		#region Data Access

		protected override string DBAlias
		{
			get
			{
				return "AreaOfStandard";
			}
		}

		internal static ROAreaOfStandard GetROAreaOfStandard(SafeDataReader reader, bool textBased)
		{
			ROAreaOfStandard func = new ROAreaOfStandard();
			func.Fetch(reader, textBased);
			return func;
		}

		internal static ROAreaOfStandard NewROAreaOfStandard(AreaOfStandard areaOfStandard)
		{
			return new ROAreaOfStandard(areaOfStandard);
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch(reader, textBased);
			if (textBased)
			{
				mSortOrder = reader.GetInt32("SortOrder");
			}
			else
			{
				mSortOrder = reader.GetInt32(4);
			}
		}
		#endregion
	}
}
