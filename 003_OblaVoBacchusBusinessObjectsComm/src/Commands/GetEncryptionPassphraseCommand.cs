/*
 * Asks the default application server proxy for the encryption passphrase when the data portal
 * executes the command; the result is then available in Phassphrase.
 */
using System;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common.Commands
{
    [Serializable]
    public sealed class GetEncryptionPassphraseCommand : Csla.CommandBase
    {
        protected override void DataPortal_Execute()
        {
            var appServer = ApplicationServerClientProxy.DefaultInstance();
            Phassphrase = appServer.GetEncryptionPassphrase();
        }

        public string Phassphrase { get; private set; }
    }
}
