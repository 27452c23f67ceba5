/*
 * Holds a template's classification items as a CSLA child list in which no two items share an
 * ItemID, and moves them between client and server with hand-written serialization. Items arrive
 * from a data reader, from AddNewOccurrenceIncidentTemplateClassification, or by copying another
 * collection. All of these pass through the Add overload that drops duplicates. GetObjectData
 * writes a flag, the live items and the deleted items under numbered keys. The serialization
 * constructor reads them back, giving items temporary IDs unless the list was loaded from the
 * database, and ApplyValuesTo later copies each item onto an incident's classifications.
 */
using System;
using Csla;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [Serializable()]
    [RegisterNotify("___ALL_EVENTS___")]
    public class OccurrenceIncidentTemplateClassificationsCollection
        : BacchusBusinessListBase<OccurrenceIncidentTemplateClassificationsCollection, OccurrenceIncidentTemplateClassification>,
        System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Set once SafeDeserialize has rebuilt the items; RunDeserialization returns it, so until
        /// then the base class sees false.
        /// </summary>
        private bool mRunDeserializationHelper = false;
        /// <summary>
        /// True only for lists built by GetOccurrenceIncidentTemplateClassificationsCollection from
        /// a data reader. On deserialization it decides whether items keep their database IDs and
        /// whether deleted items are restored.
        /// </summary>
        private bool mFetchedFromReader = false;


        /// <summary>
        /// Private so that instances come from the factory methods or the serialization
        /// constructor, which chains here so that a deserialized list is registered as well.
        /// </summary>
        private OccurrenceIncidentTemplateClassificationsCollection()
        { /* Use factory methods and do not use direct creation. */
          /* Specify that this object must be able to fire events to the client side
            that it is interested in. */
            RegisterAndSubscribe();
        }

        public OccurrenceIncidentTemplateClassificationsCollection(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : this()
        {
            SafeDeserialize(info);
        }

        /// <summary>
        /// Reads the entries by name and ignores any name it does not know, so extra entries from a
        /// newer sender do not break it. GetObjectData writes mFetchedFromReader first, so when
        /// entries are walked in that order the flag is set before the two count cases test it.
        /// </summary>
        private void SafeDeserialize(System.Runtime.Serialization.SerializationInfo info)
        {
            System.Runtime.Serialization.SerializationInfoEnumerator dataToSerialise = info.GetEnumerator();

            dataToSerialise.Reset();
            while (dataToSerialise.MoveNext())
            {
                System.Runtime.Serialization.SerializationEntry entry = dataToSerialise.Current;
                string name = entry.Name;
                //do a safe deserialization, so that new properties from server to client may not break deserialization of object

                switch (name)
                {
                    case "ClassificationsCount":
                        int classificationsCount = info.GetInt32("ClassificationsCount");
                        for (int classificationIndex = 0; classificationIndex < classificationsCount; classificationIndex++)
                        {
                            OccurrenceIncidentTemplateClassification existing = (OccurrenceIncidentTemplateClassification)info.GetValue(
                                string.Format("Classification{0}", classificationIndex),
                                typeof(OccurrenceIncidentTemplateClassification));
                            // Not from the database: the item's ID is replaced by its position,
                            // e.g. the third item gets 2, in line with the temp IDs given to new
                            // items.
                            if (!mFetchedFromReader)
                            {
                                existing.SetTempID(classificationIndex);
                                Add(existing);
                            }
                            else if (ItemByID(existing.ID) == null)
                            {
                                // Database items keep their own IDs and are skipped when an item
                                // with the same ID is already in the list.
                                Add(existing);
                            }
                        }
                        // With 3 items mCounter becomes 2;
                        // AddNewOccurrenceIncidentTemplateClassification reads Counter for the
                        // next temp ID.
                        this.mCounter = this.Count - 1;
                        this.mRunDeserializationHelper = true;
                        break;
                    case "DeletedClassificationsCount":
                        // Deleted items are restored only for database-loaded lists; otherwise
                        // their entries are passed over.
                        if (!mFetchedFromReader)
                            break;
                        int deletedClassificationsCount = info.GetInt32("DeletedClassificationsCount");
                        for (int deletedClassificationIndex = 0; deletedClassificationIndex < deletedClassificationsCount; deletedClassificationIndex++)
                        {
                            OccurrenceIncidentTemplateClassification deleted = (OccurrenceIncidentTemplateClassification)info.GetValue(
                                string.Format("DeletedClassification{0}", deletedClassificationIndex),
                                typeof(OccurrenceIncidentTemplateClassification));
                            // Deleted items that are still new get their position as temp ID,
                            // while those loaded from the database keep their own ID.
                            if (deleted.IsNew)
                                deleted.SetTempID(deletedClassificationIndex);
                            DeletedList.Add(deleted);
                        }
                        break;
                    case"mFetchedFromReader":
                        mFetchedFromReader = info.GetBoolean("mFetchedFromReader"); 
                        break;
                }
            }
        }

        protected override bool RunDeserialization
        {
            get { return mRunDeserializationHelper; }
        }

        #region Factory Methods

        /// <summary>
        /// Builds an item for the classification item, gives it the Counter value as temp ID and
        /// adds it. If an item with the same ItemID is already present, the add is skipped but the
        /// new object is still returned.
        /// </summary>
        public OccurrenceIncidentTemplateClassification AddNewOccurrenceIncidentTemplateClassification(ClassificationItem classificationItem)
        {
            OccurrenceIncidentTemplateClassification newOccurrenceIncidentTemplateClassification =
                OccurrenceIncidentTemplateClassification.NewOccurrenceIncidentTemplateClassification(classificationItem);
            newOccurrenceIncidentTemplateClassification.SetTempID(Counter);
            Add(newOccurrenceIncidentTemplateClassification);
            return newOccurrenceIncidentTemplateClassification;
        }

        #endregion

        /// <summary>
        /// Linear scan that returns the first item with the given ItemID, or null when none matches
        /// or the list is empty.
        /// </summary>
        public OccurrenceIncidentTemplateClassification FindByItemID(int itemID)
        {
            foreach (OccurrenceIncidentTemplateClassification occurrenceIncidentTemplateClassification in this)
            {
                if (occurrenceIncidentTemplateClassification.ItemID == itemID)
                {
                    return occurrenceIncidentTemplateClassification;
                }
            }
            return null;
        }

        /// <summary>
        /// Enforces one item per ItemID, and a duplicate is ignored without error. Deserialization
        /// and the collection copy also go through here.
        /// </summary>
        public void Add(OccurrenceIncidentTemplateClassification classifier)
        {
            if (!ContainsClassification(classifier.ItemID))
            {
                base.Add(classifier);
            }
        }

        private bool ContainsClassification(int classificationItemID)
        {
            foreach (OccurrenceIncidentTemplateClassification occurrenceIncidentTemplateClassification in this)
            {
                if (occurrenceIncidentTemplateClassification.ItemID.Equals(classificationItemID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies each item of another collection as a new object through the factory, so the
        /// copies are separate from the source; ItemIDs already present are skipped.
        /// </summary>
        internal void Add(OccurrenceIncidentTemplateClassificationsCollection existing)
        {
            foreach (OccurrenceIncidentTemplateClassification classification in existing)
            {
                Add(OccurrenceIncidentTemplateClassification.NewOccurrenceIncidentTemplateClassification(classification));
            }
        }

        internal static OccurrenceIncidentTemplateClassificationsCollection NewOccurrenceIncidentTemplateClassificationsCollection()
        {
            return new OccurrenceIncidentTemplateClassificationsCollection();
        }

        #region ISerializable Members

        /// <summary>
        /// Keys must stay in step with SafeDeserialize. Items are written as Classification0,
        /// Classification1 and so on after their count, and deleted items likewise after theirs.
        /// </summary>
        public void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("mFetchedFromReader", mFetchedFromReader);
            info.AddValue("ClassificationsCount", this.Count);
            for (int classificationIndex = 0; classificationIndex < this.Count; classificationIndex++)
            {
                info.AddValue(string.Format("Classification{0}", classificationIndex),
                  this[classificationIndex]);
            }
            info.AddValue("DeletedClassificationsCount", DeletedList.Count);
            for (int deletedClassificationIndex = 0; deletedClassificationIndex < DeletedList.Count; deletedClassificationIndex++)
            {
                info.AddValue(string.Format("DeletedClassification{0}", deletedClassificationIndex),
                  DeletedList[deletedClassificationIndex]);
            }
        }

        #endregion

        /// <summary>
        /// Each template item is handed to the incident's classifications, which build their own
        /// entries from it.
        /// </summary>
        internal void ApplyValuesTo(OccurrenceIncident incident)
        {
            foreach (OccurrenceIncidentTemplateClassification classificationItem in this)
            {
                incident.Classifications.AddNewOccurrenceIncidentClassification(classificationItem);
            }
        }

        #region [DB Access Code]

        /// <summary>
        /// The flag is set only after Fetch returns, so it applies to the list's later
        /// serialization.
        /// </summary>
        internal static OccurrenceIncidentTemplateClassificationsCollection GetOccurrenceIncidentTemplateClassificationsCollection(Csla.Data.SafeDataReader reader)
        {
            OccurrenceIncidentTemplateClassificationsCollection result = NewOccurrenceIncidentTemplateClassificationsCollection();
            result.Fetch(reader);
            result.mFetchedFromReader = true;
            return result;
        }

        /// <summary>
        /// Builds one child from the reader's current row by delegating to the child's own reader
        /// factory.
        /// </summary>
        protected override OccurrenceIncidentTemplateClassification PopulateChildObject(Csla.Data.SafeDataReader reader)
        {
            return OccurrenceIncidentTemplateClassification.GetOccurrenceIncidentTemplateClassification(reader);
        }

        #endregion

        /// <summary>
        /// Only items in the live list are marked new; items in DeletedList are left as they are.
        /// </summary>
        public void MarkForUpgrade()
        {
            foreach (OccurrenceIncidentTemplateClassification item in this)
            {
                item.SetNew();
            }
        }
    }
}
