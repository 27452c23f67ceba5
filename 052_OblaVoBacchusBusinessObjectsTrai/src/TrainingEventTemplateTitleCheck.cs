/*
 * Checks whether a training event template title is already in use. Get wraps the title in a
 * Criteria and sends it either through the CSLA data portal or through Session2, depending on
 * SessionCallRequired. The fetch then runs a stored procedure looked up by title and keeps the ID
 * of the first row it returns. If no row comes back, mExistingTemplateID stays at -1 and
 * TemplateExists reports false.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
    #region TrainingEventTemplateTitleCheck

    /// <summary>TrainingEventTemplateTitleCheck business object</summary>
    [Serializable]
    public class TrainingEventTemplateTitleCheck : BacchusReadOnlyBase
    {
        #region Fields

        /// <summary>
        /// Defaults to -1, meaning "not found". TemplateExists tests for a value above 0, so a
        /// returned ID of 0 would also count as not existing.
        /// </summary>
        private int mExistingTemplateID = -1;

        #endregion

        #region Properties

        /// <summary>To determine if that template title already exists.</summary>
        public bool TemplateExists { get { return mExistingTemplateID > 0; } }
        /// <summary>To retrieve the existing template's ID</summary>
        public int ExistingTemplateID { get { return mExistingTemplateID; } }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Returns a filled read-only object, and callers read TemplateExists and
        /// ExistingTemplateID from it. The title is passed as given, with no trimming or null
        /// check.
        /// </summary>
        public static TrainingEventTemplateTitleCheck Get(string templateTitleToCheck)
        {
            // Both paths receive the same Criteria. SessionCallRequired, from the base class, only
            // decides which one is used.
            if (!SessionCallRequired)
                return (TrainingEventTemplateTitleCheck)DataPortal.Fetch(new Criteria(templateTitleToCheck));
            else
                return (TrainingEventTemplateTitleCheck)OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new Criteria(templateTitleToCheck));
        }
        #endregion

        #region Factory Methods - Common to All

		//db TrainingEventTemplateTitleCheck
        /// <summary>Private constructor</summary>
        private TrainingEventTemplateTitleCheck() { /* require use of factory methods - for CriteriaBase serialization */ }

        #endregion

        #region System Methods
        /// <summary>
        /// Carries the title to DataPortal_Fetch. The type passed to CriteriaBase tells CSLA which
        /// class to create and fetch into.
        /// </summary>
        [Serializable]
        private class Criteria : CriteriaBase
        {
            public string mTemplateTitle = string.Empty;
            public Criteria(string templateTitle) : base(typeof(TrainingEventTemplateTitleCheck))
            {
                mTemplateTitle = templateTitle;
            }
        }

        /// <summary>To fetch a TrainingEventTemplateTitleCheck object from the database.</summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            // The cast uses as, so a criteria of any other type gives null and fails when
            // mTemplateTitle is read.
            Criteria typedCriteria = criteria as Criteria;
            using (IDbConnection cn = base.CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(base.Provider);
                    IDataReader reader = helper.ExecuteReader(
                        cn,
                        "SelectTrainingEventTemplatePKByTitle",
						typedCriteria.mTemplateTitle);

                    using (SafeDataReader sdr = new SafeDataReader(reader))
                    {
                        // Only the first row is read. If several templates share the title, the ID
                        // of whichever row the procedure returns first is kept.
                        if (sdr.Read()) mExistingTemplateID = sdr.GetInt32("ID");
                    }
                }
                finally
                {
                    // Closes the connection even when the procedure or reader throws. The using
                    // block then disposes it.
                    cn.Close();
                }
            }
        }
        #endregion

    }
    #endregion

}
