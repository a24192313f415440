/*
 * Writes each log line to a file through a StreamWriter over a FileStream, both opened in the
 * constructor and owned until Dispose(true) closes them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Obtevia {
    public class FileLogService : TextLogService {
        private FileStream _fs;
        private StreamWriter _sr;
        
        public FileLogService(QLogLevel logLevel, QLogArea logArea, List<Type> supportedMessageTypes, string logPath) : base(logLevel, logArea, supportedMessageTypes) {
            // FileMode.Create truncates any existing file at logPath, so each instance starts a
            // fresh log; FileShare.ReadWrite lets other readers open the file meanwhile.
            _fs = new FileStream(logPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            _sr = new StreamWriter(_fs);
        }

        protected override void PrintImpl(LogMessage msg, string str) {
            _sr.WriteLine(str);
            // Flushing after each line puts it in the file at once instead of waiting for the
            // writer's buffer to fill.
            _sr.Flush();
        }

        public override void Dispose(bool disposing) {
            if (disposing) {
                // The writer is disposed before the stream so its buffered text reaches the stream
                // before that closes.
                _sr.Dispose();
                _fs.Dispose();
            }
        }
        public override void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
