/*
 * Holds one railing element of an IFC model in an IfcDatabase: the inherited building-element
 * attributes plus a predefined type. Objects come from parsing a STEP attribute list, from Spawn
 * with a fresh id, or from copying into another database. The public constructor computes a CRC32
 * content hash over every attribute except GlobalId and OwnerHistory, then calls AddToDatabase.
 * SpawnDeepCopyTo combines that hash, the target's ExistingIfcId lookup and DeepEquals to reuse an
 * equal railing in the target instead of adding a duplicate. DeepHash and DeepEquals also fold in
 * the add-on objects listed for this id in the add-on dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc4
{
    public sealed class IfcRailing : IfcBuildingElement
    {
        /// <summary>
        /// The only attribute beyond the base element's. It holds an enum rather than an IfcId, so
        /// the id-remapping copies pass it through unchanged while hashing and equality still
        /// compare it.
        /// </summary>
        public readonly Entry<IfcRailingTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcRailing; }

        /// <summary>
        /// The hash leaves out GlobalId and OwnerHistory, so two railings that differ only in those
        /// two get the same content hash. AddToDatabase runs in the body, after the private
        /// constructor has set PredefinedType.
        /// </summary>
        public IfcRailing(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailingTypeEnum> predefinedType_9)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not add itself to any database. SpawnDeepCopyTo relies
        /// on this to build a lookup probe with a null database, and to build a new object it adds
        /// explicitly.
        /// </summary>
        IfcRailing(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailingTypeEnum> predefinedType_9, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcRailing Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailingTypeEnum> predefinedType_9)
        {
            // Guids must be unique within a database, so a guid that is already mapped throws
            // rather than creating a second object.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcRailing.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one above the current maximum, e.g. a maximum of 41 gives 42.
            return new IfcRailing(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// data[0] is never read, because the guid arrives already parsed as globalId_1; attributes
        /// 2 to 9 are read from indices 1 to 8. A parse failure does not stop the method: it logs
        /// an error, substitutes a null entry, clears parseOk and goes on, so every remaining
        /// attribute is still checked.
        /// </summary>
        public static (bool, IfcBase) TryRailingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid  globalId_1, List<string> data)
        {
            bool parseOk = true;
            string c;
            // Short lists are padded with "$", the STEP unset marker. With five elements, for
            // example, indices 5 to 8 all read as "$" and parse as unset entries.
            c = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(c, out ownerHistory_2)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c));
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); 
            }
            c = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(c, out name_3)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c));
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); 
            }
            c = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(c, out description_4)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c));
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); 
            }
            c = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(c, out objectType_5)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c));
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); 
            }
            c = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(c, out objectPlacement_6)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c));
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); 
            }
            c = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(c, out representation_7)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c));
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); 
            }
            c = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(c, out tag_8)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c));
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); 
            }
            c = 8 < data.Count ? data[8] : "$";
            Entry<IfcRailingTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(c, out predefinedType_9)) 
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRailing " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcRailingTypeEnum> from " + c));
                // The enum fallback pairs the Null state with IfcRailingTypeEnum.NULL, matching
                // the null IfcId used for the reference attributes above.
                predefinedType_9 = new Entry<IfcRailingTypeEnum>(DataEntry.Null, IfcRailingTypeEnum.NULL);
            }
            // The railing is created, and so added to the database, even when parseOk is false.
            // The flag is returned beside it for the caller to act on.
            IfcRailing item = new IfcRailing(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return (parseOk, item);
        }

        public override string ToString()
        {
            // Attributes come out in the same order the parser reads them. Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while the other
            // references use plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCRAILING(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Goes through the public constructor, so the returned object keeps this IfcId, gets a
            // newly computed hash and is added to the database. Each entry's state follows its id,
            // Null for a null id and Value otherwise. Placement is passed before representation,
            // which is the reverse of this method's parameter order.
            return new IfcRailing(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        /// <summary>
        /// PredefinedType holds no IfcId, so this type adds nothing to the references the base
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Every reference goes through the id map, while GlobalId and PredefinedType are kept as
        /// they are. The constructed object is not stored anywhere here because the public
        /// constructor already adds it to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> newRepresentation = Representation.IfcIdCopy(map);
            Entry<IfcId> newTag = Tag.IfcIdCopy(map);
            new IfcRailing(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
        {
            // An id already in the map has been handled before, so repeated visits return without
            // doing any work.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are copied first, so their target ids are known before the
                // content hash and the duplicate lookup use them.
                var newOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If the guid is already taken in the target, a fresh one is drawn, which keeps
                // guids unique there.
                var gu = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint aa = ComputeContentHash(newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
                // This probe has a null database and a null id and is never added. It only serves
                // as the key for ExistingIfcId.
                var existing = target.ExistingIfcId(new IfcRailing(null, NotIfc.IfcId.Null, gu, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, aa));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so when several are equal the
                    // lowest-numbered one is reused.
                    foreach (var x in existing.OrderBy(x => x.Id))
                    {
                        var testMe = (IfcRailing)target.GetObject(x);
                        // Deep comparison also checks the add-ons on both sides. Only a full match
                        // is mapped and ends the copy without adding an object.
                        if (DeepEquals(thisAddOns, testMe, targetAddOns, false))
                        {
                            map.Add(IfcId, x);
                            return;
                        }
                    }
                }
                // The new id is one above the target's current maximum, and the precomputed hash
                // is passed so it is not computed again.
                var newbie = new IfcRailing(target, new IfcId(target.MaxIfcId() + 1), gu, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, aa);
                newbie.AddToDatabase();
                // The mapping is recorded before the add-ons are copied, so the add-ons can
                // resolve this railing through the map.
                map.Add(IfcId, newbie.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var importAddOnId) && importAddOnId != null)
                {
                    // Add-on ids that no longer resolve to an object in the source database are
                    // skipped.
                    foreach (var addOn in (importAddOnId.Select(id => Database.GetObject(id)).Where(x=>x!=null)))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newbie.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// A railing never acts as an add-on to another object, so there is nothing to attach here.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}

        public override bool SameData(IIfcBase item)
        {
            // Identity fields are checked on top of SameContent, so two objects with equal content
            // but different guids are not the same data.
            return item != null && item is IfcRailing it && GlobalId == it.GlobalId && OwnerHistory == it.OwnerHistory && SameContent(it);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item != null && item is IfcRailing it && Name == it.Name && Description == it.Description && ObjectType == it.ObjectType && ObjectPlacement == it.ObjectPlacement && Representation == it.Representation && Tag == it.Tag && PredefinedType == it.PredefinedType;
        }

        /// <summary>
        /// Feeds the state byte of each entry and then its value, in constructor order, into the
        /// CRC32 and returns the inverted checksum.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRailingTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();

            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            ImportIO.Add(c, objectType_5);
            ImportIO.Add(c, objectPlacement_6);
            ImportIO.Add(c, representation_7);
            ImportIO.Add(c, tag_8);
            c.Add((byte)predefinedType_9.Data);
            // The enum value is added only when the state is Value. Two unset entries therefore
            // hash the same whatever value they carry.
            if (predefinedType_9.Data == DataEntry.Value) c.Add((byte)predefinedType_9.Value);



            return c.Inverse;
        }


        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows each reference into the database instead of hashing raw ids, so equal structures
        /// in different databases can produce the same hash. The add-on set adds one more hash at
        /// the end.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();

            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);



            // When there is no dictionary, or no entry for this id, the list is null and is hashed
            // that way.
            List<IfcId> addOnIdList = addOns != null && addOns.TryGetValue(IfcId, out var addOnIds) ? addOnIds : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIdList, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Returns false at the first difference. GlobalId and OwnerHistory are not compared, so a
        /// copy that was given a new guid can still match its source.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) 
        {
            if (item == null) return false;
            IfcRailing other = item as IfcRailing;
            if (other == null) return false;
	
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            // PredefinedType holds no reference, so it is compared directly rather than through
            // the database.
            if (PredefinedType != other.PredefinedType) return false;
	
            List<IfcId> thisAddOnIdList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) ? thisAddOnIds : null;
            List<IfcId> itemAddOnIdList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnIds) ? itemAddOnIds : null;
            // Each side looks up its add-ons under its own IfcId in its own dictionary before the
            // two sets are compared.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIdList, thisAddOns, other.Database, itemAddOnIdList, itemAddOns, true)) return false;
	
            return true;
        }
    }
}
