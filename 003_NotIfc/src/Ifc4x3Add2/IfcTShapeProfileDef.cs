/*
 * Holds the parameters of a T-shaped section profile as an entity in an IfcDatabase, and handles
 * its creation, text import and export, copying and comparison. Each shown construction passes a
 * hash from ComputeContentHash. The public constructor also registers the instance through
 * AddToDatabase, while the private one only builds it; Spawn uses the private one both for a
 * throwaway lookup probe and for the new record. Import reads twelve positional attribute strings
 * in the same order that ToString writes them. SameContent compares attribute values and reference
 * ids, while DeepHash and DeepEquals follow the two references into their databases and include
 * add-on sets.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
   public sealed class IfcTShapeProfileDef : IfcParameterizedProfileDef
   {
    /// <summary>
    /// Each of the nine dimension and slope attributes is an Entry&lt;double&gt;, which carries a
    /// DataEntry state beside the number; import stores state Null with value 0 when a field cannot
    /// be parsed.
    /// </summary>
    public readonly Entry<double> Depth;
		public readonly Entry<double> FlangeWidth;
		public readonly Entry<double> WebThickness;
		public readonly Entry<double> FlangeThickness;
		public readonly Entry<double> FilletRadius;
		public readonly Entry<double> FlangeEdgeRadius;
		public readonly Entry<double> WebEdgeRadius;
		public readonly Entry<double> WebSlope;
		public readonly Entry<double> FlangeSlope;
      public sealed override IfcClassId ClassId() { return IfcClassId.IfcTShapeProfileDef; }
    /// <summary>
    /// Builds and registers the profile: the content hash is computed from all twelve attributes
    /// before the private constructor runs, and AddToDatabase is called afterwards, so the object
    /// is fully populated when the database sees it. Import and AddCopyTo both come through here,
    /// so they always add to the database they are given.
    /// </summary>
    public IfcTShapeProfileDef(IfcDatabase database,IfcId id,Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> flangeEdgeRadius_9,Entry<double> webEdgeRadius_10,Entry<double> webSlope_11,Entry<double> flangeSlope_12)
      : this(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12)) { AddToDatabase(); }
    /// <summary>
    /// Fills the fields without registering; passing a null database here is how Spawn makes its
    /// lookup probe.
    /// </summary>
    private IfcTShapeProfileDef(IfcDatabase database,IfcId id,Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> flangeEdgeRadius_9,Entry<double> webEdgeRadius_10,Entry<double> webSlope_11,Entry<double> flangeSlope_12,uint contentHash)
      : base(database, id, profileType_1, profileName_2, position_3, contentHash) 
      {   Depth = depth_4;
		   FlangeWidth = flangeWidth_5;
		   WebThickness = webThickness_6;
		   FlangeThickness = flangeThickness_7;
		   FilletRadius = filletRadius_8;
		   FlangeEdgeRadius = flangeEdgeRadius_9;
		   WebEdgeRadius = webEdgeRadius_10;
		   WebSlope = webSlope_11;
		   FlangeSlope = flangeSlope_12;
      }
      /// <summary>
      /// Returns an existing profile with identical content instead of adding a duplicate. A probe
      /// carrying the hash is handed to ExistingIfcId; if it reports matches, the one with the
      /// smallest id is returned, so matches #12 and #7 give #7.
      /// </summary>
      public static IfcTShapeProfileDef Spawn(IfcDatabase db,Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> flangeEdgeRadius_9,Entry<double> webEdgeRadius_10,Entry<double> webSlope_11,Entry<double> flangeSlope_12)
      { uint hc = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12);
        var existingThining=db.ExistingIfcId(new IfcTShapeProfileDef(null,IfcId.Null, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12, hc));
        if (existingThining != null)
            return (IfcTShapeProfileDef)db.GetObject(new IfcId(existingThining.Select(x=>x.Id).Min()));
        // With no match, the new record takes the next free id (MaxIfcId 41 gives #42) and is
        // registered only after construction completes.
        IfcTShapeProfileDef r = new IfcTShapeProfileDef(db,new IfcId(db.MaxIfcId()+1), profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12,hc);
        r.AddToDatabase();
        return r;}

      /// <summary>
      /// Parses attributes from their STEP text, one list entry per attribute in declaration order.
      /// An index past the end of the list is read as "$", the unset marker, so short lists are
      /// tolerated. A failed parse logs an error, clears the success flag and substitutes a Null
      /// entry, so parsing continues and an object is still built and added to the database; the
      /// returned flag is the only sign of failure.
      /// </summary>
      public static (bool,IfcBase) TryTShapeProfileDefFromIfcString(IfcDatabase database,IfcId id,Obtevia.QGuid c,List<string> data)
       {    string st;
            bool k = true;
            st = data.Count>0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcProfileTypeEnum> profileType_1)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + st); profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
            st = data.Count>1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> profileName_2)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            st = data.Count>2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<IfcId> position_3)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            st = data.Count>3 ? data[3] : "$";
            // The numeric fallback is Null state with 0, so a failed depth differs from a written
            // 0 only by its state.
            if (!ImportIO.TryFromIfcString(st, out Entry<double> depth_4)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); depth_4 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> flangeWidth_5)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); flangeWidth_5 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> webThickness_6)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); webThickness_6 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> flangeThickness_7)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); flangeThickness_7 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> filletRadius_8)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); filletRadius_8 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> flangeEdgeRadius_9)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); flangeEdgeRadius_9 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> webEdgeRadius_10)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); webEdgeRadius_10 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> webSlope_11)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); webSlope_11 = new Entry<double>(DataEntry.Null, 0); }
            st = data.Count>11 ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(st, out Entry<double> flangeSlope_12)) { k = false; Messages.Handle(Messages.Type.Error, "IfcTShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + st); flangeSlope_12 = new Entry<double>(DataEntry.Null, 0); }
            return (k,new IfcTShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, flangeEdgeRadius_9, webEdgeRadius_10, webSlope_11, flangeSlope_12));}

      public override string ToString()
      {
         // Writes the same twelve attributes in the order the parser reads them, so the output can
         // be parsed back; ProfileName goes through SelectToIfcString with the database, and the
         // others are written from their entries alone.
         return ImportIO.ToIfcString(IfcId) + "= IFCTSHAPEPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + "," +ImportIO.SelectToIfcString(ProfileName,Database)  + "," +ImportIO.ToIfcString(Position) + "," +ImportIO.ToIfcString(Depth) + "," +ImportIO.ToIfcString(FlangeWidth) + "," +ImportIO.ToIfcString(WebThickness) + "," +ImportIO.ToIfcString(FlangeThickness) + "," +ImportIO.ToIfcString(FilletRadius) + "," +ImportIO.ToIfcString(FlangeEdgeRadius) + "," +ImportIO.ToIfcString(WebEdgeRadius) + "," +ImportIO.ToIfcString(WebSlope) + "," +ImportIO.ToIfcString(FlangeSlope) + ");";
      }

      /// <summary>
      /// The nine numeric attributes hold no references, so only what the base class reports is
      /// returned.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         return base.ReferencedIfcIds();
      }

    /// <summary>
    /// Rebuilds the profile in another database: its own id and the two reference attributes are
    /// translated through map, the numeric entries are reused, and the public constructor registers
    /// the copy in other.
    /// </summary>
    public sealed override void AddCopyTo(Dictionary<IfcId,IfcId> map,IfcDatabase other)
    {var id=SharedExtensions.IfcIdCopy(IfcId,map);var n1=ProfileName.IfcIdCopy(map);var n2=Position.IfcIdCopy(map);
      IfcTShapeProfileDef t = new IfcTShapeProfileDef(other, id, ProfileType, n1, n2, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, FlangeEdgeRadius, WebEdgeRadius, WebSlope, FlangeSlope);
    }

      /// <summary>
      /// This entity has no identity attributes beyond its content, so data equality is content
      /// equality.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
      return SameContent(item);
      }
   /// <summary>
   /// Returns false for null or any other class; otherwise it compares all twelve attributes, with
   /// references compared by id, not by the content they point to.
   /// </summary>
   public override bool SameContent(IIfcBase item)
   {
      if (item is null) return false;
      if (((item as IfcTShapeProfileDef) is var it) && it is not null)
      return
      (ProfileType==it.ProfileType)
      &&
      (ProfileName==it.ProfileName)
      &&
      (Position==it.Position)
      &&
      (Depth==it.Depth)
      &&
      (FlangeWidth==it.FlangeWidth)
      &&
      (WebThickness==it.WebThickness)
      &&
      (FlangeThickness==it.FlangeThickness)
      &&
      (FilletRadius==it.FilletRadius)
      &&
      (FlangeEdgeRadius==it.FlangeEdgeRadius)
      &&
      (WebEdgeRadius==it.WebEdgeRadius)
      &&
      (WebSlope==it.WebSlope)
      &&
      (FlangeSlope==it.FlangeSlope);
      return false;}
    /// <summary>
    /// Hashes the attributes in declaration order with CRC32. The profile type contributes its
    /// state byte and, only in the Value state, its value byte, so entries in a non-value state
    /// hash alike whatever enum they store. References enter as ids, so two profiles pointing to
    /// equal but separate positions hash differently here.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> flangeWidth_5,Entry<double> webThickness_6,Entry<double> flangeThickness_7,Entry<double> filletRadius_8,Entry<double> flangeEdgeRadius_9,Entry<double> webEdgeRadius_10,Entry<double> webSlope_11,Entry<double> flangeSlope_12)
    {  Crc32 c=new Crc32();c.Add((byte)profileType_1.Data);if(profileType_1.Data==DataEntry.Value)c.Add((byte)profileType_1.Value);ImportIO.Add(c,profileName_2);ImportIO.Add(c,position_3);ImportIO.Add(c,depth_4);ImportIO.Add(c,flangeWidth_5);ImportIO.Add(c,webThickness_6);ImportIO.Add(c,flangeThickness_7);ImportIO.Add(c,filletRadius_8);ImportIO.Add(c,flangeEdgeRadius_9);ImportIO.Add(c,webEdgeRadius_10);ImportIO.Add(c,webSlope_11);ImportIO.Add(c,flangeSlope_12); return c.Inverse; }

    /// <summary>
    /// Empty, because this entity attaches itself to no other as an add-on.
    /// </summary>
    public sealed override IEnumerable<IfcId> AddOnTo()
    {return Enumerable.Empty<IfcId>();}

    /// <summary>
    /// Works like ComputeContentHash, except that ProfileName and Position contribute the deep hash
    /// of the objects they refer to, looked up in this database with addOns. The hash of this
    /// object's own add-on set is appended last. If addOns is absent or has no entry for this id,
    /// the set passed is null.
    /// </summary>
    public sealed unsafe override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
    {
      Crc32 c = new Crc32();
      c.Add((byte)ProfileType.Data);if(ProfileType.Data==DataEntry.Value)c.Add((byte)ProfileType.Value);
      ImportDeepComparison.AddDeepHash(c,Database,ProfileName,addOns);
      ImportDeepComparison.AddDeepHash(c,Database,Position,addOns);
      ImportIO.Add(c,Depth);
      ImportIO.Add(c,FlangeWidth);
      ImportIO.Add(c,WebThickness);
      ImportIO.Add(c,FlangeThickness);
      ImportIO.Add(c,FilletRadius);
      ImportIO.Add(c,FlangeEdgeRadius);
      ImportIO.Add(c,WebEdgeRadius);
      ImportIO.Add(c,WebSlope);
      ImportIO.Add(c,FlangeSlope);
      var ao= (addOns!=null && addOns.TryGetValue(IfcId,out var ao2))?ao2:null;
      c.Add( SharedDeepComparison.DeepHashExpressSet(Database,ao,addOns,true));
      return c.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash check by check, using the other object's database and add-on map for its
    /// side; keep the two in step so that deep-equal objects hash alike. Returns false at the first
    /// difference, including a null item or another class.
    /// </summary>
    public sealed unsafe override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
    {
      if(item is null)return false;if(!(item is IfcTShapeProfileDef it))return false;
      if(ProfileType!=it.ProfileType)return false;
      if(!ImportDeepComparison.DeepEquals(Database,ProfileName,thisAddOns,it.Database,it.ProfileName,itemAddOns))return false;
      if(!ImportDeepComparison.DeepEquals(Database,Position,thisAddOns,it.Database,it.Position,itemAddOns))return false;
      if(Depth!=it.Depth)return false;
      if(FlangeWidth!=it.FlangeWidth)return false;
      if(WebThickness!=it.WebThickness)return false;
      if(FlangeThickness!=it.FlangeThickness)return false;
      if(FilletRadius!=it.FilletRadius)return false;
      if(FlangeEdgeRadius!=it.FlangeEdgeRadius)return false;
      if(WebEdgeRadius!=it.WebEdgeRadius)return false;
      if(WebSlope!=it.WebSlope)return false;
      if(FlangeSlope!=it.FlangeSlope)return false;
      var thisAo = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out var thisAo2))?thisAo2:null;
      var itemAo = (itemAddOns!=null && itemAddOns.TryGetValue(it.IfcId,out var itemAo2))?itemAo2:null;
      if(!SharedDeepComparison.DeepEqualsExpressSet(Database,thisAo,thisAddOns,it.Database,itemAo,itemAddOns,true))return false;
      return true;
    }
   }
}
