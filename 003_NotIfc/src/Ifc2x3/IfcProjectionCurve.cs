/*
 * Holds one Ifc2x3 projection curve, whose attributes Item, Styles and Name are all kept by the
 * base class. This class supplies construction, text import and export, copying, and the equality
 * and hashing used to find duplicates. Spawn reuses a stored equal curve instead of adding
 * another, and it uses an unregistered probe instance as the lookup key. AddOnTo marks the curve
 * as an add-on of its Item, and DeepHash and DeepEquals skip Item when called for an add-on.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
namespace NotIfc.Ifc2x3
{
/// <summary>
/// The IfcProjectionCurve is used to provide projection lines from a 3D representation to a listed or a declared drawing. 
/// </summary>
public sealed class IfcProjectionCurve : IfcAnnotationCurveOccurrence
    {
    public override IfcClassId ClassId() { return IfcClassId.IfcProjectionCurve; }

    #region Constructors

    // Full constructor with all attributes
    public IfcProjectionCurve(
                                        IfcDatabase database, 
                                        IfcId id,
                                        Entry<IfcId> item_1,
                                        Entry<ReadOnlyCollection<IfcId>> styles_2,
                                        Entry<IfcId> name_3) : this(
        database,
        id,
        item_1,
        styles_2,
        name_3,
        ComputeContentHash(
            item_1,
            styles_2,
            name_3)
        )
    {
        // Only this public constructor registers; Spawn goes through the private one and registers
        // by itself, so the probe object it builds for the lookup never enters a database.
        AddToDatabase();
    }

    private IfcProjectionCurve(
                                        IfcDatabase database, 
                                        IfcId id,
                                        Entry<IfcId> item_1,
                                        Entry<ReadOnlyCollection<IfcId>> styles_2,
                                        Entry<IfcId> name_3,
                                        uint contentHash) 
        : base(
            database, 
            id,
            item_1,
            styles_2,
            name_3,
            contentHash)
    {
    }

#endregion

// Spawn, reusing an equal instance that the database already holds
    public static IfcProjectionCurve Spawn(
        IfcDatabase db, 
        Entry<IfcId> item_1,
        Entry<ReadOnlyCollection<IfcId>> styles_2,
        Entry<IfcId> name_3) 
    {
        // The hash is computed once and reused for both the probe and a new object.
        uint contentHash = ComputeContentHash(
            item_1,
            styles_2,
            name_3);

        // The probe has no database and IfcId.Null; ExistingIfcId returns null when no stored
        // object matches it.
        IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcProjectionCurve(null, IfcId.Null,
            item_1,
            styles_2,
            name_3, contentHash));

        if (existing != null) {
            // With several matches the lowest id wins, e.g. ids 12 and 7 give object 7.
            return (IfcProjectionCurve) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        }

        // The new id is one past the current maximum, and the object is registered explicitly
        // because the private constructor does not do it.
        var newOne =  new IfcProjectionCurve(
            db,
            new IfcId(db.MaxIfcId() + 1),
            item_1,
            styles_2,
            name_3,
            contentHash);
        newOne.AddToDatabase();
        return newOne;
    }

#region Text import/export

    // Import from IfcString
    public static (bool ok, IfcBase res) TryProjectionCurveFromIfcString(
                                        IfcDatabase database, 
                                        IfcId id,
                                        Obtevia.QGuid globalId_1,
                                        List<string> data)
    {
        bool ok_all = true;
        string s;
        // Reading starts at index 0, since this entity has no GlobalId in its attribute list;
        // indices past the end become "$".
        s = 0 >= data.Count ? "$" : data[0];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> item_1))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProjectionCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            item_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        s = 1 >= data.Count ? "$" : data[1];
        if(!(ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> styles_2))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProjectionCurve " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
            styles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        s = 2 >= data.Count ? "$" : data[2];
        if(!(ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))) {
            ok_all = false;
            Messages.Handle(Messages.Type.Error, "IfcProjectionCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
        }
        // Built with the public constructor, so the curve is registered even when ok_all is false.
        return 
            (ok_all, 
            new IfcProjectionCurve(
                database,
                id,
                item_1,
                styles_2,
                name_3));
    }


    // Export as IfcString

            public override string ToString() { 
            return 
                this.IfcId.ToIfcString() + "= IFCPROJECTIONCURVE(" +
                Item.ToIfcString() + "," +
                Styles.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + ");";
        }
        #endregion

        /// <summary>
        /// Adds no references beyond the base class's.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
return base.ReferencedIfcIds();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {


            var newThisId = this.IfcId.IfcIdCopy(map);

            // copy data, renumber IfcIds
            Entry<IfcId> newItem = Item.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newStyles = Styles.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);


            // The copy is registered in other through the public constructor.
            new IfcProjectionCurve(
                other,
                newThisId,
                newItem,
                newStyles,
                newName);
        }

        /// <summary>
        /// With no guid or owner history, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { // item is also IfcProjectionCurve
            return SameContent(item) ; 
        }
        #region Methods ContentSame, ContentHash

        public override bool SameContent(IIfcBase item) { // item is also IfcProjectionCurve
            return 
                (item is IfcProjectionCurve newThis 
                    && Item == newThis.Item
                    && Styles.ContentEqualsExpressSet(newThis.Styles)
                    && Name == newThis.Name
            ); 
        }

        private static uint ComputeContentHash(
            Entry<IfcId> item_1,
            Entry<ReadOnlyCollection<IfcId>> styles_2,
            Entry<IfcId> name_3) {
            Crc32 c = new Crc32();
            c.Add(item_1);
            c.AddExpressSet(styles_2);
            c.Add(name_3);

            return c.Inverse;
        }
        #endregion
        /// <summary>
        /// Returns Item as the single object this curve is an add-on to when Item is set and
        /// non-null, otherwise an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            if (Item.Data == DataEntry.Value) {
                IfcId id = Item.Value;
                if(!(id.IsNull)) {
                    return new IfcId[] { Item.Value};
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc32_1 = new Crc32();
            // When hashed as an add-on, the Item it hangs on is left out, so the hash covers only
            // Styles, Name and the curve's own add-ons.
            if (!callAsAddOn) { 
                crc32_1.AddDeepHash(Database, Item, addOns);
            }
                crc32_1.AddDeepHashExpressSet(Database, Styles, addOns);
                crc32_1.AddDeepHash(Database, Name, addOns);

            List<IfcId> addOnList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
            crc32_1.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return  crc32_1.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) { return false; }
            var thisInstance = item as IfcProjectionCurve;
            if (thisInstance == null) { return false; }
            // Item is skipped under the same rule as in DeepHash, so the deep hash and deep
            // equality use the same attributes.
            if (!callAsAddOn)  { 
                if (!Database.DeepEquals(Item, thisAddOns, thisInstance.Database, thisInstance.Item, itemAddOns)) { return false; }
            }
            if (!Database.DeepEqualsExpressSet(Styles, thisAddOns, thisInstance.Database, thisInstance.Styles, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, thisInstance.Database, thisInstance.Name, itemAddOns)) { return false; }

            List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
            List<IfcId> thisAddOnList2 = itemAddOns != null && itemAddOns.TryGetValue(thisInstance.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, thisInstance.Database, thisAddOnList2, itemAddOns, true);
        }
    }
}
