/*
 * Stores an integer as an int and takes part in the database's deduplicated value scheme. Spawn
 * looks up an entry with the same content hash and value and returns it; if none exists, it
 * registers a new instance at MinIfcId()-1. The internal constructor registers directly at a
 * supplied id. With no referenced ids and no add-ons, copying only needs to map this object's own
 * id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedExtensions;
namespace NotIfc.Ifc4
{public sealed class IfcInteger : IfcBase,IIfcInline,IIfcSimpleValue,IIfcValue,IIfcAppliedValueSelect,IIfcMetricValueSelect,IValue,IInteger
{public readonly int Value;
public override IfcClassId ClassId()=>IfcClassId.IfcInteger;
public DefinedTypeEnum DefinedType=>DefinedTypeEnum.IfcInteger;
public int GetData=>Value;
/// <summary>
/// Any int is valid, so no range check applies.
/// </summary>
public static bool ValidData(IfcDatabase database,int value)
=>true;
internal IfcInteger(IfcDatabase db,IfcId ifcId,int value)
:this(db,ifcId,value,ImportIO.ContentHash(value)){AddToDatabase();}
private IfcInteger(IfcDatabase db,IfcId ifcId,int value,uint contentHash)
:base(db,ifcId,contentHash){Value = value;}
public static IfcInteger Spawn(IfcDatabase db,int value)
{var contentHash=ImportIO.ContentHash(value);
var existing=db.ExistingIfcId(new IfcInteger(null,IfcId.Null,value,contentHash));
if(existing!=null)return (IfcInteger)db.GetObject(existing.First());
var ifcInteger=new IfcInteger(db,new IfcId(db.MinIfcId()-1),value,contentHash);
ifcInteger.AddToDatabase();
return ifcInteger;}
public override IEnumerable<IfcId> ReferencedIfcIds()
=>Enumerable.Empty<IfcId>();
public override void AddCopyTo
(Dictionary<IfcId,IfcId>map,IfcDatabase other)
=>new IfcInteger(other,IfcId.IfcIdCopy(map),Value);
public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId>map,
Dictionary<IfcId,List<IfcId>>thisAddOns,
IfcDatabase target,Dictionary<IfcId,List<IfcId>>targetAddOns)
{if(map.ContainsKey(IfcId))return;
var copy=Spawn(target,Value);
map.Add(IfcId,copy.IfcId);}
/// <summary>
/// Does nothing, since this type has no add-ons to carry over.
/// </summary>
public override void SpawnAddOnTo(Dictionary<IfcId,IfcId>map,
Dictionary<IfcId,List<IfcId>>thisAddOns, IfcDatabase target,
Dictionary<IfcId,List<IfcId>>targetAddOns,IfcId hookId){}
public override string ToString()
=>"IFCINTEGER("+Value.ToIfcString()+")";
public override bool SameData(IIfcBase item)=>SameContent(item);
public override bool SameContent(IIfcBase item) // IfcInteger
=>item is IfcInteger q&&Value==q.Value;
public override IEnumerable<IfcId>AddOnTo()=>Enumerable.Empty<IfcId>();
public override uint DeepHash(Dictionary<IfcId,List<IfcId>>addOns,bool callAsAddOn)
=>ContentHash;
public override bool DeepEquals(Dictionary<IfcId,List<IfcId>>thisAddOns,
IIfcBase item,Dictionary<IfcId, List<IfcId>> itemAddOns,bool callAsAddOn)
=>SameContent(item);}}
