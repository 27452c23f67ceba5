/*
 * Recipient address kinds: Default, three numbered email slots, or a mobile number.
 */
namespace OblaVo.Bacchus.Messaging.Common
{
	public enum RecipientType
	{
		Default = 0,

		EmailOne = 1,
		EmailTwo = 2,
		EmailThree = 3,

		MobileNumber = 4,
	}
}
