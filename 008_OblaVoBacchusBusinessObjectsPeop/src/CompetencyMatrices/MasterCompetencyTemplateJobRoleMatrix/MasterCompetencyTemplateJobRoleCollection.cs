using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.MasterCompetencyTemplateJobRoleMatrix
{
    /// <summary>
    /// This is a read only business object representing a collection of <see cref="MasterCompetencyTemplateJobRoleItem"/>s.
    /// </summary>
    [Serializable]
    public class MasterCompetencyTemplateJobRoleCollection : MatrixCollectionBase
    {
        #region sql statements

        private string selectJobRoleCompetenciesSql;
        private string selectJobRoleRequirementsSql;
        private string selectTemplateRequirementsSql;

        #endregion

        #region constructors

        /// <summary>
        /// This constructor is hidden to enforce the use of the
        /// datamembers.
        /// </summary>
        private MasterCompetencyTemplateJobRoleCollection()
        {
            // Initialise the sql statements.
            selectJobRoleCompetenciesSql = MatricesQueries.selectJobRoleCompetenciesForMasterCompetencyTemplateJobRoleMatrix;
            selectJobRoleRequirementsSql = MatricesQueries.selectJobRoleRequirementsForMasterCompetencyTemplateJobRoleMatrix;
            selectTemplateRequirementsSql = MatricesQueries.selectTemplateRequirementsForMasterCompetencyTemplateJobRoleMatrix;

            // Allow sorting and searching in this collection.
            //
            AllowSort = true;
            AllowFind = true;

            // This collection needs to receive notifications of
            // changes to either Competencies, Requirements or TEs.
            //
            RegisterToChannel("Person");
        }

        #endregion
        
        #region factory methods

        /// <summary>
        /// Creates a new instance of this collection.
        /// </summary>
        /// <returns>A new instance of this collection.</returns>
        public static MasterCompetencyTemplateJobRoleCollection NewMasterCompetencyTemplateJobRoleCollection()
        {
            return new MasterCompetencyTemplateJobRoleCollection();
        }

        /// <summary>
        /// Gets an instance of this collection.
        /// </summary>
        /// <returns>An instance of this collection.</returns>
        public static MasterCompetencyTemplateJobRoleCollection GetMasterCompetencyTemplateJobRoleCollection(CriteriaBase criteria)
        {
            return CSLAUtils.Session.Session2.Instance().GetList(criteria) as MasterCompetencyTemplateJobRoleCollection;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // Any other criteria type throws InvalidCastException here.
            DataPortalFetch((MasterCompetencyTemplateJobRoleCriteria)criteria);
        }
        /// <summary>
        /// Wrapper method for performing the fetch operation.
        /// </summary>
        protected void DataPortalFetch(MasterCompetencyTemplateJobRoleCriteria criteria)
        {
            // Replace each where clause placeholder.

            selectJobRoleCompetenciesSql = AddWhereClause(selectJobRoleCompetenciesSql,
                " WHERE JobRoleID IN ({0})",
            criteria.JobRoleList);

            // The template requirements query gets no job role filter, so every template
            // requirement is fetched and only those matching a fetched competency title and level
            // are kept.
            selectJobRoleRequirementsSql = AddWhereClause(selectJobRoleRequirementsSql,
                " WHERE JobRoleID IN ({0})",
            criteria.JobRoleList);

            // Fetch the competency data.

            IEnumerable<JobRoleCompetencyObject> roJobRoleCompetencies = Fetch<JobRoleCompetencyObject>(selectJobRoleCompetenciesSql, PopulateROJobRoleCompetencyObject);

            // All three result sets are read before the collection is unlocked, so a failing query
            // leaves the collection unchanged.
            IEnumerable<MasterCompetencyAgainstJobROleMatrixRequirementObject> roJobROleRequirements = Fetch<MasterCompetencyAgainstJobROleMatrixRequirementObject>(selectJobRoleRequirementsSql, PopulateRORequirementObject);

            IEnumerable<MasterCompetencyAgainstJobROleMatrixRequirementObject> roTemplateRequirements = Fetch<MasterCompetencyAgainstJobROleMatrixRequirementObject>(selectTemplateRequirementsSql, PopulateROTemplateRequirementObject);

            //// Populate the collection.
            BeginUpdate();
            // The collection stays locked outside this block; Merge needs it unlocked to add rows.
            Locked = false;

            Merge(roJobRoleCompetencies, roJobROleRequirements, roTemplateRequirements);

            Locked = true;
            EndUpdate();
        }

        /// <summary>
        /// Merges the competencies and requirements against the job role back into one data set.
        /// </summary>
        /// <param name="jobRoleCompetencies">The competency information against a job role.</param>
        /// <param name="jobROleRequirements">The requirement information for the job role.</param>
        /// <param name="templateRequirements">The requirement information for training event template.</param>
        private void Merge(IEnumerable<JobRoleCompetencyObject> jobRoleCompetencies, IEnumerable<MasterCompetencyAgainstJobROleMatrixRequirementObject> jobROleRequirements, IEnumerable<MasterCompetencyAgainstJobROleMatrixRequirementObject> templateRequirements)
        {
            // Each competency row yields the job role requirements first, then any template-only
            // requirements, for the same title and level. If a competency title and level appear
            // twice, their requirements are added twice.
            foreach (JobRoleCompetencyObject competency in jobRoleCompetencies)
            {
                // Matching is on title text and level ID rather than on an ID, so two competencies
                // sharing a title and level merge into one group.
                List<MasterCompetencyAgainstJobROleMatrixRequirementObject> matchingJobRoleReqs = jobROleRequirements.Where(p => p.CompetencyTitle == competency.CompetencyTitle && p.LevelID == competency.LevelID).ToList();
                List<MasterCompetencyAgainstJobROleMatrixRequirementObject> matchingTemplateReqs = templateRequirements.Where(p => p.CompetencyTitle == competency.CompetencyTitle && p.LevelID == competency.LevelID).ToList();

                List<MasterCompetencyAgainstJobROleMatrixRequirementObject> allMasterRequirementsCombined = new List<MasterCompetencyAgainstJobROleMatrixRequirementObject>();
                
                //Create a combined list of the master template and job role requirements

                //Iterate through the job role resuirements
                foreach (MasterCompetencyAgainstJobROleMatrixRequirementObject jobRoleReq in matchingJobRoleReqs)
                {
                    // Each job role requirement starts as job role only, and is raised to both if
                    // a template requirement has the same title.
                    jobRoleReq.Exists = MasterJobRoleCompReqStatus.ExistsInJobRoleOnly;
                    allMasterRequirementsCombined.Add(jobRoleReq);
                }

                //Iterate through the master template reqs
                foreach (MasterCompetencyAgainstJobROleMatrixRequirementObject masterTemplateReq in matchingTemplateReqs)
                {
                    //Iterate through the combined master reqs
                    //If the master template and the job role have the same requirments, show they both exist
                    if (allMasterRequirementsCombined.Any(p => p.RequirementTitle == masterTemplateReq.RequirementTitle))
                    {
                        // Every job role entry with this title is marked, so duplicate job role
                        // rows all become ExistsInBoth. The template row itself is dropped, and
                        // its TrainingEventTemplateID is never carried over.
                        foreach (MasterCompetencyAgainstJobROleMatrixRequirementObject combinedReq in allMasterRequirementsCombined.Where(p => p.RequirementTitle == masterTemplateReq.RequirementTitle && p.Exists != MasterJobRoleCompReqStatus.ExistsInTemplateOnly))
                        {
                            combinedReq.Exists = MasterJobRoleCompReqStatus.ExistsInBoth;
                        }

                        // This skips the add below, so a requirement found in both lists appears
                        // once per job role row and never as a separate template row.
                        continue;
                    }

                    //If the master template and job role did not have the same requirements show that the master template only has the requirement
                    masterTemplateReq.Exists = MasterJobRoleCompReqStatus.ExistsInTemplateOnly;
                    // A later template row with the same title then matches here and is dropped,
                    // leaving this entry as template only.
                    allMasterRequirementsCombined.Add(masterTemplateReq);

                }

                //Apply the competencies and requirements to the collection.
                foreach (MasterCompetencyAgainstJobROleMatrixRequirementObject req in allMasterRequirementsCombined)
                {
                    AddMasterCompetencyTemplateJobRoleItem(req);
                }
            }
        }

        /// <summary>
        /// This method adds a <see cref="MasterCompetencyTemplateJobRoleItem"/> to this collection.
        /// </summary>
        private void AddMasterCompetencyTemplateJobRoleItem(MasterCompetencyAgainstJobROleMatrixRequirementObject req)
        {
            // Items are added in merge order, so an unsorted view lists job role requirements
            // before template-only ones within each competency.
            List.Add(MasterCompetencyTemplateJobRoleItem.CreateROJobRoleCompItem(req));
        }

        #endregion

        #region private methods

        private JobRoleCompetencyObject PopulateROJobRoleCompetencyObject(SafeDataReader reader)
        {
            JobRoleCompetencyObject jobRoleCompItem = new JobRoleCompetencyObject();
            
            // The column is named JobRoleCompetencyTitle, unlike CompetencyTitle in the
            // requirement queries, but Merge compares the two values directly.
            jobRoleCompItem.CompetencyTitle = reader.GetString("JobRoleCompetencyTitle");
            jobRoleCompItem.LevelID = reader.GetInt32("LevelID");

            return jobRoleCompItem;
        }

        /// <summary>
        /// TrainingEventTemplateID is not read here, so job role requirements keep the int default
        /// of 0.
        /// </summary>
        private MasterCompetencyAgainstJobROleMatrixRequirementObject PopulateRORequirementObject(SafeDataReader reader)
        {
            MasterCompetencyAgainstJobROleMatrixRequirementObject masterReq = new MasterCompetencyAgainstJobROleMatrixRequirementObject();
            
            masterReq.CompetencyTitle = reader.GetString("CompetencyTitle");
            masterReq.RequirementTitle = reader.GetString("RequirementTitle");
            masterReq.LevelName = reader.GetString("LevelName");

            masterReq.LevelID = reader.GetInt32("LevelID");

            return masterReq;
        }

        /// <summary>
        /// Method providing readable population of <see cref="MasterCompetencyAgainstJobROleMatrixRequirementObject"/>s from training templates
        /// </summary>
        /// <param name="reader">The <see cref="SafeDataReader"/></param>
        /// <returns>The <see cref="MasterCompetencyAgainstJobROleMatrixRequirementObject"/></returns>
        private MasterCompetencyAgainstJobROleMatrixRequirementObject PopulateROTemplateRequirementObject(SafeDataReader reader)
        {
            MasterCompetencyAgainstJobROleMatrixRequirementObject masterTemplateReq = new MasterCompetencyAgainstJobROleMatrixRequirementObject();
            
            masterTemplateReq.CompetencyTitle = reader.GetString("CompetencyTitle");
            masterTemplateReq.RequirementTitle = reader.GetString("RequirementTitle");
            masterTemplateReq.LevelName = reader.GetString("LevelName");

            masterTemplateReq.LevelID = reader.GetInt32("LevelID");
            // This is the only populate method that sets TrainingEventTemplateID.
            masterTemplateReq.TrainingEventTemplateID = reader.GetInt32("TrainingEventTemplateID");

            return masterTemplateReq;
        }


        #endregion
    }
}
