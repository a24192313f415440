/*
 * Converts between STEP-style text tokens and Entry wrappers for sixteen Ifc4x3Add2 enumerations,
 * with one TryFromIfcString and ToIfcString pair per enum. Reading first trims whitespace, then
 * maps "$" and "INLINE(-1)" to a Null entry and "*" to an Inheritance entry. For every enum except
 * IfcUnitEnum, ".." becomes a Value entry holding NOTDEFINED; any other token has its surrounding
 * dots stripped and goes through Enum.TryParse. Writing goes the other way: Null gives "$",
 * Inheritance gives "*", a Value entry gives its member name wrapped in dots, and any other state
 * gives "ERROR". The methods keep no state, and overloads differ only in the Entry type of the out
 * parameter or receiver, so the caller picks the enum by the variable's declared type.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Parses an IfcUnitEnum token. Unlike the other readers here it has no ".." branch, so
        /// ".." trims to an empty string, Enum.TryParse fails, and the result is an Invalid entry
        /// holding the enum's zero value, with a false return.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcUnitEnum> result)
        {
            // Whitespace is removed before any comparison, so " $ " counts as null. A null string
            // reference makes this call throw NullReferenceException instead of returning false.
            data = data.Trim();
            // Both the unset marker "$" and the literal "INLINE(-1)" produce the same Null entry
            // and a true return, so callers cannot tell them apart afterwards.
            if(data == "$" || data == "INLINE(-1)")
            {
                // The NULL member is only a placeholder here; the Data field is what marks the
                // entry as null.
                result = new Entry<Ifc4x3Add2.IfcUnitEnum>(DataEntry.Null, Ifc4x3Add2.IfcUnitEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                // "*" is kept as DataEntry.Inheritance, with NULL as a placeholder member, and
                // counts as a successful parse.
                result = new Entry<Ifc4x3Add2.IfcUnitEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcUnitEnum.NULL);
                return true;
            }
            // Trim('.') strips every leading and trailing dot, so ".NAME.", "NAME" and "..NAME.."
            // all parse alike. This Enum.TryParse overload is case-sensitive, so a lower-case
            // spelling of a member fails. It also accepts numeric text such as "3" and
            // comma-separated names.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcUnitEnum value);
            // On failure, value holds the enum's zero value and the entry is tagged Invalid, so
            // ToIfcString later writes "ERROR" for it instead of a name.
            result = new Entry<Ifc4x3Add2.IfcUnitEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcUnitEnum entry back as a token. The Data state decides the output, and the
        /// stored member is read only for Value entries.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcUnitEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry whose member equals the zero value is written as "$", so it
                    // reads back as Null, not Value. A non-zero member parsed from ".NAME."
                    // round-trips to ".NAME.".
                    if(data.Value != default(Ifc4x3Add2.IfcUnitEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                // Invalid entries and any other Data state fall through to the "ERROR" text.
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcValveTypeEnum token in the same order as the unit reader, plus a ".." check
        /// placed before the dot-stripping parse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcValveTypeEnum> result)
        {
            data = data.Trim();
            // Matching is exact after trimming, so "inline(-1)" in lower case is not treated as
            // null and falls through to the enum parse.
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcValveTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcValveTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcValveTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcValveTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // ".." is the empty enumeration literal and is stored as an explicit NOTDEFINED
                // value, not as null. It must be tested before the parse below, because Trim('.')
                // would reduce it to "" and the parse would fail.
                result = new Entry<Ifc4x3Add2.IfcValveTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcValveTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace: " .NAME. " loses its spaces at the first Trim, its dots here, and "NAME" is
            // then looked up among the member names.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcValveTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcValveTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcValveTypeEnum entry. An entry read from ".." comes back as ".NOTDEFINED."
        /// unless NOTDEFINED is the enum's zero value, in which case it comes back as "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcValveTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // The test is against default(T), the numeric zero of the enum, not against
                    // the NULL member by name.
                    if(data.Value != default(Ifc4x3Add2.IfcValveTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcVehicleTypeEnum token. It returns true for null, inherited, empty and
        /// recognised tokens, and false only when Enum.TryParse rejects the stripped text.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcVehicleTypeEnum> result)
        {
            data = data.Trim();
            // Both null spellings are checked before "*" and "..", but since they are distinct
            // strings the order among these checks does not change any result.
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcVehicleTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcVehicleTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcVehicleTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcVehicleTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // Trace: ".." matches neither null spelling nor "*", so it lands here with Data
                // Value and member NOTDEFINED and is reported as a success.
                result = new Entry<Ifc4x3Add2.IfcVehicleTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcVehicleTypeEnum.NOTDEFINED);
                return true;
            }
            // Tokens made only of dots other than "..", such as "." or "...", trim to "" and fail
            // here, giving Invalid and false.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcVehicleTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcVehicleTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcVehicleTypeEnum entry. Null and Inheritance ignore the stored member
        /// entirely, so a stale member on such an entry never reaches the output.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcVehicleTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Zero-valued members are written as "$", so a Value entry holding that member
                    // cannot be told apart from a Null entry in the text.
                    if(data.Value != default(Ifc4x3Add2.IfcVehicleTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Converts a token to an IfcVibrationDamperTypeEnum entry. The out result is assigned on
        /// every path, including failure, so callers can inspect its Data after a false return.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum> result)
        {
            data = data.Trim();
            // The null check runs on the already trimmed text, so padding around "INLINE(-1)" is
            // tolerated, but a space inside it, as in "INLINE( -1)", is not.
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcVibrationDamperTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcVibrationDamperTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // This branch is the only way an entry built here gets NOTDEFINED without that
                // name being spelled out in the token.
                result = new Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcVibrationDamperTypeEnum.NOTDEFINED);
                return true;
            }
            // Text such as ".NAME" or "NAME." with an unbalanced dot still parses, because
            // Trim('.') works on each end on its own.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcVibrationDamperTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcVibrationDamperTypeEnum entry, giving the dotted name only for Value
        /// entries with a non-zero member.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcVibrationDamperTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcVibrationDamperTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                // Any Data outside Null, Inheritance and Value, including Invalid, yields "ERROR"
                // instead of throwing.
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcVibrationIsolatorTypeEnum token. The boolean return is false only on the
        /// final parse path; every earlier branch reports success.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum> result)
        {
            data = data.Trim();
            // Returning a Null entry with true lets callers treat an absent attribute as valid
            // data instead of as a parse error.
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcVibrationIsolatorTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcVibrationIsolatorTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // The empty literal is read as a value, so a later write produces a named token
                // instead of "$", as long as NOTDEFINED is non-zero.
                result = new Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcVibrationIsolatorTypeEnum.NOTDEFINED);
                return true;
            }
            // Because the generic overload is used without an ignoreCase argument, matching
            // follows the exact case of the declared member names.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcVibrationIsolatorTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcVibrationIsolatorTypeEnum entry. The output never carries surrounding
        /// whitespace, whatever the input held when it was read.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcVibrationIsolatorTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Only Value entries reach this comparison; the zero member is emitted as "$"
                    // so it is not written as a named literal.
                    if(data.Value != default(Ifc4x3Add2.IfcVibrationIsolatorTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcVirtualElementTypeEnum token using the same five-way split: null,
        /// inherited, empty literal, recognised name, or invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcVirtualElementTypeEnum> result)
        {
            data = data.Trim();
            // "$" marks an omitted attribute. It and the "INLINE(-1)" text are both folded into
            // DataEntry.Null here.
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcVirtualElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcVirtualElementTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcVirtualElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcVirtualElementTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // NOTDEFINED is used for ".." regardless of which members the enum defines.
                result = new Entry<Ifc4x3Add2.IfcVirtualElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcVirtualElementTypeEnum.NOTDEFINED);
                return true;
            }
            // When parsing fails, the Invalid entry still carries the zero value written by
            // TryParse, not the NULL member used by the earlier branches.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcVirtualElementTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcVirtualElementTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcVirtualElementTypeEnum entry. Reading this output back with
        /// TryFromIfcString yields the same Data state for Null, Inheritance and non-zero Value
        /// entries.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcVirtualElementTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Worked case: a Value entry whose member is non-zero and named NAME produces
                    // ".NAME."; a Value entry with the zero member produces "$".
                    if(data.Value != default(Ifc4x3Add2.IfcVirtualElementTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcVoidingFeatureTypeEnum token. Since the input is trimmed first, the special
        /// tokens match even when copied with surrounding spaces or line breaks.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcVoidingFeatureTypeEnum> result)
        {
            data = data.Trim();
            // Both null spellings return before any enum lookup, so they succeed even if no member
            // shares those names.
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcVoidingFeatureTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcVoidingFeatureTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcVoidingFeatureTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcVoidingFeatureTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // The empty enumeration literal becomes a Value entry, not a Null one, which keeps
                // "NOTDEFINED was stated" apart from "nothing was stated".
                result = new Entry<Ifc4x3Add2.IfcVoidingFeatureTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcVoidingFeatureTypeEnum.NOTDEFINED);
                return true;
            }
            // Comma-separated text such as ".A,B." is passed to Enum.TryParse as "A,B", which that
            // method may accept as a combination of members.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcVoidingFeatureTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcVoidingFeatureTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcVoidingFeatureTypeEnum entry. The switch returns on every case, so the
        /// method never falls off the end.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcVoidingFeatureTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcVoidingFeatureTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                // "ERROR" is returned as ordinary text, so callers that need to catch failed
                // conversions must check for it themselves.
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWallTypeEnum token. The input string is reassigned to its trimmed form, so
        /// later checks never see the caller's padding.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWallTypeEnum> result)
        {
            data = data.Trim();
            // An "INLINE(-1)" token is treated the same as "$" and is not parsed further.
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWallTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcWallTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWallTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWallTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // ".." sets DataEntry.Value with the NOTDEFINED member and returns immediately,
                // skipping the general parse.
                result = new Entry<Ifc4x3Add2.IfcWallTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcWallTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace: ".NAME." trims to "NAME"; if NAME is a member, the entry is Value and the
            // method returns true; otherwise it is Invalid with the zero member and returns false.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWallTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcWallTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWallTypeEnum entry. Inheritance entries always become "*", whatever member
        /// they hold.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWallTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWallTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                // Unknown or Invalid states map to the fixed text "ERROR" instead of an exception.
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWasteTerminalTypeEnum token. The out entry's Data always agrees with the
        /// return value: true pairs with Null, Inheritance or Value, and false with Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcWasteTerminalTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWasteTerminalTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcWasteTerminalTypeEnum.NOTDEFINED);
                // The early return keeps ".." out of Enum.TryParse, where it would fail as an
                // empty name.
                return true;
            }
            // Member lookup is by declared name; numeric text also succeeds here, so "0" gives a
            // Value entry holding the zero member.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWasteTerminalTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWasteTerminalTypeEnum entry. A Value entry read from "0" is written back as
        /// "$", because its member is the zero value.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWasteTerminalTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWindowPanelOperationEnum token. It trims, checks the two null spellings,
        /// then "*", then "..", and only then tries a member name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWindowPanelOperationEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowPanelOperationEnum>(DataEntry.Null, Ifc4x3Add2.IfcWindowPanelOperationEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowPanelOperationEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWindowPanelOperationEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // Trace: "  ..  " trims to "..", which matches here, giving NOTDEFINED with Data
                // Value and a true return.
                result = new Entry<Ifc4x3Add2.IfcWindowPanelOperationEnum>(DataEntry.Value, Ifc4x3Add2.IfcWindowPanelOperationEnum.NOTDEFINED);
                return true;
            }
            // Stripping only dots means a token with stray characters, such as ".NAME.;", keeps
            // the semicolon and fails to parse.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWindowPanelOperationEnum value);
            result = new Entry<Ifc4x3Add2.IfcWindowPanelOperationEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWindowPanelOperationEnum entry, wrapping the member's ToString() name in
        /// dots to form an enumeration literal.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWindowPanelOperationEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWindowPanelOperationEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWindowPanelPositionEnum token with the same branch order as the other
        /// readers that handle "..".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum>(DataEntry.Null, Ifc4x3Add2.IfcWindowPanelPositionEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWindowPanelPositionEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                // NOTDEFINED is stored with Data Value, so the writer treats it like any other
                // named member.
                result = new Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum>(DataEntry.Value, Ifc4x3Add2.IfcWindowPanelPositionEnum.NOTDEFINED);
                return true;
            }
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWindowPanelPositionEnum value);
            result = new Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWindowPanelPositionEnum entry. Entries read as Null, whether from "$" or
        /// "INLINE(-1)", are both written as "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWindowPanelPositionEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWindowPanelPositionEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWindowTypeEnum token; a true return never carries an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWindowTypeEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcWindowTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWindowTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcWindowTypeEnum.NOTDEFINED);
                return true;
            }
            // An all-whitespace token trims to "" at the first step, misses every special case,
            // and fails here as Invalid.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWindowTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcWindowTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWindowTypeEnum entry. ToString() on a member that is not defined yields its
        /// number, giving a token such as ".7.".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWindowTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWindowTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWindowTypePartitioningEnum token. Callers must use the out entry's Data, not
        /// the return value alone, to tell null and inherited values from real members.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum>(DataEntry.Null, Ifc4x3Add2.IfcWindowTypePartitioningEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWindowTypePartitioningEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum>(DataEntry.Value, Ifc4x3Add2.IfcWindowTypePartitioningEnum.NOTDEFINED);
                return true;
            }
            // Because the generic TryParse overload is used, the text must match the declared
            // member name or its numeric value.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWindowTypePartitioningEnum value);
            result = new Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWindowTypePartitioningEnum entry. Only the Value case looks at the member;
        /// the other cases return constants.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWindowTypePartitioningEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWorkCalendarTypeEnum token. The only input it rejects is text that still
        /// fails Enum.TryParse after trimming and dot stripping.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWorkCalendarTypeEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkCalendarTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcWorkCalendarTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkCalendarTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWorkCalendarTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkCalendarTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcWorkCalendarTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace: "..NAME" becomes "NAME" after Trim('.'), so a missing closing dot does not
            // block the parse.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWorkCalendarTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcWorkCalendarTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWorkCalendarTypeEnum entry. A Value entry with the zero member is written
        /// as "$" and reads back as a Null entry.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWorkCalendarTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWorkCalendarTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWorkPlanTypeEnum token. Each special token is compared as a whole string, so
        /// "$$" or "**" fall through to the parse and fail.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWorkPlanTypeEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkPlanTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcWorkPlanTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkPlanTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWorkPlanTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkPlanTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcWorkPlanTypeEnum.NOTDEFINED);
                return true;
            }
            // On a false return the entry's member is the zero value, whatever text came in.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWorkPlanTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcWorkPlanTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWorkPlanTypeEnum entry. The result is always one of "$", "*", a dotted name
        /// or "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWorkPlanTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if(data.Value != default(Ifc4x3Add2.IfcWorkPlanTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Reads an IfcWorkScheduleTypeEnum token with the same null, inherited and empty-literal
        /// handling as the readers above.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcWorkScheduleTypeEnum> result)
        {
            data = data.Trim();
            if(data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkScheduleTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcWorkScheduleTypeEnum.NULL);
                return true;
            }
            else if(data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkScheduleTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcWorkScheduleTypeEnum.NULL);
                return true;
            }
            else if(data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcWorkScheduleTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcWorkScheduleTypeEnum.NOTDEFINED);
                return true;
            }
            // The dots are stripped only after all special tokens are checked, so "*" and "$" are
            // never looked up as member names.
            var parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcWorkScheduleTypeEnum value);
            result = new Entry<Ifc4x3Add2.IfcWorkScheduleTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }

        /// <summary>
        /// Writes an IfcWorkScheduleTypeEnum entry. The Data tag decides the output, and the stored
        /// member matters only for Value entries.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcWorkScheduleTypeEnum> data)
        {
            switch(data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Zero-valued members print as "$", so a round trip of such a Value entry
                    // returns a Null entry, not the original Value.
                    if(data.Value != default(Ifc4x3Add2.IfcWorkScheduleTypeEnum))
                        return "." + data.Value.ToString() + ".";
                    else
                        return "$";
                default:
                    return "ERROR";
            }
        }
    }
}
