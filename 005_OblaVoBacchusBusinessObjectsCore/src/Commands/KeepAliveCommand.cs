/*
 * Calls KeepAliveObject.DoKeepAlive when run through the data portal, and Success holds its
 * result, which is false until then.
 */
using System;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Core.Commands
{
    [Serializable]
    public sealed class KeepAliveCommand : CommandBase
    {
        private bool mSuccess;

        protected override void DataPortal_Execute()
        {
            mSuccess = KeepAliveObject.DoKeepAlive();
        }

        public bool Success
        {
            get { return mSuccess; }
        }
    }
}
