/*
 * Holds one relationship in an IfcDatabase: a single relating element (RelatingElement) and a
 * collection of surface features (RelatedSurfaceFeatures), with the shared attributes passed to
 * IfcRelDecomposes. Objects are created by Spawn, which picks a fresh id and rejects a duplicate
 * GlobalId, or by TryRelAdheresToElementFromIfcString during import. Both paths end in the public
 * constructor, which computes the content hash and then calls AddToDatabase. ToString writes the
 * attributes back in the order the parser reads them. The other members list referenced ids, copy
 * into another database, rebuild after deprecations, and compare or hash shallowly and deeply.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelAdheresToElement : IfcRelDecomposes
    {
        /// <summary>
        /// Id on the relating side. Like every Entry here, it counts as set only when Data is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcId> RelatingElement;
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedSurfaceFeatures;
        public override IfcClassId ClassId() => IfcClassId.IfcRelAdheresToElement;
        /// <summary>
        /// Public creation path: the content hash is computed before the private constructor runs,
        /// and AddToDatabase is called only after all fields are assigned.
        /// </summary>
        public IfcRelAdheresToElement(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingElement_5,
            Entry<ReadOnlyCollection<IfcId>> relatedSurfaceFeatures_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedSurfaceFeatures_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedSurfaceFeatures_6))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields only and does not add the object to the database. contentHash must come
        /// from ComputeContentHash.
        /// </summary>
        private IfcRelAdheresToElement(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingElement_5,
            Entry<ReadOnlyCollection<IfcId>> relatedSurfaceFeatures_6,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingElement = relatingElement_5;
            RelatedSurfaceFeatures = relatedSurfaceFeatures_6;
        }
        public static IfcRelAdheresToElement Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> relatingElement_5,
            Entry<ReadOnlyCollection<IfcId>> relatedSurfaceFeatures_6)
        {
            // Throws if any object in db already carries globalId_1. The new id is one past the
            // current maximum: a MaxIfcId() of 41 gives 42.
            var exId = db.GetIfcIdForGuid(globalId_1);
            if (exId != null) throw new Exception("IfcRelAdheresToElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcRelAdheresToElement(db, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedSurfaceFeatures_6);
        }
        /// <summary>
        /// Index 0 of data is not read, because the global id arrives already parsed; indices 1 to
        /// 5 map to OwnerHistory, Name, Description, RelatingElement and RelatedSurfaceFeatures.
        /// The object is still constructed, and so added to the database, when an attribute fails
        /// to parse. Such failures are reported through Messages.Handle, replaced by a Null entry,
        /// and make the returned bool false.
        /// </summary>
        public static (bool, IfcBase) TryRelAdheresToElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            Entry<IfcId> ownerHistory_2;
            Entry<IfcId> name_3;
            Entry<IfcId> description_4;
            Entry<IfcId> relatingElement_5;
            Entry<ReadOnlyCollection<IfcId>> relatedSurfaceFeatures_6;
            var anyFailed = false;
            {
                // A short record is padded with "$", the unset token; with data.Count of 4,
                // indices 4 and 5 both read "$".
                var p = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(p, out ownerHistory_2))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAdheresToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(p, out name_3))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAdheresToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(p, out description_4))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAdheresToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 4 < data.Count ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(p, out relatingElement_5))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAdheresToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
                    relatingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            {
                var p = 5 < data.Count ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(p, out relatedSurfaceFeatures_6))
                {
                    anyFailed = true;
                    Messages.Handle(Messages.Type.Error, "IfcRelAdheresToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);
                    // The fallback holds ImportIO.EmptyIfcIdCollection, not a null collection.
                    relatedSurfaceFeatures_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
            }
            return (!anyFailed, new IfcRelAdheresToElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedSurfaceFeatures_6));
        }
        /// <summary>
        /// Emits the id, "= IFCRELADHERESTOELEMENT(", the six attributes comma-separated in parser
        /// order, then ");". Name and Description are resolved through SelectToIfcString with the
        /// database.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(ImportIO.ToIfcString(this.IfcId) + "= IFCRELADHERESTOELEMENT(");
            sb.Append(global::ImportIO.ToIfcString(GlobalId));
            sb.Append(',');
            sb.Append(ImportIO.ToIfcString(OwnerHistory));
            sb.Append(',');
            sb.Append(ImportIO.SelectToIfcString(Name, Database));
            sb.Append(',');
            sb.Append(ImportIO.SelectToIfcString(Description, Database));
            sb.Append(',');
            sb.Append(ImportIO.ToIfcString(RelatingElement));
            sb.Append(',');
            sb.Append(ImportIO.ToIfcString(RelatedSurfaceFeatures));
            sb.Append(");");
            return sb.ToString();
        }
        public override IfcId GetRelatingObjectId()
        {
            return this.RelatingElement.Value;
        }

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedSurfaceFeatures.Data == DataEntry.Value)
            {
                if (RelatedSurfaceFeatures.Value != null)
                {
                    foreach (var v in RelatedSurfaceFeatures.Value.Where(id => !id.IsNull))
                    {
                        yield return v;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the base ids first, then RelatingElement if set and non-null, then each non-null
        /// feature id. Duplicates are not removed.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var v in base.ReferencedIfcIds())
            {
                yield return v;
            }
            if (RelatingElement.Data == DataEntry.Value)
            {
                var val = RelatingElement.Value;
                if (!val.IsNull)
                {
                    yield return RelatingElement.Value;
                }
            }
            if (RelatedSurfaceFeatures.Data == DataEntry.Value)
            {
                if (RelatedSurfaceFeatures.Value != null)
                {
                    foreach (var v in RelatedSurfaceFeatures.Value.Where(id => !id.IsNull))
                    {
                        yield return v;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the copy in other through the public constructor, so it is hashed and added
        /// there. The own id and every referenced id are mapped through map; GlobalId is kept
        /// unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = this.IfcId.IfcIdCopy(map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            var nameCopy = Name.IfcIdCopy(map);
            var descriptionCopy = Description.IfcIdCopy(map);
            var relatingElementCopy = RelatingElement.IfcIdCopy(map);
            var relatedSurfaceFeaturesCopy = RelatedSurfaceFeatures.IfcIdCopy(map);
            new IfcRelAdheresToElement(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatingElementCopy, relatedSurfaceFeaturesCopy);
        }
        /// <summary>
        /// Three-way result: null means unchanged, IfcId.Null means this object was removed, and
        /// any other id is the replacement.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var fail = false;
            // The relationship is removed when its relating element is unset, null or deprecated.
            if (!(RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull && !deprecations.Contains(RelatingElement.Value)))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            // It is also removed when no live feature remains; for example, features {7, 8} with
            // deprecations {7, 8}.
            if (!(RelatedSurfaceFeatures.Data == DataEntry.Value && RelatedSurfaceFeatures.Value != null && RelatedSurfaceFeatures.Value.Count > 0 && RelatedSurfaceFeatures.Value.Any(id => !deprecations.Contains(id))))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            var newRelatedSurfaceFeatures = RelatedSurfaceFeatures;
            // Only a partial overlap reaches here. Features {7, 8, 9} with deprecations {8} give
            // {7, 9} and set fail, meaning a replacement is needed.
            if (RelatedSurfaceFeatures.Value.Any(id => deprecations.Contains(id)))
            {
                newRelatedSurfaceFeatures = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedSurfaceFeatures.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                fail = true;
            }
            if (!fail)
            {
                return null;
            }
            // Removing first means the replacement, which reuses GlobalId and takes a new id one
            // past the maximum, never coexists with the old object.
            Database.RemoveObject(this.IfcId);
            var newRelationship = new IfcRelAdheresToElement(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingElement, newRelatedSurfaceFeatures);
            return newRelationship.IfcId;
        }
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            if (item is not IfcRelAdheresToElement t)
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
        /// Leaves out GlobalId and OwnerHistory, which SameData checks. ComputeContentHash folds in
        /// exactly these four attributes, so an attribute added here must be added there too.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            if (item is not IfcRelAdheresToElement t)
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
            if (RelatingElement != t.RelatingElement)
            {
                return false;
            }
            if (!RelatedSurfaceFeatures.ContentEqualsExpressSet(t.RelatedSurfaceFeatures))
            {
                return false;
            }
            return true;
        }
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedSurfaceFeatures_6)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingElement_5);
            crc.AddExpressSet(relatedSurfaceFeatures_6);
            return crc.Inverse;
        }
        /// <summary>
        /// Reports the relating element as the object this hangs on when it is set and non-null;
        /// otherwise it returns an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (this.RelatingElement.Data == DataEntry.Value)
            {
                var id = this.RelatingElement.Value;
                if (!id.IsNull)
                {
                    return new[] { this.RelatingElement.Value };
                }
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// With callAsAddOn true, the relating element named by AddOnTo is left out. The add-ons
        /// stored under this id, or null if there are none, are hashed last. DeepEquals checks the
        /// same attributes under the same flag.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            if (!callAsAddOn)
            {
                crc.AddDeepHash(this.Database, this.RelatingElement, addOns);
            }
            crc.AddDeepHashExpressSet(this.Database, this.RelatedSurfaceFeatures, addOns);
            var addOn = addOns is not null && addOns.TryGetValue(this.IfcId, out var a) ? a : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOn, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (item is not IfcRelAdheresToElement other)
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
            if (!callAsAddOn && !ImportDeepComparison.DeepEquals(this.Database, this.RelatingElement, thisAddOns, other.Database, other.RelatingElement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.RelatedSurfaceFeatures, thisAddOns, other.Database, other.RelatedSurfaceFeatures, itemAddOns))
            {
                return false;
            }
            // Each side's add-on list is looked up by its own id in its own dictionary. A missing
            // dictionary or entry counts as null.
            var addOn = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var a) ? a : null;
            var otherAddOn = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var oa) ? oa : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
        }
    }
}
