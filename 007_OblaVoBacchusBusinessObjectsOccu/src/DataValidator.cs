/*
 * Validators attached to data fields. Each database row picks a concrete validator class through
 * factories keyed by the Type and ValidatorName columns, then fills it from the same row. A
 * Validator is always a child that does not update children. It saves through named stored
 * procedures, and its ReFetch does nothing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.ObjectModel;

using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using OblaVo.Bacchus.BusinessObjects.Common;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Maps only the name "Mandatory" to a validator; every other name gives null.
    /// </summary>
    public class UniversalValidatorFactory
    {
        public static Validator GetValidator(string type)
        {
            if (type == "Mandatory")
            {
                return GetMandatoryValueValidator();
            }
            return null;
        }

        public static MandatoryValueValidator GetMandatoryValueValidator()
        {
            return new MandatoryValueValidator();
        }
    }

    // this validator will work for all.  Factory class can return an instance
    // of the required class
    [Serializable]
    public class Validator : BacchusBusinessBase<Validator>
    {

        #region Validator Factory Methods
        /// <summary>
        /// "numeric" rows use NumericValidatorFactory. "string" rows named Mandatory use the
        /// universal factory, while other string names such as StringMaxLength use
        /// StringValidatorFactory. Any other type falls back to the universal factory. The chosen
        /// instance is then filled from the same row in text-based mode.
        /// </summary>
        public static Validator GetValidator(SafeDataReader dr)
        {
            string type = dr.GetString("Type");
            string name = dr.GetString("ValidatorName");
            Validator v;

            switch (type)
            {
                case "numeric":
                    v = NumericValidatorFactory.GetValidator(name);
                    break;
                case "string":
                    if (name == "Mandatory")
                    {
                        v = UniversalValidatorFactory.GetValidator(name);
                    }
                    else
                    {
                        v = StringValidatorFactory.GetValidator(name);
                    }
                    break;
                default:
                    v = UniversalValidatorFactory.GetValidator(name);
                    break;
            }

            v.Fetch(dr, true);
            return v;
        }

        public static Validator NewValidator()
        {
            return new Validator();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Marked as a child so it is saved through its parent field, and mUpdateChildren is
        /// cleared because it has no children of its own.
        /// </summary>
        public Validator()
        {
            MarkAsChild();
            mUpdateChildren = false;
        }
        #endregion

        #region Properties
        private string mElementName;

        public string ElementName
        {
            get { return mElementName; }
            set { mElementName = value; }
        }

        private string mValidatorName;

        public string ValidatorName
        {
            get { return mValidatorName; }
            set { mValidatorName = value; PropertyHasChanged("ValidatorName"); }
        }

        private string mType;

        public string ValidatorType
        {
            get { return mType; }
            set { mType = value; PropertyHasChanged("ValidatorType"); }
        }

        private string mDisplayName;

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; PropertyHasChanged("DisplayName"); }
        }

        private object mParameter;

        public object Parameter
        {
            get { return mParameter; }
            set { mParameter = value; PropertyHasChanged("Parameter"); }
        }

        public string ValidatorFriendlyName
        {
            get
            {
                // The resource key is the validator name plus "FriendlyName", e.g. "MinValue"
                // becomes "MinValueFriendlyName".
                return Strings.ResourceManager.GetString(this.mValidatorName + "FriendlyName");
            }
        }

        /// <summary>
        /// Set by UIElement from its DefaultLabel. It is neither persisted nor change-notified.
        /// </summary>
        string mPropertyFriendlyName;

        public string PropertyFriendlyName
        {
            get { return mPropertyFriendlyName; }
            set { mPropertyFriendlyName = value; }
        }

        #endregion

        #region Data Access

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            mElementName = reader.GetString("ElementName");
            mType = reader.GetString("Type");
            mValidatorName = reader.GetString("ValidatorName");
            // Parameter is declared as object but is always read from the row as a string.
            mParameter = reader.GetString("Parameter");
            mDisplayName = reader.GetString("DisplayName");
            AfterFetch(); 
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Builds a fresh collection instead of extending the base one. Delete sends only ID;
            // insert sends the five value columns; modify sends those plus ID.
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, DbType.Int32, "Sql"));
                return parameters;
            }

            parameters.Add(ConnectionFactory.GetParameter("ElementName", mElementName, string.Empty, DbType.String, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Type", mType, string.Empty, DbType.String, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ValidatorName", mValidatorName, string.Empty, DbType.String, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("DisplayName", mDisplayName, string.Empty,DbType.String, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Parameter", mParameter, null, DbType.String, "Sql"));

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, DbType.Int32, "Sql"));
            }
            return parameters;
        }

        protected override string InsertSProcName
        {
            get { return "sprocInsertValidator"; }
        }

        protected override string UpdateSProcName
        {
            get { return "UpdateValidatorByPK"; }
        }

        protected override string DeleteSProcName
        {
            get { return "DeleteValidatorByPK"; }
        }

        protected override Validator GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Finds this validator by ID inside the validator collection of the parent UIElement.
            UIElement f = parentServerObject as UIElement;
            return f.ValidatorCollection.ItemByID(ID);
        }

        // not sure why we are refetching anyway,
        // but ReFetch quite breaks things since the new
        // data is fetched from a different connection
        protected override void ReFetch()
        {
        }
		
		#endregion

    }


    // Reference class for ValidatorNames and ControlTypes
    public class ValidatorTypes
    {
        /// <summary>
        /// Validator names known to this module, covering numeric, string and mandatory checks.
        /// </summary>
        public static string[] Validators = 
        {
            "MinValue",
            "MaxValue",
            "PositiveValue",
            "NegativeValue",
            "IntegerValue",
            "Mandatory",
            "StringMaxLength",
            "StringMinLength",
        };
    }
}
