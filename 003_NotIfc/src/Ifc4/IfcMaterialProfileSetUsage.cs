/*
 * Holds one material-profile-set usage record in an IfcDatabase: an id reference to a profile set,
 * an integer cardinal point and a double reference extent, each wrapped in an Entry that may be
 * unset. Records enter a database through the public constructor, which registers itself at once,
 * through Spawn, which first asks the database for an existing match, or through the parser, which
 * builds a record from a list of attribute strings. ToString writes the three attributes back in
 * the order the parser reads them. AddCopyTo and SpawnDeepCopyTo move records to another database
 * through an id map, the latter reusing a target record that passes DeepEquals, where the
 * reference is compared through the referenced object rather than by raw id.
 */
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportIO;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
    public class IfcMaterialProfileSetUsage : IfcMaterialUsageDefinition, IMaterialProfileSetUsage
    {
        /// <summary>
        /// Counts as a reference only when its Data is DataEntry.Value and the id is not null,
        /// which is what ReferencedIfcIds checks.
        /// </summary>
        public readonly Entry<IfcId> ForProfileSet;
        public readonly Entry<int> CardinalPoint;
        public readonly Entry<double> ReferenceExtent;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMaterialProfileSetUsage;
        }
        public IMaterialProfileSet ProfileSet
        {
            get
            {
                // An entry not in the Value state gives null without touching the database; a set
                // id whose object is not an IMaterialProfileSet also gives null through the as
                // cast.
                if (ForProfileSet.Data != DataEntry.Value)
                {
                    return null;
                }
                return Database.GetObject(ForProfileSet.Value) as IMaterialProfileSet;
            }
        }
        /// <summary>
        /// Registers the record in database straight away, with the hash computed from the same
        /// three entries; Spawn instead reuses an existing match rather than adding a second
        /// record.
        /// </summary>
        public IfcMaterialProfileSetUsage(IfcDatabase database
            , IfcId id
            , Entry<IfcId> forProfileSet_1
            , Entry<int> cardinalPoint_2
            , Entry<double> referenceExtent_3
            ) : this(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3, ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Stores the fields and the given hash without registering. This lets it serve both as the
        /// probe handed to ExistingIfcId (null database, null id) and as the step before an
        /// explicit AddToDatabase. A subclass passes its own wider hash here.
        /// </summary>
        protected IfcMaterialProfileSetUsage(IfcDatabase database
            , IfcId id
            , Entry<IfcId> forProfileSet_1
            , Entry<int> cardinalPoint_2
            , Entry<double> referenceExtent_3, uint contentHash
            ) : base(database, id, contentHash)
        {
            ForProfileSet = forProfileSet_1;
            CardinalPoint = cardinalPoint_2;
            ReferenceExtent = referenceExtent_3;
        }
        public static IfcMaterialProfileSetUsage Spawn(IfcDatabase db
            , Entry<IfcId> forProfileSet_1
            , Entry<int> cardinalPoint_2
            , Entry<double> referenceExtent_3
            )
        {
            var newContentHash = ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3);
            var existing = db.ExistingIfcId(new IfcMaterialProfileSetUsage(null, IfcId.Null, forProfileSet_1, cardinalPoint_2, referenceExtent_3, newContentHash));

            if (existing != null)
            {
                // When several ids match, the lowest is returned, so repeated calls with the same
                // entries give the same record; matches 12 and 7 return the record with id 7.
                return (IfcMaterialProfileSetUsage)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // New ids are one above the current maximum, so a maximum of 40 gives 41.
            var result = new IfcMaterialProfileSetUsage(db, new IfcId(db.MaxIfcId() + 1), forProfileSet_1, cardinalPoint_2, referenceExtent_3, newContentHash);
            result.AddToDatabase();
            return result;
        }
        public static (bool, IfcBase) TryMaterialProfileSetUsageFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            var allOk = true;
            // An attribute missing from a short list is read as "$", so it parses like an explicit
            // unset value instead of indexing past the end.
            s = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> forProfileSet;
            if (!ImportIO.TryFromIfcString(s, out forProfileSet))
            {
                // A failure clears allOk, logs an error and falls back to an unset entry, so the
                // remaining attributes are still parsed.
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsage)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                forProfileSet = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 1 < data.Count ? data[1] : "$";
            Entry<int> cardinalPoint;
            if (!ImportIO.TryFromIfcString(s, out cardinalPoint))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsage)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {s}");
                cardinalPoint = new Entry<int>(DataEntry.Null, 0);
            }

            s = 2 < data.Count ? data[2] : "$";
            Entry<double> referenceExtent;
            if (!ImportIO.TryFromIfcString(s, out referenceExtent))
            {
                allOk = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcMaterialProfileSetUsage)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}");
                referenceExtent = new Entry<double>(DataEntry.Null, 0d);
            }
            // Built with the public constructor, so the record is added to database even when
            // allOk is false; the flag is returned beside it.
            return (allOk, new IfcMaterialProfileSetUsage(
                database, id, forProfileSet, cardinalPoint, referenceExtent
                ));
        }
        /// <summary>
        /// Attributes are written comma-separated in the same order as data[0], data[1] and data[2]
        /// in the parser.
        /// </summary>
        public override string ToString()
        {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCMATERIALPROFILESETUSAGE(" + 
                $"{ImportIO.ToIfcString(ForProfileSet)}," + 
                $"{ImportIO.ToIfcString(CardinalPoint)}," + 
                $"{ImportIO.ToIfcString(ReferenceExtent)}" + 
                $");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ForProfileSet.Data == DataEntry.Value && !ForProfileSet.Value.IsNull) yield return ForProfileSet.Value;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both this record's id and its reference are translated through map. The public
            // constructor registers the copy in other and recomputes its hash from the mapped
            // reference, so the new object need not be kept.
            var newIfcId = IfcId.IfcIdCopy(map);
            var newForProfileSet_1 = ForProfileSet.IfcIdCopy(map);
            new IfcMaterialProfileSetUsage(other, newIfcId
                , newForProfileSet_1
                , CardinalPoint
                , ReferenceExtent);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied or matched, so a record reached twice is not
            // copied twice.
            if (map.ContainsKey(IfcId)) return;
            // The reference is spawned first because the hash and the probe must use the
            // target-side id, not the source id.
            var newForProfileSet_1 = ForProfileSet.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
            var newContentHash = ComputeContentHash(newForProfileSet_1, CardinalPoint, ReferenceExtent);
            var existing = target.ExistingIfcId(new IfcMaterialProfileSetUsage(null, IfcId.Null, newForProfileSet_1
                , CardinalPoint
                , ReferenceExtent
                , newContentHash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, and the first that DeepEquals this
                // record, add-ons included, is mapped and reused.
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcMaterialProfileSetUsage)target.GetObject(id);
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            var result = new IfcMaterialProfileSetUsage(target, new IfcId(target.MaxIfcId() + 1)
                , newForProfileSet_1
                , CardinalPoint
                , ReferenceExtent, newContentHash);
            result.AddToDatabase();
            // map is filled before add-ons are replayed. Each add-on listed for this record is
            // then spawned with the new record's id as its hook; ids that GetObject cannot resolve
            // are skipped.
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
        /// Shallow comparison: the reference is compared as a raw Entry, so only records with the
        /// same id agree.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // The ClassId test rejects subclasses such as IfcMaterialProfileSetUsageTapering,
            // whose ClassId differs, even though the is test accepts them.
            if (item is IfcMaterialProfileSetUsage other && IfcClassId.IfcMaterialProfileSetUsage == other.ClassId()
                && ForProfileSet == other.ForProfileSet
                && CardinalPoint == other.CardinalPoint
                && ReferenceExtent == other.ReferenceExtent
                ) return true;
            return false;
        }
        /// <summary>
        /// Adds the three entries to a CRC32 in declaration order, so records whose entries compare
        /// equal in SameContent get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3)
        {
            var result = new Crc32();
            result.Add(forProfileSet_1);
            result.Add(cardinalPoint_2);
            result.Add(referenceExtent_3);
            return result.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Crc32();
            // The reference goes through AddDeepHash with this database and addOns instead of
            // adding its raw id. The add-on hash is folded in last, and DeepEquals checks the same
            // parts in the same order.
            result.AddDeepHash(Database, ForProfileSet, addOns);
            result.Add(CardinalPoint);
            result.Add(ReferenceExtent);
            // A null addOns dictionary or a missing key gives null.
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var found)) ? found : null;
            result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return result.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcMaterialProfileSetUsage other)) return false;
            if (IfcClassId.IfcMaterialProfileSetUsage != other.ClassId()) return false;
            // The reference is resolved in each record's own database, so the two sides may hold
            // different ids for the same structure.
            if (!Database.DeepEquals(ForProfileSet, thisAddOns, other.Database, other.ForProfileSet, itemAddOns)) return false;
            if (CardinalPoint != other.CardinalPoint) return false;
            if (ReferenceExtent != other.ReferenceExtent) return false;
            // Either dictionary may be null, and a missing entry passes null to the add-on
            // comparison.
            var thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound)) ? thisFound : null;
            var otherList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound)) ? otherFound : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, otherList, itemAddOns, true)) return false;
            return true;
        }
    }
}
