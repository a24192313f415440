/*
 * Holds a duct segment record stored in an IfcDatabase and handles building it, parsing it from a
 * STEP attribute list, writing it back as a STEP line, and copying it into another database. Each
 * instance has an IfcId, a GlobalId, references to other records as Entry<IfcId>, and an optional
 * PredefinedType enum entry. A CRC32 content hash over every attribute except GlobalId and
 * OwnerHistory is computed at construction. SpawnDeepCopyTo uses that hash, together with DeepHash
 * and DeepEquals, to reuse a matching record in the target database instead of creating a
 * duplicate. The public constructor registers the object through AddToDatabase, while the private
 * one does not.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Obtevia;


namespace NotIfc.Ifc4
{
  //ENTITY IfcDuctSegment
   //SUBTYPE OF (IfcFlowSegment);
    /// <summary>
    ///  An IfcDuctSegment indicates a segment of the duct part of a ventilation system. It is used where this functional element is also used semantically.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI: A duct segment is the elementary physical segment of the ducting network. Ducts are assumed to be permanently homogenous in that they have the same cross-section and properties throughout, and thus their physical properties are homogenous.</para>
    /// </remarks>
    public sealed class IfcDuctSegment : IfcFlowSegment
  {
    /// <summary>
    /// An optional enum entry: its Data flag says whether a value is present, and it is compared
    /// and hashed directly instead of being resolved through the database.
    /// </summary>
    public readonly Entry<IfcDuctSegmentTypeEnum> PredefinedType; // OPTIONAL  
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcDuctSegment;
    }
    /// <summary>
    /// Computes the content hash from the attributes first, then passes it to the private
    /// constructor, which stores the fields. Only after that are the object and its hash added to
    /// the database.
    /// </summary>
    public IfcDuctSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      // Registration happens here and not in the private constructor, so probe instances and
      // deep-copy targets can be built without being added.
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the object, which lets SpawnDeepCopyTo build a throwaway candidate with a
    /// null database and IfcId.Null for lookup.
    /// </summary>
    private IfcDuctSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Creates a new record in db with the next free id. The GlobalId must not already be present
    /// in db.
    /// </summary>
    public static IfcDuctSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9 )
    {
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcDuctSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The id is one above the current maximum, so a database whose highest id is 41 gets id 42.
      return new IfcDuctSegment(db, new IfcId(db.MaxIfcId() + 1),  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9 );
    }
    /// <summary>
    /// Parses the attribute list of a STEP entity line. Index 0 is not read, because the global id
    /// comes in already parsed, so indices 1 to 8 map to OwnerHistory through PredefinedType.
    /// </summary>
    public static (bool, IfcBase) TryDuctSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool ok = true;
      // A missing trailing attribute is read as "$", the STEP null. For example, if data.Count is
      // 5, indices 5 to 8 are all parsed as "$".
      string s = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(s, out ownerHistory_2 ))
      {
        // A parse failure does not stop the import: it logs a warning, clears ok, and substitutes
        // a null entry so that the object can still be built.
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s, out name_3 ))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s, out description_4 ))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(s, out objectType_5 ))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 5 ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(s, out objectPlacement_6 ))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 6 ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(s, out representation_7 ))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 7 ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(s, out tag_8) )
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 8 ? data[8] : "$";
      Entry<IfcDuctSegmentTypeEnum> predefinedType_9;
      // The enum is parsed with its own overload, and on failure it falls back to
      // IfcDuctSegmentTypeEnum.NULL with the Null flag.
      if (!ImportIO.TryFromIfcString(s, out predefinedType_9 ))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, "IfcDuctSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDuctSegmentTypeEnum> from " + s);
        predefinedType_9 = new Entry<IfcDuctSegmentTypeEnum>(DataEntry.Null, IfcDuctSegmentTypeEnum.NULL);
      }
      // The object is built and registered through the public constructor even when ok is false.
      // This way the caller gets both the partial record and the failure flag.
      return (ok, new IfcDuctSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    public override string ToString()
    {
      // Attributes that may hold a select value are written through SelectToIfcString with the
      // database, while plain references and the enum use ToIfcString.
      return IfcId.ToIfcString() + "= IFCDUCTSEGMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
    }

    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      // Builds a replacement with the same IfcId and GlobalId but new placement and representation
      // references. An IfcId.Null argument becomes a Null entry and any other id becomes a Value
      // entry.
      return new IfcDuctSegment(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // PredefinedType is an enum and holds no reference, so this type adds no ids beyond those
      // the base class reports.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this object's own, is translated through map, while GlobalId and
      // PredefinedType are carried over unchanged. Construction registers the copy in other.
      var newId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      new IfcDuctSegment(other, newId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
      IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // If this object was already copied, for example because several records share it, it is not
      // copied again, and map keeps its first target id.
      if (map.ContainsKey(IfcId))
        return;
      // Referenced records are spawned first, because their target ids are needed for the content
      // hash and the duplicate lookup below.
      var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // A GlobalId that already exists in the target is replaced with a freshly spawned one, so
      // the copy does not clash.
      var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;

      var hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
      // The probe is built with the private constructor, so it is never registered. ExistingIfcId
      // returns the target ids whose stored content matches it, or null when there are none.
      var candidate = target.ExistingIfcId(new IfcDuctSegment(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash));
      if (candidate != null)
        foreach (var c in candidate.OrderBy(x => x.Id))
        {
          var o = (IfcDuctSegment)target.GetObject(c);
          // A content match alone is not enough: DeepEquals also compares the referenced records
          // and the attached add-ons before the existing record is mapped.
          if (DeepEquals(thisAddOns, o, targetAddOns))
          {
            map.Add(IfcId, c);
            return;
          }
        }
      // No equal record exists, so a new one is created with the next free id. Because the private
      // constructor does not register it, AddToDatabase is called explicitly.
      var copy = new IfcDuctSegment(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
      copy.AddToDatabase();
      map.Add(IfcId, copy.IfcId);
      // Add-ons attached to this object in the source are spawned into the target and hooked to
      // the copy's new id.
      if(thisAddOns.TryGetValue(IfcId, out var ids) && ids != null)
        foreach(var addOn in ids.Select(id => Database.GetObject(id)).Where(x => x != null))
          addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
    }

    /// <summary>
    /// Left empty because AddOnTo yields nothing for this type, so it is never spawned as another
    /// record's add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// SameData additionally requires an equal GlobalId and OwnerHistory. SameContent compares only
    /// the attributes that ComputeContentHash covers.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if(item is IfcDuctSegment o)
        return GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent(o);
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcDuctSegment o)
        return Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ObjectPlacement == o.ObjectPlacement && 
          Representation == o.Representation && Tag == o.Tag && PredefinedType == o.PredefinedType;
      return false;
    }

    /// <summary>
    /// The order of the attributes fixes the hash value, so it must match wherever the hash is
    /// compared.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9)
    {
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, objectType_5);
      ImportIO.Add(hash, objectPlacement_6);
      ImportIO.Add(hash, representation_7);
      ImportIO.Add(hash, tag_8);
      // The presence flag is always hashed, but the enum value only when it is set. As a result,
      // two null entries hash the same whatever their stored Value is.
      hash.Add((byte)predefinedType_9.Data);
      if(predefinedType_9.Data == DataEntry.Value)
        hash.Add((byte)predefinedType_9.Value);
      
      return hash.Inverse;
    }

    /// <summary>
    /// A duct segment does not attach itself as an add-on to any other record.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike the content hash, this follows each reference into the database and includes the
    /// record's add-ons, so equal structures in different databases hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
    {
      Crc32 hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      hash.Add((byte)PredefinedType.Data);
      if(PredefinedType.Data == DataEntry.Value)
        hash.Add((byte)PredefinedType.Value);
      
      // When addOns is null or has no entry for this id, a null list is passed on as the add-on
      // set.
      var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var i) ? i : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
    {
      // The checks return false at the first attribute that differs. Each reference is compared by
      // walking into its own database on both sides.
      if (item == null)
        return false;
      if(!(item is IfcDuctSegment o))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
        return false;
      if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
        return false;
      // The enum entries are compared directly, flag and value together, with no database lookup.
      if(PredefinedType != o.PredefinedType)
        return false;
      
      // The add-on lists of both objects are looked up by their own ids, with null when none are
      // recorded, and are then compared as sets.
      var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var u0)) ? u0 : null;
      var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var u1)) ? u1 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, o.Database, itemAddOn, itemAddOns, true);
    }
  }
}
