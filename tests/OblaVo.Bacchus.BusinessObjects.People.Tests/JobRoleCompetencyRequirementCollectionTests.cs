using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices;
using Xunit;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.BusinessObjects.People.Tests
{
	public class JobRoleCompetencyRequirementCollectionTests
	{
		public JobRoleCompetencyRequirementCollectionTests()
		{
			StandIn.Start();
			Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(ApplicationServer.UserName), new string[0]);
		}

		[Fact]
		public void JobRoleMatrix_WithNoPeopleChosen_IsEmpty()
		{
			// No people chosen gives an empty collection with no database call; with people chosen
			// the fetch reaches the database.
			var matrix = JobRoleCompetencyRequirementCollection.GetJobRoleCompetencyRequirementCollection(
				new JobRoleCompetencyRequirementCriteria(new List<int>(), new List<int> { 4 }));

			Assert.Empty(matrix);
		}
	}
}
