/*
 * Defines a circle entity that adds a radius to the position inherited from its base, and creates,
 * parses, writes, copies and compares it inside an IfcDatabase. Spawn and SpawnDeepCopyTo both use
 * a content-hash probe built with the private constructor to find existing objects. Spawn reuses a
 * match without creating anything, while SpawnDeepCopyTo also requires DeepEquals. With no guid,
 * SameData reduces to SameContent.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
public sealed class IfcCircle : IfcConic
{
  /// <summary>
  /// SameContent and DeepEquals compare it with exact equality, so radii differing only in the last
  /// bit count as different.
  /// </summary>
  public readonly Entry<double> Radius;
    public override IfcClassId ClassId() { return IfcClassId.IfcCircle; }
     /// <summary>
     /// Hashes the position and radius, then registers through AddToDatabase once the private
     /// constructor has set Radius.
     /// </summary>
     public IfcCircle(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2)
    : this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2))
    {
        AddToDatabase();
    }
    /// <summary>
    /// Leaves the object unregistered, so it can serve as a lookup probe with a null database.
    /// </summary>
    private IfcCircle(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2, uint contentHash)
    : base(database, id, position_1, contentHash)
    {
        this.Radius = radius_2;
    }
    /// <summary>
    /// Content-deduplicating factory: when the hash lookup returns candidates, the one with the
    /// smallest id is returned, for example 3 out of ids 7 and 3, and nothing new is created.
    /// </summary>
    public static IfcCircle Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> radius_2)
    {
        var contentHash = ComputeContentHash(position_1, radius_2);
        var existing = db.ExistingIfcId(new IfcCircle(null, IfcId.Null, position_1, radius_2, contentHash));
        if( existing != null )
            return (IfcCircle)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
        // New circles take MaxIfcId()+1 and must be registered explicitly, because the private
        // constructor does not register them.
        var item = new IfcCircle(db, new IfcId(db.MaxIfcId()+1), position_1, radius_2, contentHash);
        item.AddToDatabase();
        return item;
    }
    
        /// <summary>
        /// data[0] is parsed as a select with the database, and data[1] as the radius. A failed
        /// field logs a warning, falls back to a Null state with 0.0 or IfcId.Null, and clears
        /// success.
        /// </summary>
        public static (bool, NotIfc.Ifc4.IfcBase) TryCircleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string entryStr;
            entryStr = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(entryStr, database, out Entry<IfcId> position_1))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCircle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + entryStr);
                position_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            entryStr = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(entryStr, out Entry<double> radius_2))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCircle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryStr);
                radius_2 = new Entry<double>(DataEntry.Null, 0.0);
            }
            // Built through the public constructor, so it is registered even when parsing failed.
            return (success, new IfcCircle(database, id, position_1, radius_2));
        }
        /// <summary>
        /// Writes the id, "= IFCCIRCLE(", the position and the radius.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCIRCLE("
            + ImportIO.SelectToIfcString(Position, Database) + ","
			+ ImportIO.ToIfcString(Radius) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Translates the id and position through map and registers the copy in other through the
        /// public constructor.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            var IfcId = this.IfcId.IfcIdCopy( map );
            var Position = this.Position.IfcIdCopy( map );
            new IfcCircle(other, IfcId, Position, Radius);
        }
        /// <summary>
        /// Spawns the position into target first, then reuses the lowest-id hash candidate that
        /// deep-equals this circle, or else creates and registers a new one.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if( map.ContainsKey(this.IfcId) ) return;
            var Position = this.Position.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var contentHash = ComputeContentHash(Position, Radius);
            var existing = target.ExistingIfcId(new IfcCircle(null, IfcId.Null, Position, Radius, contentHash));
            if( existing != null )
            {
                foreach( var id in existing.OrderBy(x=>x.Id) )
                {
                    var item = (IfcCircle)target.GetObject(id);
                    if( DeepEquals( thisAddOns, item, targetAddOns, false ) )
                    {
                        map.Add(this.IfcId, id);
                        return;
                    }
                }
            }
            var ifcproduct = new IfcCircle(target, new IfcId(target.MaxIfcId()+1), Position, Radius, contentHash);
            ifcproduct.AddToDatabase();
            // Recorded before the add-ons are spawned, so a repeat call for this circle returns at
            // the ContainsKey check.
            map.Add(this.IfcId, ifcproduct.IfcId);
            if( thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null )
                foreach( var newItem in addOns.Select(id=>Database.GetObject(id)).Where(x=>x != null) )
                    newItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcproduct.IfcId  );
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// With no guid or owner history, data equality is content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if( item == null ) return false;
            if( item is IfcCircle itemIfcCircle
                && Position == itemIfcCircle.Position
                && Radius == itemIfcCircle.Radius )
                return true;
            return false;
        }
/// <summary>
/// Hashes only the position and radius, so equal content gives equal hashes regardless of id.
/// </summary>
static private uint ComputeContentHash(
    Entry<IfcId> position_1,
    Entry<double> radius_2)
{
    var hasher = new Crc32();
    hasher.Add(position_1);
    hasher.Add(radius_2);
    return hasher.Inverse;
}//end ComputeContentHash

public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
/// <summary>
/// The position contributes its deep hash through Database, the radius its own value, and then this
/// circle's add-ons as a set.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
    var hasher = new Crc32();
    hasher.AddDeepHash( Database, Position, addOns);
    hasher.Add(Radius);

    var addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnOfThis) ? addOnOfThis : null;
    hasher.Add(Database.DeepHashExpressSet( addOnsOfThis, addOns, true));
    return hasher.Inverse;
}
/// <summary>
/// Returns false at the first mismatch: position across the two databases, exact radius, then
/// add-on sets.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
    if( item == null ) return false;
    if( !(item is IfcCircle itemIfcCircle) ) return false;
    if( !Database.DeepEquals(Position, thisAddOns, itemIfcCircle.Database, itemIfcCircle.Position, itemAddOns)) return false;
    if(Radius != itemIfcCircle.Radius) return false;

    var addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnOfThis) ? addOnOfThis : null;
    var addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(itemIfcCircle.IfcId, out List<IfcId> addOnOfItem)? addOnOfItem : null;
    if( !Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, itemIfcCircle.Database, addOnsOfItem, itemAddOns, true))
        return false;
    return true;
}
}//end class IfcCircle
}//end namespace Ifc4
