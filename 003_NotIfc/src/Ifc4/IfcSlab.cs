/*
 * Holds one slab record. GlobalId and OwnerHistory are kept apart from the content fields Name,
 * Description, ObjectType, ObjectPlacement, Representation, Tag and PredefinedType. Records come
 * from parsing, from a guid-checked Spawn, from UpdateWithGeometry, or from copying into another
 * database. The content hash and every deep comparison cover only the content fields. A slab with
 * another guid or owner history can therefore match during SpawnDeepCopyTo and be reused, while
 * SameData also requires equal GlobalId and OwnerHistory. Comparisons check ClassId as well, so a
 * subclass instance never counts as equal to a plain IfcSlab.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcSlab : IfcBuildingElement
    {
        /// <summary>
        /// This entry is the only field IfcSlab adds to IfcBuildingElement. It is compared and
        /// hashed as a state byte plus a value byte.
        /// </summary>
        public readonly Entry<IfcSlabTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSlab;
        }

        #region construction and destruction

        /// <summary>
        /// The hash leaves out globalId_1 and ownerHistory_2, so two slabs that differ only in
        /// those get the same content hash. The object is registered immediately.
        /// </summary>
        public IfcSlab(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        { AddToDatabase(); }

        /// <summary>
        /// Does not register the object. SpawnDeepCopyTo uses it for probes and for objects it adds
        /// itself, and subclasses can chain to it.
        /// </summary>
        protected IfcSlab(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9, uint contentHash)
           : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Unlike parsing, Spawn throws when the guid is already taken, because a guid must name
        /// only one object in a database. It does not look for existing content. It always creates
        /// a slab with id MaxIfcId + 1.
        /// </summary>
        public static IfcSlab Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception($"IfcSlab.Spawn : database already contains guid {globalId_1.IfcGuid}");
            return new IfcSlab(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        #endregion

        #region Funcitons for parsing Ifc File line into strong typed data
        /// <summary>
        /// Fuction that parse the data from an Ifc List. It returns a tuple with a bool and the object.
        /// It should not throw so all error that can be related to the file should be included in a log.
        /// The bool represents the how certain we are that the parsing will result in a correct object. false if there is a risk that it is wrond.  
        /// </summary>
        public static ValueTuple<bool, IfcBase> TrySlabFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool ok = true;
            // Reading starts at index 1 because the caller has already read the guid at position 0
            // and passes it as globalId_1. Missing positions are read as "$".
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                // As with every attribute below, a failure logs a warning, clears ok and puts in a
                // Null entry so that parsing can carry on.
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcSlabTypeEnum> predefinedType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSlab " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSlabTypeEnum> from " + s);
                predefinedType_9 = new Entry<Ifc4.IfcSlabTypeEnum>(DataEntry.Null, Ifc4.IfcSlabTypeEnum.NULL);
            }
            // Uses the public constructor, so the slab is registered even if some attributes fell
            // back to Null.
            return (ok, new IfcSlab(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        #endregion

        public override string ToString()
        {
            // Name, Description, ObjectType and Tag are stored as ids, and SelectToIfcString
            // writes them using the Database. The other references are written as they are. The
            // order matches TrySlabFromIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCSLAB(" +
                /* Attribute GlobalId : IfcGloballyUniqueId */ global::ImportIO.ToIfcString(GlobalId) + "," +
                /* Attribute OwnerHistory : IfcOwnerHistory */ ImportIO.ToIfcString(OwnerHistory) + "," +
                /* Attribute Name : IfcLabel */ ImportIO.SelectToIfcString(Name,Database) + "," +
                /* Attribute Description : IfcText */ ImportIO.SelectToIfcString(Description, Database) + "," +
                /* Attribute ObjectType : IfcLabel */ ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                /* Attribute ObjectPlacement : IfcObjectPlacement */ ImportIO.ToIfcString(ObjectPlacement) + "," +
                /* Attribute Representation : IfcProductRepresentation */ ImportIO.ToIfcString(Representation) + "," +
                /* Attribute Tag : IfcLabel */ ImportIO.SelectToIfcString(Tag, Database) + "," +
                /* Attribute PredefinedType : IfcSlabTypeEnumOrIfcslabElementedCase */ ImportIO.ToIfcString(PredefinedType) +
                ");";
        }

        /// <summary>
        /// Builds a new slab in the same database that has the same IfcId and GlobalId and every
        /// other attribute copied, with only the placement and representation replaced. A null id
        /// becomes a Null entry and any other id becomes a Value entry. The public constructor
        /// registers the result under the existing id.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            var objectPlacement_6 = new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId);

            var representation_7 = new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId);

            return new IfcSlab(this.Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, objectPlacement_6, representation_7, this.Tag, this.PredefinedType);
        }

        #region Copy funtions

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Every reference, including Name, Description, ObjectType and Tag, is translated through
        /// map. GlobalId and PredefinedType are passed unchanged. The copy registers itself in the
        /// other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idi = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcSlab(other, idi, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        /// <summary>
        /// Spawns every referenced object first, so the hash and the probe use target-side ids. It
        /// then reuses the first target slab, in ascending id order, that DeepEquals accepts.
        /// Otherwise it creates a new slab and spawns its add-ons under it. An already mapped slab
        /// is skipped.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId))
                return;
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source guid only when the target does not yet use it, and takes a fresh
            // one from SpawnGuid otherwise. This keeps guids unique in the target.
            var guid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();

            var ch = IfcSlab.ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
            // The probe carries the chosen guid and owner history, but the hash is computed
            // without them. The candidates it finds can therefore differ in both.
            var existing = target.ExistingIfcId(new IfcSlab(null, IfcId.Null, guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, ch));
            if (existing != null)
            {
                foreach (var item in existing.OrderBy(x => x.Id))
                {
                    var obj = (IfcSlab)target.GetObject(item);
                    // DeepEquals ignores GlobalId and OwnerHistory but does compare the add-on
                    // sets. A reused slab already has matching add-ons, which is why the add-on
                    // spawning at the end is skipped by this return.
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                    {
                        map.Add(IfcId, item);
                        return;
                    }
                }
            }
            var si = new IfcSlab(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, ch);
            si.AddToDatabase();
            // The map entry is written before the add-ons are spawned. Add-ons that lead back to
            // this slab then hit the ContainsKey check and stop.
            map.Add(IfcId, si.IfcId);

            // Each add-on listed for this slab that still exists in the source database is spawned
            // into the target, hooked to the new slab's id.
            if (thisAddOns.TryGetValue(IfcId, out var list) && list != null)
                foreach (var item in list.Select((IfcId id) => Database.GetObject(id)).Where((IfcBase x) => x != null))
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, si.IfcId);
        }

        /// <summary>
        /// Does nothing, so a slab never attaches itself to another object as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        #endregion

        #region compare functions

        /// <summary>
        /// SameContent plus GlobalId and OwnerHistory. Both are compared as stored values, so slabs
        /// from different databases rarely pass.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            if (!(item is IfcSlab o))
                return false;
            if (GlobalId != o.GlobalId)
                return false;
            if (OwnerHistory != o.OwnerHistory)
                return false;
            return SameContent(o);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if (!(item is IfcSlab o))
                return false;
            // The type test also accepts subclasses, and the virtual ClassId is what narrows the
            // match to plain IfcSlab objects.
            if (IfcClassId.IfcSlab != o.ClassId())
                return false;
            // Reference fields are compared by stored id, without following them into the
            // database.
            if (Name != o.Name)
                return false;
            if (Description != o.Description)
                return false;
            if (ObjectType != o.ObjectType)
                return false;
            if (ObjectPlacement != o.ObjectPlacement)
                return false;
            if (Representation != o.Representation)
                return false;
            if (Tag != o.Tag)
                return false;
            if (PredefinedType != o.PredefinedType)
                return false;
            return true;
        }
        #endregion

        #region content hash
        /// <summary>
        /// Each Entry&lt;IfcId&gt; is added whole. PredefinedType adds its state byte, and adds its
        /// value byte only when set. A Null type and a type whose value is 0 therefore hash
        /// differently.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSlabTypeEnum> predefinedType_9)
        {
            var c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(objectType_5);
            c.Add(objectPlacement_6);
            c.Add(representation_7);
            c.Add(tag_8);
            c.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                c.Add((byte)predefinedType_9.Value);
            return c.Inverse;
        }
        #endregion

        #region deep Compare helper

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Mirrors DeepEquals. The same content fields are hashed by following each reference into
        /// the Database, the add-on set of this slab is added, and GlobalId and OwnerHistory are
        /// left out. Changing one method without the other would make equal slabs hash differently.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                c.Add((byte)PredefinedType.Value);
            List<IfcId> thisList = (addOns != null && addOns.TryGetValue(IfcId, out var _ta)) ? _ta : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisList, addOns, true));
            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcSlab o))
                return false;
            // The same subclass exclusion as in SameContent. Without it, a derived object with
            // equal fields could be reused for a plain slab during SpawnDeepCopyTo.
            if(IfcClassId.IfcSlab != o.ClassId())
                return false;
            // References are compared by content across the two databases, each with its own
            // add-on dictionary. Equal slabs stored under different ids therefore still match.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
                return false;
            if (PredefinedType != o.PredefinedType)
                return false;
            // A missing dictionary or key gives null. Each side looks up its own id, because the
            // two slabs can have different ids in different databases.
            List<IfcId> thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _ta)) ? _ta : null;
            List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var _ia)) ? _ia : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, o.Database, itemList, itemAddOns, true))
                return false;
            return true;
        }
        #endregion
    }
}
