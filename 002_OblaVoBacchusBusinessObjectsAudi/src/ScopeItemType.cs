namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Holds possible audit scope types for an audit
	/// </summary>
	/// <remarks>
	/// The values are defined into the AppliedToType (element type) in the AppliedTo (Audit Scope) DB table
	/// </remarks>
	public enum ScopeItemType
	{
		/// <summary>
		/// Standard Area
		/// </summary>
		AreaOfStandard	= 1,

		/// <summary>
		/// Department
		/// </summary>
		Department		= 2,

		/// <summary>
		/// Document
		/// </summary>
		Document		= 3,

		/// <summary>
		/// Other (custom) subject
		/// </summary>
		OtherSubject	= 4,

		/// <summary>
		/// Process
		/// </summary>
		Process			= 5,

		/// <summary>
		/// Supplier
		/// </summary>
		Supplier		= 6,

		/// <summary>
		/// Product and/or Service
		/// </summary>
		ProductService	= 7,

		/// <summary>
		/// Risk
		/// </summary>
		Risk			= 8,

		/// <summary>
		/// Hazard Register
		/// </summary>
		HazardRegister	= 9,

		/// <summary>
		/// Asset Register
		/// </summary>
		AssetRegister	= 10,
	}
}
