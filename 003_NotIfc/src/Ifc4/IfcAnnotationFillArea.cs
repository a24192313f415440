/*
 * Defines a fill-area geometry item made of one outer boundary reference and a collection of inner
 * boundary references, with no GlobalId of its own. Objects are parsed from record strings,
 * written back as text, copied between databases, or created through Spawn, which returns an
 * existing object with the same content hash instead of adding a new one. The inner boundaries are
 * hashed and compared through the set helpers. Because there are no identity attributes, SameData
 * is the same test as SameContent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
    /*************************************
     * Real implementation of IfcAnnotationFillArea
     * Implements any explicit (not derived from others) attributes
     */
    public sealed class IfcAnnotationFillArea : IfcGeometricRepresentationItem
    {
        // Exported information about the type
        public override IfcClassId ClassId() {return IfcClassId.IfcAnnotationFillArea;}


        /// <summary>
        /// Reported by ReferencedIfcIds only when the entry holds a value with a non-null id.
        /// </summary>
        public readonly Entry<IfcId> OuterBoundary;
        /// <summary>
        /// Hashed with AddExpressSet and compared with ContentEqualsExpressSet; null ids in it are
        /// skipped when references are listed.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> InnerBoundaries;

        // Normal constructor
        public IfcAnnotationFillArea(IfcDatabase database, IfcId id, Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2)
            : this (database, id, outerBoundary_1, innerBoundaries_2, ComputeContentHash(outerBoundary_1, innerBoundaries_2)) 
        {
            // As with the other constructor pair, only this public path registers the object.
            AddToDatabase();
        }

        private IfcAnnotationFillArea(IfcDatabase database, IfcId id, Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2, uint contentHash)
            : base(database, id, contentHash) 
        {
            OuterBoundary = outerBoundary_1;
            InnerBoundaries = innerBoundaries_2;
        }

        /// <summary>
        /// When ExistingIfcId reports any matches, the lowest id is returned with no DeepEquals
        /// check; e.g. matches 12 and 7 return object 7. Otherwise a new object gets the maximum id
        /// plus one.
        /// </summary>
        public static IfcAnnotationFillArea Spawn(IfcDatabase db, Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2)
        {
            uint contentHash = ComputeContentHash(outerBoundary_1, innerBoundaries_2);
            // The probe has a null database and goes through the private constructor, so it is
            // never registered.
            var copies = db.ExistingIfcId(new IfcAnnotationFillArea(null, IfcId.Null, outerBoundary_1, innerBoundaries_2, contentHash));
            if (copies != null) return (IfcAnnotationFillArea)db.GetObject(new IfcId(copies.Select(x => x.Id).Min()));
            var newObject = new IfcAnnotationFillArea(db, new IfcId(db.MaxIfcId() + 1), outerBoundary_1, innerBoundaries_2, contentHash);
            newObject.AddToDatabase();
            return newObject;
        }

        /// <summary>
        /// Reads positions 0 and 1, treating a missing position as "$". Each parse failure is
        /// logged, replaced by a null entry and clears success, but the object is still built and
        /// registered under id.
        /// </summary>
        public static (bool, IfcBase) TryAnnotationFillAreaFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            string ifcData;
            bool success = true;
            ifcData = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> outerBoundary_1;
            if (!ImportIO.TryFromIfcString(ifcData, out outerBoundary_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotationFillArea " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                outerBoundary_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            ifcData = (1 < data.Count) ? data[1] : "$";
            Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2;
            if (!ImportIO.TryFromIfcString(ifcData, out innerBoundaries_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAnnotationFillArea " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcData);
                // The fallback Value is an empty collection rather than null.
                innerBoundaries_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }
            return (success, new IfcAnnotationFillArea(database, id
                  , outerBoundary_1
                  , innerBoundaries_2
));
        }

        public override string ToString() => IfcId.ToIfcString() + "= IFCANNOTATIONFILLAREA("
                 + OuterBoundary.ToIfcString() + "," 
                 + InnerBoundaries.ToIfcString() + ");";

        /// <summary>
        /// Lists the outer id, then the inner ids, skipping unset entries and null ids; e.g. inner
        /// boundaries #5, null, #9 yield #5 and #9.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (OuterBoundary.Data == DataEntry.Value)
            {
                var temp = OuterBoundary.Value;
                if (!temp.IsNull) yield return OuterBoundary.Value;
            }
            if (InnerBoundaries.Data == DataEntry.Value && InnerBoundaries.Value != null)
            {
                foreach (IfcId id in InnerBoundaries.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Translates this object's id and both boundary references through map and lets the public
        /// constructor register the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var newOuterBoundary_1 = OuterBoundary.IfcIdCopy(map);
            var newInnerBoundaries_2 = InnerBoundaries.IfcIdCopy(map);
            new IfcAnnotationFillArea(other
                       , newIfcId
                       , newOuterBoundary_1
                       , newInnerBoundaries_2);
        }

        /// <summary>
        /// Spawns the boundaries into target first and hashes the rewritten entries. It then reuses
        /// the lowest-id candidate that DeepEquals confirms, or else adds a new object at the
        /// maximum id plus one and copies its add-ons. No GlobalId handling is needed since this
        /// type has none.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var newOuterBoundary_1 = OuterBoundary.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newInnerBoundaries_2 = InnerBoundaries.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint newContentHash = ComputeContentHash(newOuterBoundary_1, newInnerBoundaries_2);
                var copies = target.ExistingIfcId(new IfcAnnotationFillArea(null, IfcId.Null, newOuterBoundary_1, newInnerBoundaries_2, newContentHash));
                if (copies != null)
                {
                    foreach (IfcId id in copies.OrderBy(x => x.Id))
                    {
                        var copy = (IfcAnnotationFillArea) target.GetObject(id);
                        if (DeepEquals(thisAddOns, copy, targetAddOns, false))
                        {
                            // We found a copy that's identical to this object, hook to that instead
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }

                var newObject = new IfcAnnotationFillArea(target
                    , new IfcId(target.MaxIfcId() + 1)
                    , newOuterBoundary_1
                    , newInnerBoundaries_2
                    , newContentHash);

                // Registered and mapped before add-ons are copied, so they can hook to
                // newObject.IfcId and references back find it in map.
                newObject.AddToDatabase();
                map.Add(IfcId, newObject.IfcId);

                // Deep copy all addons to this object, and all addons to those addons
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
                {
                    if (addOnIds != null)
                    {
                        foreach (var o in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            o.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
                        }
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // No AddOns, nothing to do
        }

        /// <summary>
        /// With no GlobalId or OwnerHistory, full equality reduces to content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// The outer boundary ids must match exactly, while inner boundaries go through the set
        /// comparison.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAnnotationFillArea other)
            {
                if (OuterBoundary == other.OuterBoundary)
                {
                    if (InnerBoundaries.ContentEqualsExpressSet(other.InnerBoundaries))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hashes the outer boundary, then the inner set. It must cover what SameContent compares
        /// so that equal objects share a hash for Spawn and deep-copy lookups.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> outerBoundary_1, Entry<ReadOnlyCollection<IfcId>> innerBoundaries_2)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, outerBoundary_1);
            ImportExtensions.AddExpressSet(crc, innerBoundaries_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced boundary objects' contents through the database, plus this
        /// object's add-on set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var deepCrc = new Crc32();
            ImportDeepComparison.AddDeepHash(deepCrc, (IfcDataStorage)Database, OuterBoundary, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(deepCrc, Database, InnerBoundaries, addOns);
            {
                var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> value) ? value : null;
                deepCrc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            }
            return deepCrc.Inverse;
        }

        /// <summary>
        /// After the null and type tests, compares the outer boundary and the inner set across both
        /// databases, then compares the add-ons attached to each object.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (null == item)
            {
                return false;
            }
            if (!(item is IfcAnnotationFillArea other))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, OuterBoundary, thisAddOns, (IfcDataStorage)other.Database, other.OuterBoundary, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, InnerBoundaries, thisAddOns, other.Database, other.InnerBoundaries, itemAddOns))
            {
                return false;
            }
            {
                var rvAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> rv) ? rv : null;
                var itemAddOnsreferencingItems = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> items) ? items : null;
                if (!SharedDeepComparison.DeepEqualsExpressSet(Database, rvAddOns, thisAddOns, other.Database, itemAddOnsreferencingItems, itemAddOns, true))
                {
                    return false;
                }
            }
            return true;
        }

    } // class IfcAnnotationFillArea

}
