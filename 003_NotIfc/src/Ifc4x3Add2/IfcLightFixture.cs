/*
 * Represents a light fixture, an object identified by a GUID that holds the standard object
 * attributes inherited from IfcFlowTerminal plus an optional predefined type. Fixtures are created
 * through the public constructor, through Spawn, which refuses a GUID already in the database, or
 * through the IFC string parser. Every construction path registers the object. The content hash
 * and SameContent cover the name through predefined type attributes, but not GlobalId or
 * OwnerHistory. SameData adds those two attributes on top. DeepHash and DeepEquals examine the
 * same attributes, passing the databases and add-on maps so that referenced objects, not just id
 * numbers, take part, and then compare the fixture's own add-on lists.
 */
namespace NotIfc.Ifc4x3Add2
{
  using global::System;
  using System.Linq;
  using System.Collections.Generic;
  using Obtevia;
  using NotIfc;

  public sealed class IfcLightFixture : IfcFlowTerminal
  {
    /// <summary>
    /// The attribute is optional, so the Entry's Data tag tells whether a value is present. The
    /// hash, the parser fallback and the comparisons all go through that tag.
    /// </summary>
    public readonly Entry<IfcLightFixtureTypeEnum> PredefinedType; // Optional attribute

    public override IfcClassId ClassId() { return IfcClassId.IfcLightFixture; }
    
    /// <summary>
    /// The public constructor hashes everything from name_3 onward and then registers the object.
    /// globalId_1 and ownerHistory_2 are passed to the base class but are left out of the hash.
    /// </summary>
    public IfcLightFixture( IfcDatabase database,
                            IfcId id,
                            QGuid globalId_1,
                            Entry<IfcId> ownerHistory_2,
                            Entry<IfcId> name_3,
                            Entry<IfcId> description_4,
                            Entry<IfcId> objectType_5,
                            Entry<IfcId> objectPlacement_6,
                            Entry<IfcId> representation_7,
                            Entry<IfcId> tag_8,
                            Entry<IfcLightFixtureTypeEnum> predefinedType_9)
      : this( database, 
        id, 
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        predefinedType_9,
        ComputeContentHash( name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        predefinedType_9)) 
    {
      // Registration runs only after the base and own fields are set, so the database sees the
      // finished object.
      AddToDatabase();    
    }

    /// <summary>
    /// The private constructor only forwards the inherited attributes and the hash to
    /// IfcFlowTerminal and stores the predefined type. It does not register the object.
    /// </summary>
    private IfcLightFixture(IfcDatabase database,
                            IfcId id,
                            QGuid globalId_1,
                            Entry<IfcId> ownerHistory_2,
                            Entry<IfcId> name_3,
                            Entry<IfcId> description_4,
                            Entry<IfcId> objectType_5,
                            Entry<IfcId> objectPlacement_6,
                            Entry<IfcId> representation_7,
                            Entry<IfcId> tag_8,
                            Entry<IfcLightFixtureTypeEnum> predefinedType_9,
                            uint contentHash)
      : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
    {
      this.PredefinedType = predefinedType_9;
    }

    public static IfcLightFixture Spawn( IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcLightFixtureTypeEnum> predefinedType_9)
    {
      // Fixtures are identified by GUID, so Spawn does not look for equal content the way
      // value-only records do. Instead it rejects a GUID that is already present.
      var existing = db.GetIfcIdForGuid(globalId_1);
      if (existing.HasValue)
        throw new Exception( "IfcLightFixture.Spawn : database already contains guid " + globalId_1.IfcGuid );
      
      // The public constructor registers the fixture itself, so Spawn needs no separate add step.
      // The new id is one past the current maximum.
      var item = new IfcLightFixture( db, new IfcId( db.MaxIfcId() + 1 ), 
        globalId_1, 
        ownerHistory_2, 
        name_3, 
        description_4, 
        objectType_5, 
        objectPlacement_6, 
        representation_7, 
        tag_8, 
        predefinedType_9);
      return item;
    }
    
