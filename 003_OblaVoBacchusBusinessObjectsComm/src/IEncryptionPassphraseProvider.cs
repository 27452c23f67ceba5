/*
 * Supplies a passphrase string for encryption, and nothing more.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IEncryptionPassphraseProvider
	{
		string Passphrase { get; }
	}
}
