/*
 * Converts Ifc4x3Add2 enumeration values between text tokens and Entry wrappers, which also record
 * whether an attribute is null, inherited, a value or invalid. Each TryFromIfcString overload
 * trims the input and maps "$" and "INLINE(-1)" to Null and "*" to Inheritance. For most enums it
 * also maps ".." to NOTDEFINED, then strips dots and passes the rest to Enum.TryParse. Each
 * ToIfcString overload reverses this, writing "$", "*" or the member name between dots, and
 * "ERROR" for any other state. The overloads share no state and are chosen by overload resolution
 * on the Entry type.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {

        /// <summary>
        /// Writes an IfcProtectiveDeviceTrippingUnitTypeEnum entry as text: Null gives "$" and
        /// Inheritance gives "*". Invalid, or any other state outside the three handled arms, falls
        /// to the discard arm and yields the literal "ERROR" rather than throwing.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> data)
        {
            // A Value whose underlying number is zero is written as "$", the same token as Null. A
            // member M with a nonzero number is written as ".M.".
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Parses a token into an IfcProtectiveDeviceTypeEnum entry and returns whether it was
        /// recognised. On false the out entry is still assigned, with state Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum> result)
        {
            // Outer whitespace is removed first so that a token such as " * " still hits the exact
            // comparisons below. A null string throws here, so callers must pass a non-null
            // string.
            data = data.Trim();
            // Both "$" and "INLINE(-1)" mean an absent attribute. The entry carries the enum's
            // NULL member alongside the Null state.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcProtectiveDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcProtectiveDeviceTypeEnum.NULL);
                return true;
            }
            // The empty enumeration token ".." is caught before parsing because Trim('.') would
            // reduce it to an empty string, which Enum.TryParse rejects. Here it becomes
            // NOTDEFINED with state Value instead.
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcProtectiveDeviceTypeEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') strips every leading and trailing dot, so ".X." and "..X.." both reach
            // Enum.TryParse as "X". This overload matches names case-sensitively and also accepts
            // numeric text, so ".3." parses to the number 3 even if no member has it.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcProtectiveDeviceTypeEnum r);
            // When parsing fails, r holds the default value zero, so an Invalid entry still
            // carries a value. Callers should check the returned flag or the state, not the value
            // alone.
            result = new Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Inverse of the parser above for the same enum: an entry read from ".NOTDEFINED." writes
        /// back as ".NOTDEFINED.". If NOTDEFINED's underlying number is zero, "$" comes out
        /// instead, and parsing that again yields Null rather than Value.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcProtectiveDeviceTypeEnum> data)
        {
            // Enum ToString gives the member name for a defined value and the bare number for an
            // undefined one. So a value parsed from ".3." with no member at 3 writes back as
            // ".3.".
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Applies the same token rules to IfcPumpTypeEnum. The returned flag is true for "$",
        /// "INLINE(-1)", "*" and ".." without consulting the enum at all.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcPumpTypeEnum> result)
        {
            // The special tokens are compared against the trimmed text before any dots are
            // removed, so "$" and "*" never reach Enum.TryParse.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcPumpTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcPumpTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcPumpTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcPumpTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcPumpTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcPumpTypeEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts a comma-separated list of names and combines their
            // numbers with bitwise OR. So ".A,B." parses to a single combined value if both names
            // exist.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcPumpTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcPumpTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcPumpTypeEnum entry. The switch arms are tried in order, and the final
        /// discard arm turns Invalid or any unlisted state into "ERROR", so the caller gets text
        /// instead of an exception.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcPumpTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Reads an IfcRailingTypeEnum token. Trace: "  .NOTDEFINED. " trims to ".NOTDEFINED.",
        /// misses the three literal checks, loses its dots and parses to NOTDEFINED with state
        /// Value and result true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcRailingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcRailingTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcRailingTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcRailingTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcRailingTypeEnum.NULL);
                return true;
            }
            // Without this branch ".." would trim to "" and come back Invalid with result false.
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcRailingTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcRailingTypeEnum.NOTDEFINED);
                return true;
            }
            // Matching is case-sensitive, so a lower-case ".notdefined." fails and yields an
            // Invalid entry and false.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcRailingTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcRailingTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Produces the token for an IfcRailingTypeEnum entry. Inheritance yields "*", which the
        /// parser above maps back to Inheritance, so that state survives a write and re-read.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcRailingTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Parses an IfcRailTypeEnum token. An empty or whitespace-only string trims to "", matches
        /// none of the literals, and is rejected by Enum.TryParse, so the result is Invalid and
        /// false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcRailTypeEnum> result)
        {
            data = data.Trim();
            // "INLINE(-1)" must match exactly, in case and spacing, for the Null branch to be
            // taken. Otherwise it falls through to Enum.TryParse and fails.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcRailTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcRailTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcRailTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcRailTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcRailTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcRailTypeEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcRailTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcRailTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcRailTypeEnum entry. The token is built by plain concatenation, so a member
        /// M gives exactly ".M." with no padding.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcRailTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Turns text into an IfcRailwayPartTypeEnum entry. The Null and Inheritance results both
        /// carry the NULL member, so only the state tells them apart.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcRailwayPartTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcRailwayPartTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcRailwayPartTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcRailwayPartTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcRailwayPartTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcRailwayPartTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcRailwayPartTypeEnum.NOTDEFINED);
                return true;
            }
            // A token dotted on one side only, such as ".X" or "X.", still parses, because
            // Trim('.') does not require the dots to be balanced.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcRailwayPartTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcRailwayPartTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Emits the token for an IfcRailwayPartTypeEnum entry. A Value entry with number zero
        /// writes "$", so in the output it cannot be told apart from Null.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcRailwayPartTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Converts a token to an IfcRailwayTypeEnum entry and reports success. The out parameter
        /// is assigned on every path, so callers may read it even after false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcRailwayTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcRailwayTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcRailwayTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcRailwayTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcRailwayTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcRailwayTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcRailwayTypeEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcRailwayTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcRailwayTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcRailwayTypeEnum entry back to text, using the same zero-number and
        /// unknown-state handling as the other writers here.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcRailwayTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Reads an IfcRampFlightTypeEnum token. The literal checks are exact string matches that
        /// cannot overlap, so their order does not change any result.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcRampFlightTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcRampFlightTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcRampFlightTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcRampFlightTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcRampFlightTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcRampFlightTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcRampFlightTypeEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcRampFlightTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcRampFlightTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcRampFlightTypeEnum entry. An entry in state Invalid gives "ERROR", whatever
        /// number it holds.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcRampFlightTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Parses IfcRampTypeEnum text. For "..", NOTDEFINED is assigned directly, so that case
        /// never depends on what Enum.TryParse makes of an empty name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcRampTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcRampTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcRampTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcRampTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcRampTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcRampTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcRampTypeEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcRampTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcRampTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcRampTypeEnum entry. Trace: state Value with a nonzero member M gives "." +
        /// "M" + ".", that is ".M.".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcRampTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Reads an IfcRecurrenceTypeEnum token. This parser has no ".." branch, so ".." trims to
        /// an empty string and comes back as Invalid with false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcRecurrenceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcRecurrenceTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcRecurrenceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcRecurrenceTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcRecurrenceTypeEnum.NULL);
                return true;
            }
            // Trim('.') is the only dot handling here; ".X." reaches Enum.TryParse as "X", and "."
            // alone becomes "" and fails.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcRecurrenceTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcRecurrenceTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcRecurrenceTypeEnum entry. Null and Inheritance are decided by state alone;
        /// the stored member is not looked at.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcRecurrenceTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Parses an IfcReferentTypeEnum token with the full set of literal checks, including ".."
        /// mapped to NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcReferentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcReferentTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcReferentTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcReferentTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcReferentTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcReferentTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcReferentTypeEnum.NOTDEFINED);
                return true;
            }
            // A name outside the enum, such as ".UNKNOWNNAME.", fails here, giving state Invalid,
            // value zero and result false.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcReferentTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcReferentTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcReferentTypeEnum entry. Only the Value arm reads the stored number; the
        /// other arms ignore it.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcReferentTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Reads an IfcReflectanceMethodEnum token. Surrounding whitespace and dots are removed in
        /// that order: first Trim(), then Trim('.').
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcReflectanceMethodEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcReflectanceMethodEnum>(DataEntry.Null, Ifc4x3Add2.IfcReflectanceMethodEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcReflectanceMethodEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcReflectanceMethodEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc4x3Add2.IfcReflectanceMethodEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcReflectanceMethodEnum r);
            result = new Entry<Ifc4x3Add2.IfcReflectanceMethodEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcReflectanceMethodEnum entry. A Value at number zero gives "$", not "..", so
        /// the ".." input form is never produced by this writer.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcReflectanceMethodEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Parses an IfcReinforcedSoilTypeEnum token. "*" gives Inheritance with result true even
        /// though no enum member was read.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcReinforcedSoilTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcedSoilTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcReinforcedSoilTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcedSoilTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcReinforcedSoilTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcedSoilTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcReinforcedSoilTypeEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcReinforcedSoilTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcReinforcedSoilTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcReinforcedSoilTypeEnum entry. A combined or undefined number is written
        /// through ToString, for example as a comma list or a bare number between dots.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcReinforcedSoilTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Reads an IfcReinforcingBarRoleEnum token. Only the first branch that matches runs, and
        /// each of the three literal branches returns at once.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcReinforcingBarRoleEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarRoleEnum>(DataEntry.Null, Ifc4x3Add2.IfcReinforcingBarRoleEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarRoleEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcReinforcingBarRoleEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarRoleEnum>(DataEntry.Value, Ifc4x3Add2.IfcReinforcingBarRoleEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcReinforcingBarRoleEnum r);
            result = new Entry<Ifc4x3Add2.IfcReinforcingBarRoleEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcReinforcingBarRoleEnum entry. Trace: Inheritance gives "*"; Invalid gives
        /// "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcReinforcingBarRoleEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Parses an IfcReinforcingBarSurfaceEnum token. As in the recurrence parser there is no
        /// ".." branch, so an empty enumeration token is reported as Invalid and false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum>(DataEntry.Null, Ifc4x3Add2.IfcReinforcingBarSurfaceEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcReinforcingBarSurfaceEnum.NULL);
                return true;
            }
            // Anything past the "$", "INLINE(-1)" and "*" checks, including "..", is decided by
            // Enum.TryParse alone.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcReinforcingBarSurfaceEnum r);
            result = new Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcReinforcingBarSurfaceEnum entry. "ERROR" is plain output text; nothing here
        /// signals the failure in any other way.
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcReinforcingBarSurfaceEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Reads an IfcReinforcingBarTypeEnum token. A successful parse always stores state Value,
        /// and a failed one always stores Invalid; the flag and the state agree.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcReinforcingBarTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcReinforcingBarTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcReinforcingBarTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingBarTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcReinforcingBarTypeEnum.NOTDEFINED);
                return true;
            }
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcReinforcingBarTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcReinforcingBarTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }



        /// <summary>
        /// Writes an IfcReinforcingBarTypeEnum entry. Trace: an entry read from ".." holds
        /// NOTDEFINED and writes ".NOTDEFINED." unless that member's number is zero, in which case
        /// it writes "$".
        /// </summary>
        public static string ToIfcString(this Entry<Ifc4x3Add2.IfcReinforcingBarTypeEnum> data)
        {
            return data.Data switch
            {
                DataEntry.Null => "$",
                DataEntry.Inheritance => "*",
                DataEntry.Value => data.Value == 0 ? "$" : ("." + data.Value.ToString() + "."),
                _ => "ERROR",
            };
        }


        /// <summary>
        /// Parses an IfcReinforcingMeshTypeEnum token with the same four literal checks as the
        /// others, then falls back to Enum.TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<Ifc4x3Add2.IfcReinforcingMeshTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingMeshTypeEnum>(DataEntry.Null, Ifc4x3Add2.IfcReinforcingMeshTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingMeshTypeEnum>(DataEntry.Inheritance, Ifc4x3Add2.IfcReinforcingMeshTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<Ifc4x3Add2.IfcReinforcingMeshTypeEnum>(DataEntry.Value, Ifc4x3Add2.IfcReinforcingMeshTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace: ".NOTDEFINED." becomes "NOTDEFINED" and parses, giving state Value; ".."
            // never gets here because the branch above returns first.
            bool parsed = Enum.TryParse(data.Trim('.'), out Ifc4x3Add2.IfcReinforcingMeshTypeEnum r);
            result = new Entry<Ifc4x3Add2.IfcReinforcingMeshTypeEnum>(parsed ? DataEntry.Value : DataEntry.Invalid, r);
            return parsed;
        }
    }
}
