/*
 * Builds a Process contract from a process-to-document link, reading the process side for names
 * and IDs and the document side for SourceID.
 */
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.BusinessObjects.XPO.Incidents;
namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators {
	public class ProcessTranslator
	{
		/// <summary>
		/// The process's CalculatedPath fills Description, FriendlyName and ProcessDescription
		/// alike, while ProcessName holds the plain Name. ID and TargetID both carry the process
		/// ID, and SourceID carries the linked document's ID.
		/// </summary>
		public static IxteLin.Contracts.Data.Process ObjectToContract(OblaVo.Bacchus.BusinessObjects.XPO.Documents.ProcessDocument bo){
			return new IxteLin.Contracts.Data.Process
            {
                 Description = bo.Process.CalculatedPath
				, FriendlyName = bo.Process.CalculatedPath
				, ID = bo.Process.ID
				, ParentID = bo.Process.ParentID
                , ProcessDescription = bo.Process.CalculatedPath
				, ProcessName = bo.Process.Name
				, SourceID = bo.Document.ID
                , TargetID = bo.Process.ID

            };
            }
	}
}
