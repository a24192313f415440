/*
 * Models a right circular cylinder solid, stored as a placement reference plus a height and a
 * radius, inside an IfcDatabase. Objects arise from parsing a text attribute list, from Spawn, or
 * from copying into another database. The public constructor registers the object in its database,
 * while the private one builds unregistered probe objects used only to look for equal entities. A
 * CRC32 content hash over the three attributes drives that duplicate lookup. DeepHash and
 * DeepEquals compare the referenced placement by content and include add-ons, so matching
 * cylinders can be found across databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRightCircularCone : IfcCsgPrimitive3D
    {
        public readonly Entry<double> Height;
        public readonly Entry<double> BottomRadius;

        public override IfcClassId ClassId() { return IfcClassId.IfcRightCircularCone; }

        public IfcRightCircularCone(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3)
        : this(database, id, position_1, height_2, bottomRadius_3, ComputeContentHash(position_1, height_2, bottomRadius_3))
        {
            AddToDatabase();
        }

        IfcRightCircularCone(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3, uint contentHash)
        : base(database, id, position_1, contentHash)
        {

            Height = height_2;
            BottomRadius = bottomRadius_3;
        }

        public static IfcRightCircularCone Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3)
        {
            var hash = ComputeContentHash(position_1, height_2, bottomRadius_3);

            var ids = db.ExistingIfcId(new IfcRightCircularCone(null, IfcId.Null, position_1, height_2, bottomRadius_3, hash));

            if (ids != null)
            {
                return (IfcRightCircularCone)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            else
            {
                var val = new IfcRightCircularCone(db, new IfcId(db.MaxIfcId()+1), position_1, height_2, bottomRadius_3, hash);
                val.AddToDatabase();

                return val;
            }
        }

        public static (bool ok, IfcBase result) TryRightCircularConeFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var readSuccess = true;

            var str_0 = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str_0, out Entry<IfcId> position_0))
            {
                readSuccess = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRightCircularCone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str_0}");
                position_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var str_1 = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str_1, out Entry<double> height_1))
            {
                readSuccess = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRightCircularCone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str_1}");
                height_1 = new Entry<double>(DataEntry.Null, 0d);
            }
            var str_2 = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str_2, out Entry<double> bottomRadius_2))
            {
                readSuccess = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcRightCircularCone)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str_2}");
                bottomRadius_2 = new Entry<double>(DataEntry.Null, 0d);
            }
            return (readSuccess, new IfcRightCircularCone(database, id, position_0, height_1, bottomRadius_2));
        }

        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCRIGHTCIRCULARCONE({ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(Height)},{ImportIO.ToIfcString(BottomRadius)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Should be only used to clone the entire model from one database to a new empty one.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            
            var position_1 = Position.IfcIdCopy(map);
            
            var version = new IfcRightCircularCone(other, newId, position_1, Height, BottomRadius);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if(!map.ContainsKey(IfcId))
            {
                var position_1 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                
                var hash = ComputeContentHash(position_1, Height, BottomRadius);
                var ids = target.ExistingIfcId(new IfcRightCircularCone(null, IfcId.Null, position_1, Height, BottomRadius, hash));

                if (ids != null)
                {
                    foreach (var possible in ids.OrderBy(x => x.Id))
                    {
                        var obj = (IfcRightCircularCone)target.GetObject(possible);
                        if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                        {
                            map.Add(IfcId, possible);
                            return;
                        }
                    }
                }
                var copy = new IfcRightCircularCone(target, new IfcId(target.MaxIfcId()+1), position_1, Height, BottomRadius, hash);
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        foreach (var itm in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            itm.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                        }
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRightCircularCone typeItem)
            {
                return Position == typeItem.Position
                    && Height == typeItem.Height
                    && BottomRadius == typeItem.BottomRadius;
            }
            return false;
        }

        static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3)
        {
            var _ = new Crc32();

            ImportIO.Add(_, position_1);
            ImportIO.Add(_, height_2);
            ImportIO.Add(_, bottomRadius_3);

            return _.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var _ = new Crc32();

            ImportDeepComparison.AddDeepHash(_, Database, Position, addOns);
            
            ImportIO.Add(_, Height);
            
            ImportIO.Add(_, BottomRadius);
            
            var addOnsList = (addOns != null && addOns.TryGetValue(IfcId, out var a)) ? a : null;
            _.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsList, addOns, true));
            return _.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcRightCircularCone typeItem))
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
            
            if (BottomRadius != typeItem.BottomRadius)
            {
                return false;
            }
            
            var thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a)) ? a : null;
            var itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(typeItem.IfcId, out var b)) ? b : null;
            
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, typeItem.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
