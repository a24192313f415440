/*
 * Represents a tank type record that holds a predefined tank kind, and keeps it in an IfcDatabase.
 * Records enter a database in three ways: Spawn for new ones, TryTankTypeFromIfcString when
 * reading text, and AddCopyTo or SpawnDeepCopyTo when copying from another database. A content
 * hash is built from every attribute except the global id and owner history. SameContent, DeepHash
 * and DeepEquals compare the same attributes, so the hash can pick out possible duplicates before
 * the full comparison runs. ToString writes the record back as one text line, with the attributes
 * in the same order the parser reads them.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcTankType : IfcFlowStorageDeviceType {
    /// <summary>
    /// The only attribute this type adds to its base type. It is an enum value, not a reference, so
    /// it is never remapped when copying and is never followed by ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcTankTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcTankType; }
    /// <summary>
    /// Computes the content hash and then registers the new object in the database. Any object
    /// built through this constructor is already stored when the constructor returns, including the
    /// ones made by the parser and by AddCopyTo.
    /// </summary>
    public IfcTankType(
      IfcDatabase database, IfcId id,
      Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTankTypeEnum> predefinedType_10
    ) :
      this(database, id,
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
        ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
      ) { AddToDatabase(); }
    /// <summary>
    /// Takes a hash that was computed beforehand and does not register the object. SpawnDeepCopyTo
    /// uses this to build a probe object with a null database, and to build an object that it adds
    /// to the database itself afterwards.
    /// </summary>
    private IfcTankType(
      IfcDatabase database, IfcId id,
      Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTankTypeEnum> predefinedType_10,
      uint contentHash) : base(database, id,
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
        contentHash) {
        PredefinedType = predefinedType_10; }
    public static IfcTankType Spawn(
      IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTankTypeEnum> predefinedType_10
    ) {
      // A global id may appear only once in a database, so a repeated guid throws instead of
      // making a second record.
      if (db.GetIfcIdForGuid(globalId_1) != null) 
        throw new System.Exception("IfcTankType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one more than the current maximum. For example, if the highest id is 41, the
      // new object gets id 42.
      return new IfcTankType(db,
        new IfcId(db.MaxIfcId() + 1), 
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10); }
    /// <summary>
    /// The index in data is the attribute number minus one, so data[1] is ownerHistory_2 and
    /// data[9] is predefinedType_10. data[0] is not read, because the global id arrives already
    /// parsed as globalId_1. An index past the end of the list is read as "$".
    /// </summary>
    public static (bool success, IfcBase instance) TryTankTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
      bool ok = true;
      var Pvar_ownerHistory_2 = (1 < data.Count ? data[1] : "$");
      var test_ownerHistory_2 = Pvar_ownerHistory_2.TryFromIfcString(out Entry<IfcId> ownerHistory_2);
      // A failed parse does not stop the other attributes from being read. The error is logged, ok
      // becomes false, and the attribute becomes a null entry, so a single call reports every bad
      // attribute.
      if (!test_ownerHistory_2){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Pvar_ownerHistory_2);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var Pvar_name_3 = (2 < data.Count ? data[2] : "$");
      var test_name_3 = Pvar_name_3.TryFromIfcString(out Entry<IfcId> name_3);
      if (!test_name_3){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Pvar_name_3);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var Pvar_description_4 = (3 < data.Count ? data[3] : "$");
      var test_description_4 = Pvar_description_4.TryFromIfcString(out Entry<IfcId> description_4);
      if (!test_description_4){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Pvar_description_4);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var Pvar_applicableOccurrence_5 = (4 < data.Count ? data[4] : "$");
      var test_applicableOccurrence_5 = Pvar_applicableOccurrence_5.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5);
      if (!test_applicableOccurrence_5){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Pvar_applicableOccurrence_5);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var Pvar_hasPropertySets_6 = (5 < data.Count ? data[5] : "$");
      var test_hasPropertySets_6 = Pvar_hasPropertySets_6.TryFromIfcString(out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6);
      if (!test_hasPropertySets_6){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + Pvar_hasPropertySets_6);
        // A collection that fails to parse becomes a null entry holding the shared empty id
        // collection, not a null reference.
        hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      var Pvar_representationMaps_7 = (6 < data.Count ? data[6] : "$");
      var test_representationMaps_7 = Pvar_representationMaps_7.TryFromIfcString(out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7);
      if (!test_representationMaps_7){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + Pvar_representationMaps_7);
        representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      var Pvar_tag_8 = (7 < data.Count ? data[7] : "$");
      var test_tag_8 = Pvar_tag_8.TryFromIfcString(out Entry<IfcId> tag_8);
      if (!test_tag_8){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Pvar_tag_8);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var Pvar_elementType_9 = (8 < data.Count ? data[8] : "$");
      var test_elementType_9 = Pvar_elementType_9.TryFromIfcString(out Entry<IfcId> elementType_9);
      if (!test_elementType_9){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + Pvar_elementType_9);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var Pvar_predefinedType_10 = (9 < data.Count ? data[9] : "$");
      var test_predefinedType_10 = Pvar_predefinedType_10.TryFromIfcString(out Entry<IfcTankTypeEnum> predefinedType_10);
      if (!test_predefinedType_10){
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTankType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcTankTypeEnum> from " + Pvar_predefinedType_10);
        predefinedType_10 = new Entry<IfcTankTypeEnum>(DataEntry.Null, IfcTankTypeEnum.NULL);
      }
      // The object is built and added to the database even when ok is false. Callers must check
      // success to find out whether some attributes were replaced with nulls.
      return (ok, new IfcTankType(
        database, id,
      globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)); }
    public override string ToString() {
      // The output looks like "#id= IFCTANKTYPE(a,b,...);". Name, Description,
      // ApplicableOccurrence, Tag and ElementType are written through SelectToIfcString with the
      // owning Database, so this needs an object that is attached to a database.
      return 
        this.IfcId.ToIfcString() + "= IFCTANKTYPE(" + 
        "" + GlobalId.ToIfcString() + "," +
        "" + OwnerHistory.ToIfcString() + "," +
        "" + Name.SelectToIfcString(Database) + "," +
        "" + Description.SelectToIfcString(Database) + "," +
        "" + ApplicableOccurrence.SelectToIfcString(Database) + "," +
        "" + HasPropertySets.ToIfcString() + "," +
        "" + RepresentationMaps.ToIfcString() + "," +
        "" + Tag.SelectToIfcString(Database) + "," +
        "" + ElementType.SelectToIfcString(Database) + "," +
        "" + PredefinedType.ToIfcString() +
        ");"; }
    /// <summary>
    /// PredefinedType holds no id, so the references are exactly those of the base type.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    /// <summary>
    /// Copies the object into another database under ids taken from map. It keeps the GlobalId and
    /// PredefinedType unchanged, and it registers the copy through the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var Akey = this.IfcId.IfcIdCopy(map); 
      var AownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var Aname_3 = Name.IfcIdCopy(map);
      var Adescription_4 = Description.IfcIdCopy(map);
      var AapplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var AhasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var ArepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var Atag_8 = Tag.IfcIdCopy(map);
      var AelementType_9 = ElementType.IfcIdCopy(map);
      new IfcTankType(other, Akey, GlobalId, AownerHistory_2, Aname_3, Adescription_4, AapplicableOccurrence_5, AhasPropertySets_6, ArepresentationMaps_7, Atag_8, AelementType_9, PredefinedType);
    }
    /// <summary>
    /// Entries already in map are skipped. This makes repeated visits of a shared object through
    /// several references harmless.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (map.ContainsKey(this.IfcId)) return;
      // Referenced objects are spawned first, so their ids in the target database are known before
      // the hash and the probe object are built.
      var AownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var Aname_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var Adescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var AapplicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var AhasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ArepresentationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var Atag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var AelementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // If the guid is already used in the target, a new guid is generated, so the global id stays
      // unique there.
      var AglobalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
      var Ahash = ComputeContentHash(Aname_3, Adescription_4, AapplicableOccurrence_5, AhasPropertySets_6, ArepresentationMaps_7, Atag_8, AelementType_9, PredefinedType);
      // The probe object is built only to look up objects in the target with the same hash. It has
      // no database and is never registered.
      var existing_ = target.ExistingIfcId(new IfcTankType(null, IfcId.Null, AglobalId_1, AownerHistory_2, Aname_3, Adescription_4, AapplicableOccurrence_5, AhasPropertySets_6, ArepresentationMaps_7, Atag_8, AelementType_9, PredefinedType, Ahash));
      if (existing_ != null) {
        // Several candidates can share a hash. They are checked in id order so that the same
        // existing object is chosen on every run, and the first one that is deeply equal is reused
        // instead of creating a copy.
        foreach (var existing in existing_.OrderBy(x => x.Id)) {
          var candidate = (IfcTankType) target.GetObject(existing);
          if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
            map.Add(this.IfcId, existing);
            return;
          }
        }
      }
      // No match was found, so a new object with id max plus one is created, registered and
      // mapped. The add-ons attached to this object in the source are then spawned with the new id
      // as their hook.
      var Avalue = new IfcTankType(target, new IfcId(target.MaxIfcId() + 1), AglobalId_1, AownerHistory_2, Aname_3, Adescription_4, AapplicableOccurrence_5, AhasPropertySets_6, ArepresentationMaps_7, Atag_8, AelementType_9, PredefinedType, Ahash);
      Avalue.AddToDatabase();
      map.Add(this.IfcId, Avalue.IfcId);
      if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
        foreach (var addOn in addOns
          .Select(id => Database.GetObject(id))
          .Where(x => x != null))
          addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, Avalue.IfcId);
    }
    /// <summary>
    /// This type never acts as an add-on of another object, because AddOnTo returns nothing. That
    /// is why this method is empty.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
    }
    /// <summary>
    /// Equality that also checks identity: the global id and owner history must match, as well as
    /// every content attribute.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item == null) return false;
      var Bitem = item as IfcTankType;
      if (Bitem == null) return false;
      return
        this.GlobalId == Bitem.GlobalId &&
        this.OwnerHistory == Bitem.OwnerHistory &&
      SameContent(Bitem); }
    /// <summary>
    /// Compares only content, ignoring GlobalId and OwnerHistory, so two records with different
    /// guids can count as the same. HasPropertySets uses the set comparison, while
    /// RepresentationMaps uses the plain content comparison.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var Bitem = item as IfcTankType;
      if (Bitem == null) return false;
      return
        this.Name == Bitem.Name &&
        this.Description == Bitem.Description &&
        this.ApplicableOccurrence == Bitem.ApplicableOccurrence &&
        this.HasPropertySets.ContentEqualsExpressSet(Bitem.HasPropertySets) &&
        this.RepresentationMaps.ContentEquals(Bitem.RepresentationMaps) &&
        this.Tag == Bitem.Tag &&
        this.ElementType == Bitem.ElementType &&
        this.PredefinedType == Bitem.PredefinedType; }

    /// <summary>
    /// Covers the same attributes as SameContent, using the same set form for HasPropertySets. If
    /// an attribute is added to one of them, it must be added to the other, or records with equal
    /// content could get different hashes and never be matched.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTankTypeEnum> predefinedType_10) {
        var crc = new Obtevia.Crc32();
        crc.Add(name_3);
        crc.Add(description_4);
        crc.Add(applicableOccurrence_5);
        crc.AddExpressSet(hasPropertySets_6);
        crc.Add(representationMaps_7);
        crc.Add(tag_8);
        crc.Add(elementType_9);
        // The presence tag is always hashed. The enum byte is added only when the tag is Value, so
        // the value stored in a null entry does not change the hash.
        crc.Add((byte) predefinedType_10.Data);
        if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte) predefinedType_10.Value);
        return crc.Inverse; }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Unlike ComputeContentHash, this follows references into the Database and hashes what they
    /// point to. It then hashes the add-ons attached to this id as a set, which gives a null list
    /// when there are none. The callAsAddOn parameter is not read here.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      crc.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
      var select0 = addOns != null && addOns.TryGetValue(this.IfcId, out var listOfSelOp) ? listOfSelOp : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, select0, addOns, true));
      return crc.Inverse; }

    /// <summary>
    /// Compares this object with one that may live in a different database, following each
    /// reference on both sides. It stops at the first attribute that differs, and it ignores
    /// GlobalId and OwnerHistory, as SameContent does.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      var itemTyped = item as IfcTankType;
      if (itemTyped == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemTyped.Database, itemTyped.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemTyped.Database, itemTyped.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, itemTyped.Database, itemTyped.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemTyped.Database, itemTyped.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, itemTyped.Database, itemTyped.ElementType, itemAddOns)) return false;
      if (PredefinedType != itemTyped.PredefinedType) return false;
      // Each side looks up its own add-ons in its own dictionary, under its own id, because the
      // two objects can have different ids in their databases.
      var select0 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var listOfSelOp) ? listOfSelOp : null;
      var select1 = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out var listOf1SelOp) ? listOf1SelOp : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, select0, thisAddOns, itemTyped.Database, select1, itemAddOns, true)) return false;
      return true;
    }
  }
}
