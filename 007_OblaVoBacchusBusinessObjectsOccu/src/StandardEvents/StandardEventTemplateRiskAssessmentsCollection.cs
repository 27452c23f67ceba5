/*
 * Keeps the risk assessments of one standard event template as a CSLA child list, built row by row
 * from a reader through PopulateChildObject. Its Add skips any item the list already contains, and
 * items removed from the list stay reachable through GetDeletedRiskAssessments, so the owning
 * template can delete them when it saves.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using Csla;
using Csla.Data;
using System;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
	[Serializable()]
	[ActiveObjects.RegisterNotifyAttribute("___ALL_EVENTS___")]
	public class StandardEventTemplateRiskAssessmentsCollection 
		: BacchusBusinessListBase<StandardEventTemplateRiskAssessmentsCollection, StandardEventTemplateRiskAssessment>
	{
		
		#region Collection Business Methods
		
    	/// <summary>
    	/// Creates a new risk assessment, adds it through this class's duplicate-checking Add and
    	/// returns it so the caller can fill it in.
    	/// </summary>
    	public StandardEventTemplateRiskAssessment AddNewStandardEventTemplateRiskAssessment()
    	{
			StandardEventTemplateRiskAssessment item = StandardEventTemplateRiskAssessment.NewStandardEventTemplateRiskAssessment();
			this.Add(item);
    		return item;
    	}

    	#endregion
    	
		#region Factory Methods
    	
		/// <summary>
		/// Starts from an empty collection and lets the base Fetch read the rows; this method
		/// leaves the reader open, so the caller stays responsible for closing it.
		/// </summary>
		internal static StandardEventTemplateRiskAssessmentsCollection GetStandardEventTemplateRiskAssessmentsCollection(SafeDataReader reader)
		{
			StandardEventTemplateRiskAssessmentsCollection collection = NewStandardEventTemplateRiskAssessmentsCollection();
			collection.Fetch(reader);
			return collection;
		}
    	
		public static StandardEventTemplateRiskAssessmentsCollection NewStandardEventTemplateRiskAssessmentsCollection()
		{
    	    return new StandardEventTemplateRiskAssessmentsCollection();
		}
		
		/// <summary>
		/// Private, so instances come only from the two factories, and each one registers and
		/// subscribes while it is built.
		/// </summary>
		private StandardEventTemplateRiskAssessmentsCollection() 
		{
			RegisterAndSubscribe();
		}
		
		#endregion
		
		#region ReadOnly List Template Methods
		
		protected override StandardEventTemplateRiskAssessment PopulateChildObject(SafeDataReader reader)
		{
			return StandardEventTemplateRiskAssessment.GetStandardEventTemplateRiskAssessment(reader);
		}

		#endregion
		
		#region Special Methods

		/// <summary>
		/// Used by the StandardEventTemplate to remove all unused risk assessments when user saves a
		/// change made to the list.
		/// </summary>
		/// <returns></returns>
		internal List<StandardEventTemplateRiskAssessment> GetDeletedRiskAssessments() {
			return DeletedList;
		}

		/// <summary>
		/// An item for which Contains is already true is silently ignored, so the same object is
		/// not listed twice.
		/// </summary>
		public void Add(StandardEventTemplateRiskAssessment riskAssessment) {

			//if this existsn in list do not add
			if(Contains(riskAssessment) == false) {
				base.Add(riskAssessment);
			}
		}

		#endregion
	}
}
