/*
 * Converts IfcEventTypeEnum between IFC tokens and Entry. Fixed tokens are tested first and
 * anything else is parsed by name; the writer chooses its token from the DataEntry tag.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcEventTypeEnum> result)
        {
            data = data.Trim();
            // Either null spelling gives DataEntry.Null and a successful return.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcEventTypeEnum>(DataEntry.Null, IfcEventTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcEventTypeEnum>(DataEntry.Inheritance, IfcEventTypeEnum.NULL);
                return true;
            }
            // The empty dotted token is mapped to NOTDEFINED because the dot stripping below would
            // otherwise make it unparseable.
            if (data == "..")
            {
                result = new Entry<IfcEventTypeEnum>(DataEntry.Value, IfcEventTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcEventTypeEnum);
            // A failed parse keeps ent as Invalid, so the entry holds the default value and false
            // is returned.
            if (Enum.TryParse<IfcEventTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcEventTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcEventTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // A zero underlying value is written as $ rather than ".NAME.".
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
