/*
 * Child business object that links an audit checklist question to an area of standard, holding the
 * standard's ID and a description text. Factory methods build it empty, from an ID, from another
 * QuestionAreaOfStandard (copying its description) or from an ROAreaOfStandard (taking its
 * calculated path); Fetch builds it from a reader row and marks it as stored. On save, the parent
 * AuditChecklistQuestion's ID is written as the parent ID before the delete or insert procedure
 * runs. Insertion first counts matching rows, so an existing link is not inserted a second time.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditChecklistQuestionAreaOfStandard : QuestionAreaOfStandard
    {
        #region Constructors

        /// <summary>
        /// Every constructor chains here, so every instance is marked as a child that is saved
        /// through its parent.
        /// </summary>
        private AuditChecklistQuestionAreaOfStandard()
        {
            MarkAsChild();
        }

        private AuditChecklistQuestionAreaOfStandard(int ID) : this()
        {
            SetID(ID);
        }

        private AuditChecklistQuestionAreaOfStandard(QuestionAreaOfStandard standard) : this(standard.ID)
        {
            mStandardDescription = standard.StandardDescription;
        }

        private AuditChecklistQuestionAreaOfStandard(ROAreaOfStandard standard) : this(standard.ID)
        {
            // An ROAreaOfStandard supplies its CalculatedPath as the description, and StandardName
            // in the base class takes the leaf of that path.
            mStandardDescription = standard.CalculatedPath;
        }

        #endregion

        #region Factory Methods

        internal static AuditChecklistQuestionAreaOfStandard NewAuditChecklistQuestionAreaOfStandard()
        {
            return new AuditChecklistQuestionAreaOfStandard();
        }

        internal static AuditChecklistQuestionAreaOfStandard NewAuditChecklistQuestionAreaOfStandard(int standardID)
        {
            return new AuditChecklistQuestionAreaOfStandard(standardID);
        }

        internal static AuditChecklistQuestionAreaOfStandard NewAuditChecklistQuestionAreaOfStandard(
            QuestionAreaOfStandard standard)
        {
            return new AuditChecklistQuestionAreaOfStandard(standard);
        }

        internal static AuditChecklistQuestionAreaOfStandard NewAuditChecklistQuestionAreaOfStandard(
            ROAreaOfStandard standard)
        {
            return new AuditChecklistQuestionAreaOfStandard(standard);
        }

        internal static AuditChecklistQuestionAreaOfStandard GetAuditChecklistQuestionAreaOfStandard(
            SafeDataReader reader)
        {
            AuditChecklistQuestionAreaOfStandard returnValue = new AuditChecklistQuestionAreaOfStandard();
            returnValue.Fetch(reader);
            return returnValue;
        }

        #endregion

        #region Client-Server Transfer

        private void Fetch(SafeDataReader reader)
        {
            SetParentID(reader.GetInt32("QuestionID"));
            SetID(reader.GetInt32("AreaOfStandardID"));
            mStandardDescription = reader.GetString("StandardDescription");
            mOID = this.ID;
            // MarkOld flags the loaded object as already stored, so a later save does not treat it
            // as a new link.
            MarkOld();
        }

        #endregion

        #region Data Portal Operations

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The parent ID is refreshed first because the parameters send QuestionID, which is
            // the parent ID. Parent must be an AuditChecklistQuestion; otherwise the as-cast
            // yields null and reading ID throws.
            SetParentID((args.Parent as AuditChecklistQuestion).ID);
            helper.ExecuteNonQuery(args.Transaction,
                "DeleteAuditChecklistQuestionAreaOfStandard", GetParametersCollection(BusinessBaseUpdateType.Delete));
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as AuditChecklistQuestion).ID);
            // The count procedure receives the same QuestionID and AreaOfStandardID parameters,
            // and a result of zero means the pair is not yet stored. The cast expects the scalar
            // to come back as a boxed int.
            int count =
                (int)
                helper.ExecuteScalar(args.Transaction,
                    "CountAuditChecklistQuestionAreaOfStandards", GetParametersCollection(BusinessBaseUpdateType.Insert));
            if (count == 0)
                helper.ExecuteNonQuery(args.Transaction,
                    "InsertNewAuditChecklistQuestionAreaOfStandard", GetParametersCollection(BusinessBaseUpdateType.Insert));
        }

        /// <summary>
        /// Finds the matching child in the server-side parent's collection by area of standard ID,
        /// or returns null when there is no parent object.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)

        {
            return parentServerObject == null
                ? null
                : (parentServerObject as AuditChecklistQuestion).AreaOfStandardsCollection.ItemByID(ID);
        }

        /// <summary>
        /// The criteria carries only the area of standard ID.
        /// </summary>
        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        #endregion

        #region Data Access Operations

        [Serializable]
        private class Criteria : CSLA.CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID) : base(typeof(AuditChecklistQuestionAreaOfStandard))
            {
                mID = ID;
            }
        }

        #endregion
    }
}
