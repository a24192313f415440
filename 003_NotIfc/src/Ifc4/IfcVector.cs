/*
 * Represents an IFCVECTOR record, an orientation reference plus a magnitude, with no GUID of its
 * own. It parses from STEP attribute strings, writes back a STEP line, and copies into other
 * databases. Spawn and SpawnDeepCopyTo both look for existing records with matching content before
 * adding one. They do this by probing with an unregistered instance that carries a CRC32 of both
 * attributes.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcVector : IfcGeometricRepresentationItem, IIfcHatchLineDistanceSelect, IIfcVectorOrDirection
    {
        /// <summary>
        /// Reference to another record. ReferencedIfcIds reports it only when it holds a value that
        /// is not null.
        /// </summary>
        public readonly Entry<IfcId> Orientation;
        public readonly Entry<double> Magnitude;
        public override IfcClassId ClassId() => IfcClassId.IfcVector;
        /// <summary>
        /// Public constructor that hashes both attributes and registers the object in database.
        /// </summary>
        public IfcVector(IfcDatabase database, IfcId id, Entry<IfcId> orientation_1, Entry<double> magnitude_2) : this(database, id, orientation_1, magnitude_2, ComputeContentHash(orientation_1, magnitude_2))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object. It is used for null-database probes and for results that
        /// the caller registers explicitly.
        /// </summary>
        IfcVector(IfcDatabase database, IfcId id, Entry<IfcId> orientation_1, Entry<double> magnitude_2, uint contentHash) : base(database, id, contentHash)
        {
            Orientation = orientation_1;
            Magnitude = magnitude_2;
        }
        /// <summary>
        /// Lookup-or-create factory. When the database reports matching records, the one with the
        /// lowest id is returned, so among ids 15 and 9 it returns 9, with no further equality
        /// check. Only when nothing is reported is a new record created with id MaxIfcId + 1.
        /// </summary>
        public static IfcVector Spawn(IfcDatabase db, Entry<IfcId> orientation_1, Entry<double> magnitude_2)
        {
            var contentHash = ComputeContentHash(orientation_1, magnitude_2);
            var matchIds = db.ExistingIfcId(new IfcVector(null, IfcId.Null, orientation_1, magnitude_2, contentHash));
            if (matchIds != null)
            {
                var id = new IfcId(matchIds.Select(x => x.Id).Min());
                return (IfcVector)db.GetObject(id);
            }
            var result = new IfcVector(db, new IfcId(db.MaxIfcId() + 1), orientation_1, magnitude_2, contentHash);
            result.AddToDatabase();

            return result;
        }
        /// <summary>
        /// Reads from index 0 because the vector has no global id; a missing position is handed
        /// '$'. A failed attribute logs an error, becomes a Null entry (magnitude 0 in the Null
        /// state) and clears status, but the record is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryVectorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string dataToParse;
            bool status = true;
            dataToParse = (0 < data.Count)? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<IfcId> orientation_1))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcVector " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataToParse);
                orientation_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            };
            dataToParse = (1 < data.Count)? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataToParse, out Entry<double> magnitude_2))
            {
                status = false;
                Messages.Handle(Messages.Type.ERROR, "IfcVector " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataToParse);
                magnitude_2 = new Entry<double>(DataEntry.Null, 0d);
            };
            return (status, new IfcVector(database, id, orientation_1 , magnitude_2));
        }

        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCVECTOR(" + Orientation.ToIfcString() + "," + Magnitude.ToIfcString() + ");";
        }
        /// <summary>
        /// Yields at most one id: the orientation, and only when the entry holds a value and that
        /// id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Orientation.Data == DataEntry.Value)
            {
                var target = Orientation.Value;
                if (!target.IsNull)
                {
                    yield return Orientation.Value;
                }
            }
        }
        /// <summary>
        /// Remaps the record's own id and the orientation through map; Magnitude is copied as is.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var orientation_1 = Orientation.IfcIdCopy(map);
            new IfcVector(other, id, orientation_1, Magnitude);
        }
        /// <summary>
        /// Uses the same reuse-or-create deep copy as IfcValveType. The orientation is spawned
        /// first so the probe hash uses the target id, and the lowest-id deep-equal candidate is
        /// reused. Otherwise a new record is registered and mapped before its add-ons are spawned.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(this.IfcId)) return;
            //get spawned references (must exist)
            var orientation_1 = Orientation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(orientation_1, Magnitude);
            //find match
            var matchIds = target.ExistingIfcId(new IfcVector(null, IfcId.Null, orientation_1, Magnitude, contentHash));
            if (matchIds != null)
            {
                foreach (var matchId in matchIds.OrderBy(x => x.Id))
                {
                    var match = (IfcVector)target.GetObject(matchId);
                    if (DeepEquals(thisAddOns, match, targetAddOns, false))
                    {
                        map.Add(this.IfcId, matchId);
                        return;
                    }
                }
            }
            //no match found: spawn new object in target database
            var result = new IfcVector(target, new IfcId(target.MaxIfcId() + 1), orientation_1, Magnitude, contentHash);
            result.AddToDatabase();
            map.Add(this.IfcId, result.IfcId);
            //spawn content of add on relations
            if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnIds))
            {
                if (addOnIds != null)
                {
                    foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                    }
                }
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// With no GUID or owner history to compare, full equality is content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcVector itemCasted)) return false;
            if (!Orientation.Equals(itemCasted.Orientation)) return false;
            if (!Magnitude.Equals(itemCasted.Magnitude)) return false;
            return true;
        }
        /// <summary>
        /// Both attributes enter the hash, so vectors with identical entries share it.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> orientation_1, Entry<double> magnitude_2)
        {
            var result = new Crc32();
            result.Add(orientation_1);
            result.Add(magnitude_2);
            return result.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Orientation is hashed through its referenced record and Magnitude by value, followed by
        /// the vector's own add-ons as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Orientation, addOns);
            hash.Add(Magnitude);
            List<IfcId> ownAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var list)) ? list : null;
            hash.Add(Database.DeepHashExpressSet(ownAddOns, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Orientation must be deep-equal across both databases, Magnitude equal by value, and the
        /// own add-on lists equal as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcVector itemCasted)) return false;
            if (!Database.DeepEquals(Orientation, thisAddOns, itemCasted.Database, itemCasted.Orientation, itemAddOns)) return false;
            if (!Magnitude.Equals(itemCasted.Magnitude)) return false;
            List<IfcId> thisOwnAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisList)) ? thisList : null;
            List<IfcId> itemOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(itemCasted.IfcId, out var itemList)) ? itemList : null;
            if (!Database.DeepEqualsExpressSet(thisOwnAddOns, thisAddOns, itemCasted.Database, itemOwnAddOns, itemAddOns, true)) return false;
            return true;
        }
    }
}
