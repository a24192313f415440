/*
 * Represents a 2D Cartesian transformation made of two axis references, a local origin reference
 * and a scale, and supplies the per-entity operations the database calls. Objects enter the
 * database through Spawn, which reuses a stored object with equal content, or through the public
 * constructor, which registers at once and is also used by the IFC text parser and by AddCopyTo.
 * Each construction path computes the CRC content hash from the four attributes before the base
 * class stores them. SameContent compares attribute values directly, while DeepHash and DeepEquals
 * follow the referenced ids through the database and include any add-ons recorded for this id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  public class IfcCartesianTransformationOperator2D: IfcCartesianTransformationOperator {

    public override IfcClassId ClassId() => IfcClassId.IfcCartesianTransformationOperator2D;

    /// <summary>
    /// Registers the object in its database as soon as it is built, so the caller must supply the
    /// final id; Spawn is the path that looks for an equal object first and assigns the id itself.
    /// </summary>
    public IfcCartesianTransformationOperator2D (IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4): this(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4)) {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the attributes without registering, which lets Spawn build a probe that has no
    /// database and put off AddToDatabase until a real id exists; subclasses chain here with their
    /// own content hash.
    /// </summary>
    protected IfcCartesianTransformationOperator2D (IfcDatabase database, IfcId id, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4, UInt32 contentHash): base(database, id, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash) {
    }

    public static IfcCartesianTransformationOperator2D Spawn(IfcDatabase db, Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4) {
      var contentHash = ComputeContentHash(axis1_1, axis2_2, localOrigin_3, scale_4);
      // The probe has a null database and the null id, so only its content and hash are meaningful
      // for the lookup of equal stored objects.
      var existing = db.ExistingIfcId(new IfcCartesianTransformationOperator2D(null, NotIfc.IfcId.Null, axis1_1, axis2_2, localOrigin_3, scale_4, contentHash));
      if (existing != null) {
        // When several stored objects match, the lowest id wins: matches #12 and #40 return #12.
        return (IfcCartesianTransformationOperator2D)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      // New ids follow the current maximum, so with a highest id of 57 the new object gets 58.
      var spawn = new IfcCartesianTransformationOperator2D(db, new IfcId(db.MaxIfcId()+1), axis1_1, axis2_2, localOrigin_3, scale_4, contentHash);
      spawn.AddToDatabase();
      return spawn;
    }

    public static (bool, IfcBase) TryCartesianTransformationOperator2DFromIfcString(IfcDatabase database,IfcId id, Obtevia.QGuid guid, List<string> data) {
      var valid = true;
      string parString;
      // A missing trailing argument is read as "$" and goes through the same parser as an explicit
      // value.
      parString = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> axis1_1)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        // On a parse failure the attribute becomes a Null entry and parsing continues, so every
        // argument is tried and each failure is reported on its own.
        axis1_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> axis2_2)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        axis2_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<IfcId> localOrigin_3)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2D " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parString);
        localOrigin_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      parString = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(parString, out Entry<double> scale_4)) {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCartesianTransformationOperator2D " + id.ToIfcString() + " : Cannot parse Entry<double> from " + parString);
        scale_4 = new Entry<double>(DataEntry.Null, 0);
      }
      // The object is built and registered even when some attributes failed; the flag only tells
      // the caller whether all four parsed.
      return (valid,  new IfcCartesianTransformationOperator2D(database, id, axis1_1, axis2_2, localOrigin_3, scale_4));
    }

    /// <summary>
    /// Writes one IFC text line: the id, the entity keyword and the four attributes in declaration
    /// order, the same order the parser reads them.
    /// </summary>
    public override string ToString() {
      return this.IfcId.ToIfcString()
        + "= IFCCARTESIANTRANSFORMATIONOPERATOR2D("
        + Axis1.ToIfcString() + ","
        + Axis2.ToIfcString() + ","
        + LocalOrigin.ToIfcString() + ","
        + Scale.ToIfcString()
        + ");"
      ;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Id-valued attributes are remapped through map so they point at the copies in other; Scale is
    /// a plain number and passes through unchanged. The public constructor registers the copy in
    /// other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = this.IfcId.IfcIdCopy(map);
      var Axis1Copy = Axis1.IfcIdCopy(map);
      var Axis2Copy = Axis2.IfcIdCopy(map);
      var LocalOriginCopy = LocalOrigin.IfcIdCopy(map);
      new IfcCartesianTransformationOperator2D (other, copy,
        Axis1Copy,
        Axis2Copy,
        LocalOriginCopy,
        Scale
        );
      return;
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }


    /// <summary>
    /// The is-test also accepts subclasses, so the ClassId check is what rejects them: a
    /// non-uniform operator with the same four attributes still compares unequal here.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      if (!(item is IfcCartesianTransformationOperator2D o)) return false;
      if (IfcClassId.IfcCartesianTransformationOperator2D != o.ClassId()) return false;
      if (Axis1 != o.Axis1) return false;
      if (Axis2 != o.Axis2) return false;
      if (LocalOrigin != o.LocalOrigin) return false;
      if (Scale != o.Scale) return false;
      return true;
    }

    /// <summary>
    /// Feeds the four attributes to the CRC in declaration order; changing that order changes every
    /// hash value.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> axis1_1, Entry<IfcId> axis2_2, Entry<IfcId> localOrigin_3, Entry<double> scale_4) {
      var hasher = new Obtevia.Crc32();
      hasher.Add(axis1_1);
      hasher.Add(axis2_2);
      hasher.Add(localOrigin_3);
      hasher.Add(scale_4);
      return hasher.Inverse;
    }

    /// <summary>
    /// This entity is never attached as an add-on to another entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// References are hashed by following them through Database, Scale by value, then the add-on
    /// set recorded under this id, if any; the attributes and their order must stay in step with
    /// DeepEquals.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var hasher = new Obtevia.Crc32();
      hasher.AddDeepHash(Database, Axis1, addOns);
      hasher.AddDeepHash(Database, Axis2, addOns);
      hasher.AddDeepHash(Database, LocalOrigin, addOns);
      hasher.Add(Scale);
      List<IfcId> expressAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ao) ? ao : null;
      hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, expressAddOns, addOns, true));
      return hasher.Inverse;
    }

    /// <summary>
    /// Compares references structurally across two databases, each with its own add-on map, so
    /// equal content stored under different ids can still match; returns at the first difference.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcCartesianTransformationOperator2D o)) return false;
      if (IfcClassId.IfcCartesianTransformationOperator2D != o.ClassId()) return false;
      if (!Database.DeepEquals(Axis1, thisAddOns, o.Database, o.Axis1, itemAddOns)) return false;
      if (!Database.DeepEquals(Axis2, thisAddOns, o.Database, o.Axis2, itemAddOns)) return false;
      if (!Database.DeepEquals(LocalOrigin, thisAddOns, o.Database, o.LocalOrigin, itemAddOns)) return false;
      if (Scale != o.Scale) return false;
      List<IfcId> thisExpressAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> toa) ? toa : null;
      List<IfcId> itemExpressAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> ioa) ? ioa : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressAddOns, thisAddOns, o.Database, itemExpressAddOns, itemAddOns, true);
    }
  }
}
