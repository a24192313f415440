/*
 * Handles IFC text for IfcFacilityPartCommonTypeEnum through Entry. TryFromIfcString tests the
 * trimmed token against fixed null, inheritance and empty-enumeration forms before trying member
 * names, and ToIfcString writes the token for the Entry's DataEntry tag.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcFacilityPartCommonTypeEnum> result)
        {
            data = data.Trim();
            // INLINE(-1) is treated like $ and gives a Null entry with the NULL member.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcFacilityPartCommonTypeEnum>(DataEntry.Null, IfcFacilityPartCommonTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcFacilityPartCommonTypeEnum>(DataEntry.Inheritance, IfcFacilityPartCommonTypeEnum.NULL);
                return true;
            }
            // Example: ".." yields Value with NOTDEFINED and returns true; the general path would
            // reject it as an empty name.
            if (data == "..")
            {
                result = new Entry<IfcFacilityPartCommonTypeEnum>(DataEntry.Value, IfcFacilityPartCommonTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcFacilityPartCommonTypeEnum);
            // If the name is not a member, value stays at the default and ent stays Invalid.
            if (Enum.TryParse<IfcFacilityPartCommonTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcFacilityPartCommonTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcFacilityPartCommonTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // The writer turns a zero underlying value into $ and any other value into
                        // ".NAME.".
                        return data.Value != 0 ? "." + data.Value.ToString() + "." : "$";
                    case DataEntry.Null:
                        return "$";
                    case DataEntry.Invalid:
                        return "ERROR";
                    case DataEntry.Inheritance:
                        return "*";
                }
                return "ERROR";
        }
    }
}
