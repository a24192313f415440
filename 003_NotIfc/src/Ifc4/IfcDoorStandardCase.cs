/*
 * Represents one IFC4 standard-case door entity stored in an IfcDatabase and handles its whole
 * lifecycle there. It parses the entity from a STEP attribute list and writes it back out as a
 * STEP line. It also copies the entity into another database, either with a plain id remap or by
 * deep-copying everything it references, and reuses an identical door already in the target
 * instead of duplicating it. Two hashes support this: a content hash over the direct attribute
 * values, which skips GlobalId and OwnerHistory, and a deep hash that follows referenced entities
 * and add-ons. The equality methods mirror the same split, so matching candidates can be found by
 * hash first and then confirmed by DeepEquals.
 */
using System;
using Obtevia;
using System.Collections.Generic;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcDoorStandardCase : IfcDoor
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcDoorStandardCase; }
		/// <summary>
		/// Public constructor: computes the content hash from every attribute except GlobalId and
		/// OwnerHistory, then registers the new instance with the database through AddToDatabase,
		/// so creating an instance this way adds it to the database.
		/// </summary>
		public IfcDoorStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13)) { AddToDatabase(); }
		/// <summary>
		/// Private constructor that takes a precomputed hash and does not call AddToDatabase;
		/// SpawnDeepCopyTo relies on this to build a throwaway probe instance and to delay
		/// registration until no existing match is found.
		/// </summary>
		IfcDoorStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13, contentHash) { }
		/// <summary>
		/// Throws if the guid is already in the database; otherwise takes the next free id (for
		/// example MaxIfcId 41 gives id 42) and the public constructor registers it.
		/// </summary>
		public static IfcDoorStandardCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13) { return db.GetIfcIdForGuid(globalId_1).HasValue ? throw new Exception("IfcDoorStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid) : new IfcDoorStandardCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13); }

		/// <summary>
		/// Reads attributes from data[1] onward, because the global id arrives already parsed as
		/// globalId_1 and data[0] is not read here.
		/// </summary>
		public static (bool,IfcBase) TryDoorStandardCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Any attribute that fails to parse sets this false, but parsing goes on, so every bad
			// attribute is reported and the entity is still built and added to the database with
			// Null entries in its place.
			bool success = true; 
			string s; 
			// An index beyond the end of data is treated as "$", the STEP unset marker, so a short
			// attribute list parses as trailing nulls rather than throwing.
			s = 1 < data.Count ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(s, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 3 < data.Count ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(s, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 4 < data.Count ? data[4] : "$"; Entry<IfcId> objectType_5; if (!ImportIO.TryFromIfcString(s, out objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 5 < data.Count ? data[5] : "$"; Entry<IfcId> objectPlacement_6; if (!ImportIO.TryFromIfcString(s, out objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 6 < data.Count ? data[6] : "$"; Entry<IfcId> representation_7; if (!ImportIO.TryFromIfcString(s, out representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			s = 7 < data.Count ? data[7] : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(s, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// The numeric attributes fall back to a Null entry holding 0.0; the Null tag, not the
			// number, marks the value as absent.
			s = 8 < data.Count ? data[8] : "$"; Entry<double> overallHeight_9; if (!ImportIO.TryFromIfcString(s, out overallHeight_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); overallHeight_9 = new Entry<double>(DataEntry.Null, default(double)); }
			s = 9 < data.Count ? data[9] : "$"; Entry<double> overallWidth_10; if (!ImportIO.TryFromIfcString(s, out overallWidth_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); overallWidth_10 = new Entry<double>(DataEntry.Null, default(double)); }
			// Enum attributes fall back to the enum's NULL member together with a Null tag.
			s = 10 < data.Count ? data[10] : "$"; Entry<IfcDoorTypeEnum> predefinedType_11; if (!ImportIO.TryFromIfcString(s, out predefinedType_11)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorTypeEnum> from " + s); predefinedType_11 = new Entry<IfcDoorTypeEnum>(DataEntry.Null, IfcDoorTypeEnum.NULL); }
			s = 11 < data.Count ? data[11] : "$"; Entry<IfcDoorTypeOperationEnum> operationType_12; if (!ImportIO.TryFromIfcString(s, out operationType_12)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDoorTypeOperationEnum> from " + s); operationType_12 = new Entry<IfcDoorTypeOperationEnum>(DataEntry.Null, IfcDoorTypeOperationEnum.NULL); }
			s = 12 < data.Count ? data[12] : "$"; Entry<IfcId> userDefinedOperationType_13; if (!ImportIO.TryFromIfcString(s, out userDefinedOperationType_13)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDoorStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); userDefinedOperationType_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// Built through the public constructor, so the entity is registered in the database
			// whether or not success is true.
			return (success, new IfcDoorStandardCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, predefinedType_11, operationType_12, userDefinedOperationType_13)); }
		
		/// <summary>
		/// Writes the STEP instance line with the attributes in schema order; Name, Description,
		/// ObjectType, Tag and UserDefinedOperationType go through SelectToIfcString, which
		/// receives the database, while the other references use plain ToIfcString.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCDOORSTANDARDCASE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name,Database) + "," + ImportIO.SelectToIfcString(Description,Database) + "," + ImportIO.SelectToIfcString(ObjectType,Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag,Database) + "," + ImportIO.ToIfcString(OverallHeight) + "," + ImportIO.ToIfcString(OverallWidth) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(OperationType) + "," + ImportIO.SelectToIfcString(UserDefinedOperationType,Database) + ");"; }
		
		/// <summary>
		/// Returns a new instance under the same IfcId with only placement and representation
		/// replaced; a null id becomes a Null entry. The parameters arrive as (representation,
		/// placement) but go into the constructor as placement then representation.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcDoorStandardCase(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, OverallHeight, OverallWidth, PredefinedType, OperationType, UserDefinedOperationType); }
		
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); } // There are no direct references here so just call the base.

		/// <summary>
		/// Shallow copy into another database: each reference id is remapped through map, while
		/// GlobalId and the numeric and enum values are kept as they are. The public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var ifcId_copy = IfcId.IfcIdCopy(map); var ownerHistory_copy = OwnerHistory.IfcIdCopy(map); var name_copy = Name.IfcIdCopy(map); var description_copy = Description.IfcIdCopy(map); var objectType_copy = ObjectType.IfcIdCopy(map); var objectPlacement_copy = ObjectPlacement.IfcIdCopy(map); var representation_copy = Representation.IfcIdCopy(map); var tag_copy = Tag.IfcIdCopy(map); var userDefinedOperationType_copy = UserDefinedOperationType.IfcIdCopy(map); new IfcDoorStandardCase(other, ifcId_copy, GlobalId, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy, OverallHeight, OverallWidth, PredefinedType, OperationType, userDefinedOperationType_copy); }
		
		/// <summary>
		/// Deep copy that keeps the map consistent: each source entity is mapped at most once, and
		/// a door identical to one already in the target is reused instead of duplicated.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) { 
			// Already mapped means this entity was copied or matched earlier in the same deep
			// copy, so repeated or shared references do nothing.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned first so their target ids are known before the content
				// hash and the duplicate lookup, which both depend on them.
				var ownerHistory_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_copy = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_copy = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_copy = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var userDefinedOperationType_copy = UserDefinedOperationType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the guid unless the target already uses it, in which case it asks the
				// target for a fresh one so guids stay unique there.
				var globalId_copy = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy, OverallHeight, OverallWidth, PredefinedType, OperationType, userDefinedOperationType_copy);
				// The probe has no database and a null id, and is built with the private
				// constructor, so it only carries data and a hash for ExistingIfcId to match
				// against and is never registered.
				var find = target.ExistingIfcId(new IfcDoorStandardCase(null, IfcId.Null, globalId_copy, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy, OverallHeight, OverallWidth, PredefinedType, OperationType, userDefinedOperationType_copy, contentHash));
				if (find != null)
				{
					// Sorting by Id makes the choice deterministic: the lowest-numbered deep-equal
					// candidate wins when several match.
					foreach (var id in find.OrderBy(x => x.Id))
					{
						var item = (IfcDoorStandardCase)target.GetObject(id);
						// Hash matches are only candidates; DeepEquals confirms equality,
						// including referenced entities and add-on sets, before reuse.
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							// Reusing an existing entity returns early, so this entity's add-ons
							// are not spawned again; the matched one already has equal add-ons.
							map.Add(IfcId, id);
							return;
						}
					}
				}
				var result = new IfcDoorStandardCase(target, new IfcId(target.MaxIfcId() + 1), globalId_copy, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy, OverallHeight, OverallWidth, PredefinedType, OperationType, userDefinedOperationType_copy, contentHash);
				// Registration is explicit here because the private constructor skips it.
				result.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so any add-on that refers
				// back to this entity finds it in map.
				map.Add(IfcId, result.IfcId);
				List<IfcId> addOn;
				if (thisAddOns.TryGetValue(IfcId, out addOn) && addOn != null)
				{
					// Add-ons are copied with the new entity's id as their hook; ids that do not
					// resolve to an object in the source database are skipped.
					foreach (var x in addOn.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
				}
			}
		}

		/// <summary>
		/// Empty body: this entity does nothing when it is asked to spawn itself as an add-on of
		/// another entity.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {  }

		/// <summary>
		/// Full equality: the content comparison plus GlobalId and OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item) { if (item is IfcDoorStandardCase x) { return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x); } else { return false; } }
		/// <summary>
		/// Compares the same fields that ComputeContentHash covers, so entities equal here also get
		/// equal content hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item) { if (item is IfcDoorStandardCase x) { return Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && OverallHeight == x.OverallHeight && OverallWidth == x.OverallWidth && PredefinedType == x.PredefinedType && OperationType == x.OperationType && UserDefinedOperationType == x.UserDefinedOperationType; } else { return false; } }
		
		/// <summary>
		/// Fields are fed in a fixed order, so the same values in a different attribute slot
		/// produce a different hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, Entry<IfcDoorTypeEnum> predefinedType_11, Entry<IfcDoorTypeOperationEnum> operationType_12, Entry<IfcId> userDefinedOperationType_13) { var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
			hash.Add(overallHeight_9);
			hash.Add(overallWidth_10);
			// The enum is hashed as its presence tag, plus the value byte only when a value is
			// present, so a Null entry never hashes the same as a set one.
			hash.Add((byte)predefinedType_11.Data); if (predefinedType_11.Data == DataEntry.Value) hash.Add((byte)predefinedType_11.Value);
			hash.Add((byte)operationType_12.Data); if (operationType_12.Data == DataEntry.Value) hash.Add((byte)operationType_12.Value);
			hash.Add(userDefinedOperationType_13);
			// The final CRC value is taken from Inverse.
			return hash.Inverse;
		}
		
		/// <summary>
		/// Returns an empty sequence, so this entity names no entity that it attaches to as an
		/// add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		/// <summary>
		/// Unlike the content hash, references are hashed through the objects they point to via
		/// AddDeepHash, so equal structures in different databases, with different ids, can hash
		/// alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			// Numeric and enum attributes have no references and are hashed directly, as in
			// ComputeContentHash.
			hash.Add(OverallHeight);
			hash.Add(OverallWidth);
			hash.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			hash.Add((byte)OperationType.Data); if (OperationType.Data == DataEntry.Value) hash.Add((byte)OperationType.Value);
			hash.AddDeepHash(Database, UserDefinedOperationType, addOns);
			// A missing addOns map or an entity with no entry gives null, which is then hashed as
			// an empty add-on set.
			var addOn = addOns != null && addOns.TryGetValue(IfcId, out var _addOn) ? _addOn : null;
			// The add-on set is folded in as one value, so the result depends on which add-ons
			// hang off this entity as well as on its own attributes.
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Compares attribute by attribute against another door that may live in another database,
		/// resolving each reference in its own database, and stops at the first difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcDoorStandardCase x)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			// Plain attributes are compared with the Entry operators, so a Null entry differs from
			// a set one even if the stored number matches.
			if (OverallHeight != x.OverallHeight) return false;
			if (OverallWidth != x.OverallWidth) return false;
			if (PredefinedType != x.PredefinedType) return false;
			if (OperationType != x.OperationType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, UserDefinedOperationType, thisAddOns, x.Database, x.UserDefinedOperationType, itemAddOns)) return false;
			// Each side looks up its add-ons with its own map and its own IfcId, because the two
			// entities can have different ids in different databases.
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _addOn) ? _addOn : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var _itemAddOn) ? _itemAddOn : null;
			// The add-on sets are compared last: the two entities are equal only if their
			// attributes and their add-on sets both match.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true);
		}
	}
}
