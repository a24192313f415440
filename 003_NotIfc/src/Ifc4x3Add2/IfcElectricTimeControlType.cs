/*
 * Represents one electric time control type record of an IFC database: it is built from a parsed
 * step-file line (TryElectricTimeControlTypeFromIfcString), created fresh (Spawn) or copied into
 * another database (AddCopyTo), and written back out by ToString. Every public construction path
 * goes through the public constructor, which computes a CRC32 content hash over the content
 * attributes, hands it to the private constructor and then registers the entity with
 * AddToDatabase. GlobalId and OwnerHistory are left out of that hash and out of SameContent, so
 * identical content with different identity still compares equal there; SameData adds the identity
 * check. DeepHash and DeepEquals follow referenced entities through the database and also include
 * add-on entities keyed by this entity's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// A designated type of electric time control that provide specific functionalities or facilities related to the operation of such a component.
  /// </summary>
  /// <remarks>
  /// Type of time control and predefined types can be provided. The list of predefined types are [TIMECONTROL], [TIMECLOCK], [TIMEDELAY], [RELAY], [TIMER].
  /// </remarks>
  public sealed class IfcElectricTimeControlType : IfcFlowControllerType
  {
    /// <summary>
    /// Identifies the predefined types of an electric time control element from which the type required may be set.
    /// </summary>
    public readonly Entry<IfcElectricTimeControlTypeEnum> PredefinedType;

    /// <summary>
    /// Class id of this entity.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcElectricTimeControlType;

    #region Constructor

    /// <summary>
    /// Inverse Parameters to be used only when reading from file.
    /// </summary>
    public IfcElectricTimeControlType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10) :
      this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      // Runs only after the chained private constructor has set every field, including the content
      // hash, so the entity is complete before the database sees it.
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the entity, so it is only safe to call by chaining from the public
    /// constructor, which supplies the precomputed contentHash.
    /// </summary>
    private IfcElectricTimeControlType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10, uint contentHash) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      // PredefinedType is the one attribute added at this level, so it is the only field this
      // class stores itself.
      PredefinedType = predefinedType_10;
    }

    #endregion

    #region Auxiliary

    /// <summary>
    /// Spawn a new IfcElectricTimeControlType.
    /// </summary>
    public static IfcElectricTimeControlType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10)
    {
      // Rejects a duplicate guid before any id is allocated, so a failed Spawn leaves the database
      // unchanged.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception($"{nameof(IfcElectricTimeControlType)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");

      // Takes the next free id after the current maximum; for example, with a highest id of 41 the
      // new entity gets 42.
      return new IfcElectricTimeControlType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    #endregion

    #region Statics

    /// <summary>
    /// Parse an IfcElectricTimeControlType from a line in an ifc step file.
    /// </summary>
    public static (bool succes, IfcBase iIfcBase) TryElectricTimeControlTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      // Stays true unless at least one attribute fails to parse. Parsing continues past a failure,
      // so one call reports every bad attribute rather than only the first.
      bool succes = true;

      // data[0] holds the guid, which arrives already parsed as globalId_1, so data[1] maps to
      // attribute 2. A list that is too short is padded with "$", the step null marker; for
      // example, an 8-item list reads s_8 and s_9 as "$".
      var s_1 = 1 < data.Count ? data[1] : "$";
      // On failure the error is reported, and a null entry replaces the value so that the entity
      // can still be built.
      if (!ImportIO.TryFromIfcString(s_1, out Entry<IfcId> n_2)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_1}"); n_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      var s_2 = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> n_3)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_2}"); n_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      var s_3 = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> n_4)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_3}"); n_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      var s_4 = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s_4, out Entry<IfcId> n_5)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_4}"); n_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      var s_5 = 5 < data.Count ? data[5] : "$";
      // Collection attributes fall back to a null entry that wraps an empty id collection.
      if (!ImportIO.TryFromIfcString(s_5, out Entry<ReadOnlyCollection<IfcId>> n_6)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s_5}"); n_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

      var s_6 = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s_6, out Entry<ReadOnlyCollection<IfcId>> n_7)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s_6}"); n_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

      var s_7 = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s_7, out Entry<IfcId> n_8)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_7}"); n_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      var s_8 = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s_8, out Entry<IfcId> n_9)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s_8}"); n_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      var s_9 = 9 < data.Count ? data[9] : "$";
      // The enum falls back to a null entry holding IfcElectricTimeControlTypeEnum.NULL.
      if (!ImportIO.TryFromIfcString(s_9, out Entry<IfcElectricTimeControlTypeEnum> n_10)) { succes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricTimeControlType)} {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcElectricTimeControlTypeEnum> from {s_9}"); n_10 = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Null, IfcElectricTimeControlTypeEnum.NULL); }

      // Built even when succes is false, so a partly unparsable line still produces a registered
      // entity; callers must check the flag to detect that.
      var s = new IfcElectricTimeControlType
      (
        database,
        id,
        globalId_1,
        n_2,
        n_3,
        n_4,
        n_5,
        n_6,
        n_7,
        n_8,
        n_9,
        n_10
      );
      // Returns the flag together with the entity so the caller can decide whether to keep the
      // substituted nulls.
      return (succes, s);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Write the input parameters of IfcElectricTimeControlType to a line in an ifc step file.
    /// </summary>
    public override string ToString() =>
      $"{IfcId.ToIfcString()}= IFCELECTRICTIMECONTROLTYPE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ApplicableOccurrence.SelectToIfcString(Database)},{HasPropertySets.ToIfcString()},{RepresentationMaps.ToIfcString()},{Tag.SelectToIfcString(Database)},{ElementType.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";

    /// <summary>
    /// List of IfcIds this entity references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Adds nothing of its own: PredefinedType is an enum value, not an entity reference.
      foreach (var idFragm in base.ReferencedIfcIds())
        yield return idFragm;
    }

    /// <summary>
    /// Make a copy of this entity and its query dependencies. Only make copy for entity id's that are not in map already. Add copied id's to map.
    /// Add this entities data to the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each reference is translated through map, so entities that have already been copied are
      // reused rather than duplicated in other.
      var idCopy = IfcId.IfcIdCopy(map);
      var localIdCopy = OwnerHistory.IfcIdCopy(map);
      var labelCopy = Name.IfcIdCopy(map);
      var textCopy = Description.IfcIdCopy(map);
      var identifierCopy = ApplicableOccurrence.IfcIdCopy(map);
      var listValuesCopy = HasPropertySets.IfcIdCopy(map);
      var listValuesCopy_ = RepresentationMaps.IfcIdCopy(map);
      var identifierCopy_ = Tag.IfcIdCopy(map);
      var identifierCopy__ = ElementType.IfcIdCopy(map);

      // Uses the public constructor, so the copy is hashed and added to other. GlobalId and
      // PredefinedType are passed unchanged because neither is an id in this database.
      new IfcElectricTimeControlType(other,
        idCopy,
        GlobalId,
        localIdCopy,
        labelCopy,
        textCopy,
        identifierCopy,
        listValuesCopy,
        listValuesCopy_,
        identifierCopy_,
        identifierCopy__,
        PredefinedType);
    }

    /// <summary>
    /// Compare based on content and same guid and ownerhistory.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      // A null input, or an entity of any other class, falls through to false.
      if (item is not null)
      {
        if (item is IfcElectricTimeControlType i)
        {
          // Identity must match here, because SameContent deliberately ignores GlobalId and
          // OwnerHistory.
          if (GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory)
          {
            return SameContent(i);
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Compare based on content.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is not null)
      {
        if (item is IfcElectricTimeControlType i)
        {
          // HasPropertySets is compared with set comparison but RepresentationMaps with
          // ContentEquals, matching AddExpressSet and Add in ComputeContentHash, so the hash and
          // this test agree.
          if (Name == i.Name && Description == i.Description && ApplicableOccurrence == i.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets) && RepresentationMaps.ContentEquals(i.RepresentationMaps) && Tag == i.Tag && ElementType == i.ElementType && PredefinedType == i.PredefinedType)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Covers exactly the attributes that SameContent compares, so entities that SameContent treats
    /// as equal get equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10)
    {
      var crc32 = new Obtevia.Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(applicableOccurrence_5);
      // Uses the set variant for HasPropertySets, matching ContentEqualsExpressSet in SameContent.
      crc32.AddExpressSet(hasPropertySets_6);
      crc32.Add(representationMaps_7);
      crc32.Add(tag_8);
      crc32.Add(elementType_9);
      // The Data tag is hashed first, so a null entry and an entry holding a value stay
      // distinguishable.
      crc32.Add((byte)predefinedType_10.Data);
      // The enum value only contributes when one is present; a null entry is hashed by its tag
      // alone.
      if (predefinedType_10.Data == DataEntry.Value)
        crc32.Add((byte)predefinedType_10.Value);
      // The final value is read through Inverse, the finished CRC of everything added above.
      return crc32.Inverse;
    }

    /// <summary>
    /// This type attaches as an add-on to no other entity, so it contributes nothing to other
    /// entities' add-on lists.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Unlike ComputeContentHash, each reference is followed into Database so the referenced
    /// entities' content is hashed, not just their ids.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      var crc32 = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, this.ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, this.HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, this.RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, this.Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, this.ElementType, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte)PredefinedType.Value);

      // Looks up the add-ons registered under this entity's IfcId. When addOns is null or has no
      // entry, null is passed on.
      var list_addOns = addOns is not null && addOns.TryGetValue(IfcId, out var l) ? l : null;
      // Add-ons are hashed as a set, which keeps DeepHash consistent with the add-on comparison at
      // the end of DeepEquals.
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list_addOns, addOns, true));

      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
      // The checks run cheapest first and return at the first difference, so later attributes are
      // only resolved when all earlier ones match.
      if (item is null)
        return false;
      if (item is not IfcElectricTimeControlType i)
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, i.Database, i.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, i.Database, i.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, i.Database, i.Tag, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns))
        return false;
      // Compared directly, because the enum carries no reference to resolve across databases.
      if (this.PredefinedType != i.PredefinedType)
        return false;

      var list_thisAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
      var list_itemAddOns = itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out var p) ? p : null;
      // Each side's add-ons are looked up by its own IfcId in its own dictionary, since the two
      // entities may live in different databases with different ids.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, list_thisAddOns, thisAddOns, i.Database, list_itemAddOns, itemAddOns, true);
    }

    #endregion
  }
}
