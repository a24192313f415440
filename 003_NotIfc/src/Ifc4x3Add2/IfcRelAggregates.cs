/*
 * Stores a part-whole relationship in an IfcDatabase: one relating object (RelatingObject) and a
 * collection of related objects (RelatedObjects), with the common attributes held by
 * IfcRelDecomposes. New instances come from Spawn, which refuses a GlobalId already in the
 * database, or from TryRelAggregatesFromIfcString while reading records. Both routes reach the
 * public constructor, which hashes the content and then registers the object with AddToDatabase.
 * ToString produces the matching text record. The other members supply referenced ids, copy the
 * object into another database, rebuild it when ids are deprecated, and implement shallow and deep
 * equality alongside the matching hashes.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelAggregates : IfcRelDecomposes
    {
        /// <summary>
        /// The one object on the relating side. It is treated as present only when Data equals
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcId> RelatingObject;
        /// <summary>
        /// The related side. Members below ignore it unless Data is DataEntry.Value and the
        /// collection itself is non-null.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        public override IfcClassId ClassId() => IfcClassId.IfcRelAggregates;
        /// <summary>
        /// Hashes Name, Description, RelatingObject and RelatedObjects first, then lets the private
        /// constructor set the fields, and registers the object last.
        /// </summary>
        public IfcRelAggregates(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingObject_5,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, ComputeContentHash(name_3, description_4, relatingObject_5, relatedObjects_6))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Field assignment only, with no registration. The hash passed in has to cover what
        /// SameContent compares.
        /// </summary>
        private IfcRelAggregates(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingObject_5,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_6,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingObject = relatingObject_5;
            RelatedObjects = relatedObjects_6;
        }
        public static IfcRelAggregates Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingObject_5,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
            // A GlobalId that already maps to an id makes Spawn throw instead of creating a second
            // object.
            var exId = db.GetIfcIdForGuid(globalId_1);
            if (exId != null) throw new Exception("IfcRelAggregates.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Fresh id: if MaxIfcId() returns 100, this object gets 101.
            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcRelAggregates(db, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);
        }
        /// <summary>
        /// Reads positions 1 to 5 of data, because the global id is passed in separately. Each
        /// failed attribute is logged, replaced by a Null entry, and clears the success flag. The
        /// object is constructed, and therefore added to the database, in every case.
        /// </summary>
        public static (bool, IfcBase) TryRelAggregatesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            Entry<IfcId> ownerHistory_2;
            Entry<IfcId> name_3;
            Entry<IfcId> description_4;
            Entry<IfcId> relatingObject_5;
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_6;
            var anyFailed = false;
            {
                // Missing trailing positions become "$": a record with only three strings reads
                // positions 3, 4 and 5 as "$".
                var p = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(p, out ownerHistory_2))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(p, out name_3))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(p, out description_4))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 4 < data.Count ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(p, out relatingObject_5))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    relatingObject_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 5 < data.Count ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(p, out relatedObjects_6))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);
                    // A failed collection becomes a Null entry wrapping
                    // ImportIO.EmptyIfcIdCollection.
                    relatedObjects_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
            }
            return (!anyFailed, new IfcRelAggregates(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6));
        }
        /// <summary>
        /// One record: the id, "= IFCRELAGGREGATES(", the attributes in parser order separated by
        /// commas, and ");". Only Name and Description need the database, via SelectToIfcString.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(ImportIO.ToIfcString(this.IfcId) + "= IFCRELAGGREGATES(");
            sb.Append(global::ImportIO.ToIfcString(GlobalId));
            sb.Append(',');
            sb.Append(ImportIO.ToIfcString(OwnerHistory));
            sb.Append(',');
            sb.Append(ImportIO.SelectToIfcString(Name, Database));
            sb.Append(',');
            sb.Append(ImportIO.SelectToIfcString(Description, Database));
            sb.Append(',');
            sb.Append(ImportIO.ToIfcString(RelatingObject));
            sb.Append(',');
            sb.Append(ImportIO.ToIfcString(RelatedObjects));
            sb.Append(");");
            return sb.ToString();
        }
        public override IfcId GetRelatingObjectId()
        {
            return this.RelatingObject.Value;
        }

        /// <summary>
        /// Non-null related ids only; yields nothing when the collection is unset or null.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value)
            {
                if (RelatedObjects.Value != null)
                {
                    foreach (var v in RelatedObjects.Value.Where(id => !id.IsNull))
                    {
                        yield return v;
                    }
                }
            }
        }

        /// <summary>
        /// Order is base ids, then RelatingObject when set and non-null, then the non-null related
        /// ids. Repeats are yielded as many times as they occur.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var v in base.ReferencedIfcIds())
            {
                yield return v;
            }
            if (RelatingObject.Data == DataEntry.Value)
            {
                var val = RelatingObject.Value;
                if (!val.IsNull)
                {
                    yield return RelatingObject.Value;
                }
            }
            if (RelatedObjects.Data == DataEntry.Value)
            {
                if (RelatedObjects.Value != null)
                {
                    foreach (var v in RelatedObjects.Value.Where(id => !id.IsNull))
                    {
                        yield return v;
                    }
                }
            }
        }

        /// <summary>
        /// Every id, including this object's own, is translated through map before the copy is
        /// constructed in other. GlobalId stays the same.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = this.IfcId.IfcIdCopy(map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            var nameCopy = Name.IfcIdCopy(map);
            var descriptionCopy = Description.IfcIdCopy(map);
            var relatingObjectCopy = RelatingObject.IfcIdCopy(map);
            var relatedObjectsCopy = RelatedObjects.IfcIdCopy(map);
            new IfcRelAggregates(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatingObjectCopy, relatedObjectsCopy);
        }
        /// <summary>
        /// The caller can tell the outcomes apart: null for no change, IfcId.Null for removal, or
        /// the id of a newly built replacement.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var fail = false;
            // A relating object that is unset, null or in deprecations leaves the relationship
            // with no parent, so it is removed.
            if (!(RelatingObject.Data == DataEntry.Value && !RelatingObject.Value.IsNull && !deprecations.Contains(RelatingObject.Value)))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            // The relationship is also removed when the related collection is unset, null, empty,
            // or entirely deprecated, as with {3} and deprecations {3}.
            if (!(RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null && RelatedObjects.Value.Count > 0 && RelatedObjects.Value.Any(id => !deprecations.Contains(id))))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            var newRelatedObjects = RelatedObjects;
            // With related {3, 4, 5} and deprecations {3, 5}, the new collection is {4}. fail then
            // marks that a rebuild is required.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                newRelatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                fail = true;
            }
            if (!fail)
            {
                return null;
            }
            // The replacement keeps GlobalId, OwnerHistory, Name, Description and RelatingObject.
            // It is created only after this object has left the database.
            Database.RemoveObject(this.IfcId);
            var newRelationship = new IfcRelAggregates(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingObject, newRelatedObjects);
            return newRelationship.IfcId;
        }
        /// <summary>
        /// Requires matching GlobalId and OwnerHistory before the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            if (item is not IfcRelAggregates t)
            {
                return false;
            }
            if (GlobalId != t.GlobalId)
            {
                return false;
            }
            if (OwnerHistory != t.OwnerHistory)
            {
                return false;
            }
            return SameContent(t);
        }
        /// <summary>
        /// The single entries are compared with !=, and RelatedObjects with
        /// ContentEqualsExpressSet. These four attributes are the ones ComputeContentHash covers,
        /// and the two must stay in step.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            if (item is not IfcRelAggregates t)
            {
                return false;
            }
            if (Name != t.Name)
            {
                return false;
            }
            if (Description != t.Description)
            {
                return false;
            }
            if (RelatingObject != t.RelatingObject)
            {
                return false;
            }
            if (!RelatedObjects.ContentEqualsExpressSet(t.RelatedObjects))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Crc32 accumulator over the four content attributes, with the collection added through
        /// AddExpressSet. Returns crc.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingObject_5);
            crc.AddExpressSet(relatedObjects_6);
            return crc.Inverse;
        }
        /// <summary>
        /// The relating object, if set and non-null, is what this relationship is attached to as an
        /// add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (this.RelatingObject.Data == DataEntry.Value)
            {
                var id = this.RelatingObject.Value;
                if (!id.IsNull)
                {
                    return new[] { this.RelatingObject.Value };
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Skipping RelatingObject when callAsAddOn is true keeps the owner named by AddOnTo out of
        /// the add-on's hash. The hash of the add-ons registered under this id is appended at the
        /// end.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            if (!callAsAddOn)
            {
                crc.AddDeepHash(this.Database, this.RelatingObject, addOns);
            }
            crc.AddDeepHashExpressSet(this.Database, this.RelatedObjects, addOns);
            var addOn = addOns is not null && addOns.TryGetValue(this.IfcId, out var a) ? a : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOn, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks the same attributes as DeepHash and honours the same callAsAddOn flag, so changes
        /// must be made to both.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (item is not IfcRelAggregates other)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(this.Database, this.RelatingObject, thisAddOns, other.Database, other.RelatingObject, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns))
            {
                return false;
            }
            // A null dictionary or an absent entry gives a null add-on list for that side.
            var addOn = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var a) ? a : null;
            var otherAddOn = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var oa) ? oa : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
        }
    }
}
