/*
 * Read-only reference item for a department, built from a reader row via GetRODepartment or from
 * an editable Department via NewRODepartment. To ReferenceItem's fields it adds only
 * CalculatedPath, which returns the stored full name.
 */
using System;
using CSLA;
using CSLA.Data;
using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class RODepartment : ReferenceItem
	{
		#region Constructors

		protected RODepartment() : base(true)
		{
		}
		private RODepartment(RODepartment fromItem) : base(fromItem)
		{
		}
		private RODepartment(Department fromItem) : base(fromItem)
		{
		}
		#endregion

		public string CalculatedPath
		{
			get
			{
				return this.mFullName;
			}
		}

		public new static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("Department", true);
		}

		#region Data Access

		protected override string DBAlias
		{
			get
			{
				return "Department";
			}
		}

		internal static RODepartment GetRODepartment(SafeDataReader reader, bool textBased)
		{
			// Created with the protected constructor, so every field comes from the reader row in
			// the inherited Fetch.
			RODepartment department = new RODepartment();
			department.Fetch(reader, textBased);
			return department;
		}

		internal static RODepartment NewRODepartment(Department department)
		{
			return new RODepartment(department);
		}
		#endregion
	}
}
