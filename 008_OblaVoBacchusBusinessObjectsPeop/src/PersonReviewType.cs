using System;
using System.Reflection;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// PersonReviewType business object.
	/// </summary>
	/// <remarks>
	/// <p><list type="bullet">
	///   <item>
	///   <term><b>Generator version:</b></term>
	///   <description>2.3.0.0</description>
	///   <term><b>Template file:</b></term>
	///   <description>BusinessBaseNameTable.CSLA.MultiDB.cst</description></item>
	///   <item>
	///   <term><b>Template file:</b></term>
	///   <description>ReferenceManagerSupport.xml</description>
	///   </item>
	/// </list></p>
	/// </remarks>
	[Serializable]
	public class PersonReviewType : ManagedListItemBase
	{

		#region Business Methods
		#endregion

		#region Factory Methods

		#region constructors

		/// <summary>
		/// Constructor is private in order the NewPersonReviewType Factory method to be used
		/// </summary>
		private PersonReviewType()
			: base(true)
		{
		}

		/// <summary>
		/// The true flag is passed to the base in both constructors.
		/// </summary>
		private PersonReviewType(int id)
			: base(id, true)
		{

		}
		#endregion

		public static PersonReviewType NewPersonReviewType()
		{
			// A new type takes its ID from the session allocator.
			return new PersonReviewType(Session2.NewID);
		}

		/// <summary>
		/// Factory method. Loads an <see cref="PersonReviewType"/> object, based on given parameters.
		/// </summary>
		/// <param name="id">The Id parameter of the PersonReviewType to fetch.</param>
		/// <returns>A reference to the fetched <see cref="PersonReviewType"/> object.</returns>
		public static PersonReviewType GetPersonReviewType(int id)
		{
			return Session2
						.Instance()
						.GetObject(new DefaultCriteria(id, typeof(PersonReviewType))) as PersonReviewType;
		}


		/// <summary>
		/// Populates a new <see cref="PersonReviewType"/> object from the database.
		/// </summary>
		/// <param name="reader">The SafeDataReader to use.</param>
		/// <returns>A <see cref="PersonReviewType"/> object filled with data.</returns>
		internal static PersonReviewType GetPersonReviewType(SafeDataReader reader)
		{
			PersonReviewType obj = new PersonReviewType();
			// The false flag is passed to the base Fetch when loading from a reader.
			obj.Fetch(reader, false);
			return obj;
		}
		
		public static FieldCollection GetSelectProperties()
		{
			// Select fields are chosen by type name, so renaming the class changes which fields
			// are requested.
			return ManagedListItemBase.GetSelectProperties(typeof(PersonReviewType).Name, true);
		}

		#endregion

		#region Application Properties

		/// <summary>
		/// Permissions for review types are checked under this securable object type.
		/// </summary>
		protected override SecurableObjectType ObjectType
		{
			get
			{
				return SecurableObjectType.PersonReviewType;
			}
		}

		protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
		{
			get
			{
				// Review types belong to the People module.
				return ModuleKey.People;
			}
		}
		#endregion
	}
}
