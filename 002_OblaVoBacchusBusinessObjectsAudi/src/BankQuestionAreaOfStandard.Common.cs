/*
 * Child business object that links a bank question to an area of standard, with the standard's ID
 * and description. It is created empty, from an ID, from another QuestionAreaOfStandard or from an
 * ROAreaOfStandard, or read from a row by Fetch. The delete and insert steps first set the parent
 * ID from the owning BankQuestion and then call stored procedures with the question and standard
 * IDs. Insertion runs only when the count procedure finds no existing pair.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class BankQuestionAreaOfStandard : QuestionAreaOfStandard
    {
        #region Constructors

        /// <summary>
        /// All constructors chain here, so each instance is a child saved through its parent.
        /// </summary>
        private BankQuestionAreaOfStandard()
        {
            MarkAsChild();
        }

        private BankQuestionAreaOfStandard(int ID) : this()
        {
            SetID(ID);
        }

        private BankQuestionAreaOfStandard(QuestionAreaOfStandard standard) : this(standard.ID)
        {
            mStandardDescription = standard.StandardDescription;
        }

        private BankQuestionAreaOfStandard(ROAreaOfStandard standard) : this(standard.ID)
        {
            // The ROAreaOfStandard's CalculatedPath becomes the description, from which
            // StandardName later takes the leaf.
            mStandardDescription = standard.CalculatedPath;
        }

        #endregion

        #region Factory Methods

        internal static BankQuestionAreaOfStandard NewBankQuestionAreaOfStandard()
        {
            return new BankQuestionAreaOfStandard();
        }

        internal static BankQuestionAreaOfStandard NewBankQuestionAreaOfStandard(int standardID)
        {
            return new BankQuestionAreaOfStandard(standardID);
        }

        internal static BankQuestionAreaOfStandard NewBankQuestionAreaOfStandard(QuestionAreaOfStandard standard)
        {
            return new BankQuestionAreaOfStandard(standard);
        }

        internal static BankQuestionAreaOfStandard NewBankQuestionAreaOfStandard(ROAreaOfStandard standard)
        {
            return new BankQuestionAreaOfStandard(standard);
        }

        internal static BankQuestionAreaOfStandard GetBankQuestionAreaOfStandard(SafeDataReader reader)
        {
            BankQuestionAreaOfStandard returnValue = new BankQuestionAreaOfStandard();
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
            mOID = ID;
            // Marked old, so a later save does not insert the loaded link again.
            MarkOld();
        }

        #endregion

        #region Data Portal Operations

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // QuestionID in the parameters is the parent ID, so it is set from the parent
            // BankQuestion first. A parent of another type makes the as-cast null, and reading ID
            // then throws.
            SetParentID((args.Parent as BankQuestion).ID);
            helper.ExecuteNonQuery(args.Transaction,
                "DeleteBankQuestionAreaOfStandard", GetParametersCollection(BusinessBaseUpdateType.Delete));
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as BankQuestion).ID);
            // A count of zero means the question and standard pair is not stored yet; any other
            // count skips the insert. The cast expects the scalar to be a boxed int.
            int count =
                (int)
                helper.ExecuteScalar(args.Transaction,
                    "CountBankQuestionAreaOfStandards", GetParametersCollection(BusinessBaseUpdateType.Insert));
            if (count == 0)
                helper.ExecuteNonQuery(args.Transaction,
                    "InsertNewBankQuestionAreaOfStandard", GetParametersCollection(BusinessBaseUpdateType.Insert));
        }

        /// <summary>
        /// Returns null without a parent object; otherwise it looks up the child with the same ID
        /// in the parent's collection.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            return parentServerObject == null
                ? null
                : (parentServerObject as BankQuestion).AreaOfStandardsCollection.ItemByID(ID);
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        #endregion

        #region Data Access Operations

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID) : base(typeof(BankQuestionAreaOfStandard))
            {
                mID = ID;
            }
        }

        #endregion
    }
}
