/*
 * Represents a column occurrence record in an IfcDatabase and handles its creation, import from
 * split attribute strings, export as one text line, copying into another database, and comparison.
 * Spawn and the parser both end in the public constructor. That constructor computes a CRC32
 * content hash over every attribute except GlobalId and OwnerHistory, passes it to the base class,
 * and only then registers the object with its database. Comparison works at three depths. SameData
 * adds the identity fields to SameContent. SameContent compares stored references directly.
 * DeepHash and DeepEquals follow references into the database and include add-on lists keyed by
 * IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Adds only PredefinedType to what IfcBuiltElement holds; every other attribute is handed to
    /// the base constructor.
    /// </summary>
    public sealed class IfcColumn : IfcBuiltElement {
        /// <summary>
        /// Holds the enum value together with its DataEntry state. Hashing treats the state and the
        /// value separately, as ComputeContentHash shows.
        /// </summary>
        public readonly Entry<IfcColumnTypeEnum> PredefinedType;
    
        public override IfcClassId ClassId() { return IfcClassId.IfcColumn; }

        /// <summary>
        /// ComputeContentHash is evaluated in the constructor chain so the hash reaches the base
        /// constructor before any field of this class is set.
        /// </summary>
        public IfcColumn(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
            // Runs last, so the database receives an object with every field assigned,
            // PredefinedType included. Every object built through this constructor is registered,
            // including copies and records whose parse partly failed.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the precomputed hash and does not register anything; only the public constructor
        /// chains to it.
        /// </summary>
        private IfcColumn(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a column with a fresh id after checking the guid. It throws when db already maps
        /// globalId_1 to an id, so this path never adds a second object with a known guid.
        /// </summary>
        public static IfcColumn Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {
                throw new Exception("IfcColumn.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one above the current maximum: a MaxIfcId() of 41 gives id 42.
            return new IfcColumn(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Builds a column from the attribute strings of one record. data[0] is not read here,
        /// because the guid arrives already parsed as globalId_1. Indices 1 to 8 are parsed in
        /// order. A failure logs an error, clears success and substitutes a null entry instead of
        /// stopping. The caller therefore always receives an object, and it is already registered.
        /// </summary>
        public static (bool success, IfcBase item) TryColumnFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            bool success = true;
            string s;
            // An index past the end reads as "$". A list with Count 5 gives "$" for indices 5 to
            // 8, the same as if those attributes were written as "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback is the Null state with IfcId.Null, so later code sees an unset
                // reference rather than a half-parsed one.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcColumnTypeEnum> predefinedType_9)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumn " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcColumnTypeEnum> from " + s);
                // The enum fallback stores IfcColumnTypeEnum.NULL. Because the state is Null,
                // ComputeContentHash leaves that value out of the hash.
                predefinedType_9 = new Entry<IfcColumnTypeEnum>(DataEntry.Null, IfcColumnTypeEnum.NULL);
            }
            // success is false if any attribute failed, but the object is built and registered
            // either way.
            return (success, new IfcColumn(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the id, "= IFCCOLUMN(", the attributes in the order the parser reads them
        /// separated by commas, and ");". Name, Description, ObjectType and Tag are written by
        /// SelectToIfcString, which also receives Database. The other attributes are written from
        /// their own values.
        /// </summary>
        public override String ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCCOLUMN("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(ObjectPlacement) + ","
                + ImportIO.ToIfcString(Representation) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");"; 
        }

        /// <summary>
        /// PredefinedType holds no id, so the referenced ids are exactly those the base class
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Copies this column into other. Its own id and every reference are translated through the
        /// same map by IfcIdCopy, so the copy's references line up with the other objects copied
        /// under that map. GlobalId and PredefinedType hold no ids and are passed through
        /// unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId ifcId_copy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_copy = Name.IfcIdCopy(map);
            Entry<IfcId> description_copy = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_copy = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_copy = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_copy = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_copy = Tag.IfcIdCopy(map);
            // The new object is not kept here; the public constructor registers it in other.
            new IfcColumn(
                other,
                ifcId_copy,
                GlobalId,
                ownerHistory_copy,
                name_copy,
                description_copy,
                objectType_copy,
                objectPlacement_copy,
                representation_copy,
                tag_copy,
                PredefinedType
                );
        }

        /// <summary>
        /// Returns true only when item is a column with an equal GlobalId and OwnerHistory for
        /// which SameContent also holds. Null or any other type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item != null) {
                if (item is IfcColumn ifcColumn) {
                    if (GlobalId == ifcColumn.GlobalId) {
                        if (OwnerHistory == ifcColumn.OwnerHistory) {
                            return SameContent(ifcColumn);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set
        /// ComputeContentHash covers. References are compared as stored ids, not by what they point
        /// at.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null) {
                if (item is IfcColumn ifcColumn) {
                    if(Name == ifcColumn.Name) {
                        if(Description == ifcColumn.Description) {
                            if(ObjectType == ifcColumn.ObjectType) {
                                if(ObjectPlacement == ifcColumn.ObjectPlacement) {
                                    if(Representation == ifcColumn.Representation) {
                                        if(Tag == ifcColumn.Tag) {
                                            return PredefinedType == ifcColumn.PredefinedType;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Computes a CRC32 over the attributes SameContent compares, in declaration order. The
        /// result becomes the contentHash passed to the base class.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9) {
            Crc32 digest = new Crc32();
            digest.Add(name_3);
            digest.Add(description_4);
            digest.Add(objectType_5);
            digest.Add(objectPlacement_6);
            digest.Add(representation_7);
            digest.Add(tag_8);
            // The state byte goes in first, and the value byte is added only for DataEntry.Value.
            // A Value entry therefore adds two bytes and a Null entry one, so two unset entries
            // hash alike whatever enum value they store.
            digest.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) {
                digest.Add((byte)predefinedType_9.Value);
            }
            return digest.Inverse;
        }

        /// <summary>
        /// A column is not an add-on to any other item, so it names no targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Computes a hash that follows references. Each reference attribute goes through
        /// AddDeepHash with the database and the add-on map, and PredefinedType is added exactly as
        /// in ComputeContentHash. The hash of the add-ons registered for this IfcId comes last.
        /// callAsAddOn is not read here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 digest = new Crc32();
            digest.AddDeepHash(Database, Name, addOns);
            digest.AddDeepHash(Database, Description, addOns);
            digest.AddDeepHash(Database, ObjectType, addOns);
            digest.AddDeepHash(Database, ObjectPlacement, addOns);
            digest.AddDeepHash(Database, Representation, addOns);
            digest.AddDeepHash(Database, Tag, addOns);
            digest.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) {
                digest.Add((byte)PredefinedType.Value);
            }
            // If there is no map or no entry for this id, the list stays null and is passed on as
            // null.
            List<IfcId> thisadOnIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            digest.Add(Database.DeepHashExpressSet(thisadOnIds, addOns, true));
            return digest.Inverse;
        }

        /// <summary>
        /// Tests structural equality with item, which may live in another database. Each reference
        /// is resolved through its own side's database and add-on map, PredefinedType is compared
        /// directly, and the add-on lists come last. The method stops at the first difference, and
        /// null or another type returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) { return false; }
            if (item is IfcColumn item_column) {
                if(!Database.DeepEquals(Name, thisAddOns, item_column.Database, item_column.Name, itemAddOns)) { return false; }
                if(!Database.DeepEquals(Description, thisAddOns, item_column.Database, item_column.Description, itemAddOns)) { return false; }
                if(!Database.DeepEquals(ObjectType, thisAddOns, item_column.Database, item_column.ObjectType, itemAddOns)) { return false; }
                if(!Database.DeepEquals(ObjectPlacement, thisAddOns, item_column.Database, item_column.ObjectPlacement, itemAddOns)) { return false; }
                if(!Database.DeepEquals(Representation, thisAddOns, item_column.Database, item_column.Representation, itemAddOns)) { return false; }
                if(!Database.DeepEquals(Tag, thisAddOns, item_column.Database, item_column.Tag, itemAddOns)) { return false; }
                if (PredefinedType != item_column.PredefinedType) { return false; }
                // Each side looks up its own add-on list in its own map; a missing map or key
                // gives null.
                List<IfcId> thisadOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thislist)) ? thislist : null;
                List<IfcId> itemadOnIds = (itemAddOns != null && itemAddOns.TryGetValue(item_column.IfcId, out List<IfcId> itemlist)) ? itemlist : null;
                return Database.DeepEqualsExpressSet(thisadOnIds, thisAddOns, item_column.Database, itemadOnIds, itemAddOns, true);
            }
            return false;
        }
    };
}
