/*
 * Models the IfcPerson entity as an immutable record of eight optional attributes, each holding an
 * IfcId or a read-only list of IfcIds, inside an IfcDatabase. Instances come from the public
 * constructor, from Spawn (which reuses an equal entity), from TryPersonFromIfcString when
 * parsing, or from the copy methods that move entities between databases. Identity checks rely on
 * ComputeContentHash, a CRC over the attributes. A probe object with a null database and a null id
 * is built with that hash and passed to ExistingIfcId to find candidates. Deep hashing and deep
 * equality also cover each entity's add-on lists, keyed by IfcId.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
    using EntryType1 = Entry<IfcId>;
    using EntryType2 = Entry<IfcId>;
    using EntryType3 = Entry<IfcId>;
    using EntryType4 = Entry<ReadOnlyCollection<IfcId>>;
    using EntryType5 = Entry<ReadOnlyCollection<IfcId>>;
    using EntryType6 = Entry<ReadOnlyCollection<IfcId>>;
    using EntryType7 = Entry<ReadOnlyCollection<IfcId>>;
    using EntryType8 = Entry<ReadOnlyCollection<IfcId>>;

    /// <summary>
    /// Express definition:
    /// <code>
    /// ENTITY IfcPerson;
    ///   Identification : OPTIONAL IfcIdentifier;
    ///   FamilyName : OPTIONAL IfcLabel;
    ///   GivenName : OPTIONAL IfcLabel;
    ///   MiddleNames : OPTIONAL LIST [1:?] OF IfcLabel;
    ///   PrefixTitles : OPTIONAL LIST [1:?] OF IfcLabel;
    ///   SuffixTitles : OPTIONAL LIST [1:?] OF IfcLabel;
    ///   Roles : OPTIONAL LIST [1:?] OF UNIQUE IfcActorRole;
    ///   Addresses : OPTIONAL LIST [1:?] OF UNIQUE IfcAddress;
    ///   INVERSE
    ///     EngagedIn : SET [1:?] OF IfcPersonAndOrganization FOR ThePerson;
    /// END_ENTITY;
    /// </code>
    /// </summary>
    public sealed class IfcPerson : IfcBase, IIfcActorSelect, IIfcBase, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
    {
        /// <summary>
        /// Each attribute is an Entry whose Data says whether Value holds anything: the other
        /// members read Value only when Data is DataEntry.Value. Fields are readonly, so changing a
        /// person means building a new entity with a new content hash.
        /// </summary>
        public readonly EntryType1 Identification;
        public readonly EntryType2 FamilyName;
        public readonly EntryType3 GivenName;
        /// <summary>
        /// The four list-valued attributes that follow hold a ReadOnlyCollection&lt;IfcId&gt;, so a
        /// person points at its labels, roles and addresses by id rather than holding the objects.
        /// </summary>
        public readonly EntryType4 MiddleNames;
        public readonly EntryType5 PrefixTitles;
        public readonly EntryType6 SuffixTitles;
        public readonly EntryType7 Roles;
        public readonly EntryType8 Addresses;


        public override IfcClassId ClassId() => IfcClassId.IfcPerson;

        /// <summary>
        /// Public entry point that computes the content hash from the arguments, chains to the
        /// private constructor and then registers the entity in the database. Unlike Spawn, it
        /// never looks for an existing equal entity, so it can create duplicates.
        /// </summary>
        public IfcPerson(
            IfcDatabase database,
            IfcId id,
            EntryType1 identification_1,
            EntryType2 familyName_2,
            EntryType3 givenName_3,
            EntryType4 middleNames_4,
            EntryType5 prefixTitles_5,
            EntryType6 suffixTitles_6,
            EntryType7 roles_7,
            EntryType8 addresses_8) : this(
                database,
                id,
                identification_1,
                familyName_2,
                givenName_3,
                middleNames_4,
                prefixTitles_5,
                suffixTitles_6,
                roles_7,
                addresses_8,
                ComputeContentHash(
                    identification_1, familyName_2, givenName_3,
                    middleNames_4, prefixTitles_5, suffixTitles_6,
                    roles_7, addresses_8))
        {
            // Runs after the chained constructor has assigned every field, so the entity is
            // registered with its final attributes and hash.
            AddToDatabase();
        }

        /// <summary>
        /// Assigns the fields only and does not register the entity. This lets Spawn and
        /// SpawnDeepCopyTo build unregistered probes with a null database, and add the real entity
        /// themselves once the lookup has run.
        /// </summary>
        private IfcPerson(
            IfcDatabase database,
            IfcId id,
            EntryType1 identification_1,
            EntryType2 familyName_2,
            EntryType3 givenName_3,
            EntryType4 middleNames_4,
            EntryType5 prefixTitles_5,
            EntryType6 suffixTitles_6,
            EntryType7 roles_7,
            EntryType8 addresses_8,
            uint contentHash) : base(database, id, contentHash)
        {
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
        /// Returns an entity with these attributes in db, creating one only if no match exists. The
        /// hash is computed once and shared by the probe and by any new entity.
        /// </summary>
        public static IfcPerson Spawn(
            IfcDatabase db,
            EntryType1 identification_1,
            EntryType2 familyName_2,
            EntryType3 givenName_3,
            EntryType4 middleNames_4,
            EntryType5 prefixTitles_5,
            EntryType6 suffixTitles_6,
            EntryType7 roles_7,
            EntryType8 addresses_8)
        {
            uint c = ComputeContentHash(
                identification_1, familyName_2, givenName_3,
                middleNames_4, prefixTitles_5, suffixTitles_6,
                roles_7, addresses_8);
            // The probe has no database and IfcId.Null, so it exists only to carry the content for
            // ExistingIfcId. A null result means no candidate was found.
            var existing = db.ExistingIfcId(new IfcPerson(
                null,
                IfcId.Null,
                identification_1,
                familyName_2,
                givenName_3,
                middleNames_4,
                prefixTitles_5,
                suffixTitles_6,
                roles_7,
                addresses_8,
                c));
            if (existing is null)
            {
                // A new entity takes the id one above the current maximum. For example, if
                // MaxIfcId() returns 41, the person becomes #42.
                IfcPerson e = new IfcPerson(
                db,
                new IfcId(db.MaxIfcId() + 1),
                identification_1,
                familyName_2,
                givenName_3,
                middleNames_4,
                prefixTitles_5,
                suffixTitles_6,
                roles_7,
                addresses_8,
                c);
                e.AddToDatabase();
                return e;
            }

            // With several matches, the one with the lowest id is returned. For example, if ids 12
            // and 7 both match, #7 is returned, so repeated calls give the same object.
            return (IfcPerson)db.GetObject(new IfcId(
                existing.Select(x => x.Id).Min()));
        }

        /// <summary>
        /// Builds a person from the already split attribute strings of one file record. Attributes
        /// are read by position 0 to 7. Any that are missing are treated as "$", so a list of three
        /// strings still gives eight attributes. A failed attribute is logged, marks the result as
        /// not ok and gets a Null entry, so parsing always returns an entity. The entity is built
        /// with the public constructor, so it is added to the database even when ok is false.
        /// </summary>
        public static (bool, IfcBase) TryPersonFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid c,
            List<string> data)
        {
            string s;
            bool ok = true;

            // If data holds no element at this index, "$" is passed to the parser in its place.
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType1 identification_1))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback for a single-id attribute is a Null entry around IfcId.Null, so
                // later code that checks Data skips it.
                identification_1 = new EntryType1(DataEntry.Null, IfcId.Null);
            }

            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType2 familyName_2))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + s);
                familyName_2 = new EntryType2(DataEntry.Null, IfcId.Null);
            }

            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType3 givenName_3))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + s);
                givenName_3 = new EntryType3(DataEntry.Null, IfcId.Null);
            }

            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType4 middleNames_4))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // List attributes fall back to a Null entry around the shared empty id collection
                // rather than null, so consumers that only check Data still get a non-null
                // collection.
                middleNames_4 = new EntryType4(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType5 prefixTitles_5))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                prefixTitles_5 = new EntryType5(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType6 suffixTitles_6))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                suffixTitles_6 = new EntryType6(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType7 roles_7))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                roles_7 = new EntryType7(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out EntryType8 addresses_8))
            {
                ok = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcPerson " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                addresses_8 = new EntryType8(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The id comes from the caller, not from MaxIfcId, so ids from the file are kept.
            return (ok, new IfcPerson(database, id, identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8));
        }

        /// <summary>
        /// Writes the record as "#id= IFCPERSON(a1,...,a8);" in attribute order. The first six
        /// attributes go through SelectToIfcString with the database, and Roles and Addresses
        /// through ToIfcString.
        /// </summary>
        public override string ToString()// This shows what the object would look like in an Ifc file...
            => ImportIO.ToIfcString(IfcId) + "= IFCPERSON("
                + ImportIO.SelectToIfcString(Identification, Database) + ","  // Entry<NotIfc.IfcId>
                + ImportIO.SelectToIfcString(FamilyName, Database) + ","  // Entry<NotIfc.IfcId>
                + ImportIO.SelectToIfcString(GivenName, Database) + ","  // Entry<NotIfc.IfcId>
                + ImportIO.SelectToIfcString(MiddleNames, Database) + ","   // Entry<ReadOnlyCollection<NotIfc.IfcId>>
                + ImportIO.SelectToIfcString(PrefixTitles, Database) + ","   // Entry<ReadOnlyCollection<NotIfc.IfcId>>
                + ImportIO.SelectToIfcString(SuffixTitles, Database) + ","   // Entry<ReadOnlyCollection<NotIfc.IfcId>>
                + ImportIO.ToIfcString(Roles) + "," // Entry<ReadOnlyCollection<NotIfc.IfcId>>
                + ImportIO.ToIfcString(Addresses) + ");"; // Entry<ReadOnlyCollection<NotIfc.IfcId>>

        /// <summary>
        /// Lazily yields every non-null id this person points at, in attribute order: the three
        /// single ids first, then each list's elements in list order. Attributes whose Data is not
        /// Value are skipped. Null ids inside a list are also skipped, so an empty or all-null list
        /// yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Value is read only when Data says a value is present, because Null entries carry
            // IfcId.Null.
            if (Identification.Data == DataEntry.Value)
            {
                var o = Identification.Value;
                if (!o.IsNull) yield return Identification.Value;
            }
            if (FamilyName.Data == DataEntry.Value)
            {
                var o = FamilyName.Value;
                if (!o.IsNull) yield return FamilyName.Value;
            }
            if (GivenName.Data == DataEntry.Value)
            {
                var o = GivenName.Value;
                if (!o.IsNull) yield return GivenName.Value;
            }
            // The extra null check on the collection guards list entries whose Data is Value but
            // whose collection reference is null.
            if (MiddleNames.Data == DataEntry.Value && MiddleNames.Value is not null)
            {
                foreach (var v in from id in MiddleNames.Value where !id.IsNull select id) yield return v;
            }
            if (PrefixTitles.Data == DataEntry.Value && PrefixTitles.Value is not null)
            {
                foreach (var v in from id in PrefixTitles.Value where !id.IsNull select id) yield return v;
            }
            if (SuffixTitles.Data == DataEntry.Value && SuffixTitles.Value is not null)
            {
                foreach (var v in from id in SuffixTitles.Value where !id.IsNull select id) yield return v;
            }
            if (Roles.Data == DataEntry.Value && Roles.Value is not null)
            {
                foreach (var v in from id in Roles.Value where !id.IsNull select id) yield return v;
            }
            if (Addresses.Data == DataEntry.Value && Addresses.Value is not null)
            {
                foreach (var v in from id in Addresses.Value where !id.IsNull select id) yield return v;
            }
        }

        /// <summary>
        /// Recreates this person in other under the ids given by map. Each attribute's ids are
        /// translated through IfcIdCopy. Because the public constructor is used, the copy registers
        /// itself in other and no search for an existing equal entity is made.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = this.IfcId.IfcIdCopy(map);
            var identification_1 = Identification.IfcIdCopy(map);
            var familyName_2 = FamilyName.IfcIdCopy(map);
            var givenName_3 = GivenName.IfcIdCopy(map);
            var middleNames_4 = MiddleNames.IfcIdCopy(map);
            var prefixTitles_5 = PrefixTitles.IfcIdCopy(map);
            var suffixTitles_6 = SuffixTitles.IfcIdCopy(map);
            var roles_7 = Roles.IfcIdCopy(map);
            var addresses_8 = Addresses.IfcIdCopy(map);

            // The result is discarded because the constructor has already added the copy to other.
            _ = new IfcPerson(other, copyId, identification_1, familyName_2, givenName_3, middleNames_4, prefixTitles_5, suffixTitles_6, roles_7, addresses_8);
        }

        /// <summary>
        /// Copies this person into target, reusing an equal entity there when one exists, and
        /// records the result in map. An entity already in map is skipped, which stops repeated
        /// copies when several objects refer to the same person.
        /// </summary>
        public override void SpawnDeepCopyTo(
           Dictionary<IfcId, IfcId> map, // Original => Copy
           Dictionary<IfcId, List<IfcId>> thisAddOns,
           IfcDatabase target,
           Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned into target first, so each idc_n holds ids that
                // are valid in target. The content hash is then computed over those translated ids
                // and can match entities already in target.
                var idc_1 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var idc_2 = FamilyName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var idc_3 = GivenName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var idc_4 = MiddleNames.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var idc_5 = PrefixTitles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var idc_6 = SuffixTitles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var idc_7 = Roles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var idc_8 = Addresses.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint c = ComputeContentHash(idc_1, idc_2, idc_3, idc_4, idc_5, idc_6, idc_7, idc_8);
                var existing = target.ExistingIfcId(new IfcPerson(
                    null,
                    IfcId.Null,
                    idc_1, idc_2, idc_3,
                    idc_4, idc_5, idc_6,
                    idc_7, idc_8, c));
                if (existing is not null)
                {
                    // Candidates are tried in ascending id order and the first that is deeply
                    // equal, including add-ons, is mapped. A match only by hash is not enough,
                    // because different content can share a CRC.
                    foreach (var id in existing.OrderBy(x => x.Id))
                    {
                        var found = (IfcPerson)target.GetObject(id);
                        if (DeepEquals(thisAddOns, found, targetAddOns, false))
                        {
                            // Dictionary.Add throws if the key is already present. The guard at
                            // the top of the method only covers the state at entry.
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // Spawn a new one
                var p = new IfcPerson(
                    target,
                    new IfcId(target.MaxIfcId() + 1),
                    idc_1,
                    idc_2,
        idc_3,
        idc_4,
    idc_5,
    idc_6,
    idc_7,
    idc_8,
                    c);
                p.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so map lookups made while
                // they are spawned already find this person's copy.
                map.Add(IfcId, p.IfcId);
                // Handle the add ons
                if (thisAddOns.TryGetValue(IfcId, out var label)
                    && label is not null)
                {
                    foreach (var x in from id in label
                                      select Database.GetObject(id) into x
                                      where x is not null
                                      select x)
                    {
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, p.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing: a person is never copied as an add-on of another entity. This matches
        /// AddOnTo, which returns no hooks.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary>
        /// For this entity, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(
            IIfcBase item)
            => SameContent(item);

        /// <summary>
        /// Shallow comparison of attribute content, not ids or database: single ids are compared
        /// with ==, and lists with ContentEquals. Any other type, and null, give false.
        /// </summary>
        public override bool SameContent(
            IIfcBase item)
        {
            if (item is not null
                && item is IfcPerson p)
            {
                if (Identification == p.Identification
                    && FamilyName == p.FamilyName
                    && GivenName == p.GivenName
                    && MiddleNames.ContentEquals(p.MiddleNames)
                    && PrefixTitles.ContentEquals(p.PrefixTitles)
                    && SuffixTitles.ContentEquals(p.SuffixTitles)
                    && Roles.ContentEquals(p.Roles)
                    && Addresses.ContentEquals(p.Addresses))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// CRC32 over the eight attributes in declaration order. Both constructors and both probe
        /// lookups depend on it. Reordering or adding a step changes the hash of every person, and
        /// ExistingIfcId can then no longer match against hashes stored earlier.
        /// </summary>
        static uint ComputeContentHash(
        EntryType1 attribute1,
        EntryType2 attribute2,
        EntryType3 attribute3,
        EntryType4 attribute4,
        EntryType5 attribute5,
        EntryType6 attribute6,
        EntryType7 attribute7,
        EntryType8 attribute8)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, attribute1);
            ImportIO.Add(crc, attribute2);
            ImportIO.Add(crc, attribute3);
            ImportExtensions.Add(crc, attribute4);
            ImportExtensions.Add(crc, attribute5);
            ImportExtensions.Add(crc, attribute6);
            ImportExtensions.Add(crc, attribute7);
            ImportExtensions.Add(crc, attribute8);
            return crc.Inverse;
        }

        /// <summary>
        /// A person hooks onto no other entity, so it has no add-on targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Structural hash that follows each attribute into the objects it references through the
        /// database. It then mixes in the hash of this person's own add-on set. A missing or null
        /// add-on entry is hashed as a null list, so the result stays defined when addOns is null.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns,
            bool callAsAddOn)
        {
            Crc32 c = new Crc32();
            c.AddDeepHash((IfcDataStorage)this.Database, this.Identification, addOns);
            c.AddDeepHash((IfcDataStorage)this.Database, this.FamilyName, addOns);
            c.AddDeepHash((IfcDataStorage)this.Database, this.GivenName, addOns);
            c.AddDeepHash((IfcDataStorage)this.Database, this.MiddleNames, addOns);
            c.AddDeepHash((IfcDataStorage)this.Database, this.PrefixTitles, addOns);
            c.AddDeepHash((IfcDataStorage)this.Database, this.SuffixTitles, addOns);
            c.AddDeepHash((IfcDataStorage)this.Database, this.Roles, addOns);
            c.AddDeepHash((IfcDataStorage)this.Database, this.Addresses, addOns);
            List<IfcId> li = null;
            if (addOns is not null)
            {
                if (addOns.TryGetValue(IfcId, out var labelledBy))
                {
                    if (labelledBy is not null)
                    {
                        li = labelledBy;
                    }
                }
            }
            // The add-on set is hashed as a whole by the database. Add-ons therefore affect the
            // result, so two persons with equal attributes but different add-ons hash differently.
            c.Add(Database.DeepHashExpressSet(li, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Structural equality across two databases, possibly different ones. It fails fast on
        /// null, on another type, or on the first attribute whose referenced content differs. Only
        /// then does it compare the two add-on sets. Each side's add-ons are looked up in its own
        /// dictionary by its own id, because ids differ between databases.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }

            if (!(item is IfcPerson te))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Identification, thisAddOns, (IfcDataStorage)te.Database, te.Identification, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, FamilyName, thisAddOns, (IfcDataStorage)te.Database, te.FamilyName, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, GivenName, thisAddOns, (IfcDataStorage)te.Database, te.GivenName, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, MiddleNames, thisAddOns, (IfcDataStorage)te.Database, te.MiddleNames, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, PrefixTitles, thisAddOns, (IfcDataStorage)te.Database, te.PrefixTitles, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SuffixTitles, thisAddOns, (IfcDataStorage)te.Database, te.SuffixTitles, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Roles, thisAddOns, (IfcDataStorage)te.Database, te.Roles, itemAddOns))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Addresses, thisAddOns, (IfcDataStorage)te.Database, te.Addresses, itemAddOns))
            {
                return false;
            }

            // A dictionary that is null, an id that is absent, or a null entry all leave the list
            // null, and both sides are then passed on in that form.
            List<IfcId> liThis = null;
            if (thisAddOns is not null)
            {
                if (thisAddOns.TryGetValue(this.IfcId, out var labelledByThis))
                {
                    if (labelledByThis is not null)
                    {
                        liThis = labelledByThis;
                    }
                }
            }

            List<IfcId> liItem = null;
            if (itemAddOns is not null)
            {
                if (itemAddOns.TryGetValue(te.IfcId, out var labelledByItem))
                {
                    if (labelledByItem is not null)
                    {
                        liItem = labelledByItem;
                    }
                }
            }
            // The set comparison decides whether the two persons carry equivalent add-ons.
            // SpawnDeepCopyTo needs this to reuse an entity only when the add-ons also match.
            if (!Database.DeepEqualsExpressSet(liThis, thisAddOns, te.Database, liItem, itemAddOns, true))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Inverse of IfcPersonAndOrganization.ThePerson, computed on each read by scanning every
        /// entity of that class in the database. The cost grows with the number of such entities,
        /// and nothing is cached.
        /// </summary>
        public IEnumerable<IfcPersonAndOrganization> EngagedIn
        {
            get
            {
                // Only links whose ThePerson entry holds a value equal to this person's id are
                // returned. The sequence is lazy, so it reflects the database at the time it is
                // enumerated.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcPersonAndOrganization)
                    .Select(x => (IfcPersonAndOrganization)x)
                    .Where(x => x.ThePerson.Data == DataEntry.Value && x.ThePerson.Value == IfcId);
            }
        }
    }
}
