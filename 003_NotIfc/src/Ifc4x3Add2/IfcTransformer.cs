/*
 * Holds one transformer occurrence as an immutable record in an IfcDatabase. It adds a
 * PredefinedType enum entry to the fields it inherits from IfcEnergyConversionDevice. Spawn makes
 * new objects, TryTransformerFromIfcString rebuilds parsed records and AddCopyTo clones into
 * another database. All three go through the public constructor, which computes a content hash and
 * then calls AddToDatabase. ToString writes the record back as an IFCTRANSFORMER line. SameData
 * and SameContent compare stored entries directly, while DeepHash and DeepEquals follow references
 * into the database and ignore instance numbers.
 */
using System.Collections.Generic;
using Obtevia;


namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcTransformer : IfcEnergyConversionDevice {
	// sealed because (1) : 6.3.6.4 Implementing classes -> IfcTransformer, IfcAlarm, etc.
	// sealed because (2) : 6.4.4.22.3 IfcTransformer
	// sealed because (3) : 6.4.5.12.3 IfcTransformerType, PredefinedType = TRANSFORMER
	// sealed because (4) : 6.5 IFC C# project -> See entity definition for a list of implementer types.

		public override IfcClassId ClassId() { return IfcClassId.IfcTransformer; }
		/// <summary>
		/// This is an enum entry, not an id reference. AddCopyTo therefore passes it through
		/// unchanged, and DeepEquals compares it with != instead of following it into the database.
		/// </summary>
		public readonly Entry<IfcTransformerTypeEnum> PredefinedType;

		/// <summary>
		/// Spawn, the string parser and AddCopyTo all create objects through this constructor. It
		/// chains to the private constructor with a hash over the seven content fields. GlobalId,
		/// OwnerHistory, the database and the id are left out of that hash.
		/// </summary>
		public IfcTransformer(
				IfcDatabase database,
				IfcId id,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> objectType_5,
				Entry<IfcId> objectPlacement_6,
				Entry<IfcId> representation_7,
				Entry<IfcId> tag_8,
				Entry<IfcTransformerTypeEnum> predefinedType_9
			) : this(
				database,
				id,
				globalId_1,
				ownerHistory_2, 
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				predefinedType_9,
				ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9)
			) {
				// This body runs only after the chained private constructor has assigned
				// PredefinedType, so the object that AddToDatabase receives is already complete.
				AddToDatabase();
			}

		/// <summary>
		/// Being private, this is reached only from the public constructor, which supplies the
		/// content hash. It does not call AddToDatabase itself.
		/// </summary>
		IfcTransformer(
				IfcDatabase database,
				IfcId id,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> objectType_5,
				Entry<IfcId> objectPlacement_6,
				Entry<IfcId> representation_7,
				Entry<IfcId> tag_8,
				Entry<IfcTransformerTypeEnum> predefinedType_9,
				uint contentHash
			) : base(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				contentHash

			) {
				PredefinedType = predefinedType_9;
			}


		/// <summary>
		/// The new object gets the next id, one more than db.MaxIfcId(). For example, if the
		/// highest id is 41, the transformer becomes 42.
		/// </summary>
		public static IfcTransformer Spawn(
				IfcDatabase db,
				QGuid globalId_1,
				Entry<IfcId> ownerHistory_2,
				Entry<IfcId> name_3,
				Entry<IfcId> description_4,
				Entry<IfcId> objectType_5,
				Entry<IfcId> objectPlacement_6,
				Entry<IfcId> representation_7,
				Entry<IfcId> tag_8,
				Entry<IfcTransformerTypeEnum> predefinedType_9
			) {
			// A GlobalId that db already maps to an id is rejected before any object is built, so
			// nothing is registered on that path.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new System.Exception("IfcTransformer.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			return new IfcTransformer(
				db,
				new IfcId(db.MaxIfcId()+1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				predefinedType_9
			);
		}

		// Full constructor from strings
		public static new (bool,IfcBase) TryTransformerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			// data holds the attributes in file order. Index 0 sits in the GlobalId position,
			// which the caller has already parsed into globalId_1, so reading starts at index 1.
			string val;
			// Stays true only if all eight attributes parse. A failure clears it but does not stop
			// the method.
			bool ok=true;
			
			// A short record is padded with the STEP unset marker "$". For example, with
			// data.Count of 6, indices 6, 7 and 8 (representation, tag and predefined type) are
			// all read as "$".
			val = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			// On a parse failure the error is logged, ok turns false and a Null entry is
			// substituted, so parsing continues through the remaining attributes.
			if(!ImportIO.TryFromIfcString(val,out ownerHistory_2)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(val,out name_3)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(val,out description_4)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if(!ImportIO.TryFromIfcString(val,out objectType_5)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				objectType_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if(!ImportIO.TryFromIfcString(val,out objectPlacement_6)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if(!ImportIO.TryFromIfcString(val,out representation_7)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				representation_7 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if(!ImportIO.TryFromIfcString(val,out tag_8)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val );
				tag_8 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
			
			
			val = 8 < data.Count ? data[8] : "$";
			Entry<IfcTransformerTypeEnum> predefinedType_9;
			// The enum fallback is IfcTransformerTypeEnum.NULL, not IfcId.Null.
			if(!ImportIO.TryFromIfcString(val,out predefinedType_9)) { ok = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTransformerTypeEnum> from " + val );
				predefinedType_9 = new Entry<IfcTransformerTypeEnum>(DataEntry.Null,IfcTransformerTypeEnum.NULL); }
			

			// The object is constructed, and so registered by AddToDatabase, even when ok is
			// false. Callers learn of a partial parse only from the returned flag and the logged
			// messages.
			return (
				ok,
				new IfcTransformer(
					database,
					id,
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					objectType_5,
					objectPlacement_6,
					representation_7,
					tag_8,
					predefinedType_9
				)
			);
		}

		/// <summary>
		/// Attributes are written in the order the parser reads them, so each position here matches
		/// data[1] through data[8] there, after GlobalId.
		/// </summary>
		public override string ToString() {
			return this.IfcId.ToIfcString() + "= IFCTRANSFORMER(" +
				GlobalId.ToIfcString() + "," + // from IfcRoot
				OwnerHistory.ToIfcString() + "," + // from IfcRoot
				Name.SelectToIfcString(Database) + "," + // from IfcRoot
				Description.SelectToIfcString(Database) + "," + // from IfcRoot
				ObjectType.SelectToIfcString(Database) + "," + // from IfcObject
				ObjectPlacement.ToIfcString() + "," + // from IfcProduct
				Representation.ToIfcString() + "," + // from IfcProduct
				Tag.SelectToIfcString(Database) + "," + // from IfcElement
				PredefinedType.ToIfcString() + 
			");";
		}
		
		/// <summary>
		/// PredefinedType holds no id, so the referenced ids are exactly those the base class
		/// reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Every id-valued entry and the object's own id are translated through map, while GlobalId
		/// and PredefinedType carry over unchanged. The new object is not stored in a variable
		/// because its public constructor registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId IfcIdCopy = IfcId.IfcIdCopy(map);
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
				Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
				Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
				new IfcTransformer(other,IfcIdCopy,GlobalId,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,PredefinedType);
		}
		
		/// <summary>
		/// Requires the same type, equal GlobalId and equal OwnerHistory, and then defers to
		/// SameContent. Null or any other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item!=null) {
				if(item is IfcTransformer other) {
					if( GlobalId == other.GlobalId
					  && OwnerHistory == other.OwnerHistory
					  ) return SameContent(other);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Compares exactly the seven fields that ComputeContentHash covers and leaves out GlobalId
		/// and OwnerHistory. Two distinct objects can therefore pass here but fail SameData.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item!=null) {
				if(item is IfcTransformer other) {
					if( Name == other.Name
					  && Description == other.Description
					  && ObjectType == other.ObjectType
					  && ObjectPlacement == other.ObjectPlacement
					  && Representation == other.Representation
					  && Tag == other.Tag
					  && PredefinedType == other.PredefinedType
					  ) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adding or removing a field here must be mirrored in SameContent, because the hash and
		/// that comparison cover the same seven fields.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcTransformerTypeEnum> predefinedType_9) {
			Crc32 hasher = new Obtevia.Crc32();
				ImportIO.Add(hasher, name_3);
				ImportIO.Add(hasher, description_4);
				ImportIO.Add(hasher, objectType_5);
				ImportIO.Add(hasher, objectPlacement_6);
				ImportIO.Add(hasher, representation_7);
				ImportIO.Add(hasher, tag_8);
				// The presence tag byte is hashed first, and the enum byte follows only when the
				// tag is Value. An unset type and a set one therefore hash differently even if
				// their stored enum values agree.
				hasher.Add((byte)predefinedType_9.Data); if(predefinedType_9.Data == DataEntry.Value) hasher.Add((byte)predefinedType_9.Value);
			return hasher.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		
		// returns an uint that is the same for different instances if they are deeply equivalent, ignoring things like IfcId instance numbers
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) {
			// Unlike ComputeContentHash, each reference is hashed by what it points to in
			// Database, so copies with different instance numbers can hash alike.
			Crc32 hasher = new Obtevia.Crc32();
				ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, ObjectType, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, ObjectPlacement, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, Representation, addOns);
				ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
				hasher.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) hasher.Add((byte)PredefinedType.Value);
				// The list filed under this object's IfcId in addOns is folded in as an unordered
				// set. When addOns is null or has no entry, null is passed on instead.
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
		/// Checks the same fields in the same order as DeepHash, and the two must stay in step.
		/// Each check returns false at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item==null) {
				return false;
			}
			if(!(item is IfcTransformer other)) {
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			// PredefinedType holds no reference, so a direct comparison is enough.
			if(PredefinedType != other.PredefinedType) return false;
			// Each side's add-on list is looked up in its own map under its own IfcId, because the
			// two objects may live in different databases with different numbering.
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
