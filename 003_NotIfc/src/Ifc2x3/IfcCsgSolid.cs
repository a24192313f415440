using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591 // Disable missing comments

namespace NotIfc.Ifc2x3
{
  public sealed class IfcCsgSolid : IfcSolidModel
  {
    public readonly Entry<IfcId> TreeRootExpression;

    public override IfcClassId ClassId() { return IfcClassId.IfcCsgSolid; }

    /** 
     * <summary>If id is null, assign new IfcId and make immutable.</summary>
     */
    public IfcCsgSolid(IfcDatabase database, IfcId id, Entry<IfcId> treeRootExpression_1) : this(database, id, treeRootExpression_1, ComputeContentHash(treeRootExpression_1))
    {
      AddToDatabase();
    }

    /** 
     * <summary>This is the only acceptable constructor for IfcCsgSolid in a mutable IfcDatabase.</summary>
     */
    IfcCsgSolid(IfcDatabase database, IfcId id, Entry<IfcId> treeRootExpression_1, uint contentHash) : base(database, id, contentHash)
    {
      this.TreeRootExpression = treeRootExpression_1;
    }

    /** 
     * <summary>
     * Create a mutable or optionally an immutable instance of IfcCsgSolid in database.
     * </summary>
     * <remarks>
     * If immutable, return that instance if previously spawned but do not create a second instance
     * if parameters match a spawned but not yet committed instance.
     * </remarks>
     */
    public static IfcCsgSolid Spawn(IfcDatabase db, Entry<IfcId> treeRootExpression_1)
    {
      uint contentHash=ComputeContentHash(treeRootExpression_1);
      // The probe instance has no database and a null id, so building it never adds it to a store;
      // it only carries the content and hash for the lookup.
      IEnumerable<IfcId> ids=db.ExistingIfcId(new IfcCsgSolid(null,NotIfc.IfcId.Null,treeRootExpression_1,contentHash));
      if(ids!=null)
      { return (IfcCsgSolid)db.GetObject(new IfcId(ids.Select(x => x.Id).Min())); }
      // A new id is one past the current maximum, so ids stay unique as long as nothing else
      // allocates between this call and AddToDatabase.
      var ret=new IfcCsgSolid(db,new IfcId(db.MaxIfcId()+1),treeRootExpression_1,contentHash);
      ret.AddToDatabase();
      return ret;
    }

    /** 
     * <summary>Try create IfcCsgSolid from Ifc strings.</summary>
     */
    public static (bool, IfcBase) TryCsgSolidFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
    {
      // Parser should ensure all data is always provided so this should never fail.
      var okay=true;
      // A missing argument is read as "$", the unset marker, so a short argument list parses as
      // unset values instead of throwing.
      var s=0<data.Count?data[0]:"$";
      // A parse failure is reported and replaced by a null entry, so the object is still created
      // and only the returned flag signals the error.
      if(!ImportIO.TrySelectFromIfcString(s,database,out Entry<IfcId> treeRootExpression_1)) { okay=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,$"IfcCsgSolid {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}"); treeRootExpression_1=new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
      return (okay,new IfcCsgSolid(database,id,treeRootExpression_1));
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId)+"= IFCCSGSOLID("+ImportIO.SelectToIfcString(TreeRootExpression,Database)+");";
    }

    /** <summary>Return IfcIds referenced by express entry attributes of this IfcCsgSolid.</summary>
     *  <remarks>Does not include referenced by express entry set or entry list attributes.</remarks>
     */
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if(TreeRootExpression.Data==DataEntry.Value)
      {
        var id=TreeRootExpression.Value;
        if(!id.IsNull)
        { yield return TreeRootExpression.Value; }
      }
    }

    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      var id=SharedExtensions.IfcIdCopy(IfcId,map);
      // Referenced ids are remapped through the same map as this object's id, so references inside
      // the copy point at the copies in the other store.
      var treeRootExpression_1=ImportExtensions.IfcIdCopy(TreeRootExpression,map);
      new IfcCsgSolid(other,id,treeRootExpression_1);
    }

    /** <summary>Return same data by value.</summary>*/
    public override bool SameData(IIfcBase item)
    {
      // This class holds no data beyond its content, so same data and same content mean the same
      // thing.
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      // Compares the reference id itself, not the referenced object; two solids pointing at equal
      // but distinct trees differ here but can match in DeepEquals.
      return item is IfcCsgSolid x
        && TreeRootExpression==x.TreeRootExpression;
    }

    static uint ComputeContentHash(Entry<IfcId> treeRootExpression_1)
    {
      var crc32=new Obtevia.Crc32();
      ImportIO.Add(crc32,treeRootExpression_1);
      return crc32.Inverse;
    }

    /** <summary>Empty enumeration.</summary> */
    public override IEnumerable<IfcId> AddOnTo()
    { return Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32=new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc32,Database,TreeRootExpression,addOns);
      // Attached sets are looked up by this object's id; with no add-on map or no entry, a null
      // set is hashed, which DeepEquals treats the same way.
      var expressSets=addOns!=null && addOns.TryGetValue(IfcId,out var e) ? e : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database,expressSets,addOns,true));
      return crc32.Inverse;
    }

    /** <summary>Ignore expression sets and entry lists. </summary>
     */
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item==null) { return false; }
      if(!(item is IfcCsgSolid x)) { return false; }
      // The referenced tree is compared by content across both stores, so matching solids in
      // different databases can be equal despite different ids.
      if(!ImportDeepComparison.DeepEquals(Database,TreeRootExpression,thisAddOns,x.Database,x.TreeRootExpression,itemAddOns)) { return false; }
      var thisExpressSets=thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out var eT) ? eT : null;
      var itemExpressSets=itemAddOns!=null && itemAddOns.TryGetValue(x.IfcId,out var eI) ? eI : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database,thisExpressSets,thisAddOns,x.Database,itemExpressSets,itemAddOns,true);
    }
  } // class
} // namespace
