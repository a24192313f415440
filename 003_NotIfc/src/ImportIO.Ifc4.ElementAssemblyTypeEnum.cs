/*
 * Parses and writes element assembly type entries. Text is trimmed, checked against the special
 * tokens in a fixed order, then parsed as a member name with the surrounding dots removed. Writing
 * reverses this by wrapping the member name in dots or by emitting $ or *.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElementAssemblyTypeEnum> result)
        {
            data = data.Trim();
            // INLINE(-1) is accepted as a second spelling of null, and it must match exactly after
            // trimming.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Null, Ifc4.IfcElementAssemblyTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Inheritance, Ifc4.IfcElementAssemblyTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcElementAssemblyTypeEnum>(DataEntry.Value, Ifc4.IfcElementAssemblyTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcElementAssemblyTypeEnum value);
            result = new Entry<Ifc4.IfcElementAssemblyTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcElementAssemblyTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry holding NULL is written as $ rather than .NULL., which matches
                    // how $ is read.
                    if (data.Value == Ifc4.IfcElementAssemblyTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
