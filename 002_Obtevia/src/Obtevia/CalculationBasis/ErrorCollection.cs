using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Obtevia.CalculationBasis
{
    public struct CalculationError
    {
        public readonly QLogLevel Severity;

        public readonly string TechnicalMessage;

        public readonly string? OptUserMessage;

        public readonly List<QGuid> LinkedProducts; // associated products

        public CalculationError(QLogLevel severity, string technicalMessage, string? optUserMessage = null, QGuid productGuid = default)
        {
            Severity = severity;
            TechnicalMessage = technicalMessage;
            OptUserMessage = optUserMessage;
            // The single-guid constructor stores the guid even when it is invalid; RelatedTo still
            // never matches it.
            LinkedProducts = [productGuid];
        }

        public CalculationError(QLogLevel severity, string technicalMessage, string? optUserMessage, IEnumerable<QGuid> relatedGuids)
        {
            Severity = severity;
            TechnicalMessage = technicalMessage;
            OptUserMessage = optUserMessage;
            LinkedProducts = relatedGuids.ToList();
        }

        public CalculationError(QLogLevel severity, string technicalMessage) : this(severity, technicalMessage, null)
        {
        }

        public CalculationError(QLogLevel severity, string technicalMessage, string? optUserMessage)
        {
            Severity = severity;
            TechnicalMessage = technicalMessage;
            OptUserMessage = optUserMessage;
            LinkedProducts = [];
        }

        /// <summary>
        /// Wraps this error in an outer context by creating a new CalculationError that prefixes
        /// the context message to the existing technical message while preserving user message
        /// and linked products. The severity is set to the given level.
        /// </summary>
        /// <param name="newSeverity">The new severity level</param>
        /// <param name="contextMessage">The context message to prepend to the technical message</param>
        /// <param name="optNewUserMessage">Optional new user message (null or empty keeps original)</param>
        /// <returns>A new CalculationError with updated context and preserved data</returns>
        public CalculationError WrapInContext(QLogLevel newSeverity, string contextMessage, string? optNewUserMessage = null)
        {
            var newTechnicalMessage = string.IsNullOrEmpty(contextMessage)
                ? TechnicalMessage
                : $"{contextMessage}: {TechnicalMessage}";
            var newUserMessage = string.IsNullOrEmpty(optNewUserMessage) ? OptUserMessage : optNewUserMessage;

            return new CalculationError(
                newSeverity,
                newTechnicalMessage,
                newUserMessage,
                LinkedProducts
            );
        }

        public static CalculationError? Merge(CalculationError? first, CalculationError? second)
        {
            if (first == null && second == null)
                return null;
            // A single present side is returned unchanged, keeping its own LinkedProducts list
            // rather than a copy.
            if (first != null && second == null)
                return first;
            if (first == null)
                return second;

            // Both texts are joined without a separator, for example "A failed" and "B failed"
            // give "A failedB failed"; callers that want spacing must put it in the messages.
            string technicalMessage = first.Value.TechnicalMessage + second.Value.TechnicalMessage;
            string? optUserMessage = null;
            if (!string.IsNullOrEmpty(first.Value.OptUserMessage))
            {
                optUserMessage = string.IsNullOrEmpty(second.Value.OptUserMessage)
                    ? first.Value.OptUserMessage
                    : first.Value.OptUserMessage + second.Value.OptUserMessage;
            }
            else if (!string.IsNullOrEmpty(second.Value.OptUserMessage))
            {
                optUserMessage = second.Value.OptUserMessage;
            }

            // Duplicates are kept: a product linked by both errors appears twice in the merged
            // list.
            var mergedProducts = first.Value.LinkedProducts.Concat(second.Value.LinkedProducts).ToList();
            
            return new CalculationError(
                first.Value.Severity >= second.Value.Severity ? first.Value.Severity : second.Value.Severity, 
                technicalMessage, 
                optUserMessage,
                mergedProducts);
        }

        /// <summary>
        /// Returns true if this error is related to the specified Guid;
        /// that is, if the guid is a linked product.
        /// </summary>
        public bool RelatedTo(QGuid guid)
        {
            // An invalid guid is never related to anything, even if an invalid guid was stored as
            // a linked product.
            if (!guid.IsValid)
                return false;
            return LinkedProducts.Contains(guid);
        }

        public void WriteToLog()
        {
            var e = QLog.LogMessage(Severity);
            // A null entry means this severity is not being logged, so nothing is written.
            if (e == null)
                return;
            e.Value.Message(ToString());
        }

        public override string ToString()
        {
            if (LinkedProducts.Count == 0)
                return TechnicalMessage;

            var sb = new StringBuilder();
            sb.Append(TechnicalMessage);
            sb.Append(" (");
            for (int i = 0; i < LinkedProducts.Count; i++)
            {
                sb.Append(LinkedProducts[i].ToString());
                // Guids are listed comma-separated after the message, for example "Msg (g1, g2)";
                // with no products only the message is returned.
                sb.Append(i == LinkedProducts.Count - 1 ? ")" : ", ");
            }

            return sb.ToString();
        }

        #region Binary Serialization
        /// <summary>
        /// Serializes the error to binary format.
        /// </summary>
        public void SerializeBinary(BinaryWriter writer)
        {
            // The field order here (severity, technical text, user text, product count, guids)
            // must match the current-version branch of ReadBinary exactly; no per-product flag is
            // written, so streams from this writer must be read with version 2 or later.
            writer.Write((int)Severity);
            writer.Write(TechnicalMessage);
            writer.Write(OptUserMessage ?? "");
            
            // Serialize associated products
            writer.Write(LinkedProducts.Count);
            foreach (var guid in LinkedProducts)
            {
                QGuidSerializationExtensions.Write(writer, guid);
            }
        }

        /// <summary>
        /// Deserializes a CalculationError from binary format.
        /// </summary>
        public static CalculationError ReadBinary(BinaryReader reader, int version)
        {
            var severity = (QLogLevel)reader.ReadInt32();

            // Versions below 1 store a list of messages, each followed by its own guid strings;
            // they become one error with each message on its own line, no user message, and only
            // guids that parse as valid.
            if (version < 1)
            {
                // Legacy format: a list of messages, each with its related guid strings
                int messageCount = reader.ReadInt32();
                var sb = new StringBuilder();
                // A set, so a guid string repeated under several messages yields a single linked
                // product; the order of the resulting products follows the set, not the stream.
                using (ObjectPool.CheckoutHashSet<string>(2, out var guidStrings, null))
                {
                    for (int i = 0; i < messageCount; i++)
                    {
                        sb.AppendLine(reader.ReadString());
                        int guidCount = reader.ReadInt32();
                        for (int k = 0; k < guidCount; k++)
                            guidStrings.Add(reader.ReadString());
                    }

                    var legacyList = new List<QGuid>();
                    foreach (var guidString in guidStrings)
                    {
                        var guid = new QGuid(in guidString);
                        if (guid.IsValid)
                            legacyList.Add(guid);
                    }
                    return new CalculationError(severity, sb.ToString(), null, legacyList);
                }
            }

            {
                // Current version
                var technicalMessage = reader.ReadString();
                // An empty user message on disk is read back as null, since SerializeBinary writes
                // null as "", so a null message survives a round trip; a user message that was ""
                // comes back as null.
                var optUserMessage = reader.ReadString();
                if (string.IsNullOrEmpty(optUserMessage))
                    optUserMessage = null;

                int productCount = reader.ReadInt32();
                List<QGuid> list = new List<QGuid>(productCount);
                for (int j = 0; j < productCount; j++)
                {
                    // From version 2 on every product entry is a bare guid; version 1 writes a
                    // flag before each entry, and entries flagged false are skipped, so the list
                    // can end up shorter than productCount.
                    bool hasAssociatedProduct = true;
                    if (version < 2)
                        hasAssociatedProduct = reader.ReadBoolean();

                    if (hasAssociatedProduct)
                    {
                        var guid = QGuidSerializationExtensions.ReadQGuid(reader);
                        list.Add(guid);
                    }
                }
                return new CalculationError(severity, technicalMessage, optUserMessage, list);
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of errors that occurred during a calculation, providing a way to track and manage multiple
    /// errors as part of the calculation process.
    /// </summary>
    /// <remarks>Use <see cref="ErrorCollection"/> to store and retrieve errors encountered during
    /// calculations. This class manages a list of <see cref="CalculationError"/> instances, allowing you to add errors,
    /// clear the collection, and retrieve unified error messages. The calculation name is used when generating error
    /// messages.</remarks>
    public class ErrorCollection
    {
        private List<CalculationError> _errors;
        private string _calculationName;

        public ErrorCollection(string calculationName)
        {
            _calculationName = calculationName;
            _errors = [];
        }

        public IReadOnlyList<CalculationError> Errors {  get { return _errors; } }
        public string CalculationName { get { return _calculationName; } } 
        public int Count {  get { return Errors.Count; } }

        public bool IsEmpty() { return !_errors.Any(); }

        public bool Any(QLogLevel minLevel) => Errors.Any(e => e.Severity >= minLevel);

        public void AddError(CalculationError? error)
        {
            // A null error is ignored, which lets the result of Merge be passed in directly.
            if (error.HasValue)
                _errors.Add(error.Value);
        }

        public void AddErrors(IEnumerable<CalculationError> errors)
        {
            // No null check here: a null sequence makes AddRange throw.
            _errors.AddRange(errors);
        }

        public void ClearErrors()
        {
            _errors.Clear();
        }

        /// <summary>
        /// Gets a unified error message for the given product Guid and message type.
        /// This retrieves all errors related to the specified Guid and creates a
        /// combined message from all compatible errors, using the specified
        /// technical or user-facing message type.
        /// </summary>
        public string GetUnifiedErrorMessage(QGuid guid, MessageType type)
        {
            // For an invalid guid this always yields an empty list and therefore an empty string.
            var relevantErrors = Errors.Where(e => e.RelatedTo(guid)).ToList();
            return GetUnifiedErrorMessage(relevantErrors, type);
        }

        /// <summary>
        /// Gets a unified error message for the entire error collection
        /// using the specified report type.
        /// </summary>
        public string GetUnifiedErrorMessage(MessageType type)
        {
            return GetUnifiedErrorMessage(_errors, type);            
        }

        private string GetUnifiedErrorMessage(IList<CalculationError> errors, MessageType type)
        {
            // No errors give an empty string, not a "no issues" text.
            if (errors.Count == 0)
                return "";

            var sb = new StringBuilder();

            if (type == MessageType.Technical)
            {
                foreach (var item in errors)
                    sb.AppendLine(item.ToString());
            }
            else // user message
            {
                // Any error at Unreliable or above marks the whole calculation as failed in the
                // user text; below that the result is still reported as usable.
                if (errors.Any(e => e.Severity >= QLogLevel.Unreliable))
                {
                    sb.Append("\"" + _calculationName + "\" " + Localization.Failed);
                }
                else
                {
                    // still have a valid result
                    sb.Append("\"" + _calculationName + "\" " + Localization.HadMinorIssues);
                }

                // then list all user messages included
                bool hasColon = false;
                foreach (var item in errors)
                {
                    if (!string.IsNullOrEmpty(item.OptUserMessage))
                    {
                        // The colon is only added once a user message actually exists, so with no
                        // user messages the text is just the name and its status, without a
                        // trailing newline.
                        if (!hasColon)
                        {
                            sb.AppendLine(":");
                            hasColon = true;
                        }
                        sb.AppendLine(item.OptUserMessage);
                    }
                }
            }

            return sb.ToString();
        }

        public void WriteToLog()
        {
            var e = QLog.LogTrace();
            // The trace entry only controls the header lines; the individual errors are logged at
            // their own severity even when trace logging is off.
            if (IsEmpty())
            {                
                if (e == null)
                    return;
                e.Value.Message("No errors encountered for " + _calculationName + ".");
                return;
            }
                
            if (e != null)
                e.Value.Message("Errors encountered for " + _calculationName + ".");

            // Errors are written grouped by severity, most severe first; errors whose severity is
            // not one of these three levels are never logged here.
            foreach (var error in Errors.Where(e => e.Severity == QLogLevel.Critical).ToList())
                error.WriteToLog();
            foreach (var error in Errors.Where(e => e.Severity == QLogLevel.Unreliable).ToList())
                error.WriteToLog();
            foreach (var error in Errors.Where(e => e.Severity == QLogLevel.Warning).ToList())
                error.WriteToLog();
        }

        /// <summary>
        /// Returns true if there are errors related to the specified Guid.
        /// </summary>
        public bool HasErrorsFor(QGuid guid)
        {
            return _errors.Any(e => e.RelatedTo(guid));
        }

        #region Binary Serialization

        /// <summary>
        /// Serializes the ErrorCollection to binary format.
        /// </summary>
        public void SerializeBinary(BinaryWriter writer)
        {
            writer.Write(_calculationName);
            writer.Write(_errors.Count);
            foreach (var error in _errors)
            {
                error.SerializeBinary(writer);
            }
        }

        /// <summary>
        /// Deserializes an ErrorCollection from binary format.
        /// </summary>
        public static ErrorCollection ReadBinary(BinaryReader reader, int version)
        {
                var calculationName = reader.ReadString();
                var errorCollection = new ErrorCollection(calculationName);
                
                int errorCount = reader.ReadInt32();

                for (int i = 0; i < errorCount; i++)
                {
                    // Every error uses the same version as the collection, so one stream never
                    // mixes formats.
                    var e = CalculationError.ReadBinary(reader, version);
                    errorCollection.AddError(e);
                }
                
                return errorCollection;
        }

        #endregion
    }
}
