/*
 * Represents a tube bundle device entity in an IfcDatabase, identified by its GlobalId, and
 * handles its creation, STEP-text import and export, copying and comparison. The public
 * constructor hashes the seven content attributes, leaving out GlobalId and OwnerHistory, and
 * registers the object. Spawn rejects a guid the database already holds rather than reusing
 * matching content. SameData adds GlobalId and OwnerHistory to SameContent, while the content
 * hash, DeepHash and DeepEquals cover only the content attributes, with the deep forms following
 * references into their databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
   public sealed class IfcTubeBundle : IfcEnergyConversionDevice
   {
      public sealed override IfcClassId ClassId() { return IfcClassId.IfcTubeBundle; }
      /// <summary>
      /// Stored as an Entry, so a failed import leaves a Null state with the NULL enum.
      /// </summary>
      public readonly Entry<IfcTubeBundleTypeEnum> PredefinedType;
  
      /// <summary>
      /// The content hash leaves out globalId_1 and ownerHistory_2, so two bundles that differ only
      /// there share it; AddToDatabase runs after all fields are set.
      /// </summary>
      public IfcTubeBundle(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8,Entry<IfcTubeBundleTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }
      /// <summary>
      /// Sets the field only; registration is left to the public constructor.
      /// </summary>
      private IfcTubeBundle(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8,Entry<IfcTubeBundleTypeEnum> predefinedType_9,uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { PredefinedType = predefinedType_9; }
      
      /// <summary>
      /// Guid uniqueness is enforced by throwing before anything is built. No content lookup is
      /// done, so identical bundles with different guids are both added. The new object takes
      /// MaxIfcId()+1 and is registered by the public constructor.
      /// </summary>
      public static IfcTubeBundle Spawn(IfcDatabase db,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8,Entry<IfcTubeBundleTypeEnum> predefinedType_9)
      {if(db.GetIfcIdForGuid(globalId_1).HasValue)throw(new Exception("IfcTubeBundle.Spawn : database already contains guid "+globalId_1.IfcGuid));
      IfcTubeBundle r = new IfcTubeBundle(db,new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      return r;}

      /// <summary>
      /// The guid arrives already parsed, so data[0] is skipped: ownerHistory_2 comes from data[1]
      /// and predefinedType_9 from data[8]. Missing positions read as "$". Each failure logs an
      /// error, clears the flag and substitutes a Null entry, and the object is created and added
      /// regardless.
      /// </summary>
      public static (bool,IfcBase) TryTubeBundleFromIfcString(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,List<string> data)
       {    string st;
            bool k = true;
            st = data.Count>1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> ownerHistory_2)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+st); ownerHistory_2 =new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
            st = data.Count>2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> name_3)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+st); name_3 =new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
            st = data.Count>3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> description_4)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+st); description_4 =new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
            st = data.Count>4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> objectType_5)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+st); objectType_5 =new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
            st = data.Count>5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> objectPlacement_6)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+st); objectPlacement_6 =new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
            st = data.Count>6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> representation_7)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+st); representation_7 =new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
            st = data.Count>7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> tag_8)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+st); tag_8 =new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
            st = data.Count>8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcTubeBundleTypeEnum> predefinedType_9)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTubeBundleTypeEnum> from "+st); predefinedType_9 =new Entry<IfcTubeBundleTypeEnum>(DataEntry.Null,IfcTubeBundleTypeEnum.NULL); }
            return (k,new IfcTubeBundle(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));}

      public override string ToString()
      {
         // Writes the guid first and the rest in import order; Name, Description, ObjectType and
         // Tag go through SelectToIfcString with the database.
         return ImportIO.ToIfcString(IfcId) + "= IFCTUBEBUNDLE(" +global::ImportIO.ToIfcString(GlobalId)  + "," +ImportIO.ToIfcString(OwnerHistory) + "," +ImportIO.SelectToIfcString(Name,Database) + "," +ImportIO.SelectToIfcString(Description,Database) + "," +ImportIO.SelectToIfcString(ObjectType,Database)  + "," +ImportIO.ToIfcString(ObjectPlacement) + "," +ImportIO.ToIfcString(Representation) + "," +ImportIO.SelectToIfcString(Tag,Database) + "," +ImportIO.ToIfcString(PredefinedType) + ");";
      }

      /// <summary>
      /// Returns only the base class list, since PredefinedType holds no reference.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         return base.ReferencedIfcIds();
      }

    public sealed override void AddCopyTo(Dictionary<IfcId,IfcId> map,IfcDatabase other)
    {var id=SharedExtensions.IfcIdCopy(IfcId,map);var n1=OwnerHistory.IfcIdCopy(map);var n2=Name.IfcIdCopy(map);var n3=Description.IfcIdCopy(map);var n4=ObjectType.IfcIdCopy(map);var n5=ObjectPlacement.IfcIdCopy(map);var n6=Representation.IfcIdCopy(map);var n7=Tag.IfcIdCopy(map);
      IfcTubeBundle t = new IfcTubeBundle(other, id, GlobalId, n1, n2, n3, n4, n5, n6, n7, PredefinedType);
    }

      /// <summary>
      /// Stricter than SameContent: the guid and owner history must match too, so the same content
      /// under another guid is not the same data.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
      if (item is null) return false;
      if (((item as IfcTubeBundle) is var it) && it is not null)
      return (
      (GlobalId==it.GlobalId)
      &&
      (OwnerHistory==it.OwnerHistory))
      &&SameContent(it);
      return false;
      }
   /// <summary>
   /// Compares the seven content attributes, with references compared by id.
   /// </summary>
   public override bool SameContent(IIfcBase item)
   {
      if (item is null) return false;
      if (((item as IfcTubeBundle) is var it) && it is not null)
      return
      (Name==it.Name)
      &&
      (Description==it.Description)
      &&
      (ObjectType==it.ObjectType)
      &&
      (ObjectPlacement==it.ObjectPlacement)
      &&
      (Representation==it.Representation)
      &&
      (Tag==it.Tag)
      &&
      (PredefinedType==it.PredefinedType);
      return false;}
    /// <summary>
    /// CRC32 over the content attributes in declaration order; unlike the profile hash, the enum
    /// comes last and contributes its value byte only in the Value state.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8,Entry<IfcTubeBundleTypeEnum> predefinedType_9)
    {  Crc32 c=new Crc32();ImportIO.Add(c,name_3);ImportIO.Add(c,description_4);ImportIO.Add(c,objectType_5);ImportIO.Add(c,objectPlacement_6);ImportIO.Add(c,representation_7);ImportIO.Add(c,tag_8);c.Add((byte)predefinedType_9.Data);if(predefinedType_9.Data==DataEntry.Value)c.Add((byte)predefinedType_9.Value); return c.Inverse; }

    /// <summary>
    /// Empty, because a tube bundle attaches itself to no other entity as an add-on.
    /// </summary>
    public sealed override IEnumerable<IfcId> AddOnTo()
    {return Enumerable.Empty<IfcId>();}

    /// <summary>
    /// Hashes the targets of the six reference attributes, then the enum, then this object's add-on
    /// set. GlobalId and OwnerHistory are left out, so copies with new guids can hash alike.
    /// </summary>
    public sealed unsafe override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
    {
      Crc32 c = new Crc32();
      ImportDeepComparison.AddDeepHash(c,Database,Name,addOns);
      ImportDeepComparison.AddDeepHash(c,Database,Description,addOns);
      ImportDeepComparison.AddDeepHash(c,Database,ObjectType,addOns);
      ImportDeepComparison.AddDeepHash(c,Database,ObjectPlacement,addOns);
      ImportDeepComparison.AddDeepHash(c,Database,Representation,addOns);
      ImportDeepComparison.AddDeepHash(c,Database,Tag,addOns);
      c.Add((byte)PredefinedType.Data);if(PredefinedType.Data==DataEntry.Value)c.Add((byte)PredefinedType.Value);
      var ao= (addOns!=null && addOns.TryGetValue(IfcId,out var ao2))?ao2:null;
      c.Add( SharedDeepComparison.DeepHashExpressSet(Database,ao,addOns,true));
      return c.Inverse;
    }

    /// <summary>
    /// Runs the same checks as DeepHash in the same order, resolving each side in its own database
    /// and add-on map; returns false at the first difference.
    /// </summary>
    public sealed unsafe override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
    {
      if(item is null)return false;if(!(item is IfcTubeBundle it))return false;
      if(!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,it.Database,it.Name,itemAddOns))return false;
      if(!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,it.Database,it.Description,itemAddOns))return false;
      if(!ImportDeepComparison.DeepEquals(Database,ObjectType,thisAddOns,it.Database,it.ObjectType,itemAddOns))return false;
      if(!ImportDeepComparison.DeepEquals(Database,ObjectPlacement,thisAddOns,it.Database,it.ObjectPlacement,itemAddOns))return false;
      if(!ImportDeepComparison.DeepEquals(Database,Representation,thisAddOns,it.Database,it.Representation,itemAddOns))return false;
      if(!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,it.Database,it.Tag,itemAddOns))return false;
      if(PredefinedType!=it.PredefinedType)return false;
      var thisAo = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out var thisAo2))?thisAo2:null;
      var itemAo = (itemAddOns!=null && itemAddOns.TryGetValue(it.IfcId,out var itemAo2))?itemAo2:null;
      if(!SharedDeepComparison.DeepEqualsExpressSet(Database,thisAo,thisAddOns,it.Database,itemAo,itemAddOns,true))return false;
      return true;
    }
   }
}
