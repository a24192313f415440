/*
 * Holds one transformer type definition as an immutable record in an IfcDatabase. It adds a
 * PredefinedType enum entry to the fields inherited from IfcEnergyConversionDeviceType, including
 * two id collections. Spawn, TryTransformerTypeFromIfcString and AddCopyTo all build through the
 * public constructor, which hashes the content and then calls AddToDatabase. ToString emits an
 * IFCTRANSFORMERTYPE record whose attribute order matches the indices the parser reads. The
 * content hash, SameContent, DeepHash and DeepEquals run HasPropertySets through the ExpressSet
 * helpers and RepresentationMaps through the plain ones.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;


namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcTransformerType : IfcEnergyConversionDeviceType {
	// sealed because (1) : 6.5 IFC C# project -> See entity definition for a list of implementer types.

		public override IfcClassId ClassId() { return IfcClassId.IfcTransformerType; }
		/// <summary>
		/// This is an enum entry, not an id reference. AddCopyTo therefore passes it through
		/// unchanged, and DeepEquals compares it directly.
		/// </summary>
		public readonly Entry<IfcTransformerTypeEnum> PredefinedType;

		/// <summary>
		/// Every creation path in this class ends here. The hash covers the eight content fields
		/// and excludes GlobalId, OwnerHistory, the database and the id.
		/// </summary>
		public IfcTransformerType(
				IfcDatabase database,
				IfcId id,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> applicableOccurrence_5,
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
				Entry<IfcId> tag_8,
				Entry<IfcId> elementType_9,
				Entry<IfcTransformerTypeEnum> predefinedType_10
			) : this(
				database,
				id,
				globalId_1,
				ownerHistory_2, 
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10,
				ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10)
			) {
				// This runs after the chained private constructor has set PredefinedType, so
				// AddToDatabase receives a complete object.
				AddToDatabase();
			}

		/// <summary>
		/// Reached only from the public constructor, which supplies the content hash. It does not
		/// register the object.
		/// </summary>
		IfcTransformerType(
				IfcDatabase database,
				IfcId id,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> applicableOccurrence_5,
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
				Entry<IfcId> tag_8,
				Entry<IfcId> elementType_9,
				Entry<IfcTransformerTypeEnum> predefinedType_10,
				uint contentHash
			) : base(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				contentHash

			) {
				PredefinedType = predefinedType_10;
			}


		/// <summary>
		/// The new id is db.MaxIfcId()+1; for example, a highest id of 41 yields 42.
		/// </summary>
		public static IfcTransformerType Spawn(
				IfcDatabase db,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> applicableOccurrence_5,
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
				Entry<IfcId> tag_8,
				Entry<IfcId> elementType_9,
				Entry<IfcTransformerTypeEnum> predefinedType_10
			) {
			// A GlobalId already known to db throws before anything is built or registered.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new System.Exception("IfcTransformerType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			return new IfcTransformerType(
				db,
				new IfcId(db.MaxIfcId()+1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10
			);
		}

		// Full constructor from strings
		public static new (bool,IfcBase) TryTransformerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			// Index 0 sits in the GlobalId position, which the caller has already parsed into
			// globalId_1, so reading starts at index 1 and runs through index 9.
			string val;
			// Stays true only if all nine attributes parse. A failure clears it without stopping
			// the method.
			bool ok=true;
			
			// Missing trailing attributes read as the STEP unset marker "$". For example, with
			// data.Count of 8, indices 8 and 9 (element type and predefined type) become "$".
			val = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			// Each failure logs an error, clears ok and substitutes a Null entry, so the remaining
			// attributes are still parsed.
			if(!ImportIO.TryFromIfcString(val,out ownerHistory_2)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(val,out name_3)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(val,out description_4)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if(!ImportIO.TryFromIfcString(val,out applicableOccurrence_5)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 5 < data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			// A collection that fails to parse falls back to a Null entry holding
			// ImportIO.EmptyIfcIdCollection, not a null reference.
			if(!ImportIO.TryFromIfcString(val,out hasPropertySets_6)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val );
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			
			
			val = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if(!ImportIO.TryFromIfcString(val,out representationMaps_7)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val );
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			
			
			val = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if(!ImportIO.TryFromIfcString(val,out tag_8)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				tag_8 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if(!ImportIO.TryFromIfcString(val,out elementType_9)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				elementType_9 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 9 < data.Count ? data[9] : "$";
			Entry<IfcTransformerTypeEnum> predefinedType_10;
			if(!ImportIO.TryFromIfcString(val,out predefinedType_10)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTransformerTypeEnum> from " + val );
				// The enum fallback is IfcTransformerTypeEnum.NULL.
				predefinedType_10 = new Entry<IfcTransformerTypeEnum>(DataEntry.Null,IfcTransformerTypeEnum.NULL); }
			

			// The object is constructed and registered even when ok is false. The flag and the
			// logged messages are the only sign of a partial parse.
			return (
				ok,
				new IfcTransformerType(
					database,
					id,
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					applicableOccurrence_5,
					hasPropertySets_6,
					representationMaps_7,
					tag_8,
					elementType_9,
					predefinedType_10
				)
			);
		}

		/// <summary>
		/// Positions here mirror data[1] through data[9] in the parser, after GlobalId, so both
		/// must change together.
		/// </summary>
		public override string ToString() {
			return this.IfcId.ToIfcString() + "= IFCTRANSFORMERTYPE(" +
				GlobalId.ToIfcString() + "," + // from IfcRoot
				OwnerHistory.ToIfcString() + "," + // from IfcRoot
				Name.SelectToIfcString(Database) + "," + // from IfcRoot
				Description.SelectToIfcString(Database) + "," + // from IfcRoot
				ApplicableOccurrence.SelectToIfcString(Database) + "," + // from IfcTypeObject
				HasPropertySets.ToIfcString() + "," + // from IfcTypeObject
				RepresentationMaps.ToIfcString() + "," + // from IfcTypeProduct
				Tag.SelectToIfcString(Database) + "," + // from IfcTypeProduct
				ElementType.SelectToIfcString(Database) + "," + // from IfcTypeProduct
				PredefinedType.ToIfcString() + 
			");";
		}
		
		/// <summary>
		/// PredefinedType holds no id, so only the inherited references are reported.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Both collections and every id-valued entry are translated through map, while GlobalId
		/// and PredefinedType are copied as they are. The public constructor registers the clone in
		/// other, so the result is not kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId IfcIdCopy = IfcId.IfcIdCopy(map);
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
				new IfcTransformerType(other,IfcIdCopy,GlobalId,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType);
		}
		
		/// <summary>
		/// Requires the same type, equal GlobalId and equal OwnerHistory, and then defers to
		/// SameContent. Null or another type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item!=null) {
				if(item is IfcTransformerType other) {
					if( GlobalId == other.GlobalId
					  && OwnerHistory == other.OwnerHistory
					  ) return SameContent(other);
				}
			}
			return false;
		}
		
		/// <summary>
		/// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
		/// ContentEquals, matching the AddExpressSet and Add calls in ComputeContentHash. Changing
		/// one side without the other would let equal content hash differently.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item!=null) {
				if(item is IfcTransformerType other) {
					if( Name == other.Name
					  && Description == other.Description
					  && ApplicableOccurrence == other.ApplicableOccurrence
					  && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
					  && RepresentationMaps.ContentEquals(other.RepresentationMaps)
					  && Tag == other.Tag
					  && ElementType == other.ElementType
					  && PredefinedType == other.PredefinedType
					  ) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Covers the same eight fields that SameContent compares, leaving out GlobalId and
		/// OwnerHistory.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcTransformerTypeEnum> predefinedType_10) {
			Crc32 hasher = new Obtevia.Crc32();
				ImportIO.Add(hasher, name_3);
				ImportIO.Add(hasher, description_4);
				ImportIO.Add(hasher, applicableOccurrence_5);
				// HasPropertySets uses the set variant while RepresentationMaps on the next line
				// uses plain Add. This split must match SameContent, DeepHash and DeepEquals.
				hasher.AddExpressSet(hasPropertySets_6);
				hasher.Add(representationMaps_7);
				ImportIO.Add(hasher, tag_8);
				ImportIO.Add(hasher, elementType_9);
				// The presence tag byte is hashed first, then the enum byte only when the tag is
				// Value, so unset and set types hash apart.
				hasher.Add((byte)predefinedType_10.Data); if(predefinedType_10.Data == DataEntry.Value) hasher.Add((byte)predefinedType_10.Value);
			return hasher.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		
		// returns an uint that is the same for different instances if they are deeply equivalent, ignoring things like IfcId instance numbers
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) {
			// Each reference, including each member of both collections, is hashed by what it
			// points to in Database, so copies with different instance numbers can hash alike.
			Crc32 hasher = new Obtevia.Crc32();
				ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, ApplicableOccurrence, addOns);
				// The ExpressSet variant is used for HasPropertySets here, and the matching call
				// in DeepEquals must use it too.
				ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertySets, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, RepresentationMaps, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, ElementType, addOns);
				hasher.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);
				// The list filed under this IfcId in addOns is hashed as an unordered set. When
				// addOns is null or lacks the key, null is passed on.
				List<IfcId> addedOnBys = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addedOnByz))
					? addedOnByz
					: null;
				hasher.Add(
					SharedDeepComparison.DeepHashExpressSet(
						Database,
						addedOnBys,
						addOns,
						true		// order is not important, but start with a sorted list
					)
				);
			return hasher.Inverse;
		}
		
		/// <summary>
		/// Checks the same fields in the same order, with the same set and plain split, as
		/// DeepHash, and the two must stay in step. The first mismatch returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item==null) {
				return false;
			}
			if(!(item is IfcTransformerType other)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// PredefinedType holds no reference, so a direct comparison is enough.
			if(PredefinedType != other.PredefinedType) return false;
			// Each side looks up its add-on list in its own map under its own IfcId, since the two
			// objects may be numbered in different databases.
			List<IfcId> _addedOnBys = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> _addedOnByz))
				? _addedOnByz
				: null;
			List<IfcId> itemAddedOnBys = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemAddedOnByz))
				? itemAddedOnByz
				: null;
			if(!SharedDeepComparison.DeepEqualsExpressSet(
				Database,
				_addedOnBys,
				thisAddOns,
				other.Database,
				itemAddedOnBys,
				itemAddOns,
				true			// order is not important
				)) return false;
			return true;
		}

	}
}
