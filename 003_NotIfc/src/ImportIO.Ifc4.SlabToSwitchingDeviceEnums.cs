/*
 * Reads and writes Ifc4 enumeration tokens as text, with one pair of extension methods for each
 * enumeration type. Each TryFromIfcString overload trims the token and maps the placeholders "$",
 * "INLINE(-1)" and "*" onto the Null and Inheritance states of Entry. Where that case exists, it
 * also maps ".." onto NOTDEFINED; any other token has its dots stripped and goes to
 * System.Enum.TryParse. Each ToIfcString overload turns those states back into text, wrapping a
 * parsed name in dots and writing "ERROR" for anything it cannot express. The overloads share no
 * state, so they can be called in any order, and the compiler picks one by the type of the out
 * variable or of the Entry passed in.
 */
namespace NotIfc
{ 
    public static partial class ImportIO
    {
        #region IfcSlabTypeEnum
        /// <summary>
        /// Parses one token into an IfcSlabTypeEnum entry and reports whether the token was
        /// recognised. Placeholder tokens count as success even though they carry no real member. A
        /// caller selects this overload by declaring the out argument as
        /// Entry&lt;Ifc4.IfcSlabTypeEnum&gt;.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSlabTypeEnum> result)
        {
            // Whitespace is removed first so that " $ " still matches the placeholder checks
            // below. A null string throws here, because Trim is called on it directly.
            data = data.Trim();

            // Both spellings mean an absent value, so "INLINE(-1)" yields Data = Null with Value =
            // NULL. Writing that entry back gives "$", so the second spelling does not survive a
            // round trip.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSlabTypeEnum>(DataEntry.Null, Ifc4.IfcSlabTypeEnum.NULL);
                return true;
            }
            
