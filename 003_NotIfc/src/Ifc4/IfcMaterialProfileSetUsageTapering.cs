/*
 * Extends the profile-set usage record with a second profile-set reference and a second integer
 * cardinal point, giving five attributes. It repeats the base record's flow: a registering
 * constructor, a Spawn that reuses an existing match, a parser, a writer, an id-map copy and a
 * deduplicating deep copy. Each step handles the two extra attributes after the inherited three.
 * The content hash, deep hash and equality checks cover all five attributes in order, and the hash
 * stored through the base constructor is the five-attribute one computed here.
 */
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportIO;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
    /// <summary>
    /// Sealed, so an is test against this class already fixes the exact type; SameContent and
    /// DeepEquals rely on that instead of comparing ClassId.
    /// </summary>
    public sealed class IfcMaterialProfileSetUsageTapering : IfcMaterialProfileSetUsage
    {
        /// <summary>
        /// Second profile-set id, handled like ForProfileSet in every reference, copy, hash and
        /// comparison path below.
        /// </summary>
        public readonly Entry<IfcId> ForProfileEndSet;
        public readonly Entry<int> CardinalEndPoint;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMaterialProfileSetUsageTapering;
        }
        /// <summary>
        /// Registers at once, using the five-attribute hash rather than the base's three-attribute
        /// one.
        /// </summary>
        public IfcMaterialProfileSetUsageTapering(IfcDatabase database
            , IfcId id
            , Entry<IfcId> forProfileSet_1
            , Entry<int> cardinalPoint_2
            , Entry<double> referenceExtent_3
            , Entry<IfcId> forProfileEndSet_4
            , Entry<int> cardinalEndPoint_5
            ) : this(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5, ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Private, so only this class builds unregistered probes. contentHash is passed up to the
        /// base constructor, so the stored hash covers all five attributes.
        /// </summary>
        private IfcMaterialProfileSetUsageTapering(IfcDatabase database
            , IfcId id
            , Entry<IfcId> forProfileSet_1
            , Entry<int> cardinalPoint_2
            , Entry<double> referenceExtent_3
            , Entry<IfcId> forProfileEndSet_4
            , Entry<int> cardinalEndPoint_5, uint contentHash
            ) : base(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3, contentHash)
        {
            ForProfileEndSet = forProfileEndSet_4;
            CardinalEndPoint = cardinalEndPoint_5;
        }
        public static IfcMaterialProfileSetUsageTapering Spawn(IfcDatabase db
            , Entry<IfcId> forProfileSet_1
            , Entry<int> cardinalPoint_2
            , Entry<double> referenceExtent_3
            , Entry<IfcId> forProfileEndSet_4
            , Entry<int> cardinalEndPoint_5
            )
        {
            // Same flow as the base Spawn, but the hash and the probe include both end attributes,
            // so a record matching only the first three is not reused.
            var newContentHash = ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5);
            var existing = db.ExistingIfcId(new IfcMaterialProfileSetUsageTapering(null, IfcId.Null, forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5, newContentHash));

            if (existing != null)
            {
                // Among several matches the lowest id is returned, keeping the result stable
                // across calls.
                return (IfcMaterialProfileSetUsageTapering)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one above the database maximum, and the record is registered only
            // after it is fully built.
            var result = new IfcMaterialProfileSetUsageTapering(db, new IfcId(db.MaxIfcId() + 1), forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5, newContentHash);
            result.AddToDatabase();
            return result;
        }
        public static (bool, IfcBase) TryMaterialProfileSetUsageTaperingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            var allOk = true;
            // Missing attributes read as "$", so a three-element list leaves both end attributes
            // parsed from "$" instead of indexing past the end.
            s = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> forProfileSet;
            if (!ImportIO.TryFromIfcString(s, out forProfileSet))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsageTapering)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                forProfileSet = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 1 < data.Count ? data[1] : "$";
            Entry<int> cardinalPoint;
            if (!ImportIO.TryFromIfcString(s, out cardinalPoint))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsageTapering)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {s}");
                cardinalPoint = new Entry<int>(DataEntry.Null, 0);
            }

            s = 2 < data.Count ? data[2] : "$";
            Entry<double> referenceExtent;
            if (!ImportIO.TryFromIfcString(s, out referenceExtent))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsageTapering)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}");
                referenceExtent = new Entry<double>(DataEntry.Null, 0d);
            }

            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> forProfileEndSet;
            // Same fallback as the inherited attributes: allOk is cleared, an error is logged and
            // the entry is left unset.
            if (!ImportIO.TryFromIfcString(s, out forProfileEndSet))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsageTapering)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                forProfileEndSet = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            Entry<int> cardinalEndPoint;
            if (!ImportIO.TryFromIfcString(s, out cardinalEndPoint))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsageTapering)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {s}");
                cardinalEndPoint = new Entry<int>(DataEntry.Null, 0);
            }
            // The record is registered by the public constructor even when any attribute failed.
            return (allOk, new IfcMaterialProfileSetUsageTapering(
                database, id, forProfileSet, cardinalPoint, referenceExtent, forProfileEndSet, cardinalEndPoint
                ));
        }
        /// <summary>
        /// Five attributes in parser order; the two end attributes follow the three inherited ones.
        /// </summary>
        public override string ToString()
        {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCMATERIALPROFILESETUSAGETAPERING(" + 
                $"{ImportIO.ToIfcString(ForProfileSet)}," + 
                $"{ImportIO.ToIfcString(CardinalPoint)}," + 
                $"{ImportIO.ToIfcString(ReferenceExtent)}," + 
                $"{ImportIO.ToIfcString(ForProfileEndSet)}," + 
                $"{ImportIO.ToIfcString(CardinalEndPoint)}" + 
                $");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base yields ForProfileSet when it is set; the end set follows, so a record with
            // both references set yields two ids, which may be equal.
            foreach (var item in base.ReferencedIfcIds()) yield return item;
            if (ForProfileEndSet.Data == DataEntry.Value && !ForProfileEndSet.Value.IsNull) yield return ForProfileEndSet.Value;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both references are translated through map before the constructor registers the copy
            // in other.
            var newIfcId = IfcId.IfcIdCopy(map);
            var newForProfileSet_1 = ForProfileSet.IfcIdCopy(map);
            var newForProfileEndSet_4 = ForProfileEndSet.IfcIdCopy(map);
            new IfcMaterialProfileSetUsageTapering(other, newIfcId
                , newForProfileSet_1
                , CardinalPoint
                , ReferenceExtent
                , newForProfileEndSet_4
                , CardinalEndPoint);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An already-mapped id returns early, so a record reached through several paths is
            // copied once.
            if (map.ContainsKey(IfcId)) return;
            // Both references are spawned in the target first, because the hash and the probe need
            // target-side ids.
            var newForProfileSet_1 = ForProfileSet.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var newForProfileEndSet_4 = ForProfileEndSet.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var newContentHash = ComputeContentHash(newForProfileSet_1, CardinalPoint, ReferenceExtent, newForProfileEndSet_4, CardinalEndPoint);
            var existing = target.ExistingIfcId(new IfcMaterialProfileSetUsageTapering(null, IfcId.Null, newForProfileSet_1
                , CardinalPoint
                , ReferenceExtent
                , newForProfileEndSet_4
                , CardinalEndPoint
                , newContentHash));
            if (existing != null)
            {
                // The first candidate in ascending id order that passes DeepEquals, add-ons
                // included, is mapped and reused.
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcMaterialProfileSetUsageTapering)target.GetObject(id);
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            var result = new IfcMaterialProfileSetUsageTapering(target, new IfcId(target.MaxIfcId() + 1)
                , newForProfileSet_1
                , CardinalPoint
                , ReferenceExtent
                , newForProfileEndSet_4
                , CardinalEndPoint, newContentHash);
            result.AddToDatabase();
            // Mapping precedes the add-on replay, and each resolvable add-on is spawned onto the
            // new record's id.
            map.Add(IfcId, result.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out var add) && add != null)
            {
                foreach (var addOn in add.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }
        /// <summary>
        /// Does nothing; AddOnTo returns no ids for this record.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Shallow comparison, with both references compared as raw entries.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // All five entries must match, the two references by raw id.
            if (item is IfcMaterialProfileSetUsageTapering other
                && ForProfileSet == other.ForProfileSet
                && CardinalPoint == other.CardinalPoint
                && ReferenceExtent == other.ReferenceExtent
                && ForProfileEndSet == other.ForProfileEndSet
                && CardinalEndPoint == other.CardinalEndPoint
                ) return true;
            return false;
        }
        /// <summary>
        /// Adds the five entries to a CRC32 in declaration order. Tapering records never use the
        /// base ComputeContentHash, because they never call the base public constructor.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3, Entry<IfcId> forProfileEndSet_4, Entry<int> cardinalEndPoint_5)
        {
            var result = new Crc32();
            result.Add(forProfileSet_1);
            result.Add(cardinalPoint_2);
            result.Add(referenceExtent_3);
            result.Add(forProfileEndSet_4);
            result.Add(cardinalEndPoint_5);
            return result.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Crc32();
            // Both references go through AddDeepHash with this database and addOns, so neither
            // adds its raw id; DeepEquals checks the same five parts and then the add-ons in the
            // same order.
            result.AddDeepHash(Database, ForProfileSet, addOns);
            result.Add(CardinalPoint);
            result.Add(ReferenceExtent);
            result.AddDeepHash(Database, ForProfileEndSet, addOns);
            result.Add(CardinalEndPoint);
            // A null addOns dictionary or a missing key gives null.
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var found)) ? found : null;
            result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return result.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcMaterialProfileSetUsageTapering other)) return false;
            // Each reference is resolved in its own record's database, so ids may differ between
            // the two sides.
            if (!Database.DeepEquals(ForProfileSet, thisAddOns, other.Database, other.ForProfileSet, itemAddOns)) return false;
            if (CardinalPoint != other.CardinalPoint) return false;
            if (ReferenceExtent != other.ReferenceExtent) return false;
            if (!Database.DeepEquals(ForProfileEndSet, thisAddOns, other.Database, other.ForProfileEndSet, itemAddOns)) return false;
            if (CardinalEndPoint != other.CardinalEndPoint) return false;
            // Either dictionary may be null, and a missing entry passes null to the add-on
            // comparison.
            var thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound)) ? thisFound : null;
            var otherList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound)) ? otherFound : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, otherList, itemAddOns, true)) return false;
            return true;
        }
    }
}
