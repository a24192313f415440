/*
 * Defines two IFC entity classes that live in an IfcDatabase: an element type that adds no
 * attributes to its base, and a sealed system that adds a predefined type enum and a long name
 * reference. Each class has a public constructor that computes a CRC32 content hash over its
 * content fields and calls AddToDatabase, and a Spawn factory built on that constructor. Each can
 * also parse from split string fields, write an IFC line, and copy into another database through
 * an id map. Shallow equality uses SameData and SameContent. Deep hashing and deep comparison also
 * fold in the add-on instances listed against this instance's id in a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{

  /// <summary>
  /// Not sealed, so subclasses can pass their own content hash through the protected constructor;
  /// that is also why SameContent and DeepEquals check ClassId explicitly.
  /// </summary>
  public class
  IfcBuiltElementType
  : IfcElementType
  {

    public override IfcClassId ClassId() { return IfcClassId.IfcBuiltElementType; }

    /// <summary>
    /// The hash covers every field except globalId_1 and ownerHistory_2, so two instances that
    /// differ only in those two fields get equal content hashes, matching what SameContent
    /// compares; the constructor then calls AddToDatabase.
    /// </summary>
    public 
    IfcBuiltElementType
    (
       IfcDatabase database //!< database
     , IfcId id
     , Obtevia.QGuid globalId_1
     , Entry<IfcId> ownerHistory_2
     , Entry<IfcId> name_3
     , Entry<IfcId> description_4
     , Entry<IfcId> applicableOccurrence_5
     , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
     , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
     , Entry<IfcId> tag_8
     , Entry<IfcId> elementType_9
     ) 
    : this(database, id 
      , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
      , ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9)
      ) 
    { AddToDatabase(); }

    /// <summary>
    /// Does not call AddToDatabase; only the public constructor does, so any instance meant to live
    /// in the database has to come through it or through a subclass that registers itself.
    /// </summary>
    protected
    IfcBuiltElementType
    (
       IfcDatabase database //!< database
     , IfcId id
     , Obtevia.QGuid globalId_1
     , Entry<IfcId> ownerHistory_2
     , Entry<IfcId> name_3
     , Entry<IfcId> description_4
     , Entry<IfcId> applicableOccurrence_5
     , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
     , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
     , Entry<IfcId> tag_8
     , Entry<IfcId> elementType_9
     , uint contentHash //!< content hash
     ) 
    : base(database, id 
      , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
      , contentHash
     ) {}

    /// <summary>
    /// Spawn goes through the public constructor, so the returned instance is already added to db.
    /// </summary>
    public static IfcBuiltElementType
    Spawn
    (
       IfcDatabase db
     , Obtevia.QGuid globalId_1
     , Entry<IfcId> ownerHistory_2
     , Entry<IfcId> name_3
     , Entry<IfcId> description_4
     , Entry<IfcId> applicableOccurrence_5
     , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
     , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
     , Entry<IfcId> tag_8
     , Entry<IfcId> elementType_9
     ) 
    {
      // A GUID already known to the database is rejected with an exception before any id is
      // allocated.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcBuiltElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);

      // The new id is one past the database's current maximum, for example a maximum of 41 gives
      // id 42.
      return new IfcBuiltElementType(db, new IfcId(db.MaxIfcId()+1),
       globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
    }

    //!< Returns parsing success and tries to parse an IfcBuiltElementType from a string.
    public static (bool, IfcBase) TryBuiltElementTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) 
    {
      // Starts true and is only ever cleared; a failing field does not stop parsing of the
      // remaining fields.
      bool ret = true;
      string s;
      Entry<IfcId> ownerHistory1;
      Entry<IfcId> name2;
      Entry<IfcId> description3;
      Entry<IfcId> applicableOccurrence4;
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets5;
      Entry<ReadOnlyCollection<IfcId>> representationMaps6;
      Entry<IfcId> tag7;
      Entry<IfcId> elementType8;

      // Index 0 holds the global id, which the caller passes in already parsed, so reading starts
      // at index 1; a field beyond the end of data is read as "$", for example with five items
      // indices 5 to 8 all read "$". When parsing fails, the error is logged and a Null entry is
      // used in place of the value.
      s = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out ownerHistory1)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      s = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out name2)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      s = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out description3)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      s = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out applicableOccurrence4)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      // Collection fields fall back to a Null entry holding ImportIO.EmptyIfcIdCollection rather
      // than a null collection, so later code can enumerate it.
      s = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out hasPropertySets5)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      s = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out representationMaps6)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      s = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(s, out tag7)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      s = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(s, out elementType8)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); elementType8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

      // The instance is built and added to the database even when ret is false, with Null entries
      // standing in for the fields that failed to parse.
      return (ret, new IfcBuiltElementType(database, id, globalId_1, ownerHistory1, name2, description3, applicableOccurrence4, hasPropertySets5, representationMaps6, tag7, elementType8));
    }//!< Try construction from string data.

    //!< Return IFC-formatted string.
    public override string ToString() => IfcId.ToIfcString()
      + "= IFCBUILTELEMENTTYPE("
      + GlobalId.ToIfcString()
      + "," + OwnerHistory.ToIfcString()
      + "," + Name.SelectToIfcString(Database)
      + "," + Description.SelectToIfcString(Database)
      + "," + ApplicableOccurrence.SelectToIfcString(Database)
      + "," + HasPropertySets.ToIfcString()
      + "," + RepresentationMaps.ToIfcString()
      + "," + Tag.SelectToIfcString(Database)
      + "," + ElementType.SelectToIfcString(Database)
      + ");";

    //!< Appends to collection, all values used in the construction of this IFC instance.
    public override IEnumerable<IfcId> ReferencedIfcIds() { foreach (var idRef in base.ReferencedIfcIds()) yield return idRef;
    }

    //!< Creates copy of "this" in a different database.
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      // Every id-carrying field, this instance's own id included, is translated through map, so
      // map must already hold the target ids for the references.
      var id = this.IfcId.IfcIdCopy(map);
      var ownerHistory = OwnerHistory.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets = HasPropertySets.IfcIdCopy(map);
      var representationMaps = RepresentationMaps.IfcIdCopy(map);
      var tag = Tag.IfcIdCopy(map);
      var elementType = ElementType.IfcIdCopy(map);

      // The copy keeps the same GlobalId. Nothing is returned; the new instance reaches other only
      // through the AddToDatabase call in the public constructor.
      var ifcInstance = new IfcBuiltElementType(
       other, id, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType
      );
    }

    //!< Tests if another instance of the same type has the same IFC data. Excludes the IfcId.
    public override bool SameData(IIfcBase item) 
    {
      // Adds the two fields excluded from content hashing, GlobalId and OwnerHistory, on top of
      // SameContent.
      if (item == null) return false;
      var theOther = item as IfcBuiltElementType; if (theOther == null) return false;
      return GlobalId == theOther.GlobalId
        && OwnerHistory == theOther.OwnerHistory
        && SameContent(theOther);
    }

    //!< Tests if another instance of the same type has the same IFC data. Excludes the IfcId and GlobalId.
    public override bool SameContent(IIfcBase item) 
    {
      // Any other type, including null, compares unequal.
      if (item == null) return false;
      var theOther = item as IfcBuiltElementType; if (theOther == null) return false;
      // HasPropertySets is compared as an EXPRESS set (unordered) while RepresentationMaps is
      // compared by content, and ComputeContentHash uses the matching set and non-set calls; a
      // field added to one of these methods must be added to the other so equal content keeps
      // equal hashes.
      return ClassId() == theOther.ClassId()
        && Name == theOther.Name
        && Description == theOther.Description
        && ApplicableOccurrence == theOther.ApplicableOccurrence
        && HasPropertySets.ContentEqualsExpressSet(theOther.HasPropertySets)
        && RepresentationMaps.ContentEquals(theOther.RepresentationMaps)
        && Tag == theOther.Tag
        && ElementType == theOther.ElementType
      ;
    }

    /// <summary>
    /// Hashes fields in declaration order; reordering the Add calls changes every stored hash.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9) 
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(applicableOccurrence_5);
      // Uses the set variant so that the same property sets in another order hash the same,
      // consistent with ContentEqualsExpressSet in SameContent.
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      crc.Add(tag_8);
      crc.Add(elementType_9);
      // The value returned is the accumulator's Inverse, not its raw state.
      return crc.Inverse;
    }

    //!< Appends to collection, ids of which that this instance is add on to.
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    //!< Computes the deep hash of the content
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Unlike ComputeContentHash, each reference is hashed through the database by what it points
      // to, so the result does not depend on raw id numbers.
      var crc = new Crc32();

      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      // adderIds is null when no dictionary is given or this id has no add-ons; that null list is
      // still passed on and hashed.
      var adderIds = addOns != null && addOns.TryGetValue(IfcId, out var t) ? t : null;
      // Add-ons are hashed as an unordered set, so the order in which they were recorded does not
      // affect the hash.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, adderIds, addOns, true));
      return crc.Inverse;
    }

    //!< Deep content comparison of two instances of same type
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
       // Null or a different CLR type gives false. The ClassId check also rejects a subclass
       // instance, whose cast to this type would otherwise succeed.
       if (item == null) return false;
       var theOther = item as IfcBuiltElementType; if (theOther == null) return false;
       if (ClassId() != theOther.ClassId()) return false;

      // Each reference is compared by following it in its own database, so the two instances may
      // live in different databases with different ids.
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, theOther.Database, theOther.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, theOther.Database, theOther.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, theOther.Database, theOther.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, theOther.Database, theOther.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, theOther.Database, theOther.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, theOther.Database, theOther.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, theOther.Database, theOther.ElementType, itemAddOns)) return false;
      // Each side's add-on list is looked up by its own id in its own dictionary, and either list
      // may be null.
      var adderIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var t) ? t : null;
      var itemAdderIds = itemAddOns != null && itemAddOns.TryGetValue(theOther.IfcId, out var it) ? it : null;
      // The add-on lists must match as unordered sets after deep comparison, the same rule
      // DeepHash uses, so deep-equal instances also deep-hash equal.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, adderIds, thisAddOns, theOther.Database, itemAdderIds, itemAddOns, true)) return false;
      return true;
    }
  }

  //!< ENTITY  IfcBuiltSystem
  public sealed class
  IfcBuiltSystem
  : IfcSystem
  {

    /// <summary>
    /// Sealed, so the cast in the comparison methods already excludes any other class and no
    /// separate ClassId check is made there.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcBuiltSystem; }

    //!< Optional. Types of building system represented by this system. For most non-MEP systems, there is no requirement to set this attribute (if the IfcObjectType is used to indicate the type of building system). For MEP systems, it is recommended to specify the actual type of the building system.
    public readonly Entry<IfcBuiltSystemTypeEnum> PredefinedType;

    //!< Optional. A longer name (than the one given by the instance of IfcRoot.Name) by which the building system is known to some authority.
    public readonly Entry<IfcId> LongName;

    /// <summary>
    /// The content hash covers name, description, object type, predefined type and long name but
    /// not globalId_1 or ownerHistory_2; the constructor then calls AddToDatabase.
    /// </summary>
    public   
    IfcBuiltSystem
    (
       IfcDatabase database //!< database
     , IfcId id
     , Obtevia.QGuid globalId_1
     , Entry<IfcId> ownerHistory_2
     , Entry<IfcId> name_3
     , Entry<IfcId> description_4
     , Entry<IfcId> objectType_5
     , Entry<IfcBuiltSystemTypeEnum> predefinedType_6
     , Entry<IfcId> longName_7
     ) 
    : this(database, id 
      , globalId_1, ownerHistory_2, name_3, description_4, objectType_5
      , predefinedType_6
      , longName_7
      , ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, longName_7)
      ) 
    { AddToDatabase(); }

    /// <summary>
    /// The two added fields are set after the base constructor has run with the precomputed hash;
    /// this constructor does not call AddToDatabase.
    /// </summary>
    private
    IfcBuiltSystem
    (
       IfcDatabase database //!< database
     , IfcId id
     , Obtevia.QGuid globalId_1
     , Entry<IfcId> ownerHistory_2
     , Entry<IfcId> name_3
     , Entry<IfcId> description_4
     , Entry<IfcId> objectType_5
     , Entry<IfcBuiltSystemTypeEnum> predefinedType_6
     , Entry<IfcId> longName_7
     , uint contentHash //!< content hash
     ) 
    : base(database, id 
      , globalId_1, ownerHistory_2, name_3, description_4, objectType_5
      , contentHash
     ) 
    {
      PredefinedType = predefinedType_6;
      LongName = longName_7;
    }

    /// <summary>
    /// Like the element type's Spawn, this rejects a duplicate GUID and uses the next id after the
    /// database maximum.
    /// </summary>
    public static IfcBuiltSystem
    Spawn
    (
       IfcDatabase db
     , Obtevia.QGuid globalId_1
     , Entry<IfcId> ownerHistory_2
     , Entry<IfcId> name_3
     , Entry<IfcId> description_4
     , Entry<IfcId> objectType_5
     , Entry<IfcBuiltSystemTypeEnum> predefinedType_6
     , Entry<IfcId> longName_7
     ) 
    {
      // The GUID check runs before MaxIfcId is read, so a rejected call allocates nothing.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcBuiltSystem.Spawn : database already contains guid " + globalId_1.IfcGuid);

      return new IfcBuiltSystem(db, new IfcId(db.MaxIfcId()+1),
       globalId_1, ownerHistory_2, name_3, description_4, objectType_5
       , predefinedType_6
       , longName_7
      );
    }

    //!< Returns parsing success and tries to parse an IfcBuiltSystem from a string.
    public static (bool, IfcBase) TryBuiltSystemFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) 
    {
      // The same parsing rules apply as for the element type: index 0 is skipped, missing fields
      // read as "$", and a failing field is logged and replaced by a Null entry.
      bool ret = true;
      string s;
      Entry<IfcId> ownerHistory1;
      Entry<IfcId> name2;
      Entry<IfcId> description3;
      Entry<IfcId> objectType4;
      Entry<IfcBuiltSystemTypeEnum> predefinedType5;
      Entry<IfcId> longName6;

      s = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out ownerHistory1)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      s = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out name2)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      s = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out description3)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      s = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out objectType4)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      // An enum field that fails to parse falls back to a Null entry holding
      // IfcBuiltSystemTypeEnum.NULL.
      s = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out predefinedType5)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltSystem " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcBuiltSystemTypeEnum> from " + s); predefinedType5 = new Entry<IfcBuiltSystemTypeEnum>(DataEntry.Null, IfcBuiltSystemTypeEnum.NULL); }
      s = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out longName6)) { ret = false; Messages.Handle(Messages.Type.Error, "IfcBuiltSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); longName6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

      // The instance is built, and added to the database by the public constructor, whatever ret
      // is.
      return (ret, new IfcBuiltSystem(database, id, globalId_1, ownerHistory1, name2, description3, objectType4, predefinedType5, longName6));
    }//!< Try construction from string data.

    //!< Return IFC-formatted string.
    public override string ToString() => IfcId.ToIfcString()
      + "= IFCBUILTSYSTEM("
      + GlobalId.ToIfcString()
      + "," + OwnerHistory.ToIfcString()
      + "," + Name.SelectToIfcString(Database)
      + "," + Description.SelectToIfcString(Database)
      + "," + ObjectType.SelectToIfcString(Database)
      + "," + PredefinedType.ToIfcString()
      + "," + LongName.SelectToIfcString(Database)
      + ");";

    //!< Appends to collection, all values used in the construction of this IFC instance.
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // After the base references, LongName is reported only when it holds a value with a non-null
      // id; PredefinedType is an enum and refers to no instance.
      foreach (var idRef in base.ReferencedIfcIds()) yield return idRef;
      if (LongName.Data == DataEntry.Value && !LongName.Value.IsNull) yield return LongName.Value;
    }

    //!< Creates copy of "this" in a different database.
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      // PredefinedType is not passed through map because it holds an enum value, not an id; it is
      // copied as is in the constructor call below.
      var id = this.IfcId.IfcIdCopy(map);
      var ownerHistory = OwnerHistory.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var objectType = ObjectType.IfcIdCopy(map);
      var longName = LongName.IfcIdCopy(map);

      var ifcInstance = new IfcBuiltSystem(
       other, id, GlobalId, ownerHistory, name, description, objectType, PredefinedType, longName
      );
    }

    //!< Tests if another instance of the same type has the same IFC data. Excludes the IfcId.
    public override bool SameData(IIfcBase item) 
    {
      // Adds GlobalId and OwnerHistory, which the content hash leaves out, on top of SameContent.
      if (item == null) return false;
      var theOther = item as IfcBuiltSystem; if (theOther == null) return false;
      return GlobalId == theOther.GlobalId
        && OwnerHistory == theOther.OwnerHistory
        && SameContent(theOther);
    }

    //!< Tests if another instance of the same type has the same IFC data. Excludes the IfcId and GlobalId.
    public override bool SameContent(IIfcBase item) 
    {
      if (item == null) return false;
      var theOther = item as IfcBuiltSystem; if (theOther == null) return false;
      // The five fields compared here are the same five that ComputeContentHash hashes, keeping
      // equal content paired with equal hashes.
      return Name == theOther.Name
        && Description == theOther.Description
        && ObjectType == theOther.ObjectType
        && PredefinedType == theOther.PredefinedType
        && LongName == theOther.LongName
      ;
    }

    /// <summary>
    /// Hashes the content fields in declaration order, with the enum handled separately below.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcBuiltSystemTypeEnum> predefinedType_6, Entry<IfcId> longName_7) 
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      // The entry state byte is hashed first and the enum value only when the state is Value, so
      // an unset entry hashes the same whatever enum value it holds.
      crc.Add((byte)predefinedType_6.Data);
      if (predefinedType_6.Data == DataEntry.Value) crc.Add((byte)predefinedType_6.Value);
      crc.Add(longName_7);
      return crc.Inverse;
    }

    //!< Appends to collection, ids of which that this instance is add on to.
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    //!< Computes the deep hash of the content
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // References are hashed through the database by what they point to, and the enum by the same
      // state-then-value rule as ComputeContentHash.
      var crc = new Crc32();

      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      crc.AddDeepHash(Database, LongName, addOns);
      var adderIds = addOns != null && addOns.TryGetValue(IfcId, out var t) ? t : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, adderIds, addOns, true));
      return crc.Inverse;
    }

    //!< Deep content comparison of two instances of same type
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
       // Null or any other type gives false; because the class is sealed, no ClassId check is
       // needed.
       if (item == null) return false;
       var theOther = item as IfcBuiltSystem; if (theOther == null) return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, theOther.Database, theOther.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, theOther.Database, theOther.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, theOther.Database, theOther.ObjectType, itemAddOns)) return false;
      // The enum is compared directly, since it has nothing to follow into another database.
      if (PredefinedType != theOther.PredefinedType) return false;
      if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, theOther.Database, theOther.LongName, itemAddOns)) return false;
      // Each side's add-on list is taken from its own dictionary under its own id, and either list
      // may be null.
      var adderIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var t) ? t : null;
      var itemAdderIds = itemAddOns != null && itemAddOns.TryGetValue(theOther.IfcId, out var it) ? it : null;
      // The add-on lists must match as unordered sets, mirroring the add-on step in DeepHash.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, adderIds, thisAddOns, theOther.Database, itemAdderIds, itemAddOns, true)) return false;
      return true;
    }
  }
}
