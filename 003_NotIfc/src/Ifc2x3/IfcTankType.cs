/*
 * Defines the tank type entity, which adds one enumerated PredefinedType to the attributes it
 * inherits from its storage-device base type. Objects are built by the public constructor, which
 * hashes the content and then registers itself in the database; Spawn and the parser both go
 * through that constructor. The content hash, SameContent and DeepHash/DeepEquals each walk the
 * same attribute list, from Name to PredefinedType, leaving out GlobalId and OwnerHistory.
 * SameData adds those two back. AddCopyTo rebuilds the entity in another database by remapping
 * every reference through the supplied map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc.Ifc2x3;
using Obtevia;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Ifc2x3.ifc line 56126 : ENTITY
  /// </summary>
  public sealed class IfcTankType : IfcFlowStorageDeviceType
  {
    // INSTANCE ATTRIBUTES

    // no inverse attributes

    // ordered attributes

    /// <summary>
    /// Ifc2x3.ifc line 56127 : ATTRIBUTE
    /// </summary>
    public readonly Entry<IfcTankTypeEnum> PredefinedType;

    // METHODS

    /// <summary>
    /// Returns ClassId
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcTankType;

    /// <summary>
    /// Where clauses will not be checked. Adds this to database.
    /// See Spawn.
    /// </summary>
    public IfcTankType(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcTankTypeEnum> predefinedType)
  : this(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType, ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType))
    {
      // Registration runs only after the private constructor has set both the base attributes and
      // PredefinedType, so the database never holds a half-built object.
      AddToDatabase();
    }

    /// <summary>
    /// Uses precomputed contentHash
    /// </summary>
    private IfcTankType(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcTankTypeEnum> predefinedType, uint contentHash)
      : base(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, contentHash)
    {
    // PredefinedType is the only attribute this class stores itself; the content hash has already
    // been computed from the parameters and passed to the base constructor.
    PredefinedType = predefinedType;
    }


    /// <summary>
    /// If guid already exists in database, throws exception
    /// </summary>
    public static IfcTankType Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<ReadOnlyCollection<IfcId>> representationMaps, Entry<IfcId> tag, Entry<IfcId> elementType, Entry<IfcTankTypeEnum> predefinedType)
    {
      // Duplicates are found by GUID here, not by content, so two tank types with identical
      // attributes but different GUIDs can both be created.
      if (db.GetIfcIdForGuid(globalId).HasValue) throw new Exception("IfcTankType.Spawn : database already contains guid " + globalId.IfcGuid);

      // The new id is one above the current maximum. For example, if the highest id is 120, the
      // new line gets 121. The public constructor adds it to db, so nothing more is needed here.
      return new IfcTankType(db, new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType);
    }


    /// <summary>
    /// Not in database. data.Count should be equal to number of attributes. 
    /// Trys create a new ifc line of this type with data from ifcString. 
    /// granted == false if any attribute could not be parsed. If attribute data for the type is missing, will log a message and use defaultValue instead.
    /// </summary>
    /// <param name="database"> is used to look up references </param>
    /// <returns> (granted, result) </returns>
    public static (bool, IfcBase) TryTankTypeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      // Each attribute is parsed on its own and falls back to a Null entry on failure. One bad
      // attribute therefore still yields a complete object, and only the granted flag records the
      // problem.
      string a0;

      // GlobalId

      // IfcId
      bool granted1 = true;
      {
        // Index 0 is skipped because the GlobalId arrives already parsed as c. A missing slot is
        // read as "$", which is the STEP null token. For example, a list of 8 items makes indices
        // 8 and 9 both read "$".
        a0 = 1 < data.Count ? data[1] : "$";
        // If parsing fails, the error is logged with this line's id and the raw text, then x is
        // replaced by a Null entry pointing to IfcId.Null.
        if (!ImportIO.TryFromIfcString(a0, out Entry<IfcId> x))
        { granted1 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a0); x = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

        // IfcId
        bool granted2 = true;
        {
          a0 = 2 < data.Count ? data[2] : "$";
          if (!ImportIO.TryFromIfcString(a0, out Entry<IfcId> y))
          { granted2 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a0); y = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

          // IfcId
          bool granted3 = true;
          {
            a0 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(a0, out Entry<IfcId> z))
            { granted3 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a0); z = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            // IfcId
            bool granted4 = true;
            {
              a0 = 4 < data.Count ? data[4] : "$";
              if (!ImportIO.TryFromIfcString(a0, out Entry<IfcId> aa))
              { granted4 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a0); aa = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

              // ReadOnlyCollection<IfcId>
              bool granted5 = true;
              {
                a0 = 5 < data.Count ? data[5] : "$";
                // The collection attributes fall back to a Null entry wrapping the shared empty
                // collection rather than null, so later code can still enumerate the value.
                if (!ImportIO.TryFromIfcString(a0, out Entry<ReadOnlyCollection<IfcId>> ab))
                { granted5 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + a0); ab = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

                // ReadOnlyCollection<IfcId>
                bool granted6 = true;
                {
                  a0 = 6 < data.Count ? data[6] : "$";
                  if (!ImportIO.TryFromIfcString(a0, out Entry<ReadOnlyCollection<IfcId>> ac))
                  { granted6 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + a0); ac = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

                  // IfcId
                  bool granted7 = true;
                  {
                    a0 = 7 < data.Count ? data[7] : "$";
                    if (!ImportIO.TryFromIfcString(a0, out Entry<IfcId> ad))
                    { granted7 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a0); ad = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

                    // IfcId
                    bool granted8 = true;
                    {
                      a0 = 8 < data.Count ? data[8] : "$";
                      if (!ImportIO.TryFromIfcString(a0, out Entry<IfcId> ae))
                      { granted8 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a0); ae = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

                      // Ifc2x3.IfcTankTypeEnum
                      bool granted9 = true;
                      {
                        // PredefinedType is the last attribute, at index 9, so data should hold
                        // ten entries in total.
                        a0 = 9 < data.Count ? data[9] : "$";
                        // A failed enum parse falls back to a Null entry holding
                        // IfcTankTypeEnum.NULL.
                        if (!ImportIO.TryFromIfcString(a0, out Entry<IfcTankTypeEnum> af))
                        { granted9 = false; Messages.Handle(Messages.Type.Error, "IfcTankType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcTankTypeEnum> from " + a0); af = new Entry<IfcTankTypeEnum>(DataEntry.Null, IfcTankTypeEnum.NULL); }

                        // result
                        var result = new IfcTankType(database, id, c, x, y, z, aa, ab, ac, ad, ae, af);
                        // Every flag must be true for the result to be granted. For example, a bad
                        // value at index 6 alone gives false, even though the returned object
                        // still holds the other eight parsed values.
                        var granted = true && granted1 && granted2 && granted3 && granted4 && granted5 && granted6 && granted7 && granted8 && granted9;
                        // The object has already been added to database by its constructor,
                        // whether or not granted is true.
                        return (granted, result);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// </summary>
    public override string ToString() =>
    ImportIO.ToIfcString(IfcId) + "= IFCTANKTYPE(" +
    global::ImportIO.ToIfcString(GlobalId) + "," +    //IfcGuid
    ImportIO.ToIfcString(OwnerHistory) + "," +    //IfcId
    ImportIO.SelectToIfcString(Name, Database) + "," +       //IfcId
    ImportIO.SelectToIfcString(Description, Database) + "," +       //IfcId
    ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +       //IfcId
    ImportIO.ToIfcString(HasPropertySets) + "," +         //ReadOnlyCollection<IfcId>
    ImportIO.ToIfcString(RepresentationMaps) + "," +         //ReadOnlyCollection<IfcId>
    ImportIO.SelectToIfcString(Tag, Database) + "," +       //IfcId
    ImportIO.SelectToIfcString(ElementType, Database) + "," +       //IfcId
    ImportIO.ToIfcString(PredefinedType) +         //Ifc2x3.IfcTankTypeEnum
    ");";


    /// <summary>
    /// All ifc lines that the inherited attributes point to. 
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // PredefinedType is an enum and holds no references, so only the inherited attributes can
      // yield ids.
      foreach (var y in base.ReferencedIfcIds())
        yield return y;

    }


    /// <summary>
    /// Copies Data to other database, must be and empty Ifc-entity.
    /// map must describe the mapping of every referenced IfcId in this database to every referenced IfcId in other database
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The map must contain this entity's own id, as well as every id it references. Each
      // IfcIdCopy call translates through that map.
      var id = this.IfcId.IfcIdCopy(map);
      // The GUID is carried over unchanged, so the target database must not already contain it.
      var globalId = this.GlobalId;
      var ownerHistory_3 = OwnerHistory.IfcIdCopy(map);
      var name_4 = Name.IfcIdCopy(map);
      var description_5 = Description.IfcIdCopy(map);
      var applicableOccurrence_6 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_7 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_8 = RepresentationMaps.IfcIdCopy(map);
      var tag_9 = Tag.IfcIdCopy(map);
      var elementType_10 = ElementType.IfcIdCopy(map);
      // The enum value is copied as it is, because it holds no ids that need remapping.
      var predefinedType_11 = PredefinedType;

      // Building p through the public constructor is what adds the copy to other. No other step is
      // needed.
      var p = new IfcTankType(other, id, globalId, ownerHistory_3, name_4, description_5, applicableOccurrence_6, hasPropertySets_7, representationMaps_8, tag_9, elementType_10, predefinedType_11);
    }


    /// <summary>
    /// All data attributes.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      // SameData differs from SameContent only in also requiring an equal GlobalId and
      // OwnerHistory.
      if (item != null && item is IfcTankType x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
        return SameContent(x);

      return false;
    }

    /// <summary>
    /// All ifc attributes except ifcId.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      // Attributes are compared in hash order. HasPropertySets uses the set comparison and
      // RepresentationMaps uses the ordered one, matching how ComputeContentHash treats each of
      // them.
      if (item != null && item is IfcTankType x && Name == x.Name && Description == x.Description && ApplicableOccurrence == x.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets) && RepresentationMaps.ContentEquals(x.RepresentationMaps) && Tag == x.Tag && ElementType == x.ElementType)
        return PredefinedType == x.PredefinedType;

      // Returned for null, for another entity type, and for any attribute that differs.
      return false;
    }

    /// <summary>
    /// Used by constructor
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTankTypeEnum> predefinedType_10)
    {
      // Covers exactly the attributes that SameContent compares, so equal content gives an equal
      // hash. Any attribute added to one of them must be added to the other.
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, applicableOccurrence_5);
      // The set-style add pairs with ContentEqualsExpressSet. Switching only one of the two would
      // break the hash-equality agreement.
      ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
      ImportExtensions.Add(hash, representationMaps_7);
      ImportIO.Add(hash, tag_8);
      ImportIO.Add(hash, elementType_9);
      // The Data state is hashed first, so a Null entry and a Value entry produce different
      // hashes.
      hash.Add((byte)predefinedType_10.Data);
      // The enum value is hashed only when Data is Value. Any value held by a Null entry therefore
      // leaves the hash unchanged.
      if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
      return hash.Inverse;
    }


    /// <summary>
    /// Returns IfcIds of other entities that add data to this.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();


    /// <summary>
    /// A deep hash is a hash value that includes the hash values of every entity referenced by an IfcId in this.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      // Follows the same attribute order as ComputeContentHash, but each reference contributes the
      // deep hash of the entity it points to rather than its raw id.
      Crc32 hash = new Crc32();
      
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
      // HasPropertySets again uses the set variant, so it lines up with DeepEqualsExpressSet in
      // DeepEquals.
      ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
      // The enum has no references, so its Data state and value are hashed directly, the same way
      // as in ComputeContentHash.
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);

      // The add-on list for this entity is looked up by its own IfcId. It stays null when addOns
      // is null or has no entry for this id.
      var thisAdds = (addOns != null && addOns.TryGetValue(this.IfcId, out var _addsThis)) ? _addsThis : null;
      // The add-on entities' hashes are folded in last, so entities with identical attributes but
      // different add-ons hash differently.
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAdds, addOns, true));
      return hash.Inverse;
    }
    /// <summary>
    /// A deep equals tests id this and item contains same data. If not callAsAddOn, deep equals is tested on every property and 
    /// recursively on all entities with a property pointing to this, or this pointing to them. 
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Any item that is not a tank type is unequal. This check also returns false when item is
      // null.
      if (item is not IfcTankType x) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
      // Uses the set comparison for property sets, mirroring AddDeepHashExpressSet in DeepHash.
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, x.Database, x.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, x.Database, x.ElementType, itemAddOns)) return false;
      // PredefinedType holds no references, so its two entries are compared directly.
      if (PredefinedType != x.PredefinedType) return false;
      // Each side's add-on list is looked up in its own dictionary, under its own IfcId, because
      // the two entities may come from different databases.
      var thisAdds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var _addsThis)) ? _addsThis : null;
      var otherAdds = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var _addsOther)) ? _addsOther : null;
      // The add-on lists are compared only after every attribute has matched. The first mismatch
      // anywhere returns false.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdds, thisAddOns, x.Database, otherAdds, itemAddOns, true)) return false;
      // GlobalId and OwnerHistory are never compared, so two tank types with different GUIDs can
      // still be deeply equal.
      return true;
    }
}
}
