/*
 * An object that hands out its attachments collection. The second interface also lists deletable
 * managed attachments.
 */
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportAttachment
	{
		AttachmentsCollection GetAttachmentsCollection();
	}

	public interface ISupportAttachment2 : ISupportAttachment
	{
	    ArrayList DeletableManagedAttachments { get; }
	}

}
