/*
 * Converts STEP-style text tokens to and from Entry wrappers for sixteen Ifc4x3Add2 enumerations,
 * with one TryFromIfcString and one ToIfcString per enum. Both are extension methods overloaded
 * only by the Entry type argument, so a caller picks the enum by the type of its out variable, or
 * of the entry it formats. Parsing sorts a token into one of the DataEntry states Null,
 * Inheritance, Value or Invalid, and formatting maps those states back to tokens. The pairs share
 * no state and need no call order. The two directions are not exact inverses: "INLINE(-1)" writes
 * back as "$", and ".." reads as NOTDEFINED but writes as ".NOTDEFINED.".
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Parses one attribute token into an Entry of IfcFacilityUsageEnum, and result is assigned
        /// on every path. It returns true in every case except a failed name lookup. data must not
        /// be null, because Trim is called on it before any check.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum> result)
        {
            // Whitespace is removed from both ends first, so " $ " and "$" reach the same branch
            // below. Whitespace between the dots and the name is not touched by this call.
            data = data.Trim();
            // Both tokens give a Null entry whose Value is the NULL member. Only Data, not Value,
            // separates an unset attribute from a Value entry that holds NULL.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                // The asterisk becomes an Inheritance entry. Value is set to NULL, which carries
                // no meaning in this state.
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // Two dots with no name between them are read as NOTDEFINED, with Data set to
                // Value. ToIfcString later writes this entry as ".NOTDEFINED.", not "..".
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') strips every leading and trailing dot, so ".NOTDEFINED." and
            // "..NOTDEFINED.." both become "NOTDEFINED". A lone "." or an empty token becomes "",
            // and the lookup fails. This generic Enum.TryParse overload is case-sensitive, and it
            // also accepts a numeric string such as "3".
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum>(data.Trim('.'), out var parsed);
            // When Enum.TryParse fails it leaves parsed at the enum's default value, so an Invalid
            // entry still carries a value. Only Data shows that the parse failed.
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an entry back into a token. The switch on Data picks the token, and only the
        /// Value state reads data.Value.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry holding NULL is written as "$", the same as a Null entry, so
                    // ".NULL." parsed above comes back as "$". Other members are wrapped in dots
                    // around ToString(), so NOTDEFINED gives ".NOTDEFINED.", and a numeric value 3
                    // with no named member prints as ".3.".
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFacilityUsageEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                // Invalid, and any DataEntry value without its own case, yields the text "ERROR"
                // rather than an exception. A caller that writes output gets this text unless it
                // checks Data first.
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Applies the same token rules to IfcFanTypeEnum. Overload resolution picks this method
        /// when the out variable is declared as Entry&lt;IfcFanTypeEnum&gt;.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFanTypeEnum> result)
        {
            // Because of this trim, a token cut from a list with spaces around it still equals the
            // literals below. For example " INLINE(-1) " becomes "INLINE(-1)" and gives a Null
            // entry with true.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFanTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFanTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFanTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFanTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // ".." has to be caught before TryParse. Trim('.') would reduce it to an empty
                // string, and the parse would then fail.
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFanTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFanTypeEnum.NOTDEFINED);
                return true;
            }
            // ".NOTDEFINED." trims to "NOTDEFINED" and parses. ".notdefined." fails, because this
            // lookup respects case.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFanTypeEnum>(data.Trim('.'), out var parsed);
            // The Value/Invalid choice follows success directly, so on this path the returned bool
            // and result.Data always agree.
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFanTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Writes an IfcFanTypeEnum entry. The four DataEntry states map to "$", "*", a dotted name
        /// and "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFanTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // NULL is the only member that is not wrapped in dots; it collapses to "$".
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFanTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFastenerTypeEnum token. The checks run in the order Null, Inheritance, the
        /// ".." shorthand, then name lookup, and the first match returns.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum> result)
        {
            data = data.Trim();
            // String == compares ordinally and exactly, so "$" matches here but "$$" falls through
            // to TryParse and fails.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // This returns a Value entry, not a Null one, so the attribute counts as set.
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum.NOTDEFINED);
                return true;
            }
            // Only the ends are stripped; dots inside stay, so ".A.B." becomes "A.B", which is not
            // a valid member name.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcFastenerTypeEnum entry. No input throws; the worst case is the "ERROR"
        /// text.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // ToString yields the member name, so a successful parse of ".NOTDEFINED."
                    // formats back to the same token.
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFastenerTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFilterTypeEnum token. It returns false only when the final name lookup
        /// fails, and in that case result.Data is Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFilterTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFilterTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFilterTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                // An inheritance token is accepted and reported as success. How to resolve the
                // inherited value is left to the caller.
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFilterTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFilterTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFilterTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFilterTypeEnum.NOTDEFINED);
                return true;
            }
            // Numeric text is accepted, so ".7." gives Data Value holding 7 whether or not a
            // member has that value. ToIfcString would then write ".7.".
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFilterTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFilterTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// The tokens written here mirror the parser's, except that "INLINE(-1)" and ".." are never
        /// produced.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFilterTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFilterTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFireSuppressionTerminalTypeEnum token with the same branch order. The input
        /// " * " trims to "*" and gives Inheritance with true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts member names separated by a comma and combines their
            // values. Such a token therefore parses as a single Value entry rather than failing.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcFireSuppressionTerminalTypeEnum entry. Null and Inheritance ignore
        /// data.Value entirely.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // The constant pattern compares against the NULL member, so any other stored
                    // value, named or not, is dotted.
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFireSuppressionTerminalTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFlowDirectionEnum token. An empty string passes every literal check, trims
        /// to "", and returns false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                // The ".." shorthand is equal to writing ".NOTDEFINED." for this enum.
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum.NOTDEFINED);
                return true;
            }
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcFlowDirectionEnum entry. A Null entry and a Value entry holding NULL
        /// produce the same "$".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFlowDirectionEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFlowInstrumentTypeEnum token. It trims whitespace, tests the three special
        /// tokens, then looks up the name with the dots removed.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum.NOTDEFINED);
                return true;
            }
            // Taking ".NOTDEFINED." as an example: Trim('.') gives "NOTDEFINED", the lookup
            // succeeds, and the entry is Value with true.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcFlowInstrumentTypeEnum entry. Data Invalid, or any unlisted state, gives
        /// "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFlowInstrumentTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFlowMeterTypeEnum token under the same rules, including the "INLINE(-1)"
        /// alias for null.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum.NOTDEFINED);
                return true;
            }
            // On failure, parsed still holds the enum's default value, and that value is stored in
            // the Invalid entry below.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcFlowMeterTypeEnum entry into "$", "*", ".NAME." or "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFlowMeterTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFootingTypeEnum token. result is always assigned, even when the method
        /// returns false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFootingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFootingTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFootingTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFootingTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFootingTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFootingTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFootingTypeEnum.NOTDEFINED);
                return true;
            }
            // The generic TryParse overload does not ignore case, so names must match the enum's
            // spelling.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFootingTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFootingTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcFootingTypeEnum entry; a Value of NULL prints as "$".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFootingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFootingTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcFurnitureTypeEnum token. The special tokens are matched before any dot
        /// stripping, so "*" is never passed to TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum.NOTDEFINED);
                return true;
            }
            // Both ends lose all their dots, so ".NOTDEFINED" with a missing closing dot still
            // parses.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcFurnitureTypeEnum entry; named members come out wrapped in single dots.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcFurnitureTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcGeographicElementTypeEnum token with the same Null, Inheritance and ".."
        /// handling before the name lookup.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum.NOTDEFINED);
                return true;
            }
            // Whatever the enum, a token such as "$X" that matches no literal and no name ends
            // here with false.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcGeographicElementTypeEnum entry. "ERROR" marks an entry whose parse
        /// failed.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcGeographicElementTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcGeometricProjectionEnum token; ".." maps to NOTDEFINED as a Value entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.NOTDEFINED);
                return true;
            }
            // A trimmed ".NOTDEFINED." becomes "NOTDEFINED", which parses to the same member the
            // ".." branch returns.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcGeometricProjectionEnum entry; NULL becomes "$" and other values become
        /// ".NAME.".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcGeometricProjectionEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcGeotechnicalStratumTypeEnum token. It returns true for "$", "INLINE(-1)",
        /// "*", ".." and any name the lookup accepts.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum.NOTDEFINED);
                return true;
            }
            // Numeric tokens parse here too, so the entry may hold a value that has no member
            // name.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcGeotechnicalStratumTypeEnum entry; a numeric value with no name prints as
        /// its digits between dots.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcGeotechnicalStratumTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcGlobalOrLocalEnum token. Unlike the other parsers here, it has no branch
        /// for "..", so that token reaches the name lookup.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.NULL);
                return true;
            }
            // With no ".." branch, ".." trims to an empty string here, the parse fails, and the
            // method returns false with an Invalid entry.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcGlobalOrLocalEnum entry. Since the parser never yields NOTDEFINED from
        /// "..", every Value entry written here came from a named or numeric token.
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcGlobalOrLocalEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcGridTypeEnum token; the ".." shorthand is handled, as in most of the
        /// parsers here.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcGridTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGridTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcGridTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGridTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcGridTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcGridTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcGridTypeEnum.NOTDEFINED);
                return true;
            }
            // ".NOTDEFINED." and ".." both end as NOTDEFINED, one through this lookup and one
            // through the branch above.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcGridTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcGridTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcGridTypeEnum entry. A Null entry and a Value entry holding NULL both give
        /// "$".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcGridTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcGridTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcHeatExchangerTypeEnum token with the shared rules: trim, match "$" or
        /// "INLINE(-1)", "*" and "..", then look up the name without its dots.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum.NULL);
                return true;
            }
            else if (data == "*")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum>(DataEntry.Inheritance, NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum.NULL);
                return true;
            }
            else if (data == "..")
            {
                result = new Entry<NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum>(DataEntry.Value, NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum.NOTDEFINED);
                return true;
            }
            // A lone "." trims to an empty string, so the lookup fails and the entry is Invalid.
            var success = System.Enum.TryParse<NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum>(data.Trim('.'), out var parsed);
            result = new Entry<NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Formats an IfcHeatExchangerTypeEnum entry. An entry parsed from "INLINE(-1)" comes back
        /// as "$", and one parsed from ".." comes back as ".NOTDEFINED.".
        /// </summary>
        public static string ToIfcString(this Entry<NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value is NotIfc.Ifc4x3Add2.IfcHeatExchangerTypeEnum.NULL ? "$" : "." + data.Value.ToString() + ".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }

    }
}
