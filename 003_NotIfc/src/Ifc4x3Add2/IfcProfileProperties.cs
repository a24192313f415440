/*
 * Models a property set tied to one profile definition, stored in an IfcDatabase and kept unique
 * by content. Objects enter the database through the public constructor, which parsing and copying
 * use, or through Spawn, which first looks for an object with equal content using a CRC32 content
 * hash and a probe instance built outside any database. ReferencedIfcIds and AddOnTo both expose
 * ProfileDefinition. DeepHash and DeepEquals leave that field out when called as an add-on, so a
 * structural comparison started from the profile definition does not walk back through it.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc.Ifc4x3Add2;
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcProfileProperties : IfcExtendedProperties
{
/// <summary>
/// Reference to the profile definition; it counts as a reference and as this object's add-on target
/// only when Data is DataEntry.Value and the id is not null.
/// </summary>
public readonly Entry<IfcId> ProfileDefinition;
public override IfcClassId ClassId()
{
return IfcClassId.IfcProfileProperties;
}
/// <summary>
/// Computes the content hash from the four fields and registers the object with AddToDatabase, so
/// parsing and AddCopyTo both add what they build to a database.
/// </summary>
public IfcProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4)
: this(database, id, name_1, description_2, properties_3, profileDefinition_4, ComputeContentHash(name_1, description_2, properties_3, profileDefinition_4))
{
AddToDatabase();
}
/// <summary>
/// Stores the fields without registering, which lets Spawn build a lookup probe with a null
/// database and IfcId.Null.
/// </summary>
private IfcProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4, uint contentHash)
: base(database, id, name_1, description_2, properties_3, contentHash)
{
ProfileDefinition = profileDefinition_4;
}
/// <summary>
/// Returns an existing object with equal content when the database has one, otherwise creates and
/// registers a new one.
/// </summary>
public static IfcProfileProperties Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4)
{
var minHash = ComputeContentHash(name_1, description_2, properties_3, profileDefinition_4);
// The probe carries the same hash the new object would get; a null result from ExistingIfcId means
// no match.
var keys = db.ExistingIfcId(new IfcProfileProperties(null, IfcId.Null, name_1, description_2, properties_3, profileDefinition_4, minHash));
// When several objects match, the one with the smallest id wins, e.g. matches #12 and #7 give #7.
if (keys != null)
return (IfcProfileProperties)db.GetObject(new IfcId(keys.Select(x => x.Id).Min()));
// The new id is one above the current maximum, e.g. maximum 40 gives 41; the private constructor
// is used so AddToDatabase runs once, on the next line.
var s = new IfcProfileProperties(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, properties_3, profileDefinition_4, minHash);
s.AddToDatabase();
return s;
}
/// <summary>
/// Reads attributes from positions 0 to 3 of data, treating a missing position as "$". Each failed
/// parse logs an error, clears all_ok and falls back to a null entry, or an empty id collection for
/// Properties. The object is still built and added to the database when the flag is false.
/// </summary>
public static (bool, IfcBase) TryProfilePropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
{
string p = null;
bool all_ok = true;
p = 0 < data.Count ? data[0] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> name_1)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 1 < data.Count ? data[1] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> description_2)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
p = 2 < data.Count ? data[2] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> properties_3)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p); properties_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
p = 3 < data.Count ? data[3] : "$";
if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> profileDefinition_4)) { all_ok = false; Messages.Handle(Messages.Type.Error, "IfcProfileProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p); profileDefinition_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
return (all_ok, new IfcProfileProperties(database, id, name_1, description_2, properties_3, profileDefinition_4));
}
public override string ToString()
{
// Attributes are written in the order the parser reads them. Name and Description go through
// SelectToIfcString with the database, and the others are written directly.
return ImportIO.ToIfcString(IfcId) + "= IFCPROFILEPROPERTIES("
+ ImportIO.SelectToIfcString(this.Name, Database) + ","
+ ImportIO.SelectToIfcString(this.Description, Database) + ","
+ ImportIO.ToIfcString(this.Properties) + ","
+ ImportIO.ToIfcString(this.ProfileDefinition) + ");"
;
}
public override IEnumerable<IfcId> ReferencedIfcIds()
{
foreach (IfcId id in base.ReferencedIfcIds())
yield return id;
// Adds the profile definition after the inherited references, skipping it when unset or null.
if (ProfileDefinition.Data == DataEntry.Value)
{
IfcId id = ProfileDefinition.Value;
if (!id.IsNull)
yield return ProfileDefinition.Value;
}
}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
// Every id, this object's own included, is translated through map before the copy is built; the
// public constructor adds the copy to other.
IfcId id_5 = this.IfcId.IfcIdCopy(map);
Entry<IfcId> name_1 = this.Name.IfcIdCopy(map);
Entry<IfcId> description_2 = this.Description.IfcIdCopy(map);
Entry<ReadOnlyCollection<IfcId>> properties_3 = this.Properties.IfcIdCopy(map);
Entry<IfcId> profileDefinition_4 = this.ProfileDefinition.IfcIdCopy(map);
new IfcProfileProperties(other, id_5, name_1, description_2, properties_3, profileDefinition_4);
}
/// <summary>
/// For this type SameData adds nothing to SameContent.
/// </summary>
public override bool SameData(IIfcBase item)
{
return SameContent(item);
}
public override bool SameContent(IIfcBase item)
{
// Properties is compared with ContentEqualsExpressSet, matching AddExpressSet in the hash; single
// entries use ==.
if (item is IfcProfileProperties a_1)
return
(this.Name == a_1.Name) &&
(this.Description == a_1.Description) &&
(this.Properties.ContentEqualsExpressSet(a_1.Properties)) &&
(this.ProfileDefinition == a_1.ProfileDefinition) &&
true;
return false;
}
private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4)
{
// Fields are added in a fixed order, and the result is also passed with the probe in Spawn.
// Changing the fields or their order changes which objects Spawn treats as equal.
var crc = new Crc32();
crc.Add(name_1);
crc.Add(description_2);
crc.AddExpressSet(properties_3);
crc.Add(profileDefinition_4);
return crc.Inverse;
}
public override IEnumerable<IfcId> AddOnTo()
{
// Names the profile definition as the object this one hangs on, or nothing when it is unset or
// null.
if (ProfileDefinition.Data == DataEntry.Value)
{
IfcId id_2 = ProfileDefinition.Value;
if (!id_2.IsNull)
return new[] { ProfileDefinition.Value };
}
return Enumerable.Empty<IfcId>();
}
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
var crc = new Crc32();
crc.AddDeepHash(Database, this.Name, addOns);
crc.AddDeepHash(Database, this.Description, addOns);
crc.AddDeepHashExpressSet(Database, this.Properties, addOns);
// Skipping ProfileDefinition when called as an add-on keeps the hash from descending into the
// owner that requested it.
if (!callAsAddOn)
crc.AddDeepHash(Database, this.ProfileDefinition, addOns);
List<IfcId> addOnConnection;
// Add-ons registered under this id are hashed as a set. When there are none, the hash of a null
// set is still mixed in, so both cases add one term.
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
if (item is IfcProfileProperties a_1)
{
if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, a_1.Database, a_1.Name, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, a_1.Database, a_1.Description, itemAddOns))
return false;
if (!ImportDeepComparison.DeepEqualsExpressSet(Database, this.Properties, thisAddOns, a_1.Database, a_1.Properties, itemAddOns))
return false;
// Same skip as in DeepHash, so both methods agree on which fields count.
if (!callAsAddOn && !ImportDeepComparison.DeepEquals(this.Database, this.ProfileDefinition, thisAddOns, a_1.Database, a_1.ProfileDefinition, itemAddOns))
return false;
List<IfcId> thisConnection;
List<IfcId> itemConnection;
// Registered add-on lists are compared last; a side with no entry passes null, covering all four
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
