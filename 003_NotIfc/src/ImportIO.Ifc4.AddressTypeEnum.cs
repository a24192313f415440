/*
 * Reads and writes IfcAddressTypeEnum attributes. This reader has no ".." shortcut, so ".." fails
 * the enum parse and returns false with an Invalid entry. The other markers behave as they do in
 * the sibling converters.
 */
using System;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcAddressTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcAddressTypeEnum>(DataEntry.Inheritance, IfcAddressTypeEnum.NULL);
                return true;
            }

            // Any text that is not a marker lands here. Outer dots are stripped, and the rest must
            // be an exact member name or a number.
            var success = Enum.TryParse<IfcAddressTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcAddressTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcAddressTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";

                case DataEntry.Inheritance:
                    return "*";

                case DataEntry.Value:
                    if (data.Value == default)
                    {
                        return "$";
                    }
                    // Wraps the member name in dots, the same form the reader accepts.
                    return "." + data.Value + ".";

                default:
                    return "ERROR";
            }
        }
    }
}
