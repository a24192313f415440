/*
 * Writes each log line to standard output: PrintImpl receives the text from its TextLogService
 * base and prints it as one line, and disposal has nothing to release.
 */
using System;
using System.Collections.Generic;

namespace Obtevia {
    public class ConsoleLogService : TextLogService {
        public ConsoleLogService(QLogLevel logLevel, QLogArea logArea, List<Type> supportedMessageTypes) : base(logLevel, logArea, supportedMessageTypes) {
        }

        protected override void PrintImpl(LogMessage msg, string str) {
            Console.WriteLine(str);
        }
        
        public override void Dispose(bool disposing) {
        }
        public override void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
