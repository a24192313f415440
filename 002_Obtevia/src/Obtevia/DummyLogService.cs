/*
 * Counts log messages instead of outputting them. Each message that reaches LogImpl increments the
 * public ProcessedMessages field, the base gets null for supported message types, and disposal
 * releases nothing.
 */
using System;

namespace Obtevia {
    public class DummyLogService : QLogService {
        public int ProcessedMessages;
        
        public DummyLogService(QLogLevel logLevel, QLogArea logArea) : base(logLevel, logArea, null) {
        }
        
        protected override void LogImpl(LogMessage msg) {
            ++ProcessedMessages;
        }

        public override void Dispose(bool disposing) {
            
        }

        public override void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
