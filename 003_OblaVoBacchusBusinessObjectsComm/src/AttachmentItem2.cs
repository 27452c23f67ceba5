using System;
using CSLA;
using CSLA.Data;
using CSLA.Server;

using GotDotNet.ApplicationBlocks;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
  /// <summary>
  /// Reads its stored procedure names from the supplied provider instead of fixed names.
  /// </summary>
  [Serializable]
  [OblaVo.Bacchus.BusinessObjects.Attributes.AuditLogTypeName("Attachment")]
  public class AttachmentItem2 : AttachmentItem
  {
    #region Private Fields
    private IAttachmentSProcProvider mSProcNames;
    #endregion

    #region Constructors

    private AttachmentItem2()
    {
    }

    private AttachmentItem2(int ID) : base(ID)
    {
    }
    #endregion

    #region data portal methods

    /// <summary>
    /// Session2.NewID gives a temporary ID so the item counts as new until it is saved.
    /// </summary>
    internal static AttachmentItem2 NewAttachmentItem2()
    {
      //give the object a temporary ID - otherwise CSLA thinks it's old
      return new AttachmentItem2(OblaVo.CSLAUtils.Session.Session2.NewID);
    }

    internal static AttachmentItem2 GetAttachmentItem2(IAttachmentSProcProvider sProcNames, SafeDataReader reader)
    {
      //give the object a temporary ID - otherwise CSLA thinks it's old
      AttachmentItem2 item = new AttachmentItem2(OblaVo.CSLAUtils.Session.Session2.NewID);
      item.mSProcNames = sProcNames;
      item.Fetch(reader);
      return item;
    }

    /// <summary>
    /// Always fetches in text-based mode.
    /// </summary>
    protected virtual void Fetch(SafeDataReader reader)
    {
      Fetch(reader, true);
    }

    #endregion

    protected override string DeleteSProcName
    {
      // Needs the procedure name set, either by the factory, the collection or DoBeforeUpdate.
      get { return mSProcNames.DeleteAttachmentItemByPK; }
    }

    protected override string InsertSProcName
    {
      get { return mSProcNames.InsertAttachmentItem; }
    }

    protected override string UpdateSProcName
    {
      get { return mSProcNames.UpdateAttachmentItemsByID; }
    }

    protected override void DoBeforeUpdate(UpdateEventArgs args)
    {
      base.DoBeforeUpdate(args);

      //because we're using a subset of sproc names per item,
			//we're picking this up during the update process from the controlling object
      if (this.mSProcNames == null)
      {
        if (args.Parent is ISupportAttachmentItems)
          mSProcNames = ((ISupportAttachmentItems)args.Parent).SProcNames;
        else if (args.Parent is ISupportSingleAttachment)
          mSProcNames = ((ISupportSingleAttachment)args.Parent).Attachment.SProcNames;
      }
    }

		internal IAttachmentSProcProvider SProcNames
		{
			get { return mSProcNames; }
			set { mSProcNames = value; }
		}
	}
}
