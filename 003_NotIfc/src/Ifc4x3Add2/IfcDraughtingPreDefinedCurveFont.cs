using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
/// <summary>IfcDraughtingPreDefinedCurveFont (ifc 4.3 add 2 documentation)
/// <br>Entity IfcDraughtingPreDefinedCurveFont</br>
/// <br>A pre-defined curve font is a pre-defined draughting symbol used for displaying curves in a particular pattern. Each font is defined in terms of a string of characters, so that the font will work at all sizes.</br>
/// <br>NOTE ISO 10303 includes only two pre-defined curve fonts: ‘continuous’ and ‘chain’.</br>
/// <br>HISTORY: New entity in IFC Release 1.0</br>
/// </summary>
/// <remarks>
/// <br><b>ISO/STEP Short Name</b>:</br>
/// drpcfst
/// 
/// </remarks>
public sealed class IfcDraughtingPreDefinedCurveFont : IfcPreDefinedCurveFont 
{

/// <summary>
/// Identifies the concrete entity kind for lookups, parsing dispatch and type checks.
/// </summary>
public override IfcClassId ClassId() { return IfcClassId.IfcDraughtingPreDefinedCurveFont; } 

/// <summary>Constructor parameters equal the constructed type's properties (except for id).
/// 
/// <br></br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcPreDefinedItem.Name"/> :
/// A text label identifying one of the two pre-defined curve fonts from which the one required in the context of use may be selected.</br>
/// </summary>
public IfcDraughtingPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1) 
 : this ( database , id , name_1 , ComputeContentHash(name_1) )
{ 
// Only the public constructor registers the entity. Spawn uses the private constructor so it can
// probe for duplicates first.
AddToDatabase();
} 
private IfcDraughtingPreDefinedCurveFont(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) 
 : base (database , id , name_1 , contentHash )
{ 
} 

/// <summary>Same as constructor, but checks if item was already existing.
/// 
/// <br></br>
/// <br><see cref="NotIfc.Ifc4x3Add2.IfcPreDefinedItem.Name"/> :
/// A text label identifying one of the two pre-defined curve fonts from which the one required in the context of use may be selected.</br>
/// </summary>
public static IfcDraughtingPreDefinedCurveFont Spawn(IfcDatabase db, Entry<IfcId> name_1) 
{
uint contentHash = ComputeContentHash(name_1);
// The unregistered probe carries only content and the precomputed hash; it is used to find equal
// entries.
var existing = db.ExistingIfcId(new IfcDraughtingPreDefinedCurveFont(null, IfcId.Null, name_1, contentHash));
// Among equal entries the lowest id wins, which keeps reuse deterministic.
if (existing is object) { return (IfcDraughtingPreDefinedCurveFont)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
IfcDraughtingPreDefinedCurveFont item = new IfcDraughtingPreDefinedCurveFont(db , new IfcId(db.MaxIfcId() + 1), name_1 , contentHash);
item.AddToDatabase();
return item;
} 

public static (bool, IfcBase) TryDraughtingPreDefinedCurveFontFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) 
{
string s;
bool ok = true;
// Name is the only field and sits at position 0, because this entity has no GlobalId. The
// globalId_1 argument goes unused.
s = 0 < data.Count ? data[0] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDraughtingPreDefinedCurveFont " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
return (ok, new IfcDraughtingPreDefinedCurveFont(database , id , name_1 ));

} 

public override string ToString() 
{
return ImportIO.ToIfcString(IfcId) + "= IFCDRAUGHTINGPREDEFINEDCURVEFONT(" + 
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
new IfcDraughtingPreDefinedCurveFont( other, id, Name_1);
} 
public override bool SameData(IIfcBase item) 
{
// Identity is content only, so SameData and SameContent give the same answer.
return SameContent(item);
} 
public override bool SameContent(IIfcBase item) 
{
if (item != null && item is IfcDraughtingPreDefinedCurveFont i && Name == i.Name) return true;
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
// Add-ons attached to this entity are hashed as a set; an absent entry counts as no add-ons.
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToItem, addOns, true));
return crc.Inverse;
} 
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
{
if (item == null) { return false; }
if (!(item is IfcDraughtingPreDefinedCurveFont i)) { return false; }
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)i.Database, i.Name, itemAddOns)) { return false; }
List<IfcId> thisAddOnsToItem;
thisAddOnsToItem = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnList)) ? thisAddOnList : null;
List<IfcId> itemAddOnsToItem;
itemAddOnsToItem = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> itemAddOnList)) ? itemAddOnList : null;
return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsToItem, thisAddOns, i.Database, itemAddOnsToItem, itemAddOns, true);
} 
} // class 
} // namespace 