            // An asterisk becomes the Inheritance state. The Value slot is filled with NULL only
            // because the Entry constructor requires a value.
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSlabTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSlabTypeEnum.NULL);
                return true;
            }

            // This check must come before the general parse. Trim('.') would reduce ".." to an
            // empty string, which Enum.TryParse rejects, so without this branch the token would
            // come back Invalid instead of NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSlabTypeEnum>(DataEntry.Value, Ifc4.IfcSlabTypeEnum.NOTDEFINED);
                return true;
            }

            // Trim('.') strips every leading and trailing dot, so ".NOTDEFINED." becomes
            // "NOTDEFINED" and parses. This TryParse overload compares names case-sensitively, so
            // ".notdefined." fails. A token made only of dots, such as "...", trims to nothing and
            // fails as well.
            var success = System.Enum.TryParse<Ifc4.IfcSlabTypeEnum>(data.Trim('.'), out var e);
            // On failure e holds the default value of the enumeration, the member whose underlying
            // value is zero. Callers must test Data rather than Value to recognise a failed parse.
            result = new Entry<Ifc4.IfcSlabTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            // This is the only line that can return false; every earlier branch has already
            // returned true.
            return success;
        }

        /// <summary>
        /// Turns an IfcSlabTypeEnum entry back into a token, reversing TryFromIfcString. It never
        /// produces ".." or "INLINE(-1)"; those inputs come back out as ".NOTDEFINED." and "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSlabTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry holding NULL, as produced by parsing ".NULL.", is written as
                    // "$" rather than ".NULL.". Any other member is wrapped in dots, so NOTDEFINED
                    // becomes ".NOTDEFINED.".
                    return data.Value == Ifc4.IfcSlabTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                // Invalid entries, and any DataEntry value not listed above, share the "ERROR"
                // marker, so an unexpected state still yields a string instead of an exception.
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSolarDeviceTypeEnum
        /// <summary>
        /// Parses a token into an IfcSolarDeviceTypeEnum entry, checking in order the null
        /// placeholders, the asterisk, the empty enumeration "..", and finally the member name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSolarDeviceTypeEnum> result)
        {
            data = data.Trim();

            // For example, "  $" trims to "$", giving Data = Null and a return of true without
            // consulting Enum.TryParse.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSolarDeviceTypeEnum>(DataEntry.Null, Ifc4.IfcSolarDeviceTypeEnum.NULL);
                return true;
            }
            
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSolarDeviceTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSolarDeviceTypeEnum.NULL);
                return true;
            }
            
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSolarDeviceTypeEnum>(DataEntry.Value, Ifc4.IfcSolarDeviceTypeEnum.NOTDEFINED);
                return true;
            }

            // For example, "NOTDEFINED" without dots also parses, because Trim('.') leaves a
            // dot-free name unchanged; the surrounding dots are therefore optional on input.
            var success = System.Enum.TryParse<Ifc4.IfcSolarDeviceTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcSolarDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSolarDeviceTypeEnum entry. Round trip example: parsing ".." gives Value =
        /// NOTDEFINED, and this method then writes ".NOTDEFINED.".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSolarDeviceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A NULL member is written as the placeholder "$", so re-parsing the output
                    // yields Data = Null, not Data = Value.
                    return data.Value == Ifc4.IfcSolarDeviceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSpaceHeaterTypeEnum
        /// <summary>
        /// Parses a token into an IfcSpaceHeaterTypeEnum entry; the return value is false only when
        /// the name lookup fails.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSpaceHeaterTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Null, Ifc4.IfcSpaceHeaterTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSpaceHeaterTypeEnum.NULL);
                return true;
            }
            // Example: "..", with or without surrounding spaces, gives Data = Value and Value =
            // NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceHeaterTypeEnum.NOTDEFINED);
                return true;
            }

            // Example: ".NOTDEFINED" with only a leading dot still parses, since Trim('.') removes
            // dots from either end independently.
            var success = System.Enum.TryParse<Ifc4.IfcSpaceHeaterTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcSpaceHeaterTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSpaceHeaterTypeEnum entry. The Inheritance state always becomes "*",
        /// whatever is stored in Value.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSpaceHeaterTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcSpaceHeaterTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSpaceTypeEnum
        /// <summary>
        /// Parses a token into an IfcSpaceTypeEnum entry, with the same placeholder handling as the
        /// overloads above.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSpaceTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSpaceTypeEnum>(DataEntry.Null, Ifc4.IfcSpaceTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSpaceTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSpaceTypeEnum.NULL);
                return true;
            }

            // ".." must be checked before the dot-stripping parse below; otherwise it would reach
            // Enum.TryParse as an empty name and fail.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSpaceTypeEnum>(DataEntry.Value, Ifc4.IfcSpaceTypeEnum.NOTDEFINED);
                return true;
            }

            var success = System.Enum.TryParse<Ifc4.IfcSpaceTypeEnum>(data.Trim('.'), out var e);
            // Example: ".XYZ." is not an IfcSpaceTypeEnum member here, so Data = Invalid and the
            // method returns false; ToIfcString later writes such an entry as "ERROR".
            result = new Entry<Ifc4.IfcSpaceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSpaceTypeEnum entry. A Null entry becomes "$" without reading Value.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSpaceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcSpaceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSpatialZoneTypeEnum
        /// <summary>
        /// Parses a token into an IfcSpatialZoneTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSpatialZoneTypeEnum> result)
        {
            data = data.Trim();

            // The equality tests are exact and case-sensitive, so "inline(-1)" does not count as a
            // null placeholder and falls through to the name lookup.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSpatialZoneTypeEnum>(DataEntry.Null, Ifc4.IfcSpatialZoneTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSpatialZoneTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSpatialZoneTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSpatialZoneTypeEnum>(DataEntry.Value, Ifc4.IfcSpatialZoneTypeEnum.NOTDEFINED);
                return true;
            }

            // After the special tokens, only a member name remains to be tried; an empty token
            // such as "" or "   " reaches this point and fails.
            var success = System.Enum.TryParse<Ifc4.IfcSpatialZoneTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcSpatialZoneTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSpatialZoneTypeEnum entry. Value is read only in the Value case.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSpatialZoneTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcSpatialZoneTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStackTerminalTypeEnum
        /// <summary>
        /// Parses a token into an IfcStackTerminalTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStackTerminalTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Null, Ifc4.IfcStackTerminalTypeEnum.NULL);
                return true;
            }

            // "*" is matched only after trimming, so " * " is also treated as Inheritance.
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Inheritance, Ifc4.IfcStackTerminalTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcStackTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcStackTerminalTypeEnum.NOTDEFINED);
                return true;
            }

            // Example: ".NULL." parses to the NULL member with Data = Value and returns true;
            // ToIfcString writes that entry back as "$".
            var success = System.Enum.TryParse<Ifc4.IfcStackTerminalTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStackTerminalTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStackTerminalTypeEnum entry, choosing the text from Data first and looking
        /// at Value only for Data = Value.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStackTerminalTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStackTerminalTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStairFlightTypeEnum
        /// <summary>
        /// Parses a token into an IfcStairFlightTypeEnum entry; a true result means Data is Null,
        /// Inheritance or Value, and a false result means it is Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStairFlightTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStairFlightTypeEnum>(DataEntry.Null, Ifc4.IfcStairFlightTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStairFlightTypeEnum>(DataEntry.Inheritance, Ifc4.IfcStairFlightTypeEnum.NULL);
                return true;
            }

            // The empty enumeration token is treated as a real value, NOTDEFINED, rather than as
            // Null.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcStairFlightTypeEnum>(DataEntry.Value, Ifc4.IfcStairFlightTypeEnum.NOTDEFINED);
                return true;
            }

            // Example: "..NOTDEFINED.." loses every outer dot, leaving "NOTDEFINED", so it parses
            // the same as ".NOTDEFINED.".
            var success = System.Enum.TryParse<Ifc4.IfcStairFlightTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStairFlightTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStairFlightTypeEnum entry; for a member other than NULL the output is the
        /// member name framed by single dots.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStairFlightTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStairFlightTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStairTypeEnum
        /// <summary>
        /// Parses a token into an IfcStairTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStairTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStairTypeEnum>(DataEntry.Null, Ifc4.IfcStairTypeEnum.NULL);
                return true;
            }
            
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStairTypeEnum>(DataEntry.Inheritance, Ifc4.IfcStairTypeEnum.NULL);
                return true;
            }
            
            // Example: ".." gives NOTDEFINED and true, while "..." skips this branch, trims to
            // nothing and comes back Invalid with false.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcStairTypeEnum>(DataEntry.Value, Ifc4.IfcStairTypeEnum.NOTDEFINED);
                return true;
            }

            // Dots inside the token are left alone by Trim('.'), so ".A.B." becomes "A.B", which
            // is not a valid member name.
            var success = System.Enum.TryParse<Ifc4.IfcStairTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStairTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStairTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStairTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStairTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStateEnum
        /// <summary>
        /// Parses a token into an IfcStateEnum entry. Unlike most overloads here, it has no branch
        /// for "..".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStateEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStateEnum>(DataEntry.Null, Ifc4.IfcStateEnum.NULL);
                return true;
            }

            // No ".." check follows, so ".." trims to an empty string below, giving Data =
            // Invalid, a return of false, and later the output "ERROR".
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStateEnum>(DataEntry.Inheritance, Ifc4.IfcStateEnum.NULL);
                return true;
            }

            // Only named members such as ".NULL." or other IfcStateEnum names succeed here.
            var success = System.Enum.TryParse<Ifc4.IfcStateEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStateEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStateEnum entry. Because the parser never produces NOTDEFINED from "..",
        /// the only Value outputs are dotted names or "$" for NULL.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStateEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStateEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStructuralCurveActivityTypeEnum
        /// <summary>
        /// Parses a token into an IfcStructuralCurveActivityTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStructuralCurveActivityTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStructuralCurveActivityTypeEnum>(DataEntry.Null, Ifc4.IfcStructuralCurveActivityTypeEnum.NULL);
                return true;
            }
            
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStructuralCurveActivityTypeEnum>(DataEntry.Inheritance, Ifc4.IfcStructuralCurveActivityTypeEnum.NULL);
                return true;
            }
            
            // Example: " .. " trims to "..", giving Value = NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcStructuralCurveActivityTypeEnum>(DataEntry.Value, Ifc4.IfcStructuralCurveActivityTypeEnum.NOTDEFINED);
                return true;
            }

            // Example: "NOTDEFINED." parses, because the trailing dot is stripped just like a
            // leading one.
            var success = System.Enum.TryParse<Ifc4.IfcStructuralCurveActivityTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStructuralCurveActivityTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStructuralCurveActivityTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStructuralCurveActivityTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStructuralCurveActivityTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStructuralCurveMemberTypeEnum
        /// <summary>
        /// Parses a token into an IfcStructuralCurveMemberTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStructuralCurveMemberTypeEnum> result)
        {
            data = data.Trim();

            // Example: "INLINE(-1)" gives Data = Null and returns true, even though the token is
            // not a dotted enumeration.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Null, Ifc4.IfcStructuralCurveMemberTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Inheritance, Ifc4.IfcStructuralCurveMemberTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcStructuralCurveMemberTypeEnum>(DataEntry.Value, Ifc4.IfcStructuralCurveMemberTypeEnum.NOTDEFINED);
                return true;
            }

            // On a failed lookup, the Entry still receives e, which holds the enumeration's zero
            // value rather than NULL.
            var success = System.Enum.TryParse<Ifc4.IfcStructuralCurveMemberTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStructuralCurveMemberTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStructuralCurveMemberTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStructuralCurveMemberTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStructuralCurveMemberTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStructuralSurfaceActivityTypeEnum
        /// <summary>
        /// Parses a token into an IfcStructuralSurfaceActivityTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, Ifc4.IfcStructuralSurfaceActivityTypeEnum.NULL);
                return true;
            }
            
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Inheritance, Ifc4.IfcStructuralSurfaceActivityTypeEnum.NULL);
                return true;
            }
            
            // This branch maps ".." to NOTDEFINED before the dots would be stripped away.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Value, Ifc4.IfcStructuralSurfaceActivityTypeEnum.NOTDEFINED);
                return true;
            }

            // Example: ".NOTDEFINED." gives Data = Value, Value = NOTDEFINED and true, the same
            // entry that ".." produces.
            var success = System.Enum.TryParse<Ifc4.IfcStructuralSurfaceActivityTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStructuralSurfaceActivityTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStructuralSurfaceActivityTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStructuralSurfaceActivityTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcStructuralSurfaceMemberTypeEnum
        /// <summary>
        /// Parses a token into an IfcStructuralSurfaceMemberTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Null, Ifc4.IfcStructuralSurfaceMemberTypeEnum.NULL);
                return true;
            }

            // The Inheritance entry carries NULL as a filler; ToIfcString ignores Value for this
            // state.
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Inheritance, Ifc4.IfcStructuralSurfaceMemberTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Value, Ifc4.IfcStructuralSurfaceMemberTypeEnum.NOTDEFINED);
                return true;
            }

            // Whitespace between the dots and the name is not removed by the earlier Trim, which
            // only acted on the ends of the whole token.
            var success = System.Enum.TryParse<Ifc4.IfcStructuralSurfaceMemberTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcStructuralSurfaceMemberTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcStructuralSurfaceMemberTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSubContractResourceTypeEnum
        /// <summary>
        /// Parses a token into an IfcSubContractResourceTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSubContractResourceTypeEnum> result)
        {
            data = data.Trim();

            // Example: "$" gives Data = Null and Value = NULL, with a return of true.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSubContractResourceTypeEnum>(DataEntry.Null, Ifc4.IfcSubContractResourceTypeEnum.NULL);
                return true;
            }
            
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSubContractResourceTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSubContractResourceTypeEnum.NULL);
                return true;
            }
            
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSubContractResourceTypeEnum>(DataEntry.Value, Ifc4.IfcSubContractResourceTypeEnum.NOTDEFINED);
                return true;
            }

            // Example: an unknown name gives Data = Invalid and false; the out entry is still
            // assigned, so callers may inspect it.
            var success = System.Enum.TryParse<Ifc4.IfcSubContractResourceTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcSubContractResourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSubContractResourceTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSubContractResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcSubContractResourceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSurfaceFeatureTypeEnum
        /// <summary>
        /// Parses a token into an IfcSurfaceFeatureTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSurfaceFeatureTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSurfaceFeatureTypeEnum>(DataEntry.Null, Ifc4.IfcSurfaceFeatureTypeEnum.NULL);
                return true;
            }
            
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSurfaceFeatureTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSurfaceFeatureTypeEnum.NULL);
                return true;
            }
            
            // Example: ".." gives NOTDEFINED, and writing that entry produces ".NOTDEFINED.".
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSurfaceFeatureTypeEnum>(DataEntry.Value, Ifc4.IfcSurfaceFeatureTypeEnum.NOTDEFINED);
                return true;
            }

            // The name lookup runs only after all special tokens have been ruled out.
            var success = System.Enum.TryParse<Ifc4.IfcSurfaceFeatureTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcSurfaceFeatureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSurfaceFeatureTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSurfaceFeatureTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcSurfaceFeatureTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSurfaceSide
        /// <summary>
        /// Parses a token into an IfcSurfaceSide entry. Like the IfcStateEnum overload, it has no
        /// ".." branch.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSurfaceSide> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSurfaceSide>(DataEntry.Null, Ifc4.IfcSurfaceSide.NULL);
                return true;
            }

            // With no ".." branch after this one, ".." reaches TryParse as an empty name and is
            // reported as Invalid with false.
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSurfaceSide>(DataEntry.Inheritance, Ifc4.IfcSurfaceSide.NULL);
                return true;
            }

            // Only dotted or bare IfcSurfaceSide member names succeed here.
            var success = System.Enum.TryParse<Ifc4.IfcSurfaceSide>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcSurfaceSide>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSurfaceSide entry; an Invalid entry, such as one parsed from "..", becomes
        /// "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSurfaceSide> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value == Ifc4.IfcSurfaceSide.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion

        #region IfcSwitchingDeviceTypeEnum
        /// <summary>
        /// Parses a token into an IfcSwitchingDeviceTypeEnum entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcSwitchingDeviceTypeEnum> result)
        {
            data = data.Trim();

            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Null, Ifc4.IfcSwitchingDeviceTypeEnum.NULL);
                return true;
            }
            
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Inheritance, Ifc4.IfcSwitchingDeviceTypeEnum.NULL);
                return true;
            }
            
            // Example: ".." gives Value = NOTDEFINED and true.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcSwitchingDeviceTypeEnum>(DataEntry.Value, Ifc4.IfcSwitchingDeviceTypeEnum.NOTDEFINED);
                return true;
            }

            // Example: "$ " has already matched the null branch after trimming, so only real names
            // reach this lookup.
            var success = System.Enum.TryParse<Ifc4.IfcSwitchingDeviceTypeEnum>(data.Trim('.'), out var e);
            result = new Entry<Ifc4.IfcSwitchingDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, e);

            return success;
        }

        /// <summary>
        /// Writes an IfcSwitchingDeviceTypeEnum entry back to a token.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4.IfcSwitchingDeviceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Example: NOTDEFINED gives ".NOTDEFINED." and NULL gives "$".
                    return data.Value == Ifc4.IfcSwitchingDeviceTypeEnum.NULL ? "$" : $".{data.Value.ToString()}.";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }
        #endregion
    }
}
