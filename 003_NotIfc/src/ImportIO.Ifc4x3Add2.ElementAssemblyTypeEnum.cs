/*
 * Parses and prints IfcElementAssemblyTypeEnum tokens through Entry, whose DataEntry tag tells a
 * real value apart from null, inheritance and invalid input. Parsing tries fixed tokens first and
 * then member names.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElementAssemblyTypeEnum> result)
        {
            // Whitespace is removed so that exact matches such as "*" still succeed on padded
            // input; null input throws.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Null, IfcElementAssemblyTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Inheritance, IfcElementAssemblyTypeEnum.NULL);
                return true;
            }
            // An empty enumeration literal maps to NOTDEFINED here, because the generic dot
            // stripping below would reduce it to an empty string.
            if (data == "..")
            {
                result = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Value, IfcElementAssemblyTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcElementAssemblyTypeEnum);
            // A token whose name is not a member leaves ent as Invalid, so the returned Entry
            // carries the default value and the call returns false.
            if (Enum.TryParse<IfcElementAssemblyTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElementAssemblyTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElementAssemblyTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // A zero underlying value writes $, not a dotted name.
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
