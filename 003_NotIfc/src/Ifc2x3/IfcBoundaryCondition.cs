/*
 * Models IFC2x3 boundary conditions. An abstract base holds an optional Name stored as an id
 * entry, and a sealed edge-condition type adds six stiffness numbers: linear and rotational along
 * X, Y and Z. The edge condition follows the same lifecycle as the other entities of this
 * database. A record is parsed attribute by attribute with Null fallbacks, or Spawn reuses stored
 * equal content before assigning a new id. Each constructed object gets a content hash from its
 * stored entries. Deep hashing and deep equality resolve only Name through the database; the six
 * numbers are compared and hashed directly. The add-ons recorded for each object's id are included
 * as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportIO;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedDeepComparison;
using static NotIfc.SharedExtensions;

namespace NotIfc.Ifc2x3 {
// IFC2x3 TC1, IFCBOUNDARYCONDITION

public abstract class IfcBoundaryCondition : IfcBase {
  /// <summary>
  /// Name is stored as an id entry rather than as inline text, which is why it appears among the
  /// referenced ids and is remapped when copying.
  /// </summary>
  public readonly Entry<IfcId> Name;
  /// <summary>
  /// Does not register the object itself; the concrete subclass's constructors decide that.
  /// </summary>
  protected IfcBoundaryCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) : base(database, id, contentHash) {
    Name = name_1;
  }

  /// <summary>
  /// Yields at most one id, and only when Name holds a value whose id is not null.
  /// </summary>
  public override IEnumerable<IfcId> ReferencedIfcIds() {
    if (Name.Data == DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
  } 
}


// IFC2x3 TC1, IFCBOUNDARYEDGECONDITION
// 'Definition from IAI: For early stages in predesign a boundary edge condition may be supplied
// to describe the boundary conditions of a plate or membrane edge analytical item as a prescribed line stiffness
// spring value between the analytical model and its environment.'

public sealed class IfcBoundaryEdgeCondition : IfcBoundaryCondition {
  /// <summary>
  /// The six stiffness attributes are plain numbers held inline; they reference no other object, so
  /// copying and deep comparison use them as they are.
  /// </summary>
  public readonly Entry<double> LinearStiffnessByLengthX;
  public readonly Entry<double> LinearStiffnessByLengthY;
  public readonly Entry<double> LinearStiffnessByLengthZ;
  public readonly Entry<double> RotationalStiffnessByLengthX;
  public readonly Entry<double> RotationalStiffnessByLengthY;
  public readonly Entry<double> RotationalStiffnessByLengthZ;

  public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryEdgeCondition; }
  /// <summary>
  /// Computes the content hash from all seven entries, then registers the object in database.
  /// </summary>
  public IfcBoundaryEdgeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> linearStiffnessByLengthX_2, Entry<double> linearStiffnessByLengthY_3, Entry<double> linearStiffnessByLengthZ_4, Entry<double> rotationalStiffnessByLengthX_5, Entry<double> rotationalStiffnessByLengthY_6, Entry<double> rotationalStiffnessByLengthZ_7) : this(database, id, name_1, linearStiffnessByLengthX_2, linearStiffnessByLengthY_3, linearStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7, ComputeContentHash(name_1, linearStiffnessByLengthX_2, linearStiffnessByLengthY_3, linearStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7)) { this.AddToDatabase(); }
  /// <summary>
  /// Private and non-registering; Spawn uses it both for the lookup probe with a null database and
  /// for the new object it registers itself.
  /// </summary>
  IfcBoundaryEdgeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> linearStiffnessByLengthX_2, Entry<double> linearStiffnessByLengthY_3, Entry<double> linearStiffnessByLengthZ_4, Entry<double> rotationalStiffnessByLengthX_5, Entry<double> rotationalStiffnessByLengthY_6, Entry<double> rotationalStiffnessByLengthZ_7, uint contentHash) : base(database,  id, name_1, contentHash) {
    LinearStiffnessByLengthX = linearStiffnessByLengthX_2;
    LinearStiffnessByLengthY = linearStiffnessByLengthY_3;
    LinearStiffnessByLengthZ = linearStiffnessByLengthZ_4;
    RotationalStiffnessByLengthX = rotationalStiffnessByLengthX_5;
    RotationalStiffnessByLengthY = rotationalStiffnessByLengthY_6;
    RotationalStiffnessByLengthZ = rotationalStiffnessByLengthZ_7;
  }
  /// <summary>
  /// Returns a stored object with equal content if the database has one, otherwise builds and
  /// registers a new one.
  /// </summary>
  public static IfcBoundaryEdgeCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> linearStiffnessByLengthX_2, Entry<double> linearStiffnessByLengthY_3, Entry<double> linearStiffnessByLengthZ_4, Entry<double> rotationalStiffnessByLengthX_5, Entry<double> rotationalStiffnessByLengthY_6, Entry<double> rotationalStiffnessByLengthZ_7 ) {
    uint contentHash = ComputeContentHash(name_1, linearStiffnessByLengthX_2, linearStiffnessByLengthY_3, linearStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7);
    // The probe carries no database and a null id; ExistingIfcId returning null means no stored
    // object matches.
    IEnumerable<IfcId> ifcIds = db.ExistingIfcId(new IfcBoundaryEdgeCondition(null, IfcId.Null, name_1, linearStiffnessByLengthX_2, linearStiffnessByLengthY_3, linearStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7, contentHash));
    if (ifcIds != null) {
      // Among several matches the lowest id is returned, e.g. 15 from matches 22 and 15.
      return (IfcBoundaryEdgeCondition)db.GetObject(new IfcId(ifcIds.Select(x => x.Id).Min()));
    }
    // The new id is the current maximum plus one, e.g. 9 when the largest stored id is 8.
    IfcBoundaryEdgeCondition newObject = new IfcBoundaryEdgeCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, linearStiffnessByLengthX_2, linearStiffnessByLengthY_3, linearStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7, contentHash);
    newObject.AddToDatabase();
    return newObject;
  }

  /// <summary>
  /// Reads seven attributes by position, Name first and then the six stiffness values. Any
  /// attribute beyond the end of data is read as the STEP unset marker "$", so a short record still
  /// yields every field.
  /// </summary>
  public static (bool, IfcBase) TryBoundaryEdgeConditionFromIfcString(IfcDatabase database, IfcId id, QGuid cGUID, List<string> data) {
    // IFCBOUNDARYCONDITION;
    bool isSuccess = true;
    // Name : IfcLabel
    string ifcString = data.Count > 0 ? data[0] : "$";
    // Name is read with the plain entry parser, and on failure it falls back to a Null entry
    // holding a null id.
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_1)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
      name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    // LinearStiffnessByLengthX : IfcModulusOfLinearSubgradeReactionMeasure
    ifcString = data.Count > 1 ? data[1] : "$";
    // A failed stiffness value becomes a Null entry carrying 0. The 0 is only a filler, since the
    // Null marker tells it apart from a real zero value.
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> linearStiffnessByLengthX_2)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
      linearStiffnessByLengthX_2 = new Entry<double>(DataEntry.Null, 0);
    }
    // LinearStiffnessByLengthY : IfcModulusOfLinearSubgradeReactionMeasure
    ifcString = data.Count > 2 ? data[2] : "$";
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> linearStiffnessByLengthY_3)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
      linearStiffnessByLengthY_3 = new Entry<double>(DataEntry.Null, 0);
    }
    // LinearStiffnessByLengthZ : IfcModulusOfLinearSubgradeReactionMeasure
    ifcString = data.Count > 3 ? data[3] : "$";
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> linearStiffnessByLengthZ_4)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
      linearStiffnessByLengthZ_4 = new Entry<double>(DataEntry.Null, 0);
    }
    // RotationalStiffnessByLengthX : IfcModulusOfRotationalSubgradeReactionMeasure
    ifcString = data.Count > 4 ? data[4] : "$";
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> rotationalStiffnessByLengthX_5)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
      rotationalStiffnessByLengthX_5 = new Entry<double>(DataEntry.Null, 0);
    }
    // RotationalStiffnessByLengthY : IfcModulusOfRotationalSubgradeReactionMeasure
    ifcString = data.Count > 5 ? data[5] : "$";
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> rotationalStiffnessByLengthY_6)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
      rotationalStiffnessByLengthY_6 = new Entry<double>(DataEntry.Null, 0);
    }
    // RotationalStiffnessByLengthZ : IfcModulusOfRotationalSubgradeReactionMeasure
    ifcString = data.Count > 6 ? data[6] : "$";
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> rotationalStiffnessByLengthZ_7)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
      rotationalStiffnessByLengthZ_7 = new Entry<double>(DataEntry.Null, 0);
    }
    // The object is built and registered even if any attribute failed; the caller learns of
    // failures only through isSuccess and the logged messages.
    return (isSuccess, new IfcBoundaryEdgeCondition(database, id, name_1, linearStiffnessByLengthX_2, linearStiffnessByLengthY_3, linearStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7));
  }

  public override string ToString() { 
    // Writes the seven attributes in record order, Name through the select writer against Database
    // and the numbers through the plain writer, separated by commas.
    return ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYEDGECONDITION("
+ ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(LinearStiffnessByLengthX) + "," + ImportIO.ToIfcString(LinearStiffnessByLengthY) + "," + ImportIO.ToIfcString(LinearStiffnessByLengthZ) + "," + ImportIO.ToIfcString(RotationalStiffnessByLengthX) + "," + ImportIO.ToIfcString(RotationalStiffnessByLengthY) + "," + ImportIO.ToIfcString(RotationalStiffnessByLengthZ)
+ ");";
  }

  /// <summary>
  /// Only the inherited Name can be a reference, so the stiffness values add nothing here.
  /// </summary>
  public override IEnumerable<IfcId> ReferencedIfcIds() {
    return base.ReferencedIfcIds();
  }

  /// <summary>
  /// Only the object's id and Name are remapped through map. The six numbers are passed unchanged,
  /// and the public constructor registers the copy in other.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
    IfcId ifcId = IfcId.IfcIdCopy(map);
    Entry<IfcId> name_1 = Name.IfcIdCopy(map);
    new IfcBoundaryEdgeCondition(other, ifcId, name_1, LinearStiffnessByLengthX, LinearStiffnessByLengthY, LinearStiffnessByLengthZ, RotationalStiffnessByLengthX, RotationalStiffnessByLengthY, RotationalStiffnessByLengthZ);
  }

  public override bool SameData(IIfcBase item) {
    return SameContent(item);
  }
  /// <summary>
  /// No class-id test is needed because the class is sealed, so the type pattern already pins the
  /// exact type. Name is compared as a stored id, not by the content behind it.
  /// </summary>
  public override bool SameContent(IIfcBase item) {
    if (item is not null 
     && item is IfcBoundaryEdgeCondition other 
     && Name == other.Name 
     && LinearStiffnessByLengthX == other.LinearStiffnessByLengthX 
     && LinearStiffnessByLengthY == other.LinearStiffnessByLengthY 
     && LinearStiffnessByLengthZ == other.LinearStiffnessByLengthZ 
     && RotationalStiffnessByLengthX == other.RotationalStiffnessByLengthX 
     && RotationalStiffnessByLengthY == other.RotationalStiffnessByLengthY 
     && RotationalStiffnessByLengthZ == other.RotationalStiffnessByLengthZ ) return true; 
    return false; 
  }
  /// <summary>
  /// Every entry is added, including Null ones, so a missing value and a present value hash
  /// differently as far as Crc32.Add distinguishes entry markers.
  /// </summary>
  static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> linearStiffnessByLengthX_2, Entry<double> linearStiffnessByLengthY_3, Entry<double> linearStiffnessByLengthZ_4, Entry<double> rotationalStiffnessByLengthX_5, Entry<double> rotationalStiffnessByLengthY_6, Entry<double> rotationalStiffnessByLengthZ_7) {
    var crc = new Crc32();
    crc.Add(name_1);
    crc.Add(linearStiffnessByLengthX_2);
    crc.Add(linearStiffnessByLengthY_3);
    crc.Add(linearStiffnessByLengthZ_4);
    crc.Add(rotationalStiffnessByLengthX_5);
    crc.Add(rotationalStiffnessByLengthY_6);
    crc.Add(rotationalStiffnessByLengthZ_7);
    return crc.Inverse;
  }
  public override IEnumerable<IfcId> AddOnTo() {
    return Enumerable.Empty<IfcId>();
  }
  /// <summary>
  /// Name contributes the deep hash of what it refers to, not its id number. Two equal edge
  /// conditions in different databases can therefore hash alike even though their Name ids differ.
  /// </summary>
  public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
    var crc = new Crc32();
    crc.AddDeepHash(Database, Name, addOns);
    crc.Add(LinearStiffnessByLengthX);
    crc.Add(LinearStiffnessByLengthY);
    crc.Add(LinearStiffnessByLengthZ);
    crc.Add(RotationalStiffnessByLengthX);
    crc.Add(RotationalStiffnessByLengthY);
    crc.Add(RotationalStiffnessByLengthZ);
    // The add-on list for this id is null when addOns is null or has no entry for this id. It is
    // hashed after the attributes, so add-ons change the result.
    List<IfcId> addOn = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> nrAddOn) ? nrAddOn : null;
    crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
    return crc.Inverse;
  }
  /// <summary>
  /// Name is compared through both databases, each stiffness value by entry equality, and finally
  /// the add-on sets of both objects, each looked up by that object's own id. The first mismatch
  /// returns false.
  /// </summary>
  public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) {
    if (item is null)
      return false;
    if (item is not IfcBoundaryEdgeCondition other)
      return false;
    if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
      return false;
    if (LinearStiffnessByLengthX != other.LinearStiffnessByLengthX)
      return false;
    if (LinearStiffnessByLengthY != other.LinearStiffnessByLengthY)
      return false;
    if (LinearStiffnessByLengthZ != other.LinearStiffnessByLengthZ)
      return false;
    if (RotationalStiffnessByLengthX != other.RotationalStiffnessByLengthX)
      return false;
    if (RotationalStiffnessByLengthY != other.RotationalStiffnessByLengthY)
      return false;
    if (RotationalStiffnessByLengthZ != other.RotationalStiffnessByLengthZ)
      return false;
    var thisAddOn = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisNrAddOn) ? thisNrAddOn : null;
    var otherAddOn = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemNrAddOn) ? itemNrAddOn : null;
    return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
  }
}


}
