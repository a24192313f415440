/*
 * Converts between `Entry<T>` wrappers of IFC 4x3 enum types and their text tokens, in both
 * directions. `ToIfcString` looks at the entry's `DataEntry` state first and only then at its
 * value. It writes `"ERROR"`, `"*"` or `"$"` for the non-value states, and `".NAME."` for a set
 * value. `TryFromIfcString` reverses this. It trims the text and checks fixed tokens in a set
 * order. Anything else goes to `Enum.TryParse` once the surrounding dots are stripped. The
 * overloads differ only in enum type, except that three readers do not handle the `".."` token.
 */
using System;
using NotIfc.Ifc4x3Add2;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// The `Data` state is checked before `Value`, so an `Invalid`, `Inheritance` or `Null`
        /// entry writes its fixed token whatever value it carries.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPerformanceHistoryTypeEnum> data)
        {
            switch (data.Data)
            {
                // Reading `"ERROR"` back through a `TryFromIfcString` overload gives a value only
                // if the enum has a member with that exact name; otherwise the result is `Invalid`
                // again.
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                // This branch covers `DataEntry.Value` and any other state. A member whose numeric
                // value is zero is written as `"$"`, the same as a `Null` entry. Any other value
                // is written as its `ToString` text between dots, so `NOTDEFINED` becomes
                // `".NOTDEFINED."` if it is non-zero. A number with no named member, such as 42,
                // becomes `".42."`.
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Uses the same state-then-value mapping as the other writers; the literal 0 compares
        /// against the enum because C# converts a constant zero to any enum type.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPermeableCoveringOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Returns `true` and a `Null`, `Inheritance` or `Value` entry for a token it recognises.
        /// Otherwise it returns `false` with an `Invalid` entry, so callers may test either the
        /// return value or `result.Data`.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPermeableCoveringOperationEnum> result)
        {
            // Trimming first lets padded input such as `" * "` match the exact comparisons below;
            // a null string throws `NullReferenceException` here, before any check.
            data = data.Trim();
            // Both `"$"` and `"INLINE(-1)"` yield a `Null` entry that holds the `NULL` member, and
            // both count as success.
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Null, IfcPermeableCoveringOperationEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Inheritance, IfcPermeableCoveringOperationEnum.NULL); return true; }
            // This check must come before the dot stripping below. Trimming `".."` leaves an empty
            // string, which `Enum.TryParse` rejects, so without it the input would be `Invalid`.
            if (data == "..") { result = new Entry<IfcPermeableCoveringOperationEnum>(DataEntry.Value, IfcPermeableCoveringOperationEnum.NOTDEFINED); return true; }
            // `Trim('.')` removes every leading and trailing dot, so both `".NOTDEFINED."` and
            // `"..NOTDEFINED.."` become `"NOTDEFINED"`. The match is case-sensitive, so
            // `".notdefined."` fails. A numeric string such as `".5."` parses to the value 5 even
            // when no member has that value.
            var success = Enum.TryParse(data.Trim('.'), out IfcPermeableCoveringOperationEnum parsed);
            // When parsing fails, `parsed` holds the enum's zero value and is stored in an
            // `Invalid` entry, which `ToIfcString` later writes as `"ERROR"`.
            result = new Entry<IfcPermeableCoveringOperationEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Round trip with the reader below: `".NOTDEFINED."` reads back as the same value, but a
        /// zero-valued member is written as `"$"` and so comes back as a `Null` entry, not a
        /// `Value`.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPermitTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Uses the same token order as the other readers: trim, then `"$"`/`"INLINE(-1)"`, then
        /// `"*"`, then `".."`, then a name or number between dots.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPermitTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPermitTypeEnum>(DataEntry.Null, IfcPermitTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPermitTypeEnum>(DataEntry.Inheritance, IfcPermitTypeEnum.NULL); return true; }
            // The two-dot token counts as a real value (`NOTDEFINED`) rather than as null, so
            // `Data` is `DataEntry.Value`.
            if (data == "..") { result = new Entry<IfcPermitTypeEnum>(DataEntry.Value, IfcPermitTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPermitTypeEnum parsed);
            result = new Entry<IfcPermitTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// The writer for this enum follows the same rules; the `"$"` case also covers value
        /// entries whose number is zero.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPhysicalOrVirtualEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Text that parses to no member, such as `".UNKNOWNWORD."`, returns `false`, and the
        /// entry's value is the zero member, not `NULL` or `NOTDEFINED`.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPhysicalOrVirtualEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Inheritance, IfcPhysicalOrVirtualEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Value, IfcPhysicalOrVirtualEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPhysicalOrVirtualEnum parsed);
            result = new Entry<IfcPhysicalOrVirtualEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// An `Inheritance` entry writes `"*"`, which the matching reader turns back into
        /// `Inheritance` with value `NULL`.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPileConstructionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Leading whitespace is removed before the dots are stripped, so `"  .NOTDEFINED."` parses
        /// the same as `".NOTDEFINED."`.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPileConstructionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPileConstructionEnum>(DataEntry.Null, IfcPileConstructionEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPileConstructionEnum>(DataEntry.Inheritance, IfcPileConstructionEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcPileConstructionEnum>(DataEntry.Value, IfcPileConstructionEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPileConstructionEnum parsed);
            result = new Entry<IfcPileConstructionEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Produces exactly one token per call: a fixed symbol, or the value's text between one
        /// pair of dots.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPileTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Inputs `"$"` and `"*"` both keep `NULL` as the value; the state field is what tells them
        /// apart.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPileTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPileTypeEnum>(DataEntry.Null, IfcPileTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPileTypeEnum>(DataEntry.Inheritance, IfcPileTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcPileTypeEnum>(DataEntry.Value, IfcPileTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPileTypeEnum parsed);
            result = new Entry<IfcPileTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Writes `"ERROR"` for an `Invalid` entry, which is the state the reader below gives to
        /// any text it cannot parse.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPipeFittingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Only trailing and leading dots are stripped. A string with dots inside, such as
        /// `".A.B."`, reaches `Enum.TryParse` as `"A.B"` and fails unless that is a valid name.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPipeFittingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Null, IfcPipeFittingTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Inheritance, IfcPipeFittingTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Value, IfcPipeFittingTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPipeFittingTypeEnum parsed);
            result = new Entry<IfcPipeFittingTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Uses the same mapping as the other writers; the caller needs to set `Data` to `Value`
        /// for the enum name to be written at all.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPipeSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Success depends only on whether the final `Enum.TryParse` call matches, once the fixed
        /// tokens are ruled out.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPipeSegmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Null, IfcPipeSegmentTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Inheritance, IfcPipeSegmentTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Value, IfcPipeSegmentTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPipeSegmentTypeEnum parsed);
            result = new Entry<IfcPipeSegmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Zero-valued members and `Null` entries both write `"$"`, so the text alone cannot tell
        /// them apart.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPlateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Whitespace is trimmed once, before the dots. Any spaces left between the dots and the
        /// name are passed on to `Enum.TryParse` as they are.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPlateTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPlateTypeEnum>(DataEntry.Inheritance, IfcPlateTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcPlateTypeEnum>(DataEntry.Value, IfcPlateTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPlateTypeEnum parsed);
            result = new Entry<IfcPlateTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// The writer has the same shape as the others, even though this enum's reader lacks the
        /// two-dot shortcut.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPreferredSurfaceCurveRepresentation> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// This reader has no `".."` check. Trimming dots from `".."` leaves an empty string, so
        /// the call returns `false` with an `Invalid` entry, not `NOTDEFINED`.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPreferredSurfaceCurveRepresentation> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Inheritance, IfcPreferredSurfaceCurveRepresentation.NULL); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPreferredSurfaceCurveRepresentation parsed);
            result = new Entry<IfcPreferredSurfaceCurveRepresentation>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Follows the standard state-first mapping; a value entry is written with surrounding
        /// dots.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProcedureTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// `"INLINE(-1)"` must match exactly after the trim; any other spelling or case goes to
        /// `Enum.TryParse` and is likely to fail.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProcedureTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcProcedureTypeEnum>(DataEntry.Inheritance, IfcProcedureTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcProcedureTypeEnum>(DataEntry.Value, IfcProcedureTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcProcedureTypeEnum parsed);
            result = new Entry<IfcProcedureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// A value entry holding this enum's zero member is written as `"$"`, the same as a `Null`
        /// entry.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProfileTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Like the surface-curve reader, this one lacks the `".."` branch, so `".."` gives
        /// `Invalid` and `false`.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProfileTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcProfileTypeEnum>(DataEntry.Inheritance, IfcProfileTypeEnum.NULL); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcProfileTypeEnum parsed);
            result = new Entry<IfcProfileTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Writes nothing but one of the three fixed tokens or a dotted value text.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectedOrTrueLengthEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// This reader also has no `".."` check; a two-dot input falls through to `Enum.TryParse`
        /// on an empty string and fails.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectedOrTrueLengthEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Inheritance, IfcProjectedOrTrueLengthEnum.NULL); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcProjectedOrTrueLengthEnum parsed);
            result = new Entry<IfcProjectedOrTrueLengthEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Uses the same state-then-value rule as the other writers.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectionElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// `".."` gives `NOTDEFINED` as a `Value` entry before any dot stripping happens.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectionElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Null, IfcProjectionElementTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Inheritance, IfcProjectionElementTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Value, IfcProjectionElementTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcProjectionElementTypeEnum parsed);
            result = new Entry<IfcProjectionElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// A value whose number matches no member still writes its digits between dots, and the
        /// reader below accepts those digits back.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectOrderTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// The order of checks matters. `"$"` and `"*"` are tested before parsing, so they never
        /// reach `Enum.TryParse`, even if a member could match them.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectOrderTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Null, IfcProjectOrderTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Inheritance, IfcProjectOrderTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Value, IfcProjectOrderTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcProjectOrderTypeEnum parsed);
            result = new Entry<IfcProjectOrderTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Uses the same mapping as the other writers; `"ERROR"` marks an entry that came from text
        /// the reader could not parse.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPropertySetTemplateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Null: return "$";
                default: return data.Value == 0 ? "$" : "." + data.Value.ToString() + ".";
            }
        }

        /// <summary>
        /// Returns `true` for either of the null tokens, the inheritance marker, the two-dot token
        /// or a parsable name; `false` for anything else.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPropertySetTemplateTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Null, IfcPropertySetTemplateTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Inheritance, IfcPropertySetTemplateTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Value, IfcPropertySetTemplateTypeEnum.NOTDEFINED); return true; }
            var success = Enum.TryParse(data.Trim('.'), out IfcPropertySetTemplateTypeEnum parsed);
            result = new Entry<IfcPropertySetTemplateTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }

        /// <summary>
        /// Reads a tripping-unit token with the full four-check sequence, including the `".."`
        /// shortcut to `NOTDEFINED`.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Inheritance, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Value, IfcProtectiveDeviceTrippingUnitTypeEnum.NOTDEFINED); return true; }
            // As in the other readers, a failed parse leaves the zero member in `parsed`, and the
            // next line marks the entry `Invalid`.
            var success = Enum.TryParse(data.Trim('.'), out IfcProtectiveDeviceTrippingUnitTypeEnum parsed);
            result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, parsed);
            return success;
        }
    }
}
