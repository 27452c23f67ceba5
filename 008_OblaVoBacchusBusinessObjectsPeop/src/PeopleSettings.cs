/*
 * Stores people-module settings with a fixed default list of keyword search fields. Create only
 * assigns the ID from its criteria, while Fetch loads through the base class and then sets the ID
 * again. ReFetch and NewCriteria both reuse the object's current ID, so a reload targets the same
 * settings row.
 */
using System;
using CSLA;
using OblaVo.CSLAUtils.Session;
using System.Xml;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class PeopleSettings : ModuleSettingsBase
    {
        #region Constructors

        private PeopleSettings()
        {
            
        }

        private PeopleSettings(int ID) : this()
        {
            SetID(ID);
        }

        #endregion

        #region Data Portal override methods

        /// <summary>
        /// Six field paths separated by semicolons, with no trailing semicolon.
        /// </summary>
        private const string CDefaultKeywordSearchFields = 
            "Person.FirstName;"
            + "Person.MiddleName;"
            + "Person.LastName;"
            + "Person.Number;"
            + "Person.CustomerID.Name;"
            + "Person.SupplierID.Name";

        public override string DefaultKeywordSearchFields
        {
            get
            {
                return CDefaultKeywordSearchFields;
            }
        }

        protected override void DataPortal_Create(object criteria)
        {
            Criteria temp = (Criteria)criteria;

            // Create loads nothing; it only takes the ID from the criteria.
            this.SetID(temp.ID);
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria temp = (Criteria)criteria;

            base.Fetch(temp.ID);

            this.SetID(temp.ID); // the persoanl setting row might be added if one does not currently exist.
        }
        
        #endregion
        
        #region Factory Methods

        public static PeopleSettings NewPeopleSettings(int personID)
        {
            // The person ID becomes the settings object's ID.
            return new PeopleSettings(personID);
        }

        public static PeopleSettings GetPeopleSettings(int id)
        {
            // The fetch goes through the session, which yields null if the returned object is not
            // PeopleSettings.
            return Session2.Instance().GetObject(new Criteria(id)) as PeopleSettings;
        }

        #endregion 

        #region Properties

        public override string FriendlyName
        {
            get { return "PeopleSettings"; }
        }

        protected override void ReFetch()
        {
            base.Fetch(this.ID);
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        protected override void DoSerializeSettings(XmlTextWriter writer)
        {
            // Adds nothing beyond the base serialization.
            base.DoSerializeSettings(writer);
        }

        #endregion

        #region Criteria

        [Serializable]
        protected class Criteria : CSLA.CriteriaBase
        {
            /// <summary>
            /// Defaults to -1, but the constructor always overwrites it.
            /// </summary>
            public int ID = -1;

            public Criteria(int id)
                : base(typeof(PeopleSettings))
            {
                ID = id;
            }
        }

        #endregion
    }
}
