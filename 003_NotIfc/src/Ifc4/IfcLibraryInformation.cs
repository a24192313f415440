/*
 * Holds six Entry<IfcId> attributes of one item kept in an IfcDatabase, where identical items are
 * reused rather than duplicated. Items enter a database by parsing a record's attribute strings,
 * through the public constructor, or through Spawn. Spawn first probes the database with a
 * detached instance (null database, IfcId.Null) that carries a precomputed content hash. Deep
 * hashing and deep equality follow the referenced items and their add-ons, so SpawnDeepCopyTo can
 * copy an item graph into another database and reuse equal items already there. ToString writes
 * the attributes in the same order that parsing reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcLibraryInformation : IfcExternalInformation, IIfcLibrarySelect
    {
        /// <summary>
        /// Each attribute counts as set only when Data is DataEntry.Value, and then Value holds the
        /// id of another item in the same Database; ReferencedIfcIds and the deep methods depend on
        /// that.
        /// </summary>
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Version;
        public readonly Entry<IfcId> Publisher;
        public readonly Entry<IfcId> VersionDate;
        public readonly Entry<IfcId> Location;
        public readonly Entry<IfcId> Description;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLibraryInformation;
        }


        /// <summary>
        /// IfcLibraryInformation constructor. IfcLibraryInformation is spawning Constructor. Before finalizing new item compares with other items.
        /// </summary>
        public IfcLibraryInformation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6)
            : this(database, id, 
                  name_1, version_2, publisher_3, versionDate_4, location_5, description_6, 
                  ComputeContentHash(name_1, version_2, publisher_3, versionDate_4, location_5, description_6))
		{
            // The public constructor registers the item at once, while the private one leaves
            // registration to its caller; Spawn and SpawnDeepCopyTo depend on this to build a
            // probe instance that is never added.
            AddToDatabase();
        }


        /// <summary>
        /// IfcLibraryInformation constructor. This is finalizing constructor. Do not use to spawn new item.
        /// </summary>
        private IfcLibraryInformation(IfcDatabase database, IfcId id, 
                  Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6, 
                  uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
            Version = version_2;
            Publisher = publisher_3;
            VersionDate = versionDate_4;
            Location = location_5;
            Description = description_6;
        }

        /// <summary>
        /// Returns the existing item with the same six entries if the database has one; otherwise
        /// it creates and registers a new item under a fresh id.
        /// </summary>
        public static IfcLibraryInformation Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6)
        {
            // The hash is computed once and passed to both the probe and the new item, so the two
            // carry the same value.
            uint computedHash = ComputeContentHash(name_1, version_2, publisher_3, versionDate_4, location_5, description_6);

            // The probe has no database and a null id; it only serves as the search key for
            // ExistingIfcId and is then dropped.
            var existing = db.ExistingIfcId(new IfcLibraryInformation(null, IfcId.Null,
                  name_1, version_2, publisher_3, versionDate_4, location_5, description_6, 
                  computedHash));
            // With several matches the smallest id wins: matches 12 and 7 return item 7.
            if (existing != null)
                return (IfcLibraryInformation) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            // The fresh id is one above the current maximum: MaxIfcId 41 gives 42.
            var result = new IfcLibraryInformation(db, new IfcId(db.MaxIfcId() + 1),
                  name_1, version_2, publisher_3, versionDate_4, location_5, description_6, 
                  computedHash);
            // The private constructor did not register the item, so it has to be added here before
            // it is returned.
            result.AddToDatabase();
            return result;
        }


        /// <summary>
        /// Reads attributes 0 to 5 of data in declaration order. The flag is false if any attribute
        /// failed to parse, but an item is still built with the defaults and registered.
        /// </summary>
        public static (bool, IfcBase) TryLibraryInformationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var allAttributeParseValid = true;
            // Missing trailing attributes count as "$". With four strings, Location and
            // Description read "$".
            var name_1_entryString = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(name_1_entryString, out Entry<IfcId> name_1)) { 
				allAttributeParseValid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {name_1_entryString}");
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // For obsolete files compare with declared default value $. Default value is used always.
            }
            var version_2_entryString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(version_2_entryString, out Entry<IfcId> version_2)) { 
				allAttributeParseValid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {version_2_entryString}");
				version_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // For obsolete files compare with declared default value $. Default value is used always.
            }
            var publisher_3_entryString = 2 < data.Count ? data[2] : "$";
            // Publisher is parsed as a select and resolved against the database, unlike the other
            // five attributes.
            if (!ImportIO.TrySelectFromIfcString(publisher_3_entryString, database, out Entry<IfcId> publisher_3)) { 
				allAttributeParseValid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {publisher_3_entryString}");
				publisher_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // For obsolete files compare with declared default value $. Default value is used always.
            }
            var versionDate_4_entryString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(versionDate_4_entryString, out Entry<IfcId> versionDate_4)) { 
				allAttributeParseValid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {versionDate_4_entryString}");
				versionDate_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // For obsolete files compare with declared default value $. Default value is used always.
            }
            var location_5_entryString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(location_5_entryString, out Entry<IfcId> location_5)) { 
				allAttributeParseValid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {location_5_entryString}");
				location_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // For obsolete files compare with declared default value $. Default value is used always.
            }
            var description_6_entryString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(description_6_entryString, out Entry<IfcId> description_6)) { 
				allAttributeParseValid = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {description_6_entryString}");
				description_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); // For obsolete files compare with declared default value $. Default value is used always.
            }

            // The public constructor adds this item under the id taken from the file, even when
            // the flag is false.
            return (allAttributeParseValid, new IfcLibraryInformation(database, id, 
                  name_1, version_2, publisher_3, versionDate_4, location_5, description_6));
        }

        /// <summary>
        /// Writes the id, then the six attributes in index order 0 to 5, so the output can be
        /// parsed back by TryLibraryInformationFromIfcString.
        /// </summary>
        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCLIBRARYINFORMATION({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Version, Database)},{ImportIO.SelectToIfcString(Publisher, Database)},{ImportIO.SelectToIfcString(VersionDate, Database)},{ImportIO.SelectToIfcString(Location, Database)},{ImportIO.SelectToIfcString(Description, Database)});";
        }

        /// <summary>
        /// Yields only attributes that hold a value with a non-null id, in declaration order.
        /// Omitted attributes are skipped.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            if (Name.Data==DataEntry.Value && !Name.Value.IsNull) 
                yield return Name.Value;

            if (Version.Data==DataEntry.Value && !Version.Value.IsNull) 
                yield return Version.Value;

            if (Publisher.Data==DataEntry.Value && !Publisher.Value.IsNull) 
                yield return Publisher.Value;

            if (VersionDate.Data==DataEntry.Value && !VersionDate.Value.IsNull) 
                yield return VersionDate.Value;

            if (Location.Data==DataEntry.Value && !Location.Value.IsNull) 
                yield return Location.Value;

            if (Description.Data==DataEntry.Value && !Description.Value.IsNull) 
                yield return Description.Value;
        }

        /// <summary>
        /// Translates this item's id and every referenced id through map, then builds the copy in
        /// other with the public constructor, which registers it. The referenced items should
        /// already be in map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var newId = IfcId.IfcIdCopy(map);
            var copy4InheritedFrom_0_0 = Name.IfcIdCopy(map);
            var copy4InheritedFrom_0_1 = Version.IfcIdCopy(map);
            var copy4InheritedFrom_0_2 = Publisher.IfcIdCopy(map);
            var copy4InheritedFrom_0_3 = VersionDate.IfcIdCopy(map);
            var copy4InheritedFrom_0_4 = Location.IfcIdCopy(map);
            var copy4InheritedFrom_0_5 = Description.IfcIdCopy(map);
            _ = new IfcLibraryInformation(other, newId, copy4InheritedFrom_0_0, copy4InheritedFrom_0_1, copy4InheritedFrom_0_2, copy4InheritedFrom_0_3, copy4InheritedFrom_0_4, copy4InheritedFrom_0_5);
        }

        /// <summary>
        /// Copies this item into target, reusing a deep-equal item there if one exists, and records
        /// source id to target id in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied, so the method stops; this also keeps map.Add
            // below from meeting an existing key.
            if (map.ContainsKey(IfcId))
                return;

            // Referenced items are spawned first so their target ids are known before this item is
            // hashed and compared in target.
            var copy4InheritedFrom_0_0 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var copy4InheritedFrom_0_1 = Version.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var copy4InheritedFrom_0_2 = Publisher.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var copy4InheritedFrom_0_3 = VersionDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var copy4InheritedFrom_0_4 = Location.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var copy4InheritedFrom_0_5 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // The hash covers the translated ids, because the lookup runs against target, not the
            // source database.
            uint computedHash = ComputeContentHash(copy4InheritedFrom_0_0, copy4InheritedFrom_0_1, copy4InheritedFrom_0_2, copy4InheritedFrom_0_3, copy4InheritedFrom_0_4, copy4InheritedFrom_0_5);

            var existing = target.ExistingIfcId(new IfcLibraryInformation(null, IfcId.Null, copy4InheritedFrom_0_0, copy4InheritedFrom_0_1, copy4InheritedFrom_0_2, copy4InheritedFrom_0_3, copy4InheritedFrom_0_4, copy4InheritedFrom_0_5, computedHash));
            if (existing != null) {
                // Candidates are checked in ascending id order, and the first one that is
                // deep-equal including add-ons is reused. Equal entries alone are not enough here.
                foreach (var id in existing.OrderBy(x => x.Id)) {
                    var targetItem = (IfcLibraryInformation) target.GetObject(id);
                    if (DeepEquals(thisAddOns, targetItem, targetAddOns, false)) {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }

            // The fresh id in target is one above its maximum: MaxIfcId 41 gives 42.
            var result = new IfcLibraryInformation(target, new IfcId(target.MaxIfcId() + 1), copy4InheritedFrom_0_0, copy4InheritedFrom_0_1, copy4InheritedFrom_0_2, copy4InheritedFrom_0_3, copy4InheritedFrom_0_4, copy4InheritedFrom_0_5, computedHash);
            result.AddToDatabase();
            // The mapping is recorded before add-ons are copied, so they can resolve their hook to
            // the new item.
            map.Add(IfcId, result.IfcId);

            // Add-ons listed for this id in the source are copied into target and hooked to the
            // new item. A null list and ids that Database does not return are skipped.
            if (thisAddOns.TryGetValue(IfcId, out var ids) && ids != null) {
                var sourceAddOns = ids.Select(id => Database.GetObject(id)).Where(x => x!=null);
                foreach (var a in sourceAddOns)
                    a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
            }
        }

        /// <summary>
        /// Has an empty body, in line with AddOnTo returning no hook ids for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Data equality is the same as content equality for this type.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the entries directly, so two items pointing to different but equivalent
            // items are not equal here; DeepEquals covers that case.
            if (item is IfcLibraryInformation x && 
                  Name == x.Name && Version == x.Version && Publisher == x.Publisher && VersionDate == x.VersionDate && Location == x.Location && Description == x.Description)
			  {
				return true;
			  }
			return false;
        }

        /// <summary>
        /// Feeds the six entries in a fixed order, so equal entries in the same order give an equal
        /// hash.
        /// </summary>
        private static uint ComputeContentHash(
                  Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(version_2);
            hash.Add(publisher_3);
            hash.Add(versionDate_4);
            hash.Add(location_5);
            hash.Add(description_6);
            return hash.Inverse;
        }

        /// <summary>
        /// No hook ids: this item is not attached to any other item.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

		/// <summary>
		/// Hashes the referenced items deeply through Database, then the set of add-ons recorded
		/// for this id. The callAsAddOn argument is not used in this body.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Version, addOns);
			hash.AddDeepHash(Database, Publisher, addOns);
			hash.AddDeepHash(Database, VersionDate, addOns);
			hash.AddDeepHash(Database, Location, addOns);
			hash.AddDeepHash(Database, Description, addOns);

			// A null addOns dictionary or a missing entry gives null, which is passed on as the
			// local add-on set.
			var localAddOns = addOns != null && addOns.TryGetValue(IfcId, out var sourceAddOns) ? sourceAddOns : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, localAddOns, addOns, true));

			return hash.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// A different type is never equal. The attributes are then compared deeply in
			// declaration order, and the first mismatch returns false.
			if (!(item is IfcLibraryInformation x))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Version, thisAddOns, x.Database, x.Version, itemAddOns))
				return false;
			if (!Database.DeepEquals(Publisher, thisAddOns, x.Database, x.Publisher, itemAddOns))
				return false;
			if (!Database.DeepEquals(VersionDate, thisAddOns, x.Database, x.VersionDate, itemAddOns))
				return false;
			if (!Database.DeepEquals(Location, thisAddOns, x.Database, x.Location, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
				return false;

			// Each side's add-ons are looked up in its own dictionary under its own id; a null
			// dictionary or a missing entry gives null.
			var localAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var sourceAddOns) ? sourceAddOns : null;
			var xAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xSourceAddOns) ? xSourceAddOns : null;

			// When all six attributes match, the result depends on comparing the two add-on sets
			// across the two databases.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, localAddOns, thisAddOns, x.Database, xAddOns, itemAddOns, true);
		}
        /// <summary>
        /// Returns IfcRelAssociatesLibrary objects relating to this IfcLibraryInformation object.
        /// </summary>
        public IEnumerable<IfcRelAssociatesLibrary> LibraryInfoForObjects => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesLibrary).Select(x => (IfcRelAssociatesLibrary) x).Where(x => x.RelatingLibrary.Data==DataEntry.Value && x.RelatingLibrary.Value==IfcId);

        /// <summary>
        /// Returns IfcLibraryReference objects relating to this IfcLibraryInformation object.
        /// </summary>
        public IEnumerable<IfcLibraryReference> HasLibraryReferences => Database.GetAllEntitiesOfType(IfcClassId.IfcLibraryReference).Select(x => (IfcLibraryReference) x).Where(x => x.ReferencedLibrary.Data==DataEntry.Value && x.ReferencedLibrary.Value==IfcId);
	}
}
