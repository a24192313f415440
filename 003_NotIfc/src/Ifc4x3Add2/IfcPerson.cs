namespace NotIfc.Ifc4x3Add2;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using System.Linq;

/// <summary>
/// Class definition for IFC entity <b>IfcPerson</b>.<br/>
/// 
/// <a href="https://standards.buildingsmart.org/IFC/DEV/IFC4_3/DOCS/HTML/schema/ifckernel/lexical/ifcperson.htm">IFC4x3 documentation</a>.<br/>
/// </summary>
/// <remarks>
///  relationships:
///  inverse:
///   EngagedIn (IfcPersonAndOrganization.ThePerson) : 0,N
/// </remarks>
/// <remarks>
///   Non-null attributes:
///    1: OrderedDataIndex = [0]
///    0: UnsetDataIndex = []
///    Null-string replacement value: NotIfc.IfcId.Null
/// </remarks>
public sealed class IfcPerson : IfcBase, IIfcActorSelect {
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>IfcIdentifier</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<IfcId> Identification;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>IfcLabel</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<IfcId> FamilyName;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>IfcLabel</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<IfcId> GivenName;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>LIST [0:?] OF IfcLabel</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> MiddleNames;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>LIST [0:?] OF IfcLabel</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> PrefixTitles;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>LIST [0:?] OF IfcLabel</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> SuffixTitles;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>LIST [0:?] OF IfcActorRole</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Roles;
    /// <summary>
    /// IFC attribute.<br/>
    /// [<b>LIST [0:?] OF IfcAddress</b> : OPTIONAL]
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Addresses;

    /// <returns><b>IfcClassId.IfcPerson</b></returns>
    public override IfcClassId ClassId() {
        // Identifies this entry's type to the database. The EngagedIn filter relies on IfcClassId
        // values like this one.
        return IfcClassId.IfcPerson;
    }

    /// <summary>
    /// Create an instance, which will be added to the database.
    /// </summary>
    /// <param name="database">reference to file database from which this instance was loaded</param>
    /// <param name="id">#name identifier in the file starting with # followed by an integer</param>
    /// <param name="identification_1">value for attribute <see cref="Identification"/></param>
    /// <param name="familyName_2">value for attribute <see cref="FamilyName"/></param>
    /// <param name="givenName_3">value for attribute <see cref="GivenName"/></param>
    /// <param name="middleNames_4">value for attribute <see cref="MiddleNames"/></param>
    /// <param name="prefixTitles_5">value for attribute <see cref="PrefixTitles"/></param>
    /// <param name="suffixTitles_6">value for attribute <see cref="SuffixTitles"/></param>
    /// <param name="roles_7">value for attribute <see cref="Roles"/></param>
    /// <param name="addresses_8">value for attribute <see cref="Addresses"/></param>
    public IfcPerson(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8)
     : this(database, id, identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8, ComputeContentHash(identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8)) {
        // Only the public constructor adds itself to the database. Spawn's lookup probe and its
        // new entry use the private constructor, so they control when, or whether, they are added.
        AddToDatabase();
    }

    /// <summary>
    /// This constructor takes a precomputed hash and never touches the database. That lets a probe
    /// be built with a null database.
    /// </summary>
    private IfcPerson(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8, uint contentHash) 
     : base(database, id, contentHash) {
        Identification = identification_1;
        FamilyName = familyName_2;
        GivenName = givenName_3;
        MiddleNames = middleNames_4;
        PrefixTitles = prefixTitles_5;
        SuffixTitles = suffixTitles_6;
        Roles = roles_7;
        Addresses = addresses_8;
    }

