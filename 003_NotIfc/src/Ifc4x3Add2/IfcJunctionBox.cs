/*
 * Holds a junction box, derived from IfcFlowFitting with one extra attribute, PredefinedType, and
 * keeps it in an IfcDatabase. The content hash covers only the seven attributes from Name to
 * PredefinedType, leaving out the global id and owner history. SameContent, DeepHash and
 * DeepEquals use that same set, and SameData adds the two identity attributes. Objects are
 * identified by global id rather than merged by content: Spawn refuses a guid already present and
 * otherwise always creates a new registered object. The reader, AddCopyTo and ToString share one
 * positional attribute order.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;
using System;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcJunctionBox : IfcFlowFitting
  {
    readonly public Entry<IfcJunctionBoxTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcJunctionBox; }
    #region Constructors
    /// <summary>
    /// Hashes the content attributes, delegates to the private constructor and then registers the
    /// object. Unlike Spawn, it does not check whether the global id is already in use.
    /// </summary>
    public IfcJunctionBox(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, 
          name_3, description_4, objectType_5, objectPlacement_6,
          representation_7, tag_8, predefinedType_9,
          ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6,
          representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Sets PredefinedType and passes everything else, including the hash, to the base;
    /// registration is left to the public constructor.
    /// </summary>
    IfcJunctionBox(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1 ,ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7,
          tag_8, contentHash )
    {
      PredefinedType = predefinedType_9;
    }
    #endregion

    #region Handling duplicates
    /// <summary>
    /// Creates a box with the id one past the current maximum, e.g. 41 gives 42, and never returns
    /// an existing object. A guid already known to db throws before anything is created.
    /// </summary>
    public static IfcJunctionBox Spawn(IfcDatabase db, QGuid globalId_1,Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9)
    {
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new System.Exception($"IfcJunctionBox.Spawn : database already contains guid {globalId_1.IfcGuid}");

      return new IfcJunctionBox(db, new IfcId(db.MaxIfcId() + 1),globalId_1,ownerHistory_2, name_3, description_4, 
        objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    #endregion

    #region Read From Strings
    /// <summary>
    /// The global id arrives already parsed as globalId_1 while the strings keep their record
    /// positions, so reading starts at data[1] and data[0] is not used. Failures are logged,
    /// replaced by Null entries and clear ok, yet a registered object is still returned.
    /// </summary>
    public static (bool,IfcBase) TryJunctionBoxFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
    {
      var ok = true;
      string input;
      // Missing positions read as "$", e.g. with seven strings Tag and PredefinedType both parse
      // from "$".
      input = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if( ImportIO.TryFromIfcString(input, out ownerHistory_2) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      input = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if( ImportIO.TryFromIfcString(input, out name_3) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      input = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if( ImportIO.TryFromIfcString(input, out description_4) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      input = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if( ImportIO.TryFromIfcString(input, out objectType_5) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      input = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if( ImportIO.TryFromIfcString(input, out objectPlacement_6) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      input = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> representation_7;
      if( ImportIO.TryFromIfcString(input, out representation_7) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      input = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if( ImportIO.TryFromIfcString(input, out tag_8) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<IfcId> from {input}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      input = 8 < data.Count ? data[8] : "$";
      Entry<IfcJunctionBoxTypeEnum> predefinedType_9;
      if( ImportIO.TryFromIfcString(input, out predefinedType_9) == false)
      {
        ok = false;
        Messages.Handle(Obtevia.Messages.Type.Error, $"IfcJunctionBox {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcJunctionBoxTypeEnum> from {input}");
        predefinedType_9 = new Entry<IfcJunctionBoxTypeEnum>( DataEntry.Null, IfcJunctionBoxTypeEnum.NULL );
      }

      return (ok, new IfcJunctionBox(database, id,
        globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7,
        tag_8, predefinedType_9 ));
    }
    #endregion

    #region Methods from IIfcBase
    /// <summary>
    /// Writes GlobalId first and then the eight attributes in reader order; Name, Description,
    /// ObjectType and Tag use SelectToIfcString with Database, the rest plain ToIfcString.
    /// </summary>
    public override string ToString() =>
      $"{IfcId.ToIfcString()}= IFCJUNCTIONBOX(" +
        $"{GlobalId.ToIfcString()}," +
        $"{ImportIO.ToIfcString(OwnerHistory)}," +
        $"{ImportIO.SelectToIfcString(Name, Database)}," +
        $"{ImportIO.SelectToIfcString(Description, Database)}," +
        $"{ImportIO.SelectToIfcString(ObjectType, Database)}," +
        $"{ImportIO.ToIfcString(ObjectPlacement)}," +
        $"{ImportIO.ToIfcString(Representation)}," +
        $"{ImportIO.SelectToIfcString(Tag, Database)}," +
        $"{ImportIO.ToIfcString(PredefinedType)});";
    
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Remaps its own id and all seven references through map but keeps GlobalId, so the copy
    /// carries the same guid. The public constructor registers it in other without a guid check.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id1 = this.IfcId.IfcIdCopy( map);
      var b2 = OwnerHistory.IfcIdCopy( map);
      var c3 = Name.IfcIdCopy( map);
      var d4 = Description.IfcIdCopy( map);
      var e5 = ObjectType.IfcIdCopy( map);
      var f6 = ObjectPlacement.IfcIdCopy( map);
      var g7 = Representation.IfcIdCopy( map);
      var h8 = Tag.IfcIdCopy( map);

      new IfcJunctionBox(other,id1, GlobalId, b2, c3, d4, e5, f6, g7,h8, PredefinedType);
    }

    /// <summary>
    /// Identity comparison: GlobalId and OwnerHistory first, then content, so boxes equal in
    /// content but with different guids are SameContent but not SameData.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcJunctionBox other)) return false;
      if (GlobalId != other.GlobalId) return false;
      if (OwnerHistory != other.OwnerHistory) return false;

      return SameContent(other);
    }

    /// <summary>
    /// Compares references by id only, over the same seven attributes the content hash uses.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcJunctionBox other)) return false;
      return Name == other.Name &&
         Description == other.Description &&
         ObjectType == other.ObjectType &&
         ObjectPlacement == other.ObjectPlacement &&
         Representation == other.Representation &&
         Tag == other.Tag &&
         PredefinedType == other.PredefinedType;
    }
    /// <summary>
    /// Keep the set and order in step with SameContent; boxes differing only in GlobalId or
    /// OwnerHistory share a hash. PredefinedType adds its value byte only when its tag is
    /// DataEntry.Value.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9)
    {
      var crc = new Crc32();
      crc.Add( name_3);
      crc.Add( description_4);
      crc.Add( objectType_5);
      crc.Add( objectPlacement_6);
      crc.Add( representation_7);
      crc.Add( tag_8);
      crc.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_9.Value);
      return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    // leave IfcId out of the Hash
    public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
    {
      // Follows the six references through AddDeepHash and hashes PredefinedType as the content
      // hash does. It then mixes in the add-on set found under this id, or null when addOns is
      // null or has no entry. GlobalId and OwnerHistory do not contribute.
      var hash = new Crc32();
      hash.AddDeepHash( this.Database, Name, addOns);
      hash.AddDeepHash( this.Database, Description, addOns);
      hash.AddDeepHash( this.Database, ObjectType, addOns);
      hash.AddDeepHash( this.Database, ObjectPlacement, addOns);
      hash.AddDeepHash( this.Database, Representation, addOns);
      hash.AddDeepHash( this.Database, Tag, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        hash.Add((byte)PredefinedType.Value);
      var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisAddOnToId) ? thisAddOnToId : null;
      hash.Add(this.Database.DeepHashExpressSet( thisAddOns, addOns, true ));
      return hash.Inverse;
    }

    /// <summary>
    /// Checks the same attributes in the same order as DeepHash; keep both in step. References may
    /// live in different databases, and the add-on sets, each looked up in its own dictionary under
    /// its own id, are compared last.
    /// </summary>
    public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, 
      IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
    {
      if (item == null) return false;
      if (!(item is IfcJunctionBox other)) return false;
      if (!this.Database.DeepEquals( Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!this.Database.DeepEquals( Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!this.Database.DeepEquals( ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
      if (!this.Database.DeepEquals( ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
      if (!this.Database.DeepEquals( Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
      if (!this.Database.DeepEquals( Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
      if (PredefinedType != other.PredefinedType) return false;
      var thisAddOnToId = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnToId2) ? thisAddOnToId2 : null;
      var itemAddOnToId = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnToId2) ? itemAddOnToId2 : null;
      return this.Database.DeepEqualsExpressSet(thisAddOnToId, thisAddOns, other.Database, itemAddOnToId, itemAddOns, true);
    }


    #endregion
  } // class
} // namespace
