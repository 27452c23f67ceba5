using System.Globalization;
using System.Threading;
using Csla.Validation;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class NumericValidatorFactoryTests
	{
		[Fact]
		public void IntegerValue_FractionUnderACommaDecimalCulture_Fails()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			try
			{
				// The rule is checked under a culture with comma decimals; finally restores the
				// thread's culture for later tests.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				BaseDataField field = DataFieldFactory.GetDataField("PeopleInvolved", "numeric", "3.5");

				Assert.False(NumericValidatorFactory.GetIntegerValueValidator().ValidateIntegerValue(field, new RuleArgs("Value")));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}
	}
}
