/*
 * Converts text tokens of an IFC file to and from Entry values that wrap Ifc4 enumerations, with
 * one TryFromIfcString and ToIfcString extension pair for each enum type. Reading trims the token
 * and sorts it into an Entry state: $ or INLINE(-1) become Null, * becomes Inheritance, a bare ..
 * becomes NOTDEFINED, and any other token goes to Enum.TryParse once its surrounding dots are
 * stripped. Writing works the other way, keyed on the Entry's Data state: a value is wrapped in
 * dots, and the enum's zero value is written as $. The class holds no fields, so calls need no
 * order and share no state.
 */
using System;

using NotIfc;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Returns true for every recognised token, including the Null and Inheritance markers, so
        /// a caller must read result.Data to know whether a real burner type was read. False comes
        /// only from a failed enum parse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcBurnerTypeEnum> result)
        {
            // Trimming first lets a token with surrounding whitespace, such as one that follows a
            // comma and a space, still match the exact comparisons below.
            data = data.Trim();
            // INLINE(-1) is handled the same as $, an unset attribute. The NULL member only fills
            // the value slot and carries no meaning beside DataEntry.Null.
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcBurnerTypeEnum>(DataEntry.Null, IfcBurnerTypeEnum.NULL); return true; }
            // The asterisk marks an attribute whose value comes from elsewhere. Like Null, it
            // stores the NULL member as a placeholder.
            if (data == "*") { result = new Entry<IfcBurnerTypeEnum>(DataEntry.Inheritance, IfcBurnerTypeEnum.NULL); return true; }
            // This check has to come before Trim('.') below, because trimming .. leaves an empty
            // string. Enum.TryParse rejects that, and the token would come back Invalid instead of
            // NOTDEFINED.
            if (data == "..") { result = new Entry<IfcBurnerTypeEnum>(DataEntry.Value, IfcBurnerTypeEnum.NOTDEFINED); return true; }
            // Trim('.') removes every leading and trailing dot, so .NOTDEFINED. and ..NOTDEFINED..
            // both give NOTDEFINED. This generic overload matches case-sensitively, so
            // .notdefined. fails. On failure, v is the enum's zero value.
            var success = System.Enum.TryParse<IfcBurnerTypeEnum>(data.Trim('.'), out var v);
            // A failed parse still gives a definite entry, marked Invalid, so the out value is set
            // on every path, including when the method returns false.
            result = new Entry<IfcBurnerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a token chosen by the entry's Data state and never throws. Invalid, or any state
        /// not listed, falls to the default branch and produces the literal text ERROR.
        /// </summary>
        public static string ToIfcString(this Entry<IfcBurnerTypeEnum> data)
        {
            // The branch depends only on Data. The stored value is read only in the Value case,
            // because Null and Inheritance entries hold a placeholder.
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // A Value entry holding the enum's zero member is written as $, so it reads back
                // as Null, not Value. Any other member is written as its ToString name between
                // dots. For example, NOTDEFINED (when it is not the zero member) becomes
                // .NOTDEFINED., so a token read from .. is written back in this longer form.
                case DataEntry.Value: return data.Value == (IfcBurnerTypeEnum)0 ? "$" : "." + data.Value + ".";
                // A parse failure reaches this branch, because TryFromIfcString marks it Invalid.
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Parses the same token shapes as the burner-type reader. For example, " .NOTDEFINED. " is
        /// trimmed, has its dots stripped, and yields a Value entry and true.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCableCarrierFittingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Null, IfcCableCarrierFittingTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Inheritance, IfcCableCarrierFittingTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Value, IfcCableCarrierFittingTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCableCarrierFittingTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCableCarrierFittingTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Only a Value entry writes its member name. Null and Inheritance write their fixed
        /// markers, whatever value they carry.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCableCarrierFittingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCableCarrierFittingTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// A name that is not a member of this segment enum gives an Invalid entry holding the zero
        /// value, and the method returns false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCableCarrierSegmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Null, IfcCableCarrierSegmentTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Inheritance, IfcCableCarrierSegmentTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Value, IfcCableCarrierSegmentTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCableCarrierSegmentTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCableCarrierSegmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writing an entry that came from a failed parse yields ERROR, because its Data is
        /// Invalid.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCableCarrierSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCableCarrierSegmentTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// The $ and INLINE(-1) comparisons are exact after trimming, so spellings like inline(-1)
        /// go on to Enum.TryParse and fail.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCableFittingTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCableFittingTypeEnum>(DataEntry.Null, IfcCableFittingTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCableFittingTypeEnum>(DataEntry.Inheritance, IfcCableFittingTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCableFittingTypeEnum>(DataEntry.Value, IfcCableFittingTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCableFittingTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCableFittingTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// The zero-value check compares the raw enum value, so any entry whose value casts to 0
        /// writes $, whatever member name 0 has.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCableFittingTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCableFittingTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Returns true for $, INLINE(-1), * and .., and for any dotted or bare member name of this
        /// enum. Every other token returns false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCableSegmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Null, IfcCableSegmentTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Inheritance, IfcCableSegmentTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Value, IfcCableSegmentTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCableSegmentTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCableSegmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Output always takes one of four forms: $, *, a dotted name, or ERROR.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCableSegmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCableSegmentTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Whitespace inside the dots is not removed, because Trim runs before Trim('.'). A token
        /// like . NOTDEFINED . keeps its inner spaces and the parse fails.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcChangeActionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcChangeActionEnum>(DataEntry.Null, IfcChangeActionEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcChangeActionEnum>(DataEntry.Inheritance, IfcChangeActionEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcChangeActionEnum>(DataEntry.Value, IfcChangeActionEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcChangeActionEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcChangeActionEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a change-action entry with the same state mapping as the other writers. The zero
        /// member writes as $ even when Data is Value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcChangeActionEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcChangeActionEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a chiller type. The bare .. token maps straight to NOTDEFINED without calling
        /// Enum.TryParse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcChillerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcChillerTypeEnum>(DataEntry.Null, IfcChillerTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcChillerTypeEnum>(DataEntry.Inheritance, IfcChillerTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcChillerTypeEnum>(DataEntry.Value, IfcChillerTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcChillerTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcChillerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// For a Value entry, the text between the dots is the enum's own ToString result.
        /// </summary>
        public static string ToIfcString(this Entry<IfcChillerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcChillerTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a chimney type. An empty or all-whitespace token trims to an empty string, fails
        /// every check and the parse, and returns false with an Invalid entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcChimneyTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcChimneyTypeEnum>(DataEntry.Null, IfcChimneyTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcChimneyTypeEnum>(DataEntry.Inheritance, IfcChimneyTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcChimneyTypeEnum>(DataEntry.Value, IfcChimneyTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcChimneyTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcChimneyTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Null and Inheritance are checked by state, not by value, so their NULL placeholder never
        /// reaches the dotted form.
        /// </summary>
        public static string ToIfcString(this Entry<IfcChimneyTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcChimneyTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a coil type. Leading dots of any count are dropped, so .X and X. parse the same as
        /// .X. when X is a member.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCoilTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCoilTypeEnum>(DataEntry.Null, IfcCoilTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCoilTypeEnum>(DataEntry.Inheritance, IfcCoilTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCoilTypeEnum>(DataEntry.Value, IfcCoilTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCoilTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCoilTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// A Value entry holding the zero member becomes $, the same text a Null entry produces, so
        /// the two cannot be told apart after writing.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCoilTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCoilTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a column type, using the same token order as the other readers: null markers, then
        /// inheritance, then .., then the enum parse.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcColumnTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcColumnTypeEnum>(DataEntry.Null, IfcColumnTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcColumnTypeEnum>(DataEntry.Inheritance, IfcColumnTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcColumnTypeEnum>(DataEntry.Value, IfcColumnTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcColumnTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcColumnTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a column type. ERROR covers every Data state other than Null, Inheritance and
        /// Value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcColumnTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcColumnTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a communications appliance type. A result of true with Data Null means the
        /// attribute was unset, not that a value was found.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCommunicationsApplianceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCommunicationsApplianceTypeEnum>(DataEntry.Null, IfcCommunicationsApplianceTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCommunicationsApplianceTypeEnum>(DataEntry.Inheritance, IfcCommunicationsApplianceTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCommunicationsApplianceTypeEnum>(DataEntry.Value, IfcCommunicationsApplianceTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCommunicationsApplianceTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCommunicationsApplianceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a communications appliance type. A round trip through this method and its reader
        /// keeps Null, Inheritance and non-zero values.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCommunicationsApplianceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCommunicationsApplianceTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a complex property template type. This parser has no NOTDEFINED shortcut and
        /// relies on the enum parse for every token other than $, INLINE(-1) and *.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcComplexPropertyTemplateTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcComplexPropertyTemplateTypeEnum>(DataEntry.Null, IfcComplexPropertyTemplateTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcComplexPropertyTemplateTypeEnum>(DataEntry.Inheritance, IfcComplexPropertyTemplateTypeEnum.NULL); return true; }
            // Here .. is trimmed to an empty string, which Enum.TryParse rejects, so that token
            // comes back Invalid and the method returns false.
            var success = System.Enum.TryParse<IfcComplexPropertyTemplateTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcComplexPropertyTemplateTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a complex property template type. Its zero value is written as $, as in the other
        /// writers.
        /// </summary>
        public static string ToIfcString(this Entry<IfcComplexPropertyTemplateTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcComplexPropertyTemplateTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a compressor type. Both .. and .NOTDEFINED. produce the same Value entry.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCompressorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCompressorTypeEnum>(DataEntry.Null, IfcCompressorTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCompressorTypeEnum>(DataEntry.Inheritance, IfcCompressorTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCompressorTypeEnum>(DataEntry.Value, IfcCompressorTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCompressorTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCompressorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a compressor type. A NOTDEFINED entry read from .. is written as .NOTDEFINED.
        /// unless that member is the zero value.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCompressorTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCompressorTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a condenser type. When the parse fails, the Invalid entry keeps v, the zero value
        /// that Enum.TryParse leaves on failure.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCondenserTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCondenserTypeEnum>(DataEntry.Null, IfcCondenserTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCondenserTypeEnum>(DataEntry.Inheritance, IfcCondenserTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCondenserTypeEnum>(DataEntry.Value, IfcCondenserTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcCondenserTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcCondenserTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a condenser type. Only Data chooses among $, * and ERROR, and the value matters
        /// only in the Value case.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCondenserTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcCondenserTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a connection type. Dots are stripped only from the ends of the trimmed token,
        /// never from inside it.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcConnectionTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcConnectionTypeEnum>(DataEntry.Null, IfcConnectionTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcConnectionTypeEnum>(DataEntry.Inheritance, IfcConnectionTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcConnectionTypeEnum>(DataEntry.Value, IfcConnectionTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcConnectionTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcConnectionTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a connection type. Output never includes surrounding whitespace, so a trimmed
        /// input comes back without the spaces it was read with.
        /// </summary>
        public static string ToIfcString(this Entry<IfcConnectionTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcConnectionTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a constraint kind. A true result covers the marker tokens as well as parsed names,
        /// so check result.Data.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcConstraintEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcConstraintEnum>(DataEntry.Null, IfcConstraintEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcConstraintEnum>(DataEntry.Inheritance, IfcConstraintEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcConstraintEnum>(DataEntry.Value, IfcConstraintEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcConstraintEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcConstraintEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a constraint kind. A zero-valued Value entry becomes $, and every other value is
        /// written as its name inside dots.
        /// </summary>
        public static string ToIfcString(this Entry<IfcConstraintEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcConstraintEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Reads a construction equipment resource type with the same trim, marker and
        /// dot-stripping steps as the other readers.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcConstructionEquipmentResourceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Null, IfcConstructionEquipmentResourceTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Inheritance, IfcConstructionEquipmentResourceTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Value, IfcConstructionEquipmentResourceTypeEnum.NOTDEFINED); return true; }
            var success = System.Enum.TryParse<IfcConstructionEquipmentResourceTypeEnum>(data.Trim('.'), out var v);
            result = new Entry<IfcConstructionEquipmentResourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, v);
            return success;
        }

        /// <summary>
        /// Writes a construction equipment resource type. An Invalid entry from a failed read
        /// produces ERROR, not an empty or null string.
        /// </summary>
        public static string ToIfcString(this Entry<IfcConstructionEquipmentResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == (IfcConstructionEquipmentResourceTypeEnum)0 ? "$" : "." + data.Value + ".";
                default: return "ERROR";
            }
        }
    }
}
