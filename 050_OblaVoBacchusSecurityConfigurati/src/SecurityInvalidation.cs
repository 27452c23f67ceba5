namespace OblaVo.Bacchus.Security.Configuration
{
    using System;
    using CSLA.Data;

    /// <summary>
    /// A security invalidation attempt.
    /// </summary> 
    public class SecurityInvalidation
    {
        /// <summary>
        /// The unique identification number of the security invalidation.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Int32"/>
        /// </returns> 
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// The permission set that the invalidation attempt was attempting to invalidate.
        /// </summary>
        /// <returns>
        /// An <see cref="PermissionSet"/>
        /// </returns> 
        public PermissionSet PermissionSet
        {
            get;
            set;
        }

        /// <summary>
        /// The way in which the permission invalidation was caused.
        /// </summary>
        /// <returns>
        /// An <see cref="PermissionInvalidationType"/>
        /// </returns> 
        public PermissionInvalidationType InvalidationType
        {
            get;
            set;
        }

        /// <summary>
        /// The identification number of the record that was changed for the invalidation.
        /// </summary>
        /// <returns>
        /// A nullable <see cref="System.Int32"/>
        /// </returns> 
        public int? InvalidatedRecordId
        {
            get;
            set;
        }

        /// <summary>
        /// The identification number of the person who's permissions were invalidated.
        /// </summary>
        /// <returns>
        /// A nullable <see cref="System.Int32"/>
        /// </returns> 
        public int? InvalidatedPersonId
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the Id as text.
        /// </summary>
        public override string ToString()
        {
            return this.Id.ToString();
        }

        public static SecurityInvalidation FromReader(SafeDataReader reader)
        {
            SecurityInvalidation result = new SecurityInvalidation();
            result.Id = reader.GetInt32("ID");
            // The integer is cast without checking, so a database value with no matching
            // PermissionSet member still loads.
            result.PermissionSet = (PermissionSet)reader.GetInt32("PermissionSet");
            result.InvalidationType = (PermissionInvalidationType)reader.GetInt32("InvalidationType");
            // SafeDataReader returns 0 for a database null, so zero or any negative id is stored
            // as null. A row with InvalidatedPersonId 0 or -1 gives null, and 42 gives 42.
            result.InvalidatedPersonId = (reader.GetInt32("InvalidatedPersonId") > 0) ? reader.GetInt32("InvalidatedPersonId") : null as int?;
            result.InvalidatedRecordId = (reader.GetInt32("InvalidatedRecordId") > 0) ? reader.GetInt32("InvalidatedRecordId") : null as int?;
            return result;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (object.ReferenceEquals(this, obj)) return true;
            if (this.GetType() != obj.GetType()) return false;
            SecurityInvalidation compareSecInv = (SecurityInvalidation)obj;
            // Ids decide equality only when both are positive. Unsaved instances, whose Id is
            // still 0, fall through to the content comparison instead.
            if (this.Id > 0 && compareSecInv.Id > 0 && this.Id == compareSecInv.Id)
            {
                return true;
            }
            else if (this.InvalidatedRecordId == compareSecInv.InvalidatedRecordId && this.InvalidatedPersonId == compareSecInv.InvalidatedPersonId && this.PermissionSet == compareSecInv.PermissionSet && this.InvalidationType == compareSecInv.InvalidationType)
            {
                // Two invalidations with different positive ids still count as equal when record,
                // person, permission set and type all match.
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Only the permission set and type feed the hash, so it agrees with both ways Equals
            // matches: the same content, or the same stored Id with a record or person since changed.
            unchecked
            {
                return (this.PermissionSet.GetHashCode() * 397) ^ this.InvalidationType.GetHashCode();
            }
        }
    }
}
