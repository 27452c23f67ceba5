/*
 * Editable child that records which person owns one action within a template stage. It is created
 * new from an action ID and description, or loaded from a reader by column name. On save,
 * GetParametersCollection supplies different parameters per update type, and GetServerObject finds
 * the matching copy by ID in the parent stage owner's ActionOwners.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using Csla;
using Csla.Data;
using System.ComponentModel;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership {
	/// <summary>
	/// Editable child object.
	/// </summary>
	[Serializable]
    public class OccurrenceIncidentTemplateStageLocationActionOwner : BacchusBusinessBase<OccurrenceIncidentTemplateStageLocationActionOwner>
    {
		#region Business Methods
        /// <summary>
        /// Chains to the parameterless constructor so the new ID and the child mark are in place
        /// before the action fields are set.
        /// </summary>
        private OccurrenceIncidentTemplateStageLocationActionOwner(int actionID, string description)
            :this() 
        {
            mActionID = actionID;
            mDescription = description;
        }

		/// <summary>
		/// -1 marks the action, and below the owner, as unset until they are assigned or fetched.
		/// </summary>
		private int mActionID = -1;

		private string mDescription = string.Empty;

		private int mOwnerPersonID = -1;
		/// <summary>
		/// Gives every instance a new ID and marks it as a child, so it is saved through its parent
		/// collection.
		/// </summary>
		private OccurrenceIncidentTemplateStageLocationActionOwner() 
		{
			/* require use of factory method */
            SetID(NewID);
			MarkAsChild();
		}

        public int ActionID
        {
            get { return mActionID; }
        }

        /// <summary>
        /// The change is raised only when the value really differs, so assigning the same ID does
        /// not mark the object changed.
        /// </summary>
        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set
            {
                if (mOwnerPersonID != value)
                {
                    mOwnerPersonID = value;
                    PropertyHasChanged("OwnerPersonID");
                }
            }
        }
        public string Description
        {
            get { return mDescription; }
        }

        /// <summary>
        /// Empty on purpose: this object reloads nothing by itself.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion	Business Methods

        #region Factory Methods

        internal static OccurrenceIncidentTemplateStageLocationActionOwner NewOccurrenceIncidentTemplateStageLocationActionOwner(int actionID, string description)
        {
            return new OccurrenceIncidentTemplateStageLocationActionOwner(actionID, description);
        }

        /// <summary>
        /// The parent is cast directly, so a null parent gives null, while a non-null parent of
        /// another type throws InvalidCastException.
        /// </summary>
        protected override OccurrenceIncidentTemplateStageLocationActionOwner GetServerObject(Core.IBacchusGenericBusinessBase parentServerObject)
        {
            var s = (OccurrenceIncidentTemplateStageLocationOwner)parentServerObject;
            if (s != null)
                return s.ActionOwners.ItemByID(ID);
            
            return null;

        }

        public static OccurrenceIncidentTemplateStageLocationActionOwner GetOccurrenceIncidentTemplateStageLocationActionOwner(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateStageLocationActionOwner obj = new OccurrenceIncidentTemplateStageLocationActionOwner();
            obj.Fetch(reader, true);
            return obj;
        }

        /// <summary>
        /// Reads by column name whatever textBased says. Description is loaded here but never sent
        /// back in any save parameters.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mActionID = reader.GetInt32("ActionID");
            mDescription = reader.GetString("Description");

            base.Fetch(reader, textBased);
        }



        /// <summary>
        /// Delete uses the base parameters. Modify sends ID and OwnerPersonID. Insert sends
        /// OwnerPersonID, ActionID, and the parent's ID as TemplateStageOwnerID, so the parent must
        /// have its ID before the insert.
        /// </summary>
        protected override Collection<System.Data.IDataParameter> GetParametersCollection(Core.BusinessBaseUpdateType updateType)
        {
            if (updateType == Core.BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                Collection<System.Data.IDataParameter> retval = new Collection<System.Data.IDataParameter>();
                if (updateType == Core.BusinessBaseUpdateType.Modify)
                {
                    retval.Add(ConnectionFactory.GetParameter("ID", ID, -1));
                }
                retval.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1));

                if (updateType == Core.BusinessBaseUpdateType.Insert)
                {
                    retval.Add(ConnectionFactory.GetParameter("ActionID", mActionID, -1));
                    retval.Add(ConnectionFactory.GetParameter("TemplateStageOwnerID", ParentID, -1));
                }

                return retval;
            }
        }

        #endregion
    }
}
