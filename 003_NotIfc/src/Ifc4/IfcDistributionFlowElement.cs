/*
 * Models a distribution flow element entity stored in an IfcDatabase, together with its import,
 * export, copying and comparison logic. It parses the entity from split string fields, writes it
 * back as a single instance line, and copies it into another database either by plain id remapping
 * (AddCopyTo) or by deep spawning that reuses equal entities already present in the target
 * (SpawnDeepCopyTo). ComputeContentHash, SameContent, DeepHash and DeepEquals all cover the same
 * six attributes (Name through Tag) and leave out GlobalId and OwnerHistory. Only SameData also
 * compares those two.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Ifc4 : IfcDistributionFlowElement
    /// </summary>
    public class IfcDistributionFlowElement : IfcDistributionElement
    {
        /// <summary>
        /// Identifies the concrete class. SameContent and DeepEquals compare against this value, so
        /// a candidate must report exactly this ClassId to match.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcDistributionFlowElement;

        // Constructors
        public IfcDistributionFlowElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            // Only this public constructor registers the entity. The protected overload leaves it
            // out so that callers can build an unregistered probe object or defer registration.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed content hash and does not register the entity. SpawnDeepCopyTo uses
        /// it both for a probe object with a null database and for the object it registers
        /// afterwards.
        /// </summary>
        protected IfcDistributionFlowElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {}
        /// <summary>
        /// Creates and registers a new entity whose id is one above the database's current maximum.
        /// For example, if MaxIfcId() is 41, the new entity gets id 42.
        /// </summary>
        public static IfcDistributionFlowElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            // A GlobalId may appear only once per database. A duplicate throws here instead of
            // creating a second entity.
            if (db.GetIfcIdForGuid(globalId_1)!=null) throw new Exception("IfcDistributionFlowElement.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcDistributionFlowElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Parses attributes 2 to 8 from data, where index 1 is OwnerHistory and index 7 is Tag.
        /// The GlobalId arrives already parsed. The entity is always constructed, which also
        /// registers it; the bool reports whether every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryDistributionFlowElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var passed = true;

            // A field beyond the end of data is read as "$". For example, with 5 items, the fields
            // at indices 5, 6 and 7 all get "$".
            var ownerHistory_2_string = data.Count > 1 ? data[1] : "$";
            var ownerHistory_2_able = ImportIO.TryFromIfcString(ownerHistory_2_string, out Entry<IfcId> ownerHistory_2);
            passed &= ownerHistory_2_able;
            if (!ownerHistory_2_able) Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistory_2_string);
            // A field that fails to parse is logged and replaced with a null entry. The false
            // result is kept in passed rather than stopping the import.
            if (!ownerHistory_2_able) ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            var name_3_string = data.Count > 2 ? data[2] : "$";
            var name_3_able = ImportIO.TryFromIfcString(name_3_string, out Entry<IfcId> name_3);
            passed &= name_3_able;
            if (!name_3_able) Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + name_3_string);
            if (!name_3_able) name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            var description_4_string = data.Count > 3 ? data[3] : "$";
            var description_4_able = ImportIO.TryFromIfcString(description_4_string, out Entry<IfcId> description_4);
            passed &= description_4_able;
            if (!description_4_able) Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + description_4_string);
            if (!description_4_able) description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            var objectType_5_string = data.Count > 4 ? data[4] : "$";
            var objectType_5_able = ImportIO.TryFromIfcString(objectType_5_string, out Entry<IfcId> objectType_5);
            passed &= objectType_5_able;
            if (!objectType_5_able) Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectType_5_string);
            if (!objectType_5_able) objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            var objectPlacement_6_string = data.Count > 5 ? data[5] : "$";
            var objectPlacement_6_able = ImportIO.TryFromIfcString(objectPlacement_6_string, out Entry<IfcId> objectPlacement_6);
            passed &= objectPlacement_6_able;
            if (!objectPlacement_6_able) Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectPlacement_6_string);
            if (!objectPlacement_6_able) objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            var representation_7_string = data.Count > 6 ? data[6] : "$";
            var representation_7_able = ImportIO.TryFromIfcString(representation_7_string, out Entry<IfcId> representation_7);
            passed &= representation_7_able;
            if (!representation_7_able) Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + representation_7_string);
            if (!representation_7_able) representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            var tag_8_string = data.Count > 7 ? data[7] : "$";
            var tag_8_able = ImportIO.TryFromIfcString(tag_8_string, out Entry<IfcId> tag_8);
            passed &= tag_8_able;
            if (!tag_8_able) Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tag_8_string);
            if (!tag_8_able) tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            return (passed, new IfcDistributionFlowElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        /// <summary>
        /// The four select-typed attributes (Name, Description, ObjectType, Tag) are written
        /// through SelectToIfcString with the database. The three reference attributes
        /// (OwnerHistory, ObjectPlacement, Representation) use plain ToIfcString.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONFLOWELEMENT(" +
                                             global::ImportIO.ToIfcString(GlobalId) + "," +
                                             ImportIO.ToIfcString(OwnerHistory) + "," +
                                             ImportIO.SelectToIfcString(Name, Database) + "," +
                                             ImportIO.SelectToIfcString(Description, Database) + "," +
                                             ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                                             ImportIO.ToIfcString(ObjectPlacement) + "," +
                                             ImportIO.ToIfcString(Representation) + "," +
                                             ImportIO.SelectToIfcString(Tag, Database) + ");";
        /// <summary>
        /// Builds a new instance with the same IfcId through the registering constructor. A null id
        /// becomes a DataEntry.Null entry. The parameters arrive as representation then placement,
        /// but they are passed to the constructor in placement-then-representation order.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
            => new IfcDistributionFlowElement(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull?DataEntry.Null:DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag);

        /// <summary>
        /// Adds no references of its own beyond those the base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo
        (
            Dictionary<IfcId, IfcId> map,
            IfcDatabase other)
        {
            // Every reference is translated through map, so map must already hold entries for all
            // of them. GlobalId is carried over unchanged, and the public constructor registers
            // the copy in other.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcDistributionFlowElement(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        public override void SpawnDeepCopyTo
        (
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity that is already mapped is skipped. This prevents duplicate copies when
            // several referrers reach the same entity, and it stops repeated traversal.
            if (map.ContainsKey(IfcId)) return;
            // Referenced entities are spawned first so that their target ids are known before the
            // content hash and the equality probe are computed.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source GlobalId unless the target already uses it, in which case a fresh
            // guid is taken from the target.
            var globalId_1 = target.GetIfcIdForGuid(GlobalId)==null?GlobalId:target.SpawnGuid();
            var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);

            // The probe has a null database and is never registered. It exists only so that
            // ExistingIfcId can look up candidates with the same content.
            var existing = target.ExistingIfcId(new IfcDistributionFlowElement(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash));
            if (existing != null)
                foreach (var ifcId in existing.OrderBy(x => x.Id))
                {
                    var entity = (IfcDistributionFlowElement)target.GetObject(ifcId);
                    if (!DeepEquals(thisAddOns, entity, targetAddOns, false)) continue;
                    map.Add(IfcId, ifcId); return;
                }
            // Nothing equal exists in the target, so a new entity is created with the next free id
            // and registered explicitly.
            var idObject = new IfcDistributionFlowElement(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash);

            idObject.AddToDatabase();
            // The mapping is recorded before add-ons are spawned. Add-ons that lead back to this
            // entity will then hit the early return at the top instead of spawning it again.
            map.Add(IfcId, idObject.IfcId);
            // Each add-on listed for this entity in thisAddOns is looked up in the source
            // database. Missing ids are skipped, and the rest are spawned as add-ons hooked to the
            // new target id.
            if (thisAddOns.TryGetValue(IfcId, out var addOnsList) && addOnsList != null)
                foreach (var addOnEntity in addOnsList.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
                    addOnEntity.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, idObject.IfcId);
        }

        /// <summary>
        /// Does nothing, consistent with AddOnTo returning no hosts: this entity is never spawned
        /// as an add-on of another entity.
        /// </summary>
        public override void SpawnAddOnTo
        (
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        { }

        /// <summary>
        /// Data equality is content equality plus an identical GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
                    if (item == null) return false;
        var entity = item as IfcDistributionFlowElement;
        if (entity == null) return false;
        return GlobalId == entity.GlobalId&&OwnerHistory == entity.OwnerHistory&&SameContent(entity);
        }

        /// <summary>
        /// The cast admits subclasses, but the ClassId comparison then rejects any entity whose
        /// ClassId() differs from IfcDistributionFlowElement. Entries are compared directly, not
        /// followed into the database.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var entity = item as IfcDistributionFlowElement;
            if (entity == null) return false;
            return IfcClassId.IfcDistributionFlowElement == entity.ClassId () &&
Name == entity.Name&&Description == entity.Description&&ObjectType == entity.ObjectType&&ObjectPlacement == entity.ObjectPlacement&&Representation == entity.Representation&&Tag == entity.Tag;
        }

        /// <summary>
        /// A CRC32 over the six content attributes in a fixed order. GlobalId and OwnerHistory are
        /// excluded, so two entities that differ only in those two attributes hash alike.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var result = new Obtevia.Crc32(); ImportIO.Add(result, name_3); ImportIO.Add(result, description_4); ImportIO.Add(result, objectType_5); ImportIO.Add(result, objectPlacement_6); ImportIO.Add(result, representation_7); ImportIO.Add(result, tag_8);
            return result.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, this follows each attribute into the database and also folds
        /// in the hash of this entity's add-on set, if one is listed under its IfcId.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            var AddOns = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
            hash.Add(Database.DeepHashExpressSet( AddOns , addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute across two databases that may differ, returning false at
        /// the first mismatch. It then compares the add-on lists that each side has under its own
        /// IfcId, with a missing list passed on as null.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var entity = item as IfcDistributionFlowElement;
            if (entity == null) return false;
            if (IfcClassId.IfcDistributionFlowElement != entity.ClassId()) return false;
            if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, entity.Database, entity.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, entity.Database, entity.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, entity.Database, entity.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, entity.Database, entity.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, entity.Database, entity.Tag, itemAddOns)) return false;
            var AddOnsR = thisAddOns!=null&&thisAddOns.TryGetValue(IfcId, out var x)?x:null;
            var AddOnsI = itemAddOns != null && itemAddOns.TryGetValue(entity.IfcId, out var y) ? y : null;
            return Database.DeepEqualsExpressSet(AddOnsR, thisAddOns, entity.Database, AddOnsI, itemAddOns, true);
        }

        /// <summary>
        /// Computed on every enumeration by scanning all IfcRelFlowControlElements in the database.
        /// It keeps those whose RelatingFlowElement holds a value equal to this IfcId.
        /// </summary>
        public IEnumerable<IfcRelFlowControlElements> HasControlElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelFlowControlElements).Select(x => (IfcRelFlowControlElements)x).Where(x=>x.RelatingFlowElement.Data == DataEntry.Value && x.RelatingFlowElement.Value == IfcId);
    }
}
