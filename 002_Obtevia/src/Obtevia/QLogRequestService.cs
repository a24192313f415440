/*
 * Forwards log messages to a LogMessageWebRequestClient. The client is registered with the
 * RequestManager instance on construction, each message goes to its SendRequest, and Dispose(true)
 * drops the reference so later messages are skipped.
 */
using System;
using System.Collections.Generic;

namespace Obtevia {
    public class QLogRequestService : QLogService {
        private LogMessageWebRequestClient _client;
        
        public QLogRequestService(QLogLevel logLevel, QLogArea logArea, List<Type> supportedMessageTypes, 
            LogMessageWebRequestClient client) : base(logLevel, logArea, supportedMessageTypes) {
            _client = client;
            
            // When GetInstance returns null, registration is skipped but the client is still kept
            // for sending.
            RequestManager.GetInstance()?.AddClient(_client);
        }

        protected override void LogImpl(LogMessage msg) {
            _client?.SendRequest(msg);
        }
        
        public override void Dispose(bool disposing) {
            if(disposing)
                _client = null;
        }
        public override void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
