/*
 * Represents a 2D Cartesian transformation with a second scale factor, extending the uniform 2D
 * operator by one numeric attribute. Objects come into the database through Spawn, which reuses a
 * stored object with equal content, or through the public constructor, which registers at once and
 * is also what the IFC text parser and AddCopyTo call. The content hash covers all five attributes
 * and is handed to the base constructor, so the parent's four-attribute hash is never computed for
 * this class. SameContent checks the values directly, while DeepHash and DeepEquals follow the
 * three references through the database and add the add-on set recorded for this id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>
  /// Sealed, so no subclass can share this type; the comparison methods below depend on that and
  /// skip the ClassId check the parent performs.
  /// </summary>
  public sealed class IfcCartesianTransformationOperator2DnonUniform: IfcCartesianTransformationOperator2D {
    /// <summary>
    /// Second scale factor, set only by the constructor and carried into the content hash, the
    /// comparisons, copies and text output.
    /// </summary>
    public readonly Entry<double> Scale2;

    public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator2DnonUniform;

    /// <summary>
    /// Registers immediately, so the caller must already hold the id the object should live under.
    /// </summary>
    public IfcCartesianTransformationOperator2DnonUniform (IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5): this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5)) {
      AddToDatabase();
    }

    /// <summary>
    /// Private and non-registering: only this class can call it, and Spawn uses it both for the
    /// lookup probe and for the new object before AddToDatabase.
    /// </summary>
    private IfcCartesianTransformationOperator2DnonUniform (IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5, UInt32 contentHash): base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash) {
      this.Scale2 = scale2_5;
    }

    public static IfcCartesianTransformationOperator2DnonUniform Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5) {
      var contentHash = ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5);
      // The probe has a null database and the null id; only its five attributes and hash matter
      // for finding equal stored objects.
      var existing = db.ExistingIfcId(new IfcCartesianTransformationOperator2DnonUniform(null, NotIfc.IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, contentHash));
      if (existing != null) {
        // Several matches resolve to the lowest id: matches #7 and #31 return #7.
        return (IfcCartesianTransformationOperator2DnonUniform)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      // The new id is one past the current maximum, so a highest id of 120 gives 121.
      var spawn = new IfcCartesianTransformationOperator2DnonUniform(db, new IfcId(db.MaxIfcId()+1), axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5, contentHash);
      spawn.AddToDatabase();
      return spawn;
    }

    /// <summary>
    /// Reads five positional arguments; missing ones default to "$", failed ones become Null
    /// entries with a warning, and the object is built and registered either way, the flag
    /// reporting whether all five parsed.
    /// </summary>
    public static (bool, IfcBase) TryCartesianTransformationOperator2DnonUniformFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data) {
      var valid = true;
      string parString;
      parString = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> axis1_1)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        axis1_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> axis2_2)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        axis2_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> localOrigin_3)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        localOrigin_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<double> scale_4)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + parString);
        scale_4 = new Entry<double>(DataEntry.Null, 0);
      }
      // The fifth argument is the second scale, so a list of only four arguments leaves it read as
      // "$".
      parString = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<double> scale2_5)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2DnonUniform " + id.ToIfcString() + " : Cannot parse Entry<double> from " + parString);
        scale2_5 = new Entry<double>(DataEntry.Null, 0);
      }
      return (valid,  new IfcCartesianTransformationOperator2DnonUniform(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, scale2_5));
    }

    /// <summary>
    /// Writes the five attributes in the order the parser reads them, with Scale2 last.
    /// </summary>
    public override string ToString() {
      return this.IfcId.ToIfcString()
        + "= IFCCARTESIANTRANSFORMATIONOPERATOR2DNONUNIFORM("
        + Axis1.ToIfcString() + ","
        + Axis2.ToIfcString() + ","
        + LocalOrigin.ToIfcString() + ","
        + Scale.ToIfcString() + ","
        + Scale2.ToIfcString()
        + ");"
      ;
    }

    /// <summary>
    /// Scale2 is a number, not a reference, so the referenced ids are just those of the parent.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Only id-valued attributes pass through map; Scale and Scale2 are copied as values, and the
    /// public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = this.IfcId.IfcIdCopy(map);
      var Axis1Copy = Axis1.IfcIdCopy(map);
      var Axis2Copy = Axis2.IfcIdCopy(map);
      var LocalOriginCopy = LocalOrigin.IfcIdCopy(map);
      new IfcCartesianTransformationOperator2DnonUniform (other, copy,
        Axis1Copy,
        Axis2Copy,
        LocalOriginCopy,
        Scale,
        Scale2
        );
      return;
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }


    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      // Because the class is sealed, the is-test alone limits matches to this exact class.
      if (!(item is IfcCartesianTransformationOperator2DnonUniform o)) return false;
      if (Axis1 != o.Axis1) return false;
      if (Axis2 != o.Axis2) return false;
      if (LocalOrigin != o.LocalOrigin) return false;
      if (Scale != o.Scale) return false;
      if (Scale2 != o.Scale2) return false;
      return true;
    }

    /// <summary>
    /// Hashes Scale2 after the four parent attributes, so two operators that differ only in the
    /// second scale still get different hash input.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, Entry<double> scale2_5) {
      var hasher = new Obtevia.Crc32();
      hasher.Add(axis1_1);
      hasher.Add(axis2_2);
      hasher.Add(localOrigin_3);
      hasher.Add(scale_4);
      hasher.Add(scale2_5);
      return hasher.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Same layout as the parent's deep hash with Scale2 added right after Scale; keep it in step
    /// with DeepEquals.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var hasher = new Obtevia.Crc32();
      hasher.AddDeepHash(Database, Axis1, addOns);
      hasher.AddDeepHash(Database, Axis2, addOns);
      hasher.AddDeepHash(Database, LocalOrigin, addOns);
      hasher.Add(Scale);
      hasher.Add(Scale2);
      List<IfcId> expressAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ao) ? ao : null;
      hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, expressAddOns, addOns, true));
      return hasher.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      // The numeric scales compare by value, while the three references compare by following each
      // through its own object's database.
      if (!(item is IfcCartesianTransformationOperator2DnonUniform o)) return false;
      if (!Database.DeepEquals(Axis1, thisAddOns, o.Database, o.Axis1, itemAddOns)) return false;
      if (!Database.DeepEquals(Axis2, thisAddOns, o.Database, o.Axis2, itemAddOns)) return false;
      if (!Database.DeepEquals(LocalOrigin, thisAddOns, o.Database, o.LocalOrigin, itemAddOns)) return false;
      if (Scale != o.Scale) return false;
      if (Scale2 != o.Scale2) return false;
      // Add-on lists are looked up under each object's own id, since the two objects may sit in
      // different databases under different ids.
      List<IfcId> thisExpressAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> toa) ? toa : null;
      List<IfcId> itemExpressAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> ioa) ? ioa : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressAddOns, thisAddOns, o.Database, itemExpressAddOns, itemAddOns, true);
    }
  }
}
