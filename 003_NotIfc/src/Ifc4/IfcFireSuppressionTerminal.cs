/*
 * Models a fire-suppression flow terminal: its only addition to the inherited product fields is a
 * predefined-type enum entry. Objects come into being through Spawn (fresh id and guid check),
 * through parsing a split attribute list, or as copies into another database. Every path ends in a
 * constructor that takes a content hash over seven fields (GlobalId and OwnerHistory are
 * excluded), and only the public constructor registers the object. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals cover those same seven fields, so any new field must
 * be added to all four.
 */
namespace NotIfc.Ifc4
{
    using System.Linq;
    using NotIfc;
    
    /// <summary>
    /// <para>A fire-suppression terminal is a flow terminal that is also intended for fire fighting and protection purposes, such as fire extinguishers, or fire hoses.</para>
    /// </summary>
    public sealed class IfcFireSuppressionTerminal : IfcFlowTerminal
    {
        /// <summary>
        /// Holds both whether the attribute is set (its Data tag) and the enum value, which matters
        /// only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcFireSuppressionTerminalTypeEnum> PredefinedType;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFireSuppressionTerminal;
        }
        
        /// <summary>
        /// Computes the content hash from the attributes and then registers the new object with the
        /// database through AddToDatabase. Every caller of this constructor therefore adds an entry
        /// to the database as a side effect.
        /// </summary>
        public IfcFireSuppressionTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9) : 
                this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Stores the values without registering them, so callers can build a detached object, such
        /// as the lookup probe in SpawnDeepCopyTo, or call AddToDatabase themselves. The caller
        /// must supply a hash that matches the seven content fields.
        /// </summary>
        private IfcFireSuppressionTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9, uint contentHash) : 
                base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        
        /// <summary>
        /// Rejects a guid the database already maps to an IfcId, then takes the next id after the
        /// current maximum. For example, if MaxIfcId() returns 41, the new object gets id 42.
        /// </summary>
        public static IfcFireSuppressionTerminal Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcFireSuppressionTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcFireSuppressionTerminal(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        
        /// <summary>
        /// Parses the attributes at indexes 1 to 8 of data. Index 0 is not read, because the guid
        /// arrives already parsed as globalId_1. A parse failure does not stop the method: it
        /// reports an error, sets that attribute to a null entry, clears success and moves on. The
        /// object is built and registered even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryFireSuppressionTerminalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            var success = true;
            
            // A missing trailing field is read as "$", the null marker. For example, if data.Count
            // is 5, indexes 5 to 8 (placement, representation, tag and predefined type) all parse
            // from "$".
            var d2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            d2 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            d2 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            d2 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            d2 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            d2 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            d2 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // This is the only attribute parsed as an enum entry, so its fallback on failure is
            // the enum's NULL member rather than IfcId.Null.
            d2 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(d2, out Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFireSuppressionTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum> from " + d2);
                predefinedType_9 = new Entry<IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, IfcFireSuppressionTerminalTypeEnum.NULL);
            }
            
            // Goes through the public constructor, so the parsed object is in the database before
            // the tuple is returned, whatever success is.
            return (success, new IfcFireSuppressionTerminal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        
        /// <summary>
        /// Writes the attributes in the same order in which TryFireSuppressionTerminalFromIfcString
        /// reads them: GlobalId, then indexes 1 to 8. Name, Description, ObjectType and Tag are
        /// passed to SelectToIfcString with the database, while the other attributes are written
        /// directly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCFIRESUPPRESSIONTERMINAL(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        
        /// <summary>
        /// Builds a replacement that differs only in placement and representation, under the same
        /// IfcId and guid. A null id becomes an entry tagged DataEntry.Null, and any other id
        /// becomes DataEntry.Value. Because it uses the public constructor, AddToDatabase runs for
        /// the replacement.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcFireSuppressionTerminal(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>((objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value), objectPlacementId), new Entry<IfcId>((representationId.IsNull ? DataEntry.Null : DataEntry.Value), representationId), Tag, PredefinedType);
        }
        
        /// <summary>
        /// Adds no references of its own, since the only field this type adds is an enum.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        
        /// <summary>
        /// Copies this object to other. Does not bring any IfcIds.
        /// </summary>
        /// <param name="other">Where to copy to.</param>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each reference is translated through map, and map must already cover every
            // referenced id. The guid and the enum are carried over unchanged.
            var ifcId_7 = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2_8 = this.OwnerHistory.IfcIdCopy(map);
            var name_3_9 = Name.IfcIdCopy(map);
            var description_4_10 = Description.IfcIdCopy(map);
            var objectType_5_11 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6_12 = ObjectPlacement.IfcIdCopy(map);
            var representation_7_13 = Representation.IfcIdCopy(map);
            var tag_8_14 = Tag.IfcIdCopy(map);
            // The result is not kept, because the public constructor registers the copy in other.
            new IfcFireSuppressionTerminal(other, ifcId_7, GlobalId, ownerHistory_2_8, name_3_9, description_4_10, objectType_5_11, objectPlacement_6_12, representation_7_13, tag_8_14, PredefinedType);
        }
        
        /// <summary>
        /// Uses map as the memo of objects already spawned, so an object reached twice is copied
        /// only once.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // Copies the referenced objects first, so that their ids in target feed the
                // content hash and the duplicate search below.
                var ownerHistory_2c = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3c = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4c = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5c = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6c = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7c = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8c = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the guid unless target already uses it, in which case a new guid is
                // spawned.
                var globalId_1c = (target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId);
                var dataHash = ComputeContentHash(name_3c, description_4c, objectType_5c, objectPlacement_6c, representation_7c, tag_8c, PredefinedType);
                // The probe has a null database and IfcId.Null, and it is never registered. It
                // exists only to find objects in target whose content matches.
                var ifcIds = target.ExistingIfcId(new IfcFireSuppressionTerminal(null, IfcId.Null, globalId_1c, ownerHistory_2c, name_3c, description_4c, objectType_5c, objectPlacement_6c, representation_7c, tag_8c, PredefinedType, dataHash));
                if (ifcIds != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused every time.
                    foreach(var ifcId in ifcIds.OrderBy(x => x.Id))
                    {
                        var spawnedExisting = (IfcFireSuppressionTerminal)target.GetObject(ifcId);
                        // Matching content is not enough: the candidate must also be deep-equal,
                        // add-ons included, before it is reused.
                        if (DeepEquals(thisAddOns, spawnedExisting, targetAddOns, false))
                        {
                            // Reuses the existing object, and this object's add-ons are not copied
                            // again.
                            map.Add(this.IfcId, ifcId);
                            return;
                        }
                    }
                }
                // No equal object exists, so the object is created with the next free id. The
                // private constructor is used, so registration happens explicitly on the next
                // line.
                var spawned = new IfcFireSuppressionTerminal(target, new IfcId(target.MaxIfcId() + 1), globalId_1c, ownerHistory_2c, name_3c, description_4c, objectType_5c, objectPlacement_6c, representation_7c, tag_8c, PredefinedType, dataHash);
                spawned.AddToDatabase();
                // The map entry is added before the add-ons are spawned, so the add-ons can
                // resolve this object's new id through map.
                map.Add(this.IfcId, spawned.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out var list) && list != null)
                {
                    // Ids that resolve to no object in the source database are skipped.
                    foreach(var item3 in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        item3.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
                    }
                }
            }
        }
        
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Unlike SameContent, also requires the same GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcFireSuppressionTerminal other)) return false;
            if (!(GlobalId == other.GlobalId)) return false;
            if (!(OwnerHistory == other.OwnerHistory)) return false;
            return SameContent(other);
        }
        
        /// <summary>
        /// Compares the same seven fields that ComputeContentHash covers, so objects that compare
        /// equal here also get equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcFireSuppressionTerminal other)) return false;
            if (!(Name == other.Name)) return false;
            if (!(Description == other.Description)) return false;
            if (!(ObjectType == other.ObjectType)) return false;
            if (!(ObjectPlacement == other.ObjectPlacement)) return false;
            if (!(Representation == other.Representation)) return false;
            if (!(Tag == other.Tag)) return false;
            if (!(PredefinedType == other.PredefinedType)) return false;
            return true;
        }
        
        /// <summary>
        /// Feeds each reference entry and then the enum's Data tag into a CRC-32. The enum value
        /// byte is added only when the tag is DataEntry.Value, so a null entry hashes the same
        /// whatever value it carries.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_9)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, objectPlacement_6);
            ImportIO.Add(hash, representation_7);
            ImportIO.Add(hash, tag_8);
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType_9.Value);
            }
            return hash.Inverse;
        }
        
        /// <summary>
        /// Returns an empty sequence: this type does not attach as an add-on to any other object.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Unlike ComputeContentHash, hashes the referenced objects through the add-on dictionary
        /// rather than by their ids, so equal structures in different databases can hash alike.
        /// GlobalId and OwnerHistory are left out, as they are in the content hash.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)PredefinedType.Value);
            }
            // A null dictionary, or an object with no entry in it, passes null for the add-on
            // list.
            var thisAddOns = addOns is object && addOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return hash.Inverse;
        }
        
        /// <summary>
        /// Compares each reference by following it into its own database, so the two objects may
        /// come from different databases with different ids. The enum is compared directly.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFireSuppressionTerminal other)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!(PredefinedType == other.PredefinedType)) return false;
            // Each side looks up its add-ons under its own id in its own dictionary. A null
            // dictionary or a missing entry gives a null list, which is passed on to
            // DeepEqualsExpressSet.
            var thisList = (thisAddOns is object && thisAddOns.TryGetValue(this.IfcId, out var thisL) ? thisL : null);
            var otherList = (itemAddOns is object && itemAddOns.TryGetValue(other.IfcId, out var otherL) ? otherL : null);
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisList, thisAddOns, other.Database, otherList, itemAddOns, true);
        }
    }
}
