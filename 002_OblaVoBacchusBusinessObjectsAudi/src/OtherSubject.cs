/*
 * Audit subject business object that owns six child collections: documents, departments,
 * processes, areas of standard, suppliers and products/services. Each field starts as a new empty
 * collection. Fetch then either loads every collection from the database or sets them all to null.
 * A null collection is loaded on first access through its property and handed to LazyLoadManager
 * with the current EditLevel. On save, DoUpdateChildCollections updates only the collections that
 * are non-null, so collections never loaded are left untouched. For security checks the object
 * reports itself as SecurableObjectType.AdditionalAudit in the Project module.
 */
using System;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.QueryBuilder;

using OblaVo.Bacchus.DataAccess;

using CSLA;
using CSLA.Core;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for OtherSubject.cs
	/// </summary>
	[Serializable()]
	public class OtherSubject : ManagedListItemBase
	{
		#region Attributes
		
		/// <summary>
		/// Initialized to a new empty collection, so a new object has all children in memory;
		/// LoadChildren may later replace or null this field.
		/// </summary>
		[AutoDispose]
		[AutoObserve]
		private OtherSubjectDocumentsCollection mOtherSubjectDocumentsCollection = OtherSubjectDocumentsCollection.NewOtherSubjectDocumentsCollection();		

		[AutoDispose]
		[AutoObserve]
		private OtherSubjectDepartmentsCollection mOtherSubjectDepartmentsCollection = OtherSubjectDepartmentsCollection.NewOtherSubjectDepartmentsCollection();		

		[AutoDispose]
		[AutoObserve]
		private OtherSubjectProcessesCollection mOtherSubjectProcessesCollection = OtherSubjectProcessesCollection.NewOtherSubjectProcessesCollection();		

		[AutoDispose]
		[AutoObserve]
		private OtherSubjectAreaOfStandardsCollection mOtherSubjectAreaOfStandardsCollection = OtherSubjectAreaOfStandardsCollection.NewOtherSubjectAreaOfStandardsCollection();		

		[AutoDispose]
		[AutoObserve]
		private OtherSubjectSuppliersCollection mOtherSubjectSuppliersCollection = OtherSubjectSuppliersCollection.NewOtherSubjectSuppliersCollection();		

		[AutoDispose]
		[AutoObserve]
		private OtherSubjectProductServicesCollection mOtherSubjectProductServicesCollection = OtherSubjectProductServicesCollection.NewOtherSubjectProductServicesCollection();		

		#endregion

		#region Public Properties

		/// <summary>
		/// True for new objects and after eager loading; false after a row-based fetch until the
		/// property below is read.
		/// </summary>
		public bool OtherSubjectDocumentsCollectionLoaded
		{
			get { return mOtherSubjectDocumentsCollection != null; }
		}

		[ChildCollectionName("Document")]
		[Visibility(VisibilityTargets.ReadOnly)]
		public OtherSubjectDocumentsCollection OtherSubjectDocumentsCollection
		{
			// Lazy load: on first access after the field was nulled, the collection is fetched for
			// this parent, and CompleteLazyLoad receives this object's EditLevel so the child
			// joins the parent at its current edit level.
			get
			{
				if (mOtherSubjectDocumentsCollection == null)
				{
					mOtherSubjectDocumentsCollection = OtherSubjectDocumentsCollection.GetOtherSubjectDocumentsCollection(this);

					LazyLoadManager.CompleteLazyLoad(this, mOtherSubjectDocumentsCollection, EditLevel);
				}
			    
				return mOtherSubjectDocumentsCollection;
			}
		}		

		/// <summary>
		/// Same loaded check as the documents collection, for departments.
		/// </summary>
		public bool OtherSubjectDepartmentsCollectionLoaded
		{
			get { return mOtherSubjectDepartmentsCollection != null; }
		}

		[ChildCollectionName("Department")]
		[Visibility(VisibilityTargets.ReadOnly)]
		public OtherSubjectDepartmentsCollection OtherSubjectDepartmentsCollection
		{
			// Same lazy-load pattern as the documents collection.
			get
			{
				if (mOtherSubjectDepartmentsCollection == null)
				{
					mOtherSubjectDepartmentsCollection = OtherSubjectDepartmentsCollection.GetOtherSubjectDepartmentsCollection(this);

					LazyLoadManager.CompleteLazyLoad(this, mOtherSubjectDepartmentsCollection, EditLevel);
				}
			    
				return mOtherSubjectDepartmentsCollection;
			}
		}		

		/// <summary>
		/// Same loaded check, for processes.
		/// </summary>
		public bool OtherSubjectProcessesCollectionLoaded
		{
			get { return mOtherSubjectProcessesCollection != null; }
		}

		[ChildCollectionName("Process")]
		[Visibility(VisibilityTargets.ReadOnly)]
		public OtherSubjectProcessesCollection OtherSubjectProcessesCollection
		{
			// Same lazy-load pattern, for processes.
			get
			{
				if (mOtherSubjectProcessesCollection == null)
				{
					mOtherSubjectProcessesCollection = OtherSubjectProcessesCollection.GetOtherSubjectProcessesCollection(this);

					LazyLoadManager.CompleteLazyLoad(this, mOtherSubjectProcessesCollection, EditLevel);
				}
			    
				return mOtherSubjectProcessesCollection;
			}
		}		

		/// <summary>
		/// Same loaded check, for areas of standard.
		/// </summary>
		public bool OtherSubjectAreaOfStandardsCollectionLoaded
		{
			get { return mOtherSubjectAreaOfStandardsCollection != null; }
		}

		[ChildCollectionName("AreaOfStandard")]
		[Visibility(VisibilityTargets.ReadOnly)]
		public OtherSubjectAreaOfStandardsCollection OtherSubjectAreaOfStandardsCollection
		{
			// Same lazy-load pattern; OtherSubjectAreaOfStandard.GetServerObject reads this
			// property, so it can trigger the load.
			get
			{
				if (mOtherSubjectAreaOfStandardsCollection == null)
				{
					mOtherSubjectAreaOfStandardsCollection = OtherSubjectAreaOfStandardsCollection.GetOtherSubjectAreaOfStandardsCollection(this);

					LazyLoadManager.CompleteLazyLoad(this, mOtherSubjectAreaOfStandardsCollection, EditLevel);
				}
			    
				return mOtherSubjectAreaOfStandardsCollection;
			}
		}		

		/// <summary>
		/// Same loaded check, for suppliers.
		/// </summary>
		public bool OtherSubjectSuppliersCollectionLoaded
		{
			get { return mOtherSubjectSuppliersCollection != null; }
		}

		[ChildCollectionName("Supplier")]
		[Visibility(VisibilityTargets.ReadOnly)]
		public OtherSubjectSuppliersCollection OtherSubjectSuppliersCollection
		{
			// Same lazy-load pattern, for suppliers.
			get
			{
				if (mOtherSubjectSuppliersCollection == null)
				{
					mOtherSubjectSuppliersCollection = OtherSubjectSuppliersCollection.GetOtherSubjectSuppliersCollection(this);

					LazyLoadManager.CompleteLazyLoad(this, mOtherSubjectSuppliersCollection, EditLevel);
				}
			    
				return mOtherSubjectSuppliersCollection;
			}
		}		

		/// <summary>
		/// Same loaded check, for products/services.
		/// </summary>
		public bool OtherSubjectProductServicesCollectionLoaded
		{
			get { return mOtherSubjectProductServicesCollection != null; }
		}

		[ChildCollectionName("ProductService")]
		[Visibility(VisibilityTargets.ReadOnly)]
		public OtherSubjectProductServicesCollection OtherSubjectProductServicesCollection
		{
			// Same lazy-load pattern, for products/services.
			get
			{
				if (mOtherSubjectProductServicesCollection == null)
				{
					mOtherSubjectProductServicesCollection = OtherSubjectProductServicesCollection.GetOtherSubjectProductServicesCollection(this);

					LazyLoadManager.CompleteLazyLoad(this, mOtherSubjectProductServicesCollection, EditLevel);
				}
			    
				return mOtherSubjectProductServicesCollection;
			}
		}		

		#endregion

		#region Factory Methods

		/// <summary>
		/// Used when building from a data reader; registration runs here for the initial empty
		/// collections.
		/// </summary>
		private OtherSubject() : base(true)
		{
			RegisterToObjects();
		}

		private OtherSubject(int ID) : base(ID,true)
		{
			RegisterToObjects();
		}

		/// <summary>
		/// New objects take an ID from Session2.NewID rather than from the database.
		/// </summary>
		public static OtherSubject NewOtherSubject()
		{
			return new OtherSubject(Session2.NewID);
		}
						
		/// <summary>
		/// Loads one object through Session2 with a DefaultCriteria for this type and ID.
		/// </summary>
		public static OtherSubject GetOtherSubject(int ID)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(OtherSubject))) as OtherSubject;
		}

		/// <summary>
		/// Passes textBased false, so a viewable row-based object ends with all collections null
		/// and loads each one lazily.
		/// </summary>
		internal static OtherSubject GetOtherSubject(SafeDataReader reader)
		{
			OtherSubject tmp = new OtherSubject();
			tmp.Fetch(reader, false);

			return tmp;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Selects this type's fields by its class name, with true passed through to the base
		/// overload.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties(typeof(OtherSubject).Name, true);
		}

		/// <summary>
		/// If the user cannot view the object, LoadChildren is skipped and the collections stay as
		/// the empty ones created by the field initializers.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch(reader, textBased);

			if(mCanView)
			{
				LoadChildren(textBased);
			}
		}

		/// <summary>
		/// With load true, every collection is fetched for this parent; with load false, every
		/// field is nulled for lazy loading.
		/// </summary>
		private void LoadChildren(bool load)
		{
			if(load)
			{
				mOtherSubjectDocumentsCollection = OtherSubjectDocumentsCollection.GetOtherSubjectDocumentsCollection(this);
				mOtherSubjectDepartmentsCollection = OtherSubjectDepartmentsCollection.GetOtherSubjectDepartmentsCollection(this);
				mOtherSubjectProcessesCollection = OtherSubjectProcessesCollection.GetOtherSubjectProcessesCollection(this);
				mOtherSubjectAreaOfStandardsCollection = OtherSubjectAreaOfStandardsCollection.GetOtherSubjectAreaOfStandardsCollection(this);
				mOtherSubjectSuppliersCollection = OtherSubjectSuppliersCollection.GetOtherSubjectSuppliersCollection(this);
				mOtherSubjectProductServicesCollection = OtherSubjectProductServicesCollection.GetOtherSubjectProductServicesCollection(this);

				// Registration is repeated once the fetched instances have replaced the ones
				// registered in the constructor.
				RegisterToObjects();
			}
			else
			{
				mOtherSubjectDocumentsCollection = null;
				mOtherSubjectDepartmentsCollection = null;
				mOtherSubjectProcessesCollection = null;
				mOtherSubjectAreaOfStandardsCollection = null;
				mOtherSubjectSuppliersCollection = null;
				mOtherSubjectProductServicesCollection = null;
			}		
		}

		/// <summary>
		/// A null collection was never loaded and so has no changes to save; it is skipped, not
		/// treated as empty.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mOtherSubjectDocumentsCollection != null)
			{
				mOtherSubjectDocumentsCollection.Update(this, args);
			}
			if (mOtherSubjectDepartmentsCollection != null)
			{
				mOtherSubjectDepartmentsCollection.Update(this, args);
			}
			if (mOtherSubjectProcessesCollection != null)
			{
				mOtherSubjectProcessesCollection.Update(this, args);
			}
			if (mOtherSubjectAreaOfStandardsCollection != null)
			{
				mOtherSubjectAreaOfStandardsCollection.Update(this, args);
			}
			if (mOtherSubjectSuppliersCollection != null)
			{
				mOtherSubjectSuppliersCollection.Update(this, args);
			}
			if (mOtherSubjectProductServicesCollection != null)
			{
				mOtherSubjectProductServicesCollection.Update(this, args);
			}
		}

		#endregion

		//Security
		
		protected override SecurableObjectType ObjectType
		{
			// Security type used for permission checks on this object.
			get { return SecurableObjectType.AdditionalAudit; }
		}

		protected override ModuleKey Module
		{
			// Module under which those permissions are checked.
			get { return ModuleKey.Project; }
		}
	}
}
