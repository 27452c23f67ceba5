/*
 * Keeps the list of template risk assessments, adds new or copied items with temporary IDs, and
 * serialises itself by hand through ISerializable. GetObjectData writes a fetched-from-reader
 * flag, the item count and each item, then the deleted items. The deserializing constructor reads
 * these back, giving temporary IDs to the items of a collection that was not loaded from the
 * database and restoring deleted items only for one that was. The collection also fills itself
 * from a SafeDataReader, copies its items into an incident's risk assessments, sends a
 * notification on removal and assigns owners.
 */
using System;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership;
using System.Runtime.Serialization;
using Csla.Core;
using Csla.Data;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [RegisterNotify("___ALL_EVENTS___")]
    [System.Serializable]
    public class OccurrenceIncidentTemplateRiskAssessmentsCollection
    : BacchusBusinessListBase<OccurrenceIncidentTemplateRiskAssessmentsCollection, OccurrenceIncidentTemplateRiskAssessment>,
        ISerializable
    {
        #region Constructors
        /// <summary>
        /// Set once the item section of the serialized data has been restored; RunDeserialization
        /// reports it to the base class.
        /// </summary>
        private bool mRunDeserializationHelper = false;
        /// <summary>
        /// Set by GetOccurrenceIncidentTemplateRiskAssessmentsCollection and kept across
        /// serialization; it decides whether restored items get temp IDs and whether deleted items
        /// come back.
        /// </summary>
        private bool mFetchedFromReader = false;

        /// <summary>
        /// Instantiates a new object.
        /// </summary>
        private OccurrenceIncidentTemplateRiskAssessmentsCollection()
        {
            // Runs for every instance, including deserialized ones, because the deserializing
            // constructor chains to this one.
            RegisterAndSubscribe();
        }

        #region Deserialization

        /// <summary>
        /// Deserialization of the object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public OccurrenceIncidentTemplateRiskAssessmentsCollection(SerializationInfo info, StreamingContext context)
            : this()
        {
            this.SafeDeserialize(info);
        }

        /// <summary>
        /// Safe deserialization of the object.
        /// </summary>
        /// <param name="info"></param>
        private void SafeDeserialize(SerializationInfo info)
        {
            // The entries are walked in turn, and both count cases depend on mFetchedFromReader;
            // GetObjectData adds that flag first, so it is set before either count is reached.
            SerializationInfoEnumerator sie = info.GetEnumerator();
            sie.Reset();
            while (sie.MoveNext())
            {
                SerializationEntry se = sie.Current;
                string s = se.Name;

                switch (s)
                {
                    case "RiskAssessmentsCount":
                        int count = info.GetInt32("RiskAssessmentsCount");
                        for (int i = 0; i < count; i++)
                        {
                            OccurrenceIncidentTemplateRiskAssessment recoveredRiskAssessment = (OccurrenceIncidentTemplateRiskAssessment)info.GetValue(string.Format("RiskAssessment{0}", i), typeof(OccurrenceIncidentTemplateRiskAssessment));

                            // In an unfetched collection, item i gets temp ID i, so three items
                            // get 0, 1 and 2. In a fetched one, an item is added only if no item
                            // with its ID is already present.
                            if (mFetchedFromReader == false) //new collection
                            {
                                recoveredRiskAssessment.SetTempID(i);
                                Add(recoveredRiskAssessment);
                            }
                            else if (ItemByID(recoveredRiskAssessment.ID) == null) //collection fetched from reader
                            {
                                this.Add(recoveredRiskAssessment);
                            }
                        }
                        // With three items, Count is 3 and mCounter becomes 2.
                        mCounter = Count - 1;
                        mRunDeserializationHelper = true;
                        break;

                    case ("DeletedRiskAssessmentsCount"):
                        // continue moves on to the next serialization entry, so the deleted items
                        // of an unfetched collection are dropped.
                        if (mFetchedFromReader == false)
                            continue;

                        int finalCount = info.GetInt32("DeletedRiskAssessmentsCount");
                        for (int i = 0; i < finalCount; i++)
                        {
                            OccurrenceIncidentTemplateRiskAssessment recoveredRiskAssessment = (OccurrenceIncidentTemplateRiskAssessment)info.GetValue(string.Format("DeletedRiskAssessment{0}", i), typeof(OccurrenceIncidentTemplateRiskAssessment));
                            DeletedList.Add(recoveredRiskAssessment);
                        }
                        break;

                    case ("mFetchedFromReader"):
                        mFetchedFromReader = info.GetBoolean("mFetchedFromReader");
                        break;
                }
            }
        }

        /// <summary>
        /// Similar to FetchHelper. Checks to see if Deserialization has taken place.
        /// </summary>
        protected override bool RunDeserialization { get { return mRunDeserializationHelper; } }

        #endregion

        #endregion

        #region Factory Administration

        /// <summary>
        /// Used to add a new OccurrenceIncidentTemplateRiskAssessment object to the collection. The actualy object inserted is returned.
        /// </summary>
        /// <returns></returns>
        public OccurrenceIncidentTemplateRiskAssessment AddNewOccurrenceIncidentTemplateRiskAssessment()
        {
            OccurrenceIncidentTemplateRiskAssessment rar = OccurrenceIncidentTemplateRiskAssessment.NewOccurrenceIncidentTemplateRiskAssessment();
            // Uses Counter for the temp ID, as the copy loop in Add does.
            rar.SetTempID(Counter);

            Add(rar);
            return rar;
        }

        /// <summary>
        /// Adds a copy of each item in the other collection rather than sharing the item itself,
        /// and gives every copy a temp ID from Counter.
        /// </summary>
        internal void Add(OccurrenceIncidentTemplateRiskAssessmentsCollection existing)
        {
            
            foreach (OccurrenceIncidentTemplateRiskAssessment rar in existing)
            {
                OccurrenceIncidentTemplateRiskAssessment copy = OccurrenceIncidentTemplateRiskAssessment.NewOccurrenceIncidentTemplateRiskAssessment(rar);
                copy.SetTempID(Counter);
                this.Add(copy);
            }
			
        }

        /// <summary>
        /// Gets a new OccurrenceIncidentTemplateRiskAssessmentsCollection object.
        /// </summary>
        /// <returns></returns>
        internal static OccurrenceIncidentTemplateRiskAssessmentsCollection NewOccurrenceIncidentTemplateRiskAssessmentsCollection()
        {
            return new OccurrenceIncidentTemplateRiskAssessmentsCollection();
        }
        #endregion

        #region Serialisation
        /// <summary>
        /// This method seralizes the object its children and all non final and static
        /// variables with the specified name-value pair in the SerializationInfo Object.
        /// Its serialize in compliance with ISerializable to provide maxmimum
        /// flexibility.
        /// </summary>
        /// <param name="info">SerialisationInfo</param>
        /// <param name="context">contenxt permission for seriaisation.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Written before the counts, so SafeDeserialize already knows where the collection
            // came from when it reads the items.
            info.AddValue("mFetchedFromReader", mFetchedFromReader);
            info.AddValue("RiskAssessmentsCount", Count);
            for (int i = 0; i < Count; i++)
            {
                info.AddValue(string.Format("RiskAssessment{0}", i), this[i]);
            }

            // Deleted items are always written, but they are read back only when
            // mFetchedFromReader is true.
            info.AddValue("DeletedRiskAssessmentsCount", DeletedList.Count);
            for (int i = 0; i < DeletedList.Count; i++)
            {
                info.AddValue(string.Format("DeletedRiskAssessment{0}", i), DeletedList[i]);
            }
        }
        #endregion

        #region Administration

        /// <summary>
        /// For each template item, a new risk assessment is added to the incident and filled from
        /// the template. BeginEdit followed by ApplyEdit then commits the copied values at a fresh
        /// edit level.
        /// </summary>
        internal void ApplyValuesTo(OccurrenceIncident incident)
        {
            foreach (OccurrenceIncidentTemplateRiskAssessment item in this)
            {
                OccurrenceIncidentRiskAssessment ira = incident.RiskAssessments.AddNewOccurrenceIncidentRiskAssessment();
                item.ApplyValuesTo(ira);
                ira.BeginEdit();
                ira.ApplyEdit();
            }
        }

        /// <summary>
        /// Calls SetNew on every item in the list; items in DeletedList are not touched.
        /// </summary>
        public void MarkForUpgrade()
        {
            foreach (OccurrenceIncidentTemplateRiskAssessment item in this)
            {
                item.SetNew();
            }
        }

		#endregion

        #region Data Access

        /// <summary>
        /// Fetching of child data.
        /// </summary>
        /// <param name="reader">SafeDataReader reader</param>
        public static OccurrenceIncidentTemplateRiskAssessmentsCollection GetOccurrenceIncidentTemplateRiskAssessmentsCollection(SafeDataReader reader)
        {
            // mFetchedFromReader is set only after Fetch returns, so it is still false while the
            // rows are read.
            OccurrenceIncidentTemplateRiskAssessmentsCollection coll = OccurrenceIncidentTemplateRiskAssessmentsCollection.NewOccurrenceIncidentTemplateRiskAssessmentsCollection();
            coll.Fetch(reader);
            coll.mFetchedFromReader = true;
            return coll;
        }

        /// <summary>
        /// Populate the collection
        /// </summary>
        /// <param name="reader">SafeDataReader</param>
        protected override OccurrenceIncidentTemplateRiskAssessment PopulateChildObject(SafeDataReader reader)
        {
            // Builds one child from the reader's current row using the item's reader factory.
            return OccurrenceIncidentTemplateRiskAssessment.GetOccurrenceIncidenTemplateRiskAssessment(reader);
        }

		#endregion

		#region Support Methods


		/// <param name="index">index of item to be removed</param>
		protected override void RemoveItem(int index)
		{
			// The item is read before the base removal so its ID can still be sent with the
			// RiskAssessmentRemoved notification.
			OccurrenceIncidentTemplateRiskAssessment item = this[index];

            Notify("RiskAssessmentRemoved", item.ID);
			base.RemoveItem(index);
		}
		#endregion

		public void ResolveOwnership(OccurrenceIncidentTemplateOwnership ownership)
		{
			foreach (OccurrenceIncidentTemplateRiskAssessment riskAssessment in this)
			{
				// SingleOrDefault returns null when no owner matches, which leaves OwnerPersonID
				// unchanged, and it throws InvalidOperationException if two owners share a
				// RiskAssessmentID.
				OccurrenceIncidentTemplateRiskAssessmentOwner owner = ownership.RiskAssessments.SingleOrDefault(p=>p.RiskAssessmentID == riskAssessment.ID);

                if (owner != null)
                    riskAssessment.OwnerPersonID = owner.OwnerPersonID;
            }
		}
    }
}
