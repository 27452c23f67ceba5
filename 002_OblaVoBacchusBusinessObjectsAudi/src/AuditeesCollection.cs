/*
 * Holds the auditees of one audit as a child collection. Items can be added from a person object,
 * a person ID or an existing Auditee. The person and ID overloads keep one entry per person ID;
 * copying another collection clones each auditee and marks the clone new. GetAuditeesCollection
 * loads the list for a parent audit through Session2, and DataPortal_Fetch turns rows from
 * SelectAuditeesByAuditIDOnAuditID into Auditee objects. Auditee validation and lookups call back
 * into IsAuditeeDuplicate and GetParentAudit.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;


using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

using OblaVo.Bacchus.BusinessObjects.Audits.Utils;


using OblaVo.Bacchus.BusinessObjects.Security ;
using System.Linq;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	[Serializable()]
	public class AuditeesCollection : BacchusBusinessCollectionBase
	{

	    #region Business Methods

		public Auditee this[int index] 
		{
			get 
			{
				return List[index] as Auditee ; 
			}
		}

		internal void Add(AuditeesCollection existingAuditees)
		{
			foreach (Auditee currExistingAuditee in existingAuditees)
			{
				// Clones are marked new so they count as new objects rather than ones loaded from
				// the database.
				Auditee newAuditee = currExistingAuditee.Clone() as Auditee;
				newAuditee.SetNew();
				this.Add(newAuditee);
				
			}
		}

		public void Add (Auditee item ) 
		{
			// This duplicate check uses Auditee.Equals, not the person ID used by the PersonBase
			// and int overloads.
			if (!Contains (item))
			{
				List.Add( item );
			}
			
		}

		public void Add(PersonBase person)
		{
			if (!this.Contains(person.ID))
			{
              Auditee item=Auditee.NewAuditee(person);
              List.Add(item);
			}
		}


		public void Add(int personID)
		{
			if (!this.Contains(personID))
			{
                Auditee item = Auditee.NewAuditee(personID);
				List.Add(item);
			}
		}

		/// <summary>
		/// Each AddNewAuditee overload returns the created item even when Add skipped it as already
		/// contained.
		/// </summary>
		public Auditee AddNewAuditee()
		{
			Auditee item = Auditee.NewAuditee();
			
			
			this.Add (item);

			return item;
		}


		public Auditee AddNewAuditee(PersonBase person)
		{       Auditee item = Auditee.NewAuditee(person);
			
			
			this.Add (item);

			return item;
		}


		public Auditee AddNewAuditee(int personID)
		{
		    Auditee item = Auditee.NewAuditee(personID);

            this.Add(item);
			return item;
		}
        public Auditee AddNewAuditee(ROPerson person)
        {
            Auditee item = Auditee.NewAuditee(person);


            this.Add(item);

            return item;
        }
        public void Remove (Auditee item ) 
		{
			if (Contains (item))
			{
				List.Remove(item);
			}
		}

		public void Remove (int ID ) 
		{
			foreach (Auditee currAuditee in this.List)
			{
				if (currAuditee.ID.Equals(ID))
				{
					// The break is required: removing changes List while it is being enumerated,
					// and continuing the loop would throw.
					this.Remove(currAuditee);
					break;
				}
			}
		}
        /// <summary>
        /// Returns true on finding the second item with the given ID. For example, IDs 3, 7, 3 with
        /// ID 3 give true, while a single 3 gives false.
        /// </summary>
        internal bool IsAuditeeDuplicate(int ID)
        {

            bool gotOne = false;
            foreach (Auditee itm in this.List)
            {
                if (itm.ID.Equals(ID))
                {
                    if (gotOne)
                    {
                        return true;
                    }
                    gotOne = true;

                }
            }
            return false;

        }

	    internal Audit GetParentAudit()
	    {
	        if (Parent != null)
	        {
	            return Parent as Audit;
	        }
            return null;
	    }
	    public bool Contains(Auditee item)
		{
			foreach (Auditee currAuditee in this.List)
			{
				if (currAuditee.Equals(item))
				{
					return true;
				}
			}
			return false;
		}


		public bool Contains(int ID)
		{
            foreach (Auditee currAuditee in this.List )
		    {
				if (currAuditee.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}

		
		public bool ContainsDeleted(Auditee item)
		{
            // Searches deletedList rather than the live List.
            foreach (Auditee currAuditee in this.deletedList)
			{
				if (currAuditee.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public bool ContainsDeleted(int ID)
		{
            foreach (Auditee currAuditee in this.deletedList)
			{
				if (currAuditee.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}

          public bool ContainsArchived()
        {
            return this.List.Cast<Auditee>().Any(child => child.IsArchived);
        }
        #endregion

		#region Constructors


		private  AuditeesCollection()
		{ 
			/* require use of factory methods */

			AllowSort = true;
			AllowFind = true;
			MarkAsChild();	    
		}




		#endregion


		/// <summary>
		/// Create a new child auditees collection
		/// </summary>
		/// <returns></returns>
		internal static AuditeesCollection NewAuditeesCollection()
		{
			return new AuditeesCollection();
		}


		internal static AuditeesCollection GetAuditeesCollection(Audit parent)
		{
		    // The criteria key the lookup on the parent audit's ID only.
		    CriteriaBase criteria = new Criteria(parent.ID);
			Session2 session=Session2.Instance();

			return session.GetList(criteria) as AuditeesCollection;
		}


	    #region Data Access

		[Serializable()]
			private class Criteria : CriteriaBase
		{
			public int mParentID=-1;
			public Criteria(int parentID): base(typeof(AuditeesCollection))
			{
				mParentID=parentID;
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Fetch(((Criteria)criteria).mParentID);
		}


		private void Fetch(int parentID)
		{
		    using (IDbConnection conn = CreateConnection())
		    {
		        conn.Open();
		        try
		        {
		            AdoHelper adoHelper = AdoHelper.CreateHelper(Provider);
		            using (var reader =
		                new SafeDataReader(
		                    adoHelper.ExecuteReader(conn, "SelectAuditeesByAuditIDOnAuditID", parentID)))
		            {
		                while (reader.Read())
		                {
		                    // Each row becomes an already-loaded Auditee through GetAuditee, which
		                    // also applies that auditee's security.
		                    List.Add(Auditee.GetAuditee(reader));
		                }
		            }
		        }
		        finally
		        {
		            conn.Close();
		        }
		    }
		}


		#endregion
	}
}
