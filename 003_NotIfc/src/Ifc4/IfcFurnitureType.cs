/*
 * Holds one furniture type record of an IFC database: the inherited type attributes plus two enum
 * attributes, AssemblyPlace and PredefinedType. A record is built in one of three ways: parsed
 * from a list of attribute strings, spawned with the next free id, or copied into another
 * database. The public constructor computes a CRC32 content hash and registers the record with
 * AddToDatabase. SameData and SameContent compare the stored fields directly. DeepHash and
 * DeepEquals follow references through each record's own database and also take in the record's
 * add-ons. SpawnDeepCopyTo shares an id map across calls, so each source record is copied or
 * matched into the target at most once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
    public sealed class IfcFurnitureType : IfcFurnishingElementType
    {
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value. The hash functions below add the value
        /// byte only when the state is DataEntry.Value, so a null entry and a set entry give
        /// different hashes.
        /// </summary>
        public readonly Entry<IfcAssemblyPlaceEnum> AssemblyPlace;
        public readonly Entry<IfcFurnitureTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcFurnitureType;
        /// <summary>
        /// The content hash covers only the content attributes from Name onward. GlobalId and
        /// OwnerHistory are left out, just as SameContent leaves them out. Two records that differ
        /// only in guid or owner history therefore get the same hash.
        /// </summary>
        public IfcFurnitureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11))
        {
            // Only this public constructor registers the record. The private overload below does
            // not, so callers of that overload must call AddToDatabase themselves or keep the
            // object out of the database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a hash that has already been computed and does not register the object.
        /// SpawnDeepCopyTo uses it for a temporary lookup probe and for the final record, since it
        /// has already computed the hash.
        /// </summary>
        private IfcFurnitureType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            AssemblyPlace = assemblyPlace_10;
            PredefinedType = predefinedType_11;
        }

        /// <summary>
        /// Creates a new registered record with a guid that is not yet in the database. The id is
        /// one above the current maximum: if MaxIfcId returns 41, the new record gets 42.
        /// </summary>
        public static IfcFurnitureType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11)
        {
            // A guid already in db aborts with an exception rather than returning null, so no
            // second record with that guid is created.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcFurnitureType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcFurnitureType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11);
        }

        /// <summary>
        /// Parses the attributes at positions 1 to 10 of data, in the same order that ToString
        /// writes them. Position 0 is never read here; the guid arrives separately as globalId_1.
        /// Each attribute that fails to parse is logged, replaced by a null entry and sets success
        /// to false, but parsing goes on. A record is always built and registered, even when
        /// success is false.
        /// </summary>
        public static (bool, IfcBase) TryFurnitureTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // A missing trailing position is read as "$". For example, a list of 9 items makes
            // positions 9 and 10 parse from "$" instead of throwing an out-of-range error.
            string data_3 = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data_3);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            data_3 = 2 < data.Count ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            data_3 = 3 < data.Count ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data_3);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            data_3 = 4 < data.Count ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data_3);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            data_3 = 5 < data.Count ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_3);
                // Collection attributes fall back to a shared empty collection, so the fallback
                // entry never holds a null list.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            data_3 = 6 < data.Count ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_3);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            data_3 = 7 < data.Count ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data_3);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            data_3 = 8 < data.Count ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data_3);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            data_3 = 9 < data.Count ? data[9] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcAssemblyPlaceEnum> assemblyPlace_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcAssemblyPlaceEnum> from " + data_3);
                // Enum attributes fall back to the enum's NULL member, paired with DataEntry.Null.
                assemblyPlace_10 = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Null, IfcAssemblyPlaceEnum.NULL);
            }
            data_3 = 10 < data.Count ? data[10] : "$";
            if(!ImportIO.TryFromIfcString(data_3, out Entry<IfcFurnitureTypeEnum> predefinedType_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFurnitureType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcFurnitureTypeEnum> from " + data_3);
                predefinedType_11 = new Entry<IfcFurnitureTypeEnum>(DataEntry.Null, IfcFurnitureTypeEnum.NULL);
            }
            // Goes through the public constructor, so the record is hashed and added to the
            // database even when success is false. The caller must act on the flag.
            return (success, new IfcFurnitureType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, assemblyPlace_10, predefinedType_11));
        }

        /// <summary>
        /// Writes the attributes in the same order that TryFurnitureTypeFromIfcString reads them
        /// (guid first). Name, Description, ApplicableOccurrence, Tag and ElementType are written
        /// with SelectToIfcString against Database. The other attributes use plain ToIfcString.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCFURNITURETYPE" + "(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + AssemblyPlace.ToIfcString() + "," + PredefinedType.ToIfcString() + ");";

        /// <summary>
        /// The two enum attributes hold no ids, so the base list of references is complete for this
        /// type.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the record into other with every id attribute, and the record's own id,
        /// translated through map. The enums and GlobalId are kept unchanged. The public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcFurnitureType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, AssemblyPlace, PredefinedType);
        }

        /// <summary>
        /// Copies this record into target, or maps it onto an equal record already there. The
        /// result is recorded in map, so a second call for the same source id does nothing.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if(!map.ContainsKey(this.IfcId))
            {
                // Each referenced attribute is passed through IfcIdSpawn before this record is
                // built. The new record is then built from the entries those calls return.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless target already uses it. In that case target
                // supplies a fresh guid, so the copy never clashes with an existing record.
                QGuid newGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, AssemblyPlace, PredefinedType);
                // The probe has a null database and IfcId.Null and is built with the private
                // constructor, so it is never registered. It only carries the hash and content for
                // ExistingIfcId to look up candidates.
                IEnumerable<IfcId> guidExisting = target.ExistingIfcId(
                    new IfcFurnitureType(null, IfcId.Null, newGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, AssemblyPlace, PredefinedType, contentHash)
                );
                if(guidExisting != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-numbered deep
                    // match wins every time. If records 17 and 9 both match, this record maps to
                    // 9.
                    foreach (IfcId id in guidExisting.OrderBy(x => x.Id))
                    {
                        IfcFurnitureType typed = (IfcFurnitureType)target.GetObject(id);
                        // Passes false for callAsAddOn because this record is being compared as a
                        // main record, not as an add-on.
                        if(this.DeepEquals(thisAddOns, typed, targetAddOns, false))
                        {
                            // found a perfect match, map to it
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                }
                // found no match, create new
                IfcFurnitureType newItem = new IfcFurnitureType(target, new IfcId(target.MaxIfcId() + 1), newGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, AssemblyPlace, PredefinedType, contentHash);
                // Needed because the private constructor does not register the record. The new id
                // is again one above target's current maximum.
                newItem.AddToDatabase();
                // The map entry is written before the add-ons are spawned, and each add-on is
                // handed newItem.IfcId as its hook.
                map.Add(this.IfcId, newItem.IfcId);
                // Add-ons of this record are looked up in the source dictionary. A null list, or
                // an id that Database cannot resolve, is skipped without error.
                if(thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns))
                {
                    if(addOns != null)
                    {
                        foreach(IfcId id in addOns)
                        {
                            var item = Database.GetObject(id);
                            if(item != null)
                            {
                                item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, which matches AddOnTo returning an empty sequence: this type is never
        /// attached to another record as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Equal only if the GlobalId and OwnerHistory match, and then all content matches through
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcFurnitureType typedItem && GlobalId == typedItem.GlobalId && OwnerHistory == typedItem.OwnerHistory)
                {
                    return SameContent(typedItem);
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                // HasPropertySets is compared with the express-set method and RepresentationMaps
                // with ContentEquals, matching the two different Add calls in ComputeContentHash.
                if (item is IfcFurnitureType typedItem && Name == typedItem.Name && Description == typedItem.Description && ApplicableOccurrence == typedItem.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets) && RepresentationMaps.ContentEquals(typedItem.RepresentationMaps) && Tag == typedItem.Tag && ElementType == typedItem.ElementType && AssemblyPlace == typedItem.AssemblyPlace && PredefinedType == typedItem.PredefinedType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Feeds the content attributes into a CRC32 in a fixed order and returns crc.Inverse. The
        /// attributes are the same ones SameContent compares. Changing the order or the set of
        /// attributes changes every stored hash, and SameContent must be kept in step.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAssemblyPlaceEnum> assemblyPlace_10, Entry<IfcFurnitureTypeEnum> predefinedType_11)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // Writes a state byte and, only when a value is present, a value byte. An
            // AssemblyPlace holding a value adds two bytes; a null one adds one.
            crc.Add((byte)assemblyPlace_10.Data);
            if (assemblyPlace_10.Data == DataEntry.Value)
            {
                crc.Add((byte)assemblyPlace_10.Value);
            }
            crc.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_11.Value);
            }
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no hooks, since this record attaches to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Works like ComputeContentHash, but each reference is hashed through the record it points
        /// to in Database. The hash of this record's own add-on set is appended at the end. A null
        /// addOns dictionary counts as having no add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
            crc.Add((byte)AssemblyPlace.Data);
            if (AssemblyPlace.Data == DataEntry.Value)
            {
                crc.Add((byte)AssemblyPlace.Value);
            }
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            var addOnsThis = addOns != null && addOns.TryGetValue(this.IfcId, out var foundAddOns) ? foundAddOns : null;
            // Because the add-on set is included, two records with equal attributes but different
            // add-ons get different deep hashes.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
            return crc.Inverse;
        }
        
        /// <summary>
        /// Returns false for null or for any other type. Each reference is compared across the two
        /// databases, the enums are compared directly, and the two add-on sets are compared last.
        /// The method returns at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null)
            {
                return false;
            }
            if (!(item is IfcFurnitureType typed))
            {
                return false;
            }
            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns)) { return false; }
            if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns)) { return false; }
            if(AssemblyPlace != typed.AssemblyPlace) { return false; }
            if(PredefinedType != typed.PredefinedType) { return false; }
            // A null dictionary and a missing key both yield a null add-on list here. This mirrors
            // DeepHash, so records that are deep-equal also hash alike.
            var addOnsThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var foundAddOnsThis) ? foundAddOnsThis : null;
            var addOnsTyped = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var foundAddOnsTyped) ? foundAddOnsTyped : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsThis, thisAddOns, typed.Database, addOnsTyped, itemAddOns, true);
        }
    }
}
