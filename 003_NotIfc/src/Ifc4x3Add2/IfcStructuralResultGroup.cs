/*
 * Models a structural result group held in an IfcDatabase, extending IfcGroup with a theory type,
 * a reference to a load group and a linearity flag. Construction hashes every attribute except
 * GlobalId and OwnerHistory and registers the object. Spawn picks the next free id, and the parser
 * builds an instance from argument strings even when some of them fail. ToString writes one IFC
 * line, AddCopyTo rebuilds the object in another database, and SameContent, SameData, DeepHash and
 * DeepEquals compare it, treating ResultForLoadGroup as a reference and the other two new fields
 * as plain values. ResultGroupFor finds the analysis models whose HasResults lists this object's
 * id by scanning every such model in the database each time it is enumerated.
 */
namespace NotIfc.Ifc4x3Add2;

/// <summary>
/// Sealed, so the exact-type checks in the comparison methods cannot be met by a subclass.
/// </summary>
public sealed class IfcStructuralResultGroup : IfcGroup {
	/// <summary>
	/// Value is read only after Data has been checked to be DataEntry.Value; when its argument
	/// fails to parse, the parser stores a null entry holding the NULL member.
	/// </summary>
	public readonly Entry<IfcAnalysisTheoryTypeEnum> TheoryType;
	/// <summary>
	/// Holds the id of another entity, so it is remapped on copy, yielded by ReferencedIfcIds, and
	/// hashed and compared deeply.
	/// </summary>
	public readonly Entry<IfcId> ResultForLoadGroup;
	/// <summary>
	/// A plain flag that is copied unchanged and compared by value; when parsing fails it becomes a
	/// null entry holding false.
	/// </summary>
	public readonly Entry<bool> IsLinear;

	/// <inheritdoc/> 
	public override IfcClassId ClassId() => IfcClassId.IfcStructuralResultGroup;

	/// <summary>
	/// Generate a new <c>IfcStructuralResultGroup</c> object.
	/// Warning: This constructor will also enter the created object into the database.
	/// </summary>
	public IfcStructuralResultGroup(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry<IfcId> resultForLoadGroup_7, Entry<bool> isLinear_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8, ComputeContentHash(name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8)) {
		// Called after the fields and the hash are set, so the database gets a complete object;
		// parsing and copying go through this constructor and insert too.
		AddToDatabase();
	} 

	/// <summary>
	/// Private constructor taking content hash.
	/// </summary>
	private IfcStructuralResultGroup(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry<IfcId> resultForLoadGroup_7, Entry<bool> isLinear_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
		// The base constructor has already stored the inherited attributes and the hash; these
		// three fields belong to this class alone.
		TheoryType = theoryType_6;
		ResultForLoadGroup = resultForLoadGroup_7;
		IsLinear = isLinear_8;
	}

