/*
 * Holds an axis placement made of a location reference, kept by the base placement, and an axis
 * reference, and supports parsing, STEP writing, copying and comparison within an IfcDatabase. It
 * has no global id, so Spawn and SpawnDeepCopyTo reuse an existing record with matching content
 * instead of adding a duplicate. They use the content hash to find candidate records and DeepHash
 * and DeepEquals to compare across databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Entity IfcAxis1Placement 4.3.3.6 (IFC2X3 TC1)
    /// The supertype IfcAxis1Placement defines a rigid body transformation in a 3D space by locating the origin&#xA;of its local coordinate system (i.e. IfcCartesianPoint) and the direction of its local z-axis (i.e. IfcDirection). ...
    /// Reference: https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcAxis1Placement.htm
    /// </summary>
    public sealed class IfcAxis1Placement : IfcPlacement
    {
        /// <summary>
        /// Reference to the axis record; it may be unset or null, in which case ReferencedIfcIds
        /// leaves it out.
        /// </summary>
        public readonly Entry<IfcId> Axis;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAxis1Placement;
        }

        /// <summary>
        /// Registers the object after the chained constructor has stored Axis and the hash of both
        /// references.
        /// </summary>
        public IfcAxis1Placement(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> axis_2) : this(database, id, location_1, axis_2, ComputeContentHash(location_1, axis_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Unregistered path, used for lookup probes with a null database and for clones that are
        /// added explicitly.
        /// </summary>
        private IfcAxis1Placement(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> axis_2, UInt32 contentHash) : base(database, id, location_1, contentHash)
        {
            Axis = axis_2;
        }

        /// <summary>
        /// Deduplicates on creation: when ExistingIfcId reports records for the probe, the one with
        /// the smallest id is returned and nothing is added; otherwise a record with the next id is
        /// registered. Unlike SpawnDeepCopyTo, it does not check candidates with DeepEquals.
        /// </summary>
        public static IfcAxis1Placement Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> axis_2)
        {
            UInt32 contentHash = ComputeContentHash(location_1, axis_2);

            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcAxis1Placement(null, NotIfc.IfcId.Null, location_1, axis_2, contentHash));
            if (existing != null)
                return (IfcAxis1Placement)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            IfcAxis1Placement clone = new IfcAxis1Placement(db, new IfcId(db.MaxIfcId() + 1), location_1, axis_2, contentHash);
            clone.AddToDatabase();
            return clone;
        }

        /// <summary>
        /// Arguments start at data[0] because the record has no global id: data[0] is the location
        /// and data[1] the axis, and a missing argument falls back to "$". The record is built and
        /// registered even when parsing fails, with the flag set to false.
        /// </summary>
        public static (bool, IfcBase) TryAxis1PlacementFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<String> data)
        {
            #region parse arguments
            bool success = true;

            String argdefault = "$";
            String arg = 0 < data.Count ? data[0] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> location_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAxis1Placement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                location_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            arg = 1 < data.Count ? data[1] : argdefault;
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> axis_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAxis1Placement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + arg);
                axis_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            #endregion parse arguments
            return (success, new IfcAxis1Placement(database, id, location_1, axis_2));
        }

        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCAXIS1PLACEMENT(" +
                Location.ToIfcString() + "," +
                Axis.ToIfcString() + ");";
        }

        /// <summary>
        /// Location comes from the base; Axis is added only when it holds a value that is not the
        /// null id, so an unset axis contributes nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds())
                yield return item;
            if (Axis.Data == DataEntry.Value && !Axis.Value.IsNull) yield return Axis.Value;
        }


        /// <summary>
        /// Translates its own id and both references through map and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId IfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> Location = this.Location.IfcIdCopy(map);
            Entry<IfcId> Axis = this.Axis.IfcIdCopy(map);
            new IfcAxis1Placement(other, IfcId, Location, Axis);
        }

        /// <summary>
        /// Skips records already in map, spawns both references first, finds candidates by hash,
        /// and reuses the lowest-id candidate that passes DeepEquals; otherwise it clones with the
        /// next id and spawns the add-ons onto the clone.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> location_1 = Location.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> axis_2 = Axis.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                UInt32 contentHash = ComputeContentHash(location_1, axis_2);
                IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcAxis1Placement(null, NotIfc.IfcId.Null, location_1, axis_2, contentHash));

                if (existing != null)
                {
                    foreach (IfcId item in existing.OrderBy(x => x.Id))
                    {
                        IfcAxis1Placement co = (IfcAxis1Placement)target.GetObject(item);
                        if (DeepEquals(thisAddOns, co, targetAddOns, false))
                        {
                            map.Add(this.IfcId, item);
                            return;
                        }
                    }
                }

                IfcAxis1Placement clone = new IfcAxis1Placement(target, new IfcId(target.MaxIfcId() + 1), location_1, axis_2, contentHash);
                clone.AddToDatabase();
                map.Add(this.IfcId, clone.IfcId);

                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns))
                {
                    if (addOns != null)
                    {
                        foreach (IfcBase item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, clone.IfcId);
                        }
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Same as SameContent, since there is no global id or owner history to compare.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcAxis1Placement other)
            {
                if (Location != other.Location) return false;
                return Axis == other.Axis;
            }
            return false;
        }

        /// <summary>
        /// Hashes the same two attributes that SameContent compares, location first.
        /// </summary>
        static private UInt32 ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> axis_2)
        {
            Crc32 hash = new Crc32();
            hash.Add(location_1);
            hash.Add(axis_2);
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows both references into Database, then folds in this record's add-on list, or null
        /// when addOns has none for it.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Location, addOns);
            hash.AddDeepHash(Database, Axis, addOns);

            List<IfcId> v = addOns != null && addOns.TryGetValue(IfcId, out v) ? v : null;
            hash.Add(Database.DeepHashExpressSet(v, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares both references by content across the two databases, then the add-on lists of
        /// both records as sets.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcAxis1Placement other)) return false;
            if (!Database.DeepEquals(Location, thisAddOns, other.Database, other.Location, itemAddOns)) return false;
            if (!Database.DeepEquals(Axis, thisAddOns, other.Database, other.Axis, itemAddOns)) return false;

            List<IfcId> p1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out p1) ? p1 : null;
            List<IfcId> p2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out p2) ? p2 : null;
            return Database.DeepEqualsExpressSet(p1, thisAddOns, other.Database, p2, itemAddOns, true);
        }
    }
}
