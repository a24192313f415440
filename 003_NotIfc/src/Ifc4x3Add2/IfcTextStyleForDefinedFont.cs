/*
 * Holds a text colour and a background colour as id entries and keeps them in an IfcDatabase. It
 * follows the same pattern as the other entity classes: a public constructor that hashes and
 * registers, a private one that only stores fields, Spawn for reusing an equal stored object,
 * parsing from attribute strings, text output, reference listing, copying, and shallow and deep
 * comparison. Both attributes are parsed with the select parser, which consults the database.
 */
using System;
using System.Collections.Generic;

using Obtevia;

using static System.Linq.Enumerable;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcTextStyleForDefinedFont : IfcPresentationItem
    {
        public readonly Entry<IfcId> Colour;
        public readonly Entry<IfcId> BackgroundColour;
        #region Constructors
        public override IfcClassId ClassId() { return IfcClassId.IfcTextStyleForDefinedFont; }
        /// <summary>
        /// Computes the content hash from both colours, chains to the private constructor, then
        /// registers the object. Import and AddCopyTo rely on this registration.
        /// </summary>
        public IfcTextStyleForDefinedFont(IfcDatabase database, IfcId id, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2) : this(database, id, colour_1, backgroundColour_2, ComputeContentHash(colour_1, backgroundColour_2)) 
        {
            AddToDatabase();
        } 

        /// <summary>
        /// Stores fields only. Spawn uses it for an unregistered probe object with a null database.
        /// </summary>
        private IfcTextStyleForDefinedFont(IfcDatabase database, IfcId id, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2, uint contentHash) : base(database, id, contentHash) 
        {
            this.Colour = colour_1;
            this.BackgroundColour = backgroundColour_2;
        } 
        #endregion
        #region Spawn
        public static IfcTextStyleForDefinedFont Spawn(IfcDatabase db, Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2)
        {
            uint hash = ComputeContentHash(colour_1, backgroundColour_2);
            // A null result means no stored object has equal content.
            IEnumerable<IfcId> same = db.ExistingIfcId(new IfcTextStyleForDefinedFont(null, IfcId.Null, colour_1, backgroundColour_2, hash));
            if (same != null)
                return (IfcTextStyleForDefinedFont)db.GetObject(new IfcId(same.Select( x => x.Id).Min()));
            // The new id is the current maximum plus one. AddToDatabase is called explicitly
            // because the private constructor does not register.
            IfcTextStyleForDefinedFont result = new IfcTextStyleForDefinedFont(db, new IfcId(db.MaxIfcId() + 1), colour_1, backgroundColour_2, hash);
            result.AddToDatabase();
            return result;
        }
        #endregion
        #region Conversion
    /// <summary>
    /// Position 0 is the colour and position 1 the background colour. Missing positions read as
    /// "$". Each failure logs an error, clears success, and substitutes a Null entry, so an object
    /// is always built and registered.
    /// </summary>
    public static (bool, IfcBase) TryTextStyleForDefinedFontFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
        bool success = true;
        string w;
        w = (0 < data.Count) ? data[0] : "$";
        if (!ImportIO.TrySelectFromIfcString(w, database, out Entry<IfcId> colour_1))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleForDefinedFont " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + w);
            colour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        w = (1 < data.Count) ? data[1] : "$";
        if (!ImportIO.TrySelectFromIfcString(w, database, out Entry<IfcId> backgroundColour_2))
        {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTextStyleForDefinedFont " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + w);
            backgroundColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        return (success, new IfcTextStyleForDefinedFont(database, id, colour_1, backgroundColour_2));
    }
    #endregion
        #region ToString
        public override string ToString()
        {
            // The attribute order matches the parse positions, which keeps round trips consistent.
            return ImportIO.ToIfcString(IfcId) + "= IFCTEXTSTYLEFORDEFINEDFONT("
                + ImportIO.SelectToIfcString(Colour, Database) + ","
                + ImportIO.SelectToIfcString(BackgroundColour, Database) + ");";
        }
        #endregion
        #region Inverse Implementation
        /// <summary>
        /// Yields each colour id only when its Data is Value and the id is not null, so zero to two
        /// ids come back.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if ((Colour.Data == DataEntry.Value) && (Colour.Value is IfcId refColour_1))
                if (!refColour_1.IsNull)
                    yield return Colour.Value;
            if ((BackgroundColour.Data == DataEntry.Value) && (BackgroundColour.Value is IfcId refBackgroundColour_2))
                if (!refBackgroundColour_2.IsNull)
                    yield return BackgroundColour.Value;
        } 
        #endregion
        #region Copy
    /// <summary>
    /// Maps this id and both colour ids through map, then builds the copy with the public
    /// constructor, which registers it in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
        Entry<IfcId> colour_1 = ImportExtensions.IfcIdCopy(Colour, map);
        Entry<IfcId> backgroundColour_2 = ImportExtensions.IfcIdCopy(BackgroundColour, map);
        new IfcTextStyleForDefinedFont(other, newId, colour_1, backgroundColour_2);
    }
    #endregion
        #region Comparison
    public override bool SameData(IIfcBase item) => SameContent(item);
    /// <summary>
    /// Equal only for the same class with both colours equal. Returns false at the first
    /// difference.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcTextStyleForDefinedFont other)
        {
            if (this.Colour != other.Colour) return false;
            if (this.BackgroundColour != other.BackgroundColour) return false;
            return true;
        }
        return false;
    } 
    #endregion
        #region Compute Content Hash
        /// <summary>
        /// CRC32 over colour then background colour. Swapping the order changes the hash that
        /// Spawn's lookup uses.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> colour_1, Entry<IfcId> backgroundColour_2)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(colour_1);
            crc32.Add(backgroundColour_2);
            return crc32.Inverse;
        } 
        #endregion
        #region Deep Comparison
        public override IEnumerable<IfcId> AddOnTo() => Empty<IfcId>();
    /// <summary>
    /// Hashes both colours through the database, then the add-on list stored under this IfcId, or
    /// null if there is none.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 result = new Crc32();
        result.AddDeepHash(Database, Colour, addOns);
        result.AddDeepHash(Database, BackgroundColour, addOns);
        List<IfcId> currentAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> adds)) ? adds : null;
        result.Add(Database.DeepHashExpressSet(currentAddOns, addOns , true));
        return result.Inverse;
    }
    /// <summary>
    /// A null item or another class gives false. Otherwise both colours are compared across the two
    /// databases, then the add-on lists keyed by each object's own IfcId.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (!(item is IfcTextStyleForDefinedFont other)) return false;
        if (!this.Database.DeepEquals(this.Colour, thisAddOns, other.Database, other.Colour, itemAddOns)) return false;
        if (!this.Database.DeepEquals(this.BackgroundColour, thisAddOns, other.Database, other.BackgroundColour, itemAddOns)) return false;
        List<IfcId> thisCurrentAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addsThis)) ? addsThis : null;
        List<IfcId> itemCurrentAddOls = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> addsItem)) ? addsItem : null;
        return Database.DeepEqualsExpressSet(thisCurrentAddOns, thisAddOns, other.Database, itemCurrentAddOls, itemAddOns, true);            
    } 
        #endregion
    } // ENTITY
} // NameSpace
