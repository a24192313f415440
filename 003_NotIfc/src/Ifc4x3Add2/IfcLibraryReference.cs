/*
 * Represents a reference to one item in a library, adding Description, Language and
 * ReferencedLibrary to the Location, Identification and Name entries kept by IfcExternalReference.
 * It follows the pattern of IfcLibraryInformation: Spawn reuses an equal record or registers a new
 * one, and parsing fills six entries from strings while tolerating bad ones. AddCopyTo rebuilds
 * the object in another database, and a CRC32 content hash over all six entries is handed to the
 * base at construction. Shallow and deep comparisons cover both inherited and own entries, and an
 * inverse property finds association objects whose RelatingLibrary points here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

/*
An IfcLibraryReference is a reference to an information object in a library. The library may be an external library or an internal information object provided by an IfcLibraryInformation instance.
*/
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcLibraryReference : IfcExternalReference, IIfcLibrarySelect // Entity
{
    /// <summary>
    /// Own entries; the first three attributes are stored by the base class, which receives them
    /// from the private constructor.
    /// </summary>
    public readonly Entry<IfcId> Description;
    public readonly Entry<IfcId> Language;
    public readonly Entry<IfcId> ReferencedLibrary;

    public override IfcClassId ClassId() => IfcClassId.IfcLibraryReference;

    /// <summary>
    /// Hashes all six entries, including the three kept by the base, then registers the object in
    /// database once it is built.
    /// </summary>
    public IfcLibraryReference(IfcDatabase database, IfcId id, 
	    Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6)
	: this(database, id, 
	    location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6, 
		ComputeContentHash(location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6) )
    {
        AddToDatabase();
    }

    /// <summary>
    /// Hands location, identification and name plus the hash to IfcExternalReference and keeps the
    /// last three itself. It does not register the object, which is what lets Spawn use it as a
    /// probe.
    /// </summary>
    IfcLibraryReference(IfcDatabase database, IfcId id, 
		Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6, uint contentHash)
	    : base(database, id, location_1, identification_2, name_3, contentHash)
	{
		Description = description_4;
		Language = language_5;
		ReferencedLibrary = referencedLibrary_6;
	
    }

/// <summary>
/// Returns the stored record with equal content, taking the smallest id when several match, or else
/// registers a new one at MaxIfcId() + 1. With a highest id of 9 and no match, the new reference
/// gets id 10.
/// </summary>
public static IfcLibraryReference Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6)
	{
	    uint contentHash = ComputeContentHash(location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6);
		// The probe has no database and a null id and is never registered; only its entries and
		// hash are used for the lookup.
		var preExisting = db.ExistingIfcId(new IfcLibraryReference(null, NotIfc.IfcId.Null, location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6, contentHash));
		if (preExisting != null) return (IfcLibraryReference)db.GetObject(new IfcId(preExisting.Select(x => x.Id).Min()));
	    var s = new IfcLibraryReference(db, new IfcId(db.MaxIfcId() + 1), location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6, contentHash);
	    s.AddToDatabase();
	    return s;
	}

    /// <summary>
    /// Reads six positional strings in the order Location, Identification, Name, Description,
    /// Language, ReferencedLibrary. Each missing position becomes "$". A failed parse logs an error
    /// naming this id and the text, sets that entry to Null and clears Success, and parsing carries
    /// on, so one bad attribute does not stop the rest. Every attribute here goes through plain
    /// TryFromIfcString, with no select parsing.
    /// </summary>
    public static (bool Success, IfcBase Result) TryLibraryReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
	{
		bool fromParseOk = true;
		string strLocation_1 = 0 < data.Count ? data[0] : "$";
	
		if (!ImportIO.TryFromIfcString(strLocation_1, out Entry<IfcId> location_1)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryReference)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strLocation_1}");
			location_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strIdentification_2 = 1 < data.Count ? data[1] : "$";
	
		if (!ImportIO.TryFromIfcString(strIdentification_2, out Entry<IfcId> identification_2)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryReference)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strIdentification_2}");
			identification_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strName_3 = 2 < data.Count ? data[2] : "$";
	
		if (!ImportIO.TryFromIfcString(strName_3, out Entry<IfcId> name_3)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryReference)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strName_3}");
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strDescription_4 = 3 < data.Count ? data[3] : "$";
	
		if (!ImportIO.TryFromIfcString(strDescription_4, out Entry<IfcId> description_4)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryReference)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strDescription_4}");
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strLanguage_5 = 4 < data.Count ? data[4] : "$";
	
		if (!ImportIO.TryFromIfcString(strLanguage_5, out Entry<IfcId> language_5)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryReference)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strLanguage_5}");
			language_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		string strReferencedLibrary_6 = 5 < data.Count ? data[5] : "$";
	
		if (!ImportIO.TryFromIfcString(strReferencedLibrary_6, out Entry<IfcId> referencedLibrary_6)) {
			fromParseOk = false;
			Messages.Handle(Messages.Type.Error, $"{nameof(IfcLibraryReference)} { id.ToIfcString() } : Cannot parse Entry<IfcId> from {strReferencedLibrary_6}");
			referencedLibrary_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

        // Created through the public constructor and therefore registered under id whatever the
        // value of Success.
        return (fromParseOk, new IfcLibraryReference(database, id, location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6));
	}

    /// <summary>
    /// Formats the id and the six attributes in constructor order. ReferencedLibrary is written
    /// with ToIfcString, while the others use SelectToIfcString against the database.
    /// </summary>
    public override string ToString() => $"{IfcId.ToIfcString()}= IFCLIBRARYREFERENCE({Location.SelectToIfcString(Database)},{Identification.SelectToIfcString(Database)},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{Language.SelectToIfcString(Database)},{ReferencedLibrary.ToIfcString()});";

    /// <summary>
    /// Yields the base class's referenced ids first, then those of Description, Language and
    /// ReferencedLibrary that are in the Value state with a non-null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
		foreach (var id in base.ReferencedIfcIds()) yield return id;

		if ((Description.Data == DataEntry.Value) && (!Description.Value.IsNull)) {
			yield return Description.Value;
		}

		if ((Language.Data == DataEntry.Value) && (!Language.Value.IsNull)) {
			yield return Language.Value;
		}

		if ((ReferencedLibrary.Data == DataEntry.Value) && (!ReferencedLibrary.Value.IsNull)) {
			yield return ReferencedLibrary.Value;
		}
    }

	/// <summary>
	/// Maps this id and all six entries, inherited ones included, through map and builds the copy
	/// in other, where the public constructor registers it.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var thisIdCopy = IfcId.IfcIdCopy(map);
		var locationCopy = Location.IfcIdCopy(map);
		var identificationCopy = Identification.IfcIdCopy(map);
		var nameCopy = Name.IfcIdCopy(map);
		var descriptionCopy = Description.IfcIdCopy(map);
		var languageCopy = Language.IfcIdCopy(map);
		var referencedLibraryCopy = ReferencedLibrary.IfcIdCopy(map);

		new IfcLibraryReference(other, thisIdCopy, locationCopy, identificationCopy, nameCopy, descriptionCopy, languageCopy, referencedLibraryCopy);
	}
    
    public override bool SameData(IIfcBase item) => SameContent(item);

	/// <summary>
	/// Compares the three inherited and three own entries with ==, and any item that is not an
	/// IfcLibraryReference gives false; SameData uses this same test.
	/// </summary>
	public override bool SameContent(IIfcBase item) => 
		item is IfcLibraryReference i ?
			Location == i.Location &&
			Identification == i.Identification &&
			Name == i.Name &&
			Description == i.Description &&
			Language == i.Language &&
			ReferencedLibrary == i.ReferencedLibrary : false;
    
	/// <summary>
	/// CRC32 over all six entries in attribute order, returned as Inverse. Spawn and the public
	/// constructor both use this method, so a probe and a stored record with equal entries carry
	/// equal hashes.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6)
	{
        var hasher = new Crc32();
		hasher.Add(location_1);
		hasher.Add(identification_2);
		hasher.Add(name_3);
		hasher.Add(description_4);
		hasher.Add(language_5);
		hasher.Add(referencedLibrary_6);

        return hasher.Inverse;
	}
	
    /// <summary>
    /// References attach to nothing as add-ons, so this is always empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Deep-hashes the six entries through the database in attribute order, then adds the hash of
    /// any add-on list stored for this id. A null addOns or a missing key passes a null list.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
        var hasher = new Crc32();
        
        hasher.AddDeepHash(Database, Location, addOns);
        hasher.AddDeepHash(Database, Identification, addOns);
        hasher.AddDeepHash(Database, Name, addOns);
        hasher.AddDeepHash(Database, Description, addOns);
        hasher.AddDeepHash(Database, Language, addOns);
        hasher.AddDeepHash(Database, ReferencedLibrary, addOns);
        List<IfcId> addOnsForThis; if (addOns != null) addOns.TryGetValue(IfcId, out addOnsForThis); else addOnsForThis = null;
        hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsForThis, addOns, true));

        return hasher.Inverse;
    }

    /// <summary>
    /// Returns false at the first entry that differs deeply between the two databases, checking
    /// inherited entries before own ones. When all six agree, the result is the comparison of both
    /// records' add-on lists; each list stays null if its dictionary is null or has no entry for
    /// the id.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
        if (item == null) return false;
        var i = item as IfcLibraryReference;
        if (i == null) return false;
        
        if (!Database.DeepEquals(Location, thisAddOns, i.Database, i.Location, itemAddOns)) return false;
        if (!Database.DeepEquals(Identification, thisAddOns, i.Database, i.Identification, itemAddOns)) return false;
        if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
        if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
        if (!Database.DeepEquals(Language, thisAddOns, i.Database, i.Language, itemAddOns)) return false;
        if (!Database.DeepEquals(ReferencedLibrary, thisAddOns, i.Database, i.ReferencedLibrary, itemAddOns)) return false;
    
        List<IfcId> addOnsForThis = null; thisAddOns?.TryGetValue(IfcId, out addOnsForThis);
        List<IfcId> addOnsForItem = null; itemAddOns?.TryGetValue(i.IfcId, out addOnsForItem);
        return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsForThis, thisAddOns, i.Database, addOnsForItem, itemAddOns, true);
    }
		// INVERSE

		public IEnumerable<IfcRelAssociatesLibrary> LibraryRefForObjects { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesLibrary)
				.Select(x => (IfcRelAssociatesLibrary)x)
				.Where(x => x.RelatingLibrary.Data == DataEntry.Value && x.RelatingLibrary.Value == this.IfcId); }
	} // class

} // namespace