    /// <summary>
    /// The GUID arrives already parsed, so the data list is read from index 1 onward. Position 0 is
    /// never examined here.
    /// </summary>
    public static (bool,IfcBase) TryLightFixtureFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
      // Each missing position is treated as "$". For example, a list of five strings leaves
      // representation, tag and predefined type as parsed "$" values.
      string s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ s );
        // On a parse failure the attribute becomes a null entry, and parsing continues, so every
        // error in the line is logged.
        ownerHistory_2 =  new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ s );
        name_3 =  new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ s );
        description_4 =  new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ s );
        objectType_5 =  new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ s );
        objectPlacement_6 =  new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ s );
        representation_7 =  new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ s );
        tag_8 =  new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 8 ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcLightFixtureTypeEnum> predefinedType_9)) 
      {
        success = false;
        Messages.Handle( Messages.Type.Error, "IfcLightFixture " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcLightFixtureTypeEnum> from "+ s );
        // The enum fallback pairs a Null tag with the enum's NULL member.
        predefinedType_9 =  new Entry<IfcLightFixtureTypeEnum>(DataEntry.Null, IfcLightFixtureTypeEnum.NULL);
      }
      // The fixture is constructed and added to the database even when success is false.
      return ( success, new IfcLightFixture(database, id, globalId_1, 
        ownerHistory_2, 
        name_3, 
        description_4, 
        objectType_5, 
        objectPlacement_6, 
        representation_7, 
        tag_8, 
        predefinedType_9));
    }

    public override string ToString()
    {
      // Name, Description, ObjectType and Tag are written through SelectToIfcString, which also
      // receives the database. The other references and the enum are written directly.
      return ImportIO.ToIfcString(this.IfcId) + "= IFCLIGHTFIXTURE(" +
        global::ImportIO.ToIfcString(GlobalId) + "," +
        ImportIO.ToIfcString(OwnerHistory) + "," +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.SelectToIfcString(ObjectType, Database) + "," +
        ImportIO.ToIfcString(ObjectPlacement) + "," +
        ImportIO.ToIfcString(Representation) + "," +
        ImportIO.SelectToIfcString(Tag, Database) + "," +
        ImportIO.ToIfcString(PredefinedType) + 
      ");";
    }
    
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The only reference, the predefined type, is an enum and holds no object ids, so the
      // references are those of the base class.
      return base.ReferencedIfcIds();
    }                      

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id-valued attribute, including the fixture's own id, is translated through the same
      // map, so the copy points at the copied objects in the other database.
      var id = this.IfcId.IfcIdCopy(map);
      var ownerHistory_2_copy = this.OwnerHistory.IfcIdCopy(map);
      var name_3_copy = this.Name.IfcIdCopy(map);
      var description_4_copy = this.Description.IfcIdCopy(map);
      var objectType_5_copy = this.ObjectType.IfcIdCopy(map);
      var objectPlacement_6_copy = this.ObjectPlacement.IfcIdCopy(map);
      var representation_7_copy = this.Representation.IfcIdCopy(map);
      var tag_8_copy = this.Tag.IfcIdCopy(map);
      // The GUID and the predefined type are carried over unchanged. The public constructor
      // registers the copy in the other database.
      new IfcLightFixture(other, id,  this.GlobalId, 
        ownerHistory_2_copy, 
        name_3_copy, 
        description_4_copy, 
        objectType_5_copy, 
        objectPlacement_6_copy, 
        representation_7_copy, 
        tag_8_copy,
        PredefinedType);
    }  

    public override bool SameData( IIfcBase item)
    {   
      // Data equality requires the same GUID and owner history, and then the same content.
      if (item is IfcLightFixture item_IfcLightFixture)
        if (this.GlobalId == item_IfcLightFixture.GlobalId)
        if (this.OwnerHistory == item_IfcLightFixture.OwnerHistory)
        return this.SameContent(item_IfcLightFixture);
      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcLightFixture item_IfcLightFixture)
      {
        // These comparisons use the stored ids directly. Two fixtures that point at different but
        // equal objects are therefore not the same content.
        if ( this.Name != item_IfcLightFixture.Name)
          return false;
        if ( this.Description != item_IfcLightFixture.Description)
          return false;
        if ( this.ObjectType != item_IfcLightFixture.ObjectType)
          return false;
        if ( this.ObjectPlacement != item_IfcLightFixture.ObjectPlacement)
          return false;
        if ( this.Representation != item_IfcLightFixture.Representation)
          return false;
        if ( this.Tag != item_IfcLightFixture.Tag)
          return false;
        if ( PredefinedType != item_IfcLightFixture.PredefinedType)
          return false;
        return true;
      }
      return false;
    }    
    
    /// <summary>
    /// The hash covers exactly the attributes that SameContent compares, so equal content gives
    /// equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLightFixtureTypeEnum> predefinedType_9)
    {
      var crc = new Crc32();
      crc.Add( name_3 );
      crc.Add( description_4 );
      crc.Add( objectType_5 );
      crc.Add( objectPlacement_6 );
      crc.Add( representation_7 );
      crc.Add( tag_8 );
      // The Data tag is always hashed, but the enum value only when the tag is Value. A null entry
      // therefore hashes to the same result whatever value it happens to hold.
      crc.Add( (byte)predefinedType_9.Data );
      if (predefinedType_9.Data==DataEntry.Value) 
        crc.Add( (byte)predefinedType_9.Value );
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
    {
      var hash = new Crc32();
      // Add hash as value
      ImportDeepComparison.AddDeepHash( hash, Database, Name, addOns );// IfcId
      ImportDeepComparison.AddDeepHash( hash, Database, Description, addOns );// IfcId
      ImportDeepComparison.AddDeepHash( hash, Database, ObjectType, addOns );// IfcId
      ImportDeepComparison.AddDeepHash( hash, Database, ObjectPlacement, addOns );// IfcId
      ImportDeepComparison.AddDeepHash( hash, Database, Representation, addOns );// IfcId
      ImportDeepComparison.AddDeepHash( hash, Database, Tag, addOns );// IfcId
      // The enum is hashed the same way as in ComputeContentHash: the tag first, and the value
      // only when one is present.
      hash.Add( (byte)PredefinedType.Data );// IfcLightFixtureTypeEnum
      if (PredefinedType.Data==DataEntry.Value) 
        hash.Add( (byte)PredefinedType.Value );
      // Add hash as reference
      var thisAddOns = ( addOns != null && addOns.TryGetValue( this.IfcId, out List<IfcId> thisAddOns2) ) ? thisAddOns2 : null;
      // The fixture's own add-on list is found by its id, or is null when the map or the key is
      // missing, and is folded into the hash last.
      hash.Add( SharedDeepComparison.DeepHashExpressSet( this.Database, thisAddOns, addOns, true ) );// references
      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (item is IfcLightFixture item_IfcLightFixture)
      {
        // Each reference is compared across the two databases, with each side using its own add-on
        // map. The checks follow the same attribute order as DeepHash.
        if (!ImportDeepComparison.DeepEquals( this.Database, this.Name, thisAddOns, item_IfcLightFixture.Database, item_IfcLightFixture.Name, itemAddOns))// IfcId
          return false;
        if (!ImportDeepComparison.DeepEquals( this.Database, this.Description, thisAddOns, item_IfcLightFixture.Database, item_IfcLightFixture.Description, itemAddOns))// IfcId
          return false;
        if (!ImportDeepComparison.DeepEquals( this.Database, this.ObjectType, thisAddOns, item_IfcLightFixture.Database, item_IfcLightFixture.ObjectType, itemAddOns))// IfcId
          return false;
        if (!ImportDeepComparison.DeepEquals( this.Database, this.ObjectPlacement, thisAddOns, item_IfcLightFixture.Database, item_IfcLightFixture.ObjectPlacement, itemAddOns))// IfcId
          return false;
        if (!ImportDeepComparison.DeepEquals( this.Database, this.Representation, thisAddOns, item_IfcLightFixture.Database, item_IfcLightFixture.Representation, itemAddOns))// IfcId
          return false;
        if (!ImportDeepComparison.DeepEquals( this.Database, this.Tag, thisAddOns, item_IfcLightFixture.Database, item_IfcLightFixture.Tag, itemAddOns))// IfcId
          return false;
        // The enum is compared as an entry, so the tag and the value both take part.
        if (this.PredefinedType != item_IfcLightFixture.PredefinedType)
          return false;
        var thisAddOns2 = ( thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List<IfcId> thisAddOns3) ) ? thisAddOns3 : null;
        var itemAddOns2 = ( itemAddOns != null && itemAddOns.TryGetValue( item_IfcLightFixture.IfcId, out List<IfcId> itemAddOns3) ) ? itemAddOns3 : null;
        // After every attribute matches, the add-on lists stored under each fixture's id must also
        // be deep-equal.
        if (!SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOns2, thisAddOns, item_IfcLightFixture.Database, itemAddOns2, itemAddOns, true ))// references
          return false;
        return true;
      }
      return false;
    }
  }
}
