/*
 * Translates nonconformance batches both ways. ObjectToContract copies every field out, including
 * the business IncidentID as NonConformanceID. UpdateObjectFromContract writes back only the
 * editable subset.
 */
using OblaVo.Bacchus.BusinessObjects.Incidents;

using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
  public class NonConformanceBatchTranslator
  {
    internal static NonConformanceBatch ObjectToContract(Batch batchBo)
    {
     NonConformanceBatch toBatch = new NonConformanceBatch
         {
           NonConformanceID = batchBo.IncidentID,
           CustomerReferenceDescription = batchBo.CustomerReferenceDescription,
           CustomerReferenceID = batchBo.CustomerReferenceID,
           CustomerReferenceName = batchBo.CustomerReferenceName,
           FriendlyName = batchBo.FriendlyName,
           ID = batchBo.ID,
           ItemCount = batchBo.ItemCount,
           Number = batchBo.Number,
           ParentID = batchBo.ParentID,
           RejectCount = batchBo.RejectCount,
           StockLocation = batchBo.StockLocation,
           WorkOrderNumberDescription = batchBo.WorkOrderNumberDescription,
           WorkOrderNumberID = batchBo.WorkOrderNumberID,
           WorkOrderNumberName = batchBo.WorkOrderNumberName
         };

      return toBatch ;
    }

    /// <summary>
    /// Unlike the document update, each property here is copied unconditionally, so null or zero
    /// values in the contract overwrite the business object. ID, FriendlyName, the incident link
    /// and the Name fields for the customer reference and work order are not written back.
    /// </summary>
    internal static void UpdateObjectFromContract(ref Batch to, NonConformanceBatch from)
    {
      to.CustomerReferenceDescription = from.CustomerReferenceDescription;
      to.CustomerReferenceID          = from.CustomerReferenceID;
      to.ItemCount                    = from.ItemCount;
      to.Number                       = from.Number;
      to.ParentID                     = from.ParentID;
      to.RejectCount                  = from.RejectCount;
      to.StockLocation                = from.StockLocation;
      to.WorkOrderNumberDescription   = from.WorkOrderNumberDescription;
      to.WorkOrderNumberID            = from.WorkOrderNumberID;
      
    }
  }
}
