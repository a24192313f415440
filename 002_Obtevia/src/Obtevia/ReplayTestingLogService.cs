/*
 * Keeps each message that reaches LogImpl as a JSON string in the public Replays list, in arrival
 * order, instead of writing it anywhere else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.Utils;

namespace Obtevia;

public class ReplayTestingLogService : QLogService
{
	public List<string> Replays = new();

	public ReplayTestingLogService(QLogLevel logLevel, QLogArea logArea)
		: base(logLevel, logArea, Std.Enumerate(new Type[] { typeof(ReplayLogMessage) }).ToList()) { }

	protected override void LogImpl(LogMessage msg)
	{
		var jsonString = msg.ToJsonString();
		Replays.Add(jsonString);
	}

	/// <summary>
	/// Nothing is released here, since the messages live only in the managed Replays list.
	/// </summary>
	public override void Dispose(bool disposing) { }

	public override void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
