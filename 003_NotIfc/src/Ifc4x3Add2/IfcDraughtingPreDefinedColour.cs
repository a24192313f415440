using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
/// <summary>IfcDraughtingPreDefinedColour (ifc 4.3 add 2 documentation)
/// <br>Entity IfcDraughtingPreDefinedColour</br>
/// <br>The pre-defined colour item identifies a standard colour that can be specified as part of the architectural drawing standard. The supported colours are: black, white, red, green, blue,</br>
/// <br>yellow.</br>
/// <br>HISTORY New entity in IFC Release 1.0.</br>
/// </summary>
/// <remarks>
/// <br><b>ISO/STEP Short Name</b>:</br>
/// drpres
/// 
/// </remarks>
public sealed class IfcDraughtingPreDefinedColour : IfcPreDefinedColour 
{

/// <summary>
/// Identifies the concrete entity kind for lookups, parsing dispatch and type checks.
/// </summary>
public override IfcClassId ClassId() { return IfcClassId.IfcDraughtingPreDefinedColour; } 

/// <summary>Constructor parameters equal the constructed type's properties (except for id).
/// 
/// <br></br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcPreDefinedItem.Name"/> :
/// A text label identifying one of the six pre-defined colours from which the one required in the context of use may be selected.</br>
/// </summary>
public IfcDraughtingPreDefinedColour(IfcDatabase database, IfcId id, Entry<IfcId> name_1) 
 : this ( database , id , name_1 , ComputeContentHash(name_1) )
{ 
// Only the public constructor registers the entity. The private constructor leaves the object
// unregistered, so Spawn can use it as a lookup probe.
AddToDatabase();
} 
private IfcDraughtingPreDefinedColour(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) 
 : base (database , id , name_1 , contentHash )
{ 
} 

/// <summary>Same as constructor, but checks if item was already existing.
/// 
/// <br></br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcPreDefinedItem.Name"/> :
/// A text label identifying one of the six pre-defined colours from which the one required in the context of use may be selected.</br>
/// </summary>
public static IfcDraughtingPreDefinedColour Spawn(IfcDatabase db, Entry<IfcId> name_1) 
{
uint contentHash = ComputeContentHash(name_1);
// The probe is built with a null database and a null id, and is used only to ask whether equal
// content already exists; it is never added anywhere.
var existing = db.ExistingIfcId(new IfcDraughtingPreDefinedColour(null, IfcId.Null, name_1, contentHash));
// When several equal entries exist, the one with the lowest id is reused, so repeated calls always
// pick the same entity.
if (existing is object) { return (IfcDraughtingPreDefinedColour)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
// The item is created through the private constructor and then added explicitly, because that
// constructor does not register it.
IfcDraughtingPreDefinedColour item = new IfcDraughtingPreDefinedColour(db , new IfcId(db.MaxIfcId() + 1), name_1 , contentHash);
item.AddToDatabase();
return item;
} 

public static (bool, IfcBase) TryDraughtingPreDefinedColourFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) 
{
string s;
bool ok = true;
// Unlike rooted entities, this record has no GlobalId, so Name is read from position 0. The
// globalId_1 parameter is not used.
s = 0 < data.Count ? data[0] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDraughtingPreDefinedColour " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
return (ok, new IfcDraughtingPreDefinedColour(database , id , name_1 ));

} 

public override string ToString() 
{
return ImportIO.ToIfcString(IfcId) + "= IFCDRAUGHTINGPREDEFINEDCOLOUR(" + 
ImportIO.SelectToIfcString(Name, Database) +  ");";
} 

public override IEnumerable<IfcId> ReferencedIfcIds() 
{
return base.ReferencedIfcIds();
} 
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
{
IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
Entry<IfcId> Name_1 = ImportExtensions.IfcIdCopy(Name, map);
new IfcDraughtingPreDefinedColour( other, id, Name_1);
} 
public override bool SameData(IIfcBase item) 
{
// Without a GlobalId or owner, identity is content alone, so SameData just defers to SameContent.
return SameContent(item);
} 
public override bool SameContent(IIfcBase item) 
{
if (item != null && item is IfcDraughtingPreDefinedColour i && Name == i.Name) return true;
return false;
} 
private static uint ComputeContentHash(Entry<IfcId> name_1) 
{
Obtevia.Crc32 crc = new Obtevia.Crc32();
ImportIO.Add(crc, name_1);
return crc.Inverse;
} 
public override IEnumerable<IfcId> AddOnTo() 
{
return Enumerable.Empty<IfcId>();
} 
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
{
Obtevia.Crc32 crc = new Obtevia.Crc32();
ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
List<IfcId> addOnsToItem;
addOnsToItem = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnList)) ? addOnList : null;
// The entity's own add-ons are folded into the hash as an order-independent set, matching
// DeepEquals.
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToItem, addOns, true));
return crc.Inverse;
} 
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
{
if (item == null) { return false; }
if (!(item is IfcDraughtingPreDefinedColour i)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)i.Database, i.Name, itemAddOns)) { return false; }
List<IfcId> thisAddOnsToItem;
thisAddOnsToItem = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnList)) ? thisAddOnList : null;
List<IfcId> itemAddOnsToItem;
itemAddOnsToItem = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemAddOnList)) ? itemAddOnList : null;
return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsToItem, thisAddOns, i.Database, itemAddOnsToItem, itemAddOns, true);
} 
} // class 
} // namespace 
