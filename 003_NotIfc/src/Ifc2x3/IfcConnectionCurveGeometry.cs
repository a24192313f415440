/*
 * Models connection geometry given by two select references: one curve on the relating element and
 * one on the related element. Spawn first searches the database for an object of equal content and
 * returns the lowest matching id. Only if none exists does it create a new object with the next
 * free id. The public constructor and the parser always register new objects. SameContent compares
 * the two entries that feed the content hash, while DeepHash and DeepEquals follow the references
 * and add-ons.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcConnectionCurveGeometry : IfcConnectionGeometry
  {
    public readonly Entry<IfcId> CurveOnRelatingElement; // #0, select (IfcId)
    public readonly Entry<IfcId> CurveOnRelatedElement; // #1, select (IfcId)

    public override IfcClassId ClassId() { return IfcClassId.IfcConnectionCurveGeometry; }

    /// <summary>
    /// Computes the hash from both curves and registers the finished object; the private
    /// constructor on its own does not register.
    /// </summary>
    public IfcConnectionCurveGeometry(IfcDatabase database, IfcId id, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
      : this(database, id, curveOnRelatingElement_1, curveOnRelatedElement_2, ComputeContentHash(curveOnRelatingElement_1, curveOnRelatedElement_2))
    {
      AddToDatabase();
    }

    private IfcConnectionCurveGeometry(IfcDatabase database, IfcId id, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2, uint contentHash)
      : base(database, id, contentHash)
    {
      CurveOnRelatingElement = curveOnRelatingElement_1;
      CurveOnRelatedElement = curveOnRelatedElement_2;
    }

    /// <summary>
    /// Looks for equal content using an unregistered probe built with no database and a null id.
    /// For matching ids 12 and 5 it returns object 5. Otherwise it takes MaxIfcId plus one and
    /// registers the new object explicitly, since the private constructor skips that step.
    /// </summary>
    public static IfcConnectionCurveGeometry Spawn(IfcDatabase db, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
    {
      var contentHash = ComputeContentHash(curveOnRelatingElement_1, curveOnRelatedElement_2);
      var existingIds = db.ExistingIfcId(new IfcConnectionCurveGeometry(null, IfcId.Null, curveOnRelatingElement_1, curveOnRelatedElement_2, contentHash));
      if (existingIds != null) { return (IfcConnectionCurveGeometry)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min())); }
      var result = new IfcConnectionCurveGeometry(db, new IfcId(db.MaxIfcId() + 1), curveOnRelatingElement_1, curveOnRelatedElement_2, contentHash);
      result.AddToDatabase();
      return result;
    }

    public static (bool,IfcBase) TryConnectionCurveGeometryFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool result = true;

      // Positions 0 and 1 hold the two curves, and a missing position is parsed as "$". A failed
      // parse logs an error, clears the flag and stores a null entry, and the object is still
      // created and registered.
      string textToParse = 0 < data.Count ? data[0] : "$";
      if (!textToParse.TrySelectFromIfcString(database, out Entry<IfcId> curveOnRelatingElement_1)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConnectionCurveGeometry " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + textToParse); curveOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      textToParse = 1 < data.Count ? data[1] : "$";
      if (!textToParse.TrySelectFromIfcString(database, out Entry<IfcId> curveOnRelatedElement_2)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConnectionCurveGeometry " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + textToParse); curveOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

      return (result, new IfcConnectionCurveGeometry(database, id, curveOnRelatingElement_1, curveOnRelatedElement_2));
    }

    public override string ToString()
    {
      return this.IfcId.ToIfcString() + "= IFCCONNECTIONCURVEGEOMETRY(" +
        CurveOnRelatingElement.SelectToIfcString(Database) + "," +
        CurveOnRelatedElement.SelectToIfcString(Database) + ");";
    }

    /// <summary>
    /// Each curve is yielded only when its entry holds a value and the id is not null, so zero, one
    /// or two ids come back.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (CurveOnRelatingElement.Data == DataEntry.Value) { var id = CurveOnRelatingElement.Value; if (!id.IsNull) { yield return CurveOnRelatingElement.Value; } }
      if (CurveOnRelatedElement.Data == DataEntry.Value) { var id = CurveOnRelatedElement.Value; if (!id.IsNull) { yield return CurveOnRelatedElement.Value; } }
    }

    /// <summary>
    /// Maps its own id and both curve ids through the map and builds the copy in the other
    /// database, where the public constructor registers it.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id_1 = IfcId.IfcIdCopy(map);
      var curveOnRelatingElement_1 = CurveOnRelatingElement.IfcIdCopy(map);
      var curveOnRelatedElement_2 = CurveOnRelatedElement.IfcIdCopy(map);
      new IfcConnectionCurveGeometry(other, id_1, curveOnRelatingElement_1, curveOnRelatedElement_2);
    }

    public override bool SameData(IIfcBase item)
    {
      // This type has no guid or owner history, so data equality is content equality.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null) { return false; }
      // The class is sealed, so the type test alone matches only this exact class.
      if (!(item is IfcConnectionCurveGeometry itemConnectionCurveGeometry)) { return false; }
      if (CurveOnRelatingElement != itemConnectionCurveGeometry.CurveOnRelatingElement) { return false; }
      if (CurveOnRelatedElement != itemConnectionCurveGeometry.CurveOnRelatedElement) { return false; }
      return true;
    }

    /// <summary>
    /// Order matters: swapping the two curves can change the hash, which matches SameContent
    /// comparing them position by position.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
    {
      var result = new Obtevia.Crc32();
      ImportIO.Add(result, curveOnRelatingElement_1);
      ImportIO.Add(result, curveOnRelatedElement_2);
      return result.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Hashes both curves through the objects they reference, then the add-on list stored for this
    /// id, or null when there is none.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var result = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(result, Database, CurveOnRelatingElement, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, CurveOnRelatedElement, addOns);
      var addOn = addOns != null && addOns.TryGetValue(IfcId, out var foundAddOn) ? foundAddOn : null;
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
      return result.Inverse;
    }

    /// <summary>
    /// Follows the same steps as DeepHash and stops at the first curve or add-on list that differs
    /// between the two databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      if (!(item is IfcConnectionCurveGeometry itemConnectionCurveGeometry)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, CurveOnRelatingElement, thisAddOns, itemConnectionCurveGeometry.Database, itemConnectionCurveGeometry.CurveOnRelatingElement, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, CurveOnRelatedElement, thisAddOns, itemConnectionCurveGeometry.Database, itemConnectionCurveGeometry.CurveOnRelatedElement, itemAddOns)) { return false; }
      var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var foundAddOn) ? foundAddOn : null;
      var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemConnectionCurveGeometry.IfcId, out var foundItemAddOn) ? foundItemAddOn : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, itemConnectionCurveGeometry.Database, itemAddOn, itemAddOns, true)) { return false; }
      return true;
    }
  }
}
