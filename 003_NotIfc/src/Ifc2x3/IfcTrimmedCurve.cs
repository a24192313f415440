using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// IfcTrimmedCurve
  ///A bounded curve created by taking the portion of a basis curve between two trimming locations.
  ///Each trimming location is given by a parameter value, a cartesian point or both; the master representation tells which one is preferred.
  /// </summary>
  public sealed class IfcTrimmedCurve : IfcBoundedCurve
  {
    /// <summary>
    /// The curve to be trimmed.
    /// </summary>
    public readonly Entry<IfcId> BasisCurve;

    /// <summary>
    /// The first trimming location on the basis curve, given by an IfcParameterValue, an IfcCartesianPoint or both.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Trim1;

    /// <summary>
    /// The second trimming location on the basis curve, given by an IfcParameterValue, an IfcCartesianPoint or both.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Trim2;

    /// <summary>
    /// True if the trimmed curve runs in the same direction as the basis curve, from Trim1 to Trim2.
    /// </summary>
    public readonly Entry<bool> SenseAgreement;

    /// <summary>
    /// Specifies whether the cartesian point or the parameter value trimming is preferred, or whether this is unspecified.
    /// </summary>
    public readonly Entry<IfcTrimmingPreference> MasterRepresentation;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTrimmedCurve;
    }

    /// <summary>
    /// Main constructor of class IfcTrimmedCurve. This will create an object, compute its hash and add it to the database.
    /// No checks are performed to ensure that the arguments are valid.
    /// </summary>
    public IfcTrimmedCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> trim1_2, Entry<ReadOnlyCollection<IfcId>> trim2_3, Entry<bool> senseAgreement_4, Entry<IfcTrimmingPreference> masterRepresentation_5)
      : this(database, id, basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5, ComputeContentHash(basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Constructor of class IfcTrimmedCurve. Sets the database, id and content hash of the base class
    /// but does not add the object to the database. No checks are performed to ensure that the arguments are valid.
    /// </summary>
    private IfcTrimmedCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> trim1_2, Entry<ReadOnlyCollection<IfcId>> trim2_3, Entry<bool> senseAgreement_4, Entry<IfcTrimmingPreference> masterRepresentation_5, uint contentHash)
      : base(database, id, contentHash)
    {
      BasisCurve = basisCurve_1;
      Trim1 = trim1_2;
      Trim2 = trim2_3;
      SenseAgreement = senseAgreement_4;
      MasterRepresentation = masterRepresentation_5;
    }

    /// <summary>
    /// Returns the existing object with the same content from the database, or creates a new one
    /// with the next free id and adds it to the database.
    /// </summary>
    public static IfcTrimmedCurve Spawn(IfcDatabase db, Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> trim1_2, Entry<ReadOnlyCollection<IfcId>> trim2_3, Entry<bool> senseAgreement_4, Entry<IfcTrimmingPreference> masterRepresentation_5)
    {
      // The hash covers only this entity's own fields, so two curves whose basis curves are
      // distinct but equal objects get different hashes; dedup here matches by id, not by what the
      // ids point to.
      uint contentHash = ComputeContentHash(basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5);
      // The probe object has a null database and null id and is never added; it exists only so the
      // database can compare hash and content against stored objects.
      var existingId = db.ExistingIfcId(new IfcTrimmedCurve(null, IfcId.Null, basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5, contentHash));
      if (existingId != null)
        return (IfcTrimmedCurve)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
      // New ids are one above the current maximum, so ids stay unique but gaps left by removed
      // objects are not reused.
      var obj = new IfcTrimmedCurve(db, new IfcId(db.MaxIfcId() + 1), basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5, contentHash);
      obj.AddToDatabase();
      return obj;
    }

    /// <summary>
    /// Parses an IFC ASCII string to construct an object of type IfcTrimmedCurve.
    /// The construction also issues messages if the ASCII string is not according to the schema.
    /// </summary> 
    public static (bool, IfcBase) TryTrimmedCurveFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string str;
      bool success = true;

      // A missing trailing argument is read as "$", the unset marker, so short argument lists
      // parse as unset values instead of throwing.
      str = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> basisCurve_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        // On a parse failure the field is stored as Null and parsing goes on, so one bad argument
        // still yields an object; the caller learns of it only through the returned false.
        basisCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 1 < data.Count ? data[1] : "$";
      // The trims are SELECT values and need the database to resolve, unlike the basis curve,
      // which is a plain reference.
      if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> trim1_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
        trim1_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> trim2_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
        trim2_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<bool> senseAgreement_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + str);
        senseAgreement_4 = new Entry<bool>(DataEntry.Null, false);
      }
      str = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcTrimmingPreference> masterRepresentation_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcTrimmingPreference> from " + str);
        masterRepresentation_5 = new Entry<IfcTrimmingPreference>(DataEntry.Null, IfcTrimmingPreference.NULL);
      }
      // The public constructor adds the object to the database even when success is false.
      return (success, new IfcTrimmedCurve(database, id, basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCTRIMMEDCURVE(" + ImportIO.ToIfcString(BasisCurve) + "," + ImportIO.SelectToIfcString(Trim1, Database) + "," + ImportIO.SelectToIfcString(Trim2, Database) + "," + ImportIO.ToIfcString(SenseAgreement) + "," + ImportIO.ToIfcString(MasterRepresentation) + ");";
    }

    /// <summary>
    /// Returns a list of IfcId references to objects contained in this object.
    /// This can be used recursively to traverse the whole content of a file.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (BasisCurve.Data == DataEntry.Value)
      {
        IfcId value = BasisCurve.Value;
        if (!value.IsNull)
          yield return BasisCurve.Value;
      }
      // A Value entry can still carry a null collection, so both checks are needed before
      // enumerating.
      if (Trim1.Data == DataEntry.Value && Trim1.Value != null)
      {
        foreach (var id in Trim1.Value.Where(id => !id.IsNull))
          yield return id;
      }
      if (Trim2.Data == DataEntry.Value && Trim2.Value != null)
      {
        foreach (var id in Trim2.Value.Where(id => !id.IsNull))
          yield return id;
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // This object does not already exist in destination database.
      // This is guaranteed by the map which contains any such instance.
      var Id = IfcId.IfcIdCopy(map);
      // Only reference fields are remapped through the map; SenseAgreement and
      // MasterRepresentation are plain values and are copied as they are.
      var basisCurve_1 = BasisCurve.IfcIdCopy(map);
      var trim1_2 = Trim1.IfcIdCopy(map);
      var trim2_3 = Trim2.IfcIdCopy(map);
      // The public constructor recomputes the hash from the remapped ids and adds the object to
      // the other database; the result is reachable only through that database.
      new IfcTrimmedCurve(other, Id, basisCurve_1, trim1_2, trim2_3, SenseAgreement, MasterRepresentation);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (!(item is IfcTrimmedCurve obj))
        return false;
      if (BasisCurve != obj.BasisCurve)
        return false;
      // Trim lists are compared as sets, so a point and a parameter value given in either order
      // count as equal.
      if (!Trim1.ContentEqualsExpressSet(obj.Trim1))
        return false;
      if (!Trim2.ContentEqualsExpressSet(obj.Trim2))
        return false;
      if (SenseAgreement != obj.SenseAgreement)
        return false;
      if (MasterRepresentation != obj.MasterRepresentation)
        return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<ReadOnlyCollection<IfcId>> trim1_2, Entry<ReadOnlyCollection<IfcId>> trim2_3, Entry<bool> senseAgreement_4, Entry<IfcTrimmingPreference> masterRepresentation_5)
    {
      var h = new Crc32();
      h.Add(basisCurve_1);
      // Set hashing must not depend on element order, to stay in step with the set comparison in
      // SameContent.
      h.AddExpressSet(trim1_2);
      h.AddExpressSet(trim2_3);
      h.Add(senseAgreement_4);
      // The Data state is hashed before the value, so an unset enum and a set one with the same
      // underlying byte still hash differently.
      h.Add((byte)masterRepresentation_5.Data); if (masterRepresentation_5.Data == DataEntry.Value) h.Add((byte)(masterRepresentation_5.Value));
      // Any change to the fields or their order here changes every stored hash and breaks the
      // match with objects hashed earlier.
      return h.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
	  return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Crc32();
      // Unlike the content hash, references are followed into the objects they point to, so equal
      // structures in different databases or under different ids hash alike.
      h.AddDeepHash(Database, BasisCurve, addOns);
      h.AddDeepHashExpressSet(Database, Trim1, addOns);
      h.AddDeepHashExpressSet(Database, Trim2, addOns);
      h.Add(SenseAgreement);
      h.Add((byte)MasterRepresentation.Data); if (MasterRepresentation.Data == DataEntry.Value) h.Add((byte)(MasterRepresentation.Value));

      // Add-ons recorded against this object's id are mixed into the hash, so the same curve with
      // different attached add-ons hashes differently.
      var ao1 = addOns != null && addOns.TryGetValue(this.IfcId, out var found1) ? found1 : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, ao1, addOns, true));
      return h.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcTrimmedCurve obj)) return false;
      // Compare the two objects' data
      if (!this.Database.DeepEquals(BasisCurve, thisAddOns, obj.Database, obj.BasisCurve, itemAddOns)) return false;
      if (!Database.DeepEqualsExpressSet(Trim1, thisAddOns, obj.Database, obj.Trim1, itemAddOns)) return false;
      if (!Database.DeepEqualsExpressSet(Trim2, thisAddOns, obj.Database, obj.Trim2, itemAddOns)) return false;
      if (SenseAgreement != obj.SenseAgreement) return false;
      // The value fields are compared directly, the same as in SameContent.
      if (MasterRepresentation != obj.MasterRepresentation) return false;

      var ao1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var found1) ? found1 : null;
      var ao2 = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var found2) ? found2 : null;
      // Both sides' add-on lists are compared as sets after all fields match; a missing entry
      // counts as no add-ons.
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, ao1, thisAddOns, obj.Database, ao2, itemAddOns, true);
    }
  }
}
