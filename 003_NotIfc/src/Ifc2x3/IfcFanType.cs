/*
 * Represents a fan type record that belongs to one IfcDatabase, and moves it between STEP text, an
 * in-memory object and copies in other databases. The public constructor computes a CRC content
 * hash from every attribute except GlobalId and OwnerHistory. It then registers the finished
 * object with its database, so parsing, Spawn and AddCopyTo all end up registered. The same
 * attribute split drives comparison: SameData adds GlobalId and OwnerHistory on top of
 * SameContent. DeepHash and DeepEquals follow referenced entities and add-on lists through the
 * database instead of comparing raw ids.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	// ENTITY IfcFanType
	//   SUBTYPE OF (IfcFlowMovingDeviceType)
	public sealed class IfcFanType : IfcFlowMovingDeviceType {
		// ATTRIBUTE
		public readonly Entry<IfcFanTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcFanType; }
		/// <summary>
		/// The content hash is computed before delegating, from the eight attributes that
		/// SameContent compares, so objects with equal content get equal hashes.
		/// </summary>
		public IfcFanType(
				IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, 
				Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, 
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, 
				Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10) 
				: this(
					database, id, globalId_1, ownerHistory_2, name_3, 
					description_4, applicableOccurrence_5, 
					hasPropertySets_6, representationMaps_7, tag_8, 
					elementType_9, predefinedType_10, 
					ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
					) {
			// The delegated constructor body has already assigned PredefinedType when this runs,
			// so the object is registered only after it is fully built; calling the private
			// constructor directly never registers anything.
			AddToDatabase();
		}
		/// <summary>
		/// Receives the precomputed hash and passes it up with the inherited attributes; only
		/// PredefinedType is stored at this level.
		/// </summary>
		private IfcFanType(
				IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, 
				Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, 
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, 
				Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10, uint contentHash) 
				: base(
					database, id, globalId_1, ownerHistory_2, name_3, 
					description_4, applicableOccurrence_5, 
					hasPropertySets_6, representationMaps_7, tag_8, 
					elementType_9, contentHash
					) {
			PredefinedType = predefinedType_10;
		}
		public static IfcFanType Spawn(
				IfcDatabase db , QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
				Entry<IfcId> applicableOccurrence_5, 
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
				Entry<IfcFanTypeEnum> predefinedType_10) {
			// A GlobalId may appear only once per database, so a duplicate throws here and nothing
			// is constructed or registered.
			if ( db.GetIfcIdForGuid(globalId_1) != null) {
				throw new System.Exception("IfcFanType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the database's current maximum: if MaxIfcId returns 41, the
			// fan type gets id 42 and is registered by the public constructor.
			return new IfcFanType(
				db , new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, 
				description_4, applicableOccurrence_5, 
				hasPropertySets_6, representationMaps_7, tag_8, 
				elementType_9, predefinedType_10
				);
		}
		/// <summary>
		/// Element 0 of data is not read here because the GlobalId arrives already parsed; elements
		/// 1 to 9 map in order to OwnerHistory through PredefinedType.
		/// </summary>
		public static (bool success, IfcBase entity) TryFanTypeFromIfcString(
				IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var success = true;
			string s;
			// "OwnerHistory"
			s = 1 < data.Count ? data[1] : "$"; // ownerHistory_2
			// A short data list does not throw: when data.Count is 5, indices 5 to 9 are replaced
			// by "$", the STEP unset marker, before parsing.
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				// A parse failure logs an error, clears success and substitutes a Null entry, so
				// parsing continues with the remaining attributes.
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "Name"
			s = 2 < data.Count ? data[2] : "$"; // name_3
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "Description"
			s = 3 < data.Count ? data[3] : "$"; // description_4
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "ApplicableOccurrence"
			s = 4 < data.Count ? data[4] : "$"; // applicableOccurrence_5
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "HasPropertySets"
			s = 5 < data.Count ? data[5] : "$"; // hasPropertySets_6
			if ( ! ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				// Collection attributes fall back to a Null entry holding the shared empty
				// collection instead of a null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			// "RepresentationMaps"
			s = 6 < data.Count ? data[6] : "$"; // representationMaps_7
			if ( ! ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			// "Tag"
			s = 7 < data.Count ? data[7] : "$"; // tag_8
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "ElementType"
			s = 8 < data.Count ? data[8] : "$"; // elementType_9
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				elementType_9 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null );
			}
			// "PredefinedType"
			s = 9 < data.Count ? data[9] : "$"; // predefinedType_10
			if ( ! ImportIO.TryFromIfcString(s, out Entry<IfcFanTypeEnum> predefinedType_10 ) ) {
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcFanType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcFanTypeEnum> from {s}");
				// The enum fallback pairs DataEntry.Null with IfcFanTypeEnum.NULL, which keeps the
				// hash and equality checks consistent for unparsed values.
				predefinedType_10 = new Entry<IfcFanTypeEnum>( DataEntry.Null, IfcFanTypeEnum.NULL );
			}
			// The entity is built and registered even when success is false, so callers must check
			// the flag rather than rely on the entity being absent.
			return (success, new IfcFanType(database, id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10));
		}
		/// <summary>
		/// Writes attributes in schema order; Name, Description, ApplicableOccurrence, Tag and
		/// ElementType are resolved through the database by SelectToIfcString, while the rest are
		/// written directly.
		/// </summary>
		public override string ToString() {
			return
				ImportIO.ToIfcString(this.IfcId) + "= IFCFANTYPE(" + // "GlobalId"
				global::ImportIO.ToIfcString(GlobalId) + ","+ // "OwnerHistory"
				ImportIO.ToIfcString(OwnerHistory) + ","+ // "Name"
				ImportIO.SelectToIfcString(Name, Database) + ","+ // "Description"
				ImportIO.SelectToIfcString(Description, Database) + ","+ // "ApplicableOccurrence"
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","+ // "HasPropertySets"
				ImportIO.ToIfcString(HasPropertySets) + ","+ // "RepresentationMaps"
				ImportIO.ToIfcString(RepresentationMaps) + ","+ // "Tag"
				ImportIO.SelectToIfcString(Tag, Database) + ","+ // "ElementType"
				ImportIO.SelectToIfcString(ElementType, Database) + ","+ // "PredefinedType"
				ImportIO.ToIfcString(PredefinedType) + ");"
				;
		}
		/// <summary>
		/// PredefinedType is an enum and holds no id, so this type adds no references to those
		/// listed by the base type.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var ifcId in base.ReferencedIfcIds()) {
				yield return ifcId;
			}
		}
		public override void AddCopyTo(
				System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Every id, including this entity's own, is translated through map, so references in
			// the copy point to their counterparts in other.
			var ifcId = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2_ = OwnerHistory.IfcIdCopy(map);
			var name_3_ = Name.IfcIdCopy(map);
			var description_4_ = Description.IfcIdCopy(map);
			var applicableOccurrence_5_ = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6_ = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7_ = RepresentationMaps.IfcIdCopy(map);
			var tag_8_ = Tag.IfcIdCopy(map);
			var elementType_9_ = ElementType.IfcIdCopy(map);
			// Going through the public constructor recomputes the hash from the translated ids and
			// registers the copy in other; GlobalId and PredefinedType are carried over unchanged.
			new IfcFanType(
				other, ifcId, GlobalId, ownerHistory_2_, name_3_, 
				description_4_, applicableOccurrence_5_, 
				hasPropertySets_6_, representationMaps_7_, tag_8_, 
				elementType_9_, PredefinedType
				);
		}
		public override bool SameData(IIfcBase item) {
			if ( item == null ) { return false; }
			var b = item as IfcFanType;
			if ( b == null ) { return false; }
			// Identity attributes are checked first; everything else is delegated to SameContent,
			// so SameData implies SameContent.
			if (   GlobalId != b.GlobalId || OwnerHistory != b.OwnerHistory ) { return false; }
			return SameContent(b);
		}
		/// <summary>
		/// Compares exactly the attributes hashed in ComputeContentHash; adding an attribute to one
		/// without the other lets equal content produce different hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if ( item == null ) { return false; }
			var b = item as IfcFanType;
			if ( b == null ) { return false; }
			if ( Name != b.Name || Description != b.Description || ApplicableOccurrence != b.ApplicableOccurrence ) { return false; }
			// HasPropertySets is compared as an unordered set, while RepresentationMaps uses plain
			// ContentEquals; the hash makes the same split between AddExpressSet and Add.
			if ( !HasPropertySets.ContentEqualsExpressSet(b.HasPropertySets) ) { return false; }
			if ( !RepresentationMaps.ContentEquals(b.RepresentationMaps) ) { return false; }
			if ( Tag != b.Tag || ElementType != b.ElementType || PredefinedType != b.PredefinedType ) { return false; }
			return true;
		}
		/// <summary>
		/// Hashes the attributes in a fixed order, so swapping two steps changes every stored hash.
		/// </summary>
		private static uint ComputeContentHash(
				Entry<IfcId> name_3, Entry<IfcId> description_4, 
				Entry<IfcId> applicableOccurrence_5, 
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, 
				Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10
				) {
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The presence flag is hashed on its own, then the value only when present, so a Null
			// entry adds one byte and a set value adds two, which keeps the two cases apart.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
			return crc.Inverse;
		}
		/// <summary>
		/// Yields nothing: a fan type is not an add-on to any other entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			yield break;
		}
		/// <summary>
		/// Unlike the content hash, each reference is followed into the database and hashed by what
		/// it points to, using addOns for entities reached along the way.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			List<IfcId> listAddOns;
			// The add-on list for this entity is null when addOns is null or has no entry for this
			// id, and is then passed on as null.
			listAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var value) ? value : null;
			// The add-on list is hashed as an unordered set, so add-ons in a different order give
			// the same hash.
			crc.Add(Database.DeepHashExpressSet(listAddOns, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
				Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if ( item == null ) { return false; }
			var b = item as IfcFanType;
			if ( b == null ) { return false; }
			// Each reference is compared by what it points to in its own database, so entities in
			// two databases with different ids can still be equal.
			if ( ! Database.DeepEquals(Name, thisAddOns, b.Database, b.Name, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(Description, thisAddOns, b.Database, b.Description, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(ApplicableOccurrence, thisAddOns, b.Database, b.ApplicableOccurrence, itemAddOns) ) { return false; }
			if ( ! Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, b.Database, b.HasPropertySets, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(RepresentationMaps, thisAddOns, b.Database, b.RepresentationMaps, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(Tag, thisAddOns, b.Database, b.Tag, itemAddOns) ) { return false; }
			if ( ! Database.DeepEquals(ElementType, thisAddOns, b.Database, b.ElementType, itemAddOns) ) { return false; }
			// PredefinedType holds no reference, so it is compared directly.
			if ( PredefinedType != b.PredefinedType ) { return false; }
			List<IfcId> thisListAddOns;
			thisListAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisValue) ? thisValue : null;
			List<IfcId> itemListAddOns;
			itemListAddOns = itemAddOns != null && itemAddOns.TryGetValue(b.IfcId, out var itemValue) ? itemValue : null;
			// The add-on lists of both entities are compared as unordered sets, mirroring the set
			// hash in DeepHash.
			if ( !Database.DeepEqualsExpressSet(thisListAddOns, thisAddOns, b.Database, itemListAddOns, itemAddOns, true) ) { return false; }
			return true;
		}
	} // IfcFanType
} // NotIfc.Ifc2x3