	/// <summary>
	/// Spawn a new <c>IfcStructuralResultGroup</c> object. Like the constructor but with a guid in stead of an id.
	/// </summary>
	/// <exception cref="System.Exception"></exception>
	public static IfcStructuralResultGroup Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry<IfcId> resultForLoadGroup_7, Entry<bool> isLinear_8) {
		// A guid already present in db throws before any id is allocated.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) {
			throw new System.Exception("IfcStructuralResultGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		// The next id is MaxIfcId() + 1, e.g. 8 when the largest id in use is 7.
		return new IfcStructuralResultGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8);
	}

	/// <summary>
	/// Try to parse arguments from a list of IFC strings.
	/// If any argument cannot be parsed, the function will still return a partially constructed object, where unparsed arguments are set to null.
	/// </summary>
	public static (bool success, IfcBase item) TryStructuralResultGroupFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
		// Cleared by any failed argument, but all seven are still tried and reported.
		bool success = true;
		string currentArgumentString;
		// data[0] is skipped because the guid is passed in already parsed; positions past the end
		// of a short list are read as "$".
		currentArgumentString = (1 < data.Count) ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> ownerHistory_2)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralResultGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (2 < data.Count) ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> name_3)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralResultGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (3 < data.Count) ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> description_4)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralResultGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (4 < data.Count) ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> objectType_5)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralResultGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (5 < data.Count) ? data[5] : "$";
		// Falls back to IfcAnalysisTheoryTypeEnum.NULL on failure.
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcAnalysisTheoryTypeEnum> theoryType_6)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralResultGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcAnalysisTheoryTypeEnum> from " + currentArgumentString);
			theoryType_6 = new Entry<IfcAnalysisTheoryTypeEnum>(DataEntry.Null, IfcAnalysisTheoryTypeEnum.NULL);
		}
		currentArgumentString = (6 < data.Count) ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> resultForLoadGroup_7)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralResultGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			resultForLoadGroup_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (7 < data.Count) ? data[7] : "$";
		// A failed boolean becomes a null entry holding the default value false.
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<bool> isLinear_8)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralResultGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + currentArgumentString);
			isLinear_8 = new Entry<bool>(DataEntry.Null, default);
		}
		// The object is built and entered into the database even on failure, so callers must check
		// success.
		return (success, new IfcStructuralResultGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8));
	}

	/// <summary>
	/// Return this object as an IFC string.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCSTRUCTURALRESULTGROUP(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + TheoryType.ToIfcString() + "," + ResultForLoadGroup.ToIfcString() + "," + IsLinear.ToIfcString() + ");";
	
	/// <summary>
	/// Returns the IfcIds of all the object references.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var c in base.ReferencedIfcIds()) {
			yield return c;
		}
		// Yields the load group only when the entry holds a value whose id is not null, so a null
		// entry or IfcId.Null adds nothing.
		if (ResultForLoadGroup.Data == DataEntry.Value) {
			var d = ResultForLoadGroup.Value;
			if (!d.IsNull) {
				yield return ResultForLoadGroup.Value;
			}
		}
	}

	/// <summary>
	/// Make a copy in another database.
	/// </summary>
	public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		// Trivial conversions
		NotIfc.IfcId newIfcId;
		// TheoryType and IsLinear hold no ids and pass unchanged; the other entries and the
		// object's own id go through map, and constructing the copy inserts it into other.
		Entry<NotIfc.IfcId> newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newResultForLoadGroup_7;
		newIfcId = this.IfcId.IfcIdCopy(map);
		newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
		newName_3 = Name.IfcIdCopy(map);
		newDescription_4 = Description.IfcIdCopy(map);
		newObjectType_5 = ObjectType.IfcIdCopy(map);
		newResultForLoadGroup_7 = ResultForLoadGroup.IfcIdCopy(map);
		// Generate the copy
		new IfcStructuralResultGroup(other, newIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, TheoryType, newResultForLoadGroup_7, IsLinear);
	}

	/// <summary>
	/// Test if the present object and <c>item</c> have exactly the same data.
	/// </summary>
	public override bool SameData(IIfcBase item) {
		if (item == null) {
			return false;
		}
		if (item is not IfcStructuralResultGroup other) {
			return false;
		}
		// Test each member for equality.
		if (GlobalId != other.GlobalId) {
			return false;
		}
		// GlobalId and OwnerHistory are compared here because SameContent and the content hash
		// skip them.
		if (OwnerHistory != other.OwnerHistory) {
			return false;
		}
		return SameContent(other);
	}

	/// <summary>
	/// Test if the present object and <c>item</c> are copies of each other.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Checks exactly the six attributes ComputeContentHash covers, so equal content means
		// equal content hashes.
		if (item == null) {
			return false;
		}
		if (item is not IfcStructuralResultGroup other) {
			return false;
		}
		// Test each member for equality.
		if (Name != other.Name) {
			return false;
		}
		if (Description != other.Description) {
			return false;
		}
		if (ObjectType != other.ObjectType) {
			return false;
		}
		if (TheoryType != other.TheoryType) {
			return false;
		}
		if (ResultForLoadGroup != other.ResultForLoadGroup) {
			return false;
		}
		if (IsLinear != other.IsLinear) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Compute the content hash.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry<IfcId> resultForLoadGroup_7, Entry<bool> isLinear_8) {
		// Feeds attributes in declaration order; changing the order changes the hash produced for
		// the same content.
		var crc = new Obtevia.Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, objectType_5);
		// The theory type is hashed as its tag byte, plus its value byte only when it holds a
		// value.
		crc.Add((byte) theoryType_6.Data);
		if (theoryType_6.Data == DataEntry.Value) {
			crc.Add((byte)theoryType_6.Value);
		}
		ImportIO.Add(crc, resultForLoadGroup_7);
		ImportIO.Add(crc, isLinear_8);
		return crc.Inverse;
	}

	/// <summary>
	/// Ids that this IfcBase could be in the add on list of.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

	/// <summary>
	/// Compute a hash on all data in the object and all its aggregated members.
	/// </summary>
	public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
		var crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
		crc.Add((byte)TheoryType.Data);
		if (TheoryType.Data == DataEntry.Value) {
			crc.Add((byte)TheoryType.Value);
		}
		// ResultForLoadGroup is hashed through AddDeepHash with the database and add-on map, while
		// IsLinear goes in directly, as it does in the content hash.
		ImportDeepComparison.AddDeepHash(crc, Database, ResultForLoadGroup, addOns);
		ImportIO.Add(crc, IsLinear);
		System.Collections.Generic.List<IfcId> thisAddOns;
		// Null when there is no map or no list stored under this object's id.
		thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> val) ? val : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// deep compare
	/// </summary>
	public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
		if (item == null) {
			return false;
		}
		if (item is not IfcStructuralResultGroup other) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) {
			return false;
		}
		// TheoryType and IsLinear are compared by value; only the id-bearing entries go through
		// ImportDeepComparison, each with its own side's database.
		if (TheoryType != other.TheoryType) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, ResultForLoadGroup, thisAddOns, other.Database, other.ResultForLoadGroup, itemAddOns)) {
			return false;
		}
		if (IsLinear != other.IsLinear) {
			return false;
		}
		System.Collections.Generic.List<IfcId> thisAddOns_1;
		System.Collections.Generic.List<IfcId> itemAddOns_1;
		// Each side looks up its add-ons under its own id in its own map before the final set
		// comparison.
		thisAddOns_1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> val) ? val : null;
		itemAddOns_1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out System.Collections.Generic.List<IfcId> val_1) ? val_1 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_1, thisAddOns, other.Database, itemAddOns_1, itemAddOns, true);
	}

	/// <summary>
	/// Inverse reference.
	/// </summary>
	public System.Collections.Generic.IEnumerable<IfcStructuralAnalysisModel> ResultGroupFor => System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralAnalysisModel), x => (IfcStructuralAnalysisModel) x), x => x.HasResults.Data == DataEntry.Value && x.HasResults.Value != null && x.HasResults.Value.Contains(this.IfcId));
}
