/*
 * Represents one job role as a read-only reference item. It can be filled from a data reader row,
 * copied from another ROJobRole, or built from a JobRole's ID and Title.
 */
using System;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
	public class ROJobRole : ReferenceItem
	{ 
		#region Constructors and Factory Methods

		private ROJobRole() : base(false) {}
		private ROJobRole(ROJobRole fromItem) : base(fromItem) {}
        // A JobRole is no IReferenceItem, so its ID and title are taken here.
        private ROJobRole(JobRole fromItem) : base(false) { SetID(fromItem.ID); mName = fromItem.Title; }

		public static FieldCollection GetSelectProperties()
		{
		    // The column list comes from the shared ReferenceItem helper under the "JobRole" name.
		    return ReferenceItem.GetSelectProperties("JobRole", false);
		}
		internal static ROJobRole GetROJobRole(SafeDataReader reader, bool textBased)
		{
			ROJobRole returnObject = new ROJobRole();
			// Fetch is inherited and fills the new item from reader.
			returnObject.Fetch(reader, textBased);
			return returnObject;
		}

		internal static ROJobRole NewROJobRole(ROJobRole fromItem)
		{
			return new ROJobRole(fromItem);
		}
		/// <summary>
		/// JobRoleLookupList.NewROFromRootObject calls this to wrap a quick-added JobRole.
		/// </summary>
		internal static ROJobRole NewROJobRole(JobRole fromItem)
		{
			return new ROJobRole(fromItem);
		}
		#endregion
	}
}
