// Do not edit. core-cs/Templates/CSharpClass.cs

using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  /// <summary>
  /// IfcColourRgb.
  /// </summary>
  public sealed class IfcColourRgb : IfcColourSpecification, IIfcColourOrFactor, IIfcBase, IEquatable<IIfcBase> {
    public readonly Entry<Double> Red;
    public readonly Entry<Double> Green;
    public readonly Entry<Double> Blue;

    /// <summary>
    /// The type that this object is or derives from.
    /// </summary>
    public override IfcClassId ClassId() {
      return IfcClassId.IfcColourRgb;
    }

    public IfcColourRgb(
      IfcDatabase database, IfcId id,
      Entry<IfcId> name_1, Entry<Double> red_2, Entry<Double> green_3, Entry<Double> blue_4)
    :this(
        database, id,
        name_1, red_2, green_3, blue_4,
        ComputeContentHash(name_1, red_2, green_3, blue_4)) {
      // Only used for new objects, all other instances are fetched from the database.
      AddToDatabase();
    }

    private IfcColourRgb(
      IfcDatabase database, IfcId id,
      Entry<IfcId> name_1, Entry<Double> red_2, Entry<Double> green_3, Entry<Double> blue_4, UInt32 contentHash)
    :base(
        database, id,
        name_1,
        contentHash) {
      Red = red_2;  // 1
      Green = green_3;  // 2
      Blue = blue_4;  // 3
    }

    #region Spawn
    public static IfcColourRgb Spawn(
      IfcDatabase db, Entry<IfcId> name_1, Entry<Double> red_2, Entry<Double> green_3, Entry<Double> blue_4) {
      var contentHash = ComputeContentHash(name_1, red_2, green_3, blue_4);
      var possiblyExistingObjects = db.ExistingIfcId(new IfcColourRgb(null, IfcId.Null, name_1, red_2, green_3, blue_4, contentHash));
      if (possiblyExistingObjects != null) return (IfcColourRgb)db.GetObject(new IfcId(possiblyExistingObjects.Select(x => x.Id).Min()));
      var result = new IfcColourRgb(
        db, new IfcId(db.MaxIfcId() + 1),
        name_1, red_2, green_3, blue_4, contentHash);
      result.AddToDatabase();
      return result;
    }
    #endregion

    public static (bool, IfcBase) TryColourRgbFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      var result = true;
      string str;
      str = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<Double> red_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); red_2 = new Entry<Double>(DataEntry.Null, 0); }
      str = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<Double> green_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); green_3 = new Entry<Double>(DataEntry.Null, 0); }
      str = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<Double> blue_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcColourRgb " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); blue_4 = new Entry<Double>(DataEntry.Null, 0); }

      return (result, new IfcColourRgb(
        database, id,
        name_1, red_2, green_3, blue_4));
    }

    public override string ToString() {
      return ImportIO.ToIfcString(IfcId) + "= IFCCOLOURRGB("
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.ToIfcString(Red) + ","
            + ImportIO.ToIfcString(Green) + ","
            + ImportIO.ToIfcString(Blue) +
             ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }


    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var cIfcId = IfcId.IfcIdCopy(map);
      var cName = Name.IfcIdCopy(map);
      var copy = new IfcColourRgb(
        other, cIfcId,
        cName, Red, Green, Blue);
    }


    #region IfcTypeObject
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (map.ContainsKey(IfcId)) return;
      var cName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cContentHash = ComputeContentHash(cName, Red, Green, Blue);
      var possiblyExistingObjects = target.ExistingIfcId(new IfcColourRgb(null, IfcId.Null, cName, Red, Green, Blue, cContentHash));
      if (possiblyExistingObjects != null) {
        foreach (var ifcId in possiblyExistingObjects.OrderBy(x => x.Id)) {
          var match = (IfcColourRgb)target.GetObject(ifcId);
          if (DeepEquals(thisAddOns, match, targetAddOns, false)) {
            map.Add(IfcId, ifcId);
            return;
          }
        }
      }
      var copy = new IfcColourRgb(
        target, new IfcId(target.MaxIfcId() + 1),
        cName, Red, Green, Blue, cContentHash);
      copy.AddToDatabase();
      map.Add(IfcId, copy.IfcId);
      if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null) {
        foreach (var a in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
          a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
      }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
    }
    #endregion
    #region IIfcBase
    /// <summary>
    /// Check for a strict match with a ISO-10303 entry item. strict means same type and same value in each attribute.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    /// <summary>
    /// Check for match with a ISO-10303 entry item in all attributes.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcColourRgb x)) return false;
      return Name == x.Name && Red == x.Red && Green == x.Green && Blue == x.Blue;
    }


    private static UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<Double> red_2, Entry<Double> green_3, Entry<Double> blue_4) {
      var crc = new Crc32();
      ImportIO.Add(crc, name_1);
      ImportIO.Add(crc, red_2);
      ImportIO.Add(crc, green_3);
      ImportIO.Add(crc, blue_4);
      return crc.Inverse;
    }


    #region AddOn
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportIO.Add(crc32, Red);
      ImportIO.Add(crc32, Green);
      ImportIO.Add(crc32, Blue);

      var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> result) ? result : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcColourRgb test)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, test.Database, test.Name, itemAddOns)) return false;
      if (Red != test.Red) return false;
      if (Green != test.Green) return false;
      if (Blue != test.Blue) return false;

      var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOn) ? thisAddOn : null;
      var testAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(test.IfcId, out List<IfcId> testAddOn) ? testAddOn : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, test.Database, testAddOnIds, itemAddOns, true);
    }
    #endregion
    #endregion
  }
} // namespace NotIfc.Ifc4
