/*
 * Converts between STEP-style attribute text and in-memory values: booleans, ints, entity ids, and
 * flat or nested read-only lists of numbers and ids, plus per-schema select lists that resolve
 * each element against a database. Most types get a plain parser that returns false on bad text,
 * and an Entry parser that first maps a trimmed "$" to a Null entry and "*" to an Inheritance
 * entry before delegating. The Entry writers turn Null into "$", Inheritance into "*", Value into
 * the plain text, and any other state into "ERROR". List parsers take the text between the first
 * '(' and the last ')', split it, and parse every segment with the element parser, discarding the
 * whole list on the first failure. The hash helpers feed a Crc32 with a one-byte entry state
 * followed by the payload, and IsAKindOf tests class ancestry with a range check.
 */
using System.Globalization;
using System.Collections.ObjectModel;
using System.Text;
using Obtevia;

namespace NotIfc;



public static partial class ImportIO
{
    /// <summary> Checks if this class is a child of a <paramref name="parentClassId"/> </summary>
    public static bool IsAKindOf(this Ifc4x3Add2.IfcClassId childClassId, Ifc4x3Add2.IfcClassId parentClassId)
    {
        (ushort parentStart, ushort parentEnd) = Ifc4x3Add2.ClassIdBounds.GetRange(parentClassId);
        // Only the numeric value of the child id matters here; it is compared against the parent's
        // bounds as an unsigned 16-bit number.
        var childMask = (ushort)childClassId;
        // The range is half-open: the start is included and the end is excluded. With hypothetical
        // bounds (10, 20), a child value of 10 or 19 counts as a kind of the parent, but 20 does
        // not.
        return parentStart <= childMask && childMask < parentEnd;
    }
    
    

    #region Bool

    #region bool

    /// <summary> Converts file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this bool data) => data ? ".T." : ".F.";


