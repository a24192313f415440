/*
 * Models the project entity of an IfcDatabase, adding no fields of its own to IfcContext. Spawn
 * identifies projects by global id and refuses a second project with the same guid, without any
 * content lookup. The content hash, SameContent, DeepHash and DeepEquals cover Name through
 * UnitsInContext only. SameData is where GlobalId and OwnerHistory join the comparison. Parsing,
 * copying and Spawn all end in the public constructor, which adds the object to its database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc.Ifc4x3Add2;
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcProject : IfcContext
{
public override IfcClassId ClassId()
{
return IfcClassId.IfcProject;
}
/// <summary>
/// Hashes only the seven content fields, not the global id or owner history, then registers the
/// object with AddToDatabase.
/// </summary>
public IfcProject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, ComputeContentHash(name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9))
{
AddToDatabase();
}
/// <summary>
/// Passes everything through to IfcContext without registering; only the public constructor calls
/// it.
/// </summary>
private IfcProject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9, uint contentHash)
: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, contentHash)
{
}
public static IfcProject Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
{
// The guid check runs before an id is chosen, so a duplicate guid throws and the database is left
// as it was. Two projects with equal content but different guids are both created.
if (db.GetIfcIdForGuid(globalId_1) != null)
throw (new Exception("IfcProject.Spawn : database already contains guid " + globalId_1.IfcGuid));
// The new id is one above the current maximum, e.g. 40 gives 41; the public constructor registers
// it.
return new IfcProject(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);
}
/// <summary>
/// Position 0 of data is not read because the global id arrives already parsed in globalId_1.
/// Attributes come from positions 1 to 8, with "$" for any position past the end of data.
/// </summary>
public static (bool, IfcBase) TryProjectFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
{
string p = null;
bool all_ok = true;
p = 1 < data.Count ? data[1] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> ownerHistory_2)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 2 < data.Count ? data[2] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> name_3)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 3 < data.Count ? data[3] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> description_4)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 4 < data.Count ? data[4] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> objectType_5)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 5 < data.Count ? data[5] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> longName_6)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); longName_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 6 < data.Count ? data[6] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> phase_7)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); phase_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 7 < data.Count ? data[7] : "$";
// An unparsable representation context list becomes a null entry holding an empty id collection,
// as in the other entities' parsers.
if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> representationContexts_8)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p); representationContexts_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
p = 8 < data.Count ? data[8] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> unitsInContext_9)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProject " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); unitsInContext_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
// The project is constructed, and so registered, even when all_ok is false. The flag is the only
// sign of a failed parse that reaches the caller.
return (all_ok, new IfcProject(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9));
}
public override string ToString()
{
// Field order matches the parser's positions 0 to 8. GlobalId is written through the
// global-namespace ImportIO, and the text attributes through SelectToIfcString with the database.
// OwnerHistory, contexts and units are written directly.
return ImportIO.ToIfcString(IfcId) + "= IFCPROJECT("
+ global::ImportIO.ToIfcString(GlobalId) + ","
+ ImportIO.ToIfcString(OwnerHistory) + ","
+ ImportIO.SelectToIfcString(this.Name, Database) + ","
+ ImportIO.SelectToIfcString(this.Description, Database) + ","
+ ImportIO.SelectToIfcString(this.ObjectType, Database) + ","
+ ImportIO.SelectToIfcString(this.LongName, Database) + ","
+ ImportIO.SelectToIfcString(this.Phase, Database) + ","
+ ImportIO.ToIfcString(this.RepresentationContexts) + ","
+ ImportIO.ToIfcString(this.UnitsInContext) + ");"
;
}
public override IEnumerable<IfcId> ReferencedIfcIds()
{
// Reports exactly what IfcContext reports.
return base.ReferencedIfcIds();
}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
IfcId id_5 = this.IfcId.IfcIdCopy(map);
Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
Entry<IfcId> objectType_5 = this.ObjectType.IfcIdCopy(map);
Entry<IfcId> longName_6 = this.LongName.IfcIdCopy(map);
Entry<IfcId> phase_7 = this.Phase.IfcIdCopy(map);
Entry<ReadOnlyCollection<IfcId>> representationContexts_8 = this.RepresentationContexts.IfcIdCopy(map);
Entry<IfcId> unitsInContext_9 = this.UnitsInContext.IfcIdCopy(map);
// GlobalId is passed unchanged while every id is remapped, so the copy in other keeps this
// project's guid.
new IfcProject(other, id_5, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);
}
public override bool SameData(IIfcBase item)
{
// Adds global id and owner history to the content comparison. Two projects differing only in guid
// are SameContent but not SameData.
if (item is IfcProject a_1)
return
(this.GlobalId == a_1.GlobalId) &&
(this.OwnerHistory == a_1.OwnerHistory) &&
(SameContent(a_1)) &&
true;
return false;
}
public override bool SameContent(IIfcBase item)
{
// RepresentationContexts is compared with ContentEqualsExpressSet, mirroring AddExpressSet in
// ComputeContentHash; the other fields use ==.
if (item is IfcProject a_1)
return
(this.Name == a_1.Name) &&
(this.Description == a_1.Description) &&
(this.ObjectType == a_1.ObjectType) &&
(this.LongName == a_1.LongName) &&
(this.Phase == a_1.Phase) &&
(this.RepresentationContexts.ContentEqualsExpressSet(a_1.RepresentationContexts)) &&
(this.UnitsInContext == a_1.UnitsInContext) &&
true;
return false;
}
private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
{
// Fields go in a fixed order; changing the fields or their order changes the content hash computed
// for every project.
var crc = new Crc32();
crc.Add(name_3);
crc.Add(description_4);
crc.Add(objectType_5);
crc.Add(longName_6);
crc.Add(phase_7);
crc.AddExpressSet(representationContexts_8);
crc.Add(unitsInContext_9);
return crc.Inverse;
}
public override IEnumerable<IfcId> AddOnTo()
{
// A project names no object it is an add-on to.
return Enumerable.Empty<IfcId>();
}
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
// callAsAddOn is not consulted because no field is left out for add-on calls. GlobalId and
// OwnerHistory stay outside the hash, so projects differing only there hash alike.
var crc = new Crc32();
crc.AddDeepHash(Database, this.Name, addOns);
crc.AddDeepHash(Database, this.Description, addOns);
crc.AddDeepHash(Database, this.ObjectType, addOns);
crc.AddDeepHash(Database, this.LongName, addOns);
crc.AddDeepHash(Database, this.Phase, addOns);
crc.AddDeepHashExpressSet(Database, this.RepresentationContexts, addOns);
crc.AddDeepHash(Database, this.UnitsInContext, addOns);
List<IfcId> addOnConnection;
// Add-ons registered under this id are hashed as a set, and a null set is hashed when none exist,
// so the term is always present.
if (addOns != null && addOns.TryGetValue(this.IfcId, out addOnConnection))
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnConnection, addOns, true));
else
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
return crc.Inverse;
}
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
if (item == null)
return false;
if (item is IfcProject a_1)
{
// Fields are compared in the same order DeepHash adds them, returning false at the first mismatch.
if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, a_1.Database, a_1.Name, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, a_1.Database, a_1.Description, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, a_1.Database, a_1.ObjectType, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEquals(this.Database, this.LongName, thisAddOns, a_1.Database, a_1.LongName, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEquals(this.Database, this.Phase, thisAddOns, a_1.Database, a_1.Phase, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEqualsExpressSet(Database, this.RepresentationContexts, thisAddOns, a_1.Database, a_1.RepresentationContexts, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEquals(this.Database, this.UnitsInContext, thisAddOns, a_1.Database, a_1.UnitsInContext, itemAddOns))
return false;
List<IfcId> thisConnection;
List<IfcId> itemConnection;
// Add-on lists are compared last; a side with no registered list passes null, covering all four
// combinations of present and missing lists.
if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisConnection))
{
if (itemAddOns != null && itemAddOns.TryGetValue(a_1.IfcId, out itemConnection))
return SharedDeepComparison.DeepEqualsExpressSet(Database, thisConnection, thisAddOns, a_1.Database, itemConnection, itemAddOns, true);
return SharedDeepComparison.DeepEqualsExpressSet(Database, thisConnection, thisAddOns, a_1.Database, null, itemAddOns, true);
}
if (itemAddOns != null && itemAddOns.TryGetValue(a_1.IfcId, out itemConnection))
return SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, a_1.Database, itemConnection, itemAddOns, true);
return SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, a_1.Database, null, itemAddOns, true);
}
return false;
}
}
}
