/*
 * Supplies an encryption passphrase by running a command through the shared session.
 */
using OblaVo.Bacchus.BusinessObjects.Common.Commands;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>CommandEncryptionPassphraseProvider</summary>
    public class CommandEncryptionPassphraseProvider : IEncryptionPassphraseProvider
    {
        /// <summary>Gets the passphrase.</summary>
        /// <value>The passphrase.</value>
        public string Passphrase
        {
            get
            {
                // Each read executes a fresh command with no caching, then casts the result back
                // to the command type to read its passphrase.
                var command = (GetEncryptionPassphraseCommand)Bacchus.Core.Components.Session.Instance().ExecuteCommand(new GetEncryptionPassphraseCommand());
                return command.Phassphrase;
            }
        }
    }
}
