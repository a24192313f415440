/*
 * Models an entity whose seven attributes are each an Entry<IfcId>, and manages its life in an
 * IfcDatabase. Objects come from three routes. The public constructor hashes the entries and
 * registers the object under a given id. Spawn returns an existing content-equal object or
 * registers a new one under the id one past the highest. The exchange-format parser reads seven
 * positional arguments and then calls the public constructor. The members that serialize, list
 * references, copy, compare and hash all visit the seven fields in the same fixed order as the
 * constructor parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// NotIfc class that has 1:1 correspondence to IfcTextStyleTextModel, supertype of ENTITY
    /// </summary>
    public sealed class IfcTextStyleTextModel : IfcPresentationItem
    {

        /// <summary>
        /// Each field is an Entry whose Data tells Value, Null or Inheritance apart; only a Value entry
        /// with a non-null IfcId counts as a reference.
        /// </summary>
        public readonly Entry<IfcId> TextIndent;
        /// <summary>
        /// The fields are declared in the order of the exchange-format arguments, with TextIndent
        /// at position 0 and LineHeight at position 6; the parser and ToString both rely on this
        /// order.
        /// </summary>
        public readonly Entry<IfcId> TextAlign;
        public readonly Entry<IfcId> TextDecoration;
        public readonly Entry<IfcId> LetterSpacing;
        public readonly Entry<IfcId> WordSpacing;
        public readonly Entry<IfcId> TextTransform;
        public readonly Entry<IfcId> LineHeight;
        #region IIfcBase
        public override IfcClassId ClassId() => IfcClassId.IfcTextStyleTextModel;
        #endregion
        /// <summary>
        /// Public construction always registers: the content hash is computed from the seven
        /// arguments, the private constructor stores them, and then AddToDatabase runs. The parser
        /// and AddCopyTo both build objects this way, so their results end up in the database they
        /// were given.
        /// </summary>
        public IfcTextStyleTextModel(IfcDatabase database, IfcId id, Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7)
        : this(database, id, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, ComputeContentHash(textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7))
        { // Entry Selects and references are NOT NULL marked. Lists without SIZE indicator may be empty, but not unset. Data may be set after construction.
        // Registration comes after the chained constructor has assigned every field, so the
        // database never receives a half-filled object.
        AddToDatabase(); // NOTE: If the entity or its supertype is an external reference type it is not directly added to or traversable from the database. Only referred to.
        }
        /// <summary>
        /// Stores the fields and passes the precomputed hash to the base, but does not register.
        /// Spawn relies on this to build a throwaway probe with a null database, and to create a
        /// new instance that it then registers itself.
        /// </summary>
        private IfcTextStyleTextModel(IfcDatabase database, IfcId id, Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7, uint contentHash)
        : base(database, id, contentHash)
        {
            TextIndent = textIndent_1;
            TextAlign = textAlign_2;
            TextDecoration = textDecoration_3;
            LetterSpacing = letterSpacing_4;
            WordSpacing = wordSpacing_5;
            TextTransform = textTransform_6;
            LineHeight = lineHeight_7;
        }
        /// <summary>
        /// Create IfcTextStyleTextModel in database with Data members specified. If identical IfcTextStyleTextModel exists in database that instance is returned instead.
        /// </summary>
        public static IfcTextStyleTextModel Spawn(IfcDatabase db, Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7)
        {
            // The hash is computed once here and shared by the probe and, when no match exists, by
            // the new instance.
            uint contentHash = ComputeContentHash(textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7);
            // The probe has IfcId.Null and no database and is never registered; it only serves as
            // the search key for ExistingIfcId, and a null result means no content-equal object
            // was found.
            var contentEqual = db.ExistingIfcId(new IfcTextStyleTextModel(null, IfcId.Null, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, contentHash));
            if (contentEqual != null)
            {
                // When several stored objects match, the smallest id wins, so matches #12 and #7
                // return #7 each time for the same database contents.
                var minIfcId = contentEqual.Select(x => x.Id).Min();
                // The cast assumes the object stored under that id is of this type.
                return (IfcTextStyleTextModel)db.GetObject(new IfcId(minIfcId));
            }
            // A new object takes the id one past the current maximum, e.g. 41 when MaxIfcId()
            // returns 40.
            var ifcTextStyleTextModel = new IfcTextStyleTextModel(db, new IfcId(db.MaxIfcId() + 1), textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7, contentHash);
            // Needed because the private constructor used above does not call AddToDatabase.
            ifcTextStyleTextModel.AddToDatabase();
            return ifcTextStyleTextModel;
        }
        /// <summary>
        /// Construct IfcTextStyleTextModel from the string representation in IFC (exchange) file format.
        /// </summary>
        public static (bool, IfcBase) TryTextStyleTextModelFromIfcString(IfcDatabase database, IfcId id, QGuid historyGuid, List<string> data)
        {
            // A failing field clears ok but does not stop parsing, so the remaining fields are
            // still read and reported and the caller still gets an object.
            bool ok = true;
            string s; // temporary string
            Entry<IfcId> textIndent_1;
            // Missing trailing arguments are read as "$", the exchange-format token for an unset
            // value, so a two-argument list leaves positions 2 to 6 to be parsed from "$".
            s = 0 < data.Count ? data[0] : "$";
            // Positions 0, 3, 4 and 6 use the SELECT parser, which is given the database;
            // positions 1, 2 and 5 use the plain parser. On failure an error naming the entity id
            // and the raw text is logged, and the field falls back to a Null entry holding
            // IfcId.Null.
            if (!ImportIO.TrySelectFromIfcString(s, database, out textIndent_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextStyleTextModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); /* error */ textIndent_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> textAlign_2;
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out textAlign_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextStyleTextModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); /* error */ textAlign_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> textDecoration_3;
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out textDecoration_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextStyleTextModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); /* error */ textDecoration_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> letterSpacing_4;
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out letterSpacing_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextStyleTextModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); /* error */ letterSpacing_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> wordSpacing_5;
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out wordSpacing_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextStyleTextModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); /* error */ wordSpacing_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> textTransform_6;
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out textTransform_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextStyleTextModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); /* error */ textTransform_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> lineHeight_7;
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out lineHeight_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcTextStyleTextModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); /* error */ lineHeight_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Built with the public constructor, so the object is added to the database under the
            // given id even when ok is false and some fields hold the Null fallback.
            return (ok, new IfcTextStyleTextModel(database, id, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7));
        }
        /// <summary>
        /// String representation of data for IFC (exchange) file format.
        /// </summary>
        public override string ToString()
        {
            // Writes the id, then the keyword and the seven entries comma-separated in parsing
            // order, closed by ");". All seven go through SelectToIfcString with the Database,
            // including the three that the parser reads with the plain parser.
            return ImportIO.ToIfcString(IfcId) + "= IFCTEXTSTYLETEXTMODEL(" +
              ImportIO.SelectToIfcString(TextIndent, Database) + "," +
              ImportIO.SelectToIfcString(TextAlign, Database) + "," +
              ImportIO.SelectToIfcString(TextDecoration, Database) + "," +
              ImportIO.SelectToIfcString(LetterSpacing, Database) + "," +
              ImportIO.SelectToIfcString(WordSpacing, Database) + "," +
              ImportIO.SelectToIfcString(TextTransform, Database) + "," +
              ImportIO.SelectToIfcString(LineHeight, Database) + ");";
        }
        /// <summary>
        /// Yields only entries holding a Value with a non-null id; Null and Inheritance entries
        /// contribute nothing, so the result may be empty.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // A lazy iterator: nothing runs until the caller enumerates. Each field contributes at
            // most one id, in field order, and ids are not de-duplicated. For example, TextIndent
            // = Value #5, TextAlign = Value #5 and the rest Null yields #5 twice.
            switch (TextIndent.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = TextIndent.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return TextIndent.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
            // The same Value and non-null check repeats for each remaining field; a Data value
            // outside the three listed cases also yields nothing, since no switch has a default
            // branch.
            switch (TextAlign.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = TextAlign.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return TextAlign.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
            switch (TextDecoration.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = TextDecoration.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return TextDecoration.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
            switch (LetterSpacing.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = LetterSpacing.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return LetterSpacing.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
            switch (WordSpacing.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = WordSpacing.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return WordSpacing.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
            switch (TextTransform.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = TextTransform.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return TextTransform.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
            // LineHeight is the last field checked; after it the iterator ends, so at most seven
            // ids are produced.
            switch (LineHeight.Data)
            {
                case DataEntry.Value:
                {
                    var schemaTypeId = LineHeight.Value;
                    if (!schemaTypeId.IsNull)
                    {
                        yield return LineHeight.Value;
                    }
                    break;
                }
                case DataEntry.Null:
                {
                    break;
                }
                case DataEntry.Inheritance:
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Recreates this object in another database. Its own id and each entry's id are translated
        /// through map, and the public constructor then recomputes the content hash from the
        /// translated entries and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id is translated through the same map as its references, so the
            // copy's id depends on what the caller put in map.
            IfcId newIfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> textIndent_1 = ImportExtensions.IfcIdCopy(TextIndent, map);
            Entry<IfcId> textAlign_2 = ImportExtensions.IfcIdCopy(TextAlign, map);
            Entry<IfcId> textDecoration_3 = ImportExtensions.IfcIdCopy(TextDecoration, map);
            Entry<IfcId> letterSpacing_4 = ImportExtensions.IfcIdCopy(LetterSpacing, map);
            Entry<IfcId> wordSpacing_5 = ImportExtensions.IfcIdCopy(WordSpacing, map);
            Entry<IfcId> textTransform_6 = ImportExtensions.IfcIdCopy(TextTransform, map);
            Entry<IfcId> lineHeight_7 = ImportExtensions.IfcIdCopy(LineHeight, map);
            // The new object is not kept in a variable; its registration in other by the public
            // constructor is what makes the copy reachable.
            new IfcTextStyleTextModel(other, newIfcId, textIndent_1, textAlign_2, textDecoration_3, letterSpacing_4, wordSpacing_5, textTransform_6, lineHeight_7); // NOTE: If IfcId is not new the object in other is overwritten.
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item); // Neither IfcId or IfcGuid are compared
        }
        public override bool SameContent(IIfcBase item)
        {
            // A null item, or one of another entity type, is never equal, so comparing against a
            // different kind returns false rather than throwing.
            if (item == null) { return false; }
            var other = item as IfcTextStyleTextModel;
            if (other == null) { return false; }
            // Fields are compared with Entry's != operator in declaration order, and the first
            // difference ends the check.
            if (this.TextIndent != other.TextIndent)
            {
                return false;
            }
            if (this.TextAlign != other.TextAlign)
            {
                return false;
            }
            if (this.TextDecoration != other.TextDecoration)
            {
                return false;
            }
            if (this.LetterSpacing != other.LetterSpacing)
            {
                return false;
            }
            if (this.WordSpacing != other.WordSpacing)
            {
                return false;
            }
            if (this.TextTransform != other.TextTransform)
            {
                return false;
            }
            if (this.LineHeight != other.LineHeight)
            {
                return false;
            }
            // Reached only when all seven entries compare equal; ids and database membership play
            // no part.
            return true;
        }
        /// <summary>
        /// Feeds the seven entries into a CRC32 in parameter order. CRC is order-sensitive, so
        /// reordering these calls or swapping the values of two fields generally changes the
        /// resulting hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> textIndent_1, Entry<IfcId> textAlign_2, Entry<IfcId> textDecoration_3, Entry<IfcId> letterSpacing_4, Entry<IfcId> wordSpacing_5, Entry<IfcId> textTransform_6, Entry<IfcId> lineHeight_7)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, textIndent_1);
            ImportIO.Add(crc, textAlign_2);
            ImportIO.Add(crc, textDecoration_3);
            ImportIO.Add(crc, letterSpacing_4);
            ImportIO.Add(crc, wordSpacing_5);
            ImportIO.Add(crc, textTransform_6);
            ImportIO.Add(crc, lineHeight_7);
            return crc.Inverse;
        }
        #region DeepCopy
        /// <summary>
        /// Always yields an empty sequence for this type.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        #endregion
        #region DeepHash
        /// <summary>
        /// Folds a deep hash of each field, taken against this object's Database and the addOns
        /// map, into one CRC in field order, then adds the hash of this object's own add-on list.
        /// Field order matters here for the same reason as in ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            // (Crc32 is not homomorph with AND operator. Thus the individual hash may not be xor'ed.)
            ImportDeepComparison.AddDeepHash(crc, Database, TextIndent, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, TextAlign, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, TextDecoration, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LetterSpacing, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, WordSpacing, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, TextTransform, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LineHeight, addOns);
            List<IfcId> set;
            // The add-on list is looked up by this object's IfcId; a null addOns map or a missing
            // key passes null on.
            var addOn = addOns != null && addOns.TryGetValue(IfcId, out set) ? set : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares field by field across two databases, resolving each side against its own
        /// Database and add-on map. It returns false at the first mismatch, before any add-on lists
        /// are looked up.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            var other = item as IfcTextStyleTextModel;
            if (other == null) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, this.TextIndent, thisAddOns, other.Database, other.TextIndent, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, this.TextAlign, thisAddOns, other.Database, other.TextAlign, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, this.TextDecoration, thisAddOns, other.Database, other.TextDecoration, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, this.LetterSpacing, thisAddOns, other.Database, other.LetterSpacing, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, this.WordSpacing, thisAddOns, other.Database, other.WordSpacing, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, this.TextTransform, thisAddOns, other.Database, other.TextTransform, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, this.LineHeight, thisAddOns, other.Database, other.LineHeight, itemAddOns))
            {
                return false;
            }
            List<IfcId> thisAddOn;
            List<IfcId> itemAddOn;
            if (thisAddOns != null)
            {
                // Each side's add-on list is found under its own IfcId in its own map; a null map
                // or a missing key gives null.
                thisAddOn = thisAddOns.TryGetValue(IfcId, out thisAddOn) ? thisAddOn : null;
            }
            else { thisAddOn = null; }
            if (itemAddOns != null)
            {
                itemAddOn = itemAddOns.TryGetValue(other.IfcId, out itemAddOn) ? itemAddOn : null;
            }
            else { itemAddOn = null; }
            // The add-on lists decide the result only after all seven fields have matched.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
        }
        #endregion
    }
}
