/*
 * Converts single enumeration tokens of an IFC text record into Entry values and back, with one
 * TryFromIfcString and one ToIfcString extension per Ifc2x3 enumeration type. Parsing trims the
 * token and maps the marker tokens "$", "INLINE(-1)" and "*" to the Null and Inheritance states.
 * Any other token has its surrounding dots stripped and goes to Enum.TryParse, which records Value
 * or Invalid. Writing reverses this from the DataEntry state, so a parsed Entry can be passed
 * straight to ToIfcString. The compiler picks each overload from the declared type of the out
 * variable or of the Entry, and twelve of the seventeen parsers also accept ".." as NOTDEFINED.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {

        /// <summary>
        /// Parses one token into an action-source Entry and returns whether it was understood.
        /// result is assigned on every path; when the name does not parse it holds Invalid and the
        /// enum's default value. The input must not be null, because Trim is called on it before
        /// any check.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcActionSourceTypeEnum> result)
        {
            // Trimming first lets a padded token such as " .NOTDEFINED. ", cut from a
            // comma-separated record, match the exact comparisons below.
            data = data.Trim();
            // Both the unset marker and "INLINE(-1)" become a Null entry holding the NULL member.
            // ToIfcString writes either one back as "$", so "INLINE(-1)" does not survive a read
            // and write.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcActionSourceTypeEnum>(DataEntry.Null, Ifc2x3.IfcActionSourceTypeEnum.NULL);
                return true;
            }
            // "*" is kept as the Inheritance state with the NULL member, so ToIfcString can write
            // "*" again rather than a name.
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcActionSourceTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcActionSourceTypeEnum.NULL);
                return true;
            }
            // An empty enumeration ".." is read as NOTDEFINED and counted as a successful Value.
            // Without this check, Trim('.') would leave an empty string, which Enum.TryParse
            // rejects.
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcActionSourceTypeEnum>(DataEntry.Value, Ifc2x3.IfcActionSourceTypeEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') strips every leading and trailing dot, so ".NOTDEFINED.", "NOTDEFINED" and
            // "..NOTDEFINED.." all parse alike. Enum.TryParse matches names case-sensitively here
            // and also accepts integer text, so ".3." gives a Value with numeric 3 even if no
            // member has that number.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcActionSourceTypeEnum parsedResult);
            // On failure Enum.TryParse leaves parsedResult at its default, numeric 0, so an
            // Invalid entry still carries a value. Only the returned bool and the Data state tell
            // a failed parse apart.
            result = new Entry<Ifc2x3.IfcActionSourceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Writes an action-source Entry as one token chosen by its Data state. For example, a
        /// Value holding a member X with a nonzero number yields ".X.", and a Null entry yields
        /// "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcActionSourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value whose underlying number is 0 is written as "$" instead of a dotted
                    // name, so that entry reads back as Null, not Value. Enum.ToString gives the
                    // member name, or the bare number for an undefined value, so 3 becomes ".3.".
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    // Invalid, and any DataEntry state not listed above, is written as the literal
                    // "ERROR" rather than as a marker or a name.
                    return "ERROR";
            }
        }

        /// <summary>
        /// Follows the same token rules as the action-source parser, including the ".." case; only
        /// the target enum differs. A change to the token rules has to be repeated in each of the
        /// seventeen overload pairs.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcActionTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcActionTypeEnum>(DataEntry.Null, Ifc2x3.IfcActionTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcActionTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcActionTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcActionTypeEnum>(DataEntry.Value, Ifc2x3.IfcActionTypeEnum.NOTDEFINED);
                return true;
            }
            // The enum type is the generic argument of Enum.TryParse, so a name that is valid only
            // for another enum fails here and comes out Invalid.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcActionTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcActionTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Writes an action-type Entry. The ".NAME." form reads back through TryFromIfcString
        /// above, while "$" covers both Null entries and Values whose number is 0.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcActionTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an actuator token. For example, " .NOTDEFINED. " trims to ".NOTDEFINED.", matches
        /// none of the marker checks, loses its dots and parses by name as a Value, returning true;
        /// ".." reaches the same member through the explicit check.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcActuatorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcActuatorTypeEnum>(DataEntry.Null, Ifc2x3.IfcActuatorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcActuatorTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcActuatorTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcActuatorTypeEnum>(DataEntry.Value, Ifc2x3.IfcActuatorTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcActuatorTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcActuatorTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Actuator writer. A NOTDEFINED value parsed from ".." is written with its member name,
        /// not as "..", unless NOTDEFINED's number is 0, in which case it is written as "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcActuatorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an address-type token. This parser has no ".." check, so ".." trims to an empty
        /// name, fails Enum.TryParse and yields Invalid with false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAddressTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAddressTypeEnum>(DataEntry.Null, Ifc2x3.IfcAddressTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAddressTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcAddressTypeEnum.NULL);
                return true;
            }
            // Every token other than the three markers arrives here, including ".." and an empty
            // string. Only member names or integer text, with or without dots, come out as Value.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAddressTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAddressTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Address-type writer. It uses the same mapping as the others, so its "$" and "*" outputs
        /// are tokens the parser above accepts.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAddressTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an ahead-or-behind token. Like the address-type parser it has no ".." branch, so
        /// only a member name, integer text or one of the three marker tokens returns true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAheadOrBehind> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAheadOrBehind>(DataEntry.Null, Ifc2x3.IfcAheadOrBehind.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAheadOrBehind>(DataEntry.Inheritance, Ifc2x3.IfcAheadOrBehind.NULL);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAheadOrBehind parsedResult);
            result = new Entry<Ifc2x3.IfcAheadOrBehind>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Writes an ahead-or-behind Entry. The output is always "$", "*", "ERROR" or a dot-wrapped
        /// ToString result.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAheadOrBehind> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an air-terminal-box token with the full rule set: Null markers, "*", "..", then
        /// name parsing. Without the explicit checks, "*" and ".." would reach Enum.TryParse and
        /// fail, the latter after trimming to empty.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAirTerminalBoxTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAirTerminalBoxTypeEnum>(DataEntry.Null, Ifc2x3.IfcAirTerminalBoxTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAirTerminalBoxTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcAirTerminalBoxTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcAirTerminalBoxTypeEnum>(DataEntry.Value, Ifc2x3.IfcAirTerminalBoxTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAirTerminalBoxTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAirTerminalBoxTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Writer for air-terminal-box entries. For example, Entry(Inheritance, NULL) gives "*",
        /// and an Entry in the Invalid state gives "ERROR" whatever its value.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAirTerminalBoxTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an air-terminal token with the same rules as the air-terminal-box parser. The two
        /// methods are independent, so a new marker added to one does not change the other.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAirTerminalTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAirTerminalTypeEnum>(DataEntry.Null, Ifc2x3.IfcAirTerminalTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAirTerminalTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcAirTerminalTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcAirTerminalTypeEnum>(DataEntry.Value, Ifc2x3.IfcAirTerminalTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAirTerminalTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAirTerminalTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Air-terminal writer. The Value check compares the enum with the literal 0, which C#
        /// allows for any enum type without a cast.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAirTerminalTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an air-to-air heat recovery token. "INLINE(-1)" matches the first check exactly
        /// after trimming, but "INLINE( -1 )" does not; it reaches Enum.TryParse unchanged and
        /// comes out Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null, Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Value, Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Heat-recovery writer. It mirrors the parser's token set, except that "INLINE(-1)" is
        /// never produced.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAirToAirHeatRecoveryTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an alarm token. Comparisons are exact and case-sensitive, so a lowercase name
        /// such as ".notdefined." fails unless the enum declares that spelling.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAlarmTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAlarmTypeEnum>(DataEntry.Null, Ifc2x3.IfcAlarmTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAlarmTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcAlarmTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcAlarmTypeEnum>(DataEntry.Value, Ifc2x3.IfcAlarmTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAlarmTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAlarmTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Alarm writer. String concatenation builds the dotted token, so the member name appears
        /// exactly as it is declared in the enum.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAlarmTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an analysis-model token into result. On every path the return value equals
        /// whether result.Data is not Invalid, because each marker branch returns true with a
        /// non-Invalid state.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAnalysisModelTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAnalysisModelTypeEnum>(DataEntry.Null, Ifc2x3.IfcAnalysisModelTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAnalysisModelTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcAnalysisModelTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcAnalysisModelTypeEnum>(DataEntry.Value, Ifc2x3.IfcAnalysisModelTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAnalysisModelTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAnalysisModelTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Analysis-model writer. It reads only Data and Value, so two entries with the same pair
        /// always give the same token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAnalysisModelTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an analysis-theory token. A token wrapped in quotes, such as "'X'", keeps its
        /// quotes through both trims and fails as Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAnalysisTheoryTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAnalysisTheoryTypeEnum>(DataEntry.Null, Ifc2x3.IfcAnalysisTheoryTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAnalysisTheoryTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcAnalysisTheoryTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcAnalysisTheoryTypeEnum>(DataEntry.Value, Ifc2x3.IfcAnalysisTheoryTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAnalysisTheoryTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAnalysisTheoryTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Analysis-theory writer. Inheritance is decided by state alone, so its Value, which the
        /// parser sets to NULL, is ignored.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAnalysisTheoryTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an arithmetic-operator token. This is one of the five parsers without a ".."
        /// branch, so an empty enumeration is rejected as Invalid rather than mapped to NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcArithmeticOperatorEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcArithmeticOperatorEnum>(DataEntry.Null, Ifc2x3.IfcArithmeticOperatorEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcArithmeticOperatorEnum>(DataEntry.Inheritance, Ifc2x3.IfcArithmeticOperatorEnum.NULL);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcArithmeticOperatorEnum parsedResult);
            result = new Entry<Ifc2x3.IfcArithmeticOperatorEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Arithmetic-operator writer. The mapping is the same as the others, so a Value with
        /// numeric 0 prints "$" here too.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcArithmeticOperatorEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an assembly-place token, with ".." mapped to NOTDEFINED. For example, ".X."
        /// returns true with Entry(Value, X) when X is a member; "X." also works, because Trim('.')
        /// drops dots on either side independently.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcAssemblyPlaceEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcAssemblyPlaceEnum>(DataEntry.Null, Ifc2x3.IfcAssemblyPlaceEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcAssemblyPlaceEnum>(DataEntry.Inheritance, Ifc2x3.IfcAssemblyPlaceEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcAssemblyPlaceEnum>(DataEntry.Value, Ifc2x3.IfcAssemblyPlaceEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcAssemblyPlaceEnum parsedResult);
            result = new Entry<Ifc2x3.IfcAssemblyPlaceEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Assembly-place writer. Its output never carries surrounding spaces, so a token read with
        /// padding is written back without it.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcAssemblyPlaceEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses a beam-type token. "$" and "*" are tested before the dots are stripped, so a
        /// token such as ".$." is not treated as a marker and fails as Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcBeamTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcBeamTypeEnum>(DataEntry.Null, Ifc2x3.IfcBeamTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcBeamTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcBeamTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcBeamTypeEnum>(DataEntry.Value, Ifc2x3.IfcBeamTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcBeamTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcBeamTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Beam-type writer. Paired with the parser above, "$", "*" and ".NAME." tokens survive a
        /// read and write, apart from trimmed spaces, numeric-0 values and ".." becoming the
        /// NOTDEFINED name.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcBeamTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses a benchmark token. It has no ".." branch, so the only non-marker inputs that
        /// succeed are member names or integer text, with or without surrounding dots.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcBenchmarkEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcBenchmarkEnum>(DataEntry.Null, Ifc2x3.IfcBenchmarkEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcBenchmarkEnum>(DataEntry.Inheritance, Ifc2x3.IfcBenchmarkEnum.NULL);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcBenchmarkEnum parsedResult);
            result = new Entry<Ifc2x3.IfcBenchmarkEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Benchmark writer. The default branch also catches any DataEntry value not named here,
        /// including an out-of-range number cast to DataEntry.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcBenchmarkEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses a boiler-type token with all four special cases. "$" and ".." give different
        /// results here: the first gives Null with NULL, the second gives Value with NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcBoilerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcBoilerTypeEnum>(DataEntry.Null, Ifc2x3.IfcBoilerTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcBoilerTypeEnum>(DataEntry.Inheritance, Ifc2x3.IfcBoilerTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc2x3.IfcBoilerTypeEnum>(DataEntry.Value, Ifc2x3.IfcBoilerTypeEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcBoilerTypeEnum parsedResult);
            result = new Entry<Ifc2x3.IfcBoilerTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Boiler writer. A Value holding NULL is written as ".NULL." unless NULL's number is 0, in
        /// which case it becomes "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcBoilerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses a boolean-operator token. Like the other four parsers without a ".." branch, it
        /// succeeds only on marker tokens and on names or integers of this enum; everything else
        /// returns false with Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc2x3.IfcBooleanOperator> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc2x3.IfcBooleanOperator>(DataEntry.Null, Ifc2x3.IfcBooleanOperator.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc2x3.IfcBooleanOperator>(DataEntry.Inheritance, Ifc2x3.IfcBooleanOperator.NULL);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc2x3.IfcBooleanOperator parsedResult);
            result = new Entry<Ifc2x3.IfcBooleanOperator>(parsed ? DataEntry.Value : DataEntry.Invalid, parsedResult);
            return parsed;
        }

        /// <summary>
        /// Boolean-operator writer. Like every writer here it does not validate Value, so any
        /// number cast to the enum is written: as its name if defined, and as digits otherwise.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc2x3.IfcBooleanOperator> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == 0 ? "$" : ("." + data.Value.ToString() + ".");
                default:
                    return "ERROR";
            }
        }
    }
}
