/*
 * Converts between the text tokens of an IFC file in STEP form and Entry values for a run of
 * Ifc4x3Add2 enumeration types, with one TryFromIfcString and one ToIfcString extension method per
 * type. Parsing trims the text, maps "$" and "INLINE(-1)" to a null entry and "*" to an inherited
 * entry, and for most types maps ".." to NOTDEFINED. Any other token has its surrounding dots
 * stripped and goes to Enum.TryParse. Writing reverses this by wrapping the member name in dots.
 * The methods share no state, so each call stands alone, and a token such as ".NOTDEFINED." read
 * by a parser comes out of the matching writer as the same text.
 */
using System;

namespace NotIfc
{
    /// <summary>
    /// A static class for standardizing strings for import
    /// </summary>
    public static partial class ImportIO
    {
        /// <summary>
        /// Writes an IfcSystemFurnitureElementTypeEnum entry as its file token, using the same
        /// mapping as every other ToIfcString overload in this class.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum> data)
        {
            // The DataEntry flag decides the token before Value is looked at. Null gives "$" and
            // Inheritance gives "*" whatever Value holds. Any other flag, such as Invalid from a
            // failed parse, yields the literal text "ERROR" rather than throwing. A Value entry
            // holding the NULL member is also written as "$", so Value/NULL and Null/NULL produce
            // identical text.
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parses one attribute token into an IfcTankTypeEnum entry. It returns true for the null,
        /// inherited, ".." and successfully parsed cases, and false only when Enum.TryParse rejects
        /// the text. Even then result is assigned, with the Invalid flag, so callers can inspect
        /// it.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTankTypeEnum> result)
        {
            // The parameter is trimmed and reassigned first so that the exact comparisons below
            // still match padded tokens such as " $ ". A null string throws here, because Trim is
            // called on it.
            data = data.Trim();
            // Both "$" and "INLINE(-1)" count as an unset attribute. The entry carries the NULL
            // member, so ToIfcString writes either one back as "$", and "INLINE(-1)" does not
            // survive a round trip.
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTankTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTankTypeEnum.NULL); return true; }
            // An inherited attribute also stores NULL as its value, so only the Data flag tells it
            // apart from an unset one.
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTankTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTankTypeEnum.NULL); return true; }
            // ".." must be caught before the dot-stripping below, because Trim('.') would reduce
            // it to an empty string that Enum.TryParse rejects. Here it becomes a Value entry
            // holding NOTDEFINED, which ToIfcString later writes as ".NOTDEFINED." rather than
            // "..".
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTankTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTankTypeEnum.NOTDEFINED); return true; }
            // Trim('.') removes every leading and trailing dot, so ".NOTDEFINED.", "NOTDEFINED"
            // and "..NOTDEFINED.." all parse alike. This TryParse overload matches member names
            // case-sensitively. It also accepts a numeric string: ".3." yields the underlying
            // value 3.
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTankTypeEnum>(data.Trim('.'), out var val);
            // On failure TryParse leaves val at the enum's zero value, so an Invalid entry carries
            // that value rather than NULL. Input "." or "..." trims to an empty string, fails, and
            // lands here as Invalid.
            result = new Entry<Ifc4x3Add2.IfcTankTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            // The return value always matches the flag set on the line above: true exactly when
            // the entry is Value.
            return worked;
        }

        /// <summary>
        /// Inverse of the parser above. A Value entry holding NOTDEFINED gives ".NOTDEFINED.",
        /// which that parser turns back into the same entry, while Null and Inheritance entries
        /// come out as "$" and "*".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTankTypeEnum> data)
        {
            // Value entries are written through the enum's ToString, which gives the member name
            // for a defined value and the bare number otherwise. So an entry parsed from ".3." is
            // written as ".3." again if 3 names no member.
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTankTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Same token rules as the IfcTankTypeEnum parser, applied to IfcTaskDurationEnum. The NULL
        /// and NOTDEFINED sentinels used here are this enum's own members.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTaskDurationEnum> result)
        {
            data = data.Trim();
            // Example: "  $ " trims to "$" and gives a Null entry and true, although no enum
            // member was read.
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTaskDurationEnum>(DataEntry.Null, Ifc4x3Add2.IfcTaskDurationEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTaskDurationEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTaskDurationEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTaskDurationEnum>(DataEntry.Value, Ifc4x3Add2.IfcTaskDurationEnum.NOTDEFINED); return true; }
            // A misspelt or wrongly cased name between the dots fails here and returns false,
            // unless the enum has a member spelt exactly that way.
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTaskDurationEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTaskDurationEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writes an IfcTaskDurationEnum entry. Because the parser strips the dots this method
        /// adds, its output parses back to the same Value entry.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTaskDurationEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTaskDurationEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTaskTypeEnum tokens, with the same order of checks: trim, then null
        /// markers, then inheritance, then "..", then the name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTaskTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTaskTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTaskTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTaskTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTaskTypeEnum.NULL); return true; }
            // As with the other enumeration types, ".." maps to NOTDEFINED here and not to NULL,
            // so the entry counts as a real value.
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTaskTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTaskTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTaskTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTaskTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTaskTypeEnum entries. An Invalid entry produces "ERROR", which no parser
        /// here accepts as a value.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTaskTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTaskTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTendonAnchorTypeEnum. Its handling of empty, null and inherited tokens
        /// matches the IfcTankTypeEnum parser above.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTendonAnchorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTendonAnchorTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTendonAnchorTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTendonAnchorTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTendonAnchorTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTendonAnchorTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTendonAnchorTypeEnum.NOTDEFINED); return true; }
            // Example: ".NOTDEFINED." trims to "NOTDEFINED", parses, and the method returns true
            // with a Value entry.
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTendonAnchorTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTendonAnchorTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTendonAnchorTypeEnum. It gives "$" for both a Null entry and a Value entry
        /// holding NULL.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTendonAnchorTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTendonAnchorTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTendonConduitTypeEnum tokens. The result is always assigned, even on the
        /// false path.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTendonConduitTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTendonConduitTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTendonConduitTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTendonConduitTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTendonConduitTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTendonConduitTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTendonConduitTypeEnum.NOTDEFINED); return true; }
            // Only dots are stripped here. Inner whitespace, such as ". NOTDEFINED .", stays in
            // the text passed to TryParse.
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTendonConduitTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTendonConduitTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTendonConduitTypeEnum entries, using the same flag-first switch as the
        /// other writers.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTendonConduitTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTendonConduitTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTendonTypeEnum tokens, with the usual special cases for "$", "INLINE(-1)",
        /// "*" and "..".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTendonTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTendonTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTendonTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTendonTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTendonTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTendonTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTendonTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTendonTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTendonTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTendonTypeEnum entries. Inheritance wins over whatever Value holds, so the
        /// output is "*" even if Value is a named member.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTendonTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTendonTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Unlike most parsers here, this one has no ".." case, so ".." trims to an empty string,
        /// TryParse fails, and the method returns false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTextPath> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTextPath>(DataEntry.Null, Ifc4x3Add2.IfcTextPath.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTextPath>(DataEntry.Inheritance, Ifc4x3Add2.IfcTextPath.NULL); return true; }
            // Only "$", "INLINE(-1)" and "*" get special handling here. Every other token, with or
            // without dots, goes straight to Enum.TryParse.
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTextPath>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTextPath>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTextPath entries. A written ".NAME." token parses back through the
        /// overload above, because the dots are trimmed before TryParse.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTextPath> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTextPath.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTimeSeriesDataTypeEnum, which again has the ".." shortcut to NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTimeSeriesDataTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTimeSeriesDataTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTimeSeriesDataTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTimeSeriesDataTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTimeSeriesDataTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTimeSeriesDataTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTimeSeriesDataTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTimeSeriesDataTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTimeSeriesDataTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTimeSeriesDataTypeEnum entries, producing "$", "*", a dotted name, or
        /// "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTimeSeriesDataTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTimeSeriesDataTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTrackElementTypeEnum tokens. Trimming happens once, so the comparisons and
        /// the dot-stripping all see the same text.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTrackElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTrackElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTrackElementTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTrackElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTrackElementTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTrackElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTrackElementTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTrackElementTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTrackElementTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTrackElementTypeEnum entries, with the NULL member written as "$" even
        /// under the Value flag.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTrackElementTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTrackElementTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTransformerTypeEnum tokens, following the same check order as the others.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTransformerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTransformerTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTransformerTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTransformerTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTransformerTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTransformerTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTransformerTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTransformerTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTransformerTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTransformerTypeEnum entries. ".NOTDEFINED." is what an entry parsed from
        /// ".." turns into.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTransformerTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTransformerTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Like the IfcTextPath parser, this has no ".." case: ".." ends as an Invalid entry with
        /// false rather than a NOTDEFINED value.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTransitionCode> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTransitionCode>(DataEntry.Null, Ifc4x3Add2.IfcTransitionCode.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTransitionCode>(DataEntry.Inheritance, Ifc4x3Add2.IfcTransitionCode.NULL); return true; }
            // The dot-stripping still lets a bare name without dots parse successfully.
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTransitionCode>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTransitionCode>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTransitionCode entries, with the same flag-first mapping as the others.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTransitionCode> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTransitionCode.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTransportElementTypeEnum. The ".." shortcut is present here, unlike in the
        /// IfcTransitionCode and IfcTrimmingPreference parsers.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTransportElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTransportElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTransportElementTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTransportElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTransportElementTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTransportElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTransportElementTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTransportElementTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTransportElementTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTransportElementTypeEnum entries.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTransportElementTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTransportElementTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Another parser without the ".." case. An empty-dots token fails here, whereas the
        /// enumeration types around it would map it to NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTrimmingPreference> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTrimmingPreference>(DataEntry.Null, Ifc4x3Add2.IfcTrimmingPreference.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTrimmingPreference>(DataEntry.Inheritance, Ifc4x3Add2.IfcTrimmingPreference.NULL); return true; }
            // The dotted token ".X." and the plain "X" are treated the same, because Trim('.')
            // runs before TryParse.
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTrimmingPreference>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTrimmingPreference>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTrimmingPreference entries. A Value entry holding NULL becomes "$", not
        /// ".NULL.".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTrimmingPreference> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTrimmingPreference.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcTubeBundleTypeEnum tokens, using the standard null, inherit, ".." and name
        /// sequence.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcTubeBundleTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcTubeBundleTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcTubeBundleTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcTubeBundleTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcTubeBundleTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcTubeBundleTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcTubeBundleTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcTubeBundleTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcTubeBundleTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcTubeBundleTypeEnum entries.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcTubeBundleTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcTubeBundleTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcUnitaryControlElementTypeEnum. A null input string throws at the Trim call
        /// rather than returning false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcUnitaryControlElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcUnitaryControlElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcUnitaryControlElementTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcUnitaryControlElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcUnitaryControlElementTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcUnitaryControlElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcUnitaryControlElementTypeEnum.NOTDEFINED); return true; }
            var worked = Enum.TryParse<Ifc4x3Add2.IfcUnitaryControlElementTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcUnitaryControlElementTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcUnitaryControlElementTypeEnum entries. Invalid entries become the text
        /// "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcUnitaryControlElementTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcUnitaryControlElementTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }

        /// <summary>
        /// Parser for IfcUnitaryEquipmentTypeEnum tokens, with the same rules as the
        /// IfcTankTypeEnum parser.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum.NOTDEFINED); return true; }
            // Example: "..NOTDEFINED.." becomes "NOTDEFINED" after dot-trimming and parses, just
            // like ".NOTDEFINED.".
            var worked = Enum.TryParse<Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum>(data.Trim('.'), out var val);
            result = new Entry<Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum>(worked ? DataEntry.Value : DataEntry.Invalid, val);
            return worked;
        }

        /// <summary>
        /// Writer for IfcUnitaryEquipmentTypeEnum. Like the others, it emits the member name
        /// between single dots, so every token it writes for a named value parses back to that
        /// value.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == null || data.Value == Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum.NULL ? "$" : "." + data.Value + ".",
                _ => "ERROR",
            };
        }
    }
}
