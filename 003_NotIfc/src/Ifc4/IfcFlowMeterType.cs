/*
 * Holds one flow meter type record in an IfcDatabase: it parses the record from positional text
 * fields, writes it back as a text line, copies it into other databases, and compares it by
 * content. TryFlowMeterTypeFromIfcString and Spawn both go through the public constructor, which
 * computes a CRC content hash over every field except GlobalId and OwnerHistory and then registers
 * the object. SpawnDeepCopyTo first spawns every referenced object into the target and records
 * source-to-target ids in the shared map. It then either reuses a matching target object or
 * creates and registers a new one, and after that it carries over this object's add-ons.
 * ComputeContentHash and SameContent cover the same fields in the same way, and DeepHash and
 * DeepEquals extend that by following references and add-on lists.
 */
using System;
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcFlowMeterType : IfcFlowControllerType
    {
    
        /// <summary>
        /// Readonly and set only in the private constructor. The hashes and comparisons use its
        /// Data tag, and they use the enum value only when the tag is Value.
        /// </summary>
        public readonly Entry<IfcFlowMeterTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFlowMeterType;
        }
    
        /// <summary>
        /// Computes the content hash from the content fields before chaining to the private
        /// constructor. Every object built through this constructor, including parsed objects and
        /// AddCopyTo copies, ends up added to its database.
        /// </summary>
        public IfcFlowMeterType(IfcDatabase database, IfcId id, 
    QGuid globalId_1, 
    Entry<IfcId> ownerHistory_2, 
    Entry<IfcId> name_3, 
    Entry<IfcId> description_4, 
    Entry<IfcId> applicableOccurrence_5, 
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, 
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, 
    Entry<IfcId> tag_8, 
    Entry<IfcId> elementType_9, 
    Entry<IfcFlowMeterTypeEnum> predefinedType_10)
            : this(database, id, 
    globalId_1, 
    ownerHistory_2, 
    name_3, 
    description_4, 
    applicableOccurrence_5, 
    hasPropertySets_6, 
    representationMaps_7, 
    tag_8, 
    elementType_9, 
    predefinedType_10,
                ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after the chained constructor has assigned every field, PredefinedType
            // included, so the database receives a fully populated object.
            AddToDatabase();
        }
    
        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on
        /// this both for a lookup probe with a null database and for the new object, which it then
        /// registers explicitly.
        /// </summary>
        private IfcFlowMeterType(IfcDatabase database, IfcId id, 
    QGuid globalId_1, 
    Entry<IfcId> ownerHistory_2, 
    Entry<IfcId> name_3, 
    Entry<IfcId> description_4, 
    Entry<IfcId> applicableOccurrence_5, 
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, 
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, 
    Entry<IfcId> tag_8, 
    Entry<IfcId> elementType_9, 
    Entry<IfcFlowMeterTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, 
    globalId_1, 
    ownerHistory_2, 
    name_3, 
    description_4, 
    applicableOccurrence_5, 
    hasPropertySets_6, 
    representationMaps_7, 
    tag_8, 
    elementType_9,contentHash)
        {
            PredefinedType = predefinedType_10;
        }
    
        /// <summary>
        /// Assigns the next free id as MaxIfcId() + 1. For example, if the largest id in db is 41,
        /// the new object gets 42.
        /// </summary>
        public static IfcFlowMeterType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10)
        {
            // The guid check runs before construction, so a duplicate guid throws without adding
            // anything to the database.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcFlowMeterType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcFlowMeterType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
    
        /// <summary>
        /// Field i of the record is read from data[i-1]; data[0] is never read here because the
        /// guid arrives already parsed. Each failed field logs an error, clears success and
        /// substitutes a Null entry, and parsing continues so every bad field is reported. The
        /// object is built and registered even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryFlowMeterTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {  
            bool success = true;
            // Missing trailing fields default to "$", the STEP marker for an omitted attribute.
            // For example, with three strings, data_2 and data_3 come from data[1] and data[2],
            // and data_4 onward become "$".
            var data_2 = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(data_2, out Entry<IfcId> ownerHistory_2))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_2);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_3 = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(data_3, out Entry<IfcId> name_3))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_4 = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(data_4, out Entry<IfcId> description_4))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_5 = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(data_5, out Entry<IfcId> applicableOccurrence_5))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_5);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_6 = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(data_6, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_6);
                // Collection fields fall back to an empty collection tagged DataEntry.Null, not to
                // a null reference.
                hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
            }
            var data_7 = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(data_7, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data_7);
                representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
            }
            var data_8 = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(data_8, out Entry<IfcId> tag_8))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_9 = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(data_9, out Entry<IfcId> elementType_9))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_9);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data_10 = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(data_10, out Entry<IfcFlowMeterTypeEnum> predefinedType_10))
            {     
                success = false; Messages.Handle(Messages.Type.Error, "IfcFlowMeterType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcFlowMeterTypeEnum> from " + data_10);
                // The enum field falls back to IfcFlowMeterTypeEnum.NULL with a Null tag.
                predefinedType_10 = new Entry<IfcFlowMeterTypeEnum>(DataEntry.Null, IfcFlowMeterTypeEnum.NULL);
            }
            // The caller gets the object together with the success flag. The public constructor
            // has already added it to the database.
            return (success, new IfcFlowMeterType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the fields in the same order the parser reads them. The select-typed fields
            // (Name, Description, ApplicableOccurrence, Tag, ElementType) are rendered with the
            // Database. GlobalId goes through the global-namespace ImportIO rather than the one
            // the other fields resolve to.
            return ImportIO.ToIfcString(IfcId) + "= IFCFLOWMETERTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";         
        }
      
        /// <summary>
        /// Adds no references of its own, because PredefinedType is an enum value and not an id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id field, and this object's own id, is translated through map. GlobalId and
        /// PredefinedType are carried over unchanged. The public constructor registers the result
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistoryCopy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var nameCopy = ImportExtensions.IfcIdCopy(Name, map);
            var descriptionCopy = ImportExtensions.IfcIdCopy(Description, map);
            var applicableOccurrenceCopy = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            var hasPropertySetsCopy = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            var representationMapsCopy = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            var tagCopy = ImportExtensions.IfcIdCopy(Tag, map);
            var elementTypeCopy = ImportExtensions.IfcIdCopy(ElementType, map);
            var newObj = new IfcFlowMeterType(other, newIfcId, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);
        }
        
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in map has been copied once, so references shared by several
            // objects produce one target object.
            if (map.ContainsKey(IfcId))
                return;
            // Referenced objects are spawned first, so that their target ids exist before the
            // content hash and the equality check use them.
            var ownerHistoryCopy = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
            var nameCopy = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
            var descriptionCopy = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrenceCopy = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySetsCopy = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
            var representationMapsCopy = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
            var tagCopy = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
            var elementTypeCopy = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source guid unless the target already uses it, in which case the target
            // supplies a fresh one.
            var newParent = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
            var contentHash = ComputeContentHash(nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);
            // The probe has a null database and IfcId.Null and is built with the private
            // constructor, so it is only a lookup key and is never registered.
            var similarObjects = target.ExistingIfcId(new IfcFlowMeterType(null, IfcId.Null, newParent, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType, contentHash));
            if (similarObjects != null)
            {
                // Candidates are tried in ascending id order, so the lowest matching id wins. For
                // example, if ids 17 and 9 both match, 9 goes into the map.
                foreach (var id in similarObjects.OrderBy(x => x.Id))
                {
                    var targetObj = (IfcFlowMeterType)target.GetObject(id);
                    // Compares the source object against the target candidate, each with its own
                    // add-on dictionary, as a top-level object rather than as an add-on.
                    if (DeepEquals(thisAddOns, targetObj, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            // If nothing matched, the new object reuses the hash computed above. It must be
            // registered explicitly because the private constructor skips that step.
            var newObj = new IfcFlowMeterType(target, new IfcId(target.MaxIfcId() + 1), newParent, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType, contentHash);
            newObj.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so any map lookup of this id
            // during that step already resolves.
            map.Add(IfcId, newObj.IfcId);
            // Add-on ids listed for this object are resolved in the source database, and ids with
            // no object are skipped. Each remaining add-on is spawned with the new target id as
            // its hook.
            if (thisAddOns.TryGetValue(IfcId, out var ids) && ids!= null)
                foreach (var sr in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
                    sr.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId);
        }
        
        /// <summary>
        /// Does nothing, which matches AddOnTo returning no hooks for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Requires GlobalId and OwnerHistory to be equal on top of everything SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcFlowMeterType other)) return false;
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            return SameContent(item);
        }

        /// <summary>
        /// Compares exactly the fields that ComputeContentHash covers. HasPropertySets uses the
        /// ExpressSet comparison and RepresentationMaps uses ContentEquals, which mirrors how the
        /// hash adds them, so a change to either comparison must be made in both places.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcFlowMeterType other)) return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
            if (Tag != other.Tag) return false;
            if (ElementType != other.ElementType) return false;
            if (PredefinedType != other.PredefinedType) return false;
            return true;
        }
        
        /// <summary>
        /// GlobalId and OwnerHistory are excluded, so two objects that differ only in those fields
        /// get the same hash. This lets SpawnDeepCopyTo find matches in a target database whose
        /// guids and histories differ.
        /// </summary>
        private static uint ComputeContentHash(
    Entry<IfcId> name_3, 
    Entry<IfcId> description_4, 
    Entry<IfcId> applicableOccurrence_5, 
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, 
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, 
    Entry<IfcId> tag_8, 
    Entry<IfcId> elementType_9, 
    Entry<IfcFlowMeterTypeEnum> predefinedType_10)
        {
            var c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(applicableOccurrence_5);
            c.AddExpressSet(hasPropertySets_6);
            c.Add(representationMaps_7);
            c.Add(tag_8);
            c.Add(elementType_9);
            // A Null entry contributes one byte (its tag) and a Value entry contributes two (tag
            // and value). A stale value behind a Null tag therefore never changes the hash.
            c.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) c.Add((byte)predefinedType_10.Value);
            return c.Inverse;
        }
        
        /// <summary>
        /// Returns an empty sequence, so this type never hangs off another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same fields as ComputeContentHash, but references are followed into Database,
        /// so the hash reflects the referenced content rather than the raw ids. The add-ons
        /// attached to this object are hashed last, as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ApplicableOccurrence, addOns);
            c.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            c.AddDeepHash(Database, RepresentationMaps, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.AddDeepHash(Database, ElementType, addOns);
            c.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) c.Add((byte)PredefinedType.Value);
            // A null addOns dictionary or a missing key both yield a null list, which is passed on
            // unchanged.
            var addOnsList = addOns != null && addOns.TryGetValue(IfcId, out var tmpRef) ? tmpRef : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Checks the same fields in the same order as DeepHash, leaving out GlobalId and
        /// OwnerHistory, and resolves each reference in its own database. It finishes by comparing
        /// both objects' add-on lists as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcFlowMeterType other)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmpRef1) ? tmpRef1 : null;
            // The other object's add-ons are looked up under other.IfcId in itemAddOns, because
            // ids differ between the two databases.
            var itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var tmpRef2) ? tmpRef2 : null;
            return Database.DeepEqualsExpressSet(thisAddOnsList, thisAddOns, other.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
