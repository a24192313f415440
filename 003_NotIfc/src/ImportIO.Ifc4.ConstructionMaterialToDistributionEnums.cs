/*
 * Converts between the text tokens of enumeration attributes and Entry values, where each Entry
 * pairs an enumeration member with a DataEntry state. Each enumeration type gets one
 * TryFromIfcString parser and one ToIfcString writer overload. Parsing trims the token and maps
 * "$" and "INLINE(-1)" to a Null entry and "*" to an Inheritance entry. In most overloads ".."
 * maps to NOTDEFINED; any other token has its surrounding dots stripped and goes to Enum.TryParse.
 * Writing reverses this by DataEntry state, wrapping member names in dots, and the methods share
 * no state, so they can be called in any order.
 */
using System;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Returns true both for the sentinel tokens and for a successful parse, so a caller must
        /// read result.Data to tell a Null or Inheritance entry from a real value. It returns false
        /// only when Enum.TryParse rejects the text, and even then result holds an entry marked
        /// Invalid. A null data string is not guarded, so the Trim call throws.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcConstructionMaterialResourceTypeEnum> result)
        {

            // Outer whitespace is removed first so that the exact string comparisons below still
            // match padded tokens, e.g. " * " becomes "*" and yields an Inheritance entry.
            data = data.Trim();
            // Both null spellings produce the same Null entry, so the writer cannot tell them
            // apart and emits "$" for each. The enum part is set to NULL, not to a parsed value.
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcConstructionMaterialResourceTypeEnum>(DataEntry.Null, IfcConstructionMaterialResourceTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcConstructionMaterialResourceTypeEnum>(DataEntry.Inheritance, IfcConstructionMaterialResourceTypeEnum.NULL); return true; }
            // A bare ".." is read as NOTDEFINED with Value state, so it later writes back as
            // ".NOTDEFINED." rather than "..".
            if (data == "..") { result = new Entry<IfcConstructionMaterialResourceTypeEnum>(DataEntry.Value, IfcConstructionMaterialResourceTypeEnum.NOTDEFINED); return true; }

            // Trim('.') strips every leading and trailing dot, not just one pair, so ".X.", "X"
            // and "..X.." all reach Enum.TryParse as "X". This overload of Enum.TryParse is
            // case-sensitive, so ".notdefined." fails while ".NOTDEFINED." succeeds.
            bool success = Enum.TryParse(data.Trim('.'), out IfcConstructionMaterialResourceTypeEnum item);
            // On failure Enum.TryParse leaves item at the enum's default value, and the Invalid
            // entry keeps it. Check Data before trusting Value.
            result = new Entry<IfcConstructionMaterialResourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        /// <summary>
        /// Chooses output by state first and by value second. Invalid writes "ERROR" rather than
        /// the text that failed to parse, so rejected input is not reproduced.
        /// </summary>
        public static string ToIfcString(this Entry<IfcConstructionMaterialResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // A Value entry holding NULL writes "$" just like a Null entry, and any other
                // member is written as its name between dots, e.g. NOTDEFINED becomes
                // ".NOTDEFINED.". Because the parser accepts ".NULL." as an ordinary member name,
                // that token round-trips to "$".
                case DataEntry.Value: return data.Value == IfcConstructionMaterialResourceTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                // Any DataEntry value not listed above also writes "ERROR".
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Parses like the material resource overload. An empty string trims to "", matches no
        /// sentinel and fails in Enum.TryParse, giving an Invalid entry and false.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcConstructionProductResourceTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcConstructionProductResourceTypeEnum>(DataEntry.Null, IfcConstructionProductResourceTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcConstructionProductResourceTypeEnum>(DataEntry.Inheritance, IfcConstructionProductResourceTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcConstructionProductResourceTypeEnum>(DataEntry.Value, IfcConstructionProductResourceTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcConstructionProductResourceTypeEnum item);
            result = new Entry<IfcConstructionProductResourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        /// <summary>
        /// A token parsed from ".." comes back from this writer as ".NOTDEFINED.", so the exact
        /// input text is not preserved.
        /// </summary>
        public static string ToIfcString(this Entry<IfcConstructionProductResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcConstructionProductResourceTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Enum.TryParse also accepts a numeric string, so ".5." succeeds here whether or not any
        /// member has that number, and the entry is marked Value.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcControllerTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcControllerTypeEnum>(DataEntry.Null, IfcControllerTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcControllerTypeEnum>(DataEntry.Inheritance, IfcControllerTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcControllerTypeEnum>(DataEntry.Value, IfcControllerTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcControllerTypeEnum item);
            result = new Entry<IfcControllerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcControllerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                // Inheritance entries are written as "*" regardless of the enum value they carry;
                // the parser sets that value to NULL.
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcControllerTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Dots are trimmed without checking that they come in pairs, so a token with a dot on one
        /// side only, like ".X", parses the same as ".X.".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCooledBeamTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Null, IfcCooledBeamTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Inheritance, IfcCooledBeamTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Value, IfcCooledBeamTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCooledBeamTypeEnum item);
            result = new Entry<IfcCooledBeamTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        /// <summary>
        /// Output depends only on Data and, for Value entries, on Value; nothing else about the
        /// entry is read.
        /// </summary>
        public static string ToIfcString(this Entry<IfcCooledBeamTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCooledBeamTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// The checks run in order and each one returns at once, so Enum.TryParse is reached only
        /// for text that is none of "$", "INLINE(-1)", "*" or "..".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCoolingTowerTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Null, IfcCoolingTowerTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Inheritance, IfcCoolingTowerTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Value, IfcCoolingTowerTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCoolingTowerTypeEnum item);
            result = new Entry<IfcCoolingTowerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcCoolingTowerTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCoolingTowerTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Only whitespace at the ends and dots at the ends are removed. Text such as ".A B."
        /// reaches Enum.TryParse as "A B", matches no member name and becomes Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCostItemTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCostItemTypeEnum>(DataEntry.Null, IfcCostItemTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCostItemTypeEnum>(DataEntry.Inheritance, IfcCostItemTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCostItemTypeEnum>(DataEntry.Value, IfcCostItemTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCostItemTypeEnum item);
            result = new Entry<IfcCostItemTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcCostItemTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCostItemTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// The out parameter is assigned on every path before returning, so callers may read result
        /// even when false comes back.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCostScheduleTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCostScheduleTypeEnum>(DataEntry.Null, IfcCostScheduleTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCostScheduleTypeEnum>(DataEntry.Inheritance, IfcCostScheduleTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCostScheduleTypeEnum>(DataEntry.Value, IfcCostScheduleTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCostScheduleTypeEnum item);
            result = new Entry<IfcCostScheduleTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcCostScheduleTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCostScheduleTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Worked round trip: ".NOTDEFINED." trims to "NOTDEFINED" and parses as a Value entry.
        /// ToIfcString then rebuilds ".NOTDEFINED." exactly.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCoveringTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCoveringTypeEnum>(DataEntry.Null, IfcCoveringTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCoveringTypeEnum>(DataEntry.Inheritance, IfcCoveringTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCoveringTypeEnum>(DataEntry.Value, IfcCoveringTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCoveringTypeEnum item);
            result = new Entry<IfcCoveringTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcCoveringTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCoveringTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// The Null and Inheritance branches fill Value with NULL, while the ".." branch uses
        /// NOTDEFINED together with the Value state.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCrewResourceTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCrewResourceTypeEnum>(DataEntry.Null, IfcCrewResourceTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCrewResourceTypeEnum>(DataEntry.Inheritance, IfcCrewResourceTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCrewResourceTypeEnum>(DataEntry.Value, IfcCrewResourceTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCrewResourceTypeEnum item);
            result = new Entry<IfcCrewResourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcCrewResourceTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCrewResourceTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// The parameterless Trim removes tabs and line breaks as well as spaces, since it strips
        /// all white-space characters at both ends.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCurtainWallTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCurtainWallTypeEnum>(DataEntry.Null, IfcCurtainWallTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCurtainWallTypeEnum>(DataEntry.Inheritance, IfcCurtainWallTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCurtainWallTypeEnum>(DataEntry.Value, IfcCurtainWallTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCurtainWallTypeEnum item);
            result = new Entry<IfcCurtainWallTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcCurtainWallTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCurtainWallTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// The curve interpolation enum goes through the same sequence, and ".." yields NOTDEFINED
        /// here too because that branch is present.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcCurveInterpolationEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcCurveInterpolationEnum>(DataEntry.Null, IfcCurveInterpolationEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcCurveInterpolationEnum>(DataEntry.Inheritance, IfcCurveInterpolationEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcCurveInterpolationEnum>(DataEntry.Value, IfcCurveInterpolationEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcCurveInterpolationEnum item);
            result = new Entry<IfcCurveInterpolationEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcCurveInterpolationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcCurveInterpolationEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// The "INLINE(-1)" match is exact after trimming. Variants with inner spaces or a
        /// different number fall through to Enum.TryParse and fail there as Invalid.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcDamperTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcDamperTypeEnum>(DataEntry.Null, IfcDamperTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcDamperTypeEnum>(DataEntry.Inheritance, IfcDamperTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcDamperTypeEnum>(DataEntry.Value, IfcDamperTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcDamperTypeEnum item);
            result = new Entry<IfcDamperTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcDamperTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcDamperTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        public static bool TryFromIfcString(this string data, out Entry<IfcDataOriginEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcDataOriginEnum>(DataEntry.Inheritance, IfcDataOriginEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcDataOriginEnum>(DataEntry.Value, IfcDataOriginEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcDataOriginEnum item);
            result = new Entry<IfcDataOriginEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcDataOriginEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcDataOriginEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// This overload has no ".." branch, so ".." loses both dots to Trim('.') and leaves "".
        /// Enum.TryParse fails on it, the result is an Invalid entry with false, and ToIfcString
        /// writes it as "ERROR".
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcDerivedUnitEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcDerivedUnitEnum>(DataEntry.Null, IfcDerivedUnitEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcDerivedUnitEnum>(DataEntry.Inheritance, IfcDerivedUnitEnum.NULL); return true; }
            

            bool success = Enum.TryParse(data.Trim('.'), out IfcDerivedUnitEnum item);
            result = new Entry<IfcDerivedUnitEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcDerivedUnitEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcDerivedUnitEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// As in the derived unit parser, ".." is not special-cased, so it ends up Invalid rather
        /// than NOTDEFINED.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcDirectionSenseEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcDirectionSenseEnum>(DataEntry.Null, IfcDirectionSenseEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcDirectionSenseEnum>(DataEntry.Inheritance, IfcDirectionSenseEnum.NULL); return true; }
            

            bool success = Enum.TryParse(data.Trim('.'), out IfcDirectionSenseEnum item);
            result = new Entry<IfcDirectionSenseEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcDirectionSenseEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcDirectionSenseEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        public static bool TryFromIfcString(this string data, out Entry<IfcDiscreteAccessoryTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcDiscreteAccessoryTypeEnum>(DataEntry.Null, IfcDiscreteAccessoryTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcDiscreteAccessoryTypeEnum>(DataEntry.Inheritance, IfcDiscreteAccessoryTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcDiscreteAccessoryTypeEnum>(DataEntry.Value, IfcDiscreteAccessoryTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcDiscreteAccessoryTypeEnum item);
            result = new Entry<IfcDiscreteAccessoryTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcDiscreteAccessoryTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcDiscreteAccessoryTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
        /// <summary>
        /// Follows the common pattern. A new enum type needs both methods and a decision on whether
        /// the ".." branch applies, since the derived unit and direction sense overloads omit it.
        /// </summary>
        public static bool TryFromIfcString(this string data, out Entry<IfcDistributionChamberElementTypeEnum> result)
        {

            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)") { result = new Entry<IfcDistributionChamberElementTypeEnum>(DataEntry.Null, IfcDistributionChamberElementTypeEnum.NULL); return true; }
            if (data == "*") { result = new Entry<IfcDistributionChamberElementTypeEnum>(DataEntry.Inheritance, IfcDistributionChamberElementTypeEnum.NULL); return true; }
            if (data == "..") { result = new Entry<IfcDistributionChamberElementTypeEnum>(DataEntry.Value, IfcDistributionChamberElementTypeEnum.NOTDEFINED); return true; }

            bool success = Enum.TryParse(data.Trim('.'), out IfcDistributionChamberElementTypeEnum item);
            result = new Entry<IfcDistributionChamberElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, item);
            return success;

        }

        public static string ToIfcString(this Entry<IfcDistributionChamberElementTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Invalid: return "ERROR";
                case DataEntry.Null: return "$";
                // The switch never reads Value for an Inheritance entry, so "*" is written
                // whatever enum value the entry holds.
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value == IfcDistributionChamberElementTypeEnum.NULL ? "$" : ("." + data.Value + ".");
                default: return "ERROR";
            }
        }
    }
}
