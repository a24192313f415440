/*
 * Converts single attribute tokens of an IFC-style text format to and from Entry values for 18
 * enumeration types, with one TryFromIfcString and one ToIfcString extension per type. Parsing
 * first trims whitespace. It maps "$" or "INLINE(-1)" to a Null entry and "*" to an Inheritance
 * entry. For 11 of the types it maps ".." to NOTDEFINED. Any other token has its surrounding dots
 * stripped and is looked up with Enum.TryParse. Writing reverses this: Null gives "$", Inheritance
 * gives "*", a Value is framed by dots, and Invalid gives "ERROR"; the methods share no state.
 */
using NotIfc.Ifc4;
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {

        /// <summary>
        /// Parses one token into an IfcRampFlightTypeEnum entry. It returns true for the special
        /// tokens and for any text Enum.TryParse accepts, and false only when that lookup fails.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRampFlightTypeEnum> result)
        {
            // Only surrounding whitespace goes here, so " $ " still matches the null check. Trim
            // is an instance call, so a null string throws at this point.
            data = data.Trim();
            // Both tokens give the same Null entry, so ToIfcString later writes "$" for either and
            // the "INLINE(-1)" spelling is not kept.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRampFlightTypeEnum>(DataEntry.Null, IfcRampFlightTypeEnum.NULL);
                return true;
            }
            // Inheritance entries also carry NULL as their value, so only the Data field tells
            // them apart from Null entries.
            if (data == "*")
            {
                result = new Entry<IfcRampFlightTypeEnum>(DataEntry.Inheritance, IfcRampFlightTypeEnum.NULL);
                return true;
            }
            // The exact two-dot token must be caught before the dot trim below. That trim would
            // turn ".." into an empty string, which Enum.TryParse rejects.
            if(data == "..")
            {
                result = new Entry<IfcRampFlightTypeEnum>(DataEntry.Value, IfcRampFlightTypeEnum.NOTDEFINED);
                return true;
            }
            // Trim removes every leading and trailing dot, not just one, so ".X." and "..X.." both
            // become "X" while inner dots stay. This Enum.TryParse overload is case-sensitive, so
            // a spelling must match a declared member exactly.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcRampFlightTypeEnum value);
            // On failure the entry is marked Invalid and keeps whatever Enum.TryParse wrote, which
            // is the enum's zero value. Callers should test Data or the return value, not Value.
            result = new Entry<IfcRampFlightTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes an IfcRampFlightTypeEnum entry back as a token. The result is always one of "$",
        /// "*", a dot-framed name, or "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcRampFlightTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry holding NULL is written as "$", the same as a Null entry. Any
                    // other value is framed by dots, so NOTDEFINED comes out as ".NOTDEFINED."
                    // even when it was read from "..".
                    return data.Value == IfcRampFlightTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                // default shares the Invalid branch, so a DataEntry value not listed above also
                // yields "ERROR".
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Same token rules as the ramp-flight parser, applied to IfcRampTypeEnum. The checks must
        /// stay in this order, because "$", "*" and ".." have to be caught before the general
        /// dot-stripping path.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRampTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRampTypeEnum>(DataEntry.Null, IfcRampTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcRampTypeEnum>(DataEntry.Inheritance, IfcRampTypeEnum.NULL);
                return true;
            }
            // Example: "  ..  " trims to "..", matches here, and produces a Value entry of
            // NOTDEFINED with a true return.
            if(data == "..")
            {
                result = new Entry<IfcRampTypeEnum>(DataEntry.Value, IfcRampTypeEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts numeric text. A token such as ".5." therefore yields the
            // number 5 as a Value entry, whether or not a member has that value.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcRampTypeEnum value);
            result = new Entry<IfcRampTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// For a defined member, ToString returns its name. Parsing ".X." and then writing the
        /// entry gives ".X." again.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRampTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // The NULL test keeps a Value entry that carries the NULL member from being
                    // written as ".NULL.".
                    return data.Value == IfcRampTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcRecurrenceTypeEnum token. Unlike the ramp parsers it has no ".." branch, so
        /// only "$", "INLINE(-1)", "*" and names Enum.TryParse accepts succeed.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRecurrenceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRecurrenceTypeEnum>(DataEntry.Null, IfcRecurrenceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcRecurrenceTypeEnum>(DataEntry.Inheritance, IfcRecurrenceTypeEnum.NULL);
                return true;
            }
            // Worked case: ".." trims to an empty string, Enum.TryParse fails, and the method
            // returns false with an Invalid entry.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcRecurrenceTypeEnum value);
            result = new Entry<IfcRecurrenceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Mirrors the recurrence parser. Whatever Value holds, an Invalid entry is written as
        /// "ERROR" rather than as its zero value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRecurrenceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Null and Inheritance entries never reach this branch, so the NULL check here
                    // only matters for Value entries built with NULL.
                    return data.Value == IfcRecurrenceTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcReflectanceMethodEnum token. This type does have the ".." shortcut, so the
        /// empty-name case succeeds as NOTDEFINED instead of failing.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcReflectanceMethodEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcReflectanceMethodEnum>(DataEntry.Null, IfcReflectanceMethodEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcReflectanceMethodEnum>(DataEntry.Inheritance, IfcReflectanceMethodEnum.NULL);
                return true;
            }
            // Without this branch ".." would fall through, parse as an empty name, and be reported
            // as Invalid.
            if(data == "..")
            {
                result = new Entry<IfcReflectanceMethodEnum>(DataEntry.Value, IfcReflectanceMethodEnum.NOTDEFINED);
                return true;
            }
            // The dot trim runs on the already whitespace-trimmed text, so ". X ." keeps its inner
            // spaces around X after the dots go.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcReflectanceMethodEnum value);
            result = new Entry<IfcReflectanceMethodEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Output for the reflectance method enum. Inheritance always becomes "*", whatever value
        /// the entry carries.
        /// </summary>
        public static string ToIfcString(this Entry<IfcReflectanceMethodEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Dots are added on both sides of the name, matching the form the parser
                    // strips with its dot trim.
                    return data.Value == IfcReflectanceMethodEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcReinforcingBarRoleEnum token. A true return means the entry's Data is Null,
        /// Inheritance or Value, never Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcReinforcingBarRoleEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcReinforcingBarRoleEnum>(DataEntry.Null, IfcReinforcingBarRoleEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcReinforcingBarRoleEnum>(DataEntry.Inheritance, IfcReinforcingBarRoleEnum.NULL);
                return true;
            }
            // NOTDEFINED is produced here without any name lookup, so this succeeds even if the
            // parsed name would be spelled differently.
            if(data == "..")
            {
                result = new Entry<IfcReinforcingBarRoleEnum>(DataEntry.Value, IfcReinforcingBarRoleEnum.NOTDEFINED);
                return true;
            }
            // Text that names no member, such as ".UNKNOWNNAME.", fails here and falls into the
            // Invalid result below.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcReinforcingBarRoleEnum value);
            result = new Entry<IfcReinforcingBarRoleEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes bar role entries. A round trip of "$" or "INLINE(-1)" gives "$", and a round trip
        /// of "*" gives "*".
        /// </summary>
        public static string ToIfcString(this Entry<IfcReinforcingBarRoleEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcReinforcingBarRoleEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcReinforcingBarSurfaceEnum token. It has no ".." branch, so a bare ".."
        /// returns false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcReinforcingBarSurfaceEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Inheritance, IfcReinforcingBarSurfaceEnum.NULL);
                return true;
            }
            // This is the only path for named values. Any surrounding dots, even mismatched ones
            // such as "X.", are removed before the lookup.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcReinforcingBarSurfaceEnum value);
            result = new Entry<IfcReinforcingBarSurfaceEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes bar surface entries. The parser never creates a Value entry holding NULL, but one
        /// built elsewhere is still written as "$".
        /// </summary>
        public static string ToIfcString(this Entry<IfcReinforcingBarSurfaceEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcReinforcingBarSurfaceEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcReinforcingBarTypeEnum token with the full set of special cases, including
        /// ".." as NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcReinforcingBarTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcReinforcingBarTypeEnum>(DataEntry.Null, IfcReinforcingBarTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcReinforcingBarTypeEnum>(DataEntry.Inheritance, IfcReinforcingBarTypeEnum.NULL);
                return true;
            }
            if(data == "..")
            {
                result = new Entry<IfcReinforcingBarTypeEnum>(DataEntry.Value, IfcReinforcingBarTypeEnum.NOTDEFINED);
                return true;
            }
            // The dot-stripped name must match a member of IfcReinforcingBarTypeEnum exactly,
            // including case.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcReinforcingBarTypeEnum value);
            result = new Entry<IfcReinforcingBarTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes bar type entries. Invalid input read earlier comes back as "ERROR", not as the
        /// text that was rejected.
        /// </summary>
        public static string ToIfcString(this Entry<IfcReinforcingBarTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcReinforcingBarTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcReinforcingMeshTypeEnum token. Returns false and an Invalid entry when the
        /// dot-stripped name is not recognised.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcReinforcingMeshTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcReinforcingMeshTypeEnum>(DataEntry.Null, IfcReinforcingMeshTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcReinforcingMeshTypeEnum>(DataEntry.Inheritance, IfcReinforcingMeshTypeEnum.NULL);
                return true;
            }
            // The comparison runs after whitespace trimming, so ". ." with an inner space does not
            // match and is handed to Enum.TryParse instead.
            if(data == "..")
            {
                result = new Entry<IfcReinforcingMeshTypeEnum>(DataEntry.Value, IfcReinforcingMeshTypeEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcReinforcingMeshTypeEnum value);
            result = new Entry<IfcReinforcingMeshTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes mesh type entries. Because the original token is not stored, "INLINE(-1)" input
        /// is written back as "$".
        /// </summary>
        public static string ToIfcString(this Entry<IfcReinforcingMeshTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcReinforcingMeshTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcRoleEnum token. There is no ".." branch for this type, so NOTDEFINED is
        /// reachable only when it is spelled out as a name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRoleEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRoleEnum>(DataEntry.Null, IfcRoleEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcRoleEnum>(DataEntry.Inheritance, IfcRoleEnum.NULL);
                return true;
            }
            // Example: ".A." trims to "A". If IfcRoleEnum declares A, the result is a Value entry
            // of A and the method returns true.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcRoleEnum value);
            result = new Entry<IfcRoleEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes role entries. Every branch returns a string, and none of them returns null.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRoleEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcRoleEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcRoofTypeEnum token. The ".." shortcut is present for this type.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRoofTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRoofTypeEnum>(DataEntry.Null, IfcRoofTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcRoofTypeEnum>(DataEntry.Inheritance, IfcRoofTypeEnum.NULL);
                return true;
            }
            // The shortcut returns a Value entry, not Null, so ToIfcString later writes the name
            // in dots rather than "$".
            if(data == "..")
            {
                result = new Entry<IfcRoofTypeEnum>(DataEntry.Value, IfcRoofTypeEnum.NOTDEFINED);
                return true;
            }
            // Whitespace between the dots and the name is not removed by the dot trim. Whether it
            // is accepted is left to Enum.TryParse.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcRoofTypeEnum value);
            result = new Entry<IfcRoofTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes roof type entries using the same four-way mapping as the other writers.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRoofTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcRoofTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcSanitaryTerminalTypeEnum token. The special tokens are checked before any
        /// name lookup.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSanitaryTerminalTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Null, IfcSanitaryTerminalTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Inheritance, IfcSanitaryTerminalTypeEnum.NULL);
                return true;
            }
            if(data == "..")
            {
                result = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Value, IfcSanitaryTerminalTypeEnum.NOTDEFINED);
                return true;
            }
            // When the lookup fails, value still holds the zero member. The Invalid flag on the
            // next line is what marks the entry as unusable.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcSanitaryTerminalTypeEnum value);
            result = new Entry<IfcSanitaryTerminalTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes sanitary terminal entries. A NULL value gives "$" whether Data is Null or Value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcSanitaryTerminalTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcSanitaryTerminalTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcSectionTypeEnum token. There is no ".." branch, so ".." gives false and an
        /// Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSectionTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcSectionTypeEnum>(DataEntry.Null, IfcSectionTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSectionTypeEnum>(DataEntry.Inheritance, IfcSectionTypeEnum.NULL);
                return true;
            }
            // Only names or numeric text that Enum.TryParse accepts produce a Value entry for this
            // type.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcSectionTypeEnum value);
            result = new Entry<IfcSectionTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes section type entries. Its output can be fed back to the parser, except "ERROR",
        /// which does not parse unless the enum declares that name.
        /// </summary>
        public static string ToIfcString(this Entry<IfcSectionTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcSectionTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcSensorTypeEnum token, including the ".." shortcut to NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSensorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcSensorTypeEnum>(DataEntry.Null, IfcSensorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSensorTypeEnum>(DataEntry.Inheritance, IfcSensorTypeEnum.NULL);
                return true;
            }
            if(data == "..")
            {
                result = new Entry<IfcSensorTypeEnum>(DataEntry.Value, IfcSensorTypeEnum.NOTDEFINED);
                return true;
            }
            // The parser returns the same boolean it stores as Value or Invalid, so the two can
            // never disagree.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcSensorTypeEnum value);
            result = new Entry<IfcSensorTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes sensor type entries. An entry made with the default DataEntry value takes the
        /// branch for that value, or "ERROR" if none matches.
        /// </summary>
        public static string ToIfcString(this Entry<IfcSensorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcSensorTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcSequenceEnum token. A result of true with a Value entry can hold NOTDEFINED
        /// from the ".." branch or any member that was looked up.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSequenceEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcSequenceEnum>(DataEntry.Null, IfcSequenceEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSequenceEnum>(DataEntry.Inheritance, IfcSequenceEnum.NULL);
                return true;
            }
            if(data == "..")
            {
                result = new Entry<IfcSequenceEnum>(DataEntry.Value, IfcSequenceEnum.NOTDEFINED);
                return true;
            }
            // A token of just "." or "..." also trims to an empty name and fails here. Only the
            // exact ".." is caught by the branch above.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcSequenceEnum value);
            result = new Entry<IfcSequenceEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes sequence entries by framing the member name in dots.
        /// </summary>
        public static string ToIfcString(this Entry<IfcSequenceEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcSequenceEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcShadingDeviceTypeEnum token with the ".." shortcut present.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcShadingDeviceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Null, IfcShadingDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Inheritance, IfcShadingDeviceTypeEnum.NULL);
                return true;
            }
            if(data == "..")
            {
                result = new Entry<IfcShadingDeviceTypeEnum>(DataEntry.Value, IfcShadingDeviceTypeEnum.NOTDEFINED);
                return true;
            }
            // Surrounding whitespace has already gone, so only dots are stripped here before the
            // lookup.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcShadingDeviceTypeEnum value);
            result = new Entry<IfcShadingDeviceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes shading device entries. The Value branch is the only one whose output depends on
        /// the stored value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcShadingDeviceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcShadingDeviceTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcSimplePropertyTemplateTypeEnum token. It has no ".." branch, so every named
        /// value must go through Enum.TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSimplePropertyTemplateTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcSimplePropertyTemplateTypeEnum>(DataEntry.Null, IfcSimplePropertyTemplateTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSimplePropertyTemplateTypeEnum>(DataEntry.Inheritance, IfcSimplePropertyTemplateTypeEnum.NULL);
                return true;
            }
            // Example: ".X." becomes "X". If no such member exists, the result is false with an
            // Invalid entry holding the zero value.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcSimplePropertyTemplateTypeEnum value);
            result = new Entry<IfcSimplePropertyTemplateTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes simple property template entries. A name is always wrapped as ".NAME.".
        /// </summary>
        public static string ToIfcString(this Entry<IfcSimplePropertyTemplateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcSimplePropertyTemplateTypeEnum.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcSIPrefix token. There is no ".." branch, so an empty prefix name is
        /// rejected.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSIPrefix> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcSIPrefix>(DataEntry.Null, IfcSIPrefix.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSIPrefix>(DataEntry.Inheritance, IfcSIPrefix.NULL);
                return true;
            }
            // The prefix name is looked up exactly as written once the dots are gone, with no case
            // folding.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcSIPrefix value);
            result = new Entry<IfcSIPrefix>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes SI prefix entries. A Value entry holding NULL is written as "$", as with every
        /// other type here.
        /// </summary>
        public static string ToIfcString(this Entry<IfcSIPrefix> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcSIPrefix.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parses an IfcSIUnitName token. It is the last of the 7 parsers here that lack the ".."
        /// shortcut.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcSIUnitName> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcSIUnitName>(DataEntry.Null, IfcSIUnitName.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcSIUnitName>(DataEntry.Inheritance, IfcSIUnitName.NULL);
                return true;
            }
            // A unit name that is not a member gives false and an Invalid entry. Callers must not
            // read Value as a real unit in that case.
            bool parsed = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcSIUnitName value);
            result = new Entry<IfcSIUnitName>(parsed ? DataEntry.Value : DataEntry.Invalid, value);
            return parsed;
        }
        
        /// <summary>
        /// Writes SI unit name entries. Together with the parser above, this maps "$", "*" and
        /// dot-framed names back to the same token forms.
        /// </summary>
        public static string ToIfcString(this Entry<IfcSIUnitName> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == IfcSIUnitName.NULL ? "$" : ("."+ data.Value.ToString() + "."); 
                default:
                case DataEntry.Invalid:
                    return "ERROR";
            }
        }
    }
}
