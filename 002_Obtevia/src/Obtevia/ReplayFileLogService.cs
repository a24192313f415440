/*
 * Saves each ReplayLogMessage as its own JSON file under LogPath. ReplayLogMessage is the only
 * type given to the base, and LogImpl also returns early for any other message. File names combine
 * the replay name with a per-name number kept in _counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.Utils;

namespace Obtevia {
    public class ReplayFileLogService : QLogService {
        /// <summary>
        /// Per-instance count of files written for each replay name; it starts empty, so numbering
        /// restarts with each new service.
        /// </summary>
        private Dictionary<string, int> _counter = new Dictionary<string, int>();

        public string LogPath { get; set; }

        public ReplayFileLogService(QLogLevel logLevel, QLogArea logArea, string logPath) : base(logLevel, logArea, Std.Enumerate(typeof(ReplayLogMessage)).ToList()) {
            LogPath = logPath;
        }

        protected override void LogImpl(LogMessage msg) {
            var replayMsg = msg as ReplayLogMessage;
            if (replayMsg == null) return;

            var json = msg.ToJsonString();
            // WriteAllText replaces any file already at that path.
            File.WriteAllText(GetReplayPath(replayMsg), json);
        }
        
        
        public override void Dispose(bool disposing) {
        }
        public override void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private string GetReplayPath(ReplayLogMessage replayMsg) {
            string replayName = replayMsg.Replay.ReplayName;
            int counter = _counter.Increment(replayName) - 1;
            replayName = $"Replay_{replayName}_{counter}";
            // For name "Match", counter 0 and extension ".json", this gives
            // LogPath/Replay_Match_0.json; the extension is appended after Combine.
            return Path.Combine(LogPath, replayName) + replayMsg.Replay.ReplayExtension;
        }
    }
}
