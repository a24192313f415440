/*
 * Models one IFC4 evaporative cooler type record stored in an IfcDatabase. It can parse the record
 * from a split STEP attribute list, write it back as a STEP line, and copy it into another
 * database. The public constructor hashes every attribute except GlobalId and OwnerHistory and
 * then calls AddToDatabase; the private constructor takes a ready hash and leaves that call to its
 * callers. SpawnDeepCopyTo copies referenced objects first and records each source-to-target id
 * pair in a shared map, reusing a deep-equal object already in the target when one exists.
 * Equality comes in layers: SameContent compares stored ids, SameData adds GlobalId and
 * OwnerHistory, and DeepEquals and DeepHash follow references and add-ons across databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
  public sealed class IfcEvaporativeCoolerType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// The only attribute declared here; the rest live in the base type. It is an enum entry rather
    /// than a reference, so the copy methods pass it through unchanged instead of mapping it like
    /// the id fields.
    /// </summary>
    public readonly Entry<IfcEvaporativeCoolerTypeEnum> PredefinedType;
    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcEvaporativeCoolerType;
    }
    /// <summary>
    /// Every object built through this constructor is added to its database, including the one
    /// returned by the parser and the one built in AddCopyTo.
    /// </summary>
    public IfcEvaporativeCoolerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      this.AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not call AddToDatabase. This lets SpawnDeepCopyTo build a
    /// probe with a null database and reuse the same hash for the real object.
    /// </summary>
    IfcEvaporativeCoolerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      this.PredefinedType = predefinedType_10;
    }
    public static IfcEvaporativeCoolerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10)
    {
      // A duplicate guid is rejected before an id is taken. The new id is one above the current
      // maximum: with a maximum of 41, the object gets 42.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcEvaporativeCoolerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcEvaporativeCoolerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Index 0 is not read here because the GlobalId arrives already parsed as globalId_1. Indices
    /// 1 to 9 map to OwnerHistory through PredefinedType, in the same order ToString writes them.
    /// </summary>
    public static (bool, IfcBase) TryEvaporativeCoolerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string s;
      // Cleared by any field that fails to parse. Parsing continues so every bad field is
      // reported, and the object is still built with null placeholders.
      bool ret = true;

      // A short list is padded with the STEP unset marker: with data.Count of 5, indices 5 to 9
      // all read "$".
      s = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        // The fallback is an entry flagged DataEntry.Null, so later code sees an unset attribute
        // rather than an arbitrary id.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s, out name_3))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s, out description_4))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
      if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // A collection field falls back to the shared empty id collection, not IfcId.Null, so the
        // value keeps the field's collection type.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 6 < data.Count ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(s, out representationMaps_7))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(s, out tag_8))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(s, out elementType_9))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 9 < data.Count ? data[9] : "$";
      Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10;
      if (!ImportIO.TryFromIfcString(s, out predefinedType_10))
      {
        ret = false;
        Messages.Handle(Messages.Type.Error, "IfcEvaporativeCoolerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcEvaporativeCoolerTypeEnum> from " + s);
        // The enum fallback pairs DataEntry.Null with the enum's NULL member, matching the id
        // fields' fallback pattern.
        predefinedType_10 = new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Null, IfcEvaporativeCoolerTypeEnum.NULL);
      }

      // Built through the public constructor, so the object is added to the database even when ret
      // is false.
      return (ret, new IfcEvaporativeCoolerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    /// <summary>
    /// Attributes are written in the order the parser reads them. Name, Description,
    /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the database;
    /// the other fields go through plain ToIfcString.
    /// </summary>
    public override string ToString()
    {
        return ImportIO.ToIfcString(this.IfcId) + "= " + "IFCEVAPORATIVECOOLERTYPE" + "(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name, this.Database) + "," + ImportIO.SelectToIfcString(this.Description, this.Database) + "," + ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + "," + ImportIO.ToIfcString(this.HasPropertySets) + "," + ImportIO.ToIfcString(this.RepresentationMaps) + "," + ImportIO.SelectToIfcString(this.Tag, this.Database) + "," + ImportIO.SelectToIfcString(this.ElementType, this.Database) + "," + ImportIO.ToIfcString(this.PredefinedType) + ");";
    }

    /// <summary>
    /// Adds nothing to the base list, because the one field declared here holds an enum, not an id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each id is translated through the map before construction, so the copy in the other
      // database points at the mapped ids. GlobalId and PredefinedType are kept as they are.
      var idCopy = SharedExtensions.IfcIdCopy(this.IfcId, map);
      var ownerHistory_2Copy = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
      var name_3Copy = ImportExtensions.IfcIdCopy(this.Name, map);
      var description_4Copy = ImportExtensions.IfcIdCopy(this.Description, map);
      var applicableOccurrence_5Copy = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map);
      var hasPropertySets_6Copy = ImportExtensions.IfcIdCopy(this.HasPropertySets, map);
      var representationMaps_7Copy = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map);
      var tag_8Copy = ImportExtensions.IfcIdCopy(this.Tag, map);
      var elementType_9Copy = ImportExtensions.IfcIdCopy(this.ElementType, map);
      new IfcEvaporativeCoolerType(other, idCopy, this.GlobalId, ownerHistory_2Copy, name_3Copy, description_4Copy, applicableOccurrence_5Copy, hasPropertySets_6Copy, representationMaps_7Copy, tag_8Copy, elementType_9Copy, this.PredefinedType);
    }
    override public void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // If this object was already copied, it is skipped, so an object reached through several
      // references is copied only once.
      if (!map.ContainsKey(this.IfcId))
      {
        // Referenced objects are copied first through the same map, so their target ids are known
        // before the hash and the probe are built.
        var ownerHistory_2Copy = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
        var name_3Copy = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
        var description_4Copy = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
        var applicableOccurrence_5Copy = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
        var hasPropertySets_6Copy = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
        var representationMaps_7Copy = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
        var tag_8Copy = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
        var elementType_9Copy = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);

        // The source guid is kept unless the target already uses it; in that case the target
        // issues a fresh one.
        var targetGuid = (target.GetIfcIdForGuid(this.GlobalId).HasValue) ? target.SpawnGuid() : this.GlobalId;
        // The hash is taken over target-side ids, so it can be compared with objects already in
        // the target.
        uint contentHash = ComputeContentHash(name_3Copy, description_4Copy, applicableOccurrence_5Copy, hasPropertySets_6Copy, representationMaps_7Copy, tag_8Copy, elementType_9Copy, PredefinedType);
        // The probe has no database and a null id and is never added anywhere; it only carries
        // data for target.ExistingIfcId to match against. A null result means no candidates.
        var sameCandidates = target.ExistingIfcId(new IfcEvaporativeCoolerType(null, IfcId.Null, targetGuid, ownerHistory_2Copy, name_3Copy, description_4Copy, applicableOccurrence_5Copy, hasPropertySets_6Copy, representationMaps_7Copy, tag_8Copy, elementType_9Copy, PredefinedType, contentHash));
        if (sameCandidates != null)
          foreach (var sameCandidateId in sameCandidates.OrderBy(x => x.Id))
          {
            var sameCandidate = (IfcEvaporativeCoolerType)target.GetObject(sameCandidateId);
            if (!DeepEquals(thisAddOns, sameCandidate, targetAddOns, false))
              continue;
            map.Add(this.IfcId, sameCandidateId);
            return;
          }
        // No match was found, so a new object is made with id max+1. AddToDatabase must be called
        // explicitly because the private constructor does not call it.
        var t = new IfcEvaporativeCoolerType(target, new IfcId(target.MaxIfcId() + 1), targetGuid, ownerHistory_2Copy, name_3Copy, description_4Copy, applicableOccurrence_5Copy, hasPropertySets_6Copy, representationMaps_7Copy, tag_8Copy, elementType_9Copy, PredefinedType, contentHash);
        t.AddToDatabase();
        // The map entry is written before the add-ons are copied, so add-ons that resolve this id
        // through the map find the new target id.
        map.Add(this.IfcId, t.IfcId);

        List<IfcId> addOnIds;
        // Add-on ids listed under this object are resolved in the source database, and null
        // lookups are skipped. Each add-on is told to hook onto the new object's id.
        if (thisAddOns.TryGetValue(this.IfcId, out addOnIds))
          if (addOnIds != null)
            foreach (var addOn in addOnIds.Select(id => this.Database.GetObject(id)).Where(x => x != null))
              addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, t.IfcId);
      }
    }
    /// <summary>
    /// Does nothing, which matches AddOnTo returning no hosts: this type is never copied as
    /// someone's add-on.
    /// </summary>
    override public void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    /// <summary>
    /// SameContent plus GlobalId and OwnerHistory, which are the two fields that content comparison
    /// and hashing leave out.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
        if (item is IfcEvaporativeCoolerType other)
          if (this.GlobalId == other.GlobalId)
            if (this.OwnerHistory == other.OwnerHistory)
              return this.SameContent(other);
      return false;
    }
    /// <summary>
    /// Compares stored ids, not the objects behind them. HasPropertySets uses the ExpressSet helper
    /// and RepresentationMaps the plain one, the same split used in hashing and deep comparison, so
    /// change them together.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
        if (item is IfcEvaporativeCoolerType other)
          if (this.Name == other.Name)
            if (this.Description == other.Description)
              if (this.ApplicableOccurrence == other.ApplicableOccurrence)
                if (ImportExtensions.ContentEqualsExpressSet(this.HasPropertySets, other.HasPropertySets))
                  if (ImportExtensions.ContentEquals(this.RepresentationMaps, other.RepresentationMaps))
                    if (this.Tag == other.Tag)
                      if (this.ElementType == other.ElementType)
                        return this.PredefinedType == other.PredefinedType;
      return false;
    }
    /// <summary>
    /// Fields are fed in declaration order. GlobalId and OwnerHistory are left out, so a copy under
    /// a new guid can still match. The enum adds its Data flag byte every time and its value byte
    /// only when Data is Value, so an unset entry contributes one byte.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10)
    {
      var calculator = new Crc32();
      ImportIO.Add(calculator, name_3);
      ImportIO.Add(calculator, description_4);
      ImportIO.Add(calculator, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(calculator, hasPropertySets_6);
      ImportExtensions.Add(calculator, representationMaps_7);
      ImportIO.Add(calculator, tag_8);
      ImportIO.Add(calculator, elementType_9);
      calculator.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        calculator.Add((byte)predefinedType_10.Value);
      return calculator.Inverse;
    }

    /// <summary>
    /// An empty sequence: this type attaches to no host object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Mirrors ComputeContentHash but hashes the referenced objects inside Database rather than
    /// their ids, then adds one hash for this object's add-on set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var calculator = new Crc32();
      ImportDeepComparison.AddDeepHash(calculator, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(calculator, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(calculator, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(calculator, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(calculator, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(calculator, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(calculator, Database, ElementType, addOns);
      calculator.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        calculator.Add((byte)PredefinedType.Value);
      List<IfcId> addOnIds = null;
      // With no add-on dictionary, addOnIds stays null and is passed as is to DeepHashExpressSet.
      if (addOns != null)
        addOns.TryGetValue(this.IfcId, out addOnIds);
      calculator.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
      return calculator.Inverse;
    }
    /// <summary>
    /// The type checks run first, then each field is compared across the two databases in the same
    /// order as DeepHash. The enum is compared directly, and the add-on lists last as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null)
        return false;
      if (!(item is IfcEvaporativeCoolerType other))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
        return false;
      if (!(PredefinedType == other.PredefinedType))
        return false;
      List<IfcId> thisAddOnIds = null;
      // The null-conditional calls leave both lists null when a dictionary is missing, and both
      // reach DeepEqualsExpressSet in that form.
      thisAddOns?.TryGetValue(IfcId, out thisAddOnIds);
      List<IfcId> otherAddOnIds = null;
      itemAddOns?.TryGetValue(other.IfcId, out otherAddOnIds);
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, otherAddOnIds, itemAddOns, true))
        return false;
      return true;
    }
  }
}
