/*
 * Represents an IFC2x3 Boolean result: one Boolean operator applied to two operand objects that
 * are stored by id in the same IfcDatabase. Objects come from a parsed STEP record through
 * TryBooleanResultFromIfcString, or from Spawn, which reuses a stored object with equal content
 * before allocating a new id. The content hash computed at construction serves that lookup.
 * SameContent compares stored ids, while DeepHash and DeepEquals follow the operands into their
 * databases and also take in any add-ons registered for this object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedExtensions;
using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc2x3 {
// IFC2x3 TC1, IFCBOOLEANRESULT
// At a deeper level those Boolean results form the roots and nodes of Boolean trees
// with Boolean primitives such as IfcHalfSpaceSolid as the terminal leaves

public class IfcBooleanResult : IfcGeometricRepresentationItem, IIfcBooleanOperand, IIfcCsgSelect {
  public readonly Entry<IfcBooleanOperator> Operator;
  public readonly Entry<IfcId> FirstOperand;
  public readonly Entry<IfcId> SecondOperand;

  public override IfcClassId ClassId() { return IfcClassId.IfcBooleanResult; }
  /// <summary>
  /// Registers the new object in its database; the protected constructor below does not.
  /// </summary>
  public IfcBooleanResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3) : this(database, id, operator_1, firstOperand_2, secondOperand_3, ComputeContentHash(operator_1, firstOperand_2, secondOperand_3)) { this.AddToDatabase(); }
  /// <summary>
  /// Takes a precomputed hash and leaves registration to the caller, which lets Spawn build a probe
  /// with a null database.
  /// </summary>
  protected IfcBooleanResult(IfcDatabase database, IfcId id, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3, uint contentHash) : base(database,  id, contentHash) {
    Operator = operator_1;
    FirstOperand = firstOperand_2;
    SecondOperand = secondOperand_3;
  }
  public static IfcBooleanResult Spawn(IfcDatabase db, Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3 ) {
    uint contentHash = ComputeContentHash(operator_1, firstOperand_2, secondOperand_3);
    // The probe exists only to ask the database whether equal content is already stored; a null
    // result means no match.
    IEnumerable<IfcId> ifcIds = db.ExistingIfcId(new IfcBooleanResult(null, IfcId.Null, operator_1, firstOperand_2, secondOperand_3, contentHash));
    if (ifcIds != null) {
      // With several matches the lowest id wins, e.g. matches 12 and 7 return object 7.
      return (IfcBooleanResult)db.GetObject(new IfcId(ifcIds.Select(x => x.Id).Min()));
    }
    // A new id is one past the current maximum, e.g. 41 when the largest id is 40, and the object
    // is registered only after it is built.
    IfcBooleanResult newObject = new IfcBooleanResult(db, new IfcId(db.MaxIfcId() + 1), operator_1, firstOperand_2, secondOperand_3, contentHash);
    newObject.AddToDatabase();
    return newObject;
  }

  /// <summary>
  /// Reads the attributes by position, and an attribute missing from the end of data is read as the
  /// STEP unset marker "$".
  /// </summary>
  public static (bool, IfcBase) TryBooleanResultFromIfcString(IfcDatabase database, IfcId id, QGuid cGUID, List<string> data) {
    // IFCREPRESENTATIONITEM;
    bool isSuccess = true;
    // Operator : IfcBooleanOperator
    string ifcString = data.Count > 0 ? data[0] : "$";
    // On a parse failure the error is logged, the attribute becomes a Null entry and parsing
    // continues, so the remaining attributes are still read.
    if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcBooleanOperator> operator_1)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcBooleanOperator> from " + ifcString);
      operator_1 = new Entry<IfcBooleanOperator>(DataEntry.Null, IfcBooleanOperator.NULL);
    }
    // FirstOperand : IfcBooleanOperand
    ifcString = data.Count > 1 ? data[1] : "$";
    if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> firstOperand_2)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString);
      firstOperand_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    // SecondOperand : IfcBooleanOperand
    ifcString = data.Count > 2 ? data[2] : "$";
    if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> secondOperand_3)) {
      isSuccess = false;
      Messages.Handle(Messages.Type.Error, "IfcBooleanResult " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString);
      secondOperand_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    // The public constructor registers the object even when isSuccess is false, so a partly
    // unreadable record still enters the database with Null attributes.
    return (isSuccess, new IfcBooleanResult(database, id, operator_1, firstOperand_2, secondOperand_3));
  }

  public override string ToString() { 
    return ImportIO.ToIfcString(IfcId) + "= IFCBOOLEANRESULT("
+ ImportIO.ToIfcString(Operator) + "," + ImportIO.SelectToIfcString(FirstOperand, Database) + "," + ImportIO.SelectToIfcString(SecondOperand, Database)
+ ");";
  }

  /// <summary>
  /// Yields zero, one or two ids, because an operand counts only when it holds a value whose id is
  /// not null.
  /// </summary>
  public override IEnumerable<IfcId> ReferencedIfcIds() {
    if (FirstOperand.Data == DataEntry.Value && !FirstOperand.Value.IsNull) yield return FirstOperand.Value;
    if (SecondOperand.Data == DataEntry.Value && !SecondOperand.Value.IsNull) yield return SecondOperand.Value;
  }

  /// <summary>
  /// Remaps this object's id and both operand ids through map, keeps the operator as it is, and
  /// lets the public constructor register the copy in other.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
    IfcId ifcId = IfcId.IfcIdCopy(map);
    Entry<Ifc2x3.IfcBooleanOperator> operator_1 = Operator;
    Entry<IfcId> firstOperand_2 = FirstOperand.IfcIdCopy(map);
    Entry<IfcId> secondOperand_3 = SecondOperand.IfcIdCopy(map);
    new IfcBooleanResult(other, ifcId, operator_1, firstOperand_2, secondOperand_3);
  }

  public override bool SameData(IIfcBase item) {
    return SameContent(item);
  }
  public override bool SameContent(IIfcBase item) {
    // Operands match by stored id, not by the content behind them. The ClassId test rejects a
    // subclass instance that reports a different class id even though it passes the type pattern.
    if (item is not null 
     && item is IfcBooleanResult other 
     && IfcClassId.IfcBooleanResult == other.ClassId() 
     && Operator == other.Operator 
     && FirstOperand == other.FirstOperand 
     && SecondOperand == other.SecondOperand ) return true; 
    return false; 
  }
  /// <summary>
  /// The operator's value byte is added only when the entry holds a value, so non-value entries are
  /// told apart by their data marker alone. Operands are hashed as stored ids.
  /// </summary>
  static uint ComputeContentHash(Entry<IfcBooleanOperator> operator_1, Entry<IfcId> firstOperand_2, Entry<IfcId> secondOperand_3) {
    var crc = new Crc32();
    crc.Add((byte)operator_1.Data);
    if (operator_1.Data == DataEntry.Value)
      crc.Add((byte)operator_1.Value);
    crc.Add(firstOperand_2);
    crc.Add(secondOperand_3);
    return crc.Inverse;
  }
  public override IEnumerable<IfcId> AddOnTo() {
    return Enumerable.Empty<IfcId>();
  }
  /// <summary>
  /// Operands add the deep hash of the objects they refer to, and the add-on list recorded for this
  /// id in addOns is mixed in last; it is null when addOns is null or has no entry for this id.
  /// </summary>
  public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
    var crc = new Crc32();
    crc.Add((byte)Operator.Data);
    if (Operator.Data == DataEntry.Value)
      crc.Add((byte)Operator.Value);
    crc.AddDeepHash(Database, FirstOperand, addOns);
    crc.AddDeepHash(Database, SecondOperand, addOns);
    var addOn = addOns is not null && addOns.TryGetValue(IfcId, out var nrAddOn) ? nrAddOn : null;
    crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
    return crc.Inverse;
  }
  /// <summary>
  /// Checks run in this order: type and class id, then operator, then each operand resolved in its
  /// own database, and finally the add-on sets of both sides, each looked up by that object's own
  /// id.
  /// </summary>
  public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn ) {
    if (item is null)
      return false;
    if (item is not IfcBooleanResult other)
      return false;
    if (IfcClassId.IfcBooleanResult != other.ClassId())
      return false;
    if (Operator != other.Operator)
      return false;
    if (!ImportDeepComparison.DeepEquals(Database, FirstOperand, thisAddOns, other.Database, other.FirstOperand, itemAddOns))
      return false;
    if (!ImportDeepComparison.DeepEquals(Database, SecondOperand, thisAddOns, other.Database, other.SecondOperand, itemAddOns))
      return false;
    var thisAddOn = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var thisNrAddOn) ? thisNrAddOn : null;
    var otherAddOn = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var itemNrAddOn) ? itemNrAddOn : null;
    return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
  }
}


}