    /// <summary>
    /// <br/>Check if an instance with the same content already exists in the database.<br/>
    /// Return the instance with the lowest IfcId value if found,<br/>
    /// otherwise create a new instance, which will be added to the database.
    /// </summary>
    /// <param name="db">reference to database, in which the instance may already exist</param>
    /// <param name="identification_1">value for attribute <see cref="Identification"/></param>
    /// <param name="familyName_2">value for attribute <see cref="FamilyName"/></param>
    /// <param name="givenName_3">value for attribute <see cref="GivenName"/></param>
    /// <param name="middleNames_4">value for attribute <see cref="MiddleNames"/></param>
    /// <param name="prefixTitles_5">value for attribute <see cref="PrefixTitles"/></param>
    /// <param name="suffixTitles_6">value for attribute <see cref="SuffixTitles"/></param>
    /// <param name="roles_7">value for attribute <see cref="Roles"/></param>
    /// <param name="addresses_8">value for attribute <see cref="Addresses"/></param>
    public static IfcPerson Spawn(IfcDatabase db, Entry<IfcId> identification_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8) {
        var contentHash = ComputeContentHash(identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8);
        // This probe passes a null database and IfcId.Null, and it goes through the private
        // constructor, so it is never added anywhere. It exists only to carry the precomputed
        // content hash and the attribute values into the lookup.
        var existingIfcIds = db.ExistingIfcId(new IfcPerson(null, IfcId.Null, identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8, contentHash));
        if( existingIfcIds != null ) {
            // ExistingIfcId returns null when nothing matches. Otherwise it may return several
            // equal entries, and taking the minimum Id makes repeated Spawn calls with the same
            // values always resolve to the same entry.
            return (IfcPerson)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min()));
        } else {
            // The new Id is one above the current maximum. The same contentHash is passed in so it
            // is not computed a second time.
            var t = new IfcPerson(db, new IfcId(db.MaxIfcId() + 1), identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8, contentHash);
            // The private constructor does not add the entry, so this explicit add is required
            // before returning.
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
    public static (bool, IfcBase) TryPersonFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data) {
        string s;
        var rc = true;
        // A missing trailing parameter is read as "$", the unset marker, so short lines still
        // parse instead of throwing an out-of-range error.
        s = 0 < data.Count ? data[0] : "$";
        // On a parse failure the attribute becomes a Null entry, rc becomes false and a message is
        // reported. The entry is still built and added below, so the caller decides whether to
        // continue.
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_1)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            identification_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> familyName_2)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            familyName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> givenName_3)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            givenName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> middleNames_4)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            // Failed list attributes fall back to ImportIO.EmptyIfcIdCollection rather than null.
            // This keeps later Value accesses on a Null entry from dereferencing null.
            middleNames_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        s = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> prefixTitles_5)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            prefixTitles_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        s = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> suffixTitles_6)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            suffixTitles_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        s = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> roles_7)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            roles_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        s = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> addresses_8)) {
            rc = false;
            Messages.Handle(Messages.Type.Error, $"IfcPerson {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            addresses_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        // The public constructor is used here, so the parsed entry is added to the database even
        // when rc is false.
        return (rc, new IfcPerson(database, id, identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8));
    }

    /// <returns>entry as ifc string</returns>
    public override string ToString() {
        // Attribute order in the output must match the parse order in TryPersonFromIfcString
        // (data[0] through data[7]) for the text to read back.
        return ImportIO.ToIfcString(IfcId) + "= IFCPERSON(" 
         + ImportIO.SelectToIfcString(Identification, Database) + ","
         + ImportIO.SelectToIfcString(FamilyName, Database) + ","
         + ImportIO.SelectToIfcString(GivenName, Database) + ","
         + ImportIO.SelectToIfcString(MiddleNames, Database) + ","
         + ImportIO.SelectToIfcString(PrefixTitles, Database) + ","
         + ImportIO.SelectToIfcString(SuffixTitles, Database) + ","
         + ImportIO.ToIfcString(Roles) + ","
         + ImportIO.ToIfcString(Addresses) + ");";
    }

    /// <returns>Referenced IfcIds</returns>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // Only entries that hold a Value with a non-null Id count as references. Null and unset
        // entries contribute nothing.
        if ((Identification.Data == DataEntry.Value)&&( !Identification.Value.IsNull))
            yield return Identification.Value;
        if ((FamilyName.Data == DataEntry.Value)&&( !FamilyName.Value.IsNull))
            yield return FamilyName.Value;
        if ((GivenName.Data == DataEntry.Value)&&( !GivenName.Value.IsNull))
            yield return GivenName.Value;
        // Lists are checked for null before iteration, and null Ids inside a list are filtered out
        // one by one.
        if ((MiddleNames.Data == DataEntry.Value) && (MiddleNames.Value != null)) {
            foreach (var ifcId in MiddleNames.Value.Where(id => !id.IsNull))
                    yield return ifcId;
        }
        if ((PrefixTitles.Data == DataEntry.Value) && (PrefixTitles.Value != null)) {
            foreach (var ifcId in PrefixTitles.Value.Where(id => !id.IsNull))
                    yield return ifcId;
        }
        if ((SuffixTitles.Data == DataEntry.Value) && (SuffixTitles.Value != null)) {
            foreach (var ifcId in SuffixTitles.Value.Where(id => !id.IsNull))
                    yield return ifcId;
        }
        if ((Roles.Data == DataEntry.Value) && (Roles.Value != null)) {
            foreach (var ifcId in Roles.Value.Where(id => !id.IsNull))
                    yield return ifcId;
        }
        if ((Addresses.Data == DataEntry.Value) && (Addresses.Value != null)) {
            foreach (var ifcId in Addresses.Value.Where(id => !id.IsNull))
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
        // Ids are translated through map, including this entry's own Id. The public constructor
        // then adds the copy to other.
        var ifcId = IfcId.IfcIdCopy(map);
        var identification_1 = Identification.IfcIdCopy(map);
        var familyName_2 = FamilyName.IfcIdCopy(map);
        var givenName_3 = GivenName.IfcIdCopy(map);
        var middleNames_4 = MiddleNames.IfcIdCopy(map);
        var prefixTitles_5 = PrefixTitles.IfcIdCopy(map);
        var suffixTitles_6 = SuffixTitles.IfcIdCopy(map);
        var roles_7 = Roles.IfcIdCopy(map);
        var addresses_8 = Addresses.IfcIdCopy(map);
        new IfcPerson(other, ifcId, identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8);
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
        // Single Ids compare with ==, while lists compare by element content through
        // ContentEquals. Two distinct collections with equal items therefore count as the same.
        return (item != null
         && item is IfcPerson o
         && Identification == o.Identification
         && FamilyName == o.FamilyName
         && GivenName == o.GivenName
         && MiddleNames.ContentEquals(o.MiddleNames)
         && PrefixTitles.ContentEquals(o.PrefixTitles)
         && SuffixTitles.ContentEquals(o.SuffixTitles)
         && Roles.ContentEquals(o.Roles)
         && Addresses.ContentEquals(o.Addresses));
    }

    /// <summary>
    /// The feed order fixes the hash. Entries that SameContent treats as equal must hash equally,
    /// or Spawn's lookup will miss duplicates.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> identification_1, Entry<IfcId> familyName_2, Entry<IfcId> givenName_3, Entry<ReadOnlyCollection<IfcId>> middleNames_4, Entry<ReadOnlyCollection<IfcId>> prefixTitles_5, Entry<ReadOnlyCollection<IfcId>> suffixTitles_6, Entry<ReadOnlyCollection<IfcId>> roles_7, Entry<ReadOnlyCollection<IfcId>> addresses_8) {
        var c = new Crc32();
        ImportIO.Add(c, identification_1);
        ImportIO.Add(c, familyName_2);
        ImportIO.Add(c, givenName_3);
        ImportExtensions.Add(c, middleNames_4);
        ImportExtensions.Add(c, prefixTitles_5);
        ImportExtensions.Add(c, suffixTitles_6);
        ImportExtensions.Add(c, roles_7);
        ImportExtensions.Add(c, addresses_8);
        // The database Id is not part of this hash, so identical content under different Ids
        // hashes the same.
        return c.Inverse;
    }

    /// <summary>
    /// Every instance of this class referenced by a deeper level (Direction of Expand()), <br/>
    /// is added to the next level list, which will be expanded if it has not been expanded before, <br/>
    /// </summary>
    /// <remarks> use of IfcDeepComparison: at <see cref="DeepHash(Dictionary{IfcId, List{IfcId}}, bool)"/></remarks>
    /// <returns>nothing</returns>
    public override IEnumerable<IfcId> AddOnTo() {
        // Always an empty sequence: this type adds nothing to the next expansion level.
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
        // The attributes are hashed in the same order that DeepEquals compares them. Keep both in
        // step when adding or reordering attributes.
        var c = new Crc32();
        ImportDeepComparison.AddDeepHash(c, Database, Identification, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, FamilyName, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, GivenName, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, MiddleNames, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, PrefixTitles, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, SuffixTitles, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, Roles, addOns);
        ImportDeepComparison.AddDeepHash(c, Database, Addresses, addOns);
        // An entry with no add-on list, or a null addOns map, passes null on rather than an empty
        // list.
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
        // Null or a different entity type is never deeply equal.
        if (item == null)
            return false;
        var other = item as IfcPerson;
        if (other == null)
            return false;
        // Each attribute is resolved against its own database and add-on map, so the two entries
        // may live in different databases.
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.Identification, thisAddOns, other.Database, other.Identification, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.FamilyName, thisAddOns, other.Database, other.FamilyName, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.GivenName, thisAddOns, other.Database, other.GivenName, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.MiddleNames, thisAddOns, other.Database, other.MiddleNames, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.PrefixTitles, thisAddOns, other.Database, other.PrefixTitles, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.SuffixTitles, thisAddOns, other.Database, other.SuffixTitles, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.Roles, thisAddOns, other.Database, other.Roles, itemAddOns))
            return false;
        if (false == ImportDeepComparison.DeepEquals(this.Database, this.Addresses, thisAddOns, other.Database, other.Addresses, itemAddOns))
            return false;
        // Each side looks up its add-on list by its own Id, since the Ids differ between the
        // databases.
        List<IfcId>? thisAddOns_ = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisL) ? thisL : null;
        List<IfcId>? itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemL) ? itemL : null;
        return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_, thisAddOns, other.Database, itemAddOns_, itemAddOns, true);
    }
    // Inverse references from other to this.
    public IEnumerable<IfcPersonAndOrganization> EngagedIn { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcPersonAndOrganization).Select(x => (IfcPersonAndOrganization)x).Where(x => (x.ThePerson.Data == DataEntry.Value)&&(x.ThePerson.Value == IfcId)); } }
}
