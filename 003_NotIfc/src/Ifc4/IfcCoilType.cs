// Do not edit. core-cs/Templates/CSharpClass.cs

using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4 {
  /// <summary>
  /// IfcCoilType.
  /// </summary>
  public sealed class IfcCoilType : IfcEnergyConversionDeviceType {
    public readonly Entry<IfcCoilTypeEnum> PredefinedType;

    /// <summary>
    /// The type that this object is or derives from.
    /// </summary>
    public override IfcClassId ClassId() {
      return IfcClassId.IfcCoilType;
    }

    public IfcCoilType(
      IfcDatabase database, IfcId id,
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10)
    :this(
        database, id,
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
        ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
      // Only used for new objects, all other instances are fetched from the database.
      AddToDatabase();
    }

    private IfcCoilType(
      IfcDatabase database, IfcId id,
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10, UInt32 contentHash)
    :base(
        database, id,
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
        contentHash) {
      PredefinedType = predefinedType_10;  // 10
    }

    public static IfcCoilType Spawn(
      IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10) {
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCoilType.Spawn : database already contains guid " + globalId_1.IfcGuid);

      return new IfcCoilType(
        db, new IfcId(db.MaxIfcId() + 1),
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
        tag_8, elementType_9, predefinedType_10);
    }

    public static (bool, IfcBase) TryCoilTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      var result = true;
      string str;
      str = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = data.Count > 5 ? data[5] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      str = data.Count > 6 ? data[6] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      str = data.Count > 7 ? data[7] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = data.Count > 8 ? data[8] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      str = data.Count > 9 ? data[9] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcCoilTypeEnum> predefinedType_10)) { result = false; Messages.Handle(Messages.Type.Error, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCoilTypeEnum> from " + str); predefinedType_10 = new Entry<IfcCoilTypeEnum>(DataEntry.Null, IfcCoilTypeEnum.NULL); }

      return (result, new IfcCoilType(
        database, id,
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
        tag_8, elementType_9, predefinedType_10));
    }

    public override string ToString() {
      return ImportIO.ToIfcString(IfcId) + "= IFCCOILTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
            + ImportIO.ToIfcString(HasPropertySets) + ","
            + ImportIO.ToIfcString(RepresentationMaps) + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ","
            + ImportIO.SelectToIfcString(ElementType, Database) + ","
            + ImportIO.ToIfcString(PredefinedType) +
             ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }


    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var cIfcId = IfcId.IfcIdCopy(map);
      var cOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var cName = Name.IfcIdCopy(map);
      var cDescription = Description.IfcIdCopy(map);
      var cApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
      var cHasPropertySets = HasPropertySets.IfcIdCopy(map);
      var cRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
      var cTag = Tag.IfcIdCopy(map);
      var cElementType = ElementType.IfcIdCopy(map);
      var copy = new IfcCoilType(
        other, cIfcId,
        GlobalId, cOwnerHistory, cName, cDescription, cApplicableOccurrence, cHasPropertySets, cRepresentationMaps,
        cTag, cElementType, PredefinedType);
    }


    #region IfcTypeObject
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (map.ContainsKey(IfcId)) return;
      var cOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cHasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cRepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var cGlobalId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
      var cContentHash = ComputeContentHash(cName, cDescription, cApplicableOccurrence, cHasPropertySets, cRepresentationMaps,
        cTag, cElementType, PredefinedType);
      var possiblyExistingObjects = target.ExistingIfcId(new IfcCoilType(null, IfcId.Null, cGlobalId, cOwnerHistory, cName, cDescription, cApplicableOccurrence, cHasPropertySets, cRepresentationMaps,
        cTag, cElementType, PredefinedType, cContentHash));
      if (possiblyExistingObjects != null) {
        foreach (var ifcId in possiblyExistingObjects.OrderBy(x => x.Id)) {
          var match = (IfcCoilType)target.GetObject(ifcId);
          if (DeepEquals(thisAddOns, match, targetAddOns, false)) {
            map.Add(IfcId, ifcId);
            return;
          }
        }
      }
      var copy = new IfcCoilType(
        target, new IfcId(target.MaxIfcId() + 1),
        cGlobalId, cOwnerHistory, cName, cDescription, cApplicableOccurrence, cHasPropertySets, cRepresentationMaps,
        cTag, cElementType, PredefinedType, cContentHash);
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
    /// Check for a strict match with a ISO-10303 entry item. strict means same type and same value in each attribute, except globalId_1. The IfcBase version checks only globalId_1, and is expected to be overridden.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (!(item is IfcCoilType x)) return false;
      return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
    }

    /// <summary>
    /// Check for match with a ISO-10303 entry item in all attributes, except globalId_1 and ownerHistory_2. The IfcBase version returns true.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcCoilType x)) return false;
      return Name == x.Name && Description == x.Description && ApplicableOccurrence == x.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) && RepresentationMaps.ContentEquals(x.RepresentationMaps) && Tag == x.Tag && ElementType == x.ElementType && PredefinedType == x.PredefinedType;
    }


    private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10) {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
      ImportExtensions.Add(crc, representationMaps_7);
      ImportIO.Add(crc, tag_8);
      ImportIO.Add(crc, elementType_9);
      crc.Add((Byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) crc.Add((Byte)predefinedType_10.Value);
      return crc.Inverse;
    }


    #region AddOn
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
      crc32.Add((Byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc32.Add((Byte)PredefinedType.Value);

      var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> result) ? result : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));

      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcCoilType test)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, test.Database, test.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, test.Database, test.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, test.Database, test.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, test.Database, test.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, test.Database, test.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, test.Database, test.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, test.Database, test.ElementType, itemAddOns)) return false;
      if (PredefinedType != test.PredefinedType) return false;

      var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOn) ? thisAddOn : null;
      var testAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(test.IfcId, out List<IfcId> testAddOn) ? testAddOn : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, test.Database, testAddOnIds, itemAddOns, true);
    }
    #endregion
    #endregion
  }
} // namespace NotIfc.Ifc4
