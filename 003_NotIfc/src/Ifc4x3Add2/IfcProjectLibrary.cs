/*
 * Represents one library-context entity inside an IfcDatabase and handles its whole life there:
 * reading it from a STEP attribute list, creating new instances with a fresh id, writing it back
 * as STEP text, copying it into another database with remapped ids, and comparing instances
 * shallowly or deeply. Every attribute is handed to the base class, and the public constructor
 * computes a content hash before adding the object to its database. Parsing, Spawn and copying all
 * go through that constructor, so each of them registers its result. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals cover the same seven content attributes in the same
 * order, and none of them uses GlobalId or OwnerHistory.
 */
using static NotIfc.ImportDeepComparison;
using static ImportIO;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Declares no fields of its own: Name, Description, RepresentationContexts and the other
  /// attributes read below come from the base class.
  /// </summary>
  public sealed class IfcProjectLibrary
   : IfcContext
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcProjectLibrary;
    }

    /// <summary>
    /// Chains through the private overload so the content hash can be computed from the arguments
    /// and passed to the base constructor. AddToDatabase runs last, after every field is set.
    /// </summary>
    public IfcProjectLibrary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, ComputeContentHash(name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Receives the precomputed hash and does not add the object to the database; only the public
    /// constructor does that.
    /// </summary>
    private IfcProjectLibrary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, contentHash)
    {
    }
    /// <summary>
    /// Creates a new instance with the next id after the database maximum; for example, if MaxIfcId
    /// returns 41, the new object gets id 42. Throws when the GUID already maps to an id, which
    /// keeps each GUID unique within one database.
    /// </summary>
    public static IfcProjectLibrary Spawn(IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> longName_6,
      Entry<IfcId> phase_7,
      Entry<ReadOnlyCollection<IfcId>> representationContexts_8,
      Entry<IfcId> unitsInContext_9)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcProjectLibrary.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcProjectLibrary(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);
    }

    /// <summary>
    /// Builds an instance from the split attributes of one STEP line. Index 0 is not read because
    /// the GlobalId arrives already parsed, and indices 1 to 8 map to the remaining attributes in
    /// order. A missing index is read as "$", the STEP marker for an unset value. A parse failure
    /// sets ok to false, logs a warning and substitutes a Null entry, but the object is still built
    /// and added to the database, so callers must check the flag.
    /// </summary>
    public static (bool, IfcBase) TryProjectLibraryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool ok = true;
      string str = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(str, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(str, out name_3)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(str, out description_4)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(str, out objectType_5)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> longName_6;
      if (!ImportIO.TryFromIfcString(str, out longName_6)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); longName_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> phase_7;
      if (!ImportIO.TryFromIfcString(str, out phase_7)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); phase_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 7 < data.Count ? data[7] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationContexts_8;
      // A set that fails to parse falls back to an empty id collection rather than a null id.
      if (!ImportIO.TryFromIfcString(str, out representationContexts_8)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationContexts_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      str = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> unitsInContext_9;
      if (!ImportIO.TryFromIfcString(str, out unitsInContext_9)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); unitsInContext_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      return (ok, new IfcProjectLibrary(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9));
    }

    public override string ToString()
    {
      // Writes the attributes in the order the parser reads indices 1 to 8, so the output can be
      // read back. The text attributes go through SelectToIfcString with the database, while
      // OwnerHistory, RepresentationContexts and UnitsInContext are written directly.
      return IfcId.ToIfcString() + "= IFCPROJECTLIBRARY("
       + GlobalId.ToIfcString() + ","
       + OwnerHistory.ToIfcString() + ","
       + Name.SelectToIfcString(Database) + ","
       + Description.SelectToIfcString(Database) + ","
       + ObjectType.SelectToIfcString(Database) + ","
       + LongName.SelectToIfcString(Database) + ","
       + Phase.SelectToIfcString(Database) + ","
       + RepresentationContexts.ToIfcString() + ","
       + UnitsInContext.ToIfcString() + ");";
    }

    /// <summary>
    /// Adds no references beyond those the base class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Translates the object's own id and every reference through map, so map must already hold the
    /// ids of referenced objects. GlobalId is kept unchanged, and building through the public
    /// constructor adds the copy to other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
      Entry<IfcId> longName_6 = LongName.IfcIdCopy(map);
      Entry<IfcId> phase_7 = Phase.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> representationContexts_8 = RepresentationContexts.IfcIdCopy(map);
      Entry<IfcId> unitsInContext_9 = UnitsInContext.IfcIdCopy(map);
      new IfcProjectLibrary(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);
    }

    /// <summary>
    /// Full identity check: the type, GlobalId and OwnerHistory must match before the content is
    /// compared.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item is IfcProjectLibrary t)
        if (GlobalId == t.GlobalId)
          if (OwnerHistory == t.OwnerHistory)
            return SameContent(t);
      return false;
    }

    /// <summary>
    /// Compares exactly the attributes that feed ComputeContentHash. RepresentationContexts uses a
    /// set comparison that matches the set hash used there, so equal content always gives equal
    /// hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcProjectLibrary t)
        if (Name == t.Name)
          if (Description == t.Description)
            if (ObjectType == t.ObjectType)
              if (LongName == t.LongName)
                if (Phase == t.Phase)
                  if (RepresentationContexts.ContentEqualsExpressSet(t.RepresentationContexts))
                    if (UnitsInContext == t.UnitsInContext)
                      return true;
      return false;
    }

    /// <summary>
    /// The order of the Add calls determines the hash value, so it must stay in step with
    /// SameContent and with any stored hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_3); crc.Add(description_4); crc.Add(objectType_5); crc.Add(longName_6); crc.Add(phase_7); crc.AddExpressSet(representationContexts_8); crc.Add(unitsInContext_9);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Combines the deep hashes of the content attributes, each resolved through Database and
    /// addOns, with a hash of the add-on list filed under this object's id. When addOns is null or
    /// has no entry for this id, null is passed as that list.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns); crc.AddDeepHash(Database, Description, addOns); crc.AddDeepHash(Database, ObjectType, addOns); crc.AddDeepHash(Database, LongName, addOns); crc.AddDeepHash(Database, Phase, addOns); crc.AddDeepHashExpressSet(Database, RepresentationContexts, addOns); crc.AddDeepHash(Database, UnitsInContext, addOns);
      List<IfcId> internalAddOns = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> r) ? r : null;
      crc.Add(Database.DeepHashExpressSet(internalAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks the same attributes as DeepHash in the same order, resolving each side in its own
    /// database with its own add-on map. GlobalId and OwnerHistory are not compared. Finally, the
    /// add-on lists filed under each object's id are compared as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null)
        return false;
      IfcProjectLibrary other = item as IfcProjectLibrary;
      if (other is null)
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
        return false;
      if (!Database.DeepEquals(LongName, thisAddOns, other.Database, other.LongName, itemAddOns))
        return false;
      if (!Database.DeepEquals(Phase, thisAddOns, other.Database, other.Phase, itemAddOns))
        return false;
      if (!Database.DeepEqualsExpressSet(RepresentationContexts, thisAddOns, other.Database, other.RepresentationContexts, itemAddOns))
        return false;
      if (!Database.DeepEquals(UnitsInContext, thisAddOns, other.Database, other.UnitsInContext, itemAddOns))
        return false;
      List<IfcId> thisInternalAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisR) ? thisR : null;
      List<IfcId> itemInternalAddOns = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemR) ? itemR : null;
      return Database.DeepEqualsExpressSet(thisInternalAddOns, thisAddOns, other.Database, itemInternalAddOns, itemAddOns, true);
    }
  }
}
