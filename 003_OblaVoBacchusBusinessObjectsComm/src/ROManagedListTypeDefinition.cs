/*
 * Holds a read-only list type definition loaded from a data row. A factory method creates an empty
 * instance and fills its ID, list type name and search-control flag from a SafeDataReader, and the
 * getters expose those values. Equality and hashing depend only on the ID, and ApplyValues copies
 * the other two fields from another instance of this class.
 */
using System;
using System.Text;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// A read only definition of a type of list that uses managed code.
    /// </summary>
    [Serializable()]
    public class ROManagedListTypeDefinition : BacchusReadOnlyBase, IListTypeDefinition
    {
        #region Attributes

        private String mListType = String.Empty;
        bool mUseSearchControl = false;

        #endregion
        #region Constructor

        /// <summary>
        /// Private, so instances can be created only through the factory method below.
        /// </summary>
        private ROManagedListTypeDefinition()
        { }
        #endregion

        #region Properties

        /// <summary>
        /// An item backing type that defines the behaviour of item of this type.
        /// </summary>
        public String ListType
        {
            get
            {
                return this.mListType;
            }
        }

        /// <summary>
        /// return true if the list use searchitems control
        /// </summary>
        public bool UseSearchControl
        {
            get
            {
                return mUseSearchControl;
            }
        }

        #endregion

        #region Slimmed Down Version
        public override string ToString()
        {
            return "ROManagedListTypeDefinition/" + this.mID.ToString();
        }

        public override bool Equals(object obj)
        {
            // The as-cast makes objects of any other type, including other BacchusReadOnlyBase
            // subclasses, compare unequal instead of throwing.
            if (obj == null || obj as ROManagedListTypeDefinition == null)
                return false;
            return this.ID.Equals((obj as ROManagedListTypeDefinition).ID);
        }

        public static bool operator ==(ROManagedListTypeDefinition itemA, ROManagedListTypeDefinition itemB)
        {
            // Object.Equals treats two nulls as equal and one null as unequal, and otherwise calls
            // the overridden Equals, so == compares IDs.
            return Object.Equals(itemA, itemB);
        }

        public static bool operator !=(ROManagedListTypeDefinition itemA, ROManagedListTypeDefinition itemB)
        {
            return !(itemA == itemB);
        }

        public override int GetHashCode()
        {
            // Hashes the same string that ToString builds, for example
            // "ROManagedListTypeDefinition/7" for ID 7, so objects that are equal by ID also share
            // a hash code.
            return ("ROManagedListTypeDefinition/" + this.mID.ToString()).GetHashCode();
        }

        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            ROManagedListTypeDefinition myListType = roObject as ROManagedListTypeDefinition;
            // An argument of another type is silently ignored, and the ID is never copied, so this
            // instance keeps its own identity.
            if (myListType != null)
            {
                mListType = myListType.ListType;
                this.mUseSearchControl = myListType.UseSearchControl;
            }
        }

        #endregion


        #region Factories

        #region DataPortal_Fetch

        internal static ROManagedListTypeDefinition GetROManagedListTypeDefinition(SafeDataReader reader)
        {
            ROManagedListTypeDefinition myManaged = new ROManagedListTypeDefinition();
            myManaged.Fetch(reader);
            return myManaged;
        }

        private void Fetch(SafeDataReader reader)
        {
            // These column names must be present in the reader's result set, and the UseSearch
            // column supplies the search-control flag.
            mID = reader.GetInt32("ID");
            mListType = reader.GetString("ListType");
            mUseSearchControl = reader.GetBoolean("UseSearch");
        }
        #endregion
        #endregion
     }
}
