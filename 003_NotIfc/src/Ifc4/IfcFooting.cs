/*
 * Represents an IFC footing entity held in an IfcDatabase and handles its whole life there: it is
 * created, read from IFC text fields, written back as an IFC text line, copied into another
 * database and compared with other footings. The public constructor computes a CRC content hash
 * from attributes 3 to 9 and registers the object. The private constructor skips registration, so
 * it can build lookup probes or defer AddToDatabase. Copying goes through an old-to-new id map
 * shared across the copy operation. Equality has three levels: SameData checks identity plus
 * content, SameContent compares the stored entries directly, and DeepEquals/DeepHash follow
 * references and add-on lists into the owning databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds only PredefinedType to the inherited building-element attributes; every other attribute
    /// is held and passed on by the base class.
    /// </summary>
    public sealed class IfcFooting : IfcBuildingElement
    {
        /// <summary>
        /// Read-only, so a different value needs a new instance, the way UpdateWithGeometry builds
        /// one for placement and representation.
        /// </summary>
        public readonly Entry<IfcFootingTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFooting;
        }

        /// <summary>
        /// Hashes attributes 3 to 9 before the base constructor runs, because the hash is a base
        /// constructor argument, then registers the finished object. GlobalId and OwnerHistory stay
        /// out of the hash, so footings that differ only in those two share a hash.
        /// </summary>
        public IfcFooting(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFootingTypeEnum> predefinedType_9)
            : this(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
            objectPlacement_6, representation_7, tag_8, predefinedType_9, 
                  ComputeContentHash(name_3, description_4, objectType_5,
            objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the attributes and the given hash but never calls AddToDatabase. SpawnDeepCopyTo
        /// relies on this twice: to build a probe with a null database, and to create a copy that
        /// it registers afterwards.
        /// </summary>
        IfcFooting(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFootingTypeEnum> predefinedType_9, 
            uint contentHash)
            : base(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
            objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Rejects a global id the database already maps, then takes the next free id. If
        /// MaxIfcId() returns 120, the new footing gets 121 and the public constructor registers
        /// it.
        /// </summary>
        public static IfcFooting Spawn(IfcDatabase db, 
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFootingTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcFooting.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            return new IfcFooting(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
                objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads attributes from data positions 1 to 8, while the caller supplies the global id
        /// separately. A failed field logs an error, falls back to a Null entry and clears success,
        /// but parsing carries on. The footing is built and registered even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryFootingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string part;
            var success = true;
            // A position past the end of the list is read as "$", the IFC unset marker. With five
            // entries, positions 5 to 8 all become "$" instead of causing an index error.
            part = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> ownerHistory_2))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + part);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            part = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> name_3))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + part);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            part = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> description_4))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + part);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            part = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> objectType_5))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + part);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            part = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> objectPlacement_6))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + part);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            part = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> representation_7))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + part);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            part = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> tag_8))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " + part);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            part = 8 < data.Count ? data[8] : "$";
            // The enum has its own fallback value, IfcFootingTypeEnum.NULL, because an IfcId null
            // cannot stand in for it.
            if (!ImportIO.TryFromIfcString(part, out Entry<IfcFootingTypeEnum> predefinedType_9))
            {
                success = false; Messages.Handle(Messages.Type.ERROR, "IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<Ifc4.IfcFootingTypeEnum>" + " from " + part);
                predefinedType_9 = new Entry<IfcFootingTypeEnum>(DataEntry.Null, IfcFootingTypeEnum.NULL);
            }
            return (success, new IfcFooting(database, id, globalId_1,
                ownerHistory_2, name_3, description_4, objectType_5,
                objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the attributes in the same order TryFootingFromIfcString reads them. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the database, while
        /// the other references are written directly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= " +
                "IFCFOOTING" + "("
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
        /// Returns a new footing with the same IfcId and only placement and representation
        /// replaced. A null id becomes a Null entry, any other id a Value entry. The public
        /// constructor recomputes the content hash, which covers both fields.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcFooting(Database, IfcId,
            GlobalId, OwnerHistory, Name, Description, ObjectType,
            new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
            new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
            Tag, PredefinedType);
        }

        /// <summary>
        /// A footing adds no references beyond those its base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Maps its own id and each reference through map, but copies GlobalId and PredefinedType
        /// unchanged. The constructed object is not kept, because the public constructor has
        /// already registered it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcid = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            Entry<IfcId> description = Description.IfcIdCopy(map);
            Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation = Representation.IfcIdCopy(map);
            Entry<IfcId> tag = Tag.IfcIdCopy(map);
            new IfcFooting(other, ifcid,
                GlobalId, ownerHistory, name, description, objectType,
                objectPlacement, representation, tag, PredefinedType);
        }

        /// <summary>
        /// Does nothing if this id is already in map, so a repeated request never creates a second
        /// copy. Referenced entities are spawned first so their target ids exist before this
        /// footing's hash and match lookup are computed.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if(!map.ContainsKey(IfcId))
            {
                Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // Keeps the source global id unless the target already uses it, in which case a
                // fresh one is generated.
                var guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var contenthash = ComputeContentHash(name, description, objectType,
            objectPlacement, representation, tag, PredefinedType);
                // The probe has a null database and a Null id and is never registered. It only
                // carries the content hash and fields the target uses to list existing footings
                // with the same content.
                var matches = target.ExistingIfcId(new IfcFooting(null, IfcId.Null,
                        guid, ownerHistory, name, description, objectType,
                objectPlacement, representation, tag, PredefinedType, contenthash));
                if(matches != null)
                {
                    // Candidates are checked in ascending id order, so when several match, the
                    // lowest id is reused. Reusing one maps this footing to it and returns without
                    // spawning add-ons.
                    foreach (var match in matches.OrderBy(x => x.Id))
                    {
                        var candidate = (IfcFooting)target.GetObject(match);
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(IfcId, match);
                            return;
                        }
                    }
                }
                // Built with the private constructor and the hash already computed, then
                // registered explicitly.
                var spawned = new IfcFooting(target, new IfcId(target.MaxIfcId() + 1),
                    guid, ownerHistory, name, description, objectType,
                objectPlacement, representation, tag, PredefinedType, contenthash);
                spawned.AddToDatabase();
                // The mapping is added before add-ons are spawned, so add-ons that look up this
                // footing in map find its new id.
                map.Add(IfcId, spawned.IfcId);

                // Each add-on attached to this footing in the source is spawned and hooked to the
                // new id. Ids that no longer resolve to an object are skipped.
                if(thisAddOns.TryGetValue(IfcId, out List<IfcId> idsAddOnTo) && idsAddOnTo != null)
                {
                    foreach (var addon in idsAddOnTo.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty, consistent with AddOnTo returning nothing: a footing is never attached to
        /// another object as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            
        }

        /// <summary>
        /// Adds the identity fields, GlobalId and OwnerHistory, to the content check. Two footings
        /// with equal content but different global ids are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcFooting obj)
                {
                    if (GlobalId == obj.GlobalId)
                    {
                        if (OwnerHistory == obj.OwnerHistory)
                        {
                            return SameContent(obj);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the stored entries, so references match only when they hold the same ids. Two
        /// footings whose names point to different but equal objects differ here, unlike in
        /// DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcFooting obj)
                {
                    if (Name == obj.Name)
                    {
                        if (Description == obj.Description)
                        {
                            if (ObjectType == obj.ObjectType)
                            {
                                if (ObjectPlacement == obj.ObjectPlacement)
                                {
                                    if (Representation == obj.Representation)
                                    {
                                        if (Tag == obj.Tag)
                                        {
                                            return (PredefinedType == obj.PredefinedType);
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
        /// Feeds the six reference entries into a CRC32, then the enum's presence byte and its
        /// value byte only when it is set. An unset type and a set type therefore hash differently.
        /// The result is the CRC's Inverse.
        /// </summary>
        static uint ComputeContentHash(
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8, 
            Entry<IfcFootingTypeEnum> predefinedType_9)
        {
            var comp = new Crc32();
            ImportIO.Add(comp, name_3);
            ImportIO.Add(comp, description_4);
            ImportIO.Add(comp, objectType_5);
            ImportIO.Add(comp, objectPlacement_6);
            ImportIO.Add(comp, representation_7);
            ImportIO.Add(comp, tag_8);
            comp.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                comp.Add((byte)predefinedType_9.Value);
            }
            return comp.Inverse;
        }

        /// <summary>
        /// Returns no targets, so this footing is never hooked onto another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same fields in the same order as DeepEquals compares them, but each reference
        /// is hashed by the content it points to, not by its id. It then mixes in a hash of the
        /// add-ons attached to this id. With no entry in addOns, a null list is passed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var start = new Crc32();
            ImportDeepComparison.AddDeepHash(start, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(start, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(start, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(start, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(start, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(start, Database, Tag, addOns);
            start.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                start.Add((byte)PredefinedType.Value);
            }

            List<IfcId> idsAddOnTo = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> associatedAddOns))
            {
                idsAddOnTo = associatedAddOns;
            }
            start.Add(SharedDeepComparison.DeepHashExpressSet(Database, idsAddOnTo, addOns, true));

            return start.Inverse;
        }

        /// <summary>
        /// Checks the type, then each reference by deep comparison across the two databases, each
        /// side with its own add-on map, and stops at the first difference. GlobalId and
        /// OwnerHistory are not compared, so a copy with a fresh guid still matches.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if(!(item is IfcFooting o))
            {
                return false;
            }

            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) 
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) 
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) 
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) 
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) 
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) 
            {
                return false;
            }
            // The enum is a plain value, so direct comparison of both its presence and value is
            // enough.
            if(PredefinedType != o.PredefinedType)
            {
                return false;
            }

            List<IfcId> idsAddOnTo = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> associatedAddOns))
            {
                idsAddOnTo = associatedAddOns;
            }
            List<IfcId> itemIdsAddOnTo = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemAssociatedAddOns))
            {
                itemIdsAddOnTo = itemAssociatedAddOns;
            }
            // Finally the two sets of add-ons attached to each footing must compare equal. A
            // footing absent from its add-on map passes a null list.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, idsAddOnTo, thisAddOns, o.Database, itemIdsAddOnTo, itemAddOns, true))
            {
                return false;
            }
            return true;
        }
    }
}
