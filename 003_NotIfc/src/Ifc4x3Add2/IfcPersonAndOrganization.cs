namespace NotIfc.Ifc4x3Add2;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using System.Linq;

/// <summary>
/// Class definition for IFC entity <b>IfcPersonAndOrganization</b>.<br/>
/// 
/// <a href="https://standards.buildingsmart.org/IFC/DEV/IFC4_3/DOCS/HTML/schema/ifcutilityresource/lexical/ifcpersonandorganization.htm">IFC4x3 documentation</a>.<br/>
/// </summary>
/// <remarks>
///   Non-null attributes:
///    2: OrderedDataIndex = [0, 1]
///    1: UnsetDataIndex = [2]
///    Null-string replacement value: NotIfc.IfcId.Null
/// </remarks>
public sealed class IfcPersonAndOrganization : IfcBase, IIfcActorSelect {
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>IfcPerson</b> : REQUIRED]
    /// </summary>
    public readonly Entry<IfcId> ThePerson;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>IfcOrganization</b> : REQUIRED]
    /// </summary>
    public readonly Entry<IfcId> TheOrganization;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>LIST [0:?] OF IfcActorRole</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Roles;

    /// <returns><b>IfcClassId.IfcPersonAndOrganization</b></returns>
    public override IfcClassId ClassId() {
        return IfcClassId.IfcPersonAndOrganization;
    }

    /// <summary>
    /// Create an instance, which will be added to the database.
    /// </summary>
    /// <param name="database">reference to file database from which this instance was loaded</param>
    /// <param name="id">#name identifier in the file starting with # followed by an integer</param>
    /// <param name="thePerson_1">value for attribute <see cref="ThePerson"/></param>
    /// <param name="theOrganization_2">value for attribute <see cref="TheOrganization"/></param>
    /// <param name="roles_3">value for attribute <see cref="Roles"/></param>
    public IfcPersonAndOrganization(IfcDatabase database, IfcId id, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3)
     : this(database, id, thePerson_1, theOrganization_2, roles_3, ComputeContentHash(thePerson_1, theOrganization_2, roles_3)) {
        // Only this public constructor adds the entry to the database. The private one leaves that
        // choice to the caller.
        AddToDatabase();
    }

    private IfcPersonAndOrganization(IfcDatabase database, IfcId id, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3, uint contentHash) 
     : base(database, id, contentHash) {
        ThePerson = thePerson_1;
        TheOrganization = theOrganization_2;
        Roles = roles_3;
    }

    /// <summary>
    /// <br/>Check if an instance with the same content already exists in the database.<br/>
    /// Return the instance with the lowest IfcId value if found,<br/>
    /// otherwise create a new instance, which will be added to the database.
    /// </summary>
    /// <param name="db">reference to database, in which the instance may already exist</param>
    /// <param name="thePerson_1">value for attribute <see cref="ThePerson"/></param>
    /// <param name="theOrganization_2">value for attribute <see cref="TheOrganization"/></param>
    /// <param name="roles_3">value for attribute <see cref="Roles"/></param>
    public static IfcPersonAndOrganization Spawn(IfcDatabase db, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3) {
        var contentHash = ComputeContentHash(thePerson_1, theOrganization_2, roles_3);
        // This probe has a null database and IfcId.Null, and it goes through the private
        // constructor, so it is never added. It only carries the hash and values into the
        // duplicate lookup.
        var existingIfcIds = db.ExistingIfcId(new IfcPersonAndOrganization(null, IfcId.Null, thePerson_1, theOrganization_2, roles_3, contentHash));
        if( existingIfcIds != null ) {
            // If there are several equal entries, the lowest Id wins, so repeated Spawn calls
            // return the same entry.
            return (IfcPersonAndOrganization)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min()));
        } else {
            // The new Id is one above the current maximum. The hash already computed is reused.
            var t = new IfcPersonAndOrganization(db, new IfcId(db.MaxIfcId() + 1), thePerson_1, theOrganization_2, roles_3, contentHash);
            // The private constructor does not add the entry, so it is added explicitly here.
            t.AddToDatabase();
            return t;
        }
    }

    /// <summary>
    /// Attempt to parse the ifc parameter strings following initial '=' into an <see cref="IfcBase"/>.
    /// Invalid parameters return Null-Strings; which are reported but defaulted allowed to continue
    /// </summary>
    /// <param name="database">IfcDatabase the data is destined</param>
    /// <param name="id">previously parsed IfcId</param>
    /// <param name="c">previously parsed QGuid c</param>
    /// <param name="data">the rest of the line</param>
    /// <returns>Tuple (bool at, IfcBase) (at = allowed to continue)</returns>
    public static (bool, IfcBase) TryPersonAndOrganizationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data) {
        string s;
        var rc = true;
        // A missing parameter is treated as "$", so a short line yields unset attributes instead
        // of an index error.
        s = 0 < data.Count ? data[0] : "$";
        // If parsing fails, the attribute becomes a Null entry, the failure is reported and rc is
        // false. Parsing goes on so every bad attribute gets reported.
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> thePerson_1)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPersonAndOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            thePerson_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> theOrganization_2)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPersonAndOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            theOrganization_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> roles_3)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPersonAndOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            // An unparsable role list becomes a Null entry holding the shared empty collection,
            // not null.
            roles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        // The entry is created and added to the database even when rc is false.
        return (rc, new IfcPersonAndOrganization(database, id, thePerson_1, theOrganization_2, roles_3));
    }

    /// <returns>entry as ifc string</returns>
    public override string ToString() {
        // Output order must match the data[0..2] order used when parsing.
        return ImportIO.ToIfcString(IfcId) + "= IFCPERSONANDORGANIZATION(" 
         + ImportIO.ToIfcString(ThePerson) + ","
         + ImportIO.ToIfcString(TheOrganization) + ","
         + ImportIO.ToIfcString(Roles) + ");";
    }

    /// <returns>Referenced IfcIds</returns>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // Null and unset entries, and null Ids, are not reported as references.
        if ((ThePerson.Data == DataEntry.Value)&&( !ThePerson.Value.IsNull))
            yield return ThePerson.Value;
        if ((TheOrganization.Data == DataEntry.Value)&&( !TheOrganization.Value.IsNull))
            yield return TheOrganization.Value;
        if ((Roles.Data == DataEntry.Value) && (Roles.Value != null)) {
            foreach (var ifcId in Roles.Value.Where(id => !id.IsNull))
                    yield return ifcId;
        }
    }

    /// <summary>
    /// Add a copy of this instance to a different database.
    /// </summary>
    /// <param name="map">mapping from old to new ifcs (used to replace embedded ifcs)</param>
    /// <param name="other">target database</param>
    /// <returns>nothing returned, but a copy of this instance is added to <b>other</b> parameter database</returns>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
        // Both the own Id and each referenced Id are mapped into the target database's Id space
        // before the copy is built.
        var ifcId = IfcId.IfcIdCopy(map);
        var thePerson_1 = ThePerson.IfcIdCopy(map);
        var theOrganization_2 = TheOrganization.IfcIdCopy(map);
        var roles_3 = Roles.IfcIdCopy(map);
        new IfcPersonAndOrganization(other, ifcId, thePerson_1, theOrganization_2, roles_3);
    }

    /// <summary>
    /// Same as <see cref="SameContent(IIfcBase)"/>
    /// </summary>
    /// <param name="item">object to compare with this instance</param>
    /// <returns>same content as</returns>
    public override bool SameData(IIfcBase item) {
        return SameContent(item);
    }

    /// <summary>
    /// Test if the <b>item</b> has the same variable content as this instance<br/>
    /// Implements <see cref="IIfcBase"/>
    /// </summary>
    /// <param name="item">argument instance</param>
    /// <returns>Both instances have the same content</returns>
    public override bool SameContent(IIfcBase item) {
        // Person and organization compare by Id with ==, and roles compare by list content.
        return (item != null
         && item is IfcPersonAndOrganization o
         && ThePerson == o.ThePerson
         && TheOrganization == o.TheOrganization
         && Roles.ContentEquals(o.Roles));
    }

    /// <summary>
    /// The field order here fixes the hash. Anything SameContent treats as equal must give the same
    /// value here, or Spawn will create duplicates.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3) {
        var c = new Crc32();
        ImportIO.Add(c, thePerson_1);
        ImportIO.Add(c, theOrganization_2);
        ImportExtensions.Add(c, roles_3);
        return c.Inverse;
    }

    /// <summary>
    /// Every instance of this class referenced by a deeper level (Direction of Expand()), <br/>
    /// is added to the next level list, which will be expanded if it has not been expanded before, <br/>
    /// </summary>
    /// <remarks> use of IfcDeepComparison: at <see cref="DeepHash(Dictionary{IfcId, List{IfcId}}, bool)"/></remarks>
    /// <returns>nothing</returns>
    public override IEnumerable<IfcId> AddOnTo() {
        // Always empty: nothing is added to the next expansion level from this type.
        foreach (var ifcId in Enumerable.Empty<IfcId>())
                yield return ifcId;
    }

    /// <summary>
    /// Attempt to provide a sort of crc32 checksum, but does not include <see cref="IfcId.Id"/><br/>
    /// </summary>
    /// <remarks> use of IfcDeepComparison: ImportDeepHash, SharedDeepHash</remarks>
    /// <param name="addOns">entities from another database this entity depends on</param>
    /// <param name="callAsAddOn">used for verbose debugging</param>
    /// <returns>a deep "hash" value for reference, not a well-defined unique hash for equivalence testing depends on addOns.</returns>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
        var c = new Crc32();
        // Keep this hashing order matched with the comparison order in DeepEquals.
        ImportDeepComparison.AddDeepHash(c, Database, ThePerson, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, TheOrganization, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, Roles, addOns);
        // A missing add-on entry, or a null map, is passed on as null.
        List<IfcId>? thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
        c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
        return c.Inverse;
    }

    /// <summary>
    /// <b>Verbose check of deep equality</b><br/>
    /// This detects differences in case of error.<br/>
    /// If updated, the methods <see cref="IIfcBase.DeepHash(Dictionary{IfcId, List{IfcId}}, bool)"/><br/>
    /// and <see cref="DeepEquals(Dictionary{IfcId, List{IfcId}}, IIfcBase, Dictionary{IfcId, List{IfcId}}, bool)"/> need to be updated consistently.
    /// </summary>
    /// <remarks> use of IfcDeepComparison: ImportDeepComparison.DeepEquals, SharedDeepComparison.DeepEqualsExpressSet</remarks>
    /// <param name="thisAddOns">entities from other database this entity depends on</param>
    /// <param name="item">compare with this instance</param>
    /// <param name="itemAddOns">entities from other database item depends on</param>
    /// <param name="callAsAddOn">used for verbose debugging</param>
    /// <returns>true: objects are considered deeply equivalent, false => considered not equivalent</returns>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
        if (item == null)
            return false;
        var other = item as IfcPersonAndOrganization;
        if (other == null)
            return false;
        // Each side is resolved in its own database with its own add-on map. The first attribute
        // that differs ends the check.
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.ThePerson, thisAddOns, other.Database, other.ThePerson, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.TheOrganization, thisAddOns, other.Database, other.TheOrganization, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.Roles, thisAddOns, other.Database, other.Roles, itemAddOns))
            return false;
        // Each side's add-on list is looked up by that side's own Id.
        List<IfcId>? thisAddOns_ = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisL) ? thisL : null;
        List<IfcId>? itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemL) ? itemL : null;
        return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_, thisAddOns, other.Database, itemAddOns_, itemAddOns, true);
    }
}
