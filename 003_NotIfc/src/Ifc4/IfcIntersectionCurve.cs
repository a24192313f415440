/*
 * Represents one IfcIntersectionCurve record: a reference to a 3D curve, a list of associated
 * geometry ids and a master-representation enum. It has no GlobalId, so Spawn deduplicates by
 * content. When ExistingIfcId finds matches, Spawn returns the one with the lowest id instead of
 * creating a record. Parsing, id-remapped copying, deep copying into another database and the hash
 * and equality checks follow the same pattern as the other entity classes. SameData and
 * SameContent coincide, and ComputeContentHash covers the same three attributes they compare.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// Entity IfcIntersectionCurve, <see href="http://www.buildingsmart-tech.org/ifc/IFC4/Final/HTML/link/ifcintersectioncurve.htm">IFC Documentation</see> 
  /// </summary>
  public sealed class IfcIntersectionCurve : IfcSurfaceCurve
  {
    public override IfcClassId ClassId() { return IfcClassId.IfcIntersectionCurve; }
    /// <summary>
    /// Registers the object via AddToDatabase; the content hash covers all three attributes.
    /// </summary>
    public IfcIntersectionCurve(IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3) : 
        this(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3))
        { AddToDatabase(); }
        /// <summary>
        /// Leaves the object unregistered, for lookup probes with a null database and for new
        /// objects added explicitly.
        /// </summary>
        private IfcIntersectionCurve(IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3, uint contentHash) : 
        base(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash)
      { }
    /// <summary>
    /// Creates a new IfcIntersectionCurve instance in the Database unless another object already exists with the same content.
    /// </summary>
    /// <param name="db"></param>
    /// <param name="curve3D_1"></param>
    /// <param name="associatedGeometry_2"></param>
    /// <param name="masterRepresentation_3"></param>
    /// <returns></returns>
    public static IfcIntersectionCurve Spawn(IfcDatabase db, Entry<IfcId> curve3D_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
    {
      // The probe below is built with a null database and IfcId.Null, so it is never stored; it
      // only drives the content lookup.
      uint contentHash = ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3);
      var existingIds = db.ExistingIfcId(new IfcIntersectionCurve(null, IfcId.Null, curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash));
      if (existingIds != null)
        return (IfcIntersectionCurve) db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
      // No match, so a new record is created one past the current maximum id.
      var newObject = new IfcIntersectionCurve(db, new IfcId(db.MaxIfcId() + 1), curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash);
      newObject.AddToDatabase();
      return newObject;
    }
    /// <summary>
    /// This entity has no GlobalId field, so attributes are read from data[0] onward. Missing
    /// fields become "$", and a failed field logs an error, takes a Null entry and clears the
    /// returned flag.
    /// </summary>
    public static (bool, IfcBase) TryIntersectionCurveFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string str;
      bool result = true;
      str = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> curve3D_1))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIntersectionCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        curve3D_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIntersectionCurve " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
        associatedGeometry_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3))
      {
        result = false;
        Messages.Handle(Messages.Type.ERROR, "IfcIntersectionCurve " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation> from " + str);
        masterRepresentation_3 = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL);
      }
      // The object is registered under id even when parsing failed.
      return (result, new IfcIntersectionCurve(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3));
    }
    /// <summary>
    /// Curve3D is written directly rather than through SelectToIfcString.
    /// </summary>
    public override string ToString() { return IfcId.ToIfcString() + "= IFCINTERSECTIONCURVE(" + Curve3D.ToIfcString() + "," + AssociatedGeometry.ToIfcString() + "," + MasterRepresentation.ToIfcString() + ");"; }
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds();  }
    /// <summary>
    /// Remaps the id and both references through map and keeps MasterRepresentation as is; the copy
    /// is registered in other without a duplicate check.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ifcId = IfcId.IfcIdCopy(map);
      Entry<IfcId> curve3D_1 = Curve3D.IfcIdCopy(map);
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2 = AssociatedGeometry.IfcIdCopy(map);
      new IfcIntersectionCurve(other, ifcId, curve3D_1, associatedGeometry_2, MasterRepresentation);      
    }
    /// <summary>
    /// References are spawned first, then the first deep-equal target candidate in ascending id
    /// order is reused. Otherwise a new record is added under MaxIfcId()+1 and mapped before
    /// add-ons are spawned onto it. With no GlobalId there is no guid collision to handle.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        Entry<IfcId> curve3D_1 = Curve3D.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2 = AssociatedGeometry.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint contentHash = ComputeContentHash(curve3D_1, associatedGeometry_2, MasterRepresentation);
        var existingIds = target.ExistingIfcId(new IfcIntersectionCurve(null, IfcId.Null, curve3D_1, associatedGeometry_2, MasterRepresentation, contentHash));
        if (existingIds != null)
          foreach (IfcId existing in existingIds.OrderBy(x => x.Id))
          {
            IfcIntersectionCurve existingObject = (IfcIntersectionCurve) target.GetObject(existing);
            if (DeepEquals(thisAddOns, existingObject, targetAddOns, false))
            {
              map.Add(IfcId, existing);
              return;
            }
          }
        var newObject = new IfcIntersectionCurve(target, new IfcId(target.MaxIfcId() + 1), curve3D_1, associatedGeometry_2, MasterRepresentation, contentHash);
        newObject.AddToDatabase();
        map.Add(IfcId, newObject.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
          foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
      }
    }
    /// <summary>
    /// Empty because this entity never attaches to another object.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    /// <summary>
    /// Without GlobalId or OwnerHistory there is nothing beyond content to compare.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      if (!(item is IfcIntersectionCurve s))
        return false;
      if (Curve3D != s.Curve3D)
        return false;
      // Uses the same ContentEquals helper whose counterpart ImportExtensions.Add feeds
      // AssociatedGeometry into the content hash.
      if (!ImportExtensions.ContentEquals(AssociatedGeometry, s.AssociatedGeometry))
        return false;
      if (MasterRepresentation != s.MasterRepresentation)
        return false;
      return true;
    }
    /// <summary>
    /// The enum adds its Data flag and, only when set, its value byte, so an unset representation
    /// hashes by flag alone.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> curve3D_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
    {
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, curve3D_1);
      ImportExtensions.Add(hash, associatedGeometry_2);
      hash.Add((byte) masterRepresentation_3.Data);
      if (masterRepresentation_3.Data == DataEntry.Value)
    hash.Add((byte) masterRepresentation_3.Value);
      return hash.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Follows Curve3D and AssociatedGeometry through the database and add-on map, then folds in
    /// the hash of this object's add-on list.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Curve3D, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, AssociatedGeometry, addOns);
      hash.Add((byte)MasterRepresentation.Data);
      if (MasterRepresentation.Data == DataEntry.Value)
        hash.Add((byte)MasterRepresentation.Value);
      List<IfcId> thisSortedSet = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisSortedSetIn) ? thisSortedSetIn : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisSortedSet, addOns, true));
      return hash.Inverse;
    }
    /// <summary>
    /// Compares both references deeply across the two databases, the enum directly, then the two
    /// add-on lists.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcIntersectionCurve s))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Curve3D, thisAddOns, s.Database, s.Curve3D, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, AssociatedGeometry, thisAddOns, s.Database, s.AssociatedGeometry, itemAddOns))
        return false;
      if (MasterRepresentation != s.MasterRepresentation)
        return false;
      List<IfcId> thisSortedSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisSortedSetIn) ? thisSortedSetIn : null;
      List<IfcId> itemSortedSet = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> itemSortedSetIn) ? itemSortedSetIn : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSortedSet, thisAddOns, s.Database, itemSortedSet, itemAddOns, true);
    }
  }
}
