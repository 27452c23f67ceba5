/*
 * Holds a read-only duration unit with only an ID and a name, built from a reader row by
 * GetRODurationUnit. As an IReferenceItem it is flat, with no parent or children, and Name,
 * FullName and FriendlyName all return the same name.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using QueryBuilder = OblaVo.QueryBuilder;
using cslavalid = Csla.Validation;
using cslabase = Csla;
using CSLA.Data;
using System.Security;
using System.Security.Cryptography;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class RODurationUnit : BacchusReadOnlyBase, IReferenceItem
	{
		#region RODurationUnit Members

		private string mName = string.Empty;

		#endregion

		#region Constructor

		private RODurationUnit() {}

        #endregion

        #region IReferenceItem Members

        public string Name
        {
            get { return this.mName; }
        }

        public int ParentID
        {
            get { return -1; }
        }

        public bool HasChildren
        {
            get { return false; }
        }

        #endregion

        #region IReferenceItem Members


        public string FriendlyName
        {
            get { return this.FullName; }
        }

        public void ApplyValues(IReferenceItem fromItem)
        {
            throw new NotImplementedException();
        }

        public bool IsHierarchical
        {
            get { return false; }
        }

        public string FullName
        {
            get { return this.mName; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies only the name from another RODurationUnit; the ID is untouched, and a null
        /// argument or a different type is ignored.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
		{
			RODurationUnit roDurUnit = (roObject as RODurationUnit);
			if ( roDurUnit != null )
			{
				this.mName = roDurUnit.Name;
			}
		}

		internal static RODurationUnit GetRODurationUnit(SafeDataReader reader)
		{
			RODurationUnit lDurUnit = new RODurationUnit();
			lDurUnit.Fetch(reader);

			return lDurUnit;
		}

		/// <summary>
		/// Reads by column name only; unlike the other read-only classes here it has no positional
		/// mode and is a private method, not an override.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
			SetID( reader.GetInt32("ID") );
			this.mName = reader.GetString("Name");
		}

		#endregion
	}
}
