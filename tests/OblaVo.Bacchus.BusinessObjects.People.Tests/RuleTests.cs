using System;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.People.Tests
{
	/// <summary>
	/// The competency rules: what a person holds from their job roles, and the job role matrix built
	/// from the rows its queries return (here handed in as those rows).
	/// </summary>
	public class RuleTests
	{
		private class JobRoleMatrix : JobRoleCompetencyRequirementCollectionBase
		{
			public IList<JobRoleCompetencyRequirementItem> Build(IEnumerable<PersonObj> people,
				IEnumerable<MasterJobRoleRequirementObj> roleRequirements, IEnumerable<JobRolePersonRequirementObj> records)
			{
				// Locked is cleared before Merge adds the rows.
				Locked = false;
				Merge(people, roleRequirements, records);
				return List.Cast<JobRoleCompetencyRequirementItem>().ToList();
			}
		}

		/// <summary>
		/// Renewal is always measured in years; renewYears is how many.
		/// </summary>
		private static JobRolePersonRequirementObj Record(int person, string title, string competency, int level, DateTime completed,
			bool renewable = false, int renewYears = 0)
			=> new JobRolePersonRequirementObj { PersonID = person, Title = title, CompetencyTitle = competency, LevelID = level,
				CompletedDate = new SmartDate(completed), IsRenewable = renewable, RenewValue = renewYears,
				RenewMeasure = (int)TrainingEventRenewMeasure.Years };

		[Fact]
		public void JobRoleMatrix_GivesEachPersonARequirementStatus_AndRanksTheMostComplete()
		{
			var people = new[] { new PersonObj { ID = 1, Name = "Ann" }, new PersonObj { ID = 2, Name = "Bob" }, new PersonObj { ID = 3, Name = "Cy" } };
			var role = new[]
			{
				new MasterJobRoleRequirementObj { JobRoleTitle = "Nurse", RequirementTitle = "Fire drill", CompetencyTitle = "Safety", LevelID = 2 },
				new MasterJobRoleRequirementObj { JobRoleTitle = "Nurse", RequirementTitle = "First aid", CompetencyTitle = "Care", LevelID = 1 },
			};
			// Cy has no records; Bob's fire drill is recorded under another competency.
			var records = new[]
			{
				Record(1, "Fire drill", "Safety", 2, DateTime.Today.AddDays(-10)),
				Record(1, "First aid", "Care", 1, DateTime.Today.AddYears(-2), renewable: true, renewYears: 1),
				Record(2, "Fire drill", "Induction", 1, DateTime.Today.AddDays(-3)),
			};

			var rows = new JobRoleMatrix().Build(people, role, records);

			Func<int, string, JobRoleCompetencyRequirementItem> cell = (id, req) => rows.Single(r => r.PersonID == id && r.RequirementTitle == req);
			// Ann's fire drill matches title, competency and level.
			Assert.Equal(RequirementStatus.Completed, cell(1, "Fire drill").RequirementStatus);
			Assert.True(cell(1, "Fire drill").ReqUnderThisCompetency);
			// Completed two years ago and renewable yearly: the renew-by date is a year ago, so
			// the requirement is expired.
			Assert.Equal(RequirementStatus.Expired, cell(1, "First aid").RequirementStatus);
			Assert.Equal(DateTime.Today.AddYears(-1), cell(1, "First aid").RenewByDateTime);
			Assert.Equal(RequirementStatus.Completed, cell(2, "Fire drill").RequirementStatus);
			// Bob's drill counts as completed although its competency differs;
			// ReqUnderThisCompetency shows the mismatch.
			Assert.False(cell(2, "Fire drill").ReqUnderThisCompetency);
			// No record at all gives NotAssigned, both as status and as warning.
			Assert.Equal(RequirementStatus.NotAssigned, cell(3, "First aid").RequirementStatus);
			Assert.Equal(RequirementWarning.NotAssigned, cell(3, "First aid").RequirementWarnings);
			// Each person's two rows carry one rank: Ann, with both records, ranks 1; Cy, with
			// none, ranks 3.
			Assert.Equal(new[] { 1, 1, 2, 2, 3, 3 }, rows.OrderBy(r => r.PersonID).Select(r => r.RankScore));
		}

		[Fact]
		public void PersonTakesTheJobRolesCompetencies_MergingRequirements_AndWarnsOfOverdueOnes()
		{
			var nurse = JobRole.NewJobRole();
			var safety = nurse.Competencies.AddNewJobRoleCompetency();
			safety.Title = "Safety";
			safety.LevelID = 2;
			safety.Requirements.AddNewJobRoleRequirement("Fire drill");
			var warden = JobRole.NewJobRole();
			var wardenSafety = warden.Competencies.AddNewJobRoleCompetency();
			wardenSafety.Title = "Safety";
			wardenSafety.LevelID = 2;
			wardenSafety.Requirements.AddNewJobRoleRequirement("Fire drill");
			// Both roles need Safety at level 2, so they merge into one competency: Fire drill
			// once, Evacuation appended.
			wardenSafety.Requirements.AddNewJobRoleRequirement("Evacuation");

			var person = Person.NewPerson();
			foreach (var role in new[] { nurse, warden })
			{
				var list = new CompetenciesList();
				// Each role is applied separately, one after the other.
				list.Add(role.Competencies);
				person.Competencies.Apply(list);
			}

			var held = Assert.Single(person.Competencies.Cast<PersonCompetency>());
			Assert.Equal(new[] { "Fire drill", "Evacuation" }, held.Requirements.Cast<PersonRequirement>().Select(r => r.Title));
			// A target two days back and a planned date one day back give one overdue competency
			// and one overdue requirement.
			held.TargetDate = DateTime.Today.AddDays(-2).ToString("d");
			held.Requirements[1].PlannedDate = DateTime.Today.AddDays(-1).ToString("d");
			Assert.True(person.CheckAllWarnings());
			Assert.Contains("1 competencies are past their target date", person.GetWarningsString());
			Assert.Contains("1 requirements are past their target date", person.GetWarningsString());

			// Completing the requirement and giving an actual date clears both warnings.
			held.Requirements[1].CompletedDate = DateTime.Today.ToString("d");
			held.ActualDate = DateTime.Today.ToString("d");
			Assert.False(person.CheckAllWarnings());
		}

		[Fact]
		public void PersonCompetency_SameTitleAndLevelTwice_BreaksTheDuplicateRule()
		{
			var person = Person.NewPerson();
			var first = person.Competencies.AddNewPersonCompetency();
			first.Title = "Safety";
			var second = person.Competencies.AddNewPersonCompetency();
			second.Title = "Safety";
			// Same title at the default level counts as a duplicate.
			Assert.False(second.CheckAllRules());
			Assert.Contains("This competency has already been added to the person", second.BrokenRulesString);
			// A different level alone ends the duplication.
			second.LevelID = 3;
			Assert.True(second.CheckAllRules());
		}
	}
}
