/*
 * Represents a direction entity that holds one list of ratios, with create, parse, write, copy,
 * hash and compare operations. Objects are identified by a CRC32 content hash of the ratios. Spawn
 * and SpawnDeepCopyTo build a probe with no database that carries that hash, ask the database for
 * matching ids, and reuse an existing object before creating one at MaxIfcId() + 1. Only the
 * public constructor calls AddToDatabase, so probes built through the private one stay out of the
 * database. DeepHash and DeepEquals extend the ratio check with the add-on set recorded for the
 * object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcDirection : IfcGeometricRepresentationItem, IIfcGridPlacementDirectionSelect, IIfcVectorOrDirection
    {
        /// <summary>
        /// The ratios entry holds no object ids, so copies reuse it unchanged and ReferencedIfcIds
        /// reports nothing.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> DirectionRatios;

        public override IfcClassId ClassId() => IfcClassId.IfcDirection;

        /// <summary>
        /// Computes the content hash from the ratios, then registers the new object in the given
        /// database.
        /// </summary>
        public IfcDirection(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<double>> directionRatios_1)
            : this(database, id,
                  directionRatios_1,
                  ComputeContentHash(directionRatios_1))
        {
            AddToDatabase();
        }

         /// <summary>
         /// Stores the ratios without registering, which lets callers build lookup probes with a
         /// null database and IfcId.Null.
         /// </summary>
         private IfcDirection(IfcDatabase database, IfcId id,
            Entry<ReadOnlyCollection<double>> directionRatios_1,
            uint contentHash)
            : base(database, id,
                  contentHash)
        {
            DirectionRatios = directionRatios_1;
        }

        
        /// <summary>
        /// Returns an existing equal direction instead of adding a duplicate. When several ids
        /// match, the smallest Id wins, so repeated calls give the same object.
        /// </summary>
        public static IfcDirection Spawn(IfcDatabase db,
            Entry<ReadOnlyCollection<double>> directionRatios_1)
        {
            var hash = ComputeContentHash(directionRatios_1);

            var test = db.ExistingIfcId(new IfcDirection(null, IfcId.Null,
                  directionRatios_1,
                  hash));

            if (test != null)
            {
                return (IfcDirection)db.GetObject(new IfcId(test.Select(x => x.Id).Min()));
            }

            // A new id is one above the database's current maximum, e.g. 41 when MaxIfcId()
            // returns 40.
            var item = new IfcDirection(db, new IfcId(db.MaxIfcId() + 1), directionRatios_1, hash);

            item.AddToDatabase();

            return item;
        }

        /// <summary>
        /// Parses the first field of an imported record and reads a missing field as "$". On
        /// failure it logs an error, substitutes a null entry with an empty ratio collection and
        /// returns false, but the object is still built and registered through the public
        /// constructor.
        /// </summary>
        public static (bool, IfcBase) TryDirectionFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var result = true;

            var write = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(write, out Entry<ReadOnlyCollection<double>> directionRatios_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, "IfcDirection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + write);
                directionRatios_1 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }

            return (result, new IfcDirection(database, id,
                  directionRatios_1));
        }


        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCDIRECTION(" +
                    ImportIO.ToIfcString(DirectionRatios) + ");";
        }

        


        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Copies the object into another database under the id taken from the map. The ratios
        /// carry no references, so nothing else needs remapping.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var directionRatios_1copy = DirectionRatios;
            
            new IfcDirection(other, id,
                  directionRatios_1copy);
            
        }

        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skips objects already in the map, which also keeps the map.Add calls below from
            // throwing on a duplicate key.
            if (!map.ContainsKey(IfcId))
            {
                
                var directionRatios_1copy = DirectionRatios;
                
                  var hash = ComputeContentHash(
                    directionRatios_1copy
                   );

                var entry = target.ExistingIfcId(new IfcDirection(null, IfcId.Null,
                  directionRatios_1copy,
                  hash));
                // Candidates that share the content hash are tried in ascending id order. The
                // first one that is also DeepEquals, add-ons included, is reused, so a hash match
                // alone is not enough.
                if (entry != null)
                {
                    foreach (var e in entry.OrderBy(x=>x.Id))
                    {
                        var ifc = (IfcDirection)target.GetObject(e);

                        if (DeepEquals(thisAddOns, ifc, targetAddOns, false))
                        {
                            map.Add(IfcId, e);
                            return;
                        }
                    }
                }

                var item = new IfcDirection(target, new IfcId(target.MaxIfcId() + 1),
                  directionRatios_1copy,
                    hash
                  );

                item.AddToDatabase();
                
                
                // The mapping is recorded before add-ons are spawned, so the add-ons see this
                // object as already copied.
                map.Add(IfcId, item.IfcId);

                // Each add-on recorded for this id in the source database is spawned into the
                // target and hooked to the new item. Ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var subAddOns)) 
                {
                    if (subAddOns != null)
                    {
                        foreach (var a in subAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty body, so spawning a direction as an add-on of another object has no effect.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary>
        /// A direction has only content fields, so data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item != null
                 && item is IfcDirection quart
                   && (DirectionRatios.ContentEquals(quart.DirectionRatios));
        }

        /// <summary>
        /// Runs CRC32 over the ratio entry. The Inverse value is the hash stored with the object
        /// and used for the existing-id lookup.
        /// </summary>
        private static uint ComputeContentHash(
             Entry<ReadOnlyCollection<double>> directionRatios_1)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(directionRatios_1);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes the ratios and then the add-on set for this id. A missing addOns dictionary or id
        /// contributes the hash of a null list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            h.Add(DirectionRatios);

            var subAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null;

            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, subAddOns, addOns, true));
            
            return h.Inverse;
        }

        /// <summary>
        /// Returns true only for another IfcDirection with equal ratio content and deep-equal
        /// add-on sets. Each side's add-ons are looked up in its own dictionary and database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;

            if (!(item is IfcDirection that)) return false; 

            if (!DirectionRatios.ContentEquals(that.DirectionRatios)) return false;

            var subAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> u) ? u : null;
            var thatAddOns = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out List<IfcId> v) ? v : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database, subAddOns, thisAddOns, that.Database, thatAddOns, itemAddOns, true);
        }
    }
}
