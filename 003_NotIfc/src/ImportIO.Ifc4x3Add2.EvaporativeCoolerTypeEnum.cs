/*
 * Parses and writes IfcEvaporativeCoolerTypeEnum tokens. Input is trimmed, fixed tokens are
 * matched exactly, and the rest is stripped of dots and matched against member names; output
 * reverses the mapping by DataEntry tag.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcEvaporativeCoolerTypeEnum> result)
        {
            data = data.Trim();
            // INLINE(-1) is accepted as a second spelling of null alongside $.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Null, IfcEvaporativeCoolerTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Inheritance, IfcEvaporativeCoolerTypeEnum.NULL);
                return true;
            }
            // An empty enumeration literal maps to NOTDEFINED with the Value tag rather than to
            // Null.
            if (data == "..")
            {
                result = new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, IfcEvaporativeCoolerTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcEvaporativeCoolerTypeEnum);
            // Example: ".NAME." is trimmed to NAME and parsed. Any number of outer dots is
            // removed, and a wrong-case name fails because matching is case-sensitive.
            if (Enum.TryParse<IfcEvaporativeCoolerTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcEvaporativeCoolerTypeEnum>(ent, value);
            // Only a successful member match returns true on this path; failure returns false with
            // an Invalid entry.
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcEvaporativeCoolerTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // A Value with underlying number zero is written as $.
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
