/*
 * A damper entity that carries eight attribute entries inherited from its base class plus its own
 * predefined type enum. Instances come from four places: the public constructor, which registers
 * the object with its database; Spawn, which assigns the next free id; TryDamperFromIfcString,
 * which parses positional attribute strings; and the copy methods. ToString writes the attributes
 * back in the same order the parser reads them. A CRC32 content hash, SameContent and
 * DeepHash/DeepEquals all cover the same content attributes, which exclude GlobalId and
 * OwnerHistory. SpawnDeepCopyTo uses them to reuse an equal object already in the target database
 * instead of duplicating it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// Class representing IfcDamper
  /// </summary>
  public sealed class IfcDamper : IfcFlowController
  {

  #region Public Fields
    /// <summary>
    /// Only the enum attribute is added by this class. It is set only in the private constructor
    /// and is compared by value, never resolved through the database.
    /// </summary>
    public readonly Entry<IfcDamperTypeEnum> PredefinedType;
    #endregion

    #region Constructors
    
    /// <summary>
    /// Computes the content hash from every attribute except globalId_1 and ownerHistory_2, then
    /// chains to the private constructor. Every object built through this overload ends up
    /// registered in its database.
    /// </summary>
    public IfcDamper(
      IfcDatabase database,
      IfcId id,

      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcDamperTypeEnum> predefinedType_9) :
      this(database, id, 
      globalId_1,
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8,
      predefinedType_9,
      ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9) )
    {
      // Runs after the private constructor has assigned PredefinedType, so the object is complete
      // when it is registered.
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on this to
    /// build a lookup probe with a null database, and to build a copy it adds explicitly.
    /// </summary>
    private IfcDamper(
      IfcDatabase database,
      IfcId id,

      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcDamperTypeEnum> predefinedType_9,
      uint contentHash ) :
      base(database,
        id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
       contentHash )
    {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Creates a damper with a fresh id and registers it through the public constructor.
    /// </summary>
    public static IfcDamper Spawn(
      IfcDatabase db,
      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcDamperTypeEnum> predefinedType_9)
    {
      // A GUID may map to only one object per database, so a reused GUID is rejected here before
      // an id is allocated.
      if (db.GetIfcIdForGuid(globalId_1) != null) {
        throw new Exception("IfcDamper.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // The id is one past the current maximum. For example, a database whose highest id is 41
      // gives the new damper id 42.
      return new IfcDamper(
        db, new IfcId(db.MaxIfcId() + 1),
        globalId_1,
       ownerHistory_2,
       name_3,
       description_4,
       objectType_5,
       objectPlacement_6,
       representation_7,
       tag_8,
       predefinedType_9);
    }

    /// <summary>
    ///  Construct an IfcDamper from an ifc string
    /// </summary>
    /// <param name="data">the string encoded data</param>
    /// <returns>An IfcDamper</returns>
    public static (bool,IfcBase) TryDamperFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      // Stays true only if every attribute parses. The damper is still constructed and returned
      // when it is false, with the failed attributes set to null entries.
      bool ok = true;

      // Index 0 is not read here because the GUID arrives as globalId_1. Missing trailing entries
      // default to "$", the STEP mark for an unset attribute. For example, a list of five strings
      // yields "$" for indices 5 through 8.
      var d1 = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(d1, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d1);
        // A null entry replaces the unparsable value so that construction can still go ahead. The
        // error has already been reported through Messages.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      };
      
      var d2 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(d2, out Entry<IfcId> name_3))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d2);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      };
      
      var d3 = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(d3, out Entry<IfcId> description_4))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d3);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      };
      
      var d4 = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(d4, out Entry<IfcId> objectType_5))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d4);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      };
      
      var d5 = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(d5, out Entry<IfcId> objectPlacement_6))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d5);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      };
      
      var d6 = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(d6, out Entry<IfcId> representation_7))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d6);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      };
      
      var d7 = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(d7, out Entry<IfcId> tag_8))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d7);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      };
      
      var d8 = (8 < data.Count) ? data[8] : "$";
      // The enum uses its own parser overload. On failure it falls back to the NULL enum member
      // with a Null data flag.
      if (!ImportIO.TryFromIfcString(d8, out Entry<IfcDamperTypeEnum> predefinedType_9))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDamper " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDamperTypeEnum> from " + d8);
        predefinedType_9 = new Entry<IfcDamperTypeEnum>(DataEntry.Null, IfcDamperTypeEnum.NULL);
      };

      

      // Goes through the public constructor, so the parsed damper is hashed and added to the
      // database.
      return (ok, new IfcDamper(database, id, 
      globalId_1,
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8,
      predefinedType_9));
    }
    #endregion

    #region Overrides
    public override IfcClassId ClassId()
    {
          return IfcClassId.IfcDamper;
    }

    public override string ToString() {
      // Writes attributes in the same positional order the parser reads them. Name, Description,
      // ObjectType and Tag are written through SelectToIfcString with the database, while the rest
      // are written directly.
      return ImportIO.ToIfcString(IfcId) + "= IFCDAMPER("
       + global::ImportIO.ToIfcString(GlobalId) + ","
       + ImportIO.ToIfcString(OwnerHistory) + ","
       + ImportIO.SelectToIfcString(Name, Database) + ","
       + ImportIO.SelectToIfcString(Description, Database) + ","
       + ImportIO.SelectToIfcString(ObjectType, Database) + ","
       + ImportIO.ToIfcString(ObjectPlacement) + ","
       + ImportIO.ToIfcString(Representation) + ","
       + ImportIO.SelectToIfcString(Tag, Database) + ","
       + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    ///  Create a version of this instance with a new representation and object placement
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      // Keeps the same IfcId and GlobalId, and replaces only placement and representation. A null
      // id becomes a Null entry and any other id becomes a Value entry. The public constructor
      // recomputes the hash and calls AddToDatabase.
      return new IfcDamper(Database,this.IfcId,
       GlobalId,
       OwnerHistory,
       Name,
       Description,
       ObjectType,
       new Entry<IfcId>(
         objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value,
         objectPlacementId),
       new Entry<IfcId>(
         representationId.IsNull ? DataEntry.Null : DataEntry.Value,
         representationId),
       Tag,
       PredefinedType);
    }

    /// <summary>
    /// This method returns the ids of the referenced objects
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // PredefinedType is an enum, not a reference, so the base list of referenced ids is
      // complete.
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Adds a copy of ourself to the database
    /// </summary>
    /// <param name="map">A mapping from us to other</param>
    /// <param name="other">The ifc database that we are copied over to</param>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other ) {
      // Each id-valued attribute is remapped through map. GlobalId and PredefinedType carry over
      // unchanged.
      var copyIfcId = IfcId.IfcIdCopy(map);
      var copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var copyName = Name.IfcIdCopy(map);
      var copyDescription = Description.IfcIdCopy(map);
      var copyObjectType = ObjectType.IfcIdCopy(map);
      var copyObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      var copyRepresentation = Representation.IfcIdCopy(map);
      var copyTag = Tag.IfcIdCopy(map);
      // The public constructor registers the copy in other, so the returned reference is not
      // needed.
      new IfcDamper(other,
        copyIfcId,
        GlobalId,
        copyOwnerHistory,
        copyName,
        copyDescription,
        copyObjectType,
        copyObjectPlacement,
        copyRepresentation,
        copyTag,
       PredefinedType);
    }

    public override void SpawnDeepCopyTo(
      Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target,
      Dictionary<IfcId, List<IfcId>> targetAddOns ) {
      // An id already in map has been copied or matched before, which keeps recursion over shared
      // references from copying the same object twice.
      if (!map.ContainsKey(IfcId)) {
        // References are spawned first so that their target ids are known before the hash and the
        // equality lookup use them.
        var spawnOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the source GUID unless the target already uses it, in which case the target
        // generates a new one.
        var guid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        // Hashed from the spawned target references, so it can match hashes of objects already in
        // the target.
        var contentHash = ComputeContentHash(spawnName,spawnDescription,spawnObjectType,spawnObjectPlacement,spawnRepresentation,spawnTag,PredefinedType);

        // The probe has a null database and a null id and goes through the private constructor, so
        // it serves only as a lookup key and is never registered.
        var potential = target.ExistingIfcId(new IfcDamper( null,
          IfcId.Null,
          guid,
          spawnOwnerHistory,
          spawnName,
          spawnDescription,
          spawnObjectType,
          spawnObjectPlacement,
          spawnRepresentation,
          spawnTag,
          PredefinedType,
          contentHash));

        if (potential != null) {
          // Candidates are tried in ascending id order, so the lowest-numbered deep-equal object
          // is reused and no new damper is created.
          foreach (var candidate in potential.OrderBy(x => x.Id)) {
            var check = (IfcDamper)target.GetObject(candidate);
            // Compares this source object against a target object, each side using its own add-on
            // map.
            if (DeepEquals(thisAddOns, check, targetAddOns, false)) {
              map.Add(IfcId, candidate);
              return;
            }
          }
        }

        // Allocated like Spawn, as one past the target's maximum id.
        var copy = new IfcDamper(target,
          new IfcId(target.MaxIfcId() + 1),
          guid,
          spawnOwnerHistory,
          spawnName,
          spawnDescription,
          spawnObjectType,
          spawnObjectPlacement,
          spawnRepresentation,
          spawnTag,
         PredefinedType,  contentHash);
        // Needed because the private constructor does not register the object.
        copy.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, and each add-on receives copy.IfcId
        // as its hook.
        map.Add(IfcId, copy.IfcId);
        // A missing or null add-on list is skipped, and ids that no longer resolve in Database are
        // filtered out.
        if( thisAddOns.TryGetValue(IfcId, out var addOns ) && addOns!=null ) {
          foreach( var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
          }
        }
      }
    } 

    /// <summary>
    /// Does nothing, and AddOnTo returns nothing, so a damper is never spawned as an add-on of
    /// another object.
    /// </summary>
    public override void SpawnAddOnTo(
        Dictionary<IfcId, IfcId> map,
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IfcDatabase target,
        Dictionary<IfcId, List<IfcId>> targetAddOns,
        IfcId hookId ) { }

    /// <summary>
    /// Test if two instance have identical data the GlobalId, and Representation reference. 
    /// </summary>
    /// <param name="item">The instance that we are comparing ourselves with</param>
    public override bool SameData(IIfcBase item) {
      // Adds GlobalId and OwnerHistory to the content comparison.
      if (item != null && item is IfcDamper) {
        var other = (IfcDamper)item;
        if (GlobalId == other.GlobalId &&
         OwnerHistory == other.OwnerHistory &&
         SameContent(other)) {
         return true;
        }
      }
      return false;
    }


    /// <summary>
    /// Compares the same attributes that ComputeContentHash covers, by their stored entries rather
    /// than by what they reference.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item != null && item is IfcDamper) {
        var other = (IfcDamper)item;
        if (Name == other.Name &&
          Description == other.Description &&
          ObjectType == other.ObjectType &&
          ObjectPlacement == other.ObjectPlacement &&
          Representation == other.Representation &&
          Tag == other.Tag &&
          PredefinedType == other.PredefinedType )
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A CRC32 over the six id entries through ImportIO.Add and then the enum. The enum adds its
    /// data flag byte, and adds its value byte only when the flag is Value, so a null enum hashes
    /// the same whatever value it holds. The result is the Inverse of the accumulator.
    /// </summary>
    private static uint ComputeContentHash(
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> objectType_5,
        Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7,
        Entry<IfcId> tag_8,
        Entry<IfcDamperTypeEnum> predefinedType_9) {
      var hash = new Obtevia.Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, objectType_5);
      ImportIO.Add(hash, objectPlacement_6);
      ImportIO.Add(hash, representation_7);
      ImportIO.Add(hash, tag_8);
      hash.Add((byte)(predefinedType_9.Data));
      if(predefinedType_9.Data == DataEntry.Value) {
        hash.Add((byte)(predefinedType_9.Value));
      }
      return hash.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, each reference is hashed by following it into Database through
    /// AddDeepHash. Equal structures stored under different ids can therefore hash equally.
    /// </summary>
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn ) {
      var hash = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      hash.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value) {
        hash.Add((byte)(PredefinedType.Value));
      }
      // With no add-on map, or no entry for this id, a null list is passed to the set hash.
      var list = addOns!=null && addOns.TryGetValue( IfcId, out var x ) ? x : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
      return hash.Inverse;
    }

    public override bool DeepEquals( 
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item, 
      Dictionary<IfcId, List<IfcId>> itemAddOns, 
      bool callAsAddOn ) {
      // Checks are ordered cheapest-first within each attribute, and the method returns false at
      // the first mismatch.
      if( item == null ) { return false; }
      var other = item as IfcDamper;
      if( other == null ) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
      // The enum is compared directly because it holds no reference to resolve.
      if (PredefinedType != other.PredefinedType) { return false; }
      // Each side's add-ons are looked up under its own id in its own map, since the two objects
      // may live in different databases with different ids.
      var first = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var x) ? x : null;
      var second = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, first, thisAddOns, other.Database, second, itemAddOns, true);
    }
    #endregion
  } // class IfcDamper
} // namespace Ifc4
