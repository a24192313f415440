/*
 * Keeps one curtain wall type record in an IfcDatabase: nine attributes after the GUID, two of
 * them id collections, plus its predefined type. Spawn, TryCurtainWallTypeFromIfcString and
 * AddCopyTo all call the public constructor, which hashes the content and registers the instance.
 * HasPropertySets goes through the ExpressSet variant of every compare and hash helper, and
 * RepresentationMaps through the plain one. Each collection keeps its own kind of helper across
 * SameContent, ComputeContentHash, DeepHash and DeepEquals.
 */
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2 {

	public sealed class IfcCurtainWallType : IfcBuiltElementType {
		/// <summary>
		/// PredefinedType is the only attribute stored in this class; every other attribute is
		/// handed to the base constructor.
		/// </summary>
		public readonly NotIfc.Entry<IfcCurtainWallTypeEnum> PredefinedType;
		
		public override NotIfc.Ifc4x3Add2.IfcClassId ClassId() => NotIfc.Ifc4x3Add2.IfcClassId.IfcCurtainWallType;

		/// <summary>
		/// Direct handle to database content construct
		/// </summary>
		public IfcCurtainWallType(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			// Registration happens last, once the private constructor has set PredefinedType and
			// the base has received the hash.
			AddToDatabase();
		}

		/// <summary>
		/// Receives the hash that the public constructor computed with a static call, because the
		/// arguments can only be combined in the initializer, before base runs.
		/// </summary>
		private IfcCurtainWallType(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}
		
		/// <summary>
		/// Spawn a new entity and add it to the indicated database
		/// </summary>
		public static IfcCurtainWallType Spawn(NotIfc.Ifc4x3Add2.IfcDatabase db, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_10) {
			// Spawn throws instead of returning when db already maps this GUID to an id. The parse
			// and copy paths do not go through this check.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new System.Exception("IfcCurtainWallType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// Id allocation example: if MaxIfcId() returns 7, the new type gets id 8.
			return new IfcCurtainWallType(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		
		/// <summary>
		/// Parse a line from stp and collect variables to create a new entity
		/// </summary>
		public static (bool success, NotIfc.Ifc4x3Add2.IfcBase entity) TryCurtainWallTypeFromIfcString(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			// Every attribute is tried even after a failure, so each bad field is reported
			// separately.
			bool success = true; // start with assuming no parse errors and prove assumption wrong
			string s;
			
			// Attributes come from indices 1 to 9. Index 0 is the GUID, which the caller has
			// already parsed and passes in. Trailing fields missing from a short list are read as
			// "$".
			s = 1 < data.Count ? data[1] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> ownerHistory_2)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 2 < data.Count ? data[2] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> name_3)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				name_3 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 3 < data.Count ? data[3] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> description_4)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				description_4 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 4 < data.Count ? data[4] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 5 < data.Count ? data[5] : "$";
			// Both collection attributes parse as Entry<ReadOnlyCollection<IfcId>>. On failure
			// they fall back to a Null entry wrapping EmptyIfcIdCollection rather than a null
			// collection.
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				hasPropertySets_6 = new NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
			}
			
			s = 6 < data.Count ? data[6] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
			}
			
			s = 7 < data.Count ? data[7] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> tag_8)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 8 < data.Count ? data[8] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<NotIfc.IfcId> elementType_9)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			s = 9 < data.Count ? data[9] : "$";
			if (!NotIfc.ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_10)) {
				success = false; // parse failed
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurtainWallType " + id.ToIfcString() +" : Cannot parse Entry<Ifc4x3Add2.IfcCurtainWallTypeEnum> from " + s);
				predefinedType_10 = new NotIfc.Entry<IfcCurtainWallTypeEnum>(NotIfc.DataEntry.Null, IfcCurtainWallTypeEnum.NULL);
			}
			// On any parse error the type is still created and registered, with the failed fields
			// set to Null entries. Only the returned flag reports the problem.
			return (success, new IfcCurtainWallType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
}
		
		/// <summary>
		/// Emits the attributes in parse order, index 0 to 9. Both collections are written
		/// directly, while Name, Description, ApplicableOccurrence, Tag and ElementType go through
		/// SelectToIfcString with the database.
		/// </summary>
		public override string ToString() => this.IfcId.ToIfcString() + "= IFCCURTAINWALLTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + NotIfc.ImportIO.ToIfcString(OwnerHistory) + "," + NotIfc.ImportIO.SelectToIfcString(Name, Database) + "," + NotIfc.ImportIO.SelectToIfcString(Description, Database) + "," + NotIfc.ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + NotIfc.ImportIO.ToIfcString(HasPropertySets) + "," + NotIfc.ImportIO.ToIfcString(RepresentationMaps) + "," + NotIfc.ImportIO.SelectToIfcString(Tag, Database) + "," + NotIfc.ImportIO.SelectToIfcString(ElementType, Database) + "," + NotIfc.ImportIO.ToIfcString(PredefinedType) + ");";

		/// <summary>
		/// Nothing is added beyond the base list, since PredefinedType is an enum and holds no id.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// The entity's id, OwnerHistory, the single references and both collections all go through
		/// IfcIdCopy with map, while GlobalId and PredefinedType are kept. The public constructor
		/// recomputes the copy's hash from the remapped values before adding it to other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc4x3Add2.IfcDatabase other) {
			var i = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			new IfcCurtainWallType(other, i, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
		
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the SameContent checks. A null or differently typed
		/// item is never equal.
		/// </summary>
		public override bool SameData(NotIfc.IIfcBase item) {
			if (item == null) {
				return false;
			}
			if (!(item is IfcCurtainWallType other_2)) {
				return false;
			}
			if (GlobalId != other_2.GlobalId) {
				return false;
			}
			if (OwnerHistory != other_2.OwnerHistory) {
				return false;
			}
			return SameContent(other_2);
		}
		
		/// <summary>
		/// Checks the eight attributes that ComputeContentHash covers and ignores GlobalId and
		/// OwnerHistory.
		/// </summary>
		public override bool SameContent(NotIfc.IIfcBase item) {
			if (item == null) {
				return false;
			}
			if (!(item is IfcCurtainWallType other_2)) {
				return false;
			}
			if (Name != other_2.Name) {
				return false;
			}
			if (Description != other_2.Description) {
				return false;
			}
			if (ApplicableOccurrence != other_2.ApplicableOccurrence) {
				return false;
			}
			// HasPropertySets uses the ExpressSet comparison and RepresentationMaps, below, the
			// plain one. ComputeContentHash, DeepHash and DeepEquals use the same pairing, so
			// change these helpers together in all four methods.
			if (!HasPropertySets.ContentEqualsExpressSet(other_2.HasPropertySets)) {
				return false;
			}
			if (!RepresentationMaps.ContentEquals(other_2.RepresentationMaps)) {
				return false;
			}
			if (Tag != other_2.Tag) {
				return false;
			}
			if (ElementType != other_2.ElementType) {
				return false;
			}
			if (PredefinedType != other_2.PredefinedType) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// The hash input is the set of attributes SameContent compares, in declaration order. The
		/// result becomes the base's contentHash.
		/// </summary>
		private static uint ComputeContentHash(NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<IfcCurtainWallTypeEnum> predefinedType_10) {
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			// AddExpressSet is used here for the collection that SameContent compares with
			// ContentEqualsExpressSet.
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// An unset PredefinedType adds only its Data byte. The enum byte is added only when
			// Data is Value, so a Null entry contributes one byte and a set entry two.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == NotIfc.DataEntry.Value) {
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}
		
		/// <summary>
		/// Returns no ids, so this type is not attached as an add-on to any other entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> AddOnTo() {
			return System.Linq.Enumerable.Empty<NotIfc.IfcId>();
		}
		
		/// <summary>
		/// Each reference, including both collections, is followed through the database, so the
		/// hash reflects the referenced entities rather than their raw ids. The add-ons recorded
		/// for this id are added last through DeepHashExpressSet.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> addOns, bool callAsAddOn) {
			var deepHash = new Obtevia.Crc32();
			deepHash.AddDeepHash(Database, Name, addOns);
			deepHash.AddDeepHash(Database, Description, addOns);
			deepHash.AddDeepHash(Database, ApplicableOccurrence, addOns);
			deepHash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			deepHash.AddDeepHash(Database, RepresentationMaps, addOns);
			deepHash.AddDeepHash(Database, Tag, addOns);
			deepHash.AddDeepHash(Database, ElementType, addOns);
			deepHash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == NotIfc.DataEntry.Value) {
				deepHash.Add((byte)PredefinedType.Value);
			}
			// A missing map, or a missing key, leaves thisAddOns null.
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
			deepHash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return deepHash.Inverse;
		}
		
		/// <summary>
		/// Walks the attributes in DeepHash order across the two databases and returns false at the
		/// first difference. PredefinedType needs no database lookup and is compared with !=.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) {
				return false;
			}
			if (!(item is IfcCurtainWallType other)) {
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) {
				return false;
			}
			// The property-set collection again uses the ExpressSet form, matching DeepHash.
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) {
				return false;
			}
			if (PredefinedType != other.PredefinedType) {
				return false;
			}
			// Add-on lists are fetched for each side by that entity's own id, since ids in the two
			// databases need not match, and then compared through DeepEqualsExpressSet.
			var firstAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x) ? x : null;
			var secondAddOnList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null;
			return Database.DeepEqualsExpressSet(firstAddOnList, thisAddOns, other.Database, secondAddOnList, itemAddOns, true);
		}
	}
}
