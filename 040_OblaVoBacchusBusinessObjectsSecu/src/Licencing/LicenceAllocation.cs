using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Security.Licencing
{
    /// <summary>
    /// Represents one database connection that has been setup in bacchus to be licenced by this server.
    /// </summary>
    [DataContract(Name = "Connection")]
    [Serializable]
    public class DbLicenceAllocation
    {
        [DataMember(Name = "PrimaryLicenceAllocationCount")]
        private int mPrimaryLicenceAllocationCount = 0;

        [DataMember(Name = "SecondaryLicenceAllocationCount")]
        private int mSecondaryLicenceAllocationCount = 0;

        [DataMember(Name = "DisplayName")]
        private string mDisplayName = string.Empty;

        [DataMember(Name = "ConnectionString")]
        private string mConnectionString = string.Empty;

        [DataMember(Name = "Provider")]
        private string mProvider = string.Empty;

        [DataMember(Name = "DbType")]
        private string mDbType = string.Empty;

        /// <summary>
        /// Each child element must exist, or SelectSingleNode returns null and InnerText throws.
        /// Counts start at zero and the object starts unchanged.
        /// </summary>
        private DbLicenceAllocation(XmlNode fromNode)
        {
            string cs = fromNode.SelectSingleNode("ConnectionString").InnerText;
            // "(local)" is replaced with this machine's name, e.g. "Server=(local)" on host QA1
            // becomes "Server=QA1".
            this.mConnectionString = cs.Replace("(local)", Environment.MachineName);

            this.mDbType = fromNode.SelectSingleNode("DbType").InnerText;
            this.mProvider = fromNode.SelectSingleNode("Provider").InnerText;

            var dispNameNode = fromNode.SelectSingleNode("DisplayName");
            
            this.mDisplayName = dispNameNode.InnerText;

            this.mSecondaryLicenceAllocationCount = 0;
            this.mPrimaryLicenceAllocationCount = 0;
            this.HasChanged = false;
        }

        /// <summary>
        /// A new allocation starts with zero pools and counts as unchanged until a tracked property
        /// is set.
        /// </summary>
        public DbLicenceAllocation(string displayName, string connectionString, string provider, string dbType)
        {
            this.mDisplayName = displayName;
            this.mConnectionString = connectionString;
            this.mProvider = provider;
            this.mDbType = dbType;

            this.mPrimaryLicenceAllocationCount = 0;
            this.mSecondaryLicenceAllocationCount = 0;

            this.HasChanged = false;
        }

        /// <summary>
        /// The ConnectionName is unique on the Server and is a label that users recognise.
        /// E.g. Bacchus, Workbook Test and UAT
        /// </summary>
        public string DisplayName {
            get { return this.mDisplayName; }
        }
        /// <summary>
        /// The connection string that can be used by the server to connect to the database
        /// </summary>
        public string ConnectionString {
            get {
                return this.mConnectionString;
            }
            // Sets HasChanged even when the value is the same. The count setters only flag a real
            // difference.
            set {
                this.mConnectionString = value;
                this.HasChanged = true;
            }
        }
        /// <summary>
        /// The Data Provider used to connect e.g. SqlClient
        /// </summary>
        public string Provider {
            get { return this.mProvider; }
            // Provider and DbType edits do not set HasChanged, so they alone never mark the
            // configuration as changed.
            set { this.mProvider = value; }
        }
        /// <summary>
        /// Either the fully qualified Type name or one of the built-in
        /// names e.g. SqlServer for SQL Server
        /// </summary>
        public string DbType {
            get { return this.mDbType; }
            set { this.mDbType = value; }
        }
        /// <summary>
        /// The number of Licence Pools that will be available on this server to this connection
        /// </summary>
        public int PrimaryLicenceAllocationCount {
            get {
                return this.mPrimaryLicenceAllocationCount;
            }
            set {
                // The flag is set only on an actual change, so writing back the same count keeps
                // HasChanged false.
                if (this.mPrimaryLicenceAllocationCount != value)
                {
                    this.mPrimaryLicenceAllocationCount = value;
                    this.HasChanged = true;
                }
            }
        }
        /// <summary>
        /// Gets or sets the licence allocation count.
        /// </summary>
        /// <value>The licence allocation CNT.</value>
        public int SecondaryLicenceAllocationCount {
            get { return mSecondaryLicenceAllocationCount; }
            set {
                if (this.mSecondaryLicenceAllocationCount != value)
                {
                    this.mSecondaryLicenceAllocationCount = value;
                    this.HasChanged = true;
                }
            }
        }

        public static DbLicenceAllocation ParseFromConnectionNode(XmlNode connectionNode) {
            var conLicAlloc = new DbLicenceAllocation(connectionNode);

            return conLicAlloc;
        }

        /// <summary>
        /// Gets a value indicating whether one of this connections properties has changed
        /// </summary>
        /// <value><c>true</c> if this instance has changed; otherwise, <c>false</c>.</value>
        public bool HasChanged{get; private set;}
    }

    /// <summary>
    /// A specific licenced pool.
    /// </summary>
    [DataContract(Name = "Licence")]
    [Serializable]
    public class LicenceCount
    {
        /// <summary>
        /// Only the type and quantity are copied from the key, so later changes to the key are not
        /// seen here.
        /// </summary>
        [DataMember(Name = "LicenceType")]
        private CountableKeyType mLicenceType;

        [DataMember(Name = "Quantity")]
        private int mQuantity;

        public LicenceCount(CountableKey key) {
            this.mLicenceType = key.Type;
            this.mQuantity = key.Quantity;
        }

        /// <summary>
        /// The total number of allocated within this licence pool (over all connections)
        /// </summary>
        public int Quantity {
            get { return this.mQuantity; }
        }
        /// <summary>
        /// The type e.g. WorkGroupUsers, Viewers, EnterpriseViewers
        /// </summary>
        public CountableKeyType LicenceType {
            get { return this.mLicenceType; }
        }
    }

    /// <summary>
    /// Represents the licence details for a server
    /// </summary>
    [DataContract]
    [Serializable]
    public class LicenceDetails
    {
        [DataMember(Name = "LicenceExpiry")]
        private DateTime? mLicenceExpiryDate = null;

        [DataMember(Name = "LicenceMode")]
        private ServerLicenceMode mLicenceMode;

        [DataMember(Name = "LicenceHash")]
        private int mLicenceHash;

        [DataMember(Name = "LicenceTimeStamp")]
        private DateTime? mLicenceTimeStamp = null;

        [DataMember(Name = "Licencee")]
        string mLicencee = string.Empty;

        [DataMember(Name = "Features")]
        private List<LicencedFeature> mEnabledFeatures = new List<LicencedFeature>();

        [DataMember(Name = "Licences")]
        private List<LicenceCount> mCountableLicences = new List<LicenceCount>();

        /// <summary>
        /// Features are taken only where IsAllowed is true, while every active countable key
        /// becomes a licence count. LicenceMode is not set here.
        /// </summary>
        public LicenceDetails(LicencePack licencePack, int hashCode, DateTime licenceTimeStamp) {

            this.mLicencee = licencePack.Name;

            this.mLicenceExpiryDate = licencePack.ActivatedExpiresAbsolute;
            this.mLicenceHash = hashCode;
            this.mLicenceTimeStamp = licenceTimeStamp;

            //licenced Features
            foreach (BooleanKey feature in licencePack.ActiveBooleanKeys) {
                if (feature.IsAllowed) {
                    this.mEnabledFeatures.Add(new LicencedFeature(feature.Type));
                }
            }

            //licences

            foreach (CountableKey licence in licencePack.ActiveCountableKeys) 
	            {
                this.mCountableLicences.Add(new LicenceCount(licence));
	            }
        }

        /// <summary>
        /// Reflection only constructor
        /// </summary>
        protected LicenceDetails() { }

        /// <summary>
        /// A text description of the licence and does not validation.
        /// As such it can be used when the true name is being censored
        /// by manual edits to the configuration file.
        /// </summary>
        public virtual string Licencee 
        {
            get
            {
                return this.mLicencee;
            }
            set
            {
                this.mLicencee = value;
            }
        }
        /// <summary>
        /// The date that the licence expires
        /// </summary>
        public virtual DateTime? LicenceExpiryDate 
        {
            get
            {
                return this.mLicenceExpiryDate;
            }
            set
            {
                this.mLicenceExpiryDate = value;
            }
        }
        /// <summary>
        /// The date and time the licence was created
        /// </summary>
        public virtual DateTime? LicenceTimeStamp 
        {
            get
            {
                return this.mLicenceTimeStamp;
            }
        }
        /// <summary>
        /// List of some of the features available for the licence user. Not all 
        /// features are listed e.g. Notifications etc.
        /// </summary>
        public virtual List<LicencedFeature> EnabledFeatures 
        {
            get {
                return this.mEnabledFeatures;
            }
        }
        /// <summary>
        /// Gets the licence mode.
        /// </summary>
        /// <value>The licence mode.</value>
        public virtual ServerLicenceMode LicenceMode {
            get { return this.mLicenceMode; }
            set { this.mLicenceMode = value; }
        }

        public virtual List<LicenceCount> Licences {
            get { return this.mCountableLicences; }
        }

        /// <summary>
        /// A Hash on the licence to ensure no changes have been made to the licence
        /// </summary>
        public virtual int LicenceHash 
        {
            get
            {
                return this.mLicenceHash;
            }
        }

        public bool IsFeatureEnabled(BooleanKeyType featureType) {
            // True if any listed feature matches. A feature that is absent from the list reads as
            // disabled.
            return this.EnabledFeatures.Exists(new Predicate<LicencedFeature>(licencedFeature => {
                return licencedFeature.Feature == featureType;
            }));
        }

        public override string ToString() {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("Time Stamp: {0}", this.LicenceTimeStamp);
            builder.AppendLine();

            builder.AppendFormat("Licence: {0}", this.Licencee);
            builder.AppendLine();
            builder.AppendLine();

            builder.AppendLine("Licenced Features:");
            
            foreach (var feature in this.EnabledFeatures) {
                // A temporary key is built only to get the feature's display name.
                var key = new BooleanKey() { Type = feature.Feature };
                builder.AppendLine(key.DisplayName);
            }

            builder.AppendLine();

            builder.AppendLine("Licence Counts:");

            foreach (var li in this.Licences) {
                // The blank line comes before each entry, so the text does not end with a line
                // break.
                builder.AppendLine();
                builder.AppendFormat("{0} {1}", CountableKey.GetDisplayName(li.LicenceType), li.Quantity);
            }

            return builder.ToString();
        }
    }

    [DataContract(Name = "Feature")]
    [Serializable]
    public class LicencedFeature
    {
        [DataMember(Name = "Name")]
        private BooleanKeyType mFeature;

        public LicencedFeature(BooleanKeyType feature) {
            this.mFeature = feature;
        }

        /// <summary>
        /// A boolean option that can be used by the users e.g. Workflow and DocManag
        /// </summary>
        public BooleanKeyType Feature {
            get { return this.mFeature; }
        }
    }
}
