/*
 * Converts between text tokens such as ".NAME." and Entry values that wrap Ifc4x3Add2
 * enumerations, through extension overloads on string and on Entry<T> chosen by the enum type.
 * Parsing trims whitespace and maps "$" and "INLINE(-1)" to a Null entry, "*" to an Inheritance
 * entry and the empty literal ".." to NOTDEFINED. Any other token has its dots stripped and the
 * remaining name passed to Enum.TryParse. Writing switches on the entry's DataEntry tag and puts
 * the enum name back between dots. The methods share no state and need no call order, but a parse
 * followed by a write does not always return the original text: ".." comes back as ".NOTDEFINED.",
 * ".NULL." comes back as "$", and an Invalid entry is written as "ERROR".
 */
#pragma warning disable CS0219, CS8600, CS8602, CS8604, CS8721
using System;
using NotIfc;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Parses one attribute token into an Entry and reports whether it was understood. The
        /// order of checks matters: "$", "*" and ".." must be caught before the dot-stripping
        /// parse, because stripping ".." leaves an empty string that TryParse rejects. Example: "
        /// .NOTDEFINED.  " trims to ".NOTDEFINED.", strips to "NOTDEFINED", and yields a Value
        /// entry holding NOTDEFINED with a result of true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum> result)
        {
            // Surrounding whitespace is dropped first so every comparison below sees the bare
            // token. The data string must not be null, since calling Trim on a null instance
            // throws before any check runs.
            data = data.Trim();
            // Both the unset marker and the INLINE(-1) form become a Null entry carrying the NULL
            // member, and both count as success.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDistributionBoardTypeEnum.NULL);
                return true;
            }

            // The "*" token becomes an Inheritance entry. Its value is set to NULL because no enum
            // member is read from the token.
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDistributionBoardTypeEnum.NULL);
                return true;
            }

            // An empty enum literal is taken as the real member NOTDEFINED with a Value tag, not
            // as a Null entry.
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDistributionBoardTypeEnum.NOTDEFINED);
                return true;
            }

            // Trim('.') removes every leading and trailing dot, so ".X." and "..X.." both reach
            // TryParse as "X", while a lone "." becomes empty and fails. This generic TryParse
            // overload is case-sensitive and also accepts numeric text, so ".2." yields underlying
            // value 2 whether or not a member has that value.
            if (!Enum.TryParse<Ifc4x3Add2.IfcDistributionBoardTypeEnum>(data.Trim('.'), out var enumData))
            {
                // When TryParse fails it leaves enumData at the enum's default value, and the
                // Invalid entry carries that value. Callers should test the false result or the
                // Invalid tag rather than read the value.
                result = new Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                // Any name found in the enum lands here as a Value entry, including a dotted
                // ".NULL.", which is therefore tagged Value rather than Null.
                result = new Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Writes an entry back as a token by switching on its DataEntry tag. Example: a Value
        /// entry holding NOTDEFINED gives ".NOTDEFINED.", and a Null entry gives "$" whatever value
        /// it stores.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDistributionBoardTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // A Value tag whose value is NULL is written as "$", the same as a Null entry, so
                // parsing ".NULL." and writing the result back produces "$". Any other member is
                // written as its name wrapped in dots.
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDistributionBoardTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                // Invalid, and any tag not listed above, falls through to the literal "ERROR".
                // Output built from an entry that failed to parse must therefore be checked for
                // this text.
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Applies the same token rules to IfcDistributionChamberElementTypeEnum. A "$" token is a
        /// successful Null result, not a parse failure, so callers must read the tag as well as the
        /// boolean.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDistributionChamberElementTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDistributionChamberElementTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDistributionChamberElementTypeEnum.NOTDEFINED);
                return true;
            }

            // The comparisons above are exact, so a token like " * " only matches "*" because of
            // the earlier Trim. Dotted text that is none of the special tokens always ends up at
            // this TryParse.
            if (!Enum.TryParse<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// An Inheritance entry is written as "*" no matter what value it stores, matching the
        /// parser, which stores NULL for that tag.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDistributionChamberElementTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example for ports: "*" returns true with an Inheritance entry holding NULL.
        /// ".NOTDEFINED." returns true with a Value entry holding NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDistributionPortTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDistributionPortTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDistributionPortTypeEnum.NOTDEFINED);
                return true;
            }

            // TryParse also accepts comma-separated names: ".A,B." succeeds when both names exist,
            // and the resulting value is their underlying values OR-ed together.
            if (!Enum.TryParse<Ifc4x3Add2.IfcDistributionPortTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Example: a Value entry holding NOTDEFINED writes ".NOTDEFINED.". An entry tagged Invalid
        /// writes "ERROR", even though it carries a value.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDistributionPortTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDistributionPortTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// The INLINE(-1) comparison is exact and case-sensitive. "inline(-1)" therefore skips the
        /// Null branch, passes through Trim('.') unchanged, fails TryParse, and returns false with
        /// an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDistributionSystemEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionSystemEnum>(DataEntry.Null, Ifc4x3Add2.IfcDistributionSystemEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionSystemEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDistributionSystemEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionSystemEnum>(DataEntry.Value, Ifc4x3Add2.IfcDistributionSystemEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDistributionSystemEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionSystemEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDistributionSystemEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// The name comes from Enum.ToString, which gives the member name for a defined value. A
        /// value with no named member is written as its number, for example ".2.".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDistributionSystemEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDistributionSystemEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example: the token "." is not "..", so it reaches TryParse as an empty string and
        /// returns false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum>(DataEntry.Null, Ifc4x3Add2.IfcDocumentConfidentialityEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDocumentConfidentialityEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum>(DataEntry.Value, Ifc4x3Add2.IfcDocumentConfidentialityEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDocumentConfidentialityEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Only the tag decides the Null and Inheritance cases, so a Null entry holding NOTDEFINED
        /// is still written as "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDocumentConfidentialityEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDocumentConfidentialityEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example: "...NOTDEFINED..." loses all outer dots to Trim('.') and parses as NOTDEFINED
        /// with a Value tag. The number of dots on either side is not checked.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDocumentStatusEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentStatusEnum>(DataEntry.Null, Ifc4x3Add2.IfcDocumentStatusEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentStatusEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDocumentStatusEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentStatusEnum>(DataEntry.Value, Ifc4x3Add2.IfcDocumentStatusEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDocumentStatusEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentStatusEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDocumentStatusEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Writing does not restore the empty literal: an entry parsed from ".." holds NOTDEFINED
        /// and comes back as ".NOTDEFINED.".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDocumentStatusEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDocumentStatusEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Parsing is case-sensitive: ".notdefined." does not match NOTDEFINED, so this returns
        /// false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum>(DataEntry.Null, Ifc4x3Add2.IfcDoorPanelOperationEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDoorPanelOperationEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum>(DataEntry.Value, Ifc4x3Add2.IfcDoorPanelOperationEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDoorPanelOperationEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Null and Inheritance entries are written without dots. Only the Value case wraps its
        /// output as ".NAME.".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDoorPanelOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDoorPanelOperationEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example: " $ " trims to "$" and returns true with a Null entry holding NULL. Nothing
        /// after the first match is evaluated.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum>(DataEntry.Null, Ifc4x3Add2.IfcDoorPanelPositionEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDoorPanelPositionEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum>(DataEntry.Value, Ifc4x3Add2.IfcDoorPanelPositionEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDoorPanelPositionEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Example: an entry tagged Value with NULL writes "$", so a null attribute can be
        /// represented by either tag with the same output.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDoorPanelPositionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDoorPanelPositionEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Each early return sets result before returning, which satisfies the out parameter on
        /// every path, including failure.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDoorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDoorTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDoorTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDoorTypeEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDoorTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// A Value entry is written by name, so the output depends only on the enum member names,
        /// not on their numeric values.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDoorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDoorTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example: "*" becomes Inheritance with NULL. If the same token arrives as ".*.", the dots
        /// are stripped, TryParse rejects "*", and the result is Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum>(DataEntry.Null, Ifc4x3Add2.IfcDoorTypeOperationEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDoorTypeOperationEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum>(DataEntry.Value, Ifc4x3Add2.IfcDoorTypeOperationEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDoorTypeOperationEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// The "ERROR" text is returned rather than thrown, so a writer that joins tokens keeps
        /// running and the marker ends up in its output.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDoorTypeOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDoorTypeOperationEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example: ".NULL." strips to "NULL" and parses to a Value entry holding NULL. It is not
        /// treated like "$", even though both later write as "$".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDuctFittingTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDuctFittingTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDuctFittingTypeEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDuctFittingTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Example: a Value entry holding NOTDEFINED writes ".NOTDEFINED."; an Inheritance entry
        /// writes "*".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDuctFittingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDuctFittingTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Trimming whitespace happens once, before the dot strip, so spaces left between the dots
        /// and the name are not removed by the Trim call.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDuctSegmentTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDuctSegmentTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDuctSegmentTypeEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDuctSegmentTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// The NULL check runs only in the Value case. An Inheritance entry holding NULL is still
        /// written as "*".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDuctSegmentTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example: "..." is not "..", so Trim('.') empties it, TryParse fails, and the result is
        /// false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcDuctSilencerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSilencerTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcDuctSilencerTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSilencerTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcDuctSilencerTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSilencerTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcDuctSilencerTypeEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcDuctSilencerTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSilencerTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcDuctSilencerTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Example: Null gives "$", Inheritance gives "*", and Value NOTDEFINED gives
        /// ".NOTDEFINED.". Every other tag gives "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcDuctSilencerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcDuctSilencerTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example for cuts: "INLINE(-1)" gives a Null entry with NULL and true, exactly as "$"
        /// does.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcEarthworksCutTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcEarthworksCutTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcEarthworksCutTypeEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcEarthworksCutTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// Writers never produce ".." or "INLINE(-1)". Those tokens are accepted only on input.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcEarthworksCutTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcEarthworksCutTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example for fills: ".NOTDEFINED." and ".." both yield a Value entry holding NOTDEFINED,
        /// so the two spellings cannot be told apart after parsing.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcEarthworksFillTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcEarthworksFillTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcEarthworksFillTypeEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcEarthworksFillTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
        
        /// <summary>
        /// The returned string contains no surrounding whitespace, even if the parsed token had
        /// some.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == Ifc4x3Add2.IfcEarthworksFillTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example for appliances: "  *  " trims to "*" and returns true with an Inheritance entry,
        /// and ".notdefined." returns false with an Invalid entry because the parse is
        /// case-sensitive.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcElectricApplianceTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcElectricApplianceTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcElectricApplianceTypeEnum.NOTDEFINED);
                return true;
            }

            if (!Enum.TryParse<Ifc4x3Add2.IfcElectricApplianceTypeEnum>(data.Trim('.'), out var enumData))
            {
                result = new Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum>(DataEntry.Invalid, enumData);
                return false;
            }
            else
            {
                result = new Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum>(DataEntry.Value, enumData);
                return true;
            }
        }
    }
}
