/*
 * Converts IFC enumeration tokens between their text form and typed Entry values, with one parser
 * and one writer per enum. A parser trims whitespace and maps "$" and "INLINE(-1)" to a Null entry
 * and "*" to an Inheritance entry. For some enums it also maps ".." to NOTDEFINED. Anything else
 * has its dots stripped and goes to Enum.TryParse. A writer reverses this: Null or a NULL value
 * becomes "$", Inheritance becomes "*", other values are wrapped as ".NAME.", and anything else
 * becomes "ERROR". No state is shared between calls, and a caller picks a parser overload by the
 * declared type of its out variable.
 */
namespace NotIfc
{
    using System;
    using NotIfc.Ifc2x3;

    public static partial class ImportIO
    {
        /// <summary>
        /// Writes a pipe segment type entry as a token; the DataEntry flag, not the value alone,
        /// picks the output, so an Inheritance entry prints "*" whatever enum value it carries.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPipeSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // A Value entry holding NULL still prints "$", so ".NULL." read in comes back out
                // as "$"; any other member prints its Enum.ToString name between dots, e.g.
                // NOTDEFINED gives ".NOTDEFINED.".
                case DataEntry.Value: return data.Value == IfcPipeSegmentTypeEnum.NULL ? "$" : $".{data.Value}.";
                // Invalid shares the default branch, so an entry that failed parsing, or any
                // DataEntry value not listed above, prints the literal "ERROR" instead of
                // throwing.
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Parses a plate type token; on a false return result is still assigned, flagged Invalid.
        /// The overloads differ only by out type, so `out var` is ambiguous and the caller must
        /// declare Entry&lt;IfcPlateTypeEnum&gt; explicitly.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPlateTypeEnum> result)
        {
            // Trimming first lets padded tokens such as " $ " match the exact-text checks below;
            // on a null string this call throws NullReferenceException, since string.Trim is an
            // instance call.
            data = data.Trim();
            // Both spellings become a Null entry carrying NULL; the check runs before parsing
            // because neither text would parse as an enum name.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL);
                return true;
            }
            // NULL is only a placeholder value here, so consumers must read the DataEntry flag
            // rather than the value to tell Inheritance from a real member.
            if (data == "*")
            {
                result = new Entry<IfcPlateTypeEnum>(DataEntry.Inheritance, IfcPlateTypeEnum.NULL);
                return true;
            }
            // This must precede Trim('.') below: stripping the dots from ".." leaves an empty
            // string that Enum.TryParse rejects, so without this check an empty enumeration would
            // come back Invalid instead of NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<IfcPlateTypeEnum>(DataEntry.Value, IfcPlateTypeEnum.NOTDEFINED);
                return true;
            }
            // Trim('.') drops every leading and trailing dot, so ".NOTDEFINED." and
            // "..NOTDEFINED.." both give "NOTDEFINED". This Enum.TryParse overload is
            // case-sensitive, so ".notdefined." fails. It also accepts a numeric text such as
            // ".7." even when no member has that number.
            bool success = Enum.TryParse(data.Trim('.'), out IfcPlateTypeEnum r);
            // On failure r holds the enum's zero value, and flagging the entry Invalid makes
            // ToIfcString write "ERROR" for it rather than that zero value's name.
            result = new Entry<IfcPlateTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Plate counterpart of the writer above; "$", "*" and ".NOTDEFINED." read by the plate
        /// parser all come back out as the same text.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPlateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcPlateTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Procedure type parser, with the same order of checks as the plate parser: whitespace,
        /// null tokens, inheritance, empty enumeration, then name parsing.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProcedureTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcProcedureTypeEnum>(DataEntry.Inheritance, IfcProcedureTypeEnum.NULL);
                return true;
            }
            // Trace for "..": it misses the "$" and "*" checks, matches here and returns true with
            // NOTDEFINED as a Value entry; the writer later emits ".NOTDEFINED.", not "..".
            if (data == "..")
            {
                result = new Entry<IfcProcedureTypeEnum>(DataEntry.Value, IfcProcedureTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace: " .NOTDEFINED. " was trimmed to ".NOTDEFINED.", Trim('.') leaves
            // "NOTDEFINED", TryParse succeeds, and the method returns true with a Value entry.
            bool success = Enum.TryParse(data.Trim('.'), out IfcProcedureTypeEnum r);
            result = new Entry<IfcProcedureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Writer for procedure types; it prints whatever value the entry holds, so a value parsed
        /// from a numeric token prints as digits between dots, e.g. ".7.".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProcedureTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcProcedureTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Profile type parser has no ".." branch, so that token trims to an empty string, fails
        /// Enum.TryParse, and returns false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProfileTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcProfileTypeEnum>(DataEntry.Inheritance, IfcProfileTypeEnum.NULL);
                return true;
            }
            // Dots are optional on input: Trim('.') removes only the dots that are present, so a
            // bare name without dots parses the same as its dotted form.
            bool success = Enum.TryParse(data.Trim('.'), out IfcProfileTypeEnum r);
            result = new Entry<IfcProfileTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Profile type writer; because the parser turns ".." into an Invalid entry, that token
        /// comes back out as "ERROR" after a read and write for this enum.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProfileTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcProfileTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Projected-or-true-length parser, also without a ".." case; it returns true only for "$",
        /// "INLINE(-1)", "*" and text that Enum.TryParse accepts after the dots are stripped.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectedOrTrueLengthEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Inheritance, IfcProjectedOrTrueLengthEnum.NULL);
                return true;
            }
            // The exact-text checks compared the whole trimmed token, so a dotted ".$." is not
            // read as null: it reaches here as "$", fails parsing and comes back Invalid.
            bool success = Enum.TryParse(data.Trim('.'), out IfcProjectedOrTrueLengthEnum r);
            result = new Entry<IfcProjectedOrTrueLengthEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Writer for projected-or-true-length entries; Null, Inheritance and Value have their own
        /// branches, while Invalid and any other flag value fall through to "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectedOrTrueLengthEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcProjectedOrTrueLengthEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Project order record type parser, with the ".." case; result is assigned on every path,
        /// as C# requires of an out parameter before the method returns.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectOrderRecordTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcProjectOrderRecordTypeEnum>(DataEntry.Null, IfcProjectOrderRecordTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcProjectOrderRecordTypeEnum>(DataEntry.Inheritance, IfcProjectOrderRecordTypeEnum.NULL);
                return true;
            }
            // Compared after the whitespace trim, so " .. " also maps to NOTDEFINED, while ". ."
            // does not match here and is left to Enum.TryParse.
            if (data == "..")
            {
                result = new Entry<IfcProjectOrderRecordTypeEnum>(DataEntry.Value, IfcProjectOrderRecordTypeEnum.NOTDEFINED);
                return true;
            }
            bool success = Enum.TryParse(data.Trim('.'), out IfcProjectOrderRecordTypeEnum r);
            result = new Entry<IfcProjectOrderRecordTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Record type writer; "INLINE(-1)", read in as Null, is written back as "$", so that
        /// spelling does not survive a read and write.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectOrderRecordTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcProjectOrderRecordTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Project order type parser; each overload keeps its own copy of the token checks, so
        /// changing the accepted tokens means editing every one of them.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectOrderTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Null, IfcProjectOrderTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Inheritance, IfcProjectOrderTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Value, IfcProjectOrderTypeEnum.NOTDEFINED);
                return true;
            }
            // On success r is the parsed member; on failure it is the enum's zero value, stored
            // but flagged Invalid so that nothing downstream treats it as real.
            bool success = Enum.TryParse(data.Trim('.'), out IfcProjectOrderTypeEnum r);
            result = new Entry<IfcProjectOrderTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Project order type writer; every Value entry prints as its name between dots, except
        /// NULL, which prints "$".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectOrderTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcProjectOrderTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Property source parser lacks the ".." shortcut, as do the profile type,
        /// projected-or-true-length, reinforcing bar surface and rib plate direction parsers.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPropertySourceEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcPropertySourceEnum>(DataEntry.Null, IfcPropertySourceEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcPropertySourceEnum>(DataEntry.Inheritance, IfcPropertySourceEnum.NULL);
                return true;
            }
            // An empty or all-whitespace token was trimmed to "" above, and after Trim('.') it
            // fails parsing, so it yields false and an Invalid entry.
            bool success = Enum.TryParse(data.Trim('.'), out IfcPropertySourceEnum r);
            result = new Entry<IfcPropertySourceEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Property source writer; a Null entry and a Value entry holding NULL both print "$", so
        /// the two are indistinguishable after writing.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPropertySourceEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcPropertySourceEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Protective device type parser; a return of true means result is a Null, Inheritance or
        /// Value entry, never Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProtectiveDeviceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Inheritance, IfcProtectiveDeviceTypeEnum.NULL);
                return true;
            }
            // Reached only once "$", "INLINE(-1)" and "*" have been ruled out, so ".." is the sole
            // token here that yields NOTDEFINED without Enum.TryParse.
            if (data == "..")
            {
                result = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Value, IfcProtectiveDeviceTypeEnum.NOTDEFINED);
                return true;
            }
            // Enum.TryParse also accepts comma-separated names and combines their values, so text
            // like ".A,B." can succeed for names A and B of this enum.
            bool success = Enum.TryParse(data.Trim('.'), out IfcProtectiveDeviceTypeEnum r);
            result = new Entry<IfcProtectiveDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Protective device writer; the interpolated string calls Enum.ToString, so a value
        /// combined from several names prints as those names separated by commas.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProtectiveDeviceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcProtectiveDeviceTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Pump type parser; it returns before the name parsing as soon as a null, inheritance or
        /// empty token matches.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPumpTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcPumpTypeEnum>(DataEntry.Null, IfcPumpTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcPumpTypeEnum>(DataEntry.Inheritance, IfcPumpTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcPumpTypeEnum>(DataEntry.Value, IfcPumpTypeEnum.NOTDEFINED);
                return true;
            }
            // Trace for a bad name: ".XYZ." becomes "XYZ", which is assumed here to name no member
            // of this enum; TryParse then fails and the result is Invalid with a false return.
            bool success = Enum.TryParse(data.Trim('.'), out IfcPumpTypeEnum r);
            result = new Entry<IfcPumpTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Pump type writer; an entry that the parser marked Invalid prints "ERROR", not the zero
        /// value that the parser stored in it.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPumpTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcPumpTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Railing type parser, with the ".." case, so all three special tokens succeed before any
        /// name lookup.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRailingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRailingTypeEnum>(DataEntry.Null, IfcRailingTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcRailingTypeEnum>(DataEntry.Inheritance, IfcRailingTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcRailingTypeEnum>(DataEntry.Value, IfcRailingTypeEnum.NOTDEFINED);
                return true;
            }
            // Success alone decides the flag: a true TryParse gives Value, a false one gives
            // Invalid, with no further range check on the parsed number.
            bool success = Enum.TryParse(data.Trim('.'), out IfcRailingTypeEnum r);
            result = new Entry<IfcRailingTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Railing type writer, mirroring the railing parser: "$", "*" and dotted names are the
        /// only forms it writes apart from "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcRailingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcRailingTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Ramp flight type parser; the trimmed copy replaces the parameter, so every check below
        /// sees the token without surrounding whitespace.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRampFlightTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRampFlightTypeEnum>(DataEntry.Null, IfcRampFlightTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcRampFlightTypeEnum>(DataEntry.Inheritance, IfcRampFlightTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcRampFlightTypeEnum>(DataEntry.Value, IfcRampFlightTypeEnum.NOTDEFINED);
                return true;
            }
            bool success = Enum.TryParse(data.Trim('.'), out IfcRampFlightTypeEnum r);
            result = new Entry<IfcRampFlightTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Ramp flight type writer; the switch is on the DataEntry flag first and looks at the
        /// value only in the Value branch.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRampFlightTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcRampFlightTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Ramp type parser; the ".." check comes after "*", though the two texts never overlap, so
        /// their order does not change any result.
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
            if (data == "..")
            {
                result = new Entry<IfcRampTypeEnum>(DataEntry.Value, IfcRampTypeEnum.NOTDEFINED);
                return true;
            }
            bool success = Enum.TryParse(data.Trim('.'), out IfcRampTypeEnum r);
            result = new Entry<IfcRampTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Ramp type writer; the output text never has surrounding whitespace, even when the parsed
        /// token did.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRampTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcRampTypeEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reflectance method parser, following the same sequence as the other parsers that accept
        /// "..".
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
            if (data == "..")
            {
                result = new Entry<IfcReflectanceMethodEnum>(DataEntry.Value, IfcReflectanceMethodEnum.NOTDEFINED);
                return true;
            }
            // A name with inner dots keeps them, since Trim only strips the ends: ".A.B." becomes
            // "A.B", which Enum.TryParse rejects as a single name.
            bool success = Enum.TryParse(data.Trim('.'), out IfcReflectanceMethodEnum r);
            result = new Entry<IfcReflectanceMethodEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Reflectance method writer; a round trip of ".NOTDEFINED." reproduces the same text
        /// exactly.
        /// </summary>
        public static string ToIfcString(this Entry<IfcReflectanceMethodEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcReflectanceMethodEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reinforcing bar role parser; a token of "INLINE(-1)" is accepted only in exactly that
        /// spelling and case after the outer whitespace is trimmed.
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
            if (data == "..")
            {
                result = new Entry<IfcReinforcingBarRoleEnum>(DataEntry.Value, IfcReinforcingBarRoleEnum.NOTDEFINED);
                return true;
            }
            bool success = Enum.TryParse(data.Trim('.'), out IfcReinforcingBarRoleEnum r);
            result = new Entry<IfcReinforcingBarRoleEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Reinforcing bar role writer; the result for any entry depends only on its flag and
        /// value, so repeated calls give identical text.
        /// </summary>
        public static string ToIfcString(this Entry<IfcReinforcingBarRoleEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcReinforcingBarRoleEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reinforcing bar surface parser, without a ".." case, so an empty enumeration for this
        /// type is reported as a failure.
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
            // Any text that is not "$", "INLINE(-1)" or "*" ends up here, including "..", which
            // reduces to an empty string and fails.
            bool success = Enum.TryParse(data.Trim('.'), out IfcReinforcingBarSurfaceEnum r);
            result = new Entry<IfcReinforcingBarSurfaceEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Reinforcing bar surface writer; NOTDEFINED is printed only when the entry actually holds
        /// it, since this parser never maps ".." to it.
        /// </summary>
        public static string ToIfcString(this Entry<IfcReinforcingBarSurfaceEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcReinforcingBarSurfaceEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Resource consumption parser, with the ".." case returning NOTDEFINED as a Value entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcResourceConsumptionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcResourceConsumptionEnum>(DataEntry.Null, IfcResourceConsumptionEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcResourceConsumptionEnum>(DataEntry.Inheritance, IfcResourceConsumptionEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcResourceConsumptionEnum>(DataEntry.Value, IfcResourceConsumptionEnum.NOTDEFINED);
                return true;
            }
            // Case matters here: the text must match the member name exactly, e.g. "NOTDEFINED"
            // parses but "NotDefined" returns false.
            bool success = Enum.TryParse(data.Trim('.'), out IfcResourceConsumptionEnum r);
            result = new Entry<IfcResourceConsumptionEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Resource consumption writer; its tokens are the same as for every other enum in this
        /// class, differing only in the member names printed.
        /// </summary>
        public static string ToIfcString(this Entry<IfcResourceConsumptionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcResourceConsumptionEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Rib plate direction parser, the last overload here, again without a ".." case.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRibPlateDirectionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcRibPlateDirectionEnum>(DataEntry.Null, IfcRibPlateDirectionEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcRibPlateDirectionEnum>(DataEntry.Inheritance, IfcRibPlateDirectionEnum.NULL);
                return true;
            }
            // For ".." this yields an empty string that fails parsing, so the method returns false
            // with an Invalid entry instead of NOTDEFINED.
            bool success = Enum.TryParse(data.Trim('.'), out IfcRibPlateDirectionEnum r);
            result = new Entry<IfcRibPlateDirectionEnum>(success ? DataEntry.Value : DataEntry.Invalid, r);
            return success;
        }
        /// <summary>
        /// Rib plate direction writer; an Invalid entry prints "ERROR", so the "$", "*" and
        /// ".NAME." forms are the only ones the parser above can read back.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRibPlateDirectionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcRibPlateDirectionEnum.NULL ? "$" : $".{data.Value}.";
                case DataEntry.Invalid:
                default: return "ERROR";
            }
        }
    }
}
