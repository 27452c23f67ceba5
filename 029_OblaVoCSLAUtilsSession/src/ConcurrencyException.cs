/*
 * Exception that carries a server-side copy of a business object, exposed as ServerState, along
 * with the usual message and inner exception. Custom serialization stores that copy under the key
 * "ServerState", so it survives serialization.
 */
using System;
using System.Runtime.Serialization;
using OblaVo.CSLAUtils.SessionExceptions;
using CSLA;

namespace OblaVo.CSLAUtils.Session {
    [Serializable]
    public class ConcurrencyException : BaseSessionException {
        private CSLA.BusinessBase mServerState;

        public ConcurrencyException(CSLA.BusinessBase serverState )
            : base() {
            this.mServerState = serverState;
        }

        public ConcurrencyException(string message , CSLA.BusinessBase serverState )
            : base( message )
        {
            this.mServerState = serverState;
        }

        public ConcurrencyException(string message, System.Exception innerException, CSLA.BusinessBase serverState )
            : base( message, innerException )
        {
            this.mServerState = serverState;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
        protected ConcurrencyException(SerializationInfo info, StreamingContext context)
            : base( info, context )
        {
            // The key read here must match the one written in GetObjectData, because GetValue
            // throws when the key is absent.
            this.mServerState = ((CSLA.BusinessBase)info.GetValue("ServerState", typeof(CSLA.BusinessBase)));
        }

        public CSLA.BusinessBase ServerState {
            get { return this.mServerState; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData( info, context );

            // Runs after the base has written the standard exception fields, so ServerState is
            // stored with them. The stored object must itself be serializable.
            info.AddValue("ServerState", this.mServerState);
        }
    }
}
