/*
 * Adapts XPO collections for reporting. ReportCollection answers the report designer's requests
 * for a data-source display name and for field display names. To name a field it walks a field
 * path through XPO class metadata, hides key members and members marked not browsable, and lets
 * subscribers rename the final field through CustomiseFieldListItem.
 * FieldListItemDisplayNameEventArgs carries that name and records whether a handler changed it.
 * ReportCollection<T> adds constructors that take the element class from T; every other
 * constructor passes straight to XPCollection.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	using DevExpress.Xpo;
	using DevExpress.Xpo.Helpers;
	using DevExpress.Xpo.Metadata;
	using DevExpress.Xpo.Metadata.Helpers;
	using DevExpress.Data.Filtering;
	using DevExpress.Data;

	using OblaVo.Bacchus.Xpo.Common;

	using Utilities;

	/// <summary>
	/// Both display-name methods read metadata from the collection's own ClassInfo, so the
	/// collection needs an object class before the designer asks for names.
	/// </summary>
	public class ReportCollection : XPCollection, IDisplayNameProvider
	{
		/// <summary>
		/// Overridden to enable this collection be used as a ListSource for the data grid.
		/// </summary>
		/// <param name="helper">The parent helper.</param>
		protected ReportCollection(XPCollectionHelper helper) : base(helper)
		{
		}

		public ReportCollection()
		{
		}

		public ReportCollection(IContainer container) : base(container)
		{
		}

		public ReportCollection(Session session,
				object theOwner, XPMemberInfo refProperty) : base(session, theOwner, refProperty)
		{
		}

		public ReportCollection(Type objType) : base(objType)
		{
		}

		public ReportCollection(Type objType, CriteriaOperator theCriteria, params SortProperty[] sortProperties) : base(objType, theCriteria, sortProperties)
		{
		}

		public ReportCollection(Session session, Type objType) : base(session, objType)
		{
		}

		public ReportCollection(Session session, XPClassInfo objType) : base(session, objType)
		{
		}

		public ReportCollection(Session session, Type objType,
			CriteriaOperator theCriteria, params SortProperty[] sortProperties) : base(session, objType, theCriteria, sortProperties)
		{
		}

		public ReportCollection(Session session, XPClassInfo objType,
			CriteriaOperator theCriteria, params SortProperty[] sortProperties) : base(session, objType, theCriteria, sortProperties)
		{
		}

		public ReportCollection(Session session, XPClassInfo objType, bool loadingEnabled) : base(session, objType, loadingEnabled)
		{
		}

		public ReportCollection(Session session, Type objType, bool loadingEnabled) : base(session, objType, loadingEnabled)
		{
		}

		public ReportCollection(Session session,
				XPClassInfo objType, IEnumerable originalCollection,
					CriteriaOperator copyFilter, bool caseSensitive) : base(session, objType, originalCollection, copyFilter, caseSensitive)
		{
		}

		public ReportCollection(Session session, XPClassInfo objType, IEnumerable originalCollection,
					CriteriaOperator copyFilter) : base(session, objType, originalCollection, copyFilter)
		{
		}

		public ReportCollection(Session session, XPClassInfo objType,
					IEnumerable originalCollection) : base(session, objType, originalCollection)
		{
		}

		public ReportCollection(Session session, 
				XPBaseCollection originalCollection, CriteriaOperator copyFilter) : base(session, originalCollection, copyFilter)
		{
		}

		public ReportCollection(Session session, 
				XPBaseCollection originalCollection,
					CriteriaOperator copyFilter, bool caseSensitive) : base(session, originalCollection, copyFilter, caseSensitive)
		{
		}

		public ReportCollection(XPBaseCollection originalCollection, CriteriaOperator filter) : base(originalCollection, filter)
		{
		}

		public ReportCollection(XPBaseCollection originalCollection, CriteriaOperator filter, bool caseSensitive) : base(originalCollection, filter, caseSensitive)
		{
		}

		public ReportCollection(XPBaseCollection originalCollection)
			: base(originalCollection)
		{
		}

		public ReportCollection(Session session, XPBaseCollection originalCollection) : base(session, originalCollection)
		{
		}

		public ReportCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, 
				Session session, XPClassInfo objType, CriteriaOperator condition, bool selectDeleted)
				: base(criteriaEvaluationBehavior, session, objType, condition, selectDeleted)
		{
		}

		public ReportCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, 
				Session session, XPClassInfo objType, CriteriaOperator condition)
				: base(criteriaEvaluationBehavior, session, objType, condition)
		{
		}

		public ReportCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, 
				Session session, Type objType, CriteriaOperator condition)
				: base(criteriaEvaluationBehavior, session, objType, condition)
		{
		}

		/// <summary>
		/// Uses the class's DisplayName attribute when it is non-empty, otherwise the type name,
		/// and passes the result through SplitCamelCase.
		/// </summary>
		public string GetDataSourceDisplayName()
		{
			return GetClassDisplayName().SplitCamelCase();
		}

		/// <summary>
		/// Called when attempting to find the display name of a field in the report designer.
		/// </summary>
		/// <param name="fieldAccessors">The path of the report field.</param>
		/// <returns>The display name.</returns>
		public string GetFieldDisplayName(string[] fieldAccessors)
		{
			// ToList copies the array, so the recursive walk can remove segments without altering
			// the caller's array. The walk starts at this collection's own class.
			return GetDisplayNameFromFieldPath(((IXPClassInfoProvider)this).ClassInfo, fieldAccessors.ToList());
		}

		/// <summary>
		/// Consumes one path segment per call and returns a name only for the last one. Example:
		/// for ["Customer", "FirstName"] it finds Customer on this class, moves to Customer's
		/// class, then resolves FirstName there.
		/// </summary>
		private string GetDisplayNameFromFieldPath(XPClassInfo classInfo, IList<string> fieldAccessors)
		{
			var firstAccessor = fieldAccessors.FirstOrDefault();
			// An empty path, or a null or empty segment, ends the walk with no name.
			if (string.IsNullOrEmpty(firstAccessor))
			{
				return string.Empty;
			}

			// Removing the segment before the lookup lets the Count test below tell whether this
			// was the last segment.
			fieldAccessors.RemoveAt(0);

			var memberInfo = classInfo.FindMember(firstAccessor);

			// An unknown or hidden member ends the walk with an empty string, even when more
			// segments remain.
			if (memberInfo == null || !GetMemberVisible(memberInfo))
			{
				return string.Empty;
			}

			// Only the last segment uses the DisplayName attribute, the event and SplitCamelCase.
			// Intermediate members contribute only their type.
			if (fieldAccessors.Count <= 0)
			{
				var displayNameMetadata = GetDisplayNameMetadata(memberInfo);

				if (!string.IsNullOrEmpty(displayNameMetadata))
				{
					firstAccessor = displayNameMetadata;
				}

				// Handlers receive the attribute name, or the raw member name when there is none,
				// plus the member info. A name they set is used only if it differs from that
				// starting value.
				var customiseDisplayName = new FieldListItemDisplayNameEventArgs(firstAccessor, memberInfo);
				OnCustomiseFieldListItem(customiseDisplayName);

				if (!customiseDisplayName.Modified)
				{
					return firstAccessor.SplitCamelCase();
				}

				return customiseDisplayName.DisplayName.SplitCamelCase();
			}

			// A collection member continues into its element class, and any other member's type is
			// looked up as a class through the session. This lets a path cross one-to-many
			// associations.
			classInfo = (typeof(IList).IsAssignableFrom(memberInfo.MemberType)) ?
				memberInfo.CollectionElementType : Session.GetClassInfo(memberInfo.MemberType);

			return GetDisplayNameFromFieldPath(classInfo, fieldAccessors);
		}

		/// <summary>
		/// The component-model DisplayName; an empty value counts as absent.
		/// </summary>
		private static string GetDisplayNameMetadata(XPTypeInfo memberInfo)
		{
			var displayNameAttribute = memberInfo.Attributes.OfType<
					System.ComponentModel.DisplayNameAttribute>().FirstOrDefault();

			if (displayNameAttribute != null && !string.IsNullOrEmpty(displayNameAttribute.DisplayName))
			{
				return displayNameAttribute.DisplayName;
			}

			return string.Empty;
		}

		/// <summary>
		/// A member is shown only when it has no KeyAttribute and neither BrowsableAttribute nor
		/// ReportBrowsableAttribute is present with false. A missing attribute counts as visible.
		/// </summary>
		private static bool GetMemberVisible(XPTypeInfo memberInfo)
		{
			var isNotKey = memberInfo.Attributes.OfType<KeyAttribute>().FirstOrDefault() == null;

			var browsableAttribute = memberInfo.Attributes.OfType<
				BrowsableAttribute>().FirstOrDefault();

			var reportBrowsableAttribute = memberInfo.Attributes.OfType<
				ReportBrowsableAttribute>().FirstOrDefault();

			return isNotKey &&
				(browsableAttribute == null || browsableAttribute.Browsable) &&
				(reportBrowsableAttribute == null || reportBrowsableAttribute.Browsable);
		}

		/// <summary>
		/// Override to customise the display name of the field.
		/// </summary>
		/// <param name="currentFieldName">The current display name.</param>
		/// <returns>A new display name.</returns>
		protected virtual string CustomiseFieldDisplayName(string currentFieldName)
		{
			return currentFieldName;
		}

		private string GetClassDisplayName()
		{
			var type = ((IXPClassInfoProvider)this).ClassInfo.ClassType;

			var attributeValue = type.GetAttributeValue<
				System.ComponentModel.DisplayNameAttribute, string>((att) => att.DisplayName);

			if (string.IsNullOrEmpty(attributeValue))
			{
				attributeValue = type.Name;
			}

			return attributeValue;
		}

		/// <summary>
		/// Raised synchronously during GetFieldDisplayName, once for the last segment of each path
		/// that resolves.
		/// </summary>
		public event EventHandler<FieldListItemDisplayNameEventArgs> CustomiseFieldListItem;

		private void OnCustomiseFieldListItem(
			FieldListItemDisplayNameEventArgs e)
		{
			if (CustomiseFieldListItem != null)
			{
				CustomiseFieldListItem(this, e);
			}
		}
	}

	public sealed class FieldListItemDisplayNameEventArgs : EventArgs
	{
		private string mDisplayName;
		private bool mLoading;
		private bool mModified;

		public FieldListItemDisplayNameEventArgs(string displayName, XPMemberInfo memberInfo)
		{
			// mLoading is true only around this first assignment, so the setter stores the initial
			// name without marking it as modified.
			mLoading = true;
			this.DisplayName = displayName;
			mLoading = false;

			this.MemberInfo = memberInfo;
		}

		public string DisplayName
		{
			get
			{
				return mDisplayName;
			}
			set
			{
				// Example: for args created with "Amount", setting "Total" marks Modified. Setting
				// "Amount" back afterwards leaves Modified true, so the restored name is still
				// used.
				if (!mLoading && mDisplayName != value)
				{
					mModified = true;
				}

				mDisplayName = value;
			}
		}

		public bool Modified { get { return mModified; } }

		public XPMemberInfo MemberInfo { get; private set; }
	}

	/// <summary>
	/// Every constructor except the parameterless one and the owner/reference-property one takes
	/// its class info from T through session.GetClassInfo&lt;T&gt;(). The copy constructors all end
	/// in the base overload that copies from an IEnumerable with that class info.
	/// </summary>
	public class ReportCollection<T> : ReportCollection where T : IXpoBase
	{
		public ReportCollection()
		{
		}

		/// <summary>
		/// Resolves to the criteria overload with no criteria and no sort properties.
		/// </summary>
		public ReportCollection(Session session) : this(session, null, new SortProperty[0])
		{
		}

		public ReportCollection(XPBaseCollection originalCollection) : this(originalCollection, null)
		{
		}

		public ReportCollection(Session session, XPBaseCollection originalCollection) :
			this(session, originalCollection, null)
		{
		}

		public ReportCollection(Session session, bool loadingEnabled) :
			base(session, session.GetClassInfo<T>(), loadingEnabled)
		{
		}

		public ReportCollection(Session session, IEnumerable originalCollection) : this(session, originalCollection, null)
		{
		}

		/// <summary>
		/// Takes the session from originalCollection, so a null originalCollection throws
		/// NullReferenceException. The single-argument copy constructor chains here with a null
		/// filter.
		/// </summary>
		public ReportCollection(XPBaseCollection originalCollection, CriteriaOperator filter) : this(originalCollection.Session, originalCollection, filter)
		{
		}

		public ReportCollection(
				PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, Session session, CriteriaOperator condition) :
			this(criteriaEvaluationBehavior, session, condition, false)
		{
		}

		public ReportCollection(Session session, CriteriaOperator theCriteria, params SortProperty[] sortProperties) :
			base(session, session.GetClassInfo<T>(), theCriteria, sortProperties)
		{
		}

		public ReportCollection(Session session, XPBaseCollection originalCollection, CriteriaOperator copyFilter) :
			this(session, originalCollection, copyFilter, false)
		{
		}

		public ReportCollection(Session session, IEnumerable originalCollection, CriteriaOperator copyFilter) :
			this(session, originalCollection, copyFilter, false)
		{
		}

		/// <summary>
		/// The class is left to the base owner/reference-property overload and is not taken from T.
		/// </summary>
		public ReportCollection(Session session, object theOwner, XPMemberInfo refProperty) :
			base(session, theOwner, refProperty)
		{
		}

		public ReportCollection(XPBaseCollection originalCollection, CriteriaOperator filter, bool caseSensitive) :
			this(originalCollection.Session, originalCollection, filter, caseSensitive)
		{
		}

		public ReportCollection(PersistentCriteriaEvaluationBehavior criteriaEvaluationBehavior, 
				Session session, CriteriaOperator condition, bool selectDeleted)
				: base(criteriaEvaluationBehavior, session, session.GetClassInfo<T>(), condition, selectDeleted)
		{
		}

		public ReportCollection(Session session, XPBaseCollection originalCollection, CriteriaOperator copyFilter, bool caseSensitive) :
			base(session, session.GetClassInfo<T>(), originalCollection, copyFilter, caseSensitive)
		{
		}

		public ReportCollection(Session session, IEnumerable originalCollection, CriteriaOperator copyFilter, bool caseSensitive) :
			base(session, session.GetClassInfo<T>(), originalCollection, copyFilter, caseSensitive)
		{
		}
	}
}
