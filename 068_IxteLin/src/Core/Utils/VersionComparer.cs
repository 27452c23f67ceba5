using System;

namespace IxteLin.Core.Utils
{
    public class VersionComparer
    {
        /// <summary>
        /// Validates the data contract type was valid and that it's version matches the version
        /// of the object determined to be equivalent in the datastore.  
        /// 
        /// Note 1: The version check prevents items being updated in the datastore which are newer 
        /// than the data contract being used to carry that data to the database.
        /// 
        /// Example: If Jo accesses incident page 42 and Fred accesses incident page 42, 1 minute behind
        /// each other, Jo can update the incident without any issues, Fred CANNOT WITHOUT THIS VALIDATION.
        /// Fred took his copy of the incident at the same time as Jo, so Fred is updating off the same
        /// version of the incident as Jo is throwing away, since Jo's incident updated incident is what
        /// will be stored on the 'incident' table and no record of it will exist on the 'incident_archive'
        /// table.
        /// 
        /// If the version of an object from the datastore has a different version number to what the client
        /// is updating off, that indicates that the object has been updated for safekeeping on the
        /// '_archive' table.  
        /// 
        /// WARNING 1: Insert operations have a different version from the ones used by the client to carry out the insert.
        /// WARNING 2: Delete operations have the same version from the ones used by the client to carry out the delete.
        /// </summary>
        /// <param name="dataContractVersion">The version string parsed from the data contract (may not be a long)</param>
        /// <param name="businessObjectVersion">The version long parsed from the business object (guaranteed to be a valid long)</param> 
        public static bool AreVersionsEqual(String dataContractVersion, long businessObjectVersion)
        {
            // An unparseable contract version never counts as equal, so callers treat it as a
            // mismatch. Int64.TryParse allows surrounding whitespace and a sign, so " 42" and
            // "042" both equal 42, while "4.2" and null do not.
            long v;
            return Int64.TryParse(dataContractVersion, out v) && v == businessObjectVersion;
        }
    }
}
