/*
 * Models a curtain wall building element that stores nothing of its own; its eight attributes
 * (GlobalId, owner history, name, description, object type, placement, representation and tag) are
 * passed to IfcBuildingElement. Instances are created in three ways: by parsing a STEP attribute
 * list, by Spawn, which refuses a GlobalId already present in the database, or by AddCopyTo into
 * another database with remapped references. The content hash, SameContent, DeepHash and
 * DeepEquals cover only the six attributes after OwnerHistory. SameData also requires equal
 * GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcCurtainWall : IfcBuildingElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcCurtainWall; }

        /// <summary>
        /// Hashes only the six attributes from name onward, leaving GlobalId and owner history out,
        /// then registers the object in database.
        /// </summary>
        public IfcCurtainWall(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) 
          :this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Forwards everything, including the precomputed hash, to the base constructor and
        /// registers nothing.
        /// </summary>
        private IfcCurtainWall(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) :base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }

        public static IfcCurtainWall Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) 
        {
            // Equal content is allowed here; only a clash on GlobalId is refused, by throwing an
            // exception.
            var existingObject = db.GetIfcIdForGuid(globalId_1);
            if (existingObject.HasValue) throw new Exception("IfcCurtainWall.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // Create a new instance
            var obj = new IfcCurtainWall(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2,
                                name_3,
                                description_4,
                                objectType_5,
                                objectPlacement_6,
                                representation_7,
                                tag_8);

            // No AddToDatabase call is needed, because the public constructor has already
            // registered obj with an id one past MaxIfcId.
            return obj;
        }

        /// <summary>
        /// The GlobalId arrives already parsed as globalId_1, so data[0] is not read and parsing
        /// starts at index 1; with a four-item list, indexes 4 to 7 are read as "$". Each field
        /// that fails logs an error, clears ok and becomes a null entry, and the object is still
        /// built and registered.
        /// </summary>
        public static (bool, IfcBase) TryCurtainWallFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool ok = true;

            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWall " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            return (ok, new IfcCurtainWall(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        /// <summary>
        /// Name, Description, ObjectType and Tag go through SelectToIfcString with Database, while
        /// the GUID, owner history, placement and representation use plain ToIfcString.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCCURTAINWALL(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + ");"; }

        /// <summary>
        /// Adds no references of its own; all of them come from the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// GlobalId is copied unchanged, while the own id and every reference are translated
        /// through map; the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var OwnerHistory = this.OwnerHistory.IfcIdCopy(map);
            var Name = this.Name.IfcIdCopy(map);
            var Description = this.Description.IfcIdCopy(map);
            var ObjectType = this.ObjectType.IfcIdCopy(map);
            var ObjectPlacement = this.ObjectPlacement.IfcIdCopy(map);
            var Representation = this.Representation.IfcIdCopy(map);
            var Tag = this.Tag.IfcIdCopy(map);
            var ctmp = new IfcCurtainWall(other, id, GlobalId, OwnerHistory, Name, Description, ObjectType, ObjectPlacement, Representation, Tag);
        }

        /// <summary>
        /// For object-level equality, GlobalId and OwnerHistory must match before the shared
        /// content check runs.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcCurtainWall obj)) return false;
            if (GlobalId != obj.GlobalId) return false;
            if (OwnerHistory != obj.OwnerHistory) return false;
            return SameContent(obj);
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, in line with ComputeContentHash, so two walls with
        /// different GUIDs can still have equal content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcCurtainWall obj)) return false;
            if (Name != obj.Name) return false;
            if (Description != obj.Description) return false;
            if (ObjectType != obj.ObjectType) return false;
            if (ObjectPlacement != obj.ObjectPlacement) return false;
            if (Representation != obj.Representation) return false;
            if (Tag != obj.Tag) return false;
            return true;
        }

        /// <summary>
        /// CRC32 of the six content attributes in attribute order; reordering the calls changes the
        /// hashes, and the result is handed to the base constructor.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            return crc.Inverse;
        }

        /// <summary>
        /// A curtain wall is not an add-on to any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each of the six content attributes is hashed through the database with AddDeepHash, then
        /// any add-on ids recorded for this IfcId are hashed as a set; GlobalId and owner history
        /// take no part.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();

            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same six attributes as DeepHash, resolving each side in its own database. It
        /// then compares both objects' add-on lists, and either list is null when its map is null
        /// or lacks that object's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcCurtainWall obj)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, obj.Database, obj.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, obj.Database, obj.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, obj.Database, obj.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, obj.Database, obj.Tag, itemAddOns)) return false;
            var thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsTmp) ? thisAddOnsTmp : null;
            var itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemAddOnsTmp) ? itemAddOnsTmp : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, obj.Database, itemAddOnsList, itemAddOns, true)) return false;
            return true;
        }
    }
}
