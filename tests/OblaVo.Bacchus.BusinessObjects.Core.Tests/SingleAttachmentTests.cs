using System.Collections;
using System.Data;
using System.Linq;
using System.Threading;
using OblaVo.Observer;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Core.Tests
{
	public class SingleAttachmentTests
	{
		static SingleAttachmentTests()
		{
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		public SingleAttachmentTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
		}

		[Fact]
		public void NewAttachment_WithColumnPrefix_SavesToThePrefixedColumns()
		{
			SingleAttachment attachment = SingleAttachment.NewSingleAttachment(new DefaultAttachmentSProcNames("EventEvaluation"), "Evaluation");
			attachment.Name = "Feedback";
			ArrayList parameters = new ArrayList();

			attachment.AddAttachmentParameters(parameters);

			Assert.Equal(new[] { "EvaluationAttachmentName", "EvaluationAttachmentStorageType", "EvaluationAttachmentTargetLocation", "EvaluationAttachmentTargetFolderName", "EvaluationAttachmentRemoveFiles" },
				parameters.Cast<IDataParameter>().Select(p => p.ParameterName));
		}
	}
}
