/*
 * Defines the subcontract resource entity: a GUID-identified object carrying owner history,
 * several label and text references, usage, a set of base costs, a base quantity and an optional
 * predefined-type enum. Its content hash covers every attribute except GlobalId and OwnerHistory,
 * so two resources that differ only in identity hash alike. Objects come from the registering
 * public constructor, from Spawn (which refuses a GUID already in the database), from the
 * positional string import, or from AddCopyTo into another database. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all walk the same attributes, and they must be kept
 * consistent when one of them changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

  /// <summary>
  /// Auto generated IFC 4.3 add2
  /// ENTITY IfcSubContractResource
  /// SUBTYPE OF (IfcConstructionResource);
  /// </summary>
  public sealed class IfcSubContractResource : IfcConstructionResource {
    /// ATTRIBUTES
    public readonly Entry<IfcSubContractResourceTypeEnum> PredefinedType; //:OPTIONAL IfcSubContractResourceTypeEnum;

    /// <summary>
    /// ENTITY IfcSubContractResource IN 
    /// IfcRoot.GlobalId : IfcGloballyUniqueId (the globally unique identification of the object, used for inter database communication and relating); 
    /// IfcRoot.OwnerHistory : OPTIONAL IfcOwnerHistory (optional reference to the object providing the historial/life-cycle context); 
    /// IfcRoot.Name : OPTIONAL IfcLabel (optional name given by the participants or the authoring tool or the project); 
    /// IfcRoot.Description : OPTIONAL IfcText (optional descriptional text, given by the participants or the source application); 
    /// IfcObject.ObjectType : OPTIONAL IfcLabel (optional name of predefined subtypes for the object in an project, if used with the keyword USERDEFINED with an additional entry in the enumeration RefElementType); 
    /// IfcObjectDefinition.Identification : OPTIONAL IfcIdentifier (an identifying string, assigned by the participants that created the object instance); 
    /// IfcObjectDefinition.LongDescription : OPTIONAL IfcText (longer description given to the object definition by a larger set of participants (if no other description is available)); 
    /// IfcConstructionResource.Usage : OPTIONAL IfcResourceTime; 
    /// IfcConstructionResource.BaseCosts : SET [1:?] OF IfcAppliedValue; 
    /// IfcConstructionResource.BaseQuantity : OPTIONAL IfcPhysicalQuantity (reference to physical quantity); 
    /// PredefinedType : OPTIONAL IfcSubContractResourceTypeEnum (the predefined type of the subcontract resource);
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcSubContractResource; }

    /// <summary>
    /// Hashes only name_3 through predefinedType_11, leaving out the GUID and owner history, then
    /// chains to the private constructor and registers the object with the database.
    /// </summary>
    public IfcSubContractResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11)) {
      AddToDatabase();
    }

    /// <summary>
    /// Sets the subtype's own attribute; the base class stores the inherited ones along with the
    /// hash.
    /// </summary>
    private IfcSubContractResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash) {
      PredefinedType = predefinedType_11;
    }

    /// <summary>
    /// Unlike content-deduplicating Spawn methods, this one identifies objects by GUID: a GUID
    /// already mapped in db throws, and otherwise a new object gets id max+1, e.g. 58 when the
    /// highest id is 57.
    /// </summary>
    public static IfcSubContractResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11) {
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcSubContractResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcSubContractResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
    }

    /// <summary>
    /// The GUID is supplied already parsed, so position 0 of data is skipped and parsing starts at
    /// position 1 (owner history) and runs to 10 (predefined type).
    /// </summary>
    public static (bool, IfcBase) TrySubContractResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      var res = true;
      string s;
      // A missing position reads as "$", the unset marker; for example, an eight-element list
      // leaves base costs, base quantity and predefined type unset.
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        // Each failed attribute is logged, marks the result false, and falls back to a null entry
        // so the remaining attributes are still parsed.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_6)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longDescription_7)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_8)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        usage_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 8 ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        // The set attribute falls back to a null entry holding the shared empty id collection
        // rather than a null reference.
        baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = data.Count > 9 ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_10)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 10 ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcSubContractResourceTypeEnum> predefinedType_11)) {
        res = false;
        Messages.Handle(Messages.Type.Error, $"IfcSubContractResource {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum> from {s}");
        // The enum falls back to a null entry carrying the enum's NULL member.
        predefinedType_11 = new Entry<IfcSubContractResourceTypeEnum>(DataEntry.Null, IfcSubContractResourceTypeEnum.NULL);
      }
      // Construction and registration happen even when res is false; callers decide what to do
      // with a partially parsed object.
      return (res, new IfcSubContractResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11));
    }

    /// <summary>
    /// Serialises all eleven attributes in declaration order into one "#id=
    /// IFCSUBCONTRACTRESOURCE(...);" line; the label and text attributes go through
    /// SelectToIfcString with the database, the others through ToIfcString.
    /// </summary>
    public override string ToString() {
      return IfcId.ToIfcString() + "= IFCSUBCONTRACTRESOURCE(" +
        GlobalId.ToIfcString() + "," +
        OwnerHistory.ToIfcString() + "," +
        Name.SelectToIfcString(Database) + "," +
        Description.SelectToIfcString(Database) + "," +
        ObjectType.SelectToIfcString(Database) + "," +
        Identification.SelectToIfcString(Database) + "," +
        LongDescription.SelectToIfcString(Database) + "," +
        Usage.ToIfcString() + "," +
        BaseCosts.ToIfcString() + "," +
        BaseQuantity.ToIfcString() + "," +
        PredefinedType.ToIfcString() +
        ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Maps the object's id and every reference attribute through map; GlobalId and PredefinedType
    /// are passed unchanged because they are not references. The public constructor registers the
    /// copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var identification_6 = Identification.IfcIdCopy(map);
      var longDescription_7 = LongDescription.IfcIdCopy(map);
      var usage_8 = Usage.IfcIdCopy(map);
      var baseCosts_9 = BaseCosts.IfcIdCopy(map);
      var baseQuantity_10 = BaseQuantity.IfcIdCopy(map);
      new IfcSubContractResource(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType);
    }

    /// <summary>
    /// Identity-level comparison: it requires the same GUID and owner history, then defers to
    /// SameContent for the rest.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item is null) return false;
      var other = item as IfcSubContractResource;
      if (other is null) return false;
      if (GlobalId != other.GlobalId) return false;
      if (OwnerHistory != other.OwnerHistory) return false;
      return SameContent(other);
    }

    /// <summary>
    /// Compares exactly the attributes fed into ComputeContentHash, so equal content implies equal
    /// hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is null) return false;
      var other = item as IfcSubContractResource;
      if (other is null) return false;
      if (Name != other.Name) return false;
      if (Description != other.Description) return false;
      if (ObjectType != other.ObjectType) return false;
      if (Identification != other.Identification) return false;
      if (LongDescription != other.LongDescription) return false;
      if (Usage != other.Usage) return false;
      // BaseCosts uses ContentEquals, paired with the ImportExtensions.Add used for it in the
      // hash, not with the ExpressSet variants.
      if (!BaseCosts.ContentEquals(other.BaseCosts)) return false;
      if (BaseQuantity != other.BaseQuantity) return false;
      if (PredefinedType != other.PredefinedType) return false;
      return true;
    }

    /// <summary>
    /// The parameters start at name_3 because GUID and owner history are excluded; the order of the
    /// Add calls defines the hash, so reordering changes every stored value.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11) {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, identification_6);
      ImportIO.Add(crc, longDescription_7);
      ImportIO.Add(crc, usage_8);
      ImportExtensions.Add(crc, baseCosts_9);
      ImportIO.Add(crc, baseQuantity_10);
      // Adds the enum entry's presence state first; the value byte is added only when a value
      // exists, so an unset entry contributes one byte and a set entry two.
      crc.Add((byte)predefinedType_11.Data);
      if (predefinedType_11.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_11.Value);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Walks referenced objects through the database using the same attribute order as
    /// ComputeContentHash; the enum is hashed in place with the same one-or-two-byte rule, since it
    /// references nothing.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Usage, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, BaseCosts, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, BaseQuantity, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);
      // Looks up add-on ids registered for this object; a missing map or entry yields null, which
      // is then hashed as the add-on contribution.
      var add = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> add_) ? add_ : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Deep counterpart of SameContent: reference attributes are compared through their target
    /// objects in each side's own database, while the enum is compared directly.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item is null) return false;
      var other = item as IfcSubContractResource;
      if (other is null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Usage, thisAddOns, other.Database, other.Usage, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, other.Database, other.BaseCosts, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, other.Database, other.BaseQuantity, itemAddOns)) return false;
      if (PredefinedType != other.PredefinedType) return false;
      // Each side's add-on list is looked up under its own IfcId, since the two objects may live
      // in different databases with different ids.
      var add = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> add_) ? add_ : null;
      var oadd = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> oadd_) ? oadd_ : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, add, thisAddOns, other.Database, oadd, itemAddOns, true);
    }
  }
}
