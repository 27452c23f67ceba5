/*
 * A read-only lookup list of ROIncidentTemplate items that registers to the "IncidentTemplate"
 * channel. It is loaded through the session layer with either a DefaultCriteria or a
 * DynamicCriteria carrying a search condition. Fetch runs the FetchSprocName stored procedure and
 * passes the reader to the base Fetch. The overrides supply the field list, the row-to-item
 * conversion and the context name. The Add override takes a full IncidentTemplate, converts it to
 * a read-only item and inserts it in name order. The Update override copies a changed template's
 * values onto the matching item.
 */
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    using System;
    using CSLA;
    using System.Data.SqlClient;
    using CSLA.Data;
	using OblaVo.QueryBuilder;

    using OblaVo.CSLAUtils.Session;
    using System.Data;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using OblaVo.CommonInterfaces;
    using OblaVo.Filters.Conditions;

    [System.Serializable]
	public class IncidentTemplateLookupList : BacchusLookupCollectionBase
    {
        #region Constructors

        private IncidentTemplateLookupList()
        {   }

        #endregion


        public new ROIncidentTemplate this[int index]
        {
            get
            {
                return List[index] as ROIncidentTemplate;
            }
        }


        protected override void Add(BacchusBusinessBase quickAddedObject)
        {
            // The cast throws an InvalidCastException unless the object is an IncidentTemplate.
            ROIncidentTemplate newObj = ROIncidentTemplate.NewROIncidentTemplate((IncidentTemplate)quickAddedObject);

            // find the insertion position to get an alphabetically correct list.
            int insertPosition = -1;
            // The loop finds the first item whose Name sorts after the new one. For example, with
            // "Alpha" and "Gamma" already listed, a new "Beta" compares greater than "Alpha", then
            // less than "Gamma", so insertPosition becomes 1. An equal name does not stop the
            // loop, so the new item goes after existing items with the same name.
            for (int i = 0; i < List.Count; i++)
            {
                ROIncidentTemplate listItem = List[i] as ROIncidentTemplate;

                if (newObj.Name.CompareTo(listItem.Name) < 0)
                {
                    insertPosition = i;
                    break;
                }
            }

            // insert the object into the list
            bool prevValue = this.Locked;
            // Locked is cleared only around the insert, and its previous value, whatever it was,
            // is restored afterwards. If Insert throws, Locked stays false.
            Locked = false;

            // When insertPosition is -1, no listed name sorts after the new one, so the item is
            // appended at the end.
            List.Insert(insertPosition == -1 ? List.Count : insertPosition, newObj);

            Locked = prevValue;
        }


        protected override void Update(BacchusBusinessBase updatedObject)
        {
            // IndexOf returns -1 for an ID that is not listed, so updates to templates outside the
            // list are ignored.
            int index = IndexOf(updatedObject.ID);

            if (index > -1)
            {
                ROIncidentTemplate item = ObjectByIndex(index) as ROIncidentTemplate;

                    // update the properties of that indexed object to match the new objects' values
                    item.ApplyValues((IncidentTemplate)updatedObject);
            }
        }

        #region Factory Methods

        public static IncidentTemplateLookupList NewIncidentTemplateLookupList()
        {
            IncidentTemplateLookupList list = new IncidentTemplateLookupList();
            list.RegisterToChannel("IncidentTemplate");

            return list;
        }


        /// <summary>
        /// With no condition, a DefaultCriteria for this type is used.
        /// </summary>
        public static IncidentTemplateLookupList GetIncidentTemplateLookupList()
        {
            DefaultCriteria crit = new DefaultCriteria(typeof(IncidentTemplateLookupList));

            IncidentTemplateLookupList lst = (IncidentTemplateLookupList)Session2.Instance().GetList(crit);
			lst.RegisterToChannel("IncidentTemplate");

            return lst;
        }

        public static IncidentTemplateLookupList GetIncidentTemplateLookupList(Condition searchCondition)
        {   
            // The search condition is wrapped in a DynamicCriteria for this type.
            DynamicCriteria crit = new DynamicCriteria(searchCondition,typeof(IncidentTemplateLookupList));

            IncidentTemplateLookupList lst = Session2.Instance().GetList(crit) as IncidentTemplateLookupList;
			lst.RegisterToChannel("IncidentTemplate");

            return lst;
        }


     


        /// <summary>
        /// Fetch a list of objects using a datareader to populate them. Implementation specific.
        /// </summary>
        /// <param name="conn"></param>
        protected override void Fetch(IDbConnection conn)
        {
            GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);

			// The stored procedure named by FetchSprocName is run on the open connection, and the
			// reader is handed to the base class's Fetch.
			using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, FetchSprocName)))
            {
                Fetch(dr, true);
            }
        }


        #endregion

        #region Mandatory Stored Procedure Overrides

        /// <summary>
        /// This is not a hierarchical collection.
        /// </summary>
        public override Boolean IsHierarchical
        {
            get { return false; }
        }


        protected override FieldCollection GetSelectFields()
        {
            // The fields come from ROIncidentTemplate, not from the editable template.
            return ROIncidentTemplate.GetSelectProperties();
        }


        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROIncidentTemplate.GetROIncidentTemplate(reader, textBased);
        }


        protected override String FetchContext
        {
            get { return "IncidentTemplate"; }
        }


        protected override String FetchSprocName
        {
            get
            { return "SelectIncidentTemplates"; }
        }



        /// <summary>
        /// Creates a new ReadOnly version of the object
        /// </summary>
        /// <param name="updatedObject"></param>
        /// <returns></returns>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            // Always throws. Add builds its read-only item itself with NewROIncidentTemplate.
            throw new NotImplementedException("Method is not implemented in this class");
        }

        #endregion 
    }
}
