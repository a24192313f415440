/*
 * Represents one IFCMEMBER entity held in an IfcDatabase and handles its whole life there:
 * building it in code or from parsed STEP fields, writing it back as a STEP line, comparing it,
 * hashing it and copying it into another database. Building and parsing go through the public
 * constructor, which computes a content hash over every field except GlobalId and OwnerHistory and
 * then registers the object. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover
 * that same field set, so a change to the fields must reach all of them together. Copying resolves
 * each referenced id through a shared old-to-new id map, which also keeps an entity from being
 * copied twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{    
    public class IfcMember : IfcBuildingElement
    {
        /// <summary>
        /// Header: IFCMEMBER
        /// </summary>
        public readonly Entry<IfcMemberTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcMember; }

        /// <summary>
        /// Public construction path: computes the content hash from the fields and then registers
        /// the new object in the database. Use the protected overload when an object must exist
        /// without being added.
        /// </summary>
        public IfcMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<IfcMemberTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, 
                  objectType_5, objectPlacement_6, representation_7, tag_8, 
                  predefinedType_9, 
                  ComputeContentHash( name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,
                 predefinedType_9)
                  )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields and a hash that is already computed, and does not register the object.
        /// SpawnDeepCopyTo relies on this to build a throwaway probe with a null database, and to
        /// add its real copy only after building it.
        /// </summary>
        protected IfcMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<IfcMemberTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, 
                  objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a brand-new member with the next free id. For example, with MaxIfcId() at 120
        /// the member gets id 121.
        /// </summary>
        public static IfcMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<IfcMemberTypeEnum> predefinedType_9)
        {
            // A GlobalId may appear only once per database, so a guid that already resolves to an
            // id stops the call before anything is built.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcMember.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcMember(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, 
                objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads attributes 1 to 8 from the split field list. Index 0 is not read here because the
        /// guid comes in already parsed as globalId_1. A missing trailing field counts as "$", and
        /// a field that fails to parse is logged and replaced by a null entry. The object is still
        /// built and registered through the public constructor, so the caller has to check the
        /// returned flag rather than look for a null object.
        /// </summary>
        public static (bool, IfcBase) TryMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            string str;

            str = data.Count > 1 ? data[1] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 2 ? data[2] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 3 ? data[3] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 4 ? data[4] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 5 ? data[5] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 6 ? data[6] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = data.Count > 7 ? data[7] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The predefined type parses as an enum entry. Its null fallback uses
            // IfcMemberTypeEnum.NULL as the value next to DataEntry.Null.
            str = data.Count > 8 ? data[8] : "$";
            if (!str.TryFromIfcString(out Entry<IfcMemberTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcMemberTypeEnum> from " + str);
                predefinedType_9 = new Entry<IfcMemberTypeEnum>(DataEntry.Null, IfcMemberTypeEnum.NULL);
            }

            var opt = new IfcMember(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
                predefinedType_9);

            return (success, opt);
        }

        /// <summary>
        /// Writes the STEP line in schema order. Name, Description, ObjectType and Tag go through
        /// SelectToIfcString with the database, while OwnerHistory, ObjectPlacement and
        /// Representation are written as plain references.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCMEMBER("
              + GlobalId.ToIfcString() + ","
              + OwnerHistory.ToIfcString() + ","
              + Name.SelectToIfcString(Database) + ","
              + Description.SelectToIfcString(Database) + ","
              + ObjectType.SelectToIfcString(Database) + ","
              + ObjectPlacement.ToIfcString() + ","
              + Representation.ToIfcString() + ","
              + Tag.SelectToIfcString(Database) + ","
              + PredefinedType.ToIfcString()
                + ");";
        }

        /// <summary>
        /// Returns a new member that keeps this one's IfcId and GlobalId but swaps in the given
        /// placement and representation ids. A null id becomes a DataEntry.Null entry, so it is
        /// written as "$" rather than as a reference. The replacement goes through the public
        /// constructor, which adds it to Database under the same IfcId.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcMember(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                 new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), 
                 new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), 
                 Tag,
                PredefinedType);
        }

        /// <summary>
        /// No extra ids come from this class because PredefinedType is an enum and references
        /// nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the entity into another database, translating its own id and each reference
        /// through the map. GlobalId and PredefinedType carry over as they are, and the constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var cOwnerHistory = OwnerHistory.IfcIdCopy(map);
            var cName = Name.IfcIdCopy(map);
            var cDescription = Description.IfcIdCopy(map);
            var cObjectType = ObjectType.IfcIdCopy(map);
            var cObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            var cRepresentation = Representation.IfcIdCopy(map);
            var cTag = Tag.IfcIdCopy(map);
            new IfcMember(other, copyId, GlobalId, cOwnerHistory, cName, cDescription, cObjectType, cObjectPlacement, cRepresentation, cTag, PredefinedType);
        }

        /// <summary>
        /// Deep copy into target. Referenced entities are spawned first so their target ids are
        /// known. An identical object already in target is reused instead of a duplicate being
        /// created, and only when none matches is a new object added.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A source id that is already mapped has already been copied or matched, so returning
            // here avoids a second copy and stops recursion through shared references.
            if (map.ContainsKey(IfcId))
                return;

            var sOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var sName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var sDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var sObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var sObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var sRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var sTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // The guid is kept unless target already uses it, in which case target hands out a
            // fresh one so guids stay unique there.
            var sGuid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;

            var hash = ComputeContentHash(sName, sDescription, sObjectType, sObjectPlacement, sRepresentation, sTag, PredefinedType);

            // The probe has no database and is never registered. It is used only to look up target
            // entries whose content hash and data may match.
            var exist = target.ExistingIfcId(new IfcMember(null, IfcId.Null, sGuid, sOwnerHistory, sName, sDescription, sObjectType, sObjectPlacement, sRepresentation,
                                                  sTag, PredefinedType, hash));

            if (exist != null)
            {
                // Candidates are tried in ascending id order, so when several are deep-equal the
                // lowest id is the one reused.
                foreach (var eIfcId in exist.OrderBy(x => x.Id))
                {
                    var eObject = (IfcMember)target.GetObject(eIfcId);
                    if (DeepEquals(thisAddOns, eObject, targetAddOns, false))
                    {
                        map.Add(IfcId, eIfcId);
                        return;
                    }
                }
            }	     

            // create a new object if we reach here
            var targetObject = new IfcMember(target, new IfcId(target.MaxIfcId() + 1), sGuid, sOwnerHistory, sName, sDescription, 
                sObjectType, sObjectPlacement, sRepresentation,
                sTag, PredefinedType, hash);

            // The protected constructor does not register, so the object is added explicitly
            // before its id goes into the map.
            targetObject.AddToDatabase();
            map.Add(IfcId, targetObject.IfcId);

            //	spawn objects that reference us
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> inv) && inv != null)
                foreach (var eObject in inv.Select(id => Database.GetObject(id)).Where(x => x != null))
                    eObject.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, targetObject.IfcId);
        }

        /// <summary>
        /// A member never attaches itself to another entity as an add-on, so there is nothing to
        /// copy through this path.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Full equality: identity fields first, then everything SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcMember other)) return false;
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            return SameContent(other);
        }

        /// <summary>
        /// Compares every field except GlobalId and OwnerHistory. The ClassId check rejects a
        /// derived type whose class id differs, even though it passes the IfcMember type test.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcMember other)) return false;
            if (ClassId() != other.ClassId()) return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ObjectType != other.ObjectType) return false;
            if (ObjectPlacement != other.ObjectPlacement) return false;
            if (Representation != other.Representation) return false;
            if (Tag != other.Tag) return false;
            if (PredefinedType != other.PredefinedType) return false;
            
            return true;
        }

        /// <summary>
        /// CRC32 over the same fields that SameContent compares, so equal content gives an equal
        /// hash.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
            Entry<IfcMemberTypeEnum> predefinedType_9)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(tag_8);
            // The data flag byte always goes in, and the value byte only for DataEntry.Value. Two
            // null entries therefore hash the same whatever their stored enum value.
            crc32.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_9.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, references are hashed by following them through Database
        /// together with their add-ons, so copies in different databases with different ids can
        /// still hash alike. The hash of this member's own add-on set is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, Representation, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);
            // When addOns is null or has no entry for this id, an empty add-on set is hashed as
            // null.
            var addOnTo = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ags) ? ags : null;
            crc32.Add(Database.DeepHashExpressSet(addOnTo, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Matches DeepHash field for field: references are compared structurally across the two
        /// databases, the enum is compared directly, and last the add-on sets of both members must
        /// match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcMember other)) return false;
            if (ClassId() != other.ClassId()) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var addOnTo = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ags) ? ags : null;
            var otherAddOnTo = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherags) ? otherags : null;
            return Database.DeepEqualsExpressSet(addOnTo, thisAddOns, other.Database, otherAddOnTo, itemAddOns, true);
        }
    }
}
