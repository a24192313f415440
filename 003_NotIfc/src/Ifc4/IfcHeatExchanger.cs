/*
 * Represents one IFC4 heat exchanger record held in an IfcDatabase: it parses the record from STEP
 * attribute strings, writes it back as a STEP line and copies it between databases. The public
 * constructor computes a CRC32 content hash over attributes 3 to 9 and then calls AddToDatabase.
 * The private constructor takes a hash that was computed beforehand and does not register the
 * object, so SpawnDeepCopyTo can build an unregistered probe. Copying spawns the referenced
 * entities first, then either reuses an equal entity in the target or creates one, then carries
 * over the add-on dependents. Equality comes in two forms: shallow checks that compare ids, and
 * deep checks that follow references and add-on sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcHeatExchanger : IfcEnergyConversionDevice
  {
    public override IfcClassId ClassId()
    {
    return IfcClassId.IfcHeatExchanger;
    }
    /// <summary>
    /// Attribute 9, held as an Entry so that a null STEP value and a set enum value stay distinct
    /// through hashing and comparison.
    /// </summary>
    public readonly Entry<IfcHeatExchangerTypeEnum> PredefinedType;

    /// <summary>
    /// The hash leaves out GlobalId and OwnerHistory, so two records that differ only in those hash
    /// the same. Every call through this constructor also registers the result in the database.
    /// </summary>
    public IfcHeatExchanger(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) 
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and skips AddToDatabase. A caller that wants the object stored must
    /// register it explicitly.
    /// </summary>
    private IfcHeatExchanger(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) 
    {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Throws if the guid is already mapped in the database. The new id is one above the current
    /// maximum, so a maximum of 41 gives id 42.
    /// </summary>
    public static IfcHeatExchanger Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9)
    {
      IfcId? found = db.GetIfcIdForGuid(globalId_1);
      if(found != null)
      {
        throw new Exception("IfcHeatExchanger.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }

      IfcId id = new IfcId( db.MaxIfcId() + 1 );
      return new IfcHeatExchanger(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Each attribute is read from data by its STEP position, and index 0 is never read because the
    /// guid arrives separately. A parse failure logs an error, sets ok to false, substitutes a null
    /// entry and moves on to the next attribute. The object is built and registered even when ok is
    /// false.
    /// </summary>
    public static (bool, IfcBase) TryHeatExchangerFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool ok = true;

      string str;
      Entry<IfcId> ownerHistory_2;
      // A missing trailing attribute reads as "$", the STEP null marker. With five items in data,
      // indexes 5 to 8 all parse from "$".
      str = data.Count>1? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out ownerHistory_2)) 
      {
        ok = false;
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      Entry<IfcId> name_3;
      str = data.Count>2? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out name_3)) 
      {
        ok = false;
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      Entry<IfcId> description_4;
      str = data.Count>3? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out description_4)) 
      {
        ok = false;
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      Entry<IfcId> objectType_5;
      str = data.Count>4? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out objectType_5)) 
      {
        ok = false;
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      Entry<IfcId> objectPlacement_6;
      str = data.Count>5? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out objectPlacement_6)) 
      {
        ok = false;
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      Entry<IfcId> representation_7;
      str = data.Count>6? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out representation_7)) 
      {
        ok = false;
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      Entry<IfcId> tag_8;
      str = data.Count>7? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out tag_8)) 
      {
        ok = false;
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      Entry<IfcHeatExchangerTypeEnum> predefinedType_9;
      str = data.Count>8? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out predefinedType_9)) 
      {
        ok = false;
        // Unlike the id attributes, a failed enum parse falls back to the NULL enum member with a
        // null entry state.
        Messages.Handle( Messages.Type.Error, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcHeatExchangerTypeEnum> from " + str);
        predefinedType_9 = new Entry<IfcHeatExchangerTypeEnum>(DataEntry.Null, IfcHeatExchangerTypeEnum.NULL);
      }


      // The object is constructed whether or not parsing succeeded, so the caller must check the
      // flag to tell a clean parse from a partial one.
      return (ok, new IfcHeatExchanger( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    public override string ToString()
    { 
      // Writes the attributes in STEP order. Name, Description, ObjectType and Tag are written
      // with SelectToIfcString, which is given the database, while the other attributes use
      // ToIfcString.
      return  
        IfcId.ToIfcString() + "= IFCHEATEXCHANGER(" +
        GlobalId.ToIfcString() + "," +
        OwnerHistory.ToIfcString() + "," +
        Name.SelectToIfcString(Database) + "," +
        Description.SelectToIfcString(Database) + "," +
        ObjectType.SelectToIfcString(Database) + "," +
        ObjectPlacement.ToIfcString() + "," +
        Representation.ToIfcString() + "," +
        Tag.SelectToIfcString(Database) + "," +
        PredefinedType.ToIfcString() + ");";
    }

    /// <summary>
    /// Returns a new element with the same id and guid and only placement and representation
    /// replaced, which the constructor stores in place of this one; a null id becomes a null entry, not a value.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      // The unchanged attributes are passed as they are, and the public constructor recomputes the
      // content hash with the new placement and representation.
      var onceMore = new IfcHeatExchanger(
        Database, 
        IfcId, 
        GlobalId, 
        OwnerHistory, 
        Name, 
        Description, 
        ObjectType, 
        new Entry<IfcId>( objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), 
        new Entry<IfcId>( representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), 
        Tag, 
        PredefinedType );

      return onceMore;
    }

    /// <summary>
    /// Adds no ids of its own, because the only attribute declared here is an enum.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
    // Every id, including this record's own, is translated through map. GlobalId and
    // PredefinedType pass through unchanged. The public constructor then registers the copy in the
    // other database.
    var IfcId_copy = IfcId.IfcIdCopy(map);
    var OwnerHistory_copy = OwnerHistory.IfcIdCopy(map);
    var Name_copy = Name.IfcIdCopy(map);
    var Description_copy = Description.IfcIdCopy(map);
    var ObjectType_copy = ObjectType.IfcIdCopy(map);
    var ObjectPlacement_copy = ObjectPlacement.IfcIdCopy(map);
    var Representation_copy = Representation.IfcIdCopy(map);
    var Tag_copy = Tag.IfcIdCopy(map);
    var target = new IfcHeatExchanger( other, IfcId_copy, GlobalId, OwnerHistory_copy, Name_copy, Description_copy, ObjectType_copy, ObjectPlacement_copy, Representation_copy, Tag_copy, PredefinedType);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
    {
      // An entry already in map means this record was copied earlier, so a repeat visit does
      // nothing.
      if( !map.ContainsKey(IfcId) )
      {
      // The referenced entities are spawned first so that their target-side ids are known before
      // the hash and the constructor need them.
      var OwnerHistory_spawn = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
      var Name_spawn = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
      var Description_spawn = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
      var ObjectType_spawn = ObjectType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
      var ObjectPlacement_spawn = ObjectPlacement.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
      var Representation_spawn = Representation.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
      var Tag_spawn = Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);

      // The original guid is kept only if the target does not already use it. Otherwise the target
      // supplies a new guid.
      var changedGuid = target.GetIfcIdForGuid(GlobalId)==null ? GlobalId : target.SpawnGuid();
      var contentHash = ComputeContentHash( Name_spawn, Description_spawn, ObjectType_spawn, ObjectPlacement_spawn, Representation_spawn, Tag_spawn, PredefinedType );
      // The probe has a null database and a null id and goes through the private constructor, so
      // it is never registered. It only asks the target which existing ids might match this
      // content.
      IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcHeatExchanger(null, IfcId.Null, changedGuid, OwnerHistory_spawn, Name_spawn, Description_spawn, ObjectType_spawn, ObjectPlacement_spawn, Representation_spawn, Tag_spawn, PredefinedType, contentHash));
      if( existing != null )
      {
        // Candidates are tried in ascending id order, so when several match, the lowest id is
        // reused.
        foreach( var test in existing.OrderBy(x=>x.Id) )
        {
          var testObject = (IfcHeatExchanger)target.GetObject(test);
          // Compares this source record, with its own add-on map, against the candidate, using the
          // target's add-on map.
          if( DeepEquals( thisAddOns, testObject, targetAddOns, false ) )
          {
            // When a match is found, the existing target entity stands in for this record and no
            // new entity or add-ons are created.
            map.Add( IfcId, test );
            return;
          }
        }
      }

      // No match was found, so a new entity is created with id one above the target maximum. It
      // reuses the hash already computed and is then registered explicitly.
      var spawned = new IfcHeatExchanger( target, new IfcId( target.MaxIfcId() + 1), changedGuid, OwnerHistory_spawn, Name_spawn, Description_spawn, ObjectType_spawn, ObjectPlacement_spawn, Representation_spawn, Tag_spawn, PredefinedType, contentHash);
      spawned.AddToDatabase();
      // The mapping is recorded before the add-ons are spawned, so it is already present while
      // they run.
      map.Add( IfcId, spawned.IfcId );

      // The add-ons are the ids listed under this record in thisAddOns. Each is looked up in the
      // source database, any that are not found are skipped, and each is spawned with the new
      // entity's id as its hook.
      if( thisAddOns.TryGetValue( IfcId, out List<IfcId> addOn ) )
      {
        if( addOn!=null )
        {
          foreach( var dependent in addOn.Select( id => Database.GetObject(id) ).Where( x => x != null ) )
          {
            dependent.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, spawned.IfcId );
          }
        }
      }
      }
    }

    /// <summary>
    /// Does nothing for this class, which matches AddOnTo returning no hosts.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Adds the GlobalId and OwnerHistory checks on top of SameContent, so two records can share
    /// content yet differ in data.
    /// </summary>
    public override bool SameData( IIfcBase item)
    {
      if(item is IfcHeatExchanger cast) return (GlobalId == cast.GlobalId) && (OwnerHistory == cast.OwnerHistory) && SameContent( cast );
      return false;
    }

    public override bool SameContent( IIfcBase item)
    {
      // Compares exactly the attributes that ComputeContentHash covers.
      if(item is IfcHeatExchanger cast) return (Name == cast.Name) && (Description == cast.Description) && (ObjectType == cast.ObjectType) && (ObjectPlacement == cast.ObjectPlacement) && (Representation == cast.Representation) && (Tag == cast.Tag) && (PredefinedType == cast.PredefinedType);
      return false;
    }

    private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9)
    {
      // The attributes go in the same order as the constructor parameters. Changing that order
      // changes every stored hash.
      var hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(objectType_5);
      hash.Add(objectPlacement_6);
      hash.Add(representation_7);
      hash.Add(tag_8);
      // The entry state byte is always added, and the value byte only when a value is present. A
      // null entry and a set value therefore hash differently.
      hash.Add((byte)predefinedType_9.Data);
      if( predefinedType_9.Data == DataEntry.Value ) hash.Add( (byte)predefinedType_9.Value );
      return hash.Inverse;
    }



    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes what the referenced entities contain rather than their raw ids. Equal structures held
    /// in different databases can therefore hash the same even though their ids differ.
    /// </summary>
    public override UInt32 DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();

      hash.AddDeepHash(Database, Name, addOns);
      hash.AddDeepHash(Database, Description, addOns);
      hash.AddDeepHash(Database, ObjectType, addOns);
      hash.AddDeepHash(Database, ObjectPlacement, addOns);
      hash.AddDeepHash(Database, Representation, addOns);
      hash.AddDeepHash(Database, Tag, addOns);
      hash.Add( (byte)PredefinedType.Data );
      if( PredefinedType.Data == DataEntry.Value ) hash.Add( (byte)PredefinedType.Value );
      // When there is no add-on map, or no entry for this id, the link is null and that null is
      // what gets hashed.
      var addOnLink = (addOns != null && addOns.TryGetValue( IfcId, out var link)) ? link : null;
      // The add-on set is folded in as one value, so two records whose add-ons differ hash
      // differently.
      hash.Add( Database.DeepHashExpressSet(  addOnLink, addOns, true ) );

      return hash.Inverse;
    }


    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Returns false for null or for any other class before comparing attributes.
      if( item == null ) return false; 
      if( item is not IfcHeatExchanger cast ) return false;

      // The attributes are compared by following references across both databases, in the same
      // order as DeepHash. The first mismatch ends the check.
      if( !Database.DeepEquals( Name, thisAddOns, cast.Database, cast.Name, itemAddOns ) ) return false;
      if( !Database.DeepEquals( Description, thisAddOns, cast.Database, cast.Description, itemAddOns ) ) return false;
      if( !Database.DeepEquals( ObjectType, thisAddOns, cast.Database, cast.ObjectType, itemAddOns ) ) return false;
      if( !Database.DeepEquals( ObjectPlacement, thisAddOns, cast.Database, cast.ObjectPlacement, itemAddOns ) ) return false;
      if( !Database.DeepEquals( Representation, thisAddOns, cast.Database, cast.Representation, itemAddOns ) ) return false;
      if( !Database.DeepEquals( Tag, thisAddOns, cast.Database, cast.Tag, itemAddOns ) ) return false;
      // The enum is compared directly because it references nothing.
      if( PredefinedType != cast.PredefinedType ) return false;
      var addOnLink = (thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var link)) ? link : null;
      var castAddOnLink = (itemAddOns != null && itemAddOns.TryGetValue( cast.IfcId, out var castLink)) ? castLink : null;
      // The add-on links are resolved the same way as in DeepHash, with null when there is no
      // entry, and the two sets are compared last.
      return Database.DeepEqualsExpressSet(  addOnLink, thisAddOns, cast.Database, castAddOnLink, itemAddOns, true );
    }
  }
}
