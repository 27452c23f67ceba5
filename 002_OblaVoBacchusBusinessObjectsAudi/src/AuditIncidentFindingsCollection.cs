using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// A type strongly typed collection that will hold child AuditIncidents.
    /// </summary>
    [Serializable()]
    public class AuditIncidentFindingsCollection : AuditFindingsCollection
    {
        #region constructors and factory methods
        /// <summary>
        /// Private so instances come only from the factory methods, which decide whether the list
        /// is empty or filled from an Audit.
        /// </summary>
        private AuditIncidentFindingsCollection()
        { /* require use of factory methods */ }
      

        /// <summary>
        /// Gets the AuditIncident child object that is in this collection at a specified index
        /// </summary>
        public AuditIncidentFinding this[int index]
        {
            get
            {
                // Returns null, not an exception, when the item at that index is not an
                // AuditIncidentFinding.
                return this.List[index] as AuditIncidentFinding;
            }
        }


        /// <summary>
        /// Factory method. Creates an empty collection of AuditIncidents.
        /// </summary>
        /// <returns>A reference to the newly created collection.</returns>
        internal static AuditIncidentFindingsCollection NewAuditIncidentFindingsCollection()
        {
            return new AuditIncidentFindingsCollection();
        }

        /// <summary>
        /// Factory method. Loads a new collection retrieving the data
        /// from the database using the Audit parent ID.
        /// </summary>
        /// <param name="parent">An Audit business object that is the parent for this collection</param>
        /// <returns>A reference to the fetched collection.</returns>
        internal static AuditIncidentFindingsCollection GetAuditIncidentFindingsCollection(Audit parent)
        {
            AuditIncidentFindingsCollection collection = new AuditIncidentFindingsCollection();

            // Only AuditIncidentFinding entries are copied from the parent audit's findings;
            // observations and other IFinding types are skipped, so an audit with no incident
            // findings yields an empty collection.
            foreach (IFinding finding in parent.AuditFindingsCollection)
            {
                if (finding is AuditIncidentFinding)
                {
                    collection.Add(finding);
                }
            }

            // Registration happens after the items are added, so the channel subscription covers a
            // fully loaded collection.
            collection.RegisterToChannel("AuditIncident");
            return collection;
        }

        #endregion

    }
}
