/*
 * Stores a radius together with a position reference inherited from IfcElementarySurface, as an
 * immutable object in an IfcDatabase with duplicates removed by content. The position lives in the
 * base class, which receives it through the private constructor and supplies the referenced ids;
 * this class adds only the radius. Parsing, Spawn, AddCopyTo and SpawnDeepCopyTo share one CRC32
 * content hash over position and radius. The deep comparison methods follow the position reference
 * to its target object and then compare the add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCylindricalSurface : IfcElementarySurface
    {
        /// <summary>
        /// The only field declared here; Position is held by the base class.
        /// </summary>
        public readonly Entry<double> Radius;


        public override IfcClassId ClassId() { return IfcClassId.IfcCylindricalSurface;  }

        /// <summary>
        /// Registers in database on construction, so parsing and AddCopyTo need no extra step.
        /// </summary>
        public IfcCylindricalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2)
        : this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Passes the position and the precomputed hash to the base constructor and does not
        /// register. It serves as a lookup probe and is used by the spawn paths.
        /// </summary>
        private IfcCylindricalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2, uint contentHash )
        : base(database, id, position_1, contentHash)
        {
            Radius = radius_2;
        }

        /// <summary>
        /// Reuses an existing object with the same position entry and radius, or else creates one
        /// with the next id.
        /// </summary>
        public static IfcCylindricalSurface Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> radius_2)
        {
            uint cHash = ComputeContentHash(position_1, radius_2);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCylindricalSurface(null, IfcId.Null, position_1, radius_2, cHash));

            if (existing != null)
            {
                // When several objects match, the smallest id is chosen.
                return (IfcCylindricalSurface)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            // With MaxIfcId() at 99, the new surface gets id 100.
            IfcCylindricalSurface retval = new IfcCylindricalSurface(db, new IfcId(db.MaxIfcId() + 1), position_1, radius_2, cHash);

            retval.AddToDatabase();

            return retval;
        }

        /// <summary>
        /// Position is parsed as a plain id entry and radius as a double. Each failure is logged,
        /// replaced by a Null entry and clears the flag, but the object is still built and
        /// registered.
        /// </summary>
        public static (bool, IfcBase) TryCylindricalSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;

            bool b = true;

            // Attributes past the end of data are read as "$".
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> Position_1))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcCylindricalSurface " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                Position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> Radius_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcCylindricalSurface " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                Radius_2 = new Entry<double>(DataEntry.Null, 0.0);
            }


            return (b, new IfcCylindricalSurface(database, id, Position_1, Radius_2));
        }

        
        /// <summary>
        /// Uses Position.ToIfcString, not SelectToIfcString, which matches the plain parser used on
        /// import.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCCYLINDRICALSURFACE("
                + Position.ToIfcString() + ","
                + Radius.ToIfcString()
                + ");";
        }


        /// <summary>
        /// Radius adds no references, so only the position reference reported by the base class is
        /// returned.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Position is translated through map, and the radius is copied unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> Position_1 = Position.IfcIdCopy(map);
            IfcCylindricalSurface retval = new IfcCylindricalSurface(other, id, Position_1, Radius);
        }

        /// <summary>
        /// Does nothing if map already holds this id. Otherwise the position object is spawned into
        /// target first, so that its target id goes into the hash and the lookup. The first deep
        /// match by ascending id is then reused, or a new surface is created, mapped, and given
        /// this surface's add-ons on the new id.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
                                            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> Position_1 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint cHash = ComputeContentHash(Position_1, Radius);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCylindricalSurface(null, IfcId.Null, Position_1, Radius, cHash));

                if (existing != null)
                {
                    // A reused match returns here and skips the add-on step.
                    foreach (IfcId existingId in existing.OrderBy(x => x.Id))
                    {
                        IfcCylindricalSurface existingObj = (IfcCylindricalSurface)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, existingObj, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingId);
                            return;
                    }
                }
                }
                IfcCylindricalSurface retval = new IfcCylindricalSurface(target, new IfcId(target.MaxIfcId() + 1), Position_1, Radius, cHash);
                retval.AddToDatabase();
                map.Add(this.IfcId, retval.IfcId);
            if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds!=null)
            {
                var addOns = from id in addOnIds select Database.GetObject(id);
                foreach (IfcBase item in addOns.Where(x => x!=null))
                {
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, retval.IfcId);
                }
            }
        }
        }

        /// <summary>
        /// Takes no action when copied as another object's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
                                            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow test: the position entries must be equal as stored, not by the content they
        /// point to. A null argument or another type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcCylindricalSurface other = item as IfcCylindricalSurface;
                if(other != null)
                    return
                        this.Position == other.Position
                        && this.Radius == other.Radius
                        ;
            }
            return false;
        }



        
        /// <summary>
        /// CRC32 over the position and then the radius. Every creation path uses this function, so
        /// duplicate lookups compare like with like.
        /// </summary>
        private static uint ComputeContentHash(
                                                Entry<IfcId> position_1
                                                ,Entry<double> radius_2
                                            )
        {
            Crc32 calc = new Crc32();
            calc.Add(position_1);
            calc.Add(radius_2);
            return calc.Inverse;
        }



        /// <summary>
        /// Never an add-on of another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The position adds the deep hash of its target object, so surfaces on equal positions in
        /// different databases hash alike, just as DeepEquals treats them as equal.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 retval = new Crc32();
            
            retval.AddDeepHash(Database, Position, addOns);
            retval.Add(Radius);
            
            
            List<IfcId> itemAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnIds) ?
                addOnIds
                : null;
            retval.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            
            return retval.Inverse;
        }

        /// <summary>
        /// Compares the position by the content it reaches in each database, then the radius
        /// directly, then the add-on lists of both surfaces. Any mismatch returns false at once.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (!(item is IfcCylindricalSurface other))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns))
                return false;
            if (Radius != other.Radius)
                return false;
            
            // A missing dictionary or entry becomes a null list, as in DeepHash.
            List<IfcId> thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnIds1) ?
                addOnIds1
                : null;
            List<IfcId> targetItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnIds2) ?
                addOnIds2
                : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, other.Database, targetItemAddOns, itemAddOns, true);
        }
    }
}
