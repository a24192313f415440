/*
 * Holds one electric generator type record in an in-memory IFC model database: the inherited type
 * attributes plus the enum PredefinedType. Instances come from parsing a STEP attribute list, from
 * Spawn with the next free id, or from copying into another database through AddCopyTo or
 * SpawnDeepCopyTo. Every construction path runs through the private constructor, which receives a
 * content hash built from all attributes except GlobalId and OwnerHistory. The same split shows up
 * in SameContent against SameData, and in DeepHash and DeepEquals, so hashing and equality both
 * ignore identity and ownership.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcElectricGeneratorType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Fixed tag for this concrete type; every instance returns the same value whatever its
        /// data.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcElectricGeneratorType;
        }

        /// <summary>
        /// Set once in the private constructor. As an Entry it carries a DataEntry state beside the
        /// enum value, and the enum value only counts toward the hashes when that state is Value.
        /// </summary>
        public readonly Entry<IfcElectricGeneratorTypeEnum> PredefinedType;

        /// <summary>
        /// Computes the content hash from the attributes and then registers the instance in the
        /// given database. The id is used as given, with no check here.
        /// </summary>
        public IfcElectricGeneratorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
            Entry<IfcElectricGeneratorTypeEnum> predefinedType_10) : 
            
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, 
                tag_8, elementType_9, predefinedType_10, 
                ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, 
                                   elementType_9, predefinedType_10))
        {
            // Registration happens only after the whole constructor chain has set every field,
            // including PredefinedType.
            AddToDatabase();
        }
        
        /// <summary>
        /// Does not register the instance. This lets SpawnDeepCopyTo build an unregistered probe
        /// with a null database and a precomputed hash, and register the real copy only once no
        /// equivalent exists.
        /// </summary>
        private IfcElectricGeneratorType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
            Entry<IfcElectricGeneratorTypeEnum> predefinedType_10, uint contentHash) : 
            
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, 
                tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }


        public static IfcElectricGeneratorType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
            Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
        {
            // Guids must be unique within a database. The check runs before any id is allocated,
            // so a rejected call leaves the database untouched.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcElectricGeneratorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
        
            // The new id is one above the current maximum; for example, a database whose highest
            // id is 41 gives the new entity id 42. The public constructor then registers it.
            return new IfcElectricGeneratorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, 
                tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses positions 1 to 9 of a STEP attribute list. Position 0 is not read here, because
        /// the GlobalId arrives already parsed. Each attribute that fails logs an error, clears the
        /// validity flag and falls back to a Null entry, so one bad field does not stop the others.
        /// The object is built and registered through the public constructor even when the flag
        /// comes back false.
        /// </summary>
        public static (bool, IfcBase) TryElectricGeneratorTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool valid_1 = true;
            // A list shorter than expected is padded with "$", the STEP mark for an unset value.
            // For example, a list of 5 strings reads positions 5 to 9 as "$".
            var param_1 = 1 < data.Count ? data[1] : "$";            if (!ImportIO.TryFromIfcString(param_1, out Entry<IfcId> ownerHistory_2)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_1); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var param_2 = 2 < data.Count ? data[2] : "$";            if (!ImportIO.TryFromIfcString(param_2, out Entry<IfcId> name_3)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_2); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var param_3 = 3 < data.Count ? data[3] : "$";            if (!ImportIO.TryFromIfcString(param_3, out Entry<IfcId> description_4)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_3); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var param_4 = 4 < data.Count ? data[4] : "$";            if (!ImportIO.TryFromIfcString(param_4, out Entry<IfcId> applicableOccurrence_5)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_4); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Collection attributes fall back to the shared empty collection instead of a null
            // value.
            var param_5 = 5 < data.Count ? data[5] : "$";            if (!ImportIO.TryFromIfcString(param_5, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param_5); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            var param_6 = 6 < data.Count ? data[6] : "$";            if (!ImportIO.TryFromIfcString(param_6, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param_6); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            var param_7 = 7 < data.Count ? data[7] : "$";            if (!ImportIO.TryFromIfcString(param_7, out Entry<IfcId> tag_8)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_7); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            var param_8 = 8 < data.Count ? data[8] : "$";            if (!ImportIO.TryFromIfcString(param_8, out Entry<IfcId> elementType_9)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param_8); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // The enum falls back to its NULL member together with the Null state.
            var param_9 = 9 < data.Count ? data[9] : "$";            if (!ImportIO.TryFromIfcString(param_9, out Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)) { valid_1 = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcElectricGeneratorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcElectricGeneratorTypeEnum> from " + param_9); predefinedType_10 = new Entry<IfcElectricGeneratorTypeEnum>(DataEntry.Null, IfcElectricGeneratorTypeEnum.NULL); }
            return (valid_1, new IfcElectricGeneratorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the attributes in the same positions and order that the parser reads them.
            // Select-typed attributes are rendered with the Database; plain references,
            // collections and the enum are rendered without it.
            return ImportIO.ToIfcString(IfcId) + "= IFCELECTRICGENERATORTYPE("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                + ImportIO.ToIfcString(HasPropertySets) + ","
                + ImportIO.ToIfcString(RepresentationMaps) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(ElementType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType)+ ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and holds no references, so this type adds nothing to the
            // inherited list.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, including this entity's own id, is translated through map. GlobalId
            // and the enum are carried over unchanged.
            var id = IfcId.IfcIdCopy(map);
            var param_2 = OwnerHistory.IfcIdCopy(map);
            var param_3 = Name.IfcIdCopy(map);
            var param_4 = Description.IfcIdCopy(map);
            var param_5 = ApplicableOccurrence.IfcIdCopy(map);
            var param_6 = HasPropertySets.IfcIdCopy(map);
            var param_7 = RepresentationMaps.IfcIdCopy(map);
            var param_8 = Tag.IfcIdCopy(map);
            var param_9 = ElementType.IfcIdCopy(map);

            // The public constructor registers the copy in other; the object itself is not kept
            // here.
            new IfcElectricGeneratorType(other, id, GlobalId, param_2, param_3, param_4, param_5, param_6, param_7, param_8, param_9, PredefinedType);
        }

        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // An entity already in map has been copied or matched before, which avoids repeating
            // the work when several entities reference this one.
            if (map.ContainsKey(IfcId))
                return;
            // Referenced entities are spawned first, so these locals hold target-database ids
            // before the hash and the probe are built.
            var owner = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var desc = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applOcc = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var property = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representa = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var type = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // A guid already taken in target is replaced with a fresh one from SpawnGuid, keeping
            // guids in target unique.
            var newGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            
            // The hash is built from target-side ids, so it is comparable with the hashes of
            // entities already stored in target.
            var hash = ComputeContentHash(name, desc, applOcc, property, representa, tag, type, PredefinedType);
            // The probe has no database and no id, and the private constructor does not register
            // it; it exists only to let ExistingIfcId look up candidates. A null result means
            // there are no candidates.
            var existing = target.ExistingIfcId(new IfcElectricGeneratorType(null, IfcId.Null, newGuid, owner, name, desc, applOcc, property, representa, tag, type, PredefinedType, hash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, so when several match, the lowest id
                // is the one reused each time.
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    var o = (IfcElectricGeneratorType)target.GetObject(id);
                    // Before a candidate is accepted, the source entity is checked against it in
                    // depth, including the add-ons listed for each side.
                    if (DeepEquals(thisAddOns, o, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            
            // With no match, the copy takes the next free id in target and is registered
            // explicitly, because the private constructor skips AddToDatabase.
            var me = new IfcElectricGeneratorType(target, new IfcId(target.MaxIfcId() + 1), newGuid, owner, name, desc, applOcc, property, representa, tag, type, PredefinedType, hash);
            me.AddToDatabase();
            // The map entry is added before the add-ons are spawned, so add-ons that point back at
            // this entity resolve to the new id.
            map.Add(IfcId, me.IfcId);
            // Add-ons are looked up under the source id. If there is no entry, or the list is
            // null, the copy ends here.
            if (!thisAddOns.TryGetValue(IfcId, out List<IfcId> addOn) || addOn == null)
                return;
            // Ids that no longer resolve to an object in the source database are skipped. Each
            // remaining add-on is attached to the new copy through hookId.
            foreach (var item in addOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, me.IfcId);
        }

        /// <summary>
        /// Nothing is created when this type is asked to spawn as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, 
            IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// SameData is SameContent plus GlobalId and OwnerHistory, the two attributes left out of
        /// the content hash.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            
            var type = item as IfcElectricGeneratorType;
            if (type == null)
                return false;
            
            if (GlobalId != type.GlobalId)
                return false;
            
            if (OwnerHistory != type.OwnerHistory)
                return false;
            
            return SameContent(type);
        }
        
        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory. It compares the stored ids
        /// directly, not the entities they point to, unlike DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            
            var type = item as IfcElectricGeneratorType;
            if (type == null)
                return false;
            
            if (Name != type.Name)
                return false;
            
            if (Description != type.Description)
                return false;
            
            if (ApplicableOccurrence != type.ApplicableOccurrence)
                return false;
            
            // HasPropertySets uses the set-style comparison, the same treatment this attribute
            // gets in ComputeContentHash and in the deep methods.
            if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, type.HasPropertySets))
                return false;
            
            if (!ImportExtensions.ContentEquals(RepresentationMaps, type.RepresentationMaps))
                return false;
            
            if (Tag != type.Tag)
                return false;
            
            if (ElementType != type.ElementType)
                return false;
            
            return PredefinedType == type.PredefinedType;
        }
        
        /// <summary>
        /// Feeds the attributes into a CRC-32 in a fixed order. Both the probe and the stored
        /// copies use this function, so SpawnDeepCopyTo can rely on equal content giving equal
        /// hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, 
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
            Entry<IfcElectricGeneratorTypeEnum> predefinedType_10)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The enum adds its state byte, and adds its value byte only when the state is Value.
            // Two unset entries therefore hash alike whatever enum value they hold.
            crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // This type is not an add-on to any other entity.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the entities behind each reference instead of their ids, so equal structures in
        /// different databases give equal hashes. It covers the same attributes, in the same order,
        /// as DeepEquals.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ApplicableOccurrence, addOns);
            c.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            c.AddDeepHash(Database, RepresentationMaps, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.AddDeepHash(Database, ElementType, addOns);
            c.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);
            // Add-ons registered under this entity's id are hashed as a set. When addOns is null
            // or has no entry for this id, null is passed on.
            var monitors = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ids)) ? ids : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, monitors, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Compares the referenced entities across two databases by content, attribute by
        /// attribute, and stops at the first difference. GlobalId and OwnerHistory are not
        /// compared, so a copy with a new guid can still match its source.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            
            var o = item as IfcElectricGeneratorType;
            if (o == null)
                return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
                return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
                return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns))
                return false;
            
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns))
                return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns))
                return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
                return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns))
                return false;
            
            if (PredefinedType != o.PredefinedType)
                return false;
            
            // Each side looks up its own add-ons under its own id in its own dictionary, and the
            // two lists are then compared as sets.
            var monitors = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ids)) ? ids : null;
            var oMonitors = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> ids2)) ? ids2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, monitors,thisAddOns, o.Database, oMonitors, itemAddOns, true);
        }
    }
}
