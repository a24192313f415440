/*
 * Wraps an isothermal moisture capacity measure as a single double. Entries are shared within a
 * database. Spawn probes for an equal value and reuses that entry, or else registers a new one at
 * MinIfcId()-1, while the internal constructor registers at an id chosen by the caller. For
 * copying, AddCopyTo keeps the value and maps the id. SpawnDeepCopyTo spawns into the target,
 * reusing any equal entry there, and records the old-to-new pair; it also returns early if the
 * pair exists.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedExtensions;
namespace NotIfc.Ifc4
{public sealed class IfcIsothermalMoistureCapacityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
{public readonly double Value;
public override IfcClassId ClassId()=>IfcClassId.IfcIsothermalMoistureCapacityMeasure;
public DefinedTypeEnum DefinedType=>DefinedTypeEnum.IfcIsothermalMoistureCapacityMeasure;
public double GetData=>Value;
public static bool ValidData(IfcDatabase database,double value)
=>true;
internal IfcIsothermalMoistureCapacityMeasure(IfcDatabase db,IfcId ifcId,double value)
:this(db,ifcId,value,ImportIO.ContentHash(value)){AddToDatabase();}
/// <summary>
/// Builds the object without adding it to any database; only the internal constructor and Spawn
/// register.
/// </summary>
private IfcIsothermalMoistureCapacityMeasure(IfcDatabase db,IfcId ifcId,double value,uint contentHash)
:base(db,ifcId,contentHash){Value = value;}
public static IfcIsothermalMoistureCapacityMeasure Spawn(IfcDatabase db,double value)
{var contentHash=ImportIO.ContentHash(value);
var existing=db.ExistingIfcId(new IfcIsothermalMoistureCapacityMeasure(null,IfcId.Null,value,contentHash));
if(existing!=null)return (IfcIsothermalMoistureCapacityMeasure)db.GetObject(existing.First());
var ifcIsothermalMoistureCapacityMeasure=new IfcIsothermalMoistureCapacityMeasure(db,new IfcId(db.MinIfcId()-1),value,contentHash);
ifcIsothermalMoistureCapacityMeasure.AddToDatabase();
// For example, if MinIfcId() is -10, the new entry gets -11 and becomes the new minimum.
return ifcIsothermalMoistureCapacityMeasure;}
public override IEnumerable<IfcId> ReferencedIfcIds()
=>Enumerable.Empty<IfcId>();
public override void AddCopyTo
(Dictionary<IfcId,IfcId>map,IfcDatabase other)
=>new IfcIsothermalMoistureCapacityMeasure(other,IfcId.IfcIdCopy(map),Value);
public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId>map,
Dictionary<IfcId,List<IfcId>>thisAddOns,
IfcDatabase target,Dictionary<IfcId,List<IfcId>>targetAddOns)
{if(map.ContainsKey(IfcId))return;
// Spawning instead of constructing means an equal value already in the target is reused rather
// than duplicated.
var copy=Spawn(target,Value);
map.Add(IfcId,copy.IfcId);}
public override void SpawnAddOnTo(Dictionary<IfcId,IfcId>map,
Dictionary<IfcId,List<IfcId>>thisAddOns, IfcDatabase target,
Dictionary<IfcId,List<IfcId>>targetAddOns,IfcId hookId){}
public override string ToString()
=>"IFCISOTHERMALMOISTURECAPACITYMEASURE("+Value.ToIfcString()+")";
public override bool SameData(IIfcBase item)=>SameContent(item);
public override bool SameContent(IIfcBase item) // IfcIsothermalMoistureCapacityMeasure
=>item is IfcIsothermalMoistureCapacityMeasure q&&Value==q.Value;
public override IEnumerable<IfcId>AddOnTo()=>Enumerable.Empty<IfcId>();
/// <summary>
/// Returns the hash taken from the value at construction, since there is nothing further to
/// include.
/// </summary>
public override uint DeepHash(Dictionary<IfcId,List<IfcId>>addOns,bool callAsAddOn)
=>ContentHash;
public override bool DeepEquals(Dictionary<IfcId,List<IfcId>>thisAddOns,
IIfcBase item,Dictionary<IfcId, List<IfcId>> itemAddOns,bool callAsAddOn)
=>SameContent(item);}}
