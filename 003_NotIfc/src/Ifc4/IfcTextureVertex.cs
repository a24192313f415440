/*
 * Defines the texture vertex entity, whose only data is a list of doubles, and controls how
 * instances get into an IfcDatabase. The public constructor registers the object at once, and so
 * does parsing, which goes through that constructor. Spawn and SpawnDeepCopyTo first build an
 * unregistered probe that carries the content hash and ask the database for entities with the same
 * content. That way equal content is reused instead of duplicated. Equality, the CRC hashes and
 * the deep comparisons all depend on Coordinates plus any add-on entities attached to this one by
 * id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcTextureVertex : IfcPresentationItem
  {
    /// <summary>
    /// Stored as given. A parse failure produces a null entry holding an empty collection.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<double>> Coordinates;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTextureVertex;
    }

    /// <summary>
    /// Registers with the database after the private constructor has stored Coordinates and the
    /// hash. Use the private constructor when an unregistered object is needed.
    /// </summary>
    public IfcTextureVertex(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1)
    : this(database, id, coordinates_1, ComputeContentHash(coordinates_1))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Leaves the object unregistered. Spawn and SpawnDeepCopyTo call it with a null database and
    /// IfcId.Null to build lookup probes.
    /// </summary>
    private IfcTextureVertex(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<double>> coordinates_1, uint contentHash) : base(database, id, contentHash)
    {
      this.Coordinates = coordinates_1;
    }

    public static IfcTextureVertex Spawn(IfcDatabase db, Entry<ReadOnlyCollection<double>> coordinates_1)
    {
      var contentHash = ComputeContentHash(coordinates_1);
      // The probe is only used to find ids with matching content and is never added. A null result
      // is treated as no match.
      var sameContent = db.ExistingIfcId(new IfcTextureVertex(null, IfcId.Null, coordinates_1, contentHash));

      if (sameContent != null)
        return (IfcTextureVertex)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));

      // The new id is one past the current maximum, so 41 gives 42. AddToDatabase is then called
      // explicitly, because the private constructor does not register.
      var ifc = new IfcTextureVertex(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }

    public static (bool, IfcBase) TryTextureVertexFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      var success = true;
      // A missing first field reads as "$", the STEP unset marker, so a short data list still goes
      // through the parser.
      s = 0 < data.Count ? data[0] : "$";
      Entry<ReadOnlyCollection<double>> coordinates_1;

      if (!ImportIO.TryFromIfcString(s, out coordinates_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTextureVertex " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
        // Falls back to a null entry so the object can still be built. The returned flag tells the
        // caller that parsing failed.
        coordinates_1 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      }

      // The entity is created and registered even when parsing failed.
      return (success, new IfcTextureVertex(database, id, coordinates_1));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCTEXTUREVERTEX("
      + ImportIO.ToIfcString(Coordinates)
      + ");";
    }

    /// <summary>
    /// Holds only numbers, so there are no references for callers to follow.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);
      // The id is translated through map, and the public constructor registers the copy in other.
      new IfcTextureVertex(other, ifcId, Coordinates);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An entity already in map was copied or matched earlier, so nothing is done a second time.
      if (!map.ContainsKey(IfcId)) {

        var contentHash = ComputeContentHash(Coordinates);
        var sameContent = target.ExistingIfcId(new IfcTextureVertex(null, IfcId.Null, Coordinates, contentHash));

        if (sameContent != null) {

          // Candidates are tried in ascending id order. The first one that deep-matches, add-ons
          // included, is mapped and reused.
          foreach (var other in sameContent.OrderBy(x => x.Id)) {
            var otherIfc = (IfcTextureVertex)target.GetObject(other);

            if (DeepEquals(thisAddOns, otherIfc, targetAddOns, false)) {
              map.Add(IfcId, other);
              return;
            }
          }
        }

        // With no deep match, a new entity gets the next id in target. It is mapped first, so the
        // guard above skips it if it is reached again.
        var ifc = new IfcTextureVertex(target, new IfcId(target.MaxIfcId() + 1), Coordinates, contentHash);
        ifc.AddToDatabase();
        map.Add(IfcId, ifc.IfcId);

        List<IfcId> addOnIds;

        if (thisAddOns.TryGetValue(IfcId, out addOnIds) && addOnIds != null) {
          // Add-on ids that do not resolve to an object in this database are skipped. Each
          // resolved add-on hooks onto the new id.
          foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifc.IfcId);
        }
      }
    }

    /// <summary>
    /// Does nothing when asked to spawn as an add-on of another entity.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcTextureVertex ifc)
        return Coordinates.ContentEquals(ifc.Coordinates);
      return false;
    }

    /// <summary>
    /// CRC-32 over Coordinates, returned through Inverse. This value is stored at construction and
    /// compared by ExistingIfcId lookups.
    /// </summary>
    static uint ComputeContentHash(Entry<ReadOnlyCollection<double>> coordinates_1)
    {
      var hash = new Crc32();
      hash.Add(coordinates_1);
      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Combines Coordinates with the deep hash of this entity's add-on set. If the dictionary or
    /// the entry is missing, null is passed as the set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      hash.Add(Coordinates);

      List<IfcId> addOnIds;
      var addOns2 = (addOns != null) && addOns.TryGetValue(IfcId, out addOnIds) ? addOnIds : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));

      return hash.Inverse;
    }

    /// <summary>
    /// Returns true only for another IfcTextureVertex with equal Coordinates whose add-on set in
    /// its own database deep-equals this one's.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcTextureVertex x))
        return false;

      if (!Coordinates.ContentEquals(x.Coordinates))
        return false;

      List<IfcId> addOnIds;
      var addOns1 = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out addOnIds) ? addOnIds : null;

      List<IfcId> addOnIds2;
      var addOns2 = (itemAddOns != null) && itemAddOns.TryGetValue(x.IfcId, out addOnIds2) ? addOnIds2 : null;

      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, x.Database, addOns2, itemAddOns, true);
    }

  }

}
