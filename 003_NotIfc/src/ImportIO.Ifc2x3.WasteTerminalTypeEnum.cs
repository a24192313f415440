/*
 * Reads and writes IfcWasteTerminalTypeEnum attributes. TryFromIfcString normalises the text,
 * resolves the marker tokens first, then falls back to Enum.TryParse. ToIfcString mirrors those
 * states back into text, so a reader result passed to the writer yields a token that parses again.
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcWasteTerminalTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                // Both spellings give the same Null entry, so the writer emits "$" for either one
                // and the "INLINE(-1)" form is not kept.
                result = new Entry<IfcWasteTerminalTypeEnum>(DataEntry.Null, IfcWasteTerminalTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcWasteTerminalTypeEnum>(DataEntry.Inheritance, IfcWasteTerminalTypeEnum.NULL);
                return true;
            }

            // The markers are tested before parsing because Trim('.') would reduce ".." to an
            // empty string that cannot parse.
            if (data == "..")
            {
                result = new Entry<IfcWasteTerminalTypeEnum>(DataEntry.Value, IfcWasteTerminalTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse<IfcWasteTerminalTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcWasteTerminalTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcWasteTerminalTypeEnum> data)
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
                    return "." + data.Value + ".";

                default:
                    // Invalid entries print "ERROR". Callers that need valid output must check the
                    // state first.
                    return "ERROR";
            }
        }
    }
}
