/*
 * Models a C-shaped profile with three inherited attributes (profile type, name and position) and
 * six double dimensions, all held as read-only entries. Instances reach a database in three ways:
 * the public constructor adds itself after computing a content hash; Spawn reuses a stored equal
 * instance or allocates the next free id; and the string parser builds one from nine tokens,
 * falling back to null entries. Two kinds of equality exist. SameContent and ComputeContentHash
 * compare referenced ids literally. DeepHash and DeepEquals follow ProfileName and Position
 * through their databases and also fold in the add-on list kept under this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591 // Disable missing comments

namespace NotIfc.Ifc2x3
{
  public sealed class IfcCShapeProfileDef : IfcParameterizedProfileDef
  {
    /// <summary>
    /// Depth is parsed from token 3, and the following dimensions take tokens 4 to 8 in declaration
    /// order; ToString writes them back in the same order.
    /// </summary>
    public readonly Entry<double> Depth;

    public readonly Entry<double> Width;

    public readonly Entry<double> WallThickness;

    public readonly Entry<double> Girth;

    public readonly Entry<double> InternalFilletRadius;

    public readonly Entry<double> CentreOfGravityInX;

    public override IfcClassId ClassId() { return IfcClassId.IfcCShapeProfileDef; }

    /** 
     * <summary>If id is null, assign new IfcId and make immutable.</summary>
     */
    public IfcCShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> width_5,Entry<double> wallThickness_6,Entry<double> girth_7,Entry<double> internalFilletRadius_8,Entry<double> centreOfGravityInX_9) : this(database, id, profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8, centreOfGravityInX_9, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8, centreOfGravityInX_9))
    {
      // Only this public constructor registers the object. The private constructor below does not,
      // which lets Spawn build a throwaway probe without storing it.
      AddToDatabase();
    }

    /** 
     * <summary>This is the only acceptable constructor for IfcCShapeProfileDef in a mutable IfcDatabase.</summary>
     */
    IfcCShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> width_5,Entry<double> wallThickness_6,Entry<double> girth_7,Entry<double> internalFilletRadius_8,Entry<double> centreOfGravityInX_9, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
    {
      // All fields are readonly and set only here, so the content hash passed to the base
      // constructor stays valid for the object's lifetime.
      this.Depth=depth_4;
      this.Width=width_5;
      this.WallThickness=wallThickness_6;
      this.Girth=girth_7;
      this.InternalFilletRadius=internalFilletRadius_8;
      this.CentreOfGravityInX=centreOfGravityInX_9;
    }

    /** 
     * <summary>
     * Create a mutable or optionally an immutable instance of IfcCShapeProfileDef in database.
     * </summary>
     * <remarks>
     * If immutable, return that instance if previously spawned but do not create a second instance
     * if parameters match a spawned but not yet committed instance.
     * </remarks>
     */
    public static IfcCShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> width_5,Entry<double> wallThickness_6,Entry<double> girth_7,Entry<double> internalFilletRadius_8,Entry<double> centreOfGravityInX_9)
    {
      // The hash is computed once and shared by the probe and the new instance, so both carry the
      // same value.
      uint contentHash=ComputeContentHash(profileType_1,profileName_2,position_3,depth_4,width_5,wallThickness_6,girth_7,internalFilletRadius_8,centreOfGravityInX_9);
      // The probe has no database and a null id. It exists only to give ExistingIfcId the hash and
      // attribute values to match against.
      IEnumerable<IfcId> ids=db.ExistingIfcId(new IfcCShapeProfileDef(null,NotIfc.IfcId.Null,profileType_1,profileName_2,position_3,depth_4,width_5,wallThickness_6,girth_7,internalFilletRadius_8,centreOfGravityInX_9,contentHash));
      // A null result means no match was found. When several ids match, the smallest wins; for
      // example, matches 12 and 7 return the object stored at 7.
      if(ids!=null)
      { return (IfcCShapeProfileDef)db.GetObject(new IfcId(ids.Select(x => x.Id).Min())); }
      // The new id is one past the current maximum, so a database whose largest id is 41 gives
      // this instance 42.
      var ret=new IfcCShapeProfileDef(db,new IfcId(db.MaxIfcId()+1),profileType_1,profileName_2,position_3,depth_4,width_5,wallThickness_6,girth_7,internalFilletRadius_8,centreOfGravityInX_9,contentHash);
      // The private constructor does not register the object, so it must be added here before it
      // is returned.
      ret.AddToDatabase();
      return ret;
    }

    /** 
     * <summary>Try create IfcCShapeProfileDef from Ifc strings.</summary>
     */
    public static (bool, IfcBase) TryCShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
    {
      // Parser should ensure all data is always provided so this should never fail.
      var okay=true;
      // A token missing from the list is read as "$", so a short data list still yields nine
      // attributes. Each parse below follows the same pattern: on failure it clears okay, logs an
      // error naming this object's id, and substitutes a null entry.
      var s=0<data.Count?data[0]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<IfcProfileTypeEnum> profileType_1)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {s}"); profileType_1=new Entry<IfcProfileTypeEnum>(DataEntry.Null,IfcProfileTypeEnum.NULL); }
      s=1<data.Count?data[1]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<IfcId> profileName_2)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); profileName_2=new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=2<data.Count?data[2]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<IfcId> position_3)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); position_3=new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      s=3<data.Count?data[3]:"$";
      // Double dimensions fall back to a null entry holding 0, so a failed parse still gives a
      // usable value.
      if(!ImportIO.TryFromIfcString(s,out Entry<double> depth_4)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); depth_4=new Entry<double>(DataEntry.Null,0); }
      s=4<data.Count?data[4]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<double> width_5)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); width_5=new Entry<double>(DataEntry.Null,0); }
      s=5<data.Count?data[5]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<double> wallThickness_6)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); wallThickness_6=new Entry<double>(DataEntry.Null,0); }
      s=6<data.Count?data[6]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<double> girth_7)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); girth_7=new Entry<double>(DataEntry.Null,0); }
      s=7<data.Count?data[7]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<double> internalFilletRadius_8)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); internalFilletRadius_8=new Entry<double>(DataEntry.Null,0); }
      s=8<data.Count?data[8]:"$";
      if(!ImportIO.TryFromIfcString(s,out Entry<double> centreOfGravityInX_9)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCShapeProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}"); centreOfGravityInX_9=new Entry<double>(DataEntry.Null,0); }
      // The object is built and added to the database even when okay is false. Callers must check
      // the flag rather than rely on the object being absent.
      return (okay,new IfcCShapeProfileDef(database,id,profileType_1,profileName_2,position_3,depth_4,width_5,wallThickness_6,girth_7,internalFilletRadius_8,centreOfGravityInX_9));
    }

    public override string ToString()
    {
      // The attribute order here matches the token indices used by the parser.
      return ImportIO.ToIfcString(IfcId)+"= IFCCSHAPEPROFILEDEF("+ImportIO.ToIfcString(ProfileType)+","+ImportIO.SelectToIfcString(ProfileName,Database)+","+ImportIO.ToIfcString(Position)+","+ImportIO.ToIfcString(Depth)+","+ImportIO.ToIfcString(Width)+","+ImportIO.ToIfcString(WallThickness)+","+ImportIO.ToIfcString(Girth)+","+ImportIO.ToIfcString(InternalFilletRadius)+","+ImportIO.ToIfcString(CentreOfGravityInX)+");";
    }

    /** <summary>Return IfcIds referenced by express entry attributes of this IfcCShapeProfileDef.</summary>
     *  <remarks>Does not include referenced by express entry set or entry list attributes.</remarks>
     */
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // This type adds no id-valued attributes of its own, so only the inherited references, such
      // as ProfileName and Position, are reported.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      // The object's own id and the two id-valued attributes go through map. The enum and double
      // entries hold no references and are copied as they are.
      var id=SharedExtensions.IfcIdCopy(IfcId,map);
      var profileName_2=ImportExtensions.IfcIdCopy(ProfileName,map);
      var position_3=ImportExtensions.IfcIdCopy(Position,map);
      // The result is not stored because the public constructor already adds the copy to the other
      // database.
      new IfcCShapeProfileDef(other,id,ProfileType,profileName_2,position_3,Depth,Width,WallThickness,Girth,InternalFilletRadius,CentreOfGravityInX);
    }

    /** <summary>Return same data by value.</summary>*/
    public override bool SameData(IIfcBase item)
    {
      // For this type, same data and same content are the same test.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // ProfileName and Position are compared as raw ids here. Two objects pointing to different
      // but identical entities are therefore unequal, unlike in DeepEquals.
      return item is IfcCShapeProfileDef x
        && ProfileType==x.ProfileType
        && ProfileName==x.ProfileName
        && Position==x.Position
        && Depth==x.Depth
        && Width==x.Width
        && WallThickness==x.WallThickness
        && Girth==x.Girth
        && InternalFilletRadius==x.InternalFilletRadius
        && CentreOfGravityInX==x.CentreOfGravityInX;
    }

    /// <summary>
    /// The order of the Add calls fixes the hash. Spawn and the public constructor both use this
    /// method, so their hashes agree.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1,Entry<IfcId> profileName_2,Entry<IfcId> position_3,Entry<double> depth_4,Entry<double> width_5,Entry<double> wallThickness_6,Entry<double> girth_7,Entry<double> internalFilletRadius_8,Entry<double> centreOfGravityInX_9)
    {
      var crc32=new Obtevia.Crc32();
      // The data kind is always hashed, but the enum value only when the kind is Value. A null
      // entry therefore hashes the same whatever its stored enum.
      crc32.Add((byte)profileType_1.Data); if(profileType_1.Data==DataEntry.Value) { crc32.Add((byte)profileType_1.Value); }
      ImportIO.Add(crc32,profileName_2);
      ImportIO.Add(crc32,position_3);
      ImportIO.Add(crc32,depth_4);
      ImportIO.Add(crc32,width_5);
      ImportIO.Add(crc32,wallThickness_6);
      ImportIO.Add(crc32,girth_7);
      ImportIO.Add(crc32,internalFilletRadius_8);
      ImportIO.Add(crc32,centreOfGravityInX_9);
      return crc32.Inverse;
    }

    /** <summary>Empty enumeration.</summary> */
    public override IEnumerable<IfcId> AddOnTo()
    { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// This mirrors ComputeContentHash, except that the two references are hashed by the content
    /// they point to, and the add-on list is folded in at the end.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32=new Obtevia.Crc32();
      crc32.Add((byte)ProfileType.Data); if(ProfileType.Data==DataEntry.Value) { crc32.Add((byte)ProfileType.Value); }
      ImportDeepComparison.AddDeepHash(crc32,Database,ProfileName,addOns);
      ImportDeepComparison.AddDeepHash(crc32,Database,Position,addOns);
      ImportIO.Add(crc32,Depth);
      ImportIO.Add(crc32,Width);
      ImportIO.Add(crc32,WallThickness);
      ImportIO.Add(crc32,Girth);
      ImportIO.Add(crc32,InternalFilletRadius);
      ImportIO.Add(crc32,CentreOfGravityInX);
      // When addOns is null or has no entry for this id, a null list is passed on for hashing.
      var expressSets=addOns!=null && addOns.TryGetValue(IfcId,out var e) ? e : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database,expressSets,addOns,true));
      return crc32.Inverse;
    }

    /** <summary>Ignore expression sets and entry lists. </summary>
     */
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // The cheap type and enum checks run before the reference walks, and the dimensions are
      // compared before the add-on lists.
      if(item==null) { return false; }
      if(!(item is IfcCShapeProfileDef x)) { return false; }
      if(ProfileType!=x.ProfileType) { return false; }
      // References are resolved in their own databases, so objects from two different databases
      // can still compare equal.
      if(!ImportDeepComparison.DeepEquals(Database,ProfileName,thisAddOns,x.Database,x.ProfileName,itemAddOns)) { return false; }
      if(!ImportDeepComparison.DeepEquals(Database,Position,thisAddOns,x.Database,x.Position,itemAddOns)) { return false; }
      if(Depth!=x.Depth) { return false; }
      if(Width!=x.Width) { return false; }
      if(WallThickness!=x.WallThickness) { return false; }
      if(Girth!=x.Girth) { return false; }
      if(InternalFilletRadius!=x.InternalFilletRadius) { return false; }
      if(CentreOfGravityInX!=x.CentreOfGravityInX) { return false; }
      // Each object's add-on list is looked up under its own id, so the two lists are matched by
      // content rather than by shared ids.
      var thisExpressSets=thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out var eT) ? eT : null;
      var itemExpressSets=itemAddOns!=null && itemAddOns.TryGetValue(x.IfcId,out var eI) ? eI : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database,thisExpressSets,thisAddOns,x.Database,itemExpressSets,itemAddOns,true);
    }
  } // class
} // namespace
