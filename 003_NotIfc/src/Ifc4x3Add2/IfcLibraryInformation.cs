/*
 * Represents one library-information record in an IfcDatabase, holding six attribute entries that
 * each pair a DataEntry state with an IfcId. A record comes into being in one of three ways: Spawn
 * reuses a matching stored record or registers a new one; TryLibraryInformationFromIfcString
 * builds one from parsed text; AddCopyTo rebuilds it in another database. The public constructor
 * registers the object in its database as it is built. A content hash over the six entries is
 * computed once at construction and handed to the base class. SameContent gives a shallow
 * comparison, while DeepHash and DeepEquals follow the entries into the database. Two inverse
 * properties scan the database for objects that point back at this record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;


/*
All information of a certain library can be entered using this entity.
*/
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcLibraryInformation : IfcExternalInformation, IIfcLibrarySelect // Entity
{
    /// <summary>
    /// Each entry pairs a DataEntry state with an IfcId; only entries in the Value state with a
    /// non-null id count as references in ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Version;
    public readonly Entry<IfcId> Publisher;
    public readonly Entry<IfcId> VersionDate;
    public readonly Entry<IfcId> Location;
    public readonly Entry<IfcId> Description;

    public override IfcClassId ClassId() => IfcClassId.IfcLibraryInformation;

    /// <summary>
    /// Computes the content hash from the six entries, chains to the private constructor, then adds
    /// the new object to database, so records built this way, including those from parsing and
    /// AddCopyTo, are registered without a separate call.
    /// </summary>
    public IfcLibraryInformation(IfcDatabase database, IfcId id, 
	    Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6)
	: this(database, id, 
	    name_1, version_2, publisher_3, versionDate_4, location_5, description_6, 
		ComputeContentHash(name_1, version_2, publisher_3, versionDate_4, location_5, description_6) )
    {
        AddToDatabase();
    }

    /// <summary>
    /// Only assigns fields and passes the hash to the base; it does not register the object, which
    /// lets Spawn build a throwaway probe with a null database and IfcId.Null.
    /// </summary>
    IfcLibraryInformation(IfcDatabase database, IfcId id, 
		Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6, uint contentHash)
	    : base(database, id, contentHash)
	{
		Name = name_1;
		Version = version_2;
		Publisher = publisher_3;
		VersionDate = versionDate_4;
		Location = location_5;
		Description = description_6;
	
    }

/// <summary>
/// Returns a stored record with equal content if the database has one, otherwise creates and
/// registers a new one. For example, if stored records with ids 12 and 40 match, the one with id 12
/// is returned; if none match and the highest id is 57, the new record gets id 58.
/// </summary>
public static IfcLibraryInformation Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6)
	{
	    uint contentHash = ComputeContentHash(name_1, version_2, publisher_3, versionDate_4, location_5, description_6);
		// The probe uses the private constructor, so it is never added to any database; it exists
		// only to be matched by ExistingIfcId together with its precomputed hash.
		var preExisting = db.ExistingIfcId(new IfcLibraryInformation(null, NotIfc.IfcId.Null, name_1, version_2, publisher_3, versionDate_4, location_5, description_6, contentHash));
		// When several records match, the smallest id is taken, so the choice does not depend on
		// the order in which the matches come back.
		if (preExisting != null) return (IfcLibraryInformation)db.GetObject(new IfcId(preExisting.Select(x => x.Id).Min()));
	    // The private constructor is used here so that registration happens once, on the next
	    // line.
	    var s = new IfcLibraryInformation(db, new IfcId(db.MaxIfcId() + 1), name_1, version_2, publisher_3, versionDate_4, location_5, description_6, contentHash);
	    s.AddToDatabase();
	    return s;
	}

    /// <summary>
    /// Builds a record from up to six strings in the order Name, Version, Publisher, VersionDate,
    /// Location, Description. A missing position is read as "$". A string that fails to parse is
    /// logged as an error naming this id and the text, and that entry becomes Null. Parsing carries
    /// on after a failure, and Success ends false if any attribute failed.
    /// </summary>
    public static (bool Success, IfcBase Result) TryLibraryInformationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
	{
		bool fromParseOk = true;
		// With data holding only two strings, positions 2 to 5 fall back to "$" and go through the
		// same parse as any other value.
		string strName_1 = 0 < data.Count ? data[0] : "$";
	
		if (!ImportIO.TryFromIfcString(strName_1, out Entry<IfcId> name_1)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryInformation)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strName_1}");
			name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strVersion_2 = 1 < data.Count ? data[1] : "$";
	
		if (!ImportIO.TryFromIfcString(strVersion_2, out Entry<IfcId> version_2)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryInformation)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strVersion_2}");
			version_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strPublisher_3 = 2 < data.Count ? data[2] : "$";
	
		// Publisher is the only attribute parsed as a select, and that parser also receives the
		// database.
		if (!ImportIO.TrySelectFromIfcString(strPublisher_3, database, out Entry<IfcId> publisher_3)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryInformation)} { id.ToIfcString() } : Cannot parse Entry<SELECT (IfcId)> from {strPublisher_3}");
			publisher_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strVersionDate_4 = 3 < data.Count ? data[3] : "$";
	
		if (!ImportIO.TryFromIfcString(strVersionDate_4, out Entry<IfcId> versionDate_4)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryInformation)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strVersionDate_4}");
			versionDate_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strLocation_5 = 4 < data.Count ? data[4] : "$";
	
		if (!ImportIO.TryFromIfcString(strLocation_5, out Entry<IfcId> location_5)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryInformation)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strLocation_5}");
			location_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strDescription_6 = 5 < data.Count ? data[5] : "$";
	
		if (!ImportIO.TryFromIfcString(strDescription_6, out Entry<IfcId> description_6)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryInformation)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strDescription_6}");
			description_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

        // Uses the public constructor, so the record is registered under id even when Success is
        // false.
        return (fromParseOk, new IfcLibraryInformation(database, id, name_1, version_2, publisher_3, versionDate_4, location_5, description_6));
	}

    /// <summary>
    /// Writes the id followed by the six attributes in constructor order, each formatted by
    /// SelectToIfcString against this object's database.
    /// </summary>
    public override string ToString() => $"{IfcId.ToIfcString()}= IFCLIBRARYINFORMATION({Name.SelectToIfcString(Database)},{Version.SelectToIfcString(Database)},{Publisher.SelectToIfcString(Database)},{VersionDate.SelectToIfcString(Database)},{Location.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)});";

    /// <summary>
    /// Yields, in attribute order, the ids this record points to. Entries not in the Value state
    /// are skipped, and so are Value entries holding a null id, so a record with every attribute
    /// unset yields nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
		if ((Name.Data == DataEntry.Value) && (!Name.Value.IsNull)) {
			yield return Name.Value;
		}

		if ((Version.Data == DataEntry.Value) && (!Version.Value.IsNull)) {
			yield return Version.Value;
		}

		if ((Publisher.Data == DataEntry.Value) && (!Publisher.Value.IsNull)) {
			yield return Publisher.Value;
		}

		if ((VersionDate.Data == DataEntry.Value) && (!VersionDate.Value.IsNull)) {
			yield return VersionDate.Value;
		}

		if ((Location.Data == DataEntry.Value) && (!Location.Value.IsNull)) {
			yield return Location.Value;
		}

		if ((Description.Data == DataEntry.Value) && (!Description.Value.IsNull)) {
			yield return Description.Value;
		}
    }

	/// <summary>
	/// Translates this record's own id and every entry's id through map and builds the copy in
	/// other, where the public constructor registers it.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var thisIdCopy = IfcId.IfcIdCopy(map);
		var nameCopy = Name.IfcIdCopy(map);
		var versionCopy = Version.IfcIdCopy(map);
		var publisherCopy = Publisher.IfcIdCopy(map);
		var versionDateCopy = VersionDate.IfcIdCopy(map);
		var locationCopy = Location.IfcIdCopy(map);
		var descriptionCopy = Description.IfcIdCopy(map);

		new IfcLibraryInformation(other, thisIdCopy, nameCopy, versionCopy, publisherCopy, versionDateCopy, locationCopy, descriptionCopy);
	}
    
    /// <summary>
    /// Entries are compared with ==, so two records with equal ids match even when they belong to
    /// different databases; an item of any other type gives false.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);

	public override bool SameContent(IIfcBase item) => 
		item is IfcLibraryInformation i ?
			Name == i.Name &&
			Version == i.Version &&
			Publisher == i.Publisher &&
			VersionDate == i.VersionDate &&
			Location == i.Location &&
			Description == i.Description : false;
    
	/// <summary>
	/// CRC32 over the six entries in attribute order, returned as Inverse. Because the order of the
	/// Add calls shapes the hash, two records with the same values in swapped attributes hash
	/// differently.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<IfcId> location_5, Entry<IfcId> description_6)
	{
        var hasher = new Crc32();
		hasher.Add(name_1);
		hasher.Add(version_2);
		hasher.Add(publisher_3);
		hasher.Add(versionDate_4);
		hasher.Add(location_5);
		hasher.Add(description_6);

        return hasher.Inverse;
	}
	
    /// <summary>
    /// This record attaches to no other object as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Follows each attribute into the database for a deep hash, then folds in a hash of the add-on
    /// list recorded for this id. When addOns is null, or has no entry for this id, a null list is
    /// passed to the add-on hash.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
        var hasher = new Crc32();
        
        hasher.AddDeepHash(Database, Name, addOns);
        hasher.AddDeepHash(Database, Version, addOns);
        hasher.AddDeepHash(Database, Publisher, addOns);
        hasher.AddDeepHash(Database, VersionDate, addOns);
        hasher.AddDeepHash(Database, Location, addOns);
        hasher.AddDeepHash(Database, Description, addOns);
        List<IfcId> addOnsForThis; if (addOns != null) addOns.TryGetValue(IfcId, out addOnsForThis); else addOnsForThis = null;
        hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsForThis, addOns, true));

        return hasher.Inverse;
    }

    /// <summary>
    /// Returns false for null or another type. Otherwise it compares the attributes across the two
    /// databases in order and stops at the first difference. Only when all six match are the add-on
    /// lists of both records compared.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
        if (item == null) return false;
        var i = item as IfcLibraryInformation;
        if (i == null) return false;
        
        if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
        if (!Database.DeepEquals(Version, thisAddOns, i.Database, i.Version, itemAddOns)) return false;
        if (!Database.DeepEquals(Publisher, thisAddOns, i.Database, i.Publisher, itemAddOns)) return false;
        if (!Database.DeepEquals(VersionDate, thisAddOns, i.Database, i.VersionDate, itemAddOns)) return false;
        if (!Database.DeepEquals(Location, thisAddOns, i.Database, i.Location, itemAddOns)) return false;
        if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
    
        // A null dictionary or a missing key leaves the list null, and that null is what the
        // add-on comparison receives.
        List<IfcId> addOnsForThis = null; thisAddOns?.TryGetValue(IfcId, out addOnsForThis);
        List<IfcId> addOnsForItem = null; itemAddOns?.TryGetValue(i.IfcId, out addOnsForItem);
        return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsForThis, thisAddOns, i.Database, addOnsForItem, itemAddOns, true);
    }
		// INVERSE

		public IEnumerable<IfcRelAssociatesLibrary> LibraryInfoForObjects { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesLibrary)
				.Select(x => (IfcRelAssociatesLibrary)x)
				.Where(x => x.RelatingLibrary.Data == DataEntry.Value && x.RelatingLibrary.Value == this.IfcId); }

		// INVERSE

		public IEnumerable<IfcLibraryReference> HasLibraryReferences { get => Database.GetAllEntitiesOfType(IfcClassId.IfcLibraryReference)
				.Select(x => (IfcLibraryReference)x)
				.Where(x => x.ReferencedLibrary.Data == DataEntry.Value && x.ReferencedLibrary.Value == this.IfcId); }
	} // class

} // namespace
