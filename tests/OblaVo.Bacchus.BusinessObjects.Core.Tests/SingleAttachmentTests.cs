using System.Collections;
using System.Data;
using System.Linq;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Core.Tests
{
	public class SingleAttachmentTests : StandInTests
	{
		[Fact]
		public void NewAttachment_WithColumnPrefix_SavesToThePrefixedColumns()
		{
			SingleAttachment attachment = SingleAttachment.NewSingleAttachment(new DefaultAttachmentSProcNames("EventEvaluation"), "Evaluation");
			attachment.Name = "Feedback";
			ArrayList parameters = new ArrayList();

			attachment.AddAttachmentParameters(parameters);

			// The second argument goes before each of the five parameter names, which are checked
			// in the order AddAttachmentParameters adds them.
			Assert.Equal(new[] { "EvaluationAttachmentName", "EvaluationAttachmentStorageType", "EvaluationAttachmentTargetLocation", "EvaluationAttachmentTargetFolderName", "EvaluationAttachmentRemoveFiles" },
				parameters.Cast<IDataParameter>().Select(p => p.ParameterName));
		}
	}
}
