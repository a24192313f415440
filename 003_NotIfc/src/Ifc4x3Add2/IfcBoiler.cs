/*
 * Represents one boiler occurrence record inside an IfcDatabase: it can be built from parsed text,
 * created fresh, copied into another database, written back as text, and compared or hashed. Every
 * public construction path goes through the public constructor. That constructor first computes a
 * CRC-based content hash from all attributes except GlobalId and OwnerHistory, then calls
 * AddToDatabase. The same attribute split runs through the rest of the class: SameContent uses the
 * content attributes, and SameData adds GlobalId and OwnerHistory. DeepHash and DeepEquals follow
 * referenced ids into the database, and also take in the add-on lists keyed by this IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// https://ifc43-docs.standards.buildingsmart.org/IFC/RELEASE/IFC4x3/HTML/lexical/IfcBoiler.htm
    /// </summary>
    public sealed class IfcBoiler : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Only attribute this class adds to its base; it holds no IfcId, which is why
        /// ReferencedIfcIds and AddCopyTo pass it through unchanged.
        /// </summary>
        public readonly Entry<IfcBoilerTypeEnum> PredefinedType;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBoiler;
        }
        /// <summary>
        /// The hash is computed before the private constructor runs, so the base receives it
        /// together with the attributes; AddToDatabase runs only after PredefinedType is assigned.
        /// </summary>
        public IfcBoiler(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Builds the object without registering it; it is reached only through the public
        /// constructor.
        /// </summary>
        IfcBoiler(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }
        public static IfcBoiler Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9)
        {
            // Rejects a GlobalId the target database already maps to an id, so a GUID is never
            // registered twice through this path.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcBoiler.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the database's current maximum; for example, with a maximum
            // of 41 the boiler gets id 42.
            return new IfcBoiler(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        public static (bool, IfcBase) TryBoilerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Index 0 is not read here because the global id arrives already parsed; indices 1 to
            // 8 map in order to OwnerHistory through PredefinedType.
            bool parsed = true;
            string s;
            // A missing trailing field is treated as "$", so a list with Count 5 parses indices 5
            // to 8 from "$" instead of throwing.
            s = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 5 ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 6 ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = data.Count > 7 ? data[7] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // On a bad enum token the entry falls back to a Null entry holding
            // IfcBoilerTypeEnum.NULL, and an error message names this id.
            s = data.Count > 8 ? data[8] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcBoilerTypeEnum> predefinedType_9)) { parsed = false; Messages.Handle(Messages.Type.Error, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBoilerTypeEnum> from " + s); predefinedType_9 = new Entry<IfcBoilerTypeEnum>(DataEntry.Null, IfcBoilerTypeEnum.NULL); }
            // The entity is constructed and registered even when parsed is false; the flag only
            // tells the caller that some field fell back to Null.
            return (parsed, new IfcBoiler(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        public override string ToString()
        {
            // Fields are written in the same order that TryBoilerFromIfcString reads them. Name,
            // Description, ObjectType and Tag go through SelectToIfcString with the database,
            // while the others are written from their entry alone.
            return ImportIO.ToIfcString(IfcId) + "= IFCBOILER(" +
             global::ImportIO.ToIfcString(GlobalId) + "," +
             ImportIO.ToIfcString(OwnerHistory) + "," +
             ImportIO.SelectToIfcString(Name, Database) + "," +
             ImportIO.SelectToIfcString(Description, Database) + "," +
             ImportIO.SelectToIfcString(ObjectType, Database) + "," +
             ImportIO.ToIfcString(ObjectPlacement) + "," +
             ImportIO.ToIfcString(Representation) + "," +
             ImportIO.SelectToIfcString(Tag, Database) + "," +
             ImportIO.ToIfcString(PredefinedType) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType references nothing, so the base list is complete.
            return base.ReferencedIfcIds();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing entry is remapped through map, which must already hold the ids this
            // boiler points to. The enum and GlobalId are carried over as they are.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            // Using the public constructor makes the copy compute its own hash and register itself
            // in the other database; the local variable is not needed for that.
            IfcBoiler target = new IfcBoiler(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcBoiler a)) return false;
            // Identity check on top of content: GlobalId and OwnerHistory must match before the
            // content attributes are compared.
            if ((GlobalId != a.GlobalId) || (OwnerHistory != a.OwnerHistory)) return false;
            return SameContent(a);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcBoiler a)) return false;
            // Compares exactly the attributes that ComputeContentHash covers, so equal content
            // always yields an equal stored hash.
            if ((Name != a.Name) || (Description != a.Description) || (ObjectType != a.ObjectType) || (ObjectPlacement != a.ObjectPlacement) || (Representation != a.Representation) || (Tag != a.Tag)) return false;
            if ((PredefinedType != a.PredefinedType)) return false;
            return true;
        }
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9)
        {
            // The attributes are hashed in declaration order; reordering these calls changes every
            // stored hash.
            var h = new Crc32();
            ImportIO.Add(h, name_3);
            ImportIO.Add(h, description_4);
            ImportIO.Add(h, objectType_5);
            ImportIO.Add(h, objectPlacement_6);
            ImportIO.Add(h, representation_7);
            ImportIO.Add(h, tag_8);
            // The state byte always goes in, and the value byte only when the entry holds a value.
            // So a Null entry adds one byte and a set entry adds two, which keeps a Null entry
            // distinct from a set one.
            h.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) h.Add((byte)predefinedType_9.Value);
            return h.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A boiler declares no entities it attaches to as an add-on.
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            // Unlike the content hash, each reference is hashed through what it points to in
            // Database, so two boilers in different databases can hash alike.
            var h = new Crc32();
            ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Tag, addOns);
            h.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) h.Add((byte)PredefinedType.Value);
            List<IfcId>? itemAddOnTo = null;
            // Add-ons registered against this boiler's IfcId are folded in as an unordered set; a
            // missing key or a null dictionary contributes an empty set.
            if (addOns != null && addOns.TryGetValue(IfcId, out var item))
                itemAddOnTo = item;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOnTo, addOns, true));
            return h.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // Checks stop at the first mismatch; references are resolved in each side's own
            // database.
            if (item == null) return false;
            if (!(item is IfcBoiler a)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, a.Database, a.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, a.Database, a.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, a.Database, a.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, a.Database, a.Tag, itemAddOns)) return false;
            // The enum has no reference to follow, so plain equality is enough.
            if (PredefinedType != a.PredefinedType) return false;

            List<IfcId>? itemAddOnTo = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var item1))
                itemAddOnTo = item1;

            List<IfcId>? otherItemAddOnTo = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var item2))
                otherItemAddOnTo = item2;

            // Both sides' add-on lists are looked up by their own IfcId and compared as sets; if
            // either is absent it is passed as null.
            if (!(SharedDeepComparison.DeepEqualsExpressSet(Database, itemAddOnTo, thisAddOns, a.Database, otherItemAddOnTo, itemAddOns, true))) return false;
            return true;
        }
    }
}
