using System;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for ROAuditCategory.
	/// </summary>
	[Serializable()]
	public class ROAuditCategory : ReferenceItem
	{
		#region Business Methods

		private bool mRaiseAsIncident;

		#endregion		

		#region constructors

		/// <summary>
		/// Constructor required for automatic type instantiation - primary use 
		/// when cast to specific implementation is required .. as used 
		/// historically for hierarchical lists
		/// </summary>
		protected ROAuditCategory() : base(true) { }

		/// <summary>
		/// Initializes the object from another ReferenceItem
		/// </summary>
		/// <param name="fromItem">parent item</param>
		private ROAuditCategory(ROAuditCategory fromItem)
			: base(fromItem)
		{

		}

		private ROAuditCategory(AuditCategory fromItem)
			: base(fromItem)
		{
			mRaiseAsIncident = fromItem.RaiseAsIncident;
		}

		#endregion

		#region factory methods

		public string CalculatedPath
		{
			get { return mFullName; }
		}

		public bool RaiseAsIncident
		{
			get { return mRaiseAsIncident; }
		}

		public override void ApplyValues(IReferenceItem fromItem)
		{
			// The flag comes from a read-only or an edited category, before the base apply
			// raises EndUpdate.
			if (fromItem is ROAuditCategory)
				mRaiseAsIncident = ((ROAuditCategory)fromItem).RaiseAsIncident;
			else if (fromItem is AuditCategory)
				mRaiseAsIncident = ((AuditCategory)fromItem).RaiseAsIncident;
			base.ApplyValues(fromItem);
		}

		internal static ROAuditCategory GetROAuditCategory(SafeDataReader reader, bool textBased)
		{
			ROAuditCategory cat = new ROAuditCategory();
			cat.Fetch(reader, textBased);
			return cat;
		}

		internal static ROAuditCategory NewROAuditCategory(AuditCategory category)
		{
			return new ROAuditCategory(category);
		}

		#endregion

		#region properties for fetching 

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			QueryBuilder.FieldCollection questionFields = GetSelectProperties("AuditCategory", true);
            // The extra column goes after the base hierarchy fields, which the positional read in
            // Fetch depends on.
            questionFields.Add(String.Format("AuditCategory.RaiseAsIncident"));

            return questionFields;
		}

		#endregion
	

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch(reader, textBased);
			if (textBased)
			{
                mRaiseAsIncident = reader.GetBoolean("RaiseAsIncident");
			}
			else
			{
				// In positional reads the flag comes after the base columns: four in a
				// hierarchical item (id, parent id, sort order, level) and two otherwise (id,
				// name).
				int off = IsHierarchical ? 4 : 2;

				
				//0-3 for hierarchy id/parend id/sortOrder/level
				//0-1 for id/name in non hierarchical
				mRaiseAsIncident = reader.GetBoolean(off);
			}
		}

		protected override string DBAlias
		{
			get { return "AuditCategory"; }
		}
		
	}

}
