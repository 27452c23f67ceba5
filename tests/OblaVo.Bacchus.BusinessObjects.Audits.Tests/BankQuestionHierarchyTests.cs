using System.Collections;
using System.Security.Principal;
using System.Threading;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.Audits.Tests
{
	/// <summary>
	/// Copied checklist questions turned into new bank questions.
	/// </summary>
	public class BankQuestionHierarchyTests
	{
		public BankQuestionHierarchyTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		[Fact]
		public void TwoTopLevelQuestions_MakeAHierarchy()
		{
			var questions = AuditChecklistTemplate.NewAuditChecklistTemplate().AuditChecklistTemplateQuestionsCollection;
			var copied = new ArrayList { questions.AddNewQuestion(), questions.AddNewQuestion() };

			// Checks only that a hierarchy is built from two top-level questions.
			Assert.NotNull(BankQuestionHierarchy.NewBankQuestionHierarchy(copied, -1, 0));
		}
	}
}
