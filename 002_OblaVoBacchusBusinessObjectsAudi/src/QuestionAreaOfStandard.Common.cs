/*
 * Abstract base for a link between a question and an area of standard, where ID is the standard
 * and ParentID is the question. It keeps the description text and derives StandardName as the last
 * element of that text read as a path. Through IRelationship it exposes the question as source and
 * the standard as target. GetParametersCollection sends the two IDs for every update type, so
 * subclass insert, delete and count procedures all key on that pair.
 */
using System;
using System.Collections;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public abstract class QuestionAreaOfStandard : BacchusBusinessBase, IRelationship
    {
        #region Attributes and Properties

        /// <summary>
        /// Starts empty rather than null, so StandardDescription, Description and FriendlyName
        /// return an empty string until a value is set.
        /// </summary>
        protected string mStandardDescription = "";

        /// <summary>
        /// Setting AreaOfStandardID changes ID, which is what the duplicate checks in the
        /// collections compare.
        /// </summary>
        public int AreaOfStandardID
        {
            get { return ID; }
            set { SetID(value); }
        }

        public int QuestionID => ParentID;

        [Attributes.Visibility(Attributes.VisibilityTargets.List)]
        public string StandardDescription
        {
            get { return mStandardDescription; }
            set { mStandardDescription = value; }
        }

        public string StandardName => PathUtilities.GetPathLeaf(StandardDescription);

        #endregion

        #region Constructors

        protected QuestionAreaOfStandard()
        {
            MarkAsChild();
        }

        protected QuestionAreaOfStandard(int ID) : this()
        {
            SetID(ID);
        }

        #endregion

        #region Client-Server Transfer

        /// <summary>
        /// Private, so subclasses cannot call it; each subclass reads the same three columns in its
        /// own Fetch.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetParentID(reader.GetInt32("QuestionID"));
            SetID(reader.GetInt32("AreaOfStandardID"));
            mStandardDescription = reader.GetString("StandardDescription");
            mOID = ID;
            MarkOld();
        }

        #endregion

        #region Data Portal Operations

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList paramList = new ArrayList();
            // The same two parameters are built whatever updateType is passed.
            paramList.Add(ConnectionFactory.GetParameter("@QuestionID", QuestionID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@AreaOfStandardID", ID, -1, "Sql"));
            return (IDataParameter[]) paramList.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Left empty, so no reload takes place here.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region IRelationship Members

        public override string FriendlyName => mStandardDescription;

        public string Description => StandardDescription;

        public int TargetID => ID;

        public int SourceID => QuestionID;

        #endregion
    }
}