    /// <summary> Computes a hash value based on this data type, its value and value repair </summary>
    public static uint ContentHash(this bool value)
    {
        // A new Crc32 is built on every call, so the result depends only on value and never on
        // earlier hashing. To feed an existing hash, use the Add overloads instead.
        var hash = new Crc32();
        hash.Add(value);
        return hash.Inverse;
    }
    

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="bool"/> file data to its <see cref="bool"/> type value </summary>
    public static bool TryFromIfcString(this string data, out bool result)
    {
        // Matching is a case-sensitive substring search, so surrounding spaces or a trailing comma
        // do not matter. ".TRUE." needs its own test because it does not contain ".T." (the T is
        // followed by R, not a dot). If the text holds both a true and a false token, true wins
        // because it is tested first.
        if (data.Contains(".T.") || data.Contains(".TRUE.")) {
            result = true;
            return true;
        }

        // Reached only when no true token was found. ".FALSE." likewise needs its own test,
        // because it does not contain ".F.".
        if (data.Contains(".F.") || data.Contains(".FALSE.")) {
            result = false;
            return true;
        }

        // Unrecognised text, such as lowercase ".t." or an empty string, returns false with result
        // also false. Callers must therefore check the return value and not the result.
        result = false;
        return false;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out bool)" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<bool> result)
    {
        // The markers are matched after trimming and before any value parsing, so " $ " becomes a
        // Null entry and never reaches the boolean parser.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, false);
            return true;
        }

        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, false);
            return true;
        }

        // On failure the inner parser has set temp to false, so an Invalid entry carries false as
        // its value. ToIfcString(Entry<bool>) writes such an entry as "ERROR".
        bool success = TryFromIfcString(data, out bool temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(bool)" path="/node()" />
    public static string ToIfcString(this Entry<bool> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    
    
    /// <summary> Appends the content hash of this <see cref="Entry{T}"/> to <paramref name="hash"/> </summary>
    public static void Add(this Crc32 hash, Entry<bool> value)
    {
        // The entry state is hashed first, as one byte, so Null, Inheritance and Value entries
        // differ even when their payloads match. The payload is appended only for Value, so
        // whatever a Null or Invalid entry happens to carry does not change the hash.
        hash.Add((byte)value.Data);
        if (value.Data == DataEntry.Value)
            hash.Add(value.Value);
    }
    
    #endregion

    #region ReadOnlyCollection<double>

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{Double}"/> file data to its <see cref="ReadOnlyCollection{Double}"/> type value </summary>
    public static bool TryFromIfcString(this string data, out ReadOnlyCollection<double> result)
    {
        // The list is bounded by the first '(' and the last ')'. Text outside them is ignored, so
        // "x(1,2)y" is read like "(1,2)".
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        // Fails when either bracket is missing or the closing one comes first, as in ")1,2(".
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyDoubleCollection;
            return false;
        }

        // The inner text is trimmed before splitting: " ( 1 , 2 ) " gives the inner text "1 , 2".
        // Flat number and id lists split with TrySplitSimple; nested and select lists split with
        // TrySplitRecursion.
        bool validRecursion = TrySplitSimple(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        // Zero segments is not an error. A successful split with nothing in it, as for "()",
        // returns true with the shared empty collection. A failed split returns false with that
        // same empty collection.
        if (!validRecursion || segments.Count == 0) {
            result = EmptyDoubleCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new double[segments.Count];
        // Every segment goes through the double parser. The first segment that does not parse
        // aborts the whole list, so a partly valid list never comes back as a partial result.
        for (int i = 0; i < segments.Count; i++)
            if (!TryFromIfcString(segments[i], out values[i])) {
                result = EmptyDoubleCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<double>(values);
        return true;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out ReadOnlyCollection{Double})" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<ReadOnlyCollection<double>> result)
    {
        // The '$' and '*' entries hold the shared EmptyDoubleCollection as payload. This is the
        // same payload a failed parse leaves behind.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyDoubleCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyDoubleCollection);
            return true;
        }

        // A failed parse is stored as an Invalid entry holding the empty collection. The false
        // return is passed on so the caller still sees the failure.
        bool success = TryFromIfcString(data, out ReadOnlyCollection<double> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{Double})" path="/node()" />
    public static string ToIfcString(this Entry<ReadOnlyCollection<double>> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    #endregion

    #region ReadOnlyCollection<int>

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{Int32}"/> file data to its <see cref="ReadOnlyCollection{Int32}"/> type value </summary>
    public static bool TryFromIfcString(this string data, out ReadOnlyCollection<int> result)
    {
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyInt32Collection;
            return false;
        }

        // Same bracket and split rules as the double list. Each segment must parse as a whole int,
        // so an element such as 2.5 fails, because NumberStyles.Integer rejects a decimal point.
        bool validRecursion = TrySplitSimple(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        // As with doubles, "()" succeeds with the shared EmptyInt32Collection.
        if (!validRecursion || segments.Count == 0) {
            result = EmptyInt32Collection;
            return validRecursion;
        }
        
        // Recursion
        var values = new int[segments.Count];
        // The int parser allows surrounding whitespace and a leading sign, but fails on values
        // outside the int range; one such element aborts the list.
        for (int i = 0; i < segments.Count; i++)
            if (!TryFromIfcString(segments[i], out values[i])) {
                result = EmptyInt32Collection;
                return false;
            }
        
        result = new ReadOnlyCollection<int>(values);
        return true;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out ReadOnlyCollection{Int32})" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<ReadOnlyCollection<int>> result)
    {
        // "$" and "*" hold EmptyInt32Collection, the same payload a failed parse stores.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyInt32Collection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyInt32Collection);
            return true;
        }

        bool success = TryFromIfcString(data, out ReadOnlyCollection<int> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{Int32})" path="/node()" />
    public static string ToIfcString(this Entry<ReadOnlyCollection<int>> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    #endregion

    #region ReadOnlyCollection<IfcId>

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{IfcId}"/> file data to its <see cref="ReadOnlyCollection{IfcId}"/> type value </summary>
    public static bool TryFromIfcString(this string data, out ReadOnlyCollection<IfcId> result)
    {
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyIfcIdCollection;
            return false;
        }

        // Every segment is read by the single-id parser, so an element may be written as "#12",
        // "$" or "INLINE(-3)". A "$" element becomes IfcId.Null inside the list.
        bool validRecursion = TrySplitSimple(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        if (!validRecursion || segments.Count == 0) {
            result = EmptyIfcIdCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new IfcId[segments.Count];
        for (int i = 0; i < segments.Count; i++)
            if (!TryFromIfcString(segments[i], out values[i])) {
                result = EmptyIfcIdCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<IfcId>(values);
        return true;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out ReadOnlyCollection{IfcId})" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<ReadOnlyCollection<IfcId>> result)
    {
        // A bare "$" for the whole attribute becomes a Null entry. This is different from a "$"
        // element inside the list, which the id parser turns into IfcId.Null.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyIfcIdCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyIfcIdCollection);
            return true;
        }

        bool success = TryFromIfcString(data, out ReadOnlyCollection<IfcId> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{IfcId})" path="/node()" />
    public static string ToIfcString(this Entry<ReadOnlyCollection<IfcId>> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    #endregion

    #region ReadOnlyCollection<IfcId> - Select

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{IfcId}"/> file data to its <see cref="ReadOnlyCollection{IfcId}"/> type value </summary>
    public static bool TrySelectFromIfcString(this string data, Ifc2x3.IfcDatabase database, out ReadOnlyCollection<IfcId> result)
    {
        // Uses the same bracket rules as the plain id list, but splits with TrySplitRecursion.
        // Each element is then resolved by the TrySelectFromIfcString overload that takes the
        // Ifc2x3 database.
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyIfcIdCollection;
            return false;
        }

        bool validRecursion = TrySplitRecursion(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        if (!validRecursion || segments.Count == 0) {
            result = EmptyIfcIdCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new IfcId[segments.Count];
        // The same database is passed to every element parse. One failing element discards the
        // whole list.
        for (int i = 0; i < segments.Count; i++)
            if (!TrySelectFromIfcString(segments[i], database, out values[i])) {
                result = EmptyIfcIdCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<IfcId>(values);
        return true;
    }


    /// <inheritdoc cref="TrySelectFromIfcString(string,Ifc2x3.IfcDatabase,out ReadOnlyCollection{IfcId})" path="/node()" />
    public static bool TrySelectFromIfcString(this string data, Ifc2x3.IfcDatabase database, out Entry<ReadOnlyCollection<IfcId>> result)
    {
        // The markers are checked before the database is used, so "$" and "*" succeed without
        // touching it.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyIfcIdCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyIfcIdCollection);
            return true;
        }

        bool success = TrySelectFromIfcString(data, database, out ReadOnlyCollection<IfcId> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{IfcId}"/> file data to its <see cref="ReadOnlyCollection{IfcId}"/> type value </summary>
    public static bool TrySelectFromIfcString(this string data, Ifc4.IfcDatabase database, out ReadOnlyCollection<IfcId> result)
    {
        // Same logic as the Ifc2x3 overload, except that elements are resolved against an Ifc4
        // database. The three schema overloads match line for line.
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyIfcIdCollection;
            return false;
        }

        // Select lists always split with TrySplitRecursion, even though a plain id list uses
        // TrySplitSimple.
        bool validRecursion = TrySplitRecursion(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        if (!validRecursion || segments.Count == 0) {
            result = EmptyIfcIdCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new IfcId[segments.Count];
        for (int i = 0; i < segments.Count; i++)
            if (!TrySelectFromIfcString(segments[i], database, out values[i])) {
                result = EmptyIfcIdCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<IfcId>(values);
        return true;
    }


    /// <inheritdoc cref="TrySelectFromIfcString(string,Ifc4.IfcDatabase,out ReadOnlyCollection{IfcId})" path="/node()" />
    public static bool TrySelectFromIfcString(this string data, Ifc4.IfcDatabase database, out Entry<ReadOnlyCollection<IfcId>> result)
    {
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyIfcIdCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyIfcIdCollection);
            return true;
        }

        bool success = TrySelectFromIfcString(data, database, out ReadOnlyCollection<IfcId> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{IfcId}"/> file data to its <see cref="ReadOnlyCollection{IfcId}"/> type value </summary>
    public static bool TrySelectFromIfcString(this string data, Ifc4x3Add2.IfcDatabase database, out ReadOnlyCollection<IfcId> result)
    {
        // Ifc4x3Add2 counterpart of the same bracket, split and per-element steps.
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyIfcIdCollection;
            return false;
        }

        // An empty "()" succeeds with EmptyIfcIdCollection, as in the other two schema versions.
        bool validRecursion = TrySplitRecursion(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        if (!validRecursion || segments.Count == 0) {
            result = EmptyIfcIdCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new IfcId[segments.Count];
        for (int i = 0; i < segments.Count; i++)
            if (!TrySelectFromIfcString(segments[i], database, out values[i])) {
                result = EmptyIfcIdCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<IfcId>(values);
        return true;
    }


    /// <inheritdoc cref="TrySelectFromIfcString(string,Ifc4x3Add2.IfcDatabase,out ReadOnlyCollection{IfcId})" path="/node()" />
    public static bool TrySelectFromIfcString(this string data, Ifc4x3Add2.IfcDatabase database, out Entry<ReadOnlyCollection<IfcId>> result)
    {
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyIfcIdCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyIfcIdCollection);
            return true;
        }

        bool success = TrySelectFromIfcString(data, database, out ReadOnlyCollection<IfcId> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string SelectToIfcString(this ReadOnlyCollection<IfcId> data, Ifc2x3.IfcDatabase db)
    {
        // An empty list is written as "()". The list parsers read "()" back as a successful empty
        // result.
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        // Every element except the last is followed by ','; the last is followed by ')'. So
        // elements a and b give "(a,b)", with no spaces. The per-element writer gets the same
        // database.
        for (int c = 0; c < data.Count; c++)
            builder.Append(SelectToIfcString(data[c], db) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string SelectToIfcString(this ReadOnlyCollection<IfcId> data, Ifc4.IfcDatabase db)
    {
        // Ifc4 version of the same writer; only the database type differs.
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(SelectToIfcString(data[c], db) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string SelectToIfcString(this ReadOnlyCollection<IfcId> data, Ifc4x3Add2.IfcDatabase db)
    {
        // Ifc4x3Add2 version of the same writer.
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(SelectToIfcString(data[c], db) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{IfcId})" path="/node()" />
    public static string SelectToIfcString(this Entry<ReadOnlyCollection<IfcId>> data, Ifc2x3.IfcDatabase db)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => SelectToIfcString(data.Value, db),
            _ => "ERROR"
        };


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{IfcId})" path="/node()" />
    public static string SelectToIfcString(this Entry<ReadOnlyCollection<IfcId>> data, Ifc4.IfcDatabase db)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => SelectToIfcString(data.Value, db),
            _ => "ERROR"
        };


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{IfcId})" path="/node()" />
    public static string SelectToIfcString(this Entry<ReadOnlyCollection<IfcId>> data, Ifc4x3Add2.IfcDatabase db)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => SelectToIfcString(data.Value, db),
            _ => "ERROR"
        };
    #endregion

    #region ReadOnlyCollection<ReadOnlyCollection<Double>> 

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{ReadOnlyCollection{Double}}"/> file data to its <see cref="ReadOnlyCollection{ReadOnlyCollection{Double}}"/> type value </summary>
    public static bool TryFromIfcString(this string data, out ReadOnlyCollection<ReadOnlyCollection<double>> result)
    {
        // The outer brackets are taken first. The inner text is then split with TrySplitRecursion,
        // so each segment can itself be a bracketed row.
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyDoubleCollectionCollection;
            return false;
        }

        bool validRecursion = TrySplitRecursion(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        if (!validRecursion || segments.Count == 0) {
            result = EmptyDoubleCollectionCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new ReadOnlyCollection<double>[segments.Count];
        // Every segment goes back through the flat double-list parser, which looks for its own '('
        // and ')'. A segment without brackets fails and aborts the outer list. An inner "()" is
        // accepted as an empty row.
        for (int i = 0; i < segments.Count; i++)
            if (!TryFromIfcString(segments[i], out values[i])) {
                result = EmptyDoubleCollectionCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<ReadOnlyCollection<double>>(values);
        return true;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out ReadOnlyCollection{ReadOnlyCollection{Double}})" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> result)
    {
        // "$" and "*" hold EmptyDoubleCollectionCollection, the same payload a failed parse
        // stores.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyDoubleCollectionCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyDoubleCollectionCollection);
            return true;
        }

        bool success = TryFromIfcString(data, out ReadOnlyCollection<ReadOnlyCollection<double>> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{ReadOnlyCollection{Double}})" path="/node()" />
    public static string ToIfcString(this Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    #endregion

    #region ReadOnlyCollection<ReadOnlyCollection<Int32>> 

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{ReadOnlyCollection{Int32}}"/> file data to its <see cref="ReadOnlyCollection{ReadOnlyCollection{Int32}}"/> type value </summary>
    public static bool TryFromIfcString(this string data, out ReadOnlyCollection<ReadOnlyCollection<int>> result)
    {
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyInt32CollectionCollection;
            return false;
        }

        // Same shape as the nested double list. Each inner row is read by the flat int-list
        // parser.
        bool validRecursion = TrySplitRecursion(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        if (!validRecursion || segments.Count == 0) {
            result = EmptyInt32CollectionCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new ReadOnlyCollection<int>[segments.Count];
        // A failure in any inner row, such as an int out of range, returns false with the shared
        // EmptyInt32CollectionCollection.
        for (int i = 0; i < segments.Count; i++)
            if (!TryFromIfcString(segments[i], out values[i])) {
                result = EmptyInt32CollectionCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<ReadOnlyCollection<int>>(values);
        return true;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out ReadOnlyCollection{ReadOnlyCollection{Int32}})" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> result)
    {
        // Marker handling matches the other Entry parsers, with the empty nested int collection as
        // payload.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyInt32CollectionCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyInt32CollectionCollection);
            return true;
        }

        bool success = TryFromIfcString(data, out ReadOnlyCollection<ReadOnlyCollection<int>> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{ReadOnlyCollection{Int32}})" path="/node()" />
    public static string ToIfcString(this Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    #endregion

    #region ReadOnlyCollection<ReadOnlyCollection<IfcId>> 

    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="ReadOnlyCollection{ReadOnlyCollection{IfcId}}"/> file data to its <see cref="ReadOnlyCollection{ReadOnlyCollection{IfcId}}"/> type value </summary>
    public static bool TryFromIfcString(this string data, out ReadOnlyCollection<ReadOnlyCollection<IfcId>> result)
    {
        int braceL = data.IndexOf('(');
        int braceR = data.LastIndexOf(')');
        bool validBraces = braceL != -1 && braceR != -1 && braceL < braceR;
        
        if (!validBraces) {
            result = EmptyIfcIdCollectionCollection;
            return false;
        }

        // Each segment is read as a plain id list, which in turn reads its ids one element at a
        // time.
        bool validRecursion = TrySplitRecursion(data.Substring(braceL + 1, braceR - braceL - 1).Trim(), out var segments);
        if (!validRecursion || segments.Count == 0) {
            result = EmptyIfcIdCollectionCollection;
            return validRecursion;
        }
        
        // Recursion
        var values = new ReadOnlyCollection<IfcId>[segments.Count];
        // One bad id in any row discards every row, and the result is
        // EmptyIfcIdCollectionCollection.
        for (int i = 0; i < segments.Count; i++)
            if (!TryFromIfcString(segments[i], out values[i])) {
                result = EmptyIfcIdCollectionCollection;
                return false;
            }
        
        result = new ReadOnlyCollection<ReadOnlyCollection<IfcId>>(values);
        return true;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out ReadOnlyCollection{ReadOnlyCollection{IfcId}})" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> result)
    {
        // A trimmed "$" or "*" never reaches the nested parser.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, EmptyIfcIdCollectionCollection);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, EmptyIfcIdCollectionCollection);
            return true;
        }

        bool success = TryFromIfcString(data, out ReadOnlyCollection<ReadOnlyCollection<IfcId>> temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(ReadOnlyCollection{ReadOnlyCollection{IfcId}})" path="/node()" />
    public static string ToIfcString(this Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    #endregion

    #region File -> Collection

    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this ReadOnlyCollection<double> data)
    {
        // Writers are the inverse of the bracket parsers. An empty list gives "()"; otherwise the
        // elements are joined with ',' and closed with ')'. Each number is written by
        // ToIfcString(double).
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(ToIfcString(data[c]) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this ReadOnlyCollection<int> data)
    {
        // Ints are written with the invariant culture, so a list holding 1 and -2 gives "(1,-2)".
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(ToIfcString(data[c]) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this ReadOnlyCollection<IfcId> data)
    {
        // Each id is written by ToIfcString(IfcId), which uses IfcId.ToString.
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(ToIfcString(data[c]) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this ReadOnlyCollection<ReadOnlyCollection<double>> data)
    {
        // Each row is written by the flat double-list writer, so every row carries its own
        // brackets.
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(ToIfcString(data[c]) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this ReadOnlyCollection<ReadOnlyCollection<int>> data)
    {
        // Rows {1,2} and {3} give "((1,2),(3))". An empty row keeps its brackets, so rows {} and
        // {3} give "((),(3))".
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(ToIfcString(data[c]) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }


    /// <summary> Converts type file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this ReadOnlyCollection<ReadOnlyCollection<IfcId>> data)
    {
        // Nested id lists follow the same pattern, one bracketed id list per row.
        if (data.Count == 0)
            return "()";

        var builder = new StringBuilder("(");
        for (int c = 0; c < data.Count; c++)
            builder.Append(ToIfcString(data[c]) + (c + 1 < data.Count ? ',' : ')'));
        
        return builder.ToString();
    }
    #endregion
    
    #endregion



    #region IfcId

    #region IfcId

    /// <summary> Converts file data to its representation in STEP-encoded string </summary>
    public static string ToIfcString(this IfcId data) => data.ToString();


    /// <summary> Computes a hash value based on this data type, its value and value repair </summary>
    public static uint ContentHash(this IfcId value)
    {
        // Goes through Add(Crc32, IfcId), so a standalone id hashes exactly like the payload part
        // of an Entry<IfcId>. Only the Id member is fed to the hash.
        var hash = new Crc32();
        Add(hash, value);
        return hash.Inverse;
    }


    /// <summary> Appends the content hash of this value to <paramref name="hash"/> </summary>
    public static void Add(this Crc32 hash, IfcId value) => hash.Add(value.Id);


    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="IfcId"/> file data to its <see cref="IfcId"/> type value </summary>
    public static bool TryFromIfcString(this string data, out IfcId result)
    {
        // An id written with '#' is found anywhere in the text. Everything after the first '#'
        // must parse as an int of zero or more. So "#42" gives 42, while "#-3" or "#42)" fall
        // through to the other forms.
        int hash = data.IndexOf('#');
        if (hash != -1 && TryFromIfcString(data.Substring(hash + 1), out int tempValue) && tempValue >= 0) {
            result = new IfcId(tempValue);
            return true;
        }

        // A bare "$" means no id and succeeds with IfcId.Null. The Entry parser catches "$"
        // earlier and makes it a Null entry instead.
        if (data.Trim() == "$") {
            result = IfcId.Null;
            return true;
        }
        
        // Inline ids use the form "INLINE(n)" and are accepted only when n is negative. This keeps
        // them apart from '#' ids, which must be zero or more.
        int inlineS = data.IndexOf("INLINE(");
        // The closing bracket is the first ')' anywhere in the text. So the inline form matches
        // only when no ')' comes before "INLINE(".
        int inlineE = data.IndexOf(")");
        // "INLINE(" itself contains no ')', so any closing bracket after inlineS is at least seven
        // characters further on. That keeps the substring length below from going negative.
        bool validInlineChars = inlineS != -1 && inlineS + 1 < inlineE;
        // The number starts seven characters after inlineS, just past "INLINE(". For "INLINE(-5)",
        // inlineS is 0 and inlineE is 9, so the substring is (7, 2) = "-5", which parses to -5 and
        // is accepted. "INLINE()" gives an empty string, which fails to parse.
        if (validInlineChars && TryFromIfcString(data.Substring(inlineS + 7, inlineE - inlineS - 7), out tempValue) && tempValue < 0) {
            result = new IfcId(tempValue);
            return true;
        }

        // Any other text, including an empty string, fails with IfcId.Null as the result.
        result = IfcId.Null;
        return false;
    }


    /// <inheritdoc cref="TryFromIfcString(string,out IfcId)" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<IfcId> result)
    {
        // These marker checks run before the id parser, whose own "$" branch would otherwise
        // report a Value.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, IfcId.Null);
            return true;
        }

        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, IfcId.Null);
            return true;
        }

        // A failed parse leaves temp as IfcId.Null, and the entry is marked Invalid.
        bool success = TryFromIfcString(data, out IfcId temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }


    /// <inheritdoc cref="ToIfcString(IfcId)" path="/node()" />
    public static string ToIfcString(this Entry<IfcId> data)
        => data.Data switch {
            DataEntry.Null => "$",
            DataEntry.Inheritance => "*",
            DataEntry.Value => ToIfcString(data.Value),
            _ => "ERROR"
        };
    
    
    /// <summary> Appends the content hash of this <see cref="Entry{T}"/> to <paramref name="hash"/> </summary>
    public static void Add(this Crc32 hash, Entry<IfcId> value)
    {
        // Uses the same state-then-payload scheme as the boolean entry hash; the payload is the
        // id's Id.
        hash.Add((byte)value.Data);
        if (value.Data == DataEntry.Value)
            Add(hash, value.Value);
    }
    #endregion
    
    #endregion


    

    #region Int32

    #region int

    /// <summary> Converts type to its STEP-encoded file data representation </summary>
    public static string ToIfcString(this int data) => data.ToString(CultureInfo.InvariantCulture);


    /// <summary> Computes a hash value based on this data type, its value and value repair </summary>
    public static uint ContentHash(this int value)
    {
        // A fresh hash per call, as for bool and IfcId, so equal ints always give equal hashes.
        var hash = new Crc32();
        hash.Add(value);
        return hash.Inverse;
    }


    /// <summary> Tries to convert a <see langword="string"/> formatted as <see cref="int"/> file data to its <see cref="int"/> type value </summary>
    public static bool TryFromIfcString(this string data, out int result)
        => int.TryParse(data, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);


    /// <inheritdoc cref="TryFromIfcString(string,out int)" path="/node()" />
    public static bool TryFromIfcString(this string data, out Entry<int> result)
    {
        // "$" and "*" give Null and Inheritance entries with 0 as the payload.
        if (data.Trim() == "$") {
            result = new (DataEntry.Null, 0);
            return true;
        }
        if (data.Trim() == "*") {
            result = new (DataEntry.Inheritance, 0);
            return true;
        }

        // int.TryParse with NumberStyles.Integer and the invariant culture accepts surrounding
        // whitespace and a leading sign. It rejects group separators, decimals and exponents, and
        // "2147483648" overflows and fails. Any failure leaves temp at 0, so an Invalid entry
        // holds 0.
        bool success = TryFromIfcString(data, out int temp);
        result = new (success ? DataEntry.Value : DataEntry.Invalid, temp);
        return success;
    }
    #endregion
    #endregion
}
