/*
 * Reads and writes IFC models stored as ISO 10303-21 text. ReadFile opens the file, and
 * ConsumeHeader scans lines up to DATA;, parsing the FILE_DESCRIPTION, FILE_NAME and FILE_SCHEMA
 * records through their nested structs. The schema version then selects one of three body readers;
 * each joins multi-line records, moves quoted strings into the database's string store, splits the
 * arguments and hands them to that version's entity reader. With check set, every parsed record is
 * turned back into text and compared with its source, through Check for entities. WriteFile emits
 * the header and every entity of the matching database, and ConvertToIfc4 upgrades IFC2X3 data
 * held in an IfcFile.
 */
using Obtevia;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace NotIfc
{
    /// <summary>
    /// Holds no mutable static state: every read or write gets what it needs through parameters and
    /// results, and the fields below are constants, except _build, which is fixed when the type is
    /// initialized.
    /// </summary>
    public static class IfcFileTools
    {
        /// <summary>
        /// Text for the banner comment that WriteFile puts into the header; computed once from
        /// Obtevia.QEnvironment.ClientVersion.
        /// </summary>
        private static readonly string _build = "Obtevia " + Obtevia.QEnvironment.ClientVersion;
        /// <summary>
        /// Record markers of the exchange format. ConsumeHeader matches _headerOpen and _dataOpen
        /// as line prefixes, the body readers stop at the first line starting with _endSection or
        /// _endFile, and WriteFile writes all five in order.
        /// </summary>
        private const string _fileOpen = "ISO-10303-21;";
        private const string _headerOpen = "HEADER;";
        private const string _dataOpen = "DATA;";
        private const string _endSection = "ENDSEC;";
        private const string _endFile = "END-ISO-10303-21;";

        /// <summary>
        /// Makes empty argument slots explicit by inserting "$" after the first character of every
        /// ",,", ",)" or "(," pair outside quoted text, so that each slot yields a token when Check
        /// splits the line. Example: "(,)" becomes "($,)" at i = 0 and then "($,$)" at i = 2. The
        /// loop bound rereads line.Length, so inserted characters are visited, and after an insert
        /// the next character is the new "$", so the same pair is not patched twice.
        /// </summary>
        private static string FixEmpty(string line)
        {
            // Quote state: ' ' means outside a string, any other value is the quote character that
            // will end the current one. A doubled quote inside a string closes it and at once
            // reopens it, so for 'a''b' the state is inside again until the final quote.
            char close = ' ';
            for (var i = 0; i < line.Length; i++)
            {
                if (close == ' ')
                {
                    if (line[i] == '\'' || line[i] == '"')
                    {
                        close = line[i];
                        continue;
                    }
                    // The i + 1 < line.Length test keeps the lookahead inside the string; a comma
                    // that is the last character is left alone.
                    if ((i + 1 < line.Length) && (((line[i] == ',') && (line[i + 1] == ','))
                        || ((line[i] == ',') && (line[i + 1] == ')'))
                        || ((line[i] == '(') && (line[i + 1] == ','))))
                    {
                        // Only the first character of the pair stays before the "$", so for ",,"
                        // the second comma is examined next as the start of a further empty slot:
                        // ",,," becomes ",$,$,".
                        line = line.Insert(i + 1, "$");
                        continue;
                    }
                    continue;
                }
                if (line[i] == close)
                    close = ' ';
            }
            // An unclosed quote is only reported; the patched line is still returned and Check
            // goes on comparing it.
            if (close != ' ')
                Messages.Handle(Messages.Type.Error, "<" + line + "> : string region is not closed...");
            return line;
        }

        /// <summary>
        /// Decides whether a parsed entity reproduces its source line. result is cast to the
        /// IfcBase of the given version, so it must be an entity of that schema; a mismatch throws
        /// InvalidCastException, which the body readers catch. A quick comparison of the two texts
        /// with spaces removed settles most lines; otherwise both are cut into scalar tokens and
        /// compared, with a few tolerated differences. regen is always set, so callers can log it
        /// after a false result.
        /// </summary>
        private static bool Check(
            IfcVersion version, 
            object result, 
            string line, 
            out string regen)
        {
            // Any version other than IFC2X3 and IFC4 is handled as Ifc4x3Add2.
            if (version == IfcVersion.IFC2X3)
                regen = ((Ifc2x3.IfcBase)result).ToIfcString();
            else if (version == IfcVersion.IFC4)
                regen = ((Ifc4.IfcBase)result).ToIfcString();
            else
                regen = ((Ifc4x3Add2.IfcBase)result).ToIfcString();
            // The line's strings were decoded when they were extracted (ImportIO.TryExtractStrings),
            // while ToIfcString encodes them: the regenerated text's strings are decoded the same way.
            ImportIO.TryExtractStrings(ref regen, out _);
            
            // Spaces are dropped on both sides before comparing, so "#1, #2" equals "#1,#2";
            // spaces inside strings are dropped as well.
            if (!regen.Where(c => c != ' ').SequenceEqual(line.Where(c => c != ' ')))
            {
                // FixEmpty is applied to the source only, and only once the quick comparison has
                // failed, so its empty slots turn into "$" tokens that can line up with those in
                // regen.
                line = FixEmpty(line);
                var bI = line.IndexOf('(');
                var rI = regen.IndexOf('(');
                var bL = line.LastIndexOf(')');
                var rL = regen.LastIndexOf(')');
                // The token comparison needs both texts to have an opening '(' and a closing ')'
                // followed by ';', and the text before the first '(' (the id and entity name) must
                // agree, spaces ignored; otherwise the line fails with no further checks.
                if (bI == -1 || rI == -1 || bL == -1 || rL == -1
                    || line.IndexOf(';', bL) == -1
                    || regen.IndexOf(';', rL) == -1
                    || !regen.Substring(0, rI).Where(c => c != ' ').SequenceEqual(
                        line.Substring(0, bI).Where(c => c != ' '))) return false;

                // Special case for IFC4 IfcIndexedPolyCurve: when the source arguments split at
                // top level into exactly three pieces and the second is a bracketed list with no
                // "IFC" name in it that ImportIO reads as a list of integers, the source line is
                // rebuilt with that list wrapped in IFCLINEINDEX so it can match regen.
                if (version == IfcVersion.IFC4
                    && Ifc4.IfcClassId.IfcIndexedPolyCurve == ((Ifc4.IfcBase)result).ClassId()
                    && ImportIO.TrySplitRecursion(line.Substring(bI + 1, bL - bI - 1), out var temp)
                    && temp.Count == 3
                    && !temp[1].Contains("IFC")
                    && temp[1].Trim().StartsWith('(') && temp[1].Trim().EndsWith(')')
                    && ImportIO.TryFromIfcString(temp[1].Substring(1, temp[1].Length - 2), out ReadOnlyCollection<int> cIDs))
                {
                    // There's a bug with IFCINDEXEDPOLYCURVE
                    // #30 = IFCINDEXEDPOLYCURVE(#31,(4,1,4),.F.);
                    // #30 = IFCINDEXEDPOLYCURVE(#31,(IFCLINEINDEX(4,1,4)),.F.);
                    line = line.Substring(0, bI + 1) + temp[0]
                        + ",(" + "IFCLINEINDEX" + temp[1] + ")," + temp[2]
                        + line.Substring(bL);

                    // The rebuilt line is longer, so both bracket positions are recomputed before
                    // slicing.
                    bI = line.IndexOf('(');
                    bL = line.LastIndexOf(')');
                }

                // Splitting on brackets and commas flattens nesting: "(#1,(2.,3.))" gives the
                // tokens "#1", "2." and "3.", so only the sequence of scalar tokens is compared,
                // not where brackets sit. Blank tokens, such as those from "()" or adjacent
                // separators, are dropped.
                char[] terms = { '(', ')', ',' };
                var split = line.Substring(bI + 1, bL - bI - 1).Split(terms)
                    .Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                var regenSplit = regen.Substring(rI + 1, rL - rI - 1).Split(terms)
                    .Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                // The source may have fewer tokens than regen only when every extra regen token is
                // "$", that is, unset attributes at the end; more tokens in the source always
                // fail. Example: source "#1" against regen "#1", "$", "$" passes, against "#1",
                // "#2" fails.
                if (split.Length > regenSplit.Length
                    || split.Length < regenSplit.Length
                        && !regenSplit.Skip(split.Length).All(s => s.Trim() == "$"))
                    return false;
                for (var i = 0; i < split.Length; i++)
                {
                    if (split[i] != regenSplit[i])
                    {
                        // Tokens that are spelled differently but that ImportIO.TryFromIfcString
                        // reads as the same double count as equal, so number formatting that
                        // changes between read and write does not fail the check.
                        if (ImportIO.TryFromIfcString(split[i], out double num0)
                            && ImportIO.TryFromIfcString(regenSplit[i], out double num1)
                            && num0 == num1)
                        {
                            continue;
                        }
                        else if (split[i] == "$" && regenSplit[i] == "#0")
                        {
                            // No problem, optional out
                        }
                        else if (split[i] == "''" && regenSplit[i] == "$")
                        {
                            // And this... just ignore
                        }
                        else if (split[i] == ".." && regenSplit[i] == ".NOTDEFINED.")
                        {
                            // Also out versions ...
                        }
                        else
                        {
                            // Any other differing pair fails the whole line.
                            return false;
                        }
                    }
                }
            }
            // Reached on an exact match, or when every differing token was one of the tolerated
            // cases.
            return true;
        }

        /// <summary>
        /// The FILE_DESCRIPTION header record. Items holds the description strings; the
        /// implementation level is not stored, since TryParse accepts only "2;1" and ToString
        /// always writes that constant.
        /// </summary>
        public struct FileDescription
        {
            /// <summary>
            /// Decoded description strings in file order, without the trailing implementation
            /// level. A default instance has Items null; Void holds an empty array instead.
            /// </summary>
            public readonly string[] Items;

            public const string ImplementationLevel = "2;1";
            public const string Start = "FILE_DESCRIPTION";

            public FileDescription(string[] items)
            {
                this.Items = items;
            }

            /// <summary>
            /// Returned on every failed parse.
            /// </summary>
            private static FileDescription Void => new FileDescription(new string[0]);

            /// <summary>
            /// content is trimmed and passed by ref because ImportIO.TryExtractStrings takes it by
            /// ref and may rewrite it; the caller gets the rewritten text back, and ConsumeHeader
            /// compares ToString's output with that text. Only the string values are kept, so the
            /// brackets between them are not checked here; the round trip in ConsumeHeader compares
            /// the layout when check is set.
            /// </summary>
            public static bool TryParse(ref string content, out FileDescription result)
            {
                content = content.Trim();
                // The record name must open the text and ';' must close it; anything else is not
                // this record and fails without a message.
                if (!content.StartsWith(Start) || !content.EndsWith(';'))
                {
                    result = Void;
                    return false;
                }

                // At least one string is required and the last one must equal "2;1". Example:
                // FILE_DESCRIPTION(('A','B'),'2;1'); yields Items "A" and "B".
                if (!ImportIO.TryExtractStrings(ref content, out var chunks)
                    || chunks.Count == 0 || chunks.Last().Item2 != ImplementationLevel)
                {
                    Messages.Handle(Messages.Type.Error,
                        "FileDescription.TryParse : " + content + " expected to contain string '2;1' at end.");
                    result = Void;
                    return false;
                }
                result = new FileDescription(chunks.Take(chunks.Count - 1).Select(chunk => chunk.Item2).ToArray());
                return true;
            }

            /// <summary>
            /// Writes the record in a fixed layout, each item encoded by ItfString.Encoder.Convert:
            /// Items "A" gives FILE_DESCRIPTION(('A'),'2;1');.
            /// </summary>
            public override string ToString()
            {
                return $"FILE_DESCRIPTION({Wrapped(Items)},{Wrapped(ImplementationLevel)});";
            }
        }

        /// <summary>
        /// The FILE_NAME header record: seven attributes in file order, each an Entry whose
        /// DataEntry state is Value for a string or list, Null for "$" and Invalid when unreadable.
        /// Authors and Organizations are lists; the others are single strings.
        /// </summary>
        public struct FileName
        {
            public readonly Entry<string> Name;
            public readonly Entry<string> TimeStamp;
            public readonly Entry<ReadOnlyCollection<string>> Authors;
            public readonly Entry<ReadOnlyCollection<string>> Organizations;
            public readonly Entry<string> PreprocessorVersion;
            public readonly Entry<string> OriginatingSystem;
            public readonly Entry<string> Authorization;

            public const string Start = "FILE_NAME";

            public FileName(Entry<string> name, Entry<string> timeStamp, Entry<ReadOnlyCollection<string>> authors, Entry<ReadOnlyCollection<string>> organizations, Entry<string> preprocessorVersion, Entry<string> originatingSystem, Entry<string> authorization)
            {
                this.Name = name;
                this.TimeStamp = timeStamp;
                this.Authors = authors;
                this.Organizations = organizations;
                this.PreprocessorVersion = preprocessorVersion;
                this.OriginatingSystem = originatingSystem;
                this.Authorization = authorization;
            }

            /// <summary>
            /// Returned on every failed parse: all seven attributes are Value with empty text or
            /// empty lists.
            /// </summary>
            private static FileName Void => new FileName(
                new Entry<string>(DataEntry.Value, string.Empty),
                new Entry<string>(DataEntry.Value, string.Empty),
                new Entry<ReadOnlyCollection<string>>(DataEntry.Value, new ReadOnlyCollection<string>(new string[0])),
                new Entry<ReadOnlyCollection<string>>(DataEntry.Value, new ReadOnlyCollection<string>(new string[0])),
                new Entry<string>(DataEntry.Value, string.Empty),
                new Entry<string>(DataEntry.Value, string.Empty),
                new Entry<string>(DataEntry.Value, string.Empty));

            /// <summary>
            /// Consumes one list attribute from the front of stripped, a fragment of the record in
            /// which every quoted string has already been replaced by a "#index" into chunks, and
            /// returns the text after the attribute's trailing comma. A bracketed list before the
            /// first comma gives a Value list, a bare "$" gives Null, and anything else gives
            /// Invalid with an empty return. Example: "(#2,#3),$,#4" sets result to the texts of
            /// chunks 2 and 3 and returns "$,#4".
            /// </summary>
            private static string TryBracketed(string stripped,
                List<(int, string)> chunks,
                out Entry<ReadOnlyCollection<string>> result)
            {
                var containsBrackets = stripped.IndexOf('(');
                var indexOfComma = stripped.IndexOf(',');
                // Without any comma no attribute can follow, but the record layout needs more
                // after a list, so the fragment is Invalid.
                if (indexOfComma == -1)
                {
                    result = new Entry<ReadOnlyCollection<string>>(
                        DataEntry.Invalid,
                        new ReadOnlyCollection<string>(new string[0]));
                    return string.Empty;
                }
                // A '(' before the first comma means the attribute itself is a bracketed list.
                if (containsBrackets != -1 && containsBrackets < indexOfComma)
                {
                    // indexOfComma now holds the first ')' after the list's '('; a list is not
                    // expected to nest here.
                    indexOfComma = stripped.IndexOf(')', containsBrackets + 1);
                    if (indexOfComma == -1)
                    {
                        result = new Entry<ReadOnlyCollection<string>>(
                            DataEntry.Invalid,
                            new ReadOnlyCollection<string>(new string[0]));
                        return string.Empty;
                    }

                    // Each element must be "#n" to be kept; other elements, such as "$", are
                    // dropped without a message. The number n is used as an index into chunks and
                    // replaced by the decoded text of that string.
                    var separated = stripped.Substring(
                        containsBrackets + 1,
                        indexOfComma - containsBrackets - 1)
                        .Split(new char[] { ',' })
                        .Select(s => s.Trim())
                        .Where(s => s != string.Empty)
                        .Select(s => s.StartsWith("#") && ImportIO.TryFromIfcString(s, out IfcId code)
                            ? (true, code)
                            : (false, IfcId.Null))
                        .Where(x => x.Item1)
                        .Select(x => chunks[x.Item2.Id].Item2)
                        .ToArray();

                    result = new Entry<ReadOnlyCollection<string>>(
                        DataEntry.Value,
                        new ReadOnlyCollection<string>(separated));

                    // A comma must follow the closing ')'; the text after it is handed back for
                    // the next attribute.
                    indexOfComma = stripped.IndexOf(',', indexOfComma + 1);
                    if (indexOfComma == -1)
                    {
                        result = new Entry<ReadOnlyCollection<string>>(
                            DataEntry.Invalid,
                            new ReadOnlyCollection<string>(new string[0]));
                        return string.Empty;
                    }
                    stripped = stripped.Substring(indexOfComma + 1);
                    return stripped;
                }

                // Without brackets the attribute must be exactly "$", spaces trimmed.
                if (stripped.Substring(0, indexOfComma).Trim() != "$")
                {
                    result = new Entry<ReadOnlyCollection<string>>(
                        DataEntry.Invalid,
                        new ReadOnlyCollection<string>(new string[0]));
                    return string.Empty;
                }

                result = new Entry<ReadOnlyCollection<string>>(
                    DataEntry.Null,
                    new ReadOnlyCollection<string>(new string[0]));
                stripped = stripped.Substring(indexOfComma + 1);
                return stripped;
            }

            /// <summary>
            /// Parses FILE_NAME in two stages. ImportIO.TryExtractStrings pulls out the quoted
            /// strings, and in a copy each is replaced by "#i", so commas and brackets inside
            /// strings can no longer split attributes. The copy is then consumed left to right:
            /// name and time stamp, two lists through TryBracketed, then preprocessor version,
            /// originating system and authorization. Any attribute that cannot be read gives Void
            /// and false.
            /// </summary>
            public static bool TryParse(ref string content, out FileName result)
            {
                content = content.Trim();
                if (!content.StartsWith(Start) || !content.EndsWith(';'))
                {
                    result = Void;
                    return false;
                }

                if (!ImportIO.TryExtractStrings(ref content, out var chunks))
                {
                    result = Void;
                    return false;
                }

                var regen = content;
                // Replacing from the last chunk back keeps the positions of earlier chunks valid
                // while lengths change. Item1 is the position of a string's opening quote and
                // Item2 its text, so Item2.Length + 2 covers both quotes: the first string "'abc'"
                // becomes "#0".
                for (var i = chunks.Count - 1; i >= 0; --i)
                {
                    var chunk = chunks[i];
                    regen = regen.Substring(0, chunk.Item1) + '#' + i.ToString() + regen.Substring(chunk.Item1 + chunk.Item2.Length + 2);
                }

                // The outer brackets of the record; everything between them is the attribute list.
                var indexOfOpen = regen.IndexOf('(');
                var indexOfClose = regen.LastIndexOf(')');
                if ((indexOfOpen == -1) || (indexOfClose == -1))
                {
                    result = Void;
                    return false;
                }

                regen = regen.Substring(indexOfOpen + 1, indexOfClose - indexOfOpen - 1);
                var indexOfComma = regen.IndexOf(',');
                // Each single-string attribute is the text up to the next comma, read as "$" or a
                // "#i" placeholder by IfcFileTools.TryFromIfcString.
                if ((indexOfComma == -1) || (false == IfcFileTools.TryFromIfcString(regen.Substring(0, indexOfComma), chunks, out var name)))
                {
                    result = Void;
                    return false;
                }

                regen = regen.Substring(indexOfComma + 1);
                indexOfComma = regen.IndexOf(',');
                if (indexOfComma == -1 || (false == IfcFileTools.TryFromIfcString(regen.Substring(0, indexOfComma), chunks, out var timeStamp)))
                {
                    result = Void;
                    return false;
                }

                regen = regen.Substring(indexOfComma + 1);
                // TryBracketed returns the text after the list, so regen then starts at the next
                // attribute.
                regen = TryBracketed(regen, chunks, out var authors);
                if (authors.Data == DataEntry.Invalid)
                {
                    result = Void;
                    return false;
                }

                regen = TryBracketed(regen, chunks, out var organizations);
                if (authors.Data == DataEntry.Invalid)
                {
                    result = Void;
                    return false;
                }

                indexOfComma = regen.IndexOf(',');
                if (indexOfComma == -1 || (false == IfcFileTools.TryFromIfcString(regen.Substring(0, indexOfComma), chunks, out var preprocessorVersion)))
                {
                    result = Void;
                    return false;
                }

                regen = regen.Substring(indexOfComma + 1);
                indexOfComma = regen.IndexOf(',');
                if (indexOfComma == -1 || (false == IfcFileTools.TryFromIfcString(regen.Substring(0, indexOfComma), chunks, out var originatingSystem)))
                {
                    result = Void;
                    return false;
                }

                regen = regen.Substring(indexOfComma + 1);
                indexOfComma = regen.IndexOf(',');
                // Text after a seventh attribute is cut off and reported, but parsing goes on with
                // the first seven.
                if (indexOfComma != -1)
                {
                    regen = regen.Substring(0, indexOfComma);
                    Messages.Handle(Messages.Type.Error, "Too many arguments in FILENAME.");
                }
                // The last attribute runs to the end of the attribute list, so no comma is needed
                // after it.
                if (false == IfcFileTools.TryFromIfcString(regen, chunks, out var authorization))
                {
                    result = Void;
                    return false;
                }

                result = new FileName(name, timeStamp, authors, organizations,
                    preprocessorVersion, originatingSystem, authorization);
                return true;
            }

            /// <summary>
            /// Writes the seven attributes in file order through the ToIfcString extensions below;
            /// an Invalid entry is written as ERROR.
            /// </summary>
            public override string ToString()
            {
                return Start
                    + "("
                    + ToIfcString(Name) + ","
                    + ToIfcString(TimeStamp) + ","
                    + ToIfcString(Authors) + ","
                    + ToIfcString(Organizations) + ","
                    + ToIfcString(PreprocessorVersion) + ","
                    + ToIfcString(OriginatingSystem) + ","
                    + ToIfcString(Authorization)
                    + ");";
            }
        }

        /// <summary>
        /// The FILE_SCHEMA header record, reduced to one IfcVersion. TryParse also rewrites the
        /// schema name in content to the spelling ToString writes, so the round trip in
        /// ConsumeHeader compares like with like.
        /// </summary>
        public struct FileSchema
        {
            public readonly IfcVersion Version;

            public const string Start = "FILE_SCHEMA";

            public FileSchema(IfcVersion version)
            {
                this.Version = version;
            }

            /// <summary>
            /// Returned on failure; its UNKNOWN version makes ReadFile reject the file.
            /// </summary>
            private static FileSchema Void => new FileSchema(IfcVersion.UNKNOWN);

            public static bool TryParse(ref string content, out FileSchema result)
            {
                content = content.Trim();
                if (!content.StartsWith(Start) || !content.EndsWith(';'))
                {
                    result = Void;
                    return false;
                }

                // Exactly one quoted string is accepted, so a record naming two schemas fails.
                if (!ImportIO.TryExtractStrings(ref content, out var chunks) || chunks.Count != 1)
                {
                    result = Void;
                    return false;
                }

                // Enum parsing ignores case. Names it cannot match exactly are matched by prefix
                // against "IFC4X3" first and then against "IFC4". The longer prefix has to be
                // tested first, because "IFC4X3..." also starts with "IFC4". Either way the name in
                // content becomes the one ToString writes (IFC4X3_ADD2 is written as IFC4X3).
                if (!Enum.TryParse(
                    chunks[0].Item2,
                    true,
                    out IfcVersion version))
                {
                    // When neither prefix matches, version stays UNKNOWN and TryParse still
                    // returns true; ReadFile then reports the unset schema.
                    version = IfcVersion.UNKNOWN;
                    string newVer = VersionToString(IfcVersion.IFC4X3_ADD2);
                    string oldVer = VersionToString(IfcVersion.IFC4);
                    if (chunks[0].Item2.StartsWith(newVer, StringComparison.InvariantCultureIgnoreCase))
                    {
                        version = IfcVersion.IFC4X3_ADD2;
                        if (chunks[0].Item2 != newVer)
                        {
                            content = content.Replace(chunks[0].Item2, newVer);
                            Messages.Handle(Messages.Type.Warning, "Treating file schema " + chunks[0].Item2 + " as " + newVer);
                        }
                    }
                    else if (chunks[0].Item2.StartsWith(oldVer, StringComparison.InvariantCultureIgnoreCase))
                    {
                        version = IfcVersion.IFC4;
                        if (chunks[0].Item2 != oldVer)
                        {
                            content = content.Replace(chunks[0].Item2, oldVer);
                            Messages.Handle(Messages.Type.Warning, "Treating file schema " + chunks[0].Item2 + " as " + oldVer);
                        }
                    }
                }
                else if (chunks[0].Item2 != VersionToString(version))
                    content = content.Replace(chunks[0].Item2, VersionToString(version));

                result = new FileSchema(version);
                return true;
            }

            /// <summary>
            /// The file spelling of each supported version; every other value, UNKNOWN included, is
            /// written as the name of UNKNOWN.
            /// </summary>
            private static string VersionToString(IfcVersion version)
            {
                return version switch
                {
                    IfcVersion.IFC2X3 => "IFC2X3",
                    IfcVersion.IFC4 => "IFC4",
                    IfcVersion.IFC4X3_ADD2 => "IFC4X3",
                    _ => IfcVersion.UNKNOWN.ToString(),
                };
            }

            public override string ToString()
            {
                // Example: IFC4 gives FILE_SCHEMA(('IFC4'));.
                return Start + "((" + Wrapped(VersionToString(Version)) + "));";
            }
        }

        /// <summary>
        /// The result of ReadFile. It is a mutable struct, copied on assignment and when passed by
        /// value, so ConvertToIfc4 returns its changed copy, which the caller must keep.
        /// </summary>
        public struct IfcFile
        {
            public FileDescription FileDescription;
            public FileName FileName;
            public FileSchema FileSchema;
            /// <summary>
            /// Holds the database type matching FileSchema.Version; WriteFile and ConvertToIfc4
            /// cast it on that basis. The failure paths of ReadFile set an empty Ifc4 database
            /// here.
            /// </summary>
            public IfcDataStorage DataStorage;
        }

        private static string ClearTrailingComment(in string input)
        {
            string temp = input.TrimEnd();
            if (temp.EndsWith("*/"))
            {
                var index = temp.Length - 2;
                while (index != -1 && temp.Substring(index, 2) != "/*")
                    --index;
                if (index == -1)
                {
                    Messages.Handle(Messages.Type.Error, "Cannot parse " + input);
                    return input;
                }
                temp = temp.Substring(0, index).Trim();
            }
            return temp;
        }

        /// <summary>
        /// Joins the physical lines of one record until the text ends with ';', trimming each and
        /// stripping its trailing comment. Lines are appended with no separator, so a value broken
        /// across lines is rejoined as it was written. Returns null when the stream ends first;
        /// each caller treats that as a premature end of file.
        /// </summary>
        private static string ReadIfcLineHelper(string temp, StreamReader sr)
        {
            temp = ClearTrailingComment(temp);

            var lines = new StringBuilder(temp);
            while (!temp.EndsWith(';'))
            {
                temp = sr.ReadLine();
                if (temp == null)
                {
                    return null;
                }
                temp = temp.Trim();
                temp = ClearTrailingComment(temp);
                lines.Append(temp);
            }
            return lines.ToString();
        }

        /// <summary>
        /// Prepares one entity record for its schema's reader. Each quoted string other than a
        /// leading GlobalId is stored in db and replaced by the text of the id InsertString
        /// returns; the GlobalId becomes the token guid and is returned as qGuid. The argument text
        /// is then split into parsed. Failures log, clear success and return false; success is
        /// passed by ref and is only ever set to false, so it joins the caller's running flag.
        /// </summary>
        private static bool ReplaceStrings(
            string line,
            IfcId ifcId,
            int i1,
            List<(int, string)> chunks,
            bool isIfcRoot,
            IfcDataStorage db,
            ref bool success,
            out string origGuid,
            out QGuid qGuid,
            out List<string> parsed)
        {
            origGuid = string.Empty;
            qGuid = QGuid.Empty;
            parsed = null;

            // The following assumption is valid for all IfcRoot derived entities:
            var qGuidIndex = Int32.MaxValue;
            // For IfcRoot entities the GlobalId is the first argument, so its string must begin at
            // the first non-space character after the first '('. Int32.MaxValue is a position no
            // chunk can have, so other entities never take the GlobalId path.
            if (isIfcRoot)
            {
                var stringIndex = line.IndexOf('(') + 1;
                while (stringIndex < line.Length && line[stringIndex] == ' ')
                    stringIndex++;
                qGuidIndex = stringIndex;
            }

            var clean = line;
            // Back to front, so replacing a later string never moves the positions of earlier
            // ones.
            for (var j = chunks.Count - 1; j >= 0; --j)
            {
                var chunk = chunks[j];
                var si = chunk.Item1;
                var ss = chunk.Item2;
                if (si == qGuidIndex)
                {
                    // A GlobalId holding ',', '(' or ')' is refused: success is cleared, the
                    // string stays in clean unreplaced and qGuid stays empty.
                    if (ss.Any(c => c == ',' || c == '(' || c == ')'))
                    {
                        Messages.Handle(Messages.Type.Error, "Expected IfcGloballyUniqueId but contains at least one of <,()> : " + ss);
                        success = false;
                        continue;
                    }
                    origGuid = ss.Trim();
                    // origGuid goes by ref, so the constructor may rewrite it before it is used in
                    // messages and in the caller's round-trip check.
                    qGuid = new QGuid(ref origGuid);
                    // The argument text keeps only the token guid; the value reaches the entity
                    // reader through qGuid.
                    clean = clean.Substring(0, si) + "guid" + clean.Substring(si + ss.Length + 2);
                }
                else
                {
                    // Every other string goes into the string store of db and is referenced by its
                    // id in the text.
                    var cIfcId = db.InsertString(ss);
                    clean = clean.Substring(0, si) + ImportIO.ToIfcString(cIfcId) + clean.Substring(si + ss.Length + 2);
                }
            }

            // The last ')' must come after the opening bracket at i1 and be followed by ';', or
            // the record is rejected.
            var bracketedLineEnd = clean.LastIndexOf(')');
            if (bracketedLineEnd == -1 || (bracketedLineEnd <= i1)
                || clean.IndexOf(';', bracketedLineEnd + 1) == -1)
            {
                Messages.Handle(Messages.Type.Error, "Expected #id = IFCENTITY(data);");
                success = false;
                return false;
            }

            // Only the text inside the outer brackets is split; TrySplitRecursion fills parsed
            // with its pieces.
            var data = clean.Substring(i1 + 1, bracketedLineEnd - i1 - 1).Trim();
            if (ImportIO.TrySplitRecursion(data, out parsed) == false)
            {
                Messages.Handle(Messages.Type.Error, "Cannot chop " + data + " into pieces.");
                success = false;
                return false;
            }
            if (isIfcRoot)
            {
                // When the GlobalId was written as "$" instead of a string, origGuid records "$"
                // so the warning below names it.
                if (origGuid == string.Empty && parsed != null
                    && parsed.Count > 0 && parsed[0] == "$")
                    origGuid = parsed[0];
                // An invalid or missing GlobalId is replaced by a new one from db.SpawnGuid with a
                // warning, and the record is still read.
                if (!qGuid.IsValid)
                {
                    qGuid = db.SpawnGuid();
                    Messages.Handle(Messages.Type.Warning, "In " + ImportIO.ToIfcString(ifcId) + " variable GlobalId = " + origGuid + " is invalid and has been replaced by " + qGuid.IfcGuid);
                }
                else if (db.GetIfcIdForGuid(qGuid).HasValue)
                {
                    qGuid = db.SpawnGuid();
                    Messages.Handle(Messages.Type.Warning, "In " + ImportIO.ToIfcString(ifcId) + " variable GlobalId = " + origGuid + " is duplicate and has been replaced by " + qGuid.IfcGuid);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the header up to the DATA; line. Lines starting with FILE_DESCRIPTION, FILE_NAME
        /// or FILE_SCHEMA, also right after HEADER; on the same line, are read as whole records and
        /// parsed; any other line, such as the opening marker, ENDSEC; or a comment banner, is
        /// skipped. Records that never appear keep their default values, and a record that occurs
        /// twice overwrites the first. requestedMore is true when the stream ends before DATA;,
        /// also in the middle of a record.
        /// </summary>
        private static (FileDescription, FileName, FileSchema, bool success, bool requestedMore)
            ConsumeHeader(StreamReader sr, bool check)
        {
            var description = new FileDescription();
            var name = new FileName();
            var schema = new FileSchema();
            var success = true;

            while (sr.ReadLine() is string temp)
            {
                temp = temp.Trim();
                // A bare "HEADER;" line is skipped; otherwise the marker is cut off so a record on
                // the same line is still recognized.
                if (temp.StartsWith(_headerOpen))
                {
                    if (temp.Length <= _headerOpen.Length)
                        continue;
                    temp = temp.Substring(_headerOpen.Length);
                }
                if (temp.StartsWith(FileDescription.Start))
                {
                    string line = ReadIfcLineHelper(temp, sr);
                    if (line == null)
                        return (description, name, schema, success, requestedMore: true);

                    // TryParse gets line by ref and may rewrite it, so with check set the
                    // regenerated text is compared with the rewritten line, spaces ignored.
                    if (FileDescription.TryParse(ref line, out description) == false)
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot parse <" + line + "> to file description.");
                        success = false;
                    }
                    else if (check)
                    {
                        string regen = description.ToString();
                        if (regen.Where(c => c != ' ').SequenceEqual(line.Where(c => c != ' ')) == false)
                        {
                            Messages.Handle(Messages.Type.Error, "Line  = " + line);
                            Messages.Handle(Messages.Type.Error, "Regen = " + regen);
                            success = false;
                        }
                    }
                    continue;
                }
                if (temp.StartsWith(FileName.Start))
                {
                    string line = ReadIfcLineHelper(temp, sr);
                    if (line == null)
                        return (description, name, schema, success, requestedMore: true);
                    
                    if (FileName.TryParse(ref line, out name) == false)
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot parse <" + line + "> to file name.");
                        success = false;
                    }
                    else if (check)
                    {
                        string regen = name.ToString();
                        if (regen.Where(c => c != ' ').SequenceEqual(line.Where(c => c != ' ')) == false)
                        {
                            Messages.Handle(Messages.Type.Error, "Line  = " + line);
                            Messages.Handle(Messages.Type.Error, "Regen = " + regen);
                            success = false;
                        }
                    }
                    continue;
                }
                if (temp.StartsWith(FileSchema.Start))
                {
                    string line = ReadIfcLineHelper(temp, sr);
                    if (line == null)
                        return (description, name, schema, success, requestedMore: true);

                    if (FileSchema.TryParse(ref line, out schema) == false)
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot parse <" + line + "> to file schema.");
                        success = false;
                    }
                    else if (check)
                    {
                        string regen = schema.ToString();
                        if (regen.Where(c => c != ' ').SequenceEqual(line.Where(c => c != ' ')) == false)
                        {
                            Messages.Handle(Messages.Type.Error, "Line  = " + line);
                            Messages.Handle(Messages.Type.Error, "Regen = " + regen);
                            success = false;
                        }
                    }
                    continue;
                }
                // DATA; ends the header; the body reader then continues with the next line from
                // the same reader.
                if (temp.StartsWith(_dataOpen))
                    return (description, name, schema, success, requestedMore: false);
            }
            return (description, name, schema, success, requestedMore: true);
        }

        /// <summary>
        /// Reads the DATA section of an IFC2X3 file into a new Ifc2x3.IfcDatabase. Lines starting
        /// with '#' are joined into records, checked against the "#id = NAME(args);" layout, passed
        /// through ReplaceStrings and read by Ifc2x3.EntityStringReaders.Read. A faulty record is
        /// logged and skipped while reading goes on, so success reports whether every record was
        /// read. ENDSEC; or END-ISO-10303-21; ends the section; the end of the stream before that
        /// sets requestedMore.
        /// </summary>
        private static (Ifc2x3.IfcDatabase db, bool success, bool requestedMore)
            ConsumeBody2x3(StreamReader sr, bool check)
        {
            // Maps lower-case class names to IfcClassId, so entity names match in any case:
            // "IFCROOT" and "IfcRoot" both give IfcClassId.IfcRoot.
            var lookup = Enum.GetValues(typeof(Ifc2x3.IfcClassId))
                .Cast<Ifc2x3.IfcClassId>().ToDictionary(
                    t => t.ToString().ToLowerInvariant(), t => t);

            // IFC2X3 data is always read with BucketVersion.FileRead. The empty string inserted
            // next must receive id -1, or an exception is thrown before any line is read.
            var db = new Ifc2x3.IfcDatabase(BucketVersion.FileRead);

            // Insert empty string $
            if (db.InsertString(string.Empty).Id != -1)
                throw new Exception();

            var success = true;
            while (sr.ReadLine() is string temp)
            {
                temp = temp.Trim();
                // Only lines that begin with '#' start a record; other lines in the section are
                // skipped.
                if (temp.StartsWith('#'))
                {
                    string line = ReadIfcLineHelper(temp, sr);
                    if (line == null)
                        return (db, success, requestedMore: true);

                    // line is passed by ref and may come back rewritten; each chunk pairs the
                    // position of a string's opening quote with its text.
                    if (ImportIO.TryExtractStrings(ref line, out var chunks) == false)
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot extract strings from " + line);
                        success = false;
                        continue;
                    }

                    var indexOfEquals = line.IndexOf('=');
                    // The first '(' after '=' opens the argument list.
                    var i1 = line.IndexOf('(', indexOfEquals + 1);
                    if (indexOfEquals == -1 || i1 == -1)
                    {
                        Messages.Handle(Messages.Type.Error, "Expected #id = IFCENTITY(data);");
                        success = false;
                        continue;
                    }

                    // The text before '=' must read as an id such as "#12", and no string may
                    // start at or before the opening bracket, so the entity name is never inside
                    // quotes.
                    if (false == ImportIO.TryFromIfcString(line.Substring(0, indexOfEquals), out IfcId ifcId)
                        || chunks.Any(x => x.Item1 <= i1))
                    {
                        Messages.Handle(Messages.Type.Error, "Expected #id = IFCENTITY(data);");
                        success = false;
                        continue;
                    }

                    var typeStr = line.Substring(indexOfEquals + 1, i1 - indexOfEquals - 1).Trim();
                    if (false == lookup.TryGetValue(typeStr.ToLowerInvariant(), out var entityName))
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot parse " + typeStr + " to Ifc2x3.IfcClassId.");
                        success = false;
                        continue;
                    }

                    // IfcRoot and its subtypes carry a GlobalId as first argument, which
                    // ReplaceStrings handles apart from the other strings.
                    bool isIfcRoot = ImportIO.IsAKindOf(entityName, Ifc2x3.IfcClassId.IfcRoot);
                    if (false == ReplaceStrings(line, ifcId, i1, chunks, isIfcRoot, db,
                        ref success, out string origGuid, out QGuid qGuid, out List<string> parsed))
                    {
                        continue;
                    }

                    try
                    {
                        // parsed holds string ids in place of the record's strings, and the
                        // GlobalId arrives separately as qGuid.
                        var (readSuccess, entity) = Ifc2x3.EntityStringReaders.Read(entityName, db, ifcId, qGuid, parsed);
                        if (readSuccess)
                        {
                            if (check)
                            {
                                // Only a 22-character GlobalId in the source line is swapped for
                                // the text of qGuid, so the round trip compares against the value
                                // the entity now holds instead of flagging its normalization.
                                if (origGuid.Length == 22)
                                {
                                    var cleanGUID = qGuid.IfcGuid;
                                    if (cleanGUID != origGuid)
                                        line = line.Replace('\'' + origGuid + '\'', '\'' + cleanGUID + '\'');
                                }

                                if (false == Check(IfcVersion.IFC2X3, entity, line, out var regen))
                                {
                                    Messages.Handle(Messages.Type.Error, "Line  = " + line);
                                    Messages.Handle(Messages.Type.Error, "Regen = " + regen);
                                    success = false;
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Messages.Handle(Messages.Type.Error, ex.Message);
                        success = false;
                    }
                    continue;
                }
                else if (temp.StartsWith(_endSection) || temp.StartsWith(_endFile))
                {
                    return (db, success, requestedMore: false);
                }
            }
            // The stream ran out before an end marker.
            return (db, success, requestedMore: true);
        }

        /// <summary>
        /// Same steps as ConsumeBody2x3 for IFC4, with Ifc4 types and the caller's bucketVersion
        /// for the new database.
        /// </summary>
        private static (Ifc4.IfcDatabase db, bool success, bool requestedMore)
            ConsumeBody4(StreamReader sr, bool check, BucketVersion bucketVersion)
        {
            var lookup = Enum.GetValues(typeof(Ifc4.IfcClassId))
                .Cast<Ifc4.IfcClassId>().ToDictionary(
                    t => t.ToString().ToLowerInvariant(), t => t);

            var db = new Ifc4.IfcDatabase(bucketVersion);

            // Insert empty string $
            if (db.InsertString(string.Empty).Id != -1)
                throw new Exception();

            var success = true;
            while (sr.ReadLine() is string temp)
            {
                temp = temp.Trim();
                if (temp.StartsWith('#'))
                {
                    string line = ReadIfcLineHelper(temp, sr);
                    if (line == null)
                        return (db, success, requestedMore: true);

                    if (ImportIO.TryExtractStrings(ref line, out var chunks) == false)
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot extract strings from " + line);
                        success = false;
                        continue;
                    }

                    var indexOfEquals = line.IndexOf('=');
                    var i1 = line.IndexOf('(', indexOfEquals + 1);
                    if (indexOfEquals == -1 || i1 == -1)
                    {
                        Messages.Handle(Messages.Type.Error, "Expected #id = IFCENTITY(data);");
                        success = false;
                        continue;
                    }

                    if (false == ImportIO.TryFromIfcString(line.Substring(0, indexOfEquals), out IfcId ifcId)
                        || chunks.Any(x => x.Item1 <= i1))
                    {
                        Messages.Handle(Messages.Type.Error, "Expected #id = IFCENTITY(data);");
                        success = false;
                        continue;
                    }

                    var typeStr = line.Substring(indexOfEquals + 1, i1 - indexOfEquals - 1).Trim();
                    if (false == lookup.TryGetValue(typeStr.ToLowerInvariant(), out var entityName))
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot parse " + typeStr + " to Ifc4.IfcClassId.");
                        success = false;
                        continue;
                    }

                    bool isIfcRoot = ImportIO.IsAKindOf(entityName, Ifc4.IfcClassId.IfcRoot);
                    if (false == ReplaceStrings(line, ifcId, i1, chunks, isIfcRoot, db,
                        ref success, out string origGuid, out QGuid qGuid, out List<string> parsed))
                    {
                        continue;
                    }

                    try
                    {
                        var (readSuccess, entity) = Ifc4.EntityStringReaders.Read(entityName, db, ifcId, qGuid, parsed);
                        if (readSuccess)
                        {
                            if (check)
                            {
                                if (origGuid.Length == 22)
                                {
                                    var cleanGUID = qGuid.IfcGuid;
                                    if (cleanGUID != origGuid)
                                        line = line.Replace('\'' + origGuid + '\'', '\'' + cleanGUID + '\'');
                                }

                                // For IFC4, Check also applies its IfcIndexedPolyCurve rewrite
                                // before comparing tokens.
                                if (false == Check(IfcVersion.IFC4, entity, line, out var regen))
                                {
                                    Messages.Handle(Messages.Type.Error, "Line  = " + line);
                                    Messages.Handle(Messages.Type.Error, "Regen = " + regen);
                                    success = false;
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Messages.Handle(Messages.Type.Error, ex.Message);
                        success = false;
                    }
                    continue;
                }
                else if (temp.StartsWith(_endSection) || temp.StartsWith(_endFile))
                {
                    return (db, success, requestedMore: false);
                }
            }
            return (db, success, requestedMore: true);
        }



        /// <summary>
        /// Same steps as ConsumeBody2x3 for IFC4X3_ADD2, with Ifc4x3Add2 types; like the IFC2X3
        /// reader it always uses BucketVersion.FileRead.
        /// </summary>
        private static (Ifc4x3Add2.IfcDatabase db, bool success, bool requestedMore)
            ConsumeBody4x3Add2(StreamReader sr, bool check)
        {
            var lookup = Enum.GetValues(typeof(Ifc4x3Add2.IfcClassId))
                .Cast<Ifc4x3Add2.IfcClassId>().ToDictionary(
                    t => t.ToString().ToLowerInvariant(), t => t);

            var db = new Ifc4x3Add2.IfcDatabase(BucketVersion.FileRead);

            // Insert empty string $
            if (db.InsertString(string.Empty).Id != -1)
                throw new Exception();

            var success = true;
            while (sr.ReadLine() is string temp)
            {
                temp = temp.Trim();
                if (temp.StartsWith('#'))
                {
                    string line = ReadIfcLineHelper(temp, sr);
                    if (line == null)
                        return (db, success, requestedMore: true);

                    if (ImportIO.TryExtractStrings(ref line, out var chunks) == false)
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot extract strings from " + line);
                        success = false;
                        continue;
                    }

                    var indexOfEquals = line.IndexOf('=');
                    var i1 = line.IndexOf('(', indexOfEquals + 1);
                    if (indexOfEquals == -1 || i1 == -1)
                    {
                        Messages.Handle(Messages.Type.Error, "Expected #id = IFCENTITY(data);");
                        success = false;
                        continue;
                    }

                    if (false == ImportIO.TryFromIfcString(line.Substring(0, indexOfEquals), out IfcId ifcId)
                        || chunks.Any(x => x.Item1 <= i1))
                    {
                        Messages.Handle(Messages.Type.Error, "Expected #id = IFCENTITY(data);");
                        success = false;
                        continue;
                    }

                    var typeStr = line.Substring(indexOfEquals + 1, i1 - indexOfEquals - 1).Trim();
                    if (false == lookup.TryGetValue(typeStr.ToLowerInvariant(), out var entityName))
                    {
                        Messages.Handle(Messages.Type.Error, "Cannot parse " + typeStr + " to Ifc4x3Add2.IfcClassId.");
                        success = false;
                        continue;
                    }

                    bool isIfcRoot = ImportIO.IsAKindOf(entityName, Ifc4x3Add2.IfcClassId.IfcRoot);
                    if (false == ReplaceStrings(line, ifcId, i1, chunks, isIfcRoot, db,
                        ref success, out string origGuid, out QGuid qGuid, out List<string> parsed))
                    {
                        continue;
                    }

                    try
                    {
                        var (readSuccess, entity) = Ifc4x3Add2.EntityStringReaders.Read(entityName, db, ifcId, qGuid, parsed);
                        if (readSuccess)
                        {
                            if (check)
                            {
                                if (origGuid.Length == 22)
                                {
                                    var cleanGUID = qGuid.IfcGuid;
                                    if (cleanGUID != origGuid)
                                        line = line.Replace('\'' + origGuid + '\'', '\'' + cleanGUID + '\'');
                                }

                                if (false == Check(IfcVersion.IFC4X3_ADD2, entity, line, out var regen))
                                {
                                    Messages.Handle(Messages.Type.Error, "Line  = " + line);
                                    Messages.Handle(Messages.Type.Error, "Regen = " + regen);
                                    success = false;
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Messages.Handle(Messages.Type.Error, ex.Message);
                        success = false;
                    }
                    continue;
                }
                else if (temp.StartsWith(_endSection) || temp.StartsWith(_endFile))
                {
                    return (db, success, requestedMore: false);
                }
            }
            return (db, success, requestedMore: true);
        }



        /// <summary>
        /// Reads a whole file into file: header first, then the body reader chosen by the schema. A
        /// missing or empty file throws. A premature end of the header, or a schema that is not one
        /// of the three supported, logs an error and returns false with DataStorage set to an empty
        /// Ifc4 database, so DataStorage is not null on those paths. Other errors only make the
        /// result false; the data read so far stays in file.
        /// </summary>
        public static bool ReadFile(string path, out IfcFile file, bool check, BucketVersion bucketVersion)
        {
            var fi = new FileInfo(path);
            if (fi.Exists == false)
                throw new Exception("File " + path + " does not exist...");
            if (fi.Length == 0)
                throw new Exception("File " + path + " has size 0.");

            bool success = true;

            file = new IfcFile();
            // FileShare.ReadWrite lets other processes keep the file open for writing while it is
            // read. The three using declarations are disposed at method exit, reader first.
            using var fileStream = System.IO.File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var bs = new BufferedStream(fileStream);
            using var sr = new StreamReader(bs);

            (file.FileDescription, file.FileName, file.FileSchema, bool parseSuccess, bool requestedMore) 
                = ConsumeHeader(sr, check);
            success = success && parseSuccess;
            // The header ended before DATA;, so no body is read.
            if (requestedMore)
            {
                Messages.Handle(Messages.Type.Error, "File " + path + " prematurely ended.");
                file.DataStorage = new Ifc4.IfcDatabase(bucketVersion);
                return false;
            }
            if (file.FileSchema.Version == IfcVersion.IFC2X3)
            {
                (Ifc2x3.IfcDatabase database, bool bodySuccess, bool requestedMoreBody)
                    = ConsumeBody2x3(sr, check);
                // A body that ended early fails the read even if every record in it was parsed.
                success = success && bodySuccess && !requestedMoreBody;
                if (requestedMoreBody) Messages.Handle(Messages.Type.Error, "File " + path + " prematurely ended.");
                file.DataStorage = database;
            }
            else if (file.FileSchema.Version == IfcVersion.IFC4)
            {
                (Ifc4.IfcDatabase database, bool bodySuccess, bool requestedMoreBody)
                    = ConsumeBody4(sr, check, bucketVersion);
                success = success && bodySuccess && !requestedMoreBody;
                if (requestedMoreBody) Messages.Handle(Messages.Type.Error, "File " + path + " prematurely ended.");
                file.DataStorage = database;
            }
            else if (file.FileSchema.Version == IfcVersion.IFC4X3_ADD2)
            {
                (Ifc4x3Add2.IfcDatabase database, bool bodySuccess, bool requestedMoreBody)
                    = ConsumeBody4x3Add2(sr, check);
                success = success && bodySuccess && !requestedMoreBody;
                if (requestedMoreBody) Messages.Handle(Messages.Type.Error, "File " + path + " prematurely ended.");
                file.DataStorage = database;
            }
            else if (file.FileSchema.Version == IfcVersion.UNKNOWN)
            {
                Messages.Handle(Messages.Type.Error, "FileSchema not set.");
                file.DataStorage = new Ifc4.IfcDatabase(bucketVersion);
                return false;
            }
            else
            {
                Messages.Handle(Messages.Type.Error, "Unknown FileSchema " + file.FileSchema.Version + ".");
                file.DataStorage = new Ifc4.IfcDatabase(bucketVersion);
                return false;
            }
            if (file.FileSchema.Version == IfcVersion.UNKNOWN)
            {
                Messages.Handle(Messages.Type.Error, "Not an IFC file? " + path);
                file.DataStorage = new Ifc4.IfcDatabase(bucketVersion);
                return false;
            }

            return success;
        }

        /// <summary>
        /// Brings file to IFC4. IFC2X3 data is converted into a new Ifc4 database and then falls
        /// through to the IFC4 case, so readyForExport also applies to converted data; with it set,
        /// Ifc4.Conversion.Run is applied to the IFC4 database. IFC4X3_ADD2 and any other version
        /// throw. file is a copy, so only the returned value carries the changes.
        /// </summary>
        public static IfcFile ConvertToIfc4(IfcFile file, bool readyForExport, BucketVersion bucketVersion)
        {
            switch (file.FileSchema.Version)
            {
                case IfcVersion.IFC2X3:
                    Messages.Handle(Messages.Type.Info, "Converting Ifc2x3 file internally to Ifc4 data!");
                    file.DataStorage = Ifc2x3.IfcDatabase.ToIfc4((Ifc2x3.IfcDatabase)file.DataStorage, bucketVersion);
                    // The schema changes together with the data, so the cast in WriteFile matches
                    // the new database type.
                    file.FileSchema = new FileSchema(IfcVersion.IFC4);
                    goto case IfcVersion.IFC4;
                case IfcVersion.IFC4X3_ADD2:
                    Messages.Handle(Messages.Type.Error, "Converting Ifc4x3 to Ifc4 NOT SUPPORTED!");
                    throw new Exception("Converting Ifc4x3 to Ifc4 NOT SUPPORTED!");
                case IfcVersion.IFC4:
                    {
                        if (readyForExport)
                        {
                            Messages.Handle(Messages.Type.Info, "Converting Ifc4 data internally to Ifc4.Add2.Tc1 data!");
                            Ifc4.Conversion.Run((Ifc4.IfcDatabase)file.DataStorage);
                        }
                        break;
                    }
                default:
                    Messages.Handle(Messages.Type.Error, "IfcVersion." + file.FileSchema.Version.ToString());
                    throw new NotImplementedException("IfcVersion." + file.FileSchema.Version.ToString());
            }
            return file;
        }

        /// <summary>
        /// Writes a complete file: the opening marker, HEADER; with a comment banner giving _build
        /// and the current UTC time in RFC 1123 form, the three header records, ENDSEC;, then DATA;
        /// with one line per entity in GetAllEntities order, and the closing markers. The banner
        /// lines begin with none of the prefixes ConsumeHeader looks for, so reading the file back
        /// skips them. An unsupported schema throws after the header and DATA; have already been
        /// written.
        /// </summary>
        public static void WriteFile(StreamWriter sw, IfcFile file)
        {
            sw.WriteLine(_fileOpen);
            sw.WriteLine(_headerOpen);
            sw.WriteLine();
            sw.WriteLine("/******************************************************************************************");
            sw.WriteLine("* IFC file generated by: " + _build);
            sw.WriteLine("* Creation date:         " + DateTime.UtcNow.ToString("r", CultureInfo.InvariantCulture));
            sw.WriteLine("******************************************************************************************/");
            sw.WriteLine(file.FileDescription.ToString());
            sw.WriteLine(file.FileName.ToString());
            sw.WriteLine(file.FileSchema.ToString());
            sw.WriteLine(_endSection);
            sw.WriteLine();
            sw.WriteLine(_dataOpen);
            {
                // FileSchema.Version decides which database type DataStorage is cast to.
                switch (file.FileSchema.Version)
                {
                    case IfcVersion.IFC2X3:
                        {
                            var db = (Ifc2x3.IfcDatabase)file.DataStorage;
                            foreach (var ent in db.GetAllEntities())
                            {
                                var line = ent.ToIfcString();
                                sw.WriteLine(line);
                            }
                            break;
                        }
                    case IfcVersion.IFC4:
                        {
                            var db = (Ifc4.IfcDatabase)file.DataStorage;
                            foreach (var ent in db.GetAllEntities())
                            {
                                var line = ent.ToIfcString();
                                sw.WriteLine(line);
                            }
                            break;
                        }
                    case IfcVersion.IFC4X3_ADD2:
                        {
                            var db = (Ifc4x3Add2.IfcDatabase)file.DataStorage;
                            foreach (var ent in db.GetAllEntities())
                            {
                                var line = ent.ToIfcString();
                                sw.WriteLine(line);
                            }
                            break;
                        }
                    default:
                        throw new NotImplementedException();
                }
                sw.WriteLine(_endSection);
                sw.WriteLine();
                sw.WriteLine(_endFile);
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. The writer is disposed before the buffer and
        /// the stream, so its content is flushed through them.
        /// </summary>
        public static void WriteFile(string path, IfcFile file)
        {
            using var fileStream = System.IO.File.Open(path, FileMode.Create, FileAccess.Write);
            using var bs = new BufferedStream(fileStream);
            using var sw = new StreamWriter(bs);
            WriteFile(sw, file);
        }

        /// <summary>
        /// Quotes a value after ItfString.Encoder.Convert has encoded it.
        /// </summary>
        private static string Wrapped(string input)
        {
            return "'" + ItfString.Encoder.Convert(input) + "'";
        }

        /// <summary>
        /// Example: "A" and "B" give ('A','B'); an empty array gives ().
        /// </summary>
        private static string Wrapped(string[] input)
        {
            string output = "(";
            for (int i = 0; i < input.Length; i++)
            {
                output += Wrapped(input[i]);
                output += (i + 1 < input.Length) ? "," : "";
            }
            output += ")";
            return output;
        }

        /// <summary>
        /// Reads one single-string FILE_NAME attribute from the placeholder text: "$" gives Null,
        /// "#i" gives Value with the text of chunk i, and anything else gives Invalid and false.
        /// Example: " #1 " gives the text of the record's second string.
        /// </summary>
        private static bool TryFromIfcString(string data, List<(int, string)> chunks, out Entry<string> result)
        {
            data = data.Trim();
            if (data == "$")
            {
                result = new Entry<string>(DataEntry.Null, string.Empty);
                return true;
            }
            if (data.StartsWith("#") == false
                || false == ImportIO.TryFromIfcString(data, out IfcId id))
            {
                result = new Entry<string>(DataEntry.Invalid, string.Empty);
                return false;
            }

            result = new Entry<string>(DataEntry.Value, chunks[id.Id].Item2);
            return true;
        }

        /// <summary>
        /// Null is written as "$", a value as an encoded quoted string, and any other state, such
        /// as Invalid, as the literal ERROR.
        /// </summary>
        private static string ToIfcString(this Entry<string> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Value:
                    return '\'' + ItfString.Encoder.Convert(data.Value) + '\'';
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Example: a Value list "a", "b" gives ('a','b'), an empty list gives (), and Null gives
        /// "$".
        /// </summary>
        private static string ToIfcString(this Entry<ReadOnlyCollection<string>> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Value:
                    {
                        var result = "(";
                        for (int i = 0; i < data.Value.Count; i++)
                        {
                            result += '\'' + ItfString.Encoder.Convert(data.Value[i]) + '\'';
                            result += (i + 1 < data.Value.Count) ? "," : "";
                        }
                        result += ")";
                        return result;
                    }
                default:
                    return "ERROR";
            }
        }
    }
}
