/*
 * Reads and writes IFC tokens for IfcEventTriggerTypeEnum. TryFromIfcString classifies the trimmed
 * token into an Entry tagged Null, Inheritance, Value or Invalid, and ToIfcString writes each tag
 * back as $, *, a dotted name or ERROR.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcEventTriggerTypeEnum> result)
        {
            data = data.Trim();
            // $ and INLINE(-1) both produce a Null entry with the NULL member and return true.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcEventTriggerTypeEnum>(DataEntry.Null, IfcEventTriggerTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcEventTriggerTypeEnum>(DataEntry.Inheritance, IfcEventTriggerTypeEnum.NULL);
                return true;
            }
            // Example: ".." becomes a Value of NOTDEFINED. Without this branch it would strip to
            // an empty string and come back Invalid.
            if (data == "..")
            {
                result = new Entry<IfcEventTriggerTypeEnum>(DataEntry.Value, IfcEventTriggerTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcEventTriggerTypeEnum);
            // Names are matched case-sensitively after all outer dots are removed.
            if (Enum.TryParse<IfcEventTriggerTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcEventTriggerTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcEventTriggerTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // If the underlying value is zero, $ is written instead of a dotted name.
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
