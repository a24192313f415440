/*
 * Represents a 3D Cartesian transformation: the shared axis, origin and scale attributes plus a
 * third axis reference. Objects enter the database through Spawn, which returns an existing object
 * with equal content when there is one, or through the public constructor, which registers at once
 * and is used by the IFC text parser and AddCopyTo. The content hash covers all five attributes
 * and is passed down to the base constructor. Axis3 is an id, so unlike the scale it is reported
 * as a reference, remapped on copy and followed in DeepHash and DeepEquals, while SameContent only
 * compares the stored values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>
  /// Not sealed, so the comparison methods check ClassId explicitly to reject instances of any
  /// subclass.
  /// </summary>
  public class IfcCartesianTransformationOperator3D: IfcCartesianTransformationOperator {
    /// <summary>
    /// Third axis reference; being an id, it is remapped on copy, reported by ReferencedIfcIds and
    /// followed in deep comparison.
    /// </summary>
    public readonly Entry<IfcId> Axis3;

    public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator3D;

    /// <summary>
    /// Registers immediately under the given id; Spawn is the path that first looks for an equal
    /// stored object.
    /// </summary>
    public IfcCartesianTransformationOperator3D (IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5): this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5)) {
      AddToDatabase();
    }

    /// <summary>
    /// Non-registering and protected, so Spawn can build a probe and subclasses can pass their own
    /// content hash.
    /// </summary>
    protected IfcCartesianTransformationOperator3D (IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5, UInt32 contentHash): base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash) {
      this.Axis3 = axis3_5;
    }

    public static IfcCartesianTransformationOperator3D Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5) {
      var contentHash = ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5);
      // The probe has a null database and the null id; only its attributes and hash matter for the
      // lookup.
      var existing = db.ExistingIfcId(new IfcCartesianTransformationOperator3D(null, NotIfc.IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, contentHash));
      if (existing != null) {
        // Several matches resolve to the lowest id: matches #5 and #9 return #5.
        return (IfcCartesianTransformationOperator3D)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      // The new id is one past the current maximum, so a highest id of 300 gives 301.
      var spawn = new IfcCartesianTransformationOperator3D(db, new IfcId(db.MaxIfcId()+1), axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5, contentHash);
      spawn.AddToDatabase();
      return spawn;
    }

    /// <summary>
    /// Each of the five arguments is parsed in turn; missing ones read as "$", failures become Null
    /// entries with a warning, and the object is built and registered even when the flag is false.
    /// </summary>
    public static (bool, IfcBase) TryCartesianTransformationOperator3DFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data) {
      var valid = true;
      string parString;
      parString = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> axis1_1)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator3D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        axis1_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> axis2_2)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator3D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        axis2_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> localOrigin_3)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator3D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        localOrigin_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<double> scale_4)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator3D " + id.ToIfcString() + " : Cannot parse Entry<double> from " + parString);
        scale_4 = new Entry<double>(DataEntry.Null, 0);
      }
      // Axis3 is the fifth argument and parses as an id entry, not a number like the fourth.
      parString = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> axis3_5)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator3D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        axis3_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // Returns the parse flag with an object already added to database by the public constructor.
      return (valid,  new IfcCartesianTransformationOperator3D(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, axis3_5));
    }

    /// <summary>
    /// Writes the five attributes in the order the parser reads them, with Axis3 last.
    /// </summary>
    public override string ToString() {
      return this.IfcId.ToIfcString()
        + "= IFCCARTESIANTRANSFORMATIONOPERATOR3D("
        + Axis1.ToIfcString() + ","
        + Axis2.ToIfcString() + ","
        + LocalOrigin.ToIfcString() + ","
        + Scale.ToIfcString() + ","
        + Axis3.ToIfcString()
        + ");"
      ;
    }

    /// <summary>
    /// Yields the parent's references first, then Axis3 when it holds a non-null id; an unset or
    /// null Axis3 adds nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var id in base.ReferencedIfcIds()) {
        yield return id;
      }
      if (Axis3.Data == DataEntry.Value && !(Axis3.Value.IsNull)) {
        yield return Axis3.Value;
      }
      yield break;
    }

    /// <summary>
    /// All four id-valued attributes, Axis3 included, are remapped through map; Scale passes
    /// through as a value, and the public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = this.IfcId.IfcIdCopy(map);
      var Axis1Copy = Axis1.IfcIdCopy(map);
      var Axis2Copy = Axis2.IfcIdCopy(map);
      var LocalOriginCopy = LocalOrigin.IfcIdCopy(map);
      var Axis3Copy = Axis3.IfcIdCopy(map);
      new IfcCartesianTransformationOperator3D (other, copy,
        Axis1Copy,
        Axis2Copy,
        LocalOriginCopy,
        Scale,
        Axis3Copy
        );
      return;
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }


    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      if (!(item is IfcCartesianTransformationOperator3D o)) return false;
      // The is-test lets subclasses through, so this check is what makes a subclass instance with
      // identical attributes compare unequal.
      if (IfcClassId.IfcCartesianTransformationOperator3D != o.ClassId()) return false;
      if (Axis1 != o.Axis1) return false;
      if (Axis2 != o.Axis2) return false;
      if (LocalOrigin != o.LocalOrigin) return false;
      if (Scale != o.Scale) return false;
      if (Axis3 != o.Axis3) return false;
      return true;
    }

    /// <summary>
    /// Feeds the five attributes to the CRC in declaration order, Axis3 last; changing that order
    /// changes every hash value.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<IfcId> axis3_5) {
      var hasher = new Obtevia.Crc32();
      hasher.Add(axis1_1);
      hasher.Add(axis2_2);
      hasher.Add(localOrigin_3);
      hasher.Add(scale_4);
      hasher.Add(axis3_5);
      return hasher.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes the three parent references, Scale, then Axis3, which is followed through Database
    /// like the other references; the add-on set for this id comes last, matching the order
    /// DeepEquals checks.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var hasher = new Obtevia.Crc32();
      hasher.AddDeepHash(Database, Axis1, addOns);
      hasher.AddDeepHash(Database, Axis2, addOns);
      hasher.AddDeepHash(Database, LocalOrigin, addOns);
      hasher.Add(Scale);
      hasher.AddDeepHash(Database, Axis3, addOns);
      List<IfcId> expressAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ao) ? ao : null;
      hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, expressAddOns, addOns, true));
      return hasher.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcCartesianTransformationOperator3D o)) return false;
      // Rejects subclasses of this class even when their attribute values line up.
      if (IfcClassId.IfcCartesianTransformationOperator3D != o.ClassId()) return false;
      if (!Database.DeepEquals(Axis1, thisAddOns, o.Database, o.Axis1, itemAddOns)) return false;
      if (!Database.DeepEquals(Axis2, thisAddOns, o.Database, o.Axis2, itemAddOns)) return false;
      if (!Database.DeepEquals(LocalOrigin, thisAddOns, o.Database, o.LocalOrigin, itemAddOns)) return false;
      if (Scale != o.Scale) return false;
      // Axis3 is compared structurally across the two databases, so references with different ids
      // but equal content still match.
      if (!Database.DeepEquals(Axis3, thisAddOns, o.Database, o.Axis3, itemAddOns)) return false;
      // Add-on lists are looked up under each object's own id, since the two objects may live in
      // different databases.
      List<IfcId> thisExpressAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> toa) ? toa : null;
      List<IfcId> itemExpressAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> ioa) ? ioa : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressAddOns, thisAddOns, o.Database, itemExpressAddOns, itemAddOns, true);
    }
  }
}
