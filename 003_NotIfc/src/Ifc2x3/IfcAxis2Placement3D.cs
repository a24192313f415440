/*
 * Represents an IFC 2x3 axis placement that refers to a location, an axis and a reference
 * direction by id, and keeps it registered in an IfcDatabase. Objects come from four routes: the
 * public constructor, Spawn (which reuses an equal existing entry), text import, and copying into
 * another database with an id map. Each route computes a CRC-based content hash from the three
 * references before construction. Shallow comparison checks the three entries directly, while
 * DeepHash and DeepEquals follow them through the database and include any add-ons recorded under
 * this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcAxis2Placement3D : IfcPlacement, IIfcAxis2Placement
  {
    public override IfcClassId ClassId() => IfcClassId.IfcAxis2Placement3D;

    /// <summary>
    /// Together with the inherited Location, these two references are the whole content: they feed
    /// the content hash, SameContent, the deep comparison and the written record.
    /// </summary>
    public readonly Entry<IfcId> Axis;
    public readonly Entry<IfcId> RefDirection;
    /// <summary>
    /// Hashes the references first, sets fields through the private constructor, then registers the
    /// object, so it is complete before AddToDatabase runs.
    /// </summary>
    public IfcAxis2Placement3D(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> axis_2, Entry<IfcId> refDirection_3)
      : this(database, id, location_1, axis_2, refDirection_3, ComputeContentHash(location_1, axis_2, refDirection_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Never calls AddToDatabase, so Spawn can use it to build an unregistered probe with a null
    /// database.
    /// </summary>
    private IfcAxis2Placement3D(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> axis_2, Entry<IfcId> refDirection_3, uint contentHash)
      : base(database, id, location_1, contentHash)
    {
      Axis = axis_2;
      RefDirection = refDirection_3;
    }

    /// <summary>
    /// Deduplicates by content: an equal existing placement is returned instead of a new one.
    /// </summary>
    public static IfcAxis2Placement3D Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> axis_2, Entry<IfcId> refDirection_3)
    {
      var hash = ComputeContentHash(location_1, axis_2, refDirection_3);
      var existing = db.ExistingIfcId(new IfcAxis2Placement3D(null, IfcId.Null, location_1, axis_2, refDirection_3, hash));
      if(existing != null)
      {
        // If several stored placements match, the one with the smallest id wins, so repeated calls
        // return the same object.
        return (IfcAxis2Placement3D)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }

      // Ids follow the highest in use: if MaxIfcId() is 41, the new placement gets 42.
      var item = new IfcAxis2Placement3D(db, new IfcId(db.MaxIfcId() + 1), location_1, axis_2, refDirection_3, hash);
      item.AddToDatabase();
      return item;
    }

    /// <summary>
    /// Each failed attribute is logged, replaced by a null entry and clears the flag, but the
    /// object is still built and registered.
    /// </summary>
    public static (bool, IfcBase) TryAxis2Placement3DFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      bool noErrors = true;
      // Missing positions read as "$", the STEP mark for an unset attribute; with two values,
      // str_2 becomes "$".
      var str_0 = data.Count > 0 ? data[0] : "$";
      if(!ImportIO.TryFromIfcString(str_0, out Entry<IfcId> location_1))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcAxis2Placement3D {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_0}");
        location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_1 = data.Count > 1 ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(str_1, out Entry<IfcId> axis_2))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcAxis2Placement3D {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_1}");
        axis_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var str_2 = data.Count > 2 ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(str_2, out Entry<IfcId> refDirection_3))
      {
        noErrors = false;
        Messages.Handle(Messages.Type.Error, $@"IfcAxis2Placement3D {id.ToIfcString()} : Cannot parse Entry<IfcId> from {str_2}");
        refDirection_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (noErrors, new IfcAxis2Placement3D(database, id, location_1, axis_2, refDirection_3));
    }

    public override string ToString() =>
        $@"{IfcId.ToIfcString()}= IFCAXIS2PLACEMENT3D({Location.ToIfcString()},{Axis.ToIfcString()},{RefDirection.ToIfcString()});"
      ;

    /// <summary>
    /// Adds Axis and RefDirection after the base references, but only when each holds a value that
    /// is not the null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach(var item in base.ReferencedIfcIds()) yield return item;
      if(Axis.Data == DataEntry.Value && !Axis.Value.IsNull)
      {
        yield return Axis.Value;
      }
      if(RefDirection.Data == DataEntry.Value && !RefDirection.Value.IsNull)
      {
        yield return RefDirection.Value;
      }
    }

    /// <summary>
    /// Every id, its own included, is translated through map, and the public constructor registers
    /// the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var IfcId_0 = IfcId.IfcIdCopy(map);
      var location_1 = Location.IfcIdCopy(map);
      var axis_2 = Axis.IfcIdCopy(map);
      var refDirection_3 = RefDirection.IfcIdCopy(map);
      new IfcAxis2Placement3D(other, IfcId_0, location_1, axis_2, refDirection_3);
    }

    /// <summary>
    /// No identity fields exist beyond the content here, so full and content equality match.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);

    public override bool SameContent(IIfcBase item)
    {
      if(item == null) return false;
      if(!(item is IfcAxis2Placement3D worthy)) return false;
      if(Location != worthy.Location) return false;
      if(Axis != worthy.Axis) return false;
      if(RefDirection != worthy.RefDirection) return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> axis_2, Entry<IfcId> refDirection_3)
    {
      var crc = new Crc32();
      crc.Add(location_1);
      crc.Add(axis_2);
      crc.Add(refDirection_3);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// The add-on set for this id is hashed even when it is empty or absent, so DeepHash and
    /// DeepEquals must both treat it the same way.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();

      crc.AddDeepHash(Database, Location, addOns);
      crc.AddDeepHash(Database, Axis, addOns);
      crc.AddDeepHash(Database, RefDirection, addOns);

      var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
      crc.Add(Database.DeepHashExpressSet(addOnIds, addOns, true));

      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null) return false;
      if(!(item is IfcAxis2Placement3D worthyItem)) return false;

      if(!Database.DeepEquals(Location, thisAddOns, worthyItem.Database, worthyItem.Location, itemAddOns)) return false;
      if(!Database.DeepEquals(Axis, thisAddOns, worthyItem.Database, worthyItem.Axis, itemAddOns)) return false;
      if(!Database.DeepEquals(RefDirection, thisAddOns, worthyItem.Database, worthyItem.RefDirection, itemAddOns)) return false;

      var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisIds) ? thisIds : null;
      var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(worthyItem.IfcId, out var itemIds) ? itemIds : null;

      return Database.DeepEqualsExpressSet(thisAddOnIds, thisAddOns, worthyItem.Database, itemAddOnIds, itemAddOns, true);
    }
  }
}
