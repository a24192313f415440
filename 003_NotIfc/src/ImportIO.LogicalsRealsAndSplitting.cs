/*
 * Converts IFC STEP attribute text to and from typed values: logicals, reals, integer, logical and
 * real entries, and select values that are either "#" references or inline typed values. Entry
 * wrappers carry one of four states (null "$", inherited "*", a value, or invalid), and each
 * writer maps them back to text, with "ERROR" for invalid. The Crc32 Add overloads hash the state
 * byte and, only for values, the payload. Inline selects such as "IFCLABEL(...)" are split by
 * TrySplitRecursion and passed to the schema's inline reader, and TryExtractStrings decodes quoted
 * strings and strips comments from raw content.
 */
using Obtevia;
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace NotIfc
{
    public static partial class ImportIO
    {
        /// <summary>
        /// Null writes "$", Inheritance writes "*", Value uses the int formatter, and Invalid or
        /// any undefined state falls to "ERROR".
        /// </summary>
        public static string ToIfcString (this Entry<int> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value.ToIfcString();
                case DataEntry.Invalid: default: return "ERROR";
            }
        }

        public static void Add (this Crc32 hash, Entry<int> value)
        {
            // The state byte goes in first, so a Null entry and a Value entry with the same
            // payload hash differently. The payload is added only for Value, so Null, Inheritance
            // and Invalid entries hash the same whatever their stale Value field holds.
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
                hash.Add(value.Value);
        }

        /// <summary>
        /// LOGICAL.NULL has no STEP literal and yields "ERROR". The Entry&lt;LOGICAL&gt; writer
        /// turns it into "$" before calling here.
        /// </summary>
        public static string ToIfcString (this LOGICAL data)
        {
            switch (data)
            {
                case LOGICAL.TRUE: return ".T.";
                case LOGICAL.FALSE: return ".F.";
                case LOGICAL.UNKNOWN: return ".U.";
                case LOGICAL.NULL: default: return "ERROR";
            }
        }

        /// <summary>
        /// Hashes the logical alone with a fresh Crc32, using the same single byte the Entry
        /// overload adds, and returns its Inverse.
        /// </summary>
        public static uint ContentHash (this LOGICAL value)
        {
            var hash = new Crc32();
            Add(hash, value);
            return hash.Inverse;
        }

        public static void Add (this Crc32 hash, LOGICAL value)
        {
            hash.Add((byte)value);
        }

        public static bool TryFromIfcString (this string data, out LOGICAL result)
        {
            // Contains is used instead of equality, so padding or surrounding text is tolerated: "
            // .F. " gives FALSE. The long forms need their own tests because ".TRUE." does not
            // contain ".T.". The checks run in order TRUE, FALSE, UNKNOWN, so text holding both
            // ".T." and ".F." gives TRUE.
            if (data.Contains(".T.") || data.Contains(".TRUE."))
                result = LOGICAL.TRUE;
            else if (data.Contains(".F.") || data.Contains(".FALSE."))
                result = LOGICAL.FALSE;
            else if (data.Contains(".U.") || data.Contains(".UNKNOWN."))
                result = LOGICAL.UNKNOWN;
            else
            {
                // Unrecognised text leaves NULL and reports failure. The Entry overload relies on
                // this to mark the entry Invalid.
                result = LOGICAL.NULL;
                return false;
            }
            return true;
        }

        public static bool TryFromIfcString (this string data, out Entry<LOGICAL> result)
        {
            // Trim matters only for the "$" and "*" markers, because the plain logical parser
            // already tolerates padding.
            if (data.Trim() == "$")
                result = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            else if (data.Trim() == "*")
                result = new Entry<LOGICAL>(DataEntry.Inheritance, LOGICAL.NULL);
            else
            {
                bool success = TryFromIfcString(data, out LOGICAL subresult);
                // On failure the entry keeps NULL but is marked Invalid, so writing it back gives
                // "ERROR" rather than "$".
                result = new Entry<LOGICAL>(success ? DataEntry.Value : DataEntry.Invalid, subresult);
                return success;
            }
            return true;
        }

        public static string ToIfcString (this Entry<LOGICAL> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                // A Value entry that still holds LOGICAL.NULL is written as "$", the same as a
                // Null entry, instead of reaching the "ERROR" branch of the plain writer.
                case DataEntry.Value: if (data.Value == LOGICAL.NULL) return "$"; else return data.Value.ToIfcString();
                case DataEntry.Invalid: default: return "ERROR";
            }
        }

        /// <summary>
        /// Same layout as the other entry hashes, with the payload added through the one-byte
        /// LOGICAL overload.
        /// </summary>
        public static void Add (this Crc32 hash, Entry<LOGICAL> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
                Add(hash, value.Value);
        }

        /// <summary>
        /// Maps to the MicroIfc property enum. NULL and any value outside the three named literals
        /// become LogicalEnum.Null.
        /// </summary>
        public static PropertyTable.LogicalEnum ToMicroIfc (this LOGICAL value)
        {
            switch (value)
            {
                case LOGICAL.TRUE: return PropertyTable.LogicalEnum.True;
                case LOGICAL.FALSE: return PropertyTable.LogicalEnum.False;
                case LOGICAL.UNKNOWN: return PropertyTable.LogicalEnum.Unknown;
                default: return PropertyTable.LogicalEnum.Null;
            }
        }

        /// <summary>
        /// Writes a round-trip string with an invariant decimal point. STEP reals need a period
        /// before any exponent, so 3 becomes "3.", 1E-05 becomes "1.E-05" and 1E+20 "1.E+20",
        /// while 2.5 stays "2.5".
        /// </summary>
        public static string ToIfcString (this double data)
        {
            // "R" with the invariant culture yields text that parses back to the same double and
            // always uses '.' as decimal separator.
            var result = data.ToString("R", CultureInfo.InvariantCulture);
            // Non-finite values are returned untouched. Without the IsFinite test "NaN" would
            // become "NaN.".
            if (double.IsFinite(data) && !result.Contains('.'))
                return result.Contains('E') ? result.Insert(result.IndexOf('E'), ".") : result + '.';
            else
                return result;
        }

        public static uint ContentHash (this double value)
        {
            var hash = new Crc32();
            hash.Add(value);
            return hash.Inverse;
        }

        public static bool TryFromIfcString (this string data, out double result)
        {
            // TrimEnd removes the trailing period of forms like "3." so they parse as 3. "1.E-05"
            // parses as written because its period is an ordinary decimal point. NumberStyles.Any
            // also accepts surrounding whitespace and a sign.
            return double.TryParse(data.TrimEnd('.'), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Null and Inheritance entries carry 0 as a placeholder payload.
        /// </summary>
        public static bool TryFromIfcString (this string data, out Entry<double> result)
        {
            if (data.Trim() == "$")
                result = new Entry<double>(DataEntry.Null, 0);
            else if (data.Trim() == "*")
                result = new Entry<double>(DataEntry.Inheritance, 0);
            else
            {
                bool success = TryFromIfcString(data, out double subresult);
                // double.TryParse sets subresult to 0 on failure, so an Invalid entry holds 0.
                result = new Entry<double>(success ? DataEntry.Value : DataEntry.Invalid, subresult);
                return success;
            }
            return true;
        }

        public static string ToIfcString (this Entry<double> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value.ToIfcString();
                case DataEntry.Invalid: default: return "ERROR";
            }
        }

        public static void Add (this Crc32 hash, Entry<double> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
                hash.Add(value.Value);
        }

        /// <summary>
        /// Shared empty instances that callers can return instead of allocating. The read-only
        /// wrapper over a zero-length array cannot be changed, so one instance serves everyone.
        /// </summary>
        public static readonly ReadOnlyCollection<double> EmptyDoubleCollection = new ReadOnlyCollection<double>(new double[] { });
        public static readonly ReadOnlyCollection<int> EmptyInt32Collection = new ReadOnlyCollection<int>(new int[] { });
        public static readonly ReadOnlyCollection<IfcId> EmptyIfcIdCollection = new ReadOnlyCollection<IfcId>(new IfcId[] { });
        public static readonly ReadOnlyCollection<ReadOnlyCollection<double>> EmptyDoubleCollectionCollection = new ReadOnlyCollection<ReadOnlyCollection<double>>(new ReadOnlyCollection<double>[] { });
        public static readonly ReadOnlyCollection<ReadOnlyCollection<int>> EmptyInt32CollectionCollection = new ReadOnlyCollection<ReadOnlyCollection<int>>(new ReadOnlyCollection<int>[] { });
        public static readonly ReadOnlyCollection<ReadOnlyCollection<IfcId>> EmptyIfcIdCollectionCollection = new ReadOnlyCollection<ReadOnlyCollection<IfcId>>(new ReadOnlyCollection<IfcId>[] { });

        /// <summary>
        /// Reads an IFC2x3 select value. Text starting with "IFC" in any case is treated as an
        /// inline typed value, text starting with "#" as an instance reference, and anything else
        /// fails. Every failure path sets result to IfcId.Null.
        /// </summary>
        static bool TrySelectFromIfcString (string data, Ifc2x3.IfcDatabase db, out IfcId result)
        {
            data = data.Trim();
            if (data.StartsWith("IFC", StringComparison.InvariantCultureIgnoreCase))
            {
                // The first '(' ends the type name, which is matched case-insensitively against
                // the schema's class enum. For "IFCLABEL('Wall')" the name is "IFCLABEL" and the
                // argument text is "'Wall'".
                var componentSplit = data.IndexOf('(');
                if (componentSplit != -1 && Enum.TryParse(data.Substring(0, componentSplit), true, out Ifc2x3.IfcClassId componentType))
                {
                    // The last ')' is taken so that nested parentheses inside the arguments stay
                    // inside. Anything after it is ignored.
                    var argSplit = data.LastIndexOf(')');
                    // An empty argument list such as "IFCLABEL()" splits to zero items and is
                    // rejected here.
                    if (argSplit != -1 && argSplit > componentSplit && TrySplitRecursion(data.Substring(componentSplit + 1, argSplit - componentSplit - 1), out List<string> subdata) && subdata.Count != 0)
                    {
                        result = Ifc2x3.InlineStringReaders.Read(componentType, db, subdata);
                        // The reader's result is accepted only if it is an inline id. Otherwise
                        // control falls through to the Null/false result.
                        if (result.IsInline)
                            return true;
                    }
                }
                result = IfcId.Null;
                return false;
            }
            else if (data.StartsWith("#"))
            {
                // Delegates to the IfcId reference parser. On failure the result is reset to Null,
                // whatever that parser left in it.
                if (TryFromIfcString(data, out result))
                    return true;
                else
                {
                    result = IfcId.Null;
                    return false;
                }
            }
            else
            {
                result = IfcId.Null;
                return false;
            }
        }

        /// <summary>
        /// Same algorithm as the IFC2x3 overload, using the IFC4 class enum and inline readers.
        /// </summary>
        static bool TrySelectFromIfcString (string data, Ifc4.IfcDatabase db, out IfcId result)
        {
            data = data.Trim();
            if (data.StartsWith("IFC", StringComparison.InvariantCultureIgnoreCase))
            {
                var componentSplit = data.IndexOf('(');
                if (componentSplit != -1 && Enum.TryParse(data.Substring(0, componentSplit), true, out Ifc4.IfcClassId componentType))
                {
                    var argSplit = data.LastIndexOf(')');
                    if (argSplit != -1 && argSplit > componentSplit && TrySplitRecursion(data.Substring(componentSplit + 1, argSplit - componentSplit - 1), out List<string> subdata) && subdata.Count != 0)
                    {
                        result = Ifc4.InlineStringReaders.Read(componentType, db, subdata);
                        if (result.IsInline)
                            return true;
                    }
                }
                result = IfcId.Null;
                return false;
            }
            else if (data.StartsWith("#"))
            {
                if (TryFromIfcString(data, out result))
                    return true;
                else
                {
                    result = IfcId.Null;
                    return false;
                }
            }
            else
            {
                result = IfcId.Null;
                return false;
            }
        }

        /// <summary>
        /// Same algorithm as the IFC2x3 overload, using the IFC4x3 Add2 class enum and inline
        /// readers.
        /// </summary>
        static bool TrySelectFromIfcString (string data, Ifc4x3Add2.IfcDatabase db, out IfcId result)
        {
            data = data.Trim();
            if (data.StartsWith("IFC", StringComparison.InvariantCultureIgnoreCase))
            {
                var componentSplit = data.IndexOf('(');
                if (componentSplit != -1 && Enum.TryParse(data.Substring(0, componentSplit), true, out Ifc4x3Add2.IfcClassId componentType))
                {
                    var argSplit = data.LastIndexOf(')');
                    if (argSplit != -1 && argSplit > componentSplit && TrySplitRecursion(data.Substring(componentSplit + 1, argSplit - componentSplit - 1), out List<string> subdata) && subdata.Count != 0)
                    {
                        result = Ifc4x3Add2.InlineStringReaders.Read(componentType, db, subdata);
                        if (result.IsInline)
                            return true;
                    }
                }
                result = IfcId.Null;
                return false;
            }
            else if (data.StartsWith("#"))
            {
                if (TryFromIfcString(data, out result))
                    return true;
                else
                {
                    result = IfcId.Null;
                    return false;
                }
            }
            else
            {
                result = IfcId.Null;
                return false;
            }
        }

        /// <summary>
        /// Wraps the IFC2x3 select reader. "$" and "*" succeed as Null and Inheritance entries, and
        /// a failed parse yields an Invalid entry holding IfcId.Null.
        /// </summary>
        public static bool TrySelectFromIfcString (this string data, Ifc2x3.IfcDatabase db, out Entry<IfcId> result)
        {
            if (data.Trim() == "$")
                result = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            else if (data.Trim() == "*")
                result = new Entry<IfcId>(DataEntry.Inheritance, IfcId.Null);
            else
            {
                bool success = TrySelectFromIfcString(data, db, out IfcId subresult);
                result = new Entry<IfcId>(success ? DataEntry.Value : DataEntry.Invalid, subresult);
                return success;
            }
            return true;
        }

        /// <summary>
        /// Entry wrapper for the IFC4 select reader, with the same marker handling.
        /// </summary>
        public static bool TrySelectFromIfcString (this string data, Ifc4.IfcDatabase db, out Entry<IfcId> result)
        {
            if (data.Trim() == "$")
                result = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            else if (data.Trim() == "*")
                result = new Entry<IfcId>(DataEntry.Inheritance, IfcId.Null);
            else
            {
                bool success = TrySelectFromIfcString(data, db, out IfcId subresult);
                result = new Entry<IfcId>(success ? DataEntry.Value : DataEntry.Invalid, subresult);
                return success;
            }
            return true;
        }

        /// <summary>
        /// Entry wrapper for the IFC4x3 Add2 select reader, with the same marker handling.
        /// </summary>
        public static bool TrySelectFromIfcString (this string data, Ifc4x3Add2.IfcDatabase db, out Entry<IfcId> result)
        {
            if (data.Trim() == "$")
                result = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            else if (data.Trim() == "*")
                result = new Entry<IfcId>(DataEntry.Inheritance, IfcId.Null);
            else
            {
                bool success = TrySelectFromIfcString(data, db, out IfcId subresult);
                result = new Entry<IfcId>(success ? DataEntry.Value : DataEntry.Invalid, subresult);
                return success;
            }
            return true;
        }

        /// <summary>
        /// Inline ids are written by looking the object up in the database and using its ToString.
        /// Reference ids use the plain IfcId writer.
        /// </summary>
        static string SelectToIfcString (this IfcId data, Ifc2x3.IfcDatabase db)
        {
            if (data.IsInline)
                return db.GetObject(data).ToString();
            else
                return data.ToIfcString();
        }

        /// <summary>
        /// Maps entry states as the other writers do, and only Value entries consult the database.
        /// </summary>
        public static string SelectToIfcString (this Entry<IfcId> data, Ifc2x3.IfcDatabase db)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value.SelectToIfcString(db);
                case DataEntry.Invalid: default: return "ERROR";
            }
        }

        /// <summary>
        /// IFC4 counterpart of the inline-or-reference select writer.
        /// </summary>
        static string SelectToIfcString (this IfcId data, Ifc4.IfcDatabase db)
        {
            if (data.IsInline)
                return db.GetObject(data).ToString();
            else
                return data.ToIfcString();
        }

        public static string SelectToIfcString (this Entry<IfcId> data, Ifc4.IfcDatabase db)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value.SelectToIfcString(db);
                case DataEntry.Invalid: default: return "ERROR";
            }
        }

        /// <summary>
        /// IFC4x3 Add2 counterpart of the inline-or-reference select writer.
        /// </summary>
        static string SelectToIfcString (this IfcId data, Ifc4x3Add2.IfcDatabase db)
        {
            if (data.IsInline)
                return db.GetObject(data).ToString();
            else
                return data.ToIfcString();
        }

        public static string SelectToIfcString (this Entry<IfcId> data, Ifc4x3Add2.IfcDatabase db)
        {
            switch (data.Data)
            {
                case DataEntry.Null: return "$";
                case DataEntry.Inheritance: return "*";
                case DataEntry.Value: return data.Value.SelectToIfcString(db);
                case DataEntry.Invalid: default: return "ERROR";
            }
        }

        public static bool TryExtractStrings (ref string content, out List<(int Start, string Value)> result)
        {
            result = new List<(int, string)>();

            // first add strings, because it's partly case-sensitive.
            const int defaultValue = int.MaxValue;
            // start is the index just after the opening quote while inside a string, and the
            // sentinel while outside.
            int start = defaultValue;
            for (int i = 0; i < content.Length; i++)
            {
                // strings: add.
                if (start != defaultValue)
                {
                    if (content[i] == '\'')
                    {
                        // A doubled quote is an escaped quote. Skipping the second one keeps
                        // 'it''s' a single string.
                        if (i + 1 < content.Length && content[i + 1] == '\'')
                            i++;
                        else
                        {
                            // The raw text between the quotes, quotes excluded, is decoded.
                            var oldValue = content.Substring(start, i - start);
                            var newValue = ItfString.Decoder.Convert(oldValue);
                            if (newValue != oldValue)
                            {
                                // The decoded text replaces the raw text. Substring(i) keeps the
                                // closing quote in place.
                                content = content.Substring(0, start) + newValue + content.Substring(i);
                                // Shifting i by the length change keeps it on the closing quote:
                                // if 6 raw characters decode to 4, i moves back 2.
                                i += newValue.Length - oldValue.Length;
                            }
                            // start - 1 is the index of the opening quote in the updated content.
                            result.Add((start - 1, newValue));
                            start = defaultValue;
                        }
                    }
                }

                // no string: take care.
                else
                {

                    // entering string.
                    if (content[i] == '\'')
                    {
                        start = i + 1;
                    }

                    // entering comment.
                    else if (i + 1 < content.Length && content[i] == '/' && content[i + 1] == '*')
                    {
                        int j;
                        for (j = i + 2; j + 1 < content.Length; j++)
                            if (content[j] == '*' && content[j + 1] == '/')
                                break;
                        if (j + 1 < content.Length)
                        {
                            // Removes everything from '/' through the closing '/'. The i-- makes
                            // the loop recheck the character that has moved into position i.
                            content = j + 2 < content.Length ? content.Substring(0, i) + content.Substring(j + 2) : content.Substring(0, i);
                            i--;
                        }
                        else
                        {
                            Messages.Handle(Messages.Type.Error, "Cannot close comment <" + content.Substring(i) + "> in " + content);
                            return false;
                        }
                    }
                }
            }

            // still open?
            if (start != defaultValue)
            {
                // The loop ended inside a string, meaning a closing quote is missing.
                Messages.Handle(Messages.Type.Error, "Odd number of string delimiters in " + content + "?");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Splits at every comma, ignoring parentheses and quotes. Empty or all-space content gives
        /// an empty list. Pieces are not trimmed, and only zero-length pieces become "$": "1,,3"
        /// gives "1", "$", "3". This method never returns false.
        /// </summary>
        public static bool TrySplitSimple (string content, out List<string> result)
        {
            if (content.Length == 0 || content.All(c => c == ' '))
            {
                result = new List<string>();
            }
            else
            {
                result = content.Split(',').ToList();
                for (int i = 0; i < result.Count; i++)
                    if (result[i].Length == 0)
                        result[i] = "$"; // In IFC STEP notation, '$' denotes NULL.
            }
            return true;
        }

        /// <summary>
        /// Splits an argument list at commas outside parentheses, trimming each piece. "1,(2,3),4"
        /// gives "1", "(2,3)", "4". Empty or all-space content gives an empty list and succeeds.
        /// </summary>
        public static bool TrySplitRecursion (string content, out List<string> result)
        {
            int depth = 0, startIndex = 0, i = 0;
            result = new List<string>();

            // empty arguments list case.
            if (content.Length == 0 || content.All(val => val == ' '))
                return true;

            while (i < content.Length)
            {
                // argument separation.
                if (depth == 0 && content[i] == ',')
                {
                    // depth 0 means the comma belongs to this level, not to a nested list.
                    result.Add(content.Substring(startIndex, i - startIndex).Trim());
                    startIndex = i + 1;
                }

                // depth adjustment.
                else if (content[i] == '(')
                    depth++;
                else if (content[i] == ')')
                {
                    // A ')' with no matching '(' before it makes the list malformed.
                    depth--;
                    if (depth < 0)
                    {
                        Messages.Handle(Messages.Type.Error, "IO.TrySplitRecursion : depth < 0.");
                        return false;
                    }
                }
                i++;
            }

            // closure checks.
            if (depth != 0)
            {
                // Leftover open parentheses at the end also make the list malformed.
                Messages.Handle(Messages.Type.Error, "IO.TrySplitRecursion : depth != 0 at data.Length.");
                return false;
            }

            // final addition.
            result.Add(content.Substring(startIndex, i - startIndex).Trim());
            // Empty arguments, including one after a trailing comma, become "$": "a,,b" gives "a",
            // "$", "b".
            for (int j = 0; j < result.Count; j++) // '$' check.
                if (result[j].Length == 0)
                    result[j] = "$";

            return true;
        }
    }
}
