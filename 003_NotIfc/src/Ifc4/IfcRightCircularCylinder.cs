using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRightCircularCylinder : IfcCsgPrimitive3D
    {
        /// <summary>
        /// Height and Radius take part in the content hash, the deep hash and both equality checks,
        /// so a change to either alters identity everywhere.
        /// </summary>
        public readonly Entry<double> Height;
        public readonly Entry<double> Radius;

        public override IfcClassId ClassId() { return IfcClassId.IfcRightCircularCylinder; }

        /// <summary>
        /// Computes the content hash from the attributes, chains to the private constructor, and
        /// then registers the object, so building through this overload always adds it to database.
        /// </summary>
        public IfcRightCircularCylinder(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3)
        : this(database, id, position_1, height_2, radius_3, ComputeContentHash(position_1, height_2, radius_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields without registering; Spawn and SpawnDeepCopyTo call it with a null database
        /// and IfcId.Null to make lookup probes.
        /// </summary>
        IfcRightCircularCylinder(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3, uint contentHash)
        : base(database, id, position_1, contentHash)
        {

            Height = height_2;
            Radius = radius_3;
        }

        /// <summary>
        /// Deduplicating factory: it returns an existing cylinder with equal content when one is
        /// present, choosing the smallest matching id so repeated calls agree. Otherwise it creates
        /// one at MaxIfcId()+1.
        /// </summary>
        public static IfcRightCircularCylinder Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3)
        {
            var hash = ComputeContentHash(position_1, height_2, radius_3);

            // The probe is never registered; it only carries the hash and attributes the lookup
            // needs.
            var ids = db.ExistingIfcId(new IfcRightCircularCylinder(null, IfcId.Null, position_1, height_2, radius_3, hash));

            if (ids != null)
            {
                return (IfcRightCircularCylinder)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            else
            {
                var val = new IfcRightCircularCylinder(db, new IfcId(db.MaxIfcId()+1), position_1, height_2, radius_3, hash);
                // Explicit registration is required because the private constructor does not add
                // the object itself.
                val.AddToDatabase();

                return val;
            }
        }

        /// <summary>
        /// Reads position, height and radius from positional strings. Any attribute beyond the end
        /// of data is parsed as "$" instead of throwing.
        /// </summary>
        public static (bool ok, IfcBase result) TryRightCircularCylinderFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var readSuccess = true;

            var str_0 = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str_0, out Entry<IfcId> position_0))
            {
                // A failed attribute is logged and replaced by a null entry, and parsing carries
                // on. The cylinder is still constructed and registered, and only the ok flag shows
                // the problem.
                readSuccess = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRightCircularCylinder)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str_0}");
                position_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_1 = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str_1, out Entry<double> height_1))
            {
                readSuccess = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRightCircularCylinder)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str_1}");
                height_1 = new Entry<double>(DataEntry.Null, 0d);
            }
            var str_2 = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str_2, out Entry<double> radius_2))
            {
                readSuccess = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRightCircularCylinder)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str_2}");
                // The 0d value goes with DataEntry.Null, so it is a placeholder and not a real
                // radius.
                radius_2 = new Entry<double>(DataEntry.Null, 0d);
            }
            return (readSuccess, new IfcRightCircularCylinder(database, id, position_0, height_1, radius_2));
        }

        public override string ToString()
        {
            // Emits the entity's id followed by the IFCRIGHTCIRCULARCYLINDER record, with
            // position, height and radius in the same order the parser reads them.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCRIGHTCIRCULARCYLINDER({ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(Height)},{ImportIO.ToIfcString(Radius)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The doubles hold no references, so only the placement reported by the base class is
            // returned.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Should be only used to clone the entire model from one database to a new empty one.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Translates the own id and the placement reference through map. Constructing the
            // clone registers it in other, so the local is not needed afterwards.
            var newId = IfcId.IfcIdCopy(map);
            
            var position_1 = Position.IfcIdCopy(map);
            
            var version = new IfcRightCircularCylinder(other, newId, position_1, Height, Radius);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // The map check ensures each source cylinder is copied at most once, even when several
            // entities reach it.
            if(!map.ContainsKey(IfcId))
            {
                // The placement is copied first because the hash and lookup must use its id in
                // target, not its id in the source.
                var position_1 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                
                var hash = ComputeContentHash(position_1, Height, Radius);
                var ids = target.ExistingIfcId(new IfcRightCircularCylinder(null, IfcId.Null, position_1, Height, Radius, hash));

                if (ids != null)
                {
                    // Every hash hit is confirmed with DeepEquals in ascending id order, so a CRC
                    // collision cannot cause a false match and the lowest equal id is reused.
                    foreach (var possible in ids.OrderBy(x => x.Id))
                    {
                        var obj = (IfcRightCircularCylinder)target.GetObject(possible);
                        if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            map.Add(IfcId, possible);
                            return;
                        }
                    }
                }
                // No equal cylinder exists, so a new one is created at the next free id,
                // registered, and mapped before its add-ons are spawned.
                var copy = new IfcRightCircularCylinder(target, new IfcId(target.MaxIfcId()+1), position_1, Height, Radius, hash);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        // Add-ons of the source cylinder are re-created against the copy's id; ids
                        // that resolve to null are skipped.
                        foreach (var itm in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            itm.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty because a cylinder never attaches to another entity, which matches AddOnTo
        /// returning nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow check: the position entries are compared directly, so two cylinders pointing at
        /// different but identical placements are unequal here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRightCircularCylinder typeItem)
            {
                return Position == typeItem.Position
                    && Height == typeItem.Height
                    && Radius == typeItem.Radius;
            }
            return false;
        }

        /// <summary>
        /// Feeds position, height and radius to CRC32 in this fixed order. The same function serves
        /// the constructor, Spawn and SpawnDeepCopyTo, so a probe and a stored cylinder with equal
        /// attributes hash alike.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> height_2, Entry<double> radius_3)
        {
            var _ = new Crc32();

            ImportIO.Add(_, position_1);
            ImportIO.Add(_, height_2);
            ImportIO.Add(_, radius_3);

            return _.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash but hashes the referenced placement's content instead of its
        /// id. The add-on set is folded in last, with a null list when addOns is null or has no
        /// entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var _ = new Crc32();

            ImportDeepComparison.AddDeepHash(_, Database, Position, addOns);
            
            ImportIO.Add(_, Height);
            
            ImportIO.Add(_, Radius);
            
            var addOnsList = (addOns != null && addOns.TryGetValue(IfcId, out var a)) ? a : null;
            _.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
            return _.Inverse;
        }

        /// <summary>
        /// Follows DeepHash's order: type, then the placement by content across both databases,
        /// then the scalars by value. Last come the add-on sets, each looked up under its own
        /// side's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcRightCircularCylinder typeItem))
            {
                return false;
            }
            
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, typeItem.Database, typeItem.Position, itemAddOns))
            {
                return false;
            }
            
            if (Height != typeItem.Height)
            {
                return false;
            }
            
            if (Radius != typeItem.Radius)
            {
                return false;
            }
            
            var thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a)) ? a : null;
            var itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(typeItem.IfcId, out var b)) ? b : null;
            
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, typeItem.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
