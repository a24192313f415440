/*
 * Holds one IFC2X3 structural load group record in an IfcDatabase. Spawn, the Part 21 parser and
 * AddCopyTo all create it through the public constructor, which hashes the content and registers
 * the object. Once registered, the object can be written back as a Part 21 line and can report the
 * ids it references. It can be compared with others in three strengths: SameData includes GlobalId
 * and OwnerHistory, SameContent leaves them out, and DeepHash/DeepEquals follow references through
 * the database together with an add-on map. Two query properties scan the database for result
 * groups and analysis models that point back at this group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  // IFC data type IfcStructuralLoadGroup from schema IFC2X3
  // IFC data type: ENTITY
  // SUPERTYPE OF (((IFCLOADGROUP)OR(IFCLOADCASE)))
  public sealed class IfcStructuralLoadGroup : IfcGroup
  {
    /// <summary>
    /// IFC name : 'PredefinedType'. IFC type : Ifc2x3.IfcLoadGroupTypeEnum.
    /// </summary>
    public readonly Entry<IfcLoadGroupTypeEnum> PredefinedType;
    /// <summary>
    /// IFC name : 'ActionType'. IFC type : Ifc2x3.IfcActionTypeEnum.
    /// </summary>
    public readonly Entry<IfcActionTypeEnum> ActionType;
    /// <summary>
    /// IFC name : 'ActionSource'. IFC type : Ifc2x3.IfcActionSourceTypeEnum.
    /// </summary>
    public readonly Entry<IfcActionSourceTypeEnum> ActionSource;
    /// <summary>
    /// IFC name : 'Coefficient'. IFC type : IfcRatioMeasure.
    /// IFC measure type : 'IfcRatioMeasure' = REAL, ratio
    /// IFC measure type comment : additional comment : The ratio expresses the magnitude of the measure as a value between 0. and 1., where 1. corresponds to 100 percent.
    /// </summary>
    public readonly Entry<double> Coefficient;
    /// <summary>
    /// IFC name : 'Purpose'. IFC type : IfcDocumentReference. It is an IfcId for an IFC entity derived from IfcDocumentReference
    /// </summary>
    public readonly Entry<IfcId> Purpose;
    /// <summary>
    /// Reports the class id that tags this entity kind; the reverse queries at the end filter other
    /// entities by such ids through GetAllEntitiesOfType.
    /// </summary>
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcStructuralLoadGroup;
    }

    /* Constructor */
    public IfcStructuralLoadGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10,
        ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10))
    {
      // Runs after the chained private constructor has assigned every field and the base has
      // received the content hash, so the object is complete when it is registered in the
      // database.
      AddToDatabase();
    }

    // Constructor with known hash 
    private IfcStructuralLoadGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
      // The base constructor has already taken the inherited attributes and the content hash; only
      // the five attributes declared here are stored, and because they are readonly they stay
      // consistent with the hash computed beforehand.
      PredefinedType = predefinedType_6 ;
      ActionType = actionType_7 ;
      ActionSource = actionSource_8 ;
      Coefficient = coefficient_9 ;
      Purpose = purpose_10 ;
    }

    /// <summary>
    /// Spawn IfcStructuralLoadGroup in database. Throws if the database already contains the guid.
    /// </summary>
    public static IfcStructuralLoadGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10)
    {
      // A non-null id means another entity already carries this global id, and the duplicate is
      // rejected with an exception instead of returning the existing object.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcStructuralLoadGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new entity takes the next id above the current maximum, e.g. a database whose largest
      // id is 41 gets #42; the public constructor then registers it.
      return new IfcStructuralLoadGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10);
    }

    // Parse from Ifc string 
    public static (bool, IfcBase) TryStructuralLoadGroupFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string tmp;
      // Stays true only if all nine attributes parse; each failure is logged and replaced by a
      // Null entry, and parsing carries on so every bad attribute of the record is reported.
      bool noError = true;
      // Index 0 is not read here because the global id arrives already parsed as globalId_1;
      // indexes 1 to 9 follow the attribute order, and an index past the end of data is read as
      // "$", the Part 21 token for an unset value, instead of throwing.
      tmp = (1 < data.Count ? data[1] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> ownerHistory_2))
      {
        noError = false;
        // The message names the record by its id and quotes the raw text that failed to parse.
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      tmp = (2 < data.Count ? data[2] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> name_3))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      tmp = (3 < data.Count ? data[3] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> description_4))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      tmp = (4 < data.Count ? data[4] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> objectType_5))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      tmp = (5 < data.Count ? data[5] : "$");
      // The three enum attributes fall back to the enum's NULL member inside a Null entry when
      // their text cannot be parsed.
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcLoadGroupTypeEnum> predefinedType_6))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcLoadGroupTypeEnum> from " + tmp);
        predefinedType_6 = new Entry<IfcLoadGroupTypeEnum>(DataEntry.Null, IfcLoadGroupTypeEnum.NULL);
      }
      tmp = (6 < data.Count ? data[6] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcActionTypeEnum> actionType_7))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcActionTypeEnum> from " + tmp);
        actionType_7 = new Entry<IfcActionTypeEnum>(DataEntry.Null, IfcActionTypeEnum.NULL);
      }
      tmp = (7 < data.Count ? data[7] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcActionSourceTypeEnum> actionSource_8))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcActionSourceTypeEnum> from " + tmp);
        actionSource_8 = new Entry<IfcActionSourceTypeEnum>(DataEntry.Null, IfcActionSourceTypeEnum.NULL);
      }
      tmp = (8 < data.Count ? data[8] : "$");
      // A Coefficient that fails to parse becomes 0 with a Null entry state.
      if (!ImportIO.TryFromIfcString(tmp, out Entry<double> coefficient_9))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
        coefficient_9 = new Entry<double>(DataEntry.Null, 0); ;
      }
      tmp = (9 < data.Count ? data[9] : "$");
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> purpose_10))
      {
        noError = false;
        Messages.Handle(Messages.Type.Error, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
        purpose_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The item is built with the public constructor, so it is hashed and registered in the
      // database even when noError is false; the caller receives both the flag and the object.
      IfcBase item = new IfcStructuralLoadGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10);
      return (noError, item);
    }


    /* Part 21 string representation */
    public override string ToString()
    {
      // Attributes are written in the order the parser reads them, with GlobalId at position 0;
      // the ones written with SelectToIfcString also get the database, while the others use
      // ToIfcString alone.
      return ImportIO.ToIfcString(IfcId) + "= "
          + "IFCSTRUCTURALLOADGROUP(" + global::ImportIO.ToIfcString(GlobalId) + ","
          + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + ","
          + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + ","
          + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(ActionType) + ","
          + ImportIO.ToIfcString(ActionSource) + "," + ImportIO.ToIfcString(Coefficient) + "," + ImportIO.SelectToIfcString(Purpose, Database) + ");";
    }

    /// <summary>
    /// Element with IFC express type 'set' that contains ids to all other referenced data.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Inherited references are yielded first, then this entity's own reference.
      foreach (IfcId baseId in base.ReferencedIfcIds())
        yield return baseId;
      // Purpose is yielded only when it holds a value and that id is not null, so an unset or Null
      // Purpose adds nothing.
      if (Purpose.Data == DataEntry.Value && !Purpose.Value.IsNull)
        yield return Purpose.Value;
    }

    // Create a copy of the data in this object. 
    /// <summary>
    /// Add a copy of the data in this object to the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The map translates ids of this database into ids of the other one; the entity's own id and
      // every reference attribute are translated, while GlobalId, the enums and Coefficient are
      // copied unchanged because they hold no ids.
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
      Entry<IfcId> purpose_10 = Purpose.IfcIdCopy(map);
      // The public constructor recomputes the content hash from the translated values and
      // registers the copy in other; the returned object is not kept.
      new IfcStructuralLoadGroup(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, PredefinedType, ActionType, ActionSource, Coefficient, purpose_10);
    }

    // Object equality 

    public override bool SameData(IIfcBase item)
    {
      // Adds GlobalId and OwnerHistory on top of SameContent, so two records with identical
      // attributes but different global ids have the same content but not the same data.
      return item is IfcStructuralLoadGroup x
        && GlobalId == x.GlobalId
        && OwnerHistory == x.OwnerHistory
        && SameContent(x);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Compares exactly the attributes that ComputeContentHash feeds into the CRC, also leaving
      // out GlobalId and OwnerHistory; keep both lists in step when changing attributes.
      return item is IfcStructuralLoadGroup x
        && Name == x.Name
        && Description == x.Description
        && ObjectType == x.ObjectType
        && PredefinedType == x.PredefinedType
        && ActionType == x.ActionType
        && ActionSource == x.ActionSource
        && Coefficient == x.Coefficient
        && Purpose == x.Purpose;
    }

    // Object identity

    // Content based hash (ignoring globalId, ownerHistory and guid)
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10)
    {
      // The CRC depends on the order of the bytes, so the sequence of Add calls below defines the
      // hash value.
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      // Each enum contributes its entry-state byte and, only when that state is Value, its enum
      // value as a further byte, so a non-Value entry hashes the same whatever enum value it
      // carries.
      crc.Add((byte) predefinedType_6.Data);
      if (predefinedType_6.Data == DataEntry.Value) crc.Add((byte) predefinedType_6.Value);
      crc.Add((byte) actionType_7.Data);
      if (actionType_7.Data == DataEntry.Value) crc.Add((byte) actionType_7.Value);
      crc.Add((byte) actionSource_8.Data);
      if (actionSource_8.Data == DataEntry.Value) crc.Add((byte) actionSource_8.Value);
      ImportIO.Add(crc, coefficient_9);
      ImportIO.Add(crc, purpose_10);
      // The inverted CRC becomes the content hash handed to the base constructor.
      return crc.Inverse;
    }

    // Object deep identity 

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    // Deep recursive content based hash 
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Assemble crc for content of the constructor declaration 
      Crc32 crc = new Crc32();
      // Unlike ComputeContentHash, reference attributes go through
      // ImportDeepComparison.AddDeepHash with the add-on map, while the enums and Coefficient
      // contribute the same bytes as in the shallow hash; GlobalId and OwnerHistory stay out here
      // too.
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      crc.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
      crc.Add((byte) ActionType.Data);
      if (ActionType.Data == DataEntry.Value) crc.Add((byte) ActionType.Value);
      crc.Add((byte) ActionSource.Data);
      if (ActionSource.Data == DataEntry.Value) crc.Add((byte) ActionSource.Value);
      ImportIO.Add(crc, Coefficient);
      ImportDeepComparison.AddDeepHash(crc, Database, Purpose, addOns);
      // Is this remnant of a deep hash synthesis ? 
      List<IfcId> addOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnTmp) ? addOnTmp : null);
      // Include the AddOn's in the deep hash 
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true) );
      // The add-on list looked up for this id, or null when addOns is null or has no entry for it,
      // is folded in before returning, so otherwise equal records with different add-ons can hash
      // differently.
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Any other type, and null, is never deep-equal to this group.
      if (!(item is IfcStructuralLoadGroup x))
        return false;
      // Is this remnant of a deep hash synthesis ? 
      List<IfcId> addOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnTmp) ? addOnTmp : null);
      // Each side looks up its own add-on list in its own map under its own id, since the two
      // objects may belong to different databases.
      List<IfcId> itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemAddOnTmp) ? itemAddOnTmp : null);
      // Checks the same fields as DeepHash in the same order, ending with the two add-on sets;
      // keep both methods in step so deep-equal objects also get equal deep hashes.
      return ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)
        && ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)
        && ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)
        && PredefinedType == x.PredefinedType
        && ActionType == x.ActionType
        && ActionSource == x.ActionSource
        && Coefficient == x.Coefficient
        && ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, x.Database, x.Purpose, itemAddOns)
        && SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true) ;
    }
    
    /// <summary>
    /// Structural result groups whose ResultForLoadGroup references this load group.
    /// </summary>
    public IEnumerable<IfcStructuralResultGroup> SourceOfResultGroup =>
      from x in Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralResultGroup).Select(x => (IfcStructuralResultGroup) x)
      where x.ResultForLoadGroup.Data == DataEntry.Value
         && x.ResultForLoadGroup.Value == IfcId
      select x ;

    /// <summary>
    /// Structural analysis models whose LoadedBy contains this load group.
    /// </summary>
    public IEnumerable<IfcStructuralAnalysisModel> LoadGroupFor =>
      from x in Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralAnalysisModel).Select(x => (IfcStructuralAnalysisModel) x)
      where x.LoadedBy.Data == DataEntry.Value && x.LoadedBy.Value != null 
         && x.LoadedBy.Value.Contains(IfcId)
      select x ;
  } // class
} // namespace
