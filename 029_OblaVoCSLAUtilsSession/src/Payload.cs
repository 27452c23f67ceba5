/*
 * Serializable message describing one method call: the method name, target agent id, callback
 * target name and request data, plus the results or failure recorded after execution. Each
 * instance gets a fresh PayloadGuid when it is created, so the id differs per payload and is kept
 * across serialization. RecordFailure and ClearResults change the failure flag and the failure
 * reason together.
 */
using System;

namespace OblaVo.CSLAUtils.Session {
    [Serializable]
    public class Payload {
        private string methodToExecute;
        private Guid agentGuid = Guid.Empty;
        private Guid payloadGuid = Guid.NewGuid();
        private string resultCallbackTarget;
        private Exception failureReason;
        private bool commandFailed;
        private Object requestData;
        private Object results;

        public string MethodToExecute {
            get { return this.methodToExecute; }
        }

        public string ResultCallbackTarget {
            get { return this.resultCallbackTarget; }
        }

        public Guid PayloadGuid {
            get { return this.payloadGuid; }
        }

        public Guid ServiceAgentGuid {
            get { return this.agentGuid; }
        }

        public Object RequestData {
            get { return this.requestData; }
        }

        public Object Results {
            get {
                return this.results;
            }
            set {
                this.results = value;
            }
        }

        public Exception FailureReason {
            get { return this.failureReason; }
            set { this.failureReason = value; }
        }

        /// <summary>
        /// Derived only from commandFailed, which only RecordFailure sets, so assigning
        /// FailureReason directly leaves Success true.
        /// </summary>
        public bool Success {
            get {
                return !this.commandFailed;
            }
        }

        public Payload(
            string methodToExecute,
            Guid serviceAgentGuid,
            string resultCallbackTarget,
            Object dataToSend
            ) {
            this.methodToExecute = methodToExecute;
            this.resultCallbackTarget = resultCallbackTarget;
            // No arguments are checked; null method names, targets or data are stored as given.
            this.requestData = dataToSend;
            this.agentGuid = serviceAgentGuid;
        }

        /// <summary>
        /// Records an exception that occurred while executing
        /// this payload.
        /// </summary>
        /// <param name="e"></param>
        public void RecordFailure(Exception e) {
            commandFailed = true;
            failureReason = e;
        }

        /// <summary>
        /// Clears the failure results.
        /// </summary>
        public void ClearResults() {
            // Afterwards Success is true and both Results and FailureReason are null.
            this.failureReason = null;
            this.commandFailed = false;
            this.results = null;
        }

    }
}
