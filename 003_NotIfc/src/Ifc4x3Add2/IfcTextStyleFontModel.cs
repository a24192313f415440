/*
 * Holds a text font description (a name, a list of font family ids, and style, variant, weight and
 * size entries) and keeps it in an IfcDatabase. Objects come from three paths: parsing attribute
 * strings on import, Spawn (which reuses an existing equal object), or copying into another
 * database. The public constructor computes a CRC32 content hash and registers the object. The
 * private constructor only stores fields, so Spawn can build an unregistered probe object for
 * lookup. The remaining methods write the object as text, list the ids it references, and compare
 * or hash it shallowly or through its references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Obtevia;

using static System.Linq.Enumerable;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcTextStyleFontModel : IfcPreDefinedTextFont
    {
        /// <summary>
        /// A list of ids rather than a single id, so it is handled separately in several places:
        /// ReferencedIfcIds skips null members, SameContent compares it with ContentEquals, and
        /// failed parsing falls back to an empty collection.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> FontFamily;
        public readonly Entry<IfcId> FontStyle;
        public readonly Entry<IfcId> FontVariant;
        public readonly Entry<IfcId> FontWeight;
        /// <summary>
        /// Unlike the other single-id attributes, FontSize is parsed with the select parser, which
        /// needs the database.
        /// </summary>
        public readonly Entry<IfcId> FontSize;
        #region Constructors
        public override IfcClassId ClassId() { return IfcClassId.IfcTextStyleFontModel; }
        /// <summary>
        /// Chains to the private constructor with a freshly computed hash and then calls
        /// AddToDatabase. Import and AddCopyTo use this constructor, so every object they build is
        /// registered.
        /// </summary>
        public IfcTextStyleFontModel(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6) : this(database, id, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, ComputeContentHash(name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6)) 
        {
            AddToDatabase();
        } 

        /// <summary>
        /// Stores fields without registering. Spawn calls it with a null database and IfcId.Null to
        /// get a probe object that is never added to any database.
        /// </summary>
        private IfcTextStyleFontModel(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6, uint contentHash) : base(database, id, name_1, contentHash) 
        {
            this.FontFamily = fontFamily_2;
            this.FontStyle = fontStyle_3;
            this.FontVariant = fontVariant_4;
            this.FontWeight = fontWeight_5;
            this.FontSize = fontSize_6;
        } 
        #endregion
        #region Spawn
        public static IfcTextStyleFontModel Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6)
        {
            // The hash is computed once and passed to both the probe and the new object, so both
            // carry the same value.
            uint hash = ComputeContentHash(name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6);
            // A non-null result is taken as the ids of stored objects with equal content, and null
            // as no match.
            IEnumerable<IfcId> same = db.ExistingIfcId(new IfcTextStyleFontModel(null, IfcId.Null, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, hash));
            if (same != null)
                return (IfcTextStyleFontModel)db.GetObject(new IfcId(same.Select( x => x.Id).Min()));
            // The new id is one above the current maximum, e.g. a maximum of 40 gives 41. The
            // private constructor is used here, so AddToDatabase must be called explicitly on the
            // next line.
            IfcTextStyleFontModel result = new IfcTextStyleFontModel(db, new IfcId(db.MaxIfcId() + 1), name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6, hash);
            result.AddToDatabase();
            return result;
        }
        #endregion
        #region Conversion
    /// <summary>
    /// Reads attribute strings by position 0 to 5. A failed parse logs an error, clears success,
    /// and substitutes a Null entry, then parsing continues, so every bad attribute is reported and
    /// an object is still returned.
    /// </summary>
    public static (bool, IfcBase) TryTextStyleFontModelFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
        bool success = true;
        string w;
        // A position past the end of data reads as "$". For example, with four strings, positions
        // 4 and 5 both become "$".
        w = (0 < data.Count) ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(w, out Entry<IfcId> name_1))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleFontModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + w);
            name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        w = (1 < data.Count) ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(w, out Entry<ReadOnlyCollection<IfcId>> fontFamily_2))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleFontModel " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + w);
            // The fallback for the family list is an empty collection rather than a null value.
            fontFamily_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        w = (2 < data.Count) ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(w, out Entry<IfcId> fontStyle_3))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleFontModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + w);
            fontStyle_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        w = (3 < data.Count) ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(w, out Entry<IfcId> fontVariant_4))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleFontModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + w);
            fontVariant_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        w = (4 < data.Count) ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(w, out Entry<IfcId> fontWeight_5))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleFontModel " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + w);
            fontWeight_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        w = (5 < data.Count) ? data[5] : "$";
        if (!ImportIO.TrySelectFromIfcString(w, database, out Entry<IfcId> fontSize_6))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleFontModel " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + w);
            fontSize_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        // The public constructor registers the object even when success is false, so a partly
        // parsed entity still enters the database.
        return (success, new IfcTextStyleFontModel(database, id, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6));
    }
    #endregion
        #region ToString
        public override string ToString()
        {
            // Writes the id, the entity keyword, and the six attributes in the same order the
            // parser reads them. Reordering either side breaks round trips.
            return ImportIO.ToIfcString(IfcId) + "= IFCTEXTSTYLEFONTMODEL("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(FontFamily, Database) + ","
                + ImportIO.SelectToIfcString(FontStyle, Database) + ","
                + ImportIO.SelectToIfcString(FontVariant, Database) + ","
                + ImportIO.SelectToIfcString(FontWeight, Database) + ","
                + ImportIO.SelectToIfcString(FontSize, Database) + ");";
        }
        #endregion
        #region Inverse Implementation
        /// <summary>
        /// Yields the base class's referenced ids first, then the non-null family ids, then each
        /// single-id attribute whose Data is Value and whose id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
                yield return id;
             if ((FontFamily.Data == DataEntry.Value) && (FontFamily.Value != null))
                foreach (IfcId id in FontFamily.Value.Where( id => !id.IsNull))
                    yield return id;
            if ((FontStyle.Data == DataEntry.Value) && (FontStyle.Value is IfcId refFontStyle_3))
                if (!refFontStyle_3.IsNull)
                    yield return FontStyle.Value;
            if ((FontVariant.Data == DataEntry.Value) && (FontVariant.Value is IfcId refFontVariant_4))
                if (!refFontVariant_4.IsNull)
                    yield return FontVariant.Value;
            if ((FontWeight.Data == DataEntry.Value) && (FontWeight.Value is IfcId refFontWeight_5))
                if (!refFontWeight_5.IsNull)
                    yield return FontWeight.Value;
            if ((FontSize.Data == DataEntry.Value) && (FontSize.Value is IfcId refFontSize_6))
                if (!refFontSize_6.IsNull)
                    yield return FontSize.Value;
        } 
        #endregion
        #region Copy
    /// <summary>
    /// Translates this object's id and every referenced id through map. It then builds the copy
    /// with the public constructor, which registers it in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
        Entry<IfcId> name_1 = ImportExtensions.IfcIdCopy(Name, map);
        Entry<ReadOnlyCollection<IfcId>> fontFamily_2 = ImportExtensions.IfcIdCopy(FontFamily, map);
        Entry<IfcId> fontStyle_3 = ImportExtensions.IfcIdCopy(FontStyle, map);
        Entry<IfcId> fontVariant_4 = ImportExtensions.IfcIdCopy(FontVariant, map);
        Entry<IfcId> fontWeight_5 = ImportExtensions.IfcIdCopy(FontWeight, map);
        Entry<IfcId> fontSize_6 = ImportExtensions.IfcIdCopy(FontSize, map);
        new IfcTextStyleFontModel(other, newId, name_1, fontFamily_2, fontStyle_3, fontVariant_4, fontWeight_5, fontSize_6);
    }
    #endregion
        #region Comparison
    /// <summary>
    /// SameData delegates to SameContent, so both compare the same six attributes.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcTextStyleFontModel other)
        {
            // Returns false at the first differing attribute. Any object that is not of this class
            // is never equal.
            if (this.Name != other.Name) return false;
            if (!this.FontFamily.ContentEquals(other.FontFamily)) return false;
            if (this.FontStyle != other.FontStyle) return false;
            if (this.FontVariant != other.FontVariant) return false;
            if (this.FontWeight != other.FontWeight) return false;
            if (this.FontSize != other.FontSize) return false;
            return true;
        }
        return false;
    } 
    #endregion
        #region Compute Content Hash
        /// <summary>
        /// Feeds the six entries into a CRC32 in attribute order and returns its Inverse. Spawn's
        /// duplicate lookup relies on this value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> fontFamily_2, Entry<IfcId> fontStyle_3, Entry<IfcId> fontVariant_4, Entry<IfcId> fontWeight_5, Entry<IfcId> fontSize_6)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_1);
            crc32.Add(fontFamily_2);
            crc32.Add(fontStyle_3);
            crc32.Add(fontVariant_4);
            crc32.Add(fontWeight_5);
            crc32.Add(fontSize_6);
            return crc32.Inverse;
        } 
        #endregion
        #region Deep Comparison
        /// <summary>
        /// No ids are returned, so this entity is not an add-on to any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Empty<IfcId>();
    /// <summary>
    /// Hashes each attribute through the database, so referenced objects contribute to the hash. It
    /// then adds a hash of the add-on list stored under this object's IfcId, passing null when
    /// there is none.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 result = new Crc32();
        result.AddDeepHash(Database, Name, addOns);
        result.AddDeepHash(Database, FontFamily, addOns);
        result.AddDeepHash(Database, FontStyle, addOns);
        result.AddDeepHash(Database, FontVariant, addOns);
        result.AddDeepHash(Database, FontWeight, addOns);
        result.AddDeepHash(Database, FontSize, addOns);
        List<IfcId> currentAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> adds)) ? adds : null;
        result.Add(Database.DeepHashExpressSet(currentAddOns, addOns , true));
        return result.Inverse;
    }
    /// <summary>
    /// Compares attribute by attribute across the two databases, stopping at the first mismatch. It
    /// then compares each side's add-on list found under its own IfcId.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (!(item is IfcTextStyleFontModel other)) return false;
        if (!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
        if (!this.Database.DeepEquals(this.FontFamily, thisAddOns, other.Database, other.FontFamily, itemAddOns)) return false;
        if (!this.Database.DeepEquals(this.FontStyle, thisAddOns, other.Database, other.FontStyle, itemAddOns)) return false;
        if (!this.Database.DeepEquals(this.FontVariant, thisAddOns, other.Database, other.FontVariant, itemAddOns)) return false;
        if (!this.Database.DeepEquals(this.FontWeight, thisAddOns, other.Database, other.FontWeight, itemAddOns)) return false;
        if (!this.Database.DeepEquals(this.FontSize, thisAddOns, other.Database, other.FontSize, itemAddOns)) return false;
        List<IfcId> thisCurrentAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addsThis)) ? addsThis : null;
        List<IfcId> itemCurrentAddOls = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> addsItem)) ? addsItem : null;
        return Database.DeepEqualsExpressSet(thisCurrentAddOns, thisAddOns, other.Database, itemCurrentAddOls, itemAddOns, true);            
    } 
        #endregion
    } // ENTITY
} // NameSpace
