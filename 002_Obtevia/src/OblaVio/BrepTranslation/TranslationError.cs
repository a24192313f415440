/*
 * Records a translation problem as one severity with one or more messages. Merge combines two
 * optional errors into one.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace OblaVio.BrepTranslation
{
	public struct TranslationError
	{
		public QLogLevel Severity;
		public List<string> Messages;

		public TranslationError(QLogLevel severity, string message)
		{
			Severity = severity;
			Messages = new List<string>() { message };
		}

		public TranslationError(QLogLevel severity, List<string> messages)
		{
			Severity = severity;
			Messages = messages;
		}

		/// <summary>
		/// Returns null only when both errors are absent, and returns either one unchanged when it
		/// is the only one present. With both present, the result lists the first error's messages,
		/// then the second's, and takes the higher severity by enum order.
		/// </summary>
		public static TranslationError? Merge(TranslationError? first, TranslationError? second)
		{
			if(!first.HasValue && !second.HasValue) { return null; }
			if(first.HasValue && !second.HasValue) { return first; }
			if(!first.HasValue && second.HasValue) { return second; }

			// ToList copies the list, so the first error's messages are not extended by AddRange.
			var messages = first.Value.Messages.ToList();
			messages.AddRange(second.Value.Messages);
			return new(first.Value.Severity < second.Value.Severity ? second.Value.Severity : first.Value.Severity, messages);
		}
	}
}
