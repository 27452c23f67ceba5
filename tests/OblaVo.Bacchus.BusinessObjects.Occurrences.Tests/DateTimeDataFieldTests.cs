using Csla.Validation;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class DateTimeDataFieldTests
	{
		[Fact]
		public void Value_SetFromTextThatIsNoDate_HoldsNoDateAndFailsTheMandatoryRule()
		{
			BaseDataField field = DataFieldFactory.GetDataField("ReviewDate", "date", "2024-03-01T10:00:00Z");

			// Text that is no date empties the value instead of keeping the earlier date, so the
			// mandatory rule fails.
			field.Value = "next week";

			Assert.Equal(string.Empty, field.Value.ToString());
			Assert.False(UniversalValidatorFactory.GetMandatoryValueValidator().ValidateMandatoryValue(field, new RuleArgs("Value")));
		}
	}
}
