/*
 * Represents a mapped representation item as two references, a mapping source and a mapping
 * target. Each is an Entry that either holds an IfcId or carries a non-value Data marker. The
 * public constructor and Spawn register the item in an IfcDatabase. Spawn first asks the database
 * for stored items that match a probe built from the same values, and reuses the one with the
 * lowest id. The parser turns two text fields into entries, ToString writes them back, and
 * AddCopyTo remaps both references into another database. The content hash and shallow comparison
 * look only at the stored references, while DeepHash and DeepEquals follow them and also compare
 * the add-on sets keyed by this item's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMappedItem : IfcRepresentationItem
    {
        /// <summary>
        /// Readonly and set only in the private constructor, so the content hash computed from it
        /// stays valid for the item's lifetime.
        /// </summary>
        public readonly Entry<IfcId> MappingSource;
        public readonly Entry<IfcId> MappingTarget;
        public override IfcClassId ClassId() { return IfcClassId.IfcMappedItem; }
        
        /// <summary>
        /// Computes the content hash from both entries, then registers the item; the caller
        /// supplies the id, as Spawn and the parser do.
        /// </summary>
        public IfcMappedItem(IfcDatabase database, IfcId id, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2) :
            this(database, id, mappingSource_1, mappingTarget_2, ComputeContentHash(
                mappingSource_1, mappingTarget_2
            )) { AddToDatabase(); }
        
        /// <summary>
        /// Builds the object without registering it; Spawn uses this with a null database and
        /// IfcId.Null to make a lookup probe.
        /// </summary>
        IfcMappedItem(IfcDatabase database, IfcId id, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2, uint contentHash) :
            base(database, id, contentHash)
        {
            MappingSource = mappingSource_1;
            MappingTarget = mappingTarget_2;
        }
    
        public static IfcMappedItem Spawn(IfcDatabase db, Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2)
        {
            uint contentHash_1 = ComputeContentHash(mappingSource_1, mappingTarget_2);
            // The probe is never added to a database; it exists only so ExistingIfcId can compare
            // its hash and fields against stored items.
            IEnumerable<IfcId> matchingElements = db.ExistingIfcId(new IfcMappedItem(null, IfcId.Null, mappingSource_1, mappingTarget_2, contentHash_1));
            if (matchingElements != null)
            {
                // When several stored items match, the smallest numeric id wins (matches with ids
                // 12 and 7 give 7), so repeated calls return the same item.
                return (IfcMappedItem)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(matchingElements, x => x.Id))));
            }
            // With no match, the new id is one above the current maximum, and the private
            // constructor is used so registration happens once, on the next line.
            IfcMappedItem element = new IfcMappedItem(db, new IfcId(db.MaxIfcId() + 1), mappingSource_1, mappingTarget_2, contentHash_1);
            element.AddToDatabase();
            return element;
        }

        /// <summary>
        /// Fields are positional: index 0 is the source and index 1 the target, and a missing field
        /// is read as "$". A field that fails to parse is logged, replaced by a Null entry and
        /// makes the first tuple value false. The item is still built and registered through the
        /// public constructor either way.
        /// </summary>
        public static (bool, IfcBase) TryMappedItemFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId__, List<string> data)
        {
            bool valuesParsedCorrectly = true;
            string currentField;
            currentField = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> mappingSource_1))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMappedItem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                mappingSource_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> mappingTarget_2))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMappedItem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                mappingTarget_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (valuesParsedCorrectly, (IfcBase)(new IfcMappedItem(database, id, mappingSource_1, mappingTarget_2)));
        }

        public override string ToString()
        {
            // Writes the id, then the two entries in attribute order, comma separated and closed
            // with ");".
            return $"{IfcId.ToIfcString()}" +
                $"= IFCMAPPEDITEM(" +
                $"{MappingSource.ToIfcString()}," +
                $"{MappingTarget.ToIfcString()}" +
            ");";
        }

        /// <summary>
        /// Yields a reference only when the entry holds a value and that IfcId is not null, source
        /// before target; the lazy iterator reads the fields each time it is enumerated.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (MappingSource.Data == DataEntry.Value)
            {
                IfcId reference_1 = MappingSource.Value;
                if (!reference_1.IsNull) yield return MappingSource.Value;
            }
            if (MappingTarget.Data == DataEntry.Value)
            {
                IfcId reference_2 = MappingTarget.Value;
                if (!reference_2.IsNull) yield return MappingTarget.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the item's own id and its references are translated through map, and the public
            // constructor registers the copy in other.
            IfcId idOther = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> mappingSource_1 = ImportExtensions.IfcIdCopy(MappingSource, map);
            Entry<IfcId> mappingTarget_2 = ImportExtensions.IfcIdCopy(MappingTarget, map);
            IfcMappedItem itemCopy = new IfcMappedItem(other, idOther, mappingSource_1, mappingTarget_2);
        }

        /// <summary>
        /// This entity has no identity attributes beyond its content, so data equality is content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the raw entries, so two items pointing at different ids with equal targets
        /// differ here; DeepEquals covers that case.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcMappedItem i)
            {
                if (MappingSource != i.MappingSource) return false;
                if (MappingTarget != i.MappingTarget) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Source is added before target, so swapping the two references changes the hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, mappingSource_1);
            ImportIO.Add(crc, mappingTarget_2);
            return crc.Inverse;
        }

        /// <summary>
        /// This item attaches to nothing, so it contributes no add-on relations.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes what the references point to rather than their ids, then folds in the hash of
        /// this item's add-on set, passing null when addOns is null or has no list for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, MappingSource, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, MappingTarget, addOns);
            List<IfcId> thisAggregates;
            if (addOns != null && addOns.TryGetValue(IfcId, out thisAggregates))
            {
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAggregates, addOns, true));
            }
            else
            {
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
            }
            return crc.Inverse;
        }

        /// <summary>
        /// Returns false at once for a null or differently typed item, then deep-compares source
        /// and target across the two databases before the add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcMappedItem)) return false;
            IfcMappedItem i = (IfcMappedItem) item;
            if (!ImportDeepComparison.DeepEquals(Database, MappingSource, thisAddOns, i.Database, i.MappingSource, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, MappingTarget, thisAddOns, i.Database, i.MappingTarget, itemAddOns)) return false;
            {
                List<IfcId> i1;
                // Four branches cover whether each side has an add-on list; a side without one is
                // passed as null so the sets are still compared, e.g. this side listed and the
                // other absent compares the list against null.
                if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out i1))
                {
                    List<IfcId> i2;
                    if (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out i2))
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, i1, thisAddOns, i.Database, i2, itemAddOns, true)) return false;
                    }
                    else
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, i1, thisAddOns, i.Database, null, itemAddOns, true)) return false;
                    }
                }
                else
                {
                    List<IfcId> i2;
                    if (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out i2))
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, i.Database, i2, itemAddOns, true)) return false;
                    }
                    else
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, i.Database, null, itemAddOns, true)) return false;
                    }
                }
            }
            return true;
        }
    } 
} 
