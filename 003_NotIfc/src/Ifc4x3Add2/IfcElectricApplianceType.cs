/*
 * Holds one electric appliance type record in an IfcDatabase and gives the database what it needs
 * from it: building it from parsed text, writing it back to text, copying it into another
 * database, and comparing or hashing it at three depths. Both ways of building it pass through the
 * private constructor, which receives a content hash computed once from the non-identity fields.
 * Only the public constructor registers the object through AddToDatabase. SameData checks GlobalId
 * and OwnerHistory and then runs SameContent, which compares the same fields that
 * ComputeContentHash covers. DeepHash and DeepEquals follow referenced ids into their databases
 * and also fold in any add-on list stored under this entity's IfcId.
 */
namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcElectricApplianceType : IfcFlowTerminalType
	{
		/// <summary>
		/// Enum-valued attribute kept with its DataEntry state. It holds no entity ids, so copying
		/// passes it through unchanged and never maps it.
		/// </summary>
		public readonly Entry<NotIfc.Ifc4x3Add2.IfcElectricApplianceTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcElectricApplianceType;

		/// <summary>
		/// Main constructor. It hashes every attribute except GlobalId and OwnerHistory, chains to
		/// the private constructor, and then registers the finished object. Parsing, Spawn and
		/// copying all build through this constructor, so each instance they build is added to the
		/// database it was given.
		/// </summary>
		public IfcElectricApplianceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcElectricApplianceTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after both constructor bodies, so the object is registered only once
			// PredefinedType has been assigned.
			AddToDatabase();
		}

		/// <summary>
		/// Private stage that receives the precomputed hash. It does not register the object; the
		/// public constructor does that after this field is set.
		/// </summary>
		private IfcElectricApplianceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcElectricApplianceTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new entity under a fresh id one above the database's current maximum; for
		/// example, a maximum of 41 gives 42. It throws instead of creating a second entity for a
		/// GUID that GetIfcIdForGuid already resolves.
		/// </summary>
		public static NotIfc.Ifc4x3Add2.IfcElectricApplianceType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcElectricApplianceTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcElectricApplianceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcElectricApplianceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Builds the entity from its attribute strings: data[1] through data[9] feed OwnerHistory
		/// through PredefinedType, in the same order ToString writes them. data[0] is not read
		/// because the GUID arrives already parsed. Positions beyond data.Count are read as "$",
		/// the STEP unset marker. A field that fails to parse is logged as an error, set to a Null
		/// entry, and sets ok to false. Parsing still continues and the entity is still constructed
		/// and registered, so one pass reports every error in the record.
		/// </summary>
		public static (bool ok, IfcBase e) TryElectricApplianceTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool ok = true;
			var item1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(item1, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item1}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item2, out Entry<IfcId> name_3)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item2}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item3, out Entry<IfcId> description_4)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item3}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(item4, out Entry<IfcId> applicableOccurrence_5)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item4}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(item5, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item5}");
				// Collection fields fall back to a Null entry that wraps the shared empty id
				// collection, not a null reference.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var item6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(item6, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item6}");
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var item7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(item7, out Entry<IfcId> tag_8)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item7}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(item8, out Entry<IfcId> elementType_9)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item8}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item9 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(item9, out Entry<NotIfc.Ifc4x3Add2.IfcElectricApplianceTypeEnum> predefinedType_10)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcElectricApplianceType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum> from {item9}");
				// The fallback uses the enum's NULL member. Because Data is Null, the content hash
				// ignores this value anyway.
				predefinedType_10 = new Entry<IfcElectricApplianceTypeEnum>(DataEntry.Null, IfcElectricApplianceTypeEnum.NULL);
			}
			return (ok, new IfcElectricApplianceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes one record as the id, "= ", the upper-case entity keyword and the ten attributes
		/// in parse order. Select-typed fields go through SelectToIfcString with the Database.
		/// OwnerHistory, the two collections and the enum use ToIfcString.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= " + "IFCELECTRICAPPLIANCETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";

		/// <summary>
		/// Adds nothing to the base list, because PredefinedType is the only attribute declared
		/// here and it holds no entity ids.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Rebuilds this entity in other, translating its own id and every referenced id through
		/// map and keeping GlobalId and PredefinedType as they are. The public constructor
		/// registers the copy in other and recomputes its content hash from the mapped ids.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
            var mapped_ifcId = this.IfcId.IfcIdCopy(map);
            var mapped_OwnerHistory_0 = OwnerHistory.IfcIdCopy(map);
            var mapped_Name_1 = Name.IfcIdCopy(map);
            var mapped_Description_2 = Description.IfcIdCopy(map);
            var mapped_ApplicableOccurrence_3 = ApplicableOccurrence.IfcIdCopy(map);
            var mapped_HasPropertySets_4 = HasPropertySets.IfcIdCopy(map);
            var mapped_RepresentationMaps_5 = RepresentationMaps.IfcIdCopy(map);
            var mapped_Tag_6 = Tag.IfcIdCopy(map);
            var mapped_ElementType_7 = ElementType.IfcIdCopy(map);
            new NotIfc.Ifc4x3Add2.IfcElectricApplianceType(other, mapped_ifcId, GlobalId, mapped_OwnerHistory_0, mapped_Name_1, mapped_Description_2, mapped_ApplicableOccurrence_3, mapped_HasPropertySets_4, mapped_RepresentationMaps_5, mapped_Tag_6, mapped_ElementType_7, this.PredefinedType);
        }
		/// <summary>
		/// Full equality including identity: GlobalId and OwnerHistory must match before the
		/// content comparison runs.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) return false;
			var exp = item as NotIfc.Ifc4x3Add2.IfcElectricApplianceType;
			if (exp is null) return false;
			if (this.GlobalId != exp.GlobalId) return false;
			if (this.OwnerHistory != exp.OwnerHistory) return false;
			return this.SameContent(item);
		}
		/// <summary>
		/// Compares the fields that ComputeContentHash covers, by stored id rather than by what
		/// those ids point to. HasPropertySets uses the ExpressSet comparison and
		/// RepresentationMaps uses plain ContentEquals. Keep these choices in step with the hash
		/// variants, so that content judged equal also hashes alike.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			var exp = item as NotIfc.Ifc4x3Add2.IfcElectricApplianceType;
			if (exp is null) return false;
			if (this.Name != exp.Name) return false;
			if (this.Description != exp.Description) return false;
			if (this.ApplicableOccurrence != exp.ApplicableOccurrence) return false;
			if (!this.HasPropertySets.ContentEqualsExpressSet(exp.HasPropertySets)) return false;
			if (!this.RepresentationMaps.ContentEquals(exp.RepresentationMaps)) return false;
            if (this.Tag != exp.Tag) return false;
            if (this.ElementType != exp.ElementType) return false;
			if (this.PredefinedType != exp.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Hashes the content fields in a fixed order, and changing that order changes every
		/// computed hash. The enum contributes its DataEntry byte and, only when Data is Value, a
		/// second byte with the enum value. Two Null entries therefore hash the same whatever value
		/// they carry.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcElectricApplianceTypeEnum> predefinedType_10)
		{
            var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			crc.Add((byte)predefinedType_10.Data);			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this entity is never attached as an add-on to another entity.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes each reference through what it points to in this Database rather than by raw id,
		/// so equal structures in different databases can hash alike. After the attributes, it
		/// mixes in a set hash of the add-on list stored under this IfcId. That list is null when
		/// addOns is null or has no entry for this id.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
            var crc = new Obtevia.Crc32();
			crc.AddDeepHash(this.Database, this.Name, addOns);
			crc.AddDeepHash(this.Database, this.Description, addOns);
			crc.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
			crc.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
			crc.AddDeepHash(this.Database, this.Tag, addOns);
			crc.AddDeepHash(this.Database, this.ElementType, addOns);
			crc.Add((byte)this.PredefinedType.Data);			if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
			var addOnList = (addOns is not null && addOns.TryGetValue(IfcId, out var val)) ? val : null;
			crc.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(this.Database, addOnList, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field across two databases and returns false at the first
		/// mismatch. PredefinedType is compared directly. The two entities' add-on lists, each
		/// looked up under its own IfcId and null if absent, must also be deep-equal as sets.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			var exp = item as NotIfc.Ifc4x3Add2.IfcElectricApplianceType;
			if (exp is null) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, exp.Database, exp.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, exp.Database, exp.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicableOccurrence, thisAddOns, exp.Database, exp.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, exp.Database, exp.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.RepresentationMaps, thisAddOns, exp.Database, exp.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, exp.Database, exp.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ElementType, thisAddOns, exp.Database, exp.ElementType, itemAddOns)) return false;
			if (this.PredefinedType != exp.PredefinedType) return false;
			var thisAddOnList = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var thisVal)) ? thisVal : null;
			var itemAddOnList = (itemAddOns is not null && itemAddOns.TryGetValue(exp.IfcId, out var itemVal)) ? itemVal : null;
			if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnList, thisAddOns, exp.Database, itemAddOnList, itemAddOns, true)) return false;
			return true;
		}
	}
}
