/*
 * Models a cable fitting entity that lives in an IfcDatabase. Instances are built by parsing step
 * attribute strings, by Spawn with a fresh id, or by the copy methods. The public constructor
 * computes a content hash and registers the object in its database. ToString writes the entity
 * back as a step line. Equality has levels: SameData and SameContent compare stored entries
 * directly, while DeepHash and DeepEquals follow references and add-ons across databases, which
 * lets SpawnDeepCopyTo reuse a matching entity already present in the target database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static ImportIO;

namespace NotIfc.Ifc4 {
	/// <summary>
	/// Adds only PredefinedType to the attributes inherited from IfcFlowFitting.
	/// </summary>
	public sealed class IfcCableFitting : IfcFlowFitting {
		public override IfcClassId ClassId() { return IfcClassId.IfcCableFitting; }

		/// <summary>
		/// Entry pairs a DataEntry state with the enum value; the field is readonly, so methods
		/// that change attributes, such as UpdateWithGeometry, build a new instance.
		/// </summary>
		public readonly Entry<IfcCableFittingTypeEnum> PredefinedType;

		/// <summary>
		/// Hashes every attribute except GlobalId and OwnerHistory, passes the hash to the private
		/// constructor, then registers the finished object in the database.
		/// </summary>
		public IfcCableFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableFittingTypeEnum> predefinedType_9) : this(
 database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
 ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9) )
 {
 // Registration runs after both constructors have finished, so PredefinedType is already set when
 // the object becomes visible in the database.
 AddToDatabase(); }

		/// <summary>
		/// Takes a precomputed hash and does not register; SpawnDeepCopyTo uses it for an
		/// unregistered lookup probe and for a result it registers itself.
		/// </summary>
		IfcCableFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableFittingTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		 PredefinedType = predefinedType_9; }

		public static IfcCableFitting Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableFittingTypeEnum> predefinedType_9) {
			// Throws if the guid is already present, unlike AddCopyTo, which does not check.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCableFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum; for example, a maximum of 41 gives id
			// 42.
			return new IfcCableFitting(db, new IfcId(db.MaxIfcId() + 1) ,globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9); }

		/// <summary>
		/// Index 0 of data is never read, because the guid arrives separately as globalId_1. A
		/// position past the end of the list is read as "$". A failed parse logs a warning, clears
		/// isOk and substitutes a Null entry, then parsing continues with the next attribute.
		/// </summary>
		public static (bool isOk, IfcBase item) TryCableFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			string currentData;
			bool isOk = true;
			// Example: with five strings in data, indices 5 to 8 all read "$".
			currentData = 1 < data.Count ? data[1] : "$";
			Entry<IfcId>  ownerHistory_2_;
			if(!ImportIO.TryFromIfcString(currentData, out ownerHistory_2_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData );
				ownerHistory_2_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			currentData = 2 < data.Count ? data[2] : "$";
			Entry<IfcId>  name_3_;
			if(!ImportIO.TryFromIfcString(currentData, out name_3_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData );
				name_3_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			currentData = 3 < data.Count ? data[3] : "$";
			Entry<IfcId>  description_4_;
			if(!ImportIO.TryFromIfcString(currentData, out description_4_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData );
				description_4_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			currentData = 4 < data.Count ? data[4] : "$";
			Entry<IfcId>  objectType_5_;
			if(!ImportIO.TryFromIfcString(currentData, out objectType_5_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData );
				objectType_5_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			currentData = 5 < data.Count ? data[5] : "$";
			Entry<IfcId>  objectPlacement_6_;
			if(!ImportIO.TryFromIfcString(currentData, out objectPlacement_6_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData );
				objectPlacement_6_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			currentData = 6 < data.Count ? data[6] : "$";
			Entry<IfcId>  representation_7_;
			if(!ImportIO.TryFromIfcString(currentData, out representation_7_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData );
				representation_7_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			currentData = 7 < data.Count ? data[7] : "$";
			Entry<IfcId>  tag_8_;
			if(!ImportIO.TryFromIfcString(currentData, out tag_8_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData );
				tag_8_ = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			currentData = 8 < data.Count ? data[8] : "$";
			Entry<IfcCableFittingTypeEnum>  predefinedType_9_;
			if(!ImportIO.TryFromIfcString(currentData, out predefinedType_9_)) {
				isOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCableFittingTypeEnum> from " + currentData );
				// The enum fallback uses the NULL member paired with DataEntry.Null.
				predefinedType_9_ = new Entry<IfcCableFittingTypeEnum>(DataEntry.Null, IfcCableFittingTypeEnum.NULL); }
			// The public constructor registers the entity even when isOk is false, so the caller
			// receives a stored object with Null entries in place of the bad attributes.
			return (isOk, new IfcCableFitting(database, id, globalId_1, ownerHistory_2_, name_3_, description_4_, objectType_5_, objectPlacement_6_, representation_7_, tag_8_, predefinedType_9_)); }

		public override string ToString() {
			// Attributes are written in schema order. Name, Description, ObjectType and Tag go
			// through SelectToIfcString with the database, the others through plain ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCCABLEFITTING("
		 + global::ImportIO.ToIfcString(GlobalId) + ","
		 + ImportIO.ToIfcString(OwnerHistory) + ","
		 + ImportIO.SelectToIfcString(Name, Database) + ","
		 + ImportIO.SelectToIfcString(Description, Database) + ","
		 + ImportIO.SelectToIfcString(ObjectType, Database) + ","
		 + ImportIO.ToIfcString(ObjectPlacement) + ","
		 + ImportIO.ToIfcString(Representation) + ","
		 + ImportIO.SelectToIfcString(Tag, Database) + ","
		 + ImportIO.ToIfcString(PredefinedType) + ");"; }
		/// <summary>
		/// Keeps the same IfcId and goes through the public constructor, so the hash is recomputed
		/// and AddToDatabase is called again for that id. A null id becomes a DataEntry.Null entry.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
			return new IfcCableFitting(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType); }

		/// <summary>
		/// Nothing is added, because PredefinedType is an enum, not a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds(); }
		/// <summary>
		/// Maps the own id and every reference through map, keeps GlobalId and PredefinedType
		/// unchanged, and registers the copy in other through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId i_ = SharedExtensions.IfcIdCopy(IfcId, map); Entry<IfcId> ownerHistory_2_ = OwnerHistory.IfcIdCopy(map);Entry<IfcId> name_3_ = Name.IfcIdCopy(map);Entry<IfcId> description_4_ = Description.IfcIdCopy(map);Entry<IfcId> objectType_5_ = ObjectType.IfcIdCopy(map);Entry<IfcId> objectPlacement_6_ = ObjectPlacement.IfcIdCopy(map);Entry<IfcId> representation_7_ = Representation.IfcIdCopy(map);Entry<IfcId> tag_8_ = Tag.IfcIdCopy(map);new IfcCableFitting(other, i_, GlobalId, ownerHistory_2_, name_3_, description_4_, objectType_5_, objectPlacement_6_, representation_7_, tag_8_, PredefinedType); }

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied before, so a repeated call does nothing.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are spawned first, so their target ids exist before this
				// entity's hash and lookup are computed.
				Entry<IfcId> ownerHistory_ = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_ = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				Entry<IfcId> objectPlacement_ = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation_ = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_ = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already uses this guid, a new one is drawn so guids stay unique
				// there.
				QGuid guid_ = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint hash = ComputeContentHash(name_, description_, objectType_, objectPlacement_, representation_, tag_, PredefinedType);
				// The probe has a null database and a null id; it only serves to ask the target
				// for candidates with matching content.
				IEnumerable<IfcId> existingIfcIds = target.ExistingIfcId( new IfcCableFitting(null, NotIfc.IfcId.Null, guid_, ownerHistory_, name_, description_, objectType_, objectPlacement_, representation_, tag_, PredefinedType, hash) );
				if (existingIfcIds != null)
				{
					// Ordering by Id makes the choice deterministic: if several candidates are
					// deep-equal, the lowest id is reused.
					foreach ( IfcId eId in existingIfcIds.OrderBy(x => x.Id) )
					{
						IfcCableFitting loop = (IfcCableFitting)target.GetObject(eId);
						if (DeepEquals(thisAddOns, loop, targetAddOns, false))
						{
							// When a match is reused, the method returns here, so this entity's
							// add-ons are not spawned.
							map.Add(IfcId, eId);
							return;
						}
					}
				}
				var result = new IfcCableFitting(target, new IfcId(target.MaxIfcId() + 1), guid_, ownerHistory_, name_, description_, objectType_, objectPlacement_, representation_, tag_, PredefinedType, hash);
				// Explicit registration is needed because the private constructor does not
				// register.
				result.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so they see this entity
				// as already copied and attach to result.IfcId.
				map.Add(IfcId, result.IfcId);
				// Add-on ids that resolve to no object are skipped.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnList) && addOnList != null)
					foreach (IfcBase item in addOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId); } }

		/// <summary>
		/// Takes no action when called.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the SameContent comparison.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			IfcCableFitting other = item as IfcCableFitting;
			if (other == null) return false;
			if (GlobalId != other.GlobalId) return false;
			if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other); }
		/// <summary>
		/// Compares stored entries directly, so two fittings that reference different but
		/// equivalent entities differ here; DeepEquals follows the references instead.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			IfcCableFitting other = item as IfcCableFitting;
			if (other == null) return false;
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (ObjectType != other.ObjectType) return false;
			if (ObjectPlacement != other.ObjectPlacement) return false;
			if (Representation != other.Representation) return false;
			if (Tag != other.Tag) return false;
			if (PredefinedType != other.PredefinedType) return false;
			return true; }

		/// <summary>
		/// CRC32 over the six references, then the DataEntry state byte, and the enum byte only
		/// when the state is Value, so every Null entry hashes alike. GlobalId and OwnerHistory are
		/// left out, so entities that differ only in those fields hash the same.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableFittingTypeEnum> predefinedType_9)
		{
		Crc32 hasher = new Crc32();
		hasher.Add( name_3 );
		hasher.Add( description_4 );
		hasher.Add( objectType_5 );
		hasher.Add( objectPlacement_6 );
		hasher.Add( representation_7 );
		hasher.Add( tag_8 );
		hasher.Add( (byte)predefinedType_9.Data );
		if (predefinedType_9.Data == DataEntry.Value ) hasher.Add( (byte)predefinedType_9.Value );
		return hasher.Inverse; }

		/// <summary>
		/// No add-on relation is reported.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Combines deep hashes of the referenced entities, the enum handled as in
		/// ComputeContentHash, and a hash of this entity's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
		Crc32 hasher = new Crc32();
		ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
		hasher.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);
		
		List<IfcId> thatIds; List<IfcId> thisIds;
		// With no dictionary, or no entry for this id, null is passed on as the add-on set.
		thisIds = addOns != null && addOns.TryGetValue(IfcId, out thatIds) ? thatIds : null;
		hasher.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisIds, addOns, true ) );
		return hasher.Inverse; }

		/// <summary>
		/// Follows the same order as DeepHash: references are compared deeply across both
		/// databases, the enum directly, then the add-on sets. GlobalId and OwnerHistory are not
		/// compared, so entities in different databases can match.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
		if (item == null) return false;
		IfcCableFitting other = item as IfcCableFitting;
		if (other == null) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
		if (PredefinedType != other.PredefinedType) return false;
		
		List<IfcId> thisIds, otherIds;
		// Each side's add-on list is looked up in its own dictionary under its own id.
		thisIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out otherIds) ? otherIds : null;
		otherIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> temp2) ? temp2 : null;
		return SharedDeepComparison.DeepEqualsExpressSet( Database, thisIds, thisAddOns, other.Database, otherIds, itemAddOns, true );
		}
	}
}
