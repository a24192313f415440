/*
 * Converts text tokens to and from Entry<T> wrappers for seventeen IFC4 enumeration types, with
 * one TryFromIfcString and ToIfcString pair per enum and all pairs built on the same shape.
 * Parsing trims the token, maps the placeholder tokens "$", "INLINE(-1)" and "*" to the Null or
 * Inheritance states, and otherwise strips surrounding dots and looks up the member name with
 * Enum.TryParse. Writing reverses this by switching on the entry's DataEntry state. Fourteen
 * parsers also map ".." to NOTDEFINED, and three do not. No state is shared, so the methods can be
 * called in any order.
 */
using NotIfc.Ifc4;
using System;
using System.Numerics;

namespace NotIfc
{
    public static partial class ImportIO
    {
        #region IfcPhysicalOrVirtualEnum
        /// <summary>
        /// Parses one token into an entry and returns true only when it holds a usable state; a
        /// false return always comes with DataEntry.Invalid. Because every overload in this class
        /// takes a string and differs only in the out type, callers must declare the out variable
        /// with its full Entry&lt;T&gt; type, since out var would leave the overload ambiguous. The
        /// input must not be null, because the first step calls Trim on it.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPhysicalOrVirtualEnum> result)
        {
            // Whitespace is trimmed first so that the exact string comparisons below still match
            // when the token arrives with surrounding spaces, such as " $ ".
            data = data.Trim();
            // Both spellings are treated as an absent value: the state is Null and the enum slot
            // holds NULL, so later code sees no member name.
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL); return true; }
            // The asterisk gets its own Inheritance state, separate from Null, so that ToIfcString
            // can write it back as "*" and not as "$".
            if (data == "*")
            { result = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Inheritance, IfcPhysicalOrVirtualEnum.NULL); return true; }
            // This check must run before the dot trimming below, because Trim('.') turns ".." into
            // an empty string, which Enum.TryParse rejects. Without it, ".." would come out
            // Invalid and not as the NOTDEFINED value.
            if (data == "..")
            { result = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Value, IfcPhysicalOrVirtualEnum.NOTDEFINED); return true; }
            // Trim('.') strips every leading and trailing dot, so ".NOTDEFINED." and
            // "..NOTDEFINED.." both reduce to "NOTDEFINED". This TryParse overload matches names
            // case-sensitively, so ".notdefined." fails. It also accepts numeric text: ".0."
            // parses to whichever value has underlying number 0.
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPhysicalOrVirtualEnum val);
            // When parsing fails, Enum.TryParse leaves val at default, the value whose underlying
            // number is 0. That value is kept in the entry, so callers must check the Invalid
            // state or the return value and not read Value alone.
            result = new Entry<IfcPhysicalOrVirtualEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Writes an entry back as a token by switching only on its state, so the same enum value
        /// can be written in different ways, for example NULL under Null or under Value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPhysicalOrVirtualEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                // A Value entry that holds NULL is written as "$", so ".NULL." parsed as a Value
                // reads back as a Null entry. Other members are wrapped in dots using the enum's
                // ToString name. A NOTDEFINED entry read from ".." comes back as ".NOTDEFINED.",
                // so that token does not round-trip unchanged.
                case DataEntry.Value: return data.Value == IfcPhysicalOrVirtualEnum.NULL ? $"$" : $".{data.Value}.";
                // Invalid entries, and any other DataEntry state, produce the literal text "ERROR"
                // and not an exception, so callers that write files should check the state first.
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPileConstructionEnum
        /// <summary>
        /// Same steps as the IfcPhysicalOrVirtualEnum parser above. Only the out type differs, and
        /// that type alone decides which overload the compiler picks.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPileConstructionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPileConstructionEnum>(DataEntry.Null, IfcPileConstructionEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPileConstructionEnum>(DataEntry.Inheritance, IfcPileConstructionEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcPileConstructionEnum>(DataEntry.Value, IfcPileConstructionEnum.NOTDEFINED); return true; }
            // Example: "  .NOTDEFINED.  " is whitespace-trimmed to ".NOTDEFINED.", misses the
            // three placeholder checks, is dot-trimmed to "NOTDEFINED" and is parsed as a Value
            // entry, so the method returns true.
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPileConstructionEnum val);
            result = new Entry<IfcPileConstructionEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Produces the same output rules as every other writer here: "$", "*", a dotted name, or
        /// "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcPileConstructionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPileConstructionEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPileTypeEnum
        /// <summary>
        /// An empty or all-whitespace token trims to "", matches no placeholder, and fails
        /// Enum.TryParse, so it returns false with DataEntry.Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPileTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPileTypeEnum>(DataEntry.Null, IfcPileTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPileTypeEnum>(DataEntry.Inheritance, IfcPileTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcPileTypeEnum>(DataEntry.Value, IfcPileTypeEnum.NOTDEFINED); return true; }
            // A comma-separated token such as ".A,B." reaches Enum.TryParse as "A,B". TryParse
            // treats that as a combination of the named values, so the result can succeed without
            // matching any single member.
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPileTypeEnum val);
            result = new Entry<IfcPileTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// The switch covers three states and sends everything else to "ERROR", so adding a
        /// DataEntry member would need a new case in every writer in this class.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPileTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPileTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPipeFittingTypeEnum
        /// <summary>
        /// The ".." check sits between the "*" check and the dot trimming, as in the other fourteen
        /// parsers that have it. Moving it after the trim would make ".." fail.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPipeFittingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Null, IfcPipeFittingTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Inheritance, IfcPipeFittingTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Value, IfcPipeFittingTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPipeFittingTypeEnum val);
            result = new Entry<IfcPipeFittingTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// The output of this writer can be parsed by the matching TryFromIfcString, apart from
        /// "ERROR", which that parser reports as Invalid.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPipeFittingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPipeFittingTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPipeSegmentTypeEnum
        /// <summary>
        /// Follows the same order of checks: placeholders first, then "..", then the name lookup.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPipeSegmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Null, IfcPipeSegmentTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Inheritance, IfcPipeSegmentTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcPipeSegmentTypeEnum>(DataEntry.Value, IfcPipeSegmentTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPipeSegmentTypeEnum val);
            result = new Entry<IfcPipeSegmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Wrapping the member name in dots means the matching parser's Trim('.') recovers the
        /// plain name.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPipeSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPipeSegmentTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPlateTypeEnum
        /// <summary>
        /// The placeholder checks compare whole strings, so "$ $" or "*x" fall through to
        /// Enum.TryParse and fail there.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPlateTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPlateTypeEnum>(DataEntry.Inheritance, IfcPlateTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcPlateTypeEnum>(DataEntry.Value, IfcPlateTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPlateTypeEnum val);
            result = new Entry<IfcPlateTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// The interpolated strings $"$" and $"*" have no holes, so they are plain one-character
        /// literals.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPlateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPlateTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPreferredSurfaceCurveRepresentation
        /// <summary>
        /// This parser has no ".." check. ".." is dot-trimmed to an empty string, Enum.TryParse
        /// fails, and the result is Invalid with a false return, not NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPreferredSurfaceCurveRepresentation> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Inheritance, IfcPreferredSurfaceCurveRepresentation.NULL); return true; }
            // Example: ".." becomes "" after Trim('.'), TryParse returns false, and the entry
            // holds default with DataEntry.Invalid.
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPreferredSurfaceCurveRepresentation val);
            result = new Entry<IfcPreferredSurfaceCurveRepresentation>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// This writer still treats NULL under Value as "$", even though its parser never maps ".."
        /// to a NOTDEFINED value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPreferredSurfaceCurveRepresentation> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPreferredSurfaceCurveRepresentation.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcProcedureTypeEnum
        /// <summary>
        /// Restores the ".." to NOTDEFINED mapping that the three parsers without it lack.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProcedureTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcProcedureTypeEnum>(DataEntry.Inheritance, IfcProcedureTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcProcedureTypeEnum>(DataEntry.Value, IfcProcedureTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcProcedureTypeEnum val);
            result = new Entry<IfcProcedureTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Writes NOTDEFINED as ".NOTDEFINED." and never as "..", even when the entry was parsed
        /// from "..".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProcedureTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcProcedureTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcProfileTypeEnum
        /// <summary>
        /// Like IfcPreferredSurfaceCurveRepresentation, this parser has no ".." branch, so ".."
        /// returns false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProfileTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcProfileTypeEnum>(DataEntry.Inheritance, IfcProfileTypeEnum.NULL); return true; }
            // Only the two placeholder branches above can produce a non-Value success here. Every
            // other success comes from Enum.TryParse.
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcProfileTypeEnum val);
            result = new Entry<IfcProfileTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Same state switch as the other writers, so an Invalid entry from a failed ".." parse
        /// writes "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProfileTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcProfileTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcProjectedOrTrueLengthEnum
        /// <summary>
        /// This is the third parser without a ".." branch, so ".." is rejected as Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectedOrTrueLengthEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Inheritance, IfcProjectedOrTrueLengthEnum.NULL); return true; }
            // A numeric token such as ".1." is accepted by Enum.TryParse whether or not 1 is a
            // declared member, and ToIfcString then writes it back as ".1." when no member has
            // that number.
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcProjectedOrTrueLengthEnum val);
            result = new Entry<IfcProjectedOrTrueLengthEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Follows the same rules as the other writers: the state chooses the token, and the enum
        /// value matters only in the Value state.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectedOrTrueLengthEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcProjectedOrTrueLengthEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcProjectionElementTypeEnum
        /// <summary>
        /// Same steps as the fourteen parsers with the ".." branch: trim, placeholders, "..", then
        /// the name lookup.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectionElementTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Null, IfcProjectionElementTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Inheritance, IfcProjectionElementTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Value, IfcProjectionElementTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcProjectionElementTypeEnum val);
            result = new Entry<IfcProjectionElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// A Null or Inheritance entry ignores whatever enum value it holds and writes "$" or "*".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectionElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcProjectionElementTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcProjectOrderTypeEnum
        /// <summary>
        /// The Null and Inheritance branches store NULL, so code that reads Value without checking
        /// the state sees NULL, not the default value that a failed parse leaves.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProjectOrderTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Null, IfcProjectOrderTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Inheritance, IfcProjectOrderTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Value, IfcProjectOrderTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcProjectOrderTypeEnum val);
            result = new Entry<IfcProjectOrderTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// The same writer shape. Its output tokens are the only ones the matching parser accepts
        /// back, apart from "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProjectOrderTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcProjectOrderTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPropertySetTemplateTypeEnum
        /// <summary>
        /// Same steps as above. A token with inner spaces, such as ". X .", keeps those spaces
        /// after the dot trim, and Enum.TryParse then decides whether to accept it.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPropertySetTemplateTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Null, IfcPropertySetTemplateTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Inheritance, IfcPropertySetTemplateTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Value, IfcPropertySetTemplateTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPropertySetTemplateTypeEnum val);
            result = new Entry<IfcPropertySetTemplateTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Same writer logic as all the others in this class.
        /// </summary>
        public static string ToIfcString(this Entry<IfcPropertySetTemplateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPropertySetTemplateTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcProtectiveDeviceTrippingUnitTypeEnum
        /// <summary>
        /// Same parse order. The two Null spellings lead to the same entry, so which one was read
        /// cannot be recovered later.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Inheritance, IfcProtectiveDeviceTrippingUnitTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Value, IfcProtectiveDeviceTrippingUnitTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcProtectiveDeviceTrippingUnitTypeEnum val);
            result = new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Writes both Null spellings back as "$" and never as "INLINE(-1)".
        /// </summary>
        public static string ToIfcString(this Entry<IfcProtectiveDeviceTrippingUnitTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcProtectiveDeviceTrippingUnitTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcProtectiveDeviceTypeEnum
        /// <summary>
        /// Same steps as the other parsers with the ".." branch, keyed to this enum by the out
        /// type.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcProtectiveDeviceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Null, IfcProtectiveDeviceTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Inheritance, IfcProtectiveDeviceTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Value, IfcProtectiveDeviceTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcProtectiveDeviceTypeEnum val);
            result = new Entry<IfcProtectiveDeviceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// The state is checked before the value, so a Value entry holding NULL still reaches the
        /// NULL test on the Value line below.
        /// </summary>
        public static string ToIfcString(this Entry<IfcProtectiveDeviceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcProtectiveDeviceTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcPumpTypeEnum
        /// <summary>
        /// The same parse order as the other parsers with the ".." branch. A failed lookup leaves
        /// default in the entry, as before.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcPumpTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcPumpTypeEnum>(DataEntry.Null, IfcPumpTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcPumpTypeEnum>(DataEntry.Inheritance, IfcPumpTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcPumpTypeEnum>(DataEntry.Value, IfcPumpTypeEnum.NOTDEFINED); return true; }
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcPumpTypeEnum val);
            result = new Entry<IfcPumpTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// The same output rules apply: "$", "*", a dotted name, or "ERROR".
        /// </summary>
        public static string ToIfcString(this Entry<IfcPumpTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                case DataEntry.Value: return data.Value == IfcPumpTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
        #region IfcRailingTypeEnum
        /// <summary>
        /// The last parser in the class follows the same steps: trim, placeholder checks, "..",
        /// then the name lookup.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcRailingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            { result = new Entry<IfcRailingTypeEnum>(DataEntry.Null, IfcRailingTypeEnum.NULL); return true; }
            if (data == "*")
            { result = new Entry<IfcRailingTypeEnum>(DataEntry.Inheritance, IfcRailingTypeEnum.NULL); return true; }
            if (data == "..")
            { result = new Entry<IfcRailingTypeEnum>(DataEntry.Value, IfcRailingTypeEnum.NOTDEFINED); return true; }
            // Example: ".NULL." dot-trims to "NULL", parses as a Value entry holding NULL, and the
            // writer below turns it into "$".
            bool success = Enum.TryParse(data.Trim(new char[] { '.' }), out IfcRailingTypeEnum val);
            result = new Entry<IfcRailingTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, val); return success;
        }
        /// <summary>
        /// Writes this enum with the same state switch as all the other writers.
        /// </summary>
        public static string ToIfcString(this Entry<IfcRailingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return $"$";
                case DataEntry.Inheritance: return $"*";
                // NULL is tested before the name is formatted, so no ".NULL." token is ever
                // written.
                case DataEntry.Value: return data.Value == IfcRailingTypeEnum.NULL ? $"$" : $".{data.Value}.";
                default: return "ERROR";
            }
        }
        #endregion
    }
}
