/*
 * Models an IFC4 relationship that assigns a set of related objects to one relating process, with
 * an optional quantity reference, held in an IfcDatabase as Entry-wrapped values. Instances come
 * from parsing a STEP argument list, from Spawn with a fresh id, or from copying into another
 * database; the public constructor hashes every attribute except GlobalId and OwnerHistory and
 * then registers the object. ToString writes the record back out in the parser's argument order.
 * Deep copying reuses a target record that matches by content hash and DeepEquals, otherwise it
 * creates one and records the id mapping. RespawnRelationship removes or rebuilds the relationship
 * when referenced ids are deprecated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Value = NotIfc.Entry<NotIfc.IfcId>;
namespace NotIfc.Ifc4
{
    public sealed class IfcRelAssignsToProcess : IfcRelAssigns
    {
        /// <summary>
        /// The process the related objects are assigned to; GetRelatingObjectId hands out its Value
        /// without looking at Data.
        /// </summary>
        public readonly Value RelatingProcess;
        /// <summary>
        /// Optional reference; RespawnRelationship clears it to a null entry when deprecated
        /// instead of removing the whole relationship.
        /// </summary>
        public readonly Value QuantityInProcess;
        public override IfcClassId ClassId() { return IfcClassId.IfcRelAssignsToProcess; }

        /// <summary>
        /// Computes the content hash from the attributes, then calls AddToDatabase, so every object
        /// built through this constructor is registered in the given database. The parser, Spawn,
        /// AddCopyTo and RespawnRelationship all use it.
        /// </summary>
        public IfcRelAssignsToProcess(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8,
                  ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it for a
        /// lookup probe with a null database and for the real copy, which it then registers with an
        /// explicit AddToDatabase call.
        /// </summary>
        private IfcRelAssignsToProcess(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
        {
            RelatingProcess = relatingProcess_7;
            QuantityInProcess = quantityInProcess_8;
        }

        public static IfcRelAssignsToProcess Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8)
        {
            // A duplicate GUID throws before any id is allocated, so the database is left
            // unchanged.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcRelAssignsToProcess.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, e.g. a maximum of 41 gives 42.
            return new IfcRelAssignsToProcess(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8);
        }

        /// <summary>
        /// data holds the STEP arguments as strings; index 0 is the GlobalId, which the caller has
        /// already parsed into globalId_1. Each field that fails to parse is logged, replaced by a
        /// null entry and clears success, but the object is still constructed and registered, so
        /// the caller always gets an entry back.
        /// </summary>
        public static (bool success, IfcBase entry) TryRelAssignsToProcessFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;

            // Missing trailing arguments read as "$"; e.g. a list of three strings leaves
            // RelatedObjects onward as "$".
            string strOwnerHistory_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(strOwnerHistory_2, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToProcess " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strOwnerHistory_2);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string strName_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(strName_3, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToProcess " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strName_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string strDescription_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(strDescription_4, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToProcess " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strDescription_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string strRelatedObjects_5 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(strRelatedObjects_5, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToProcess " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strRelatedObjects_5);
                // The fallback keeps an empty collection as the value, with Null data, rather than
                // a null reference.
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            string strRelatedObjectsType_6 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(strRelatedObjectsType_6, out Entry<IfcObjectTypeEnum> relatedObjectsType_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToProcess " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from " + strRelatedObjectsType_6);
                relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
            }
            string strRelatingProcess_7 = 6 < data.Count ? data[6] : "$";
            // Only RelatingProcess is parsed as a SELECT, and that parse is given the database.
            if (!ImportIO.TrySelectFromIfcString(strRelatingProcess_7, database, out Entry<IfcId> relatingProcess_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToProcess " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + strRelatingProcess_7);
                relatingProcess_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string strQuantityInProcess_8 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(strQuantityInProcess_8, out Entry<IfcId> quantityInProcess_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelAssignsToProcess " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strQuantityInProcess_8);
                quantityInProcess_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcRelAssignsToProcess(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8));
        }

        public override string ToString()
        {
            // Attributes are written in the order the parser reads them, separated by commas and
            // closed with ");".
            return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTOPROCESS("
                            + global::ImportIO.ToIfcString(GlobalId) + ","
                            + ImportIO.ToIfcString(OwnerHistory) + ","
                            + ImportIO.SelectToIfcString(Name, Database) + ","
                            + ImportIO.SelectToIfcString(Description, Database) + ","
                            + ImportIO.ToIfcString(RelatedObjects) + ","
                            + ImportIO.ToIfcString(RelatedObjectsType) + ","
                            + ImportIO.SelectToIfcString(RelatingProcess, Database) + ","
                            + ImportIO.ToIfcString(QuantityInProcess) + ");";
        }

        

        public override IfcId GetRelatingObjectId()
        {
            // Data is not checked, so an unset RelatingProcess returns whatever id its entry
            // holds.
            return RelatingProcess.Value;
        }

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Nothing is yielded unless the set holds a value, and null ids inside it are skipped.
            if (RelatedObjects.Data != DataEntry.Value) yield break;

            if (RelatedObjects.Value == null) yield break;

            foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull)) yield return id;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base-class references come first, then RelatingProcess and QuantityInProcess when
            // each is set and non-null.
            foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
            if (RelatingProcess.Data == DataEntry.Value)
            {
                var tmp = RelatingProcess.Value;

                if (!tmp.IsNull) yield return RelatingProcess.Value;
            }
            if (QuantityInProcess.Data == DataEntry.Value)
            {
                var tmp = QuantityInProcess.Value;

                if (!tmp.IsNull) yield return QuantityInProcess.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, this object's own included, is translated through map; RelatedObjectsType
            // is an enum and is copied unchanged. The copy registers itself in other through the
            // public constructor.
            IfcId id = IfcId.IfcIdCopy(map);

            Value ownerHistory_2New = OwnerHistory.IfcIdCopy(map);

            Value name_3New = Name.IfcIdCopy(map);

            Value description_4New = Description.IfcIdCopy(map);

            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5New = RelatedObjects.IfcIdCopy(map);

            Value relatingProcess_7New = RelatingProcess.IfcIdCopy(map);

            Value quantityInProcess_8New = QuantityInProcess.IfcIdCopy(map);

            IfcRelAssignsToProcess copy = new IfcRelAssignsToProcess(other, id, GlobalId, ownerHistory_2New, name_3New, description_4New, relatedObjects_5New, RelatedObjectsType, relatingProcess_7New, quantityInProcess_8New);
        }

        

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Sources already in map are skipped, so an entity reached through several references
            // is copied once. Referenced entities are spawned first so the new entries hold
            // target-side ids.
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> ownerHistory_2New = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> name_3New = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> description_4New = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<ReadOnlyCollection<IfcId>> relatedObjects_5New = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> relatingProcess_7New = RelatingProcess.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> quantityInProcess_8New = QuantityInProcess.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // The GUID is kept unless the target already uses it, in which case the target
                // supplies a fresh one.
                var guidNew = (target.GetIfcIdForGuid(GlobalId) == null) ? GlobalId : target.SpawnGuid();
                // The hash is taken over the target-side entries so it is comparable with records
                // already stored in the target.
                var contentHashNew = ComputeContentHash(name_3New, description_4New, relatedObjects_5New, RelatedObjectsType, relatingProcess_7New, quantityInProcess_8New);

                // The probe has a null database and null id and serves only as a lookup key for
                // records with matching content.
                var existing = target.ExistingIfcId(new IfcRelAssignsToProcess(null, IfcId.Null, guidNew, ownerHistory_2New, name_3New, description_4New, relatedObjects_5New, RelatedObjectsType, relatingProcess_7New, quantityInProcess_8New, contentHashNew));
                if (existing != null)
                {
                    // Candidates are tried in id order, so the lowest-numbered deep-equal record
                    // is reused; on a match the source id maps to it and no add-ons are copied.
                    foreach (var id in existing.OrderBy(x => x.Id))
                    {
                        var same = (IfcRelAssignsToProcess)target.GetObject(id);
                        if (DeepEquals(thisAddOns, same, targetAddOns))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                // With no match, the copy takes id max+1, is registered, and is mapped before
                // add-ons are spawned so they can resolve it.
                var copy = new IfcRelAssignsToProcess(target, new IfcId(target.MaxIfcId() + 1), guidNew, ownerHistory_2New, name_3New, description_4New, relatedObjects_5New, RelatedObjectsType, relatingProcess_7New, quantityInProcess_8New, contentHashNew);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);

                // Add-ons attached to the source are re-spawned onto the new copy, with the copy's
                // id as the hook; ids not found in the source database are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOnsIfcIds))
                    if (addOnsIfcIds != null)
                        foreach (var addOnIfcBase in addOnsIfcIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                            addOnIfcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }
        }

        #region Other
        /// <summary>
        /// Does nothing; this type hooks onto no other entity, matching AddOnTo returning an empty
        /// sequence.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        /// <summary>
        /// Returns IfcId.Null when the relationship is removed, null when nothing changed, or the
        /// id of a rebuilt replacement. Example: related objects {5, 6} with 6 deprecated gives a
        /// rebuilt relationship over {5}; with both deprecated it is removed.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool anyChange = false;

            // An unset, null or empty related set, or one whose members are all deprecated, leaves
            // nothing to relate, so the object is removed.
            if (RelatedObjects.Data != DataEntry.Value ||
                RelatedObjects.Value == null ||
                RelatedObjects.Value.Count == 0 ||
                RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            Entry<ReadOnlyCollection<IfcId>> relatedObjectsNew = RelatedObjects;
            // Deprecated members are filtered out of a new collection, keeping the surviving
            // order.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjectsNew = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                anyChange = true;
            }

            // A missing, null or deprecated relating process also removes the relationship, even
            // if related objects survived.
            if (RelatingProcess.Data != DataEntry.Value ||
                !(RelatingProcess.Value is var value && !value.IsNull) ||
                deprecations.Contains(RelatingProcess.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            var quantityInProcess_8New = QuantityInProcess;
            // A deprecated quantity is cleared to a null entry; the relationship itself survives.
            if (QuantityInProcess.Data == DataEntry.Value &&
                deprecations.Contains(QuantityInProcess.Value))
            {
                anyChange = true;
                quantityInProcess_8New = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
            }

            // With no deprecated references the object is left in place.
            if (!anyChange) return null;

            // The old object is removed first, then the replacement is built with the same
            // GlobalId, OwnerHistory and names under id max+1.
            Database.RemoveObject(IfcId);

            return new IfcRelAssignsToProcess(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjectsNew, RelatedObjectsType, RelatingProcess, quantityInProcess_8New).IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the SameContent comparison.
        /// </summary>
        public override bool SameData(IIfcBase item) => item != null && item is IfcRelAssignsToProcess other ? (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other)) : false;

        /// <summary>
        /// Covers the same attributes as ComputeContentHash; RelatedObjects goes through
        /// ContentEqualsExpressSet rather than ==.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item != null && item is IfcRelAssignsToProcess other ? (Name == other.Name && Description == other.Description && RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) && RelatedObjectsType == other.RelatedObjectsType && RelatingProcess == other.RelatingProcess && QuantityInProcess == other.QuantityInProcess) : false;

        private static uint ComputeContentHash(Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<NotIfc.IfcId> relatingProcess_7, Entry<NotIfc.IfcId> quantityInProcess_8)
        {
            // Fields are fed in a fixed order; the enum contributes its Data byte and, only when
            // set, its value byte, so a null entry and a valued entry hash differently.
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            crc32.AddExpressSet(relatedObjects_5);
            crc32.Add((byte)relatedObjectsType_6.Data);
            if (relatedObjectsType_6.Data == DataEntry.Value) crc32.Add((byte)relatedObjectsType_6.Value);

            ImportIO.Add(crc32, relatingProcess_7);
            ImportIO.Add(crc32, quantityInProcess_8);
            return crc32.Inverse;
        }

        
        /// <summary>
        /// Not attached to any other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, referenced entities are followed through ImportDeepComparison,
        /// and the hash of this object's own add-on list (null when it has none in addOns) is mixed
        /// in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
        {
            Crc32 crc32 = new Crc32();

            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, RelatedObjects, addOns);
            crc32.Add((byte)RelatedObjectsType.Data);
            if (RelatedObjectsType.Data == DataEntry.Value) crc32.Add((byte)RelatedObjectsType.Value);
            ImportDeepComparison.AddDeepHash(crc32, Database, RelatingProcess, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, QuantityInProcess, addOns);

            var addOnsIds = (addOns != null && addOns.TryGetValue(IfcId, out var ifcIds) ? ifcIds : null);
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsIds, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field and returns false at the first difference; the enum is
        /// compared directly since it holds no references.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (item == null) return false;
            if (!(item is IfcRelAssignsToProcess other)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) return false;
            if (RelatedObjectsType != other.RelatedObjectsType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingProcess, thisAddOns, other.Database, other.RelatingProcess, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, QuantityInProcess, thisAddOns, other.Database, other.QuantityInProcess, itemAddOns)) return false;
            // Each side's add-ons are looked up under its own IfcId in its own dictionary, then
            // compared as sets across the two databases.
            var itemAddOnsIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ifcIds) ? ifcIds : null);
            var otherAddOnsIds = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var ifcIds2) ? ifcIds2 : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, itemAddOnsIds, thisAddOns, other.Database, otherAddOnsIds, itemAddOns, true);
        }
        #endregion
    }
}
