/*
 * Incident user-defined field 1, a managed list item that belongs to the Incidents module and has
 * its own securable object type. A new instance takes its ID from Session2.NewID. An existing one
 * is loaded by ID through the session layer's GetObject, or built from the current row of a
 * reader. Its select properties come from a base helper that is given this type's name.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.CommonInterfaces;
using Observer;


namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentUserDefinedField1 : ManagedListItemBase
    {
        #region Constructors

        /// <summary>
        /// The constructor without an ID is used only by the reader factory, which then fills the
        /// object from the row.
        /// </summary>
        private IncidentUserDefinedField1()
            : base(true)
        {
            // Prevent direct creation
        }

        private IncidentUserDefinedField1(Int32 ID)
            : base(ID, true)
        {
            // Prevent direct creation
        }

        public static IncidentUserDefinedField1 NewIncidentUserDefinedField1()
        {
            // The ID comes from Session2.NewID and is not read from the database.
            return new IncidentUserDefinedField1(Session2.NewID);
        }


        public static IncidentUserDefinedField1 GetIncidentUserDefinedField1(int id)
        {
            DefaultCriteria crit = new DefaultCriteria(id, typeof(IncidentUserDefinedField1));

            // The cast throws if the session returns some other type.
            return (IncidentUserDefinedField1)Session2.Instance().GetObject(crit);
        }




        public static IncidentUserDefinedField1 GetIncidentUserDefinedField1(SafeDataReader reader)
        {
            IncidentUserDefinedField1 newObj = new IncidentUserDefinedField1();
            // Reads from the reader's current row, so the caller must already have advanced the
            // reader with Read.
            newObj.Fetch(reader, false);

            return newObj;
        }


        #endregion







        /// <summary>
        /// Gets the select Properties for the selection of any instance
        /// with details of the central object.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {


            // typeof(...).Name gives "IncidentUserDefinedField1". Renaming the class would
            // therefore change the names used to build the field list.
            return GetSelectProperties(typeof(IncidentUserDefinedField1).Name, true);

        }

       



        protected override SecurableObjectType ObjectType
        {
            // This value identifies the type to the security layer.
            get { return SecurableObjectType.IncidentUserDefinedField1; }
        }


        #region ModuleOption Override

        /// <summary>
        /// Ties the item to the Incidents module.
        /// </summary>
        protected override ModuleKey Module { get { return ModuleKey.Incidents; } }

        #endregion

        }
}
