/*
 * Converts between the text tokens of an IFC-style exchange file and Entry<T> wrappers, which hold
 * a DataEntry state plus a value, for a run of Ifc4 enumeration types. Each enum gets a pair of
 * extension overloads: TryFromIfcString reads a token into an entry, and ToIfcString writes an
 * entry back as a token. Reading recognises the null markers "$" and "INLINE(-1)", the inheritance
 * marker "*", and a dot-wrapped member name such as ".NAME.". Most enums also read the bare ".."
 * as NOTDEFINED. Writing produces "$", "*", ".NAME." or "ERROR", so a round trip gives back the
 * same state, though not always the same text.
 */
using System;
using NotIfc.Ifc4;
namespace NotIfc
{
    public static partial class ImportIO
    {


        /// <summary>
        /// Parses one token into an entry and returns true when the token was understood. The
        /// caller picks the enum by the type of its out variable, because the overloads differ only
        /// in that parameter. The special markers are checked first, and only after that does the
        /// method try to read a member name. A null string throws at the Trim call, because the
        /// extension method is entered with a null receiver.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcLightEmissionSourceEnum> result)
        {
            // Trims surrounding whitespace so that tokens cut from a parameter list, such as " .X.
            // ", still match the exact comparisons below.
            data = data.Trim();
            // Both null markers produce the same Null entry with NULL as the stored value, so the
            // caller cannot later tell which marker was in the text.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcLightEmissionSourceEnum>(DataEntry.Null, IfcLightEmissionSourceEnum.NULL);
                return true;
            }
            // An inherited attribute also stores NULL as its value; only the DataEntry state
            // records that the marker was "*".
            if (data == "*")
            {
                result = new Entry<IfcLightEmissionSourceEnum>(DataEntry.Inheritance, IfcLightEmissionSourceEnum.NULL);
                return true;
            }
            // This case has to come before the generic parse. Trimming the dots from ".." leaves
            // no name, so Enum.TryParse would fail and the token would count as Invalid instead of
            // NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<IfcLightEmissionSourceEnum>(DataEntry.Value, IfcLightEmissionSourceEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') removes every leading and trailing dot, so ".X.", "X" and "..X.." all
            // reach TryParse as "X". This overload of Enum.TryParse is case-sensitive, which means
            // ".x." fails when the member is X. It also accepts numeric text, so ".3." yields the
            // value 3 even if no member has that number.
            var success = Enum.TryParse(data.Trim('.'), out IfcLightEmissionSourceEnum v);
            // When parsing fails, v holds the enum's default (zero) value. The result is marked
            // Invalid and false is returned, so callers must check the return value or the state
            // rather than rely on Value.
            result = new Entry<IfcLightEmissionSourceEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes an entry as a token by switching on its state alone. The marker tokens ignore the
        /// stored value, so an Inheritance entry is written as "*" whatever enum value it carries.
        /// </summary>
        public static string ToIfcString(this Entry<IfcLightEmissionSourceEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry that holds NULL is written as "$", the same token as a Null
                    // entry. For example, reading ".NULL." gives Value/NULL, and writing that
                    // entry produces "$". Any other member becomes ".NAME.", which is the form the
                    // reader accepts.
                    return data.Value != IfcLightEmissionSourceEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                // Invalid entries and any state this switch does not list both write the literal
                // "ERROR". The reader does not accept "ERROR" as a marker, so it only parses back
                // if an enum happens to have a member of that name.
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Same grammar as the other overloads in this file. Trace: "  ..  " is trimmed to "..",
        /// matches the NOTDEFINED branch, and returns true with a Value entry; a reader never sees
        /// an Invalid state for that token.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcLightFixtureTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcLightFixtureTypeEnum>(DataEntry.Null, IfcLightFixtureTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcLightFixtureTypeEnum>(DataEntry.Inheritance, IfcLightFixtureTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcLightFixtureTypeEnum>(DataEntry.Value, IfcLightFixtureTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace: ".NOTDEFINED." loses its dots and parses by name, giving the same entry as
            // the ".." shortcut above. Both spellings are therefore read as one value.
            var success = Enum.TryParse(data.Trim('.'), out IfcLightFixtureTypeEnum v);
            result = new Entry<IfcLightFixtureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Round trip for this enum: "INLINE(-1)" is read as Null and written back as "$", and ".."
        /// is read as NOTDEFINED and written back as ".NOTDEFINED.". Code that compares text before
        /// and after must allow for this.
        /// </summary>
        public static string ToIfcString(this Entry<IfcLightFixtureTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcLightFixtureTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Follows the same order of checks: null markers, then inheritance, then "..", then a
        /// name. A token such as "#12" reaches TryParse as "#12", fails, and is returned as Invalid
        /// with false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcLoadGroupTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcLoadGroupTypeEnum>(DataEntry.Null, IfcLoadGroupTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcLoadGroupTypeEnum>(DataEntry.Inheritance, IfcLoadGroupTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcLoadGroupTypeEnum>(DataEntry.Value, IfcLoadGroupTypeEnum.NOTDEFINED);
                return true;
            }
            // Text with a dot inside, such as ".A.B.", is trimmed only at its ends to "A.B", which
            // names no member and fails.
            var success = Enum.TryParse(data.Trim('.'), out IfcLoadGroupTypeEnum v);
            result = new Entry<IfcLoadGroupTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// A Value entry built in code with a numeric value that no member has is written using the
        /// enum's ToString, which gives digits, so 3 would be written as ".3.". The reader accepts
        /// that token again as the number 3.
        /// </summary>
        public static string ToIfcString(this Entry<IfcLoadGroupTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcLoadGroupTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Unlike most overloads here, this one has no ".." branch. That token reaches TryParse as
        /// an empty name, fails, and comes back as Invalid with false rather than as NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcLogicalOperatorEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcLogicalOperatorEnum>(DataEntry.Null, IfcLogicalOperatorEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcLogicalOperatorEnum>(DataEntry.Inheritance, IfcLogicalOperatorEnum.NULL);
                return true;
            }
            // Because ".." is not handled above, only a dotted or bare member name, or numeric
            // text, can give this enum a Value state.
            var success = Enum.TryParse(data.Trim('.'), out IfcLogicalOperatorEnum v);
            result = new Entry<IfcLogicalOperatorEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writing follows the same rules as for the other enums. A Value entry holding NULL is
        /// written as "$", so it reads back as a Null entry rather than a Value entry.
        /// </summary>
        public static string ToIfcString(this Entry<IfcLogicalOperatorEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcLogicalOperatorEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Trace: ".bolt." with lower-case letters fails the case-sensitive parse unless a member
        /// is spelled exactly that way. The entry is then Invalid and the method returns false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcMechanicalFastenerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcMechanicalFastenerTypeEnum>(DataEntry.Null, IfcMechanicalFastenerTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcMechanicalFastenerTypeEnum>(DataEntry.Inheritance, IfcMechanicalFastenerTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcMechanicalFastenerTypeEnum>(DataEntry.Value, IfcMechanicalFastenerTypeEnum.NOTDEFINED);
                return true;
            }
            // TryParse also accepts comma-separated names, for example "A, B". For an enum that is
            // not a flags type this still combines the numeric values, so the stored value may
            // name no single member.
            var success = Enum.TryParse(data.Trim('.'), out IfcMechanicalFastenerTypeEnum v);
            result = new Entry<IfcMechanicalFastenerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Only the Value state looks at the stored enum value. Null, Inheritance and Invalid
        /// entries are written from their state alone.
        /// </summary>
        public static string ToIfcString(this Entry<IfcMechanicalFastenerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcMechanicalFastenerTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// The result is assigned on every path before the method returns, as an out parameter
        /// requires, so callers can read it even when false comes back.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcMedicalDeviceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcMedicalDeviceTypeEnum>(DataEntry.Null, IfcMedicalDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcMedicalDeviceTypeEnum>(DataEntry.Inheritance, IfcMedicalDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcMedicalDeviceTypeEnum>(DataEntry.Value, IfcMedicalDeviceTypeEnum.NOTDEFINED);
                return true;
            }
            // On a successful parse the state is Value and the method returns true; these are the
            // only two outcomes of this last step.
            var success = Enum.TryParse(data.Trim('.'), out IfcMedicalDeviceTypeEnum v);
            result = new Entry<IfcMedicalDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Trace: a Value entry holding NOTDEFINED is written as ".NOTDEFINED."; only the NULL
        /// member is turned into "$".
        /// </summary>
        public static string ToIfcString(this Entry<IfcMedicalDeviceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcMedicalDeviceTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// The markers are compared after trimming and are case-sensitive, so "inline(-1)" is not a
        /// null marker. It falls through to the name parse and fails.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcMemberTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcMemberTypeEnum>(DataEntry.Null, IfcMemberTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcMemberTypeEnum>(DataEntry.Inheritance, IfcMemberTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcMemberTypeEnum>(DataEntry.Value, IfcMemberTypeEnum.NOTDEFINED);
                return true;
            }
            // A token made only of dots, such as "...", is caught by none of the checks above
            // because it is not exactly "..". Trimming it leaves an empty name, so it comes back
            // as Invalid.
            var success = Enum.TryParse(data.Trim('.'), out IfcMemberTypeEnum v);
            result = new Entry<IfcMemberTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// "ERROR" is written for the Invalid state and also for any DataEntry value outside the
        /// three listed cases.
        /// </summary>
        public static string ToIfcString(this Entry<IfcMemberTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcMemberTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Each of the three markers returns true at once, so the name parse runs only for tokens
        /// that are not markers.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcMotorConnectionTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcMotorConnectionTypeEnum>(DataEntry.Null, IfcMotorConnectionTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcMotorConnectionTypeEnum>(DataEntry.Inheritance, IfcMotorConnectionTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcMotorConnectionTypeEnum>(DataEntry.Value, IfcMotorConnectionTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace: ".STAR." becomes "STAR" and parses only if the enum has a member with exactly
            // that name; otherwise the entry is Invalid and the return is false.
            var success = Enum.TryParse(data.Trim('.'), out IfcMotorConnectionTypeEnum v);
            result = new Entry<IfcMotorConnectionTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Null and a Value of NULL both write "$". Reading that token back always gives a Null
        /// entry, never a Value entry.
        /// </summary>
        public static string ToIfcString(this Entry<IfcMotorConnectionTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcMotorConnectionTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// This overload, like the one for IfcLogicalOperatorEnum, has no ".." branch, so ".." is
        /// read as Invalid here as well.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcNullStyle> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcNullStyle>(DataEntry.Null, IfcNullStyle.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcNullStyle>(DataEntry.Inheritance, IfcNullStyle.NULL);
                return true;
            }
            // ".NULL." parses to the NULL member with the Value state, which is the only way for
            // this enum to get a Value entry holding NULL from text.
            var success = Enum.TryParse(data.Trim('.'), out IfcNullStyle v);
            result = new Entry<IfcNullStyle>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writing differs from the other overloads in this file: every Value entry is written as
        /// its dotted name.
        /// </summary>
        public static string ToIfcString(this Entry<IfcNullStyle> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // No NULL check is made here, so a Value entry holding NULL is written as
                    // ".NULL." and reads back as the same Value entry, not as "$".
                    return "."+data.Value.ToString()+".";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Same read rules as most overloads: markers first, then "..", then a name. For example,
        /// "$" gives a Null entry with the value NULL and returns true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcObjectiveEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcObjectiveEnum>(DataEntry.Null, IfcObjectiveEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcObjectiveEnum>(DataEntry.Inheritance, IfcObjectiveEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcObjectiveEnum>(DataEntry.Value, IfcObjectiveEnum.NOTDEFINED);
                return true;
            }
            // If the trimmed token is only a sign and digits, TryParse reads it as a number rather
            // than a name, so "-1" parses to a Value entry with that number.
            var success = Enum.TryParse(data.Trim('.'), out IfcObjectiveEnum v);
            result = new Entry<IfcObjectiveEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Trace: Inheritance is written as "*" even if the entry's value was later changed from
        /// NULL, because this case never reads Value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcObjectiveEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcObjectiveEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Trace: "\t*\n" is trimmed to "*", gives an Inheritance entry, and returns true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcObjectTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcObjectTypeEnum>(DataEntry.Inheritance, IfcObjectTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcObjectTypeEnum>(DataEntry.Value, IfcObjectTypeEnum.NOTDEFINED);
                return true;
            }
            // TryParse has the value v ready for both outcomes, so the entry is built once with
            // the state chosen by success.
            var success = Enum.TryParse(data.Trim('.'), out IfcObjectTypeEnum v);
            result = new Entry<IfcObjectTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Pairs with the reader above. Every token this method writes, apart from "ERROR", is one
        /// that the reader turns back into the same state.
        /// </summary>
        public static string ToIfcString(this Entry<IfcObjectTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcObjectTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Trace: "INLINE(-1)" with surrounding spaces is trimmed first and so matches the null
        /// marker.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcOccupantTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcOccupantTypeEnum>(DataEntry.Null, IfcOccupantTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcOccupantTypeEnum>(DataEntry.Inheritance, IfcOccupantTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcOccupantTypeEnum>(DataEntry.Value, IfcOccupantTypeEnum.NOTDEFINED);
                return true;
            }
            // Tokens that still carry other delimiters, such as a trailing comma in ".X.,", keep
            // the comma after the dots are trimmed and fail to parse.
            var success = Enum.TryParse(data.Trim('.'), out IfcOccupantTypeEnum v);
            result = new Entry<IfcOccupantTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Trace: a Value entry holding a named member X is written as ".X.", which the reader
        /// trims back to "X".
        /// </summary>
        public static string ToIfcString(this Entry<IfcOccupantTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcOccupantTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Trace: "." is trimmed to an empty name and fails. This differs from "..", which has its
        /// own branch here and yields NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcOpeningElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcOpeningElementTypeEnum>(DataEntry.Null, IfcOpeningElementTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcOpeningElementTypeEnum>(DataEntry.Inheritance, IfcOpeningElementTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcOpeningElementTypeEnum>(DataEntry.Value, IfcOpeningElementTypeEnum.NOTDEFINED);
                return true;
            }
            var success = Enum.TryParse(data.Trim('.'), out IfcOpeningElementTypeEnum v);
            result = new Entry<IfcOpeningElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// A Value of NULL is written as "$", the same token as a Null entry, so the Value state is
        /// not kept across a round trip.
        /// </summary>
        public static string ToIfcString(this Entry<IfcOpeningElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcOpeningElementTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Trace: ".NOTDEFINED." and ".." both give a Value entry holding NOTDEFINED, and both are
        /// written back as ".NOTDEFINED.".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcOutletTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcOutletTypeEnum>(DataEntry.Null, IfcOutletTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcOutletTypeEnum>(DataEntry.Inheritance, IfcOutletTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcOutletTypeEnum>(DataEntry.Value, IfcOutletTypeEnum.NOTDEFINED);
                return true;
            }
            var success = Enum.TryParse(data.Trim('.'), out IfcOutletTypeEnum v);
            result = new Entry<IfcOutletTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// "ERROR" is written for any entry whose state is neither Null, Inheritance nor Value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcOutletTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcOutletTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// The input string is replaced by its trimmed copy, so every comparison and the parse
        /// below see the trimmed text.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPerformanceHistoryTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcPerformanceHistoryTypeEnum>(DataEntry.Null, IfcPerformanceHistoryTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcPerformanceHistoryTypeEnum>(DataEntry.Inheritance, IfcPerformanceHistoryTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcPerformanceHistoryTypeEnum>(DataEntry.Value, IfcPerformanceHistoryTypeEnum.NOTDEFINED);
                return true;
            }
            // Leading and trailing dots are removed together with nothing else, so inner spaces
            // such as ". X ." leave " X " for the parse.
            var success = Enum.TryParse(data.Trim('.'), out IfcPerformanceHistoryTypeEnum v);
            result = new Entry<IfcPerformanceHistoryTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// The NULL check applies only to the Value case. Null and Inheritance entries ignore the
        /// stored value entirely.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPerformanceHistoryTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcPerformanceHistoryTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// A true return with a Value entry can come from ".." (NOTDEFINED) or from a parsed name.
        /// Callers that need to know the spelling in the file cannot recover it from the entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPermeableCoveringOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Null, IfcPermeableCoveringOperationEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Inheritance, IfcPermeableCoveringOperationEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Value, IfcPermeableCoveringOperationEnum.NOTDEFINED);
                return true;
            }
            // Trace: ".X." becomes "X"; if the enum has that member, the result is a Value entry
            // with X and the return is true.
            var success = Enum.TryParse(data.Trim('.'), out IfcPermeableCoveringOperationEnum v);
            result = new Entry<IfcPermeableCoveringOperationEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Trace: a Null entry whose stored value is NOTDEFINED is still written as "$", because
        /// the switch goes by state first.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPermeableCoveringOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcPermeableCoveringOperationEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


        /// <summary>
        /// Reads the same token grammar as the other overloads that handle "..". "  *  " gives an
        /// Inheritance entry with the value NULL and returns true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPermitTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcPermitTypeEnum>(DataEntry.Null, IfcPermitTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcPermitTypeEnum>(DataEntry.Inheritance, IfcPermitTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcPermitTypeEnum>(DataEntry.Value, IfcPermitTypeEnum.NOTDEFINED);
                return true;
            }
            // Parsing this enum's names is the final step. Any token not matched above ends here
            // as either a Value entry with true or an Invalid entry with false.
            var success = Enum.TryParse(data.Trim('.'), out IfcPermitTypeEnum v);
            result = new Entry<IfcPermitTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Trace: a Value entry holding NULL is written as "$", and one holding NOTDEFINED as
        /// ".NOTDEFINED."; Invalid gives "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcPermitTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    return data.Value != IfcPermitTypeEnum.NULL ? "."+data.Value.ToString()+"." : "$";
                case DataEntry.Invalid:
                default:
                    return "ERROR";
            }
        }


    }
}
