/*
 * Converts each of fifteen enumeration types between a token string and an Entry that pairs a
 * DataEntry state with an enum value. Each type has two matching overloads: TryFromIfcString reads
 * a token and ToIfcString writes one back. The reader checks fixed tokens in order: "$" or
 * "INLINE(-1)" become Null, "*" becomes Inheritance, and ".." becomes a Value holding NOTDEFINED.
 * Anything else has its outer dots removed and is parsed as a member name. The writer only looks
 * at the state, except for Value, whose zero-valued members come out as "$" rather than a dotted
 * name.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Returns true for the three fixed tokens and for any name Enum.TryParse accepts.
        /// Otherwise it returns false and sets result to Invalid. The language requires result to
        /// be set on every path, so the caller always gets an Entry, even on failure.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum> result)
        {
            // Only outer whitespace is removed, so " * " matches the Inheritance token. Because
            // data is the extension receiver, a null string throws here before any check runs.
            data = data.Trim();
            // Both spellings give the same Null entry, carrying the NULL member as a placeholder
            // value. The comparisons use ordinal, case-sensitive equality, so "inline(-1)" misses
            // this branch and later fails to parse.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCableSegmentTypeEnum.NULL);
                return true;
            }
            // Inheritance also stores NULL, and ToIfcString ignores the value for this state
            // anyway.
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCableSegmentTypeEnum.NULL);
                return true;
            }
            // This check must come before the dot trimming below. Trim('.') would turn ".." into
            // an empty string, which Enum.TryParse rejects. Exactly two dots count here; "..."
            // skips this branch and is trimmed to empty, so it ends up Invalid.
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCableSegmentTypeEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') removes every leading and trailing dot, so ".NOTDEFINED." and
            // "..NOTDEFINED" both reduce to "NOTDEFINED". The generic overload without ignoreCase
            // matches names case-sensitively, so ".notdefined." fails.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcCableSegmentTypeEnum>(data.Trim('.'), out var parsedValue);
            // On failure Enum.TryParse leaves parsedValue at default, the zero-valued member, and
            // that value is stored next to Invalid.
            result = new Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Chooses the output from the Data state first and only reads Value for the Value state.
        /// Null and Inheritance write the same tokens the reader accepts.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCableSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // The literal 0 converts implicitly to any enum, so this compares the underlying
                // number. A Value entry whose member is zero-valued is written as "$", and reading
                // that back gives Null rather than Value. Other members are wrapped in dots using
                // the enum's ToString, for example NOTDEFINED becomes ".NOTDEFINED." unless it is
                // zero-valued.
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                // Invalid entries, and any other DataEntry state, land here. So a failed parse
                // written back produces "ERROR" rather than the original text.
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Follows the same token order as the cable segment reader. A single "." is not a fixed
        /// token; it trims to an empty string and comes back Invalid with false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCaissonFoundationTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCaissonFoundationTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCaissonFoundationTypeEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts plain integers, so ".7." parses to an enum holding 7 and
            // returns true even when no member has that value.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcCaissonFoundationTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Null and Inheritance never reach the Value test, so the enum value they carry has no
        /// effect on the output.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // When an integer was parsed and no member matches it, ToString gives the digits.
                // An entry holding 7 is written as ".7.", which reads back as 7 again.
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Like the other readers, the only possible results are Null, Inheritance, Value or
        /// Invalid, and the return value is false only for Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcChangeActionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcChangeActionEnum>(DataEntry.Null, Ifc4x3Add2.IfcChangeActionEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcChangeActionEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcChangeActionEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcChangeActionEnum>(DataEntry.Value, Ifc4x3Add2.IfcChangeActionEnum.NOTDEFINED);
                return true;
            }
            // A token such as ".$." does not equal "$", so it reaches this line, trims to "$" and
            // fails to parse as a name, giving Invalid.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcChangeActionEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcChangeActionEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Writes "$", "*", a dotted name or "ERROR", depending only on data.Data and, for Value,
        /// on whether the value is zero.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcChangeActionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The order of checks matters only for "..", which has to be caught before the dot
        /// trimming. "$" and "*" contain no dots, so they would fail to parse either way.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcChillerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcChillerTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcChillerTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcChillerTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcChillerTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcChillerTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcChillerTypeEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts comma-separated names. A token such as ".A,B." therefore
            // parses when both names exist, and the result combines their underlying values.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcChillerTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcChillerTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// An entry holding a combined value is written with ToString, which may give a comma list
        /// or a number, each wrapped in dots.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcChillerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Trimming happens once, at the start. Whitespace between the dots and the name, as in ".
        /// NOTDEFINED .", is left for Enum.TryParse to deal with.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcChimneyTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcChimneyTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcChimneyTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcChimneyTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcChimneyTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcChimneyTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcChimneyTypeEnum.NOTDEFINED);
                return true;
            }
            // Whitespace around the token was already removed, so only dots are stripped here. The
            // result goes straight to Enum.TryParse.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcChimneyTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcChimneyTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// The "$" token is produced from two states: an explicit Null entry, and a Value entry
        /// whose member has underlying value zero.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcChimneyTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Every accepted fixed token returns true without consulting Enum.TryParse, so those
        /// tokens never depend on which members the enum declares.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCoilTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcCoilTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCoilTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcCoilTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCoilTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcCoilTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCoilTypeEnum.NOTDEFINED);
                return true;
            }
            // The ".." token never reaches here. All other dotted tokens, including a lone ".",
            // are parsed after their outer dots are removed.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcCoilTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcCoilTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Output tokens have no surrounding whitespace, so the reader's Trim has no effect on
        /// them.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCoilTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// An empty or all-whitespace string is not a fixed token. After trimming it reaches
        /// Enum.TryParse as an empty string, fails, and gives Invalid with false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcColumnTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcColumnTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcColumnTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcColumnTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcColumnTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcColumnTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcColumnTypeEnum.NOTDEFINED);
                return true;
            }
            // The parse result decides both the state stored in the Entry and the method's return
            // value, so callers can rely on either one.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcColumnTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcColumnTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// A round trip through TryFromIfcString and this method keeps "$", "*" and dotted names of
        /// non-zero members unchanged.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcColumnTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Handles "$", "INLINE(-1)", "*" and ".." exactly as the other readers do before falling
        /// back to name parsing.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum.NOTDEFINED);
                return true;
            }
            // Only a name or number that Enum.TryParse accepts for this enum yields a Value entry
            // here.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// A Value entry read from ".." holds NOTDEFINED and is written back as ".NOTDEFINED.",
        /// unless that member is zero-valued, in which case it becomes "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCommunicationsApplianceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Unlike the readers above, this one has no ".." branch. Only "$", "INLINE(-1)" and "*"
        /// are fixed tokens here.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum.NULL);
                return true;
            }
            // With no ".." check before it, the token ".." reaches this line. It trims to an empty
            // string, fails to parse, and gives Invalid with a false return instead of a
            // NOTDEFINED value.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Same output rules as the other writers. A Value entry for this enum can only come from a
        /// parsed name or number.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcComplexPropertyTemplateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Follows the four-branch token order again, including the ".." shortcut to NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCompressorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcCompressorTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCompressorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcCompressorTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCompressorTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcCompressorTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCompressorTypeEnum.NOTDEFINED);
                return true;
            }
            // The name match is exact apart from the outer dots, so "..NOTDEFINED." also succeeds,
            // because Trim removes any number of dots on each side.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcCompressorTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcCompressorTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Invalid entries write "ERROR" whatever value they carry, including the zero-valued
        /// default stored after a failed parse.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCompressorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The checks compare whole strings, so only tokens that exactly equal "$", "INLINE(-1)",
        /// "*" or ".." after trimming take the fixed paths.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcCondenserTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcCondenserTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcCondenserTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcCondenserTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcCondenserTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcCondenserTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcCondenserTypeEnum.NOTDEFINED);
                return true;
            }
            // Any token that survives the fixed checks is treated as a member name, with no
            // further check of its form.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcCondenserTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcCondenserTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Writes only from the entry's state and value. It does not depend on any earlier read.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcCondenserTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Produces the same four possible states as the other readers for a connection type token.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcConnectionTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcConnectionTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcConnectionTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcConnectionTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcConnectionTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcConnectionTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcConnectionTypeEnum.NOTDEFINED);
                return true;
            }
            // For " .NOTDEFINED. ": Trim gives ".NOTDEFINED.", Trim('.') gives "NOTDEFINED", and
            // parsing succeeds, giving a Value entry and true.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcConnectionTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcConnectionTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Unlike the reader, this method accepts every entry and always returns a string, using
        /// "ERROR" as the fallback.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcConnectionTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The same reader pattern applied to the constraint enumeration.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcConstraintEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcConstraintEnum>(DataEntry.Null, Ifc4x3Add2.IfcConstraintEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcConstraintEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcConstraintEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcConstraintEnum>(DataEntry.Value, Ifc4x3Add2.IfcConstraintEnum.NOTDEFINED);
                return true;
            }
            // If the parse fails, the Invalid entry still holds the zero-valued member, so callers
            // should check the state or the return value, not the value alone.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcConstraintEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcConstraintEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// If the Value branch meets a zero-valued member, it writes "$" instead of a dotted name.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcConstraintEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// Follows the same checks and return rules as the other readers in this class.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum.NOTDEFINED);
                return true;
            }
            // Names are compared case-sensitively, and numeric tokens are accepted as well, as in
            // every reader here.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Null becomes "$" and Inheritance becomes "*", matching the tokens the reader maps to
        /// those states.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcConstructionEquipmentResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The same four fixed-token and parse steps as the equipment resource reader just above.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum.NOTDEFINED);
                return true;
            }
            // A failed parse leaves result as Invalid and returns false, so the caller still
            // receives an entry it can inspect.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// States other than Null, Inheritance and Value fall through to "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }

        /// <summary>
        /// The last reader in the class, with the same token handling as the ones before it.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcConstructionProductResourceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcConstructionProductResourceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcConstructionProductResourceTypeEnum.NOTDEFINED);
                return true;
            }
            // Dotted names, bare names and integers all go through the same Enum.TryParse call
            // once the outer dots are removed.
            var parsed = Enum.TryParse<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum>(data.Trim('.'), out var parsedValue);
            result = new Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedValue);
            return parsed;
        }

        /// <summary>
        /// Output for a zero-valued member is "$" even when the entry's state is Value. As with
        /// every writer here, the state alone decides the other tokens.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == 0 ? "$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
    }
}
