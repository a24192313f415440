/*
 * Wraps an identifier whose text lives in the database's string store; the object itself holds
 * only an IfcId for that text. Spawn reuses an existing object with equal content, or else
 * registers a new one at MinIfcId()-1, while the internal constructor registers at an id the
 * caller supplies. AddCopyTo rewrites both ids through a caller's map. SpawnDeepCopyTo first
 * re-spawns the string in the target and then records the old-to-new id pair. Within one database,
 * objects compare by string id; across databases they compare by text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedExtensions;
namespace NotIfc.Ifc4
{public sealed class IfcIdentifier : IfcBase,IIfcInline,IIfcSimpleValue,IIfcValue,IIfcAppliedValueSelect,IIfcMetricValueSelect,IValue,IString
{public readonly IfcId Value;
public string String=>Database.GetString(Value);
public override IfcClassId ClassId()=>IfcClassId.IfcIdentifier;
public DefinedTypeEnum DefinedType=>DefinedTypeEnum.IfcIdentifier;
public string GetData=>String;
/// <summary>
/// Passes only when the id names a string that is already stored and that string has at most 255
/// characters.
/// </summary>
public static bool ValidData(IfcDatabase database,IfcId value)
=>database.ContainsString(value)&&database.GetString(value).Length<=255;
internal IfcIdentifier(IfcDatabase db,IfcId ifcId,IfcId value)
:this(db,ifcId,value,ImportIO.ContentHash(value)){AddToDatabase();}
private IfcIdentifier(IfcDatabase db,IfcId ifcId,IfcId value,uint contentHash)
:base(db,ifcId,contentHash){Value=value;}
public static IfcIdentifier Spawn(IfcDatabase db,IfcId value)
{var contentHash=ImportIO.ContentHash(value);
// When the database reports a match, the first returned entry is reused and no new object is
// created.
var existing=db.ExistingIfcId(new IfcIdentifier(null,IfcId.Null,value,contentHash));
if(existing!=null)return (IfcIdentifier)db.GetObject(existing.First());
var ifcIdentifier=new IfcIdentifier(db,new IfcId(db.MinIfcId()-1),value,contentHash);
ifcIdentifier.AddToDatabase();
return ifcIdentifier;}
public override IEnumerable<IfcId> ReferencedIfcIds()=>new[]{Value};
public override void AddCopyTo
(Dictionary<IfcId,IfcId>map,IfcDatabase other)
=>new IfcIdentifier(other,IfcId.IfcIdCopy(map),Value.IfcIdCopy(map));
public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId>map,
Dictionary<IfcId,List<IfcId>>thisAddOns,
IfcDatabase target,Dictionary<IfcId,List<IfcId>>targetAddOns)
{if(map.ContainsKey(IfcId))return;
// The string is carried into the target first, so the new identifier can point at the target's own
// id for that text.
var value=Value.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
var copy=Spawn(target,value);
map.Add(IfcId,copy.IfcId);}
public override void SpawnAddOnTo(Dictionary<IfcId,IfcId>map,
Dictionary<IfcId,List<IfcId>>thisAddOns, IfcDatabase target,
Dictionary<IfcId,List<IfcId>>targetAddOns,IfcId hookId){}
public override string ToString()
=>"IFCIDENTIFIER("+Database.GetObject(Value)+")";
public override bool SameData(IIfcBase item)=>SameContent(item);
public override bool SameContent(IIfcBase item) // IfcIdentifier
=>item is IfcIdentifier q&&Value==q.Value;
public override IEnumerable<IfcId>AddOnTo()=>Enumerable.Empty<IfcId>();
/// <summary>
/// Hashes the text rather than the stored ContentHash, so identifiers from different databases with
/// equal strings hash alike.
/// </summary>
public override uint DeepHash(Dictionary<IfcId,List<IfcId>>addOns,bool callAsAddOn)
=>String.ContentHash();
public override bool DeepEquals(Dictionary<IfcId,List<IfcId>>thisAddOns,
IIfcBase item,Dictionary<IfcId, List<IfcId>> itemAddOns,bool callAsAddOn)
=>item is IfcIdentifier q&&String==q.String;}}
