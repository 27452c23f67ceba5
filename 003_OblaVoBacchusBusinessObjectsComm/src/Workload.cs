/*
 * Loads read-only workload lists per module, stores a person's selected workload metrics as XML
 * settings, and holds metric results for graphs as single counts, grouped counts, or groups of
 * grouped counts. A workload list is requested through Session2 with a Criteria. The data portal
 * then calls DataPortal_Fetch, which opens a connection and hands it to Fetch. Fetch turns the
 * module key into a command name and wraps each row as an ROWorkload. The result lists keep items
 * in an ArrayList and walk them with their own index-based enumerators.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    #region Workloads collection.

    /// <summary>
    /// Read-only list of ROWorkload items for one module; writes to List happen only while Locked
    /// is false.
    /// </summary>
    [Serializable]
    public class WorkloadsCollection : BacchusReadOnlyCollectionBase
    {
        /// <summary>
        /// Private so that instances come from NewWorkloadsCollection or from the data portal;
        /// sorting and finding are switched on for every instance.
        /// </summary>
        private WorkloadsCollection()
        {
            this.AllowSort = true;
            this.AllowFind = true;
        }

        public static WorkloadsCollection NewWorkloadsCollection()
        {
            return new WorkloadsCollection();
        }

        public static WorkloadsCollection GetWorkloadsCollection(ModuleKey moduleKey)
        {
            // The list comes through Session2 rather than straight from the database; the cast
            // with "as" gives null if something other than a WorkloadsCollection comes back.
            return Session2.Instance().GetList(new Criteria(moduleKey)) as WorkloadsCollection;
        }

        public ROWorkload this[int index]
        {
            get
            {
                return List[index] as ROWorkload;
            }
        }

        /// <summary>
        /// Skips items already present by Equals, so adding the same workload twice leaves one
        /// entry. Locked is cleared before the write to List.
        /// </summary>
        public void Add(ROWorkload workload)
        {
            if (!Contains(workload))
            {
                Locked = false;
                List.Add(workload);
            }
        }

        public bool Contains(ROWorkload item)
        {
            foreach (ROWorkload existing in List)
            {
                if (existing.Equals(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches on ID only, unlike the overload above, which uses ROWorkload.Equals.
        /// </summary>
        public bool Contains(int id)
        {
            foreach (ROWorkload existing in List)
            {
                if (existing.ID.Equals(id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Makes this list match the given one without rebuilding it: entries missing from
        /// workloads are removed, then all of its entries are added, and Add skips those already
        /// here. Example: this holds {A,B}, workloads holds {B,C}; A is removed, B is kept, C is
        /// appended, giving {B,C}.
        /// </summary>
        public void ApplyList(WorkloadsCollection workloads)
        {
            BeginUpdate();
            // Removals are collected first so that List is not changed while it is being
            // enumerated.
            ArrayList removeList = new ArrayList();
            foreach (ROWorkload workload in List)
            {
                if (!workloads.Contains(workload))
                    removeList.Add(workload);
            }

            foreach (ROWorkload workload in removeList)
                List.Remove(workload);

            foreach (ROWorkload workload in workloads)
                this.Add(workload);

            EndUpdate();
        }

        /// <summary>
        /// Asks each workload to reload its own count; the set of workloads stays the same.
        /// </summary>
        public void RefreshData()
        {
            foreach (ROWorkload lWork in List)
            {
                lWork.RefreshCount();
            }
        }

        /// <summary>
        /// Carries the module key through the data portal; the base constructor is given the
        /// collection type.
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            public ModuleKey mModuleKey;
            public Criteria(ModuleKey moduleKey)
                : base(typeof(WorkloadsCollection))
            {
                mModuleKey = moduleKey;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria) criteria;
            // The using block disposes the connection, and the finally still closes it if Fetch
            // throws.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    Fetch(conn, crit);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        private void Fetch(IDbConnection conn, Criteria crit)
        {
            string moduleName = "";
            // Only Audits and Documents have their own cases; every other module key, Incidents
            // included, falls to "Incident".
            switch (crit.mModuleKey)
            {
                case ModuleKey.Audits:
                    moduleName = "Audit";
                    break;
                case ModuleKey.Documents:
                    moduleName = "Document";
                    break;
                default:
                    moduleName = "Incident";
                    break;
            }

            // Builds the command name from the module, e.g. ModuleKey.Documents gives
            // "SelectDocumentWorkloads".
            string sql = "Select" + moduleName + "Workloads";
            AdoHelper lHelper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader dr = new SafeDataReader(lHelper.ExecuteReader(conn, sql)))
            {
                Locked = false;
                try
                {
                    
                    while (dr.Read())
                    {
                        // Each row is turned into an ROWorkload together with the module key, so
                        // one reader shape serves all modules.
                        List.Add(ROWorkload.GetROWorkload(dr, crit.mModuleKey));
                    }
                }
                finally
                {
                    dr.Close();
                }
            }
            // Locked is set back only after every row was read; if reading throws, this line is
            // not reached.
            Locked = true;
        }

    }

    #endregion


     /// <summary>
    /// Class given to the metric to persist its own specific settings..
    /// </summary>
    [Serializable]
    public class WorkloadSettings : SettingsBase
    {
        /// <summary>
        /// ID starts at -1 and is replaced by the constructor argument.
        /// </summary>
        [Serializable]
        protected class Criteria : CriteriaBase
        {
            public int ID = -1;
            public Criteria(int id) : base(typeof (WorkloadSettings))
            {
                ID = id;
            }
        }
        /// <summary>
        /// Metric IDs chosen by the user; read and written as XML by the two serialization
        /// overrides below.
        /// </summary>
        private ArrayList mSelectedMetricIDs = new ArrayList();
        /// <summary>
        /// Set only when settings are deserialized; there is no setter.
        /// </summary>
        private int mSettingsVersion;

        public WorkloadSettings()
        {
        }

        /// <summary>
        /// Stores the person's ID as the object's ID, which NewCriteria and ReFetch later use to
        /// load it again.
        /// </summary>
        public WorkloadSettings(int personID) : this()
        {
            SetID(personID);
        }

        public ArrayList SelectedMetricIDs
        {
            get { return mSelectedMetricIDs; }
            set { mSelectedMetricIDs = value; }
        }

        public int SettingsVersion
        {
            get { return mSettingsVersion; }
        }

        public override void SetOld()
        {
            MarkOld();
        }

        /// <summary>
        ///     Called when creating this thing..
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Create(object criteria)
        {
            // Creating takes only the ID from the criteria; the selected metric list stays empty.
            Criteria crit = (Criteria) criteria;
            this.SetID(crit.ID);
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria) criteria;
            this.Fetch(crit.ID);
        }

        public static WorkloadSettings NewWorkloadSettings(int personID)
        {
            return new WorkloadSettings(personID);
        }

        public static WorkloadSettings GetWorkloadSettings(int id)
        {
            return Session2.Instance().GetObject(new Criteria(id)) as WorkloadSettings;
        }

        /// <summary>
        /// Builds criteria from the current ID, so the object can be fetched again by the same key.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(this.ID);
        }

        public override string FriendlyName
        {
            get { return "WorkloadSettings"; }
        }

        protected override void ReFetch()
        {
            Fetch(this.ID);
        }

        /// <summary>
        ///     Overriden to serialize our generic information.
        /// </summary>
        /// <param name="writer"></param>
        protected override void DoSerializeSettings(XmlTextWriter writer)
        {
            // Base settings are written first; the elements below follow them in the same
            // document.
            base.DoSerializeSettings(writer);


            // Writes one SelectedMetric element per ID, e.g. IDs 5 and 9 give
            // <mSelectedMetricIDs><SelectedMetric ID="5"/><SelectedMetric
            // ID="9"/></mSelectedMetricIDs>.
            writer.WriteStartElement("mSelectedMetricIDs");
            foreach (int metricID in SelectedMetricIDs)
            {
                writer.WriteStartElement("SelectedMetric");
                writer.WriteAttributeString("ID", Convert.ToString(metricID));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("mSettingsVersion");
            // The version written is always 2, whatever mSettingsVersion held when it was read.
            writer.WriteAttributeString("Val", Convert.ToString(2));
            writer.WriteEndElement();
        }


        protected override void DoDeserializeSettings(string settings, XmlTextReader reader)
        {

            // The whole reader is loaded into an XDocument, and values are taken from the root's
            // direct child elements by name.
            XDocument lDoc = XDocument.Load(reader);
            var lElements = lDoc.Root.Elements();
            mMetricLookAhead = AssignValue<int>(lElements, "mMetricLookAhead", "Val");

            mSettingsVersion = AssignValue<int>(lElements, "mSettingsVersion", "Val");

            XElement metricIDElements = lElements.SingleOrDefault(el => el.Name == "mSelectedMetricIDs");
            mSelectedMetricIDs.Clear();
            // Every child element is read, whatever its name; a child without an ID attribute
            // makes Single throw, and an ID that is not an integer makes Convert.ToInt32 throw.
            foreach (var childNode in metricIDElements.Elements())
            {
                string IDString;
                IDString = childNode.Attributes().Single(att => att.Name == "ID").Value;
                // The list is cleared before reading, so deserializing into an instance that
                // already holds IDs keeps only the stored ones.
                mSelectedMetricIDs.Add(Convert.ToInt32(IDString));
            }
        }
    }

    /// <summary>
    /// Metric Result object that holds a generic collection of MetricResults.
    /// Used to show multiple grouped subqueries in the graphs.
    /// </summary>
    [Serializable]
    public class ComplexGroupMetricResult : IComplexGroupMetricResult
    {
        /// <summary>
        /// Created once in the constructor and exposed without a setter, so the list instance stays
        /// the same for the object's lifetime.
        /// </summary>
        private ICompoundGroupMetricResultDataList mCompoundGroupMetricResultDataList;

        public ComplexGroupMetricResult()
        {
            mCompoundGroupMetricResultDataList = new CompoundGroupMetricResultDataList();
        }

        public ICompoundGroupMetricResultDataList CompoundGroupMetricResultDataList
        {
            get { return mCompoundGroupMetricResultDataList; }
        }
    }

    /// <summary>
    /// Metric result data that holds a generic collection of MetricResults and the
    /// ID and Name of the compound group.
    /// Used to show multiple grouped subqueries in the graphs.
    /// </summary>
    [Serializable]
    public class CompoundGroupMetricResultData : ICompoundGroupMetricResultData
    {
        /// <summary>
        /// Set only through the property; it is not computed from GroupMetricResultDataList.
        /// </summary>
        private int mCount;
        private string mName;
        private int mID;
        private ISimpleGroupMetricResultDataList mGroupMetricResultDataList;

        public CompoundGroupMetricResultData(int ID, string name)
        {
            mID = ID;
            mName = name;
            // Each compound group starts with its own empty list of simple grouped counts.
            mGroupMetricResultDataList = new SimpleGroupMetricResultDataList();
        }
        public ISimpleGroupMetricResultDataList GroupMetricResultDataList
        {
            get { return mGroupMetricResultDataList; }
        }

        public int ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        public int Count
        {
            get { return mCount; }
            set { mCount = value; }
        }

    }

    /// <summary>
    /// A Generic List used by CompoundGroupMetricResult.
    /// </summary>
    [Serializable]
    public class CompoundGroupMetricResultDataList : IEnumerable, ICompoundGroupMetricResultDataList
    {
        ArrayList mList;
        public CompoundGroupMetricResultDataList()
        {
            mList = new ArrayList();
        }

        /// <summary>
        /// Works as get-or-add by ID. If the ID already exists, the stored entry comes back
        /// unchanged and the new name is ignored: Add(3,"Open") then Add(3,"Closed") returns the
        /// same entry, still named "Open".
        /// </summary>
        public ICompoundGroupMetricResultData Add(int ID, string name)
        {
            ICompoundGroupMetricResultData lData = GetGroupMetricResultDataByID(ID);
            if (lData == null)
            {
                lData = new CompoundGroupMetricResultData(ID, name);
                mList.Add(lData);
            }
            return lData;
        }

        /// <summary>
        /// Linear scan through this list's own enumerator; returns null when no entry has the ID.
        /// </summary>
        public ICompoundGroupMetricResultData GetGroupMetricResultDataByID(int ID)
        {
            foreach (ICompoundGroupMetricResultData data in this)
            {
                if (data.ID == ID)
                    return data;
            }
            return null;
        }

        public int Count
        {
            get
            {
                return mList.Count;
            }
        }

        public ICompoundGroupMetricResultData this[int index]
        {
            get
            {
                // Items added through Add are always CompoundGroupMetricResultData, so the "as"
                // cast matches them.
                return mList[index] as ICompoundGroupMetricResultData;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new CompoundGroupMetricResultDataListEnumerator(this);
        }
    }

    public class CompoundGroupMetricResultDataListEnumerator : IEnumerator
    {
        private CompoundGroupMetricResultDataList mList;
        /// <summary>
        /// Starts before the first item, so the first MoveNext moves to index 0.
        /// </summary>
        int index = -1;

        public CompoundGroupMetricResultDataListEnumerator(CompoundGroupMetricResultDataList list)
        {
            mList = list;
        }

        public bool MoveNext()
        {
            index++;
            // Stops once index reaches Count; with an empty list the first call already returns
            // false.
            if (index == mList.Count)
            {
                return false;
            }
            return true;
        }

        public ICompoundGroupMetricResultData Current
        {
            get
            {
                // Reading Current before the first MoveNext or after the last one asks the list
                // for an index outside its range.
                return mList[index];
            }
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public void Reset()
        {
            index = -1;
        }
    }


    /// <summary>
    /// Metric Result object that holds a list of grouped counts.
    /// Used to show grouped values in the graphs.
    /// </summary>
    [Serializable]
    public class SimpleGroupMetricResult : ISimpleGroupMetricResult
    {
        private ISimpleGroupMetricResultDataList mGroupMetricResultDataList;

        public SimpleGroupMetricResult()
        {
            mGroupMetricResultDataList = new SimpleGroupMetricResultDataList();
        }

        /// <summary>
        /// Sums the counts of all groups, e.g. groups with counts 2 and 5 give 7; an empty list
        /// gives 0.
        /// </summary>
        public int CumulativeCount
        {
            get
            {
                int count=0;
                // The cast to the concrete list works because the constructor always stores a
                // SimpleGroupMetricResultDataList.
                foreach (ISimpleGroupMetricResultData lData in mGroupMetricResultDataList as SimpleGroupMetricResultDataList)
                {
                    count += lData.Count;
                }
                return count;
            }
        }




        public ISimpleGroupMetricResultDataList GroupMetricResultDataList
        {
            get { return mGroupMetricResultDataList; }
        }

        public override string ToString()
        {
            // The list does not override ToString, so the part in brackets is the list's type
            // name, e.g. "7
            // (OblaVo.Bacchus.BusinessObjects.Common.SimpleGroupMetricResultDataList)".
            return String.Format("{0} ({1})", CumulativeCount, GroupMetricResultDataList);
        }
    }

    /// <summary>
    /// A Generic List used by SimpleGroupMetricResult and CompoundGroupMetricResult.
    /// </summary>
    [Serializable]
    public class SimpleGroupMetricResultDataList : IEnumerable, ISimpleGroupMetricResultDataList
    {
        private ArrayList mList = new ArrayList();

        /// <summary>
        /// Always appends a new entry, even if the ID is already present, unlike the compound
        /// list's Add.
        /// </summary>
        public ISimpleGroupMetricResultData Add(int ID, string name, int count)
        {
            ISimpleGroupMetricResultData metricData = new SimpleGroupMetricResultData(ID, name, count);

            mList.Add(metricData);

            return metricData;
        }

        /// <summary>
        /// With duplicate IDs, the first entry added is the one returned; gives null if none
        /// matches.
        /// </summary>
        public ISimpleGroupMetricResultData GetGroupMetricResultDataByID(int ID)
        {
            foreach (ISimpleGroupMetricResultData data in this)
            {
                if (data.ID == ID)
                    return data;
            }

            return null;
        }

        public int Count
        {
            get
            {
                return mList.Count;
            }
        }

        public ISimpleGroupMetricResultData this[int index]
        {
            get
            {
                return mList[index] as ISimpleGroupMetricResultData;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new SimpleGroupMetricResultDataListEnumerator(this);
        }
    }

    public class SimpleGroupMetricResultDataListEnumerator : IEnumerator
    {
        private SimpleGroupMetricResultDataList mList;
        /// <summary>
        /// Same scheme as the compound enumerator: starts at -1 and ends when index equals Count.
        /// </summary>
        int index = -1;

        public SimpleGroupMetricResultDataListEnumerator(SimpleGroupMetricResultDataList list)
        {
            mList = list;
        }

        public bool MoveNext()
        {
            index++;
            if (index == mList.Count)
            {
                return false;
            }
            return true;
        }

        public ISimpleGroupMetricResultData Current
        {
            get
            {
                return mList[index];
            }
            
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public void Reset()
        {
            index = -1;
        }
    }

    /// <summary>
    /// Metric Result object that holds a SimpleCount.
    /// Used to show a simple value in the graphs.
    /// </summary>
    [Serializable]
    public class SimpleMetricResult : ISimpleMetricResult
    {
        private int mCount;

        public int Count
        {
            get { return mCount; }
            set { mCount = value; }
        }

        /// <summary>
        /// Sets the count through the property; ToString gives just the number, e.g. a count of 12
        /// gives "12".
        /// </summary>
        public SimpleMetricResult(int count)
        {
            Count = count;
        }

        public override string ToString()
        {
            return Count.ToString();
        }
    }
}
