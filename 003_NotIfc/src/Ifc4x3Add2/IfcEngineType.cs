/*
 * Holds one IFCENGINETYPE record inside an IfcDatabase: the inherited type-object attributes plus
 * an engine type enum, each wrapped in an Entry. An instance comes from Spawn with a fresh id,
 * from TryEngineTypeFromIfcString with a given id, or from AddCopyTo into another database. Both
 * constructor paths pass a CRC32 content hash to the base class, and the public constructor then
 * calls AddToDatabase. SameData and SameContent compare stored ids only. DeepHash and DeepEquals
 * resolve references through the owning database and also fold in add-on ids supplied per IfcId.
 */
namespace NotIfc.Ifc4x3Add2
{
	using System.Linq;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using ImportType = System.ValueTuple<bool, IfcBase>;

	public sealed class IfcEngineType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Kept as an Entry so it can be null. Its enum value only counts toward hashes when Data
		/// is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcEngineTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcEngineType;

		/// <summary>
		/// Hashes every attribute except GlobalId and OwnerHistory before chaining, so the hash is
		/// fixed before the base class sees it.
		/// </summary>
		public IfcEngineType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEngineTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the private constructor has stored PredefinedType, so the object is fully
			// initialised when AddToDatabase is called.
			AddToDatabase();
		}

		/// <summary>
		/// Stores the enum and forwards the rest without registering; being private, it is reached
		/// only through the public constructor's chaining.
		/// </summary>
		private IfcEngineType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEngineTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcEngineType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEngineTypeEnum> predefinedType_10)
		{
			// A GUID already known to db raises an exception instead of creating a second entity
			// under it.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcEngineType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			// The new id is one past the current maximum, e.g. MaxIfcId() of 41 gives 42; the
			// public constructor then registers the object.
			return new IfcEngineType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads attributes 1 to 9 of an already split record; index 0 is not read here, because
		/// the GUID arrives as globalId_1. Positions past the end are read as "$", so a list of 5
		/// strings gives null for indices 5 to 9. A parse failure is logged, clears the flag and
		/// substitutes a null entry, and parsing goes on, so every bad attribute is reported in one
		/// pass.
		/// </summary>
		public static ImportType TryEngineTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string param;
			bool paramParseSucceeded = true;
			param = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> ownerHistory_2))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> name_3))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> description_4))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> applicableOccurrence_5))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {param}");
				// Data marks the entry Null, while ImportIO.EmptyIfcIdCollection keeps the value
				// slot non-null for code that enumerates it.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			param = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {param}");
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			param = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> tag_8))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> elementType_9))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {param}");
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			param = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcEngineTypeEnum> predefinedType_Predefined))
			{
				paramParseSucceeded = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcEngineType {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcEngineTypeEnum> from {param}");
				// IfcEngineTypeEnum.NULL only fills the value slot; with Data set to Null, the
				// hash ignores it.
				predefinedType_Predefined = new Entry<IfcEngineTypeEnum>(DataEntry.Null, IfcEngineTypeEnum.NULL);
			}

			// Goes through the public constructor, so the entity is added to database even when
			// the flag returned beside it is false.
			return (paramParseSucceeded, new IfcEngineType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_Predefined));
		}

		/// <summary>
		/// Writes the attributes in the order the import reads them, starting with GlobalId. Name,
		/// Description, ApplicableOccurrence, Tag and ElementType are written through
		/// SelectToIfcString with the Database. The other attributes are written from their entries
		/// alone.
		/// </summary>
		public override string ToString()
		{
			return
			(
				ImportIO.ToIfcString(this.IfcId) + "= IFCENGINETYPE(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ApplicableOccurrence.SelectToIfcString(Database) + "," +
				HasPropertySets.ToIfcString() + "," +
				RepresentationMaps.ToIfcString() + "," +
				Tag.SelectToIfcString(Database) + "," +
				ElementType.SelectToIfcString(Database) + "," +
				PredefinedType.ToIfcString() + ");"
			);
		}

		/// <summary>
		/// PredefinedType holds an enum, not an id, so this type adds no references beyond the base
		/// class's.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates every stored id, this entity's own included, through map, and keeps GlobalId
		/// and PredefinedType unchanged. Nothing is returned, because the public constructor calls
		/// AddToDatabase on other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcIdPrime = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistoryPrime = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> namePrime = Name.IfcIdCopy(map);
			Entry<IfcId> descriptionPrime = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrencePrime = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySetsPrime = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMapsPrime = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tagPrime = Tag.IfcIdCopy(map);
			Entry<IfcId> elementTypePrime = ElementType.IfcIdCopy(map);
			new IfcEngineType(other, ifcIdPrime, GlobalId, ownerHistoryPrime, namePrime, descriptionPrime, applicableOccurrencePrime, hasPropertySetsPrime, representationMapsPrime, tagPrime, elementTypePrime, PredefinedType);
		}

		/// <summary>
		/// Adds the identity attributes GlobalId and OwnerHistory to the content check. An item of
		/// another class or null gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcEngineType ifcEngineTypeItem && GlobalId == ifcEngineTypeItem.GlobalId && OwnerHistory == ifcEngineTypeItem.OwnerHistory)
			{
				return SameContent(ifcEngineTypeItem);
			}
			return false;
		}

		/// <summary>
		/// Compares stored ids, not the entities behind them. HasPropertySets goes through the
		/// ExpressSet comparison and RepresentationMaps through the plain one, the same split used
		/// when hashing.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcEngineType ifcEngineTypeItem && Name == ifcEngineTypeItem.Name && Description == ifcEngineTypeItem.Description && ApplicableOccurrence == ifcEngineTypeItem.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(ifcEngineTypeItem.HasPropertySets) && RepresentationMaps.ContentEquals(ifcEngineTypeItem.RepresentationMaps) && Tag == ifcEngineTypeItem.Tag && ElementType == ifcEngineTypeItem.ElementType)
			{
				return PredefinedType == ifcEngineTypeItem.PredefinedType;
			}
			return false;
		}

		/// <summary>
		/// Takes exactly the attributes SameContent compares and leaves out GlobalId and
		/// OwnerHistory.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEngineTypeEnum> predefinedType_10)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			crc32.Add(tag_8);
			crc32.Add(elementType_9);
			// The Data state is always hashed, but the enum value only when Data is Value. Two
			// Null entries with different placeholder values therefore hash alike.
			crc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			crc32.Add((byte)predefinedType_10.Value);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, each reference is hashed through Database, so the result
		/// depends on the referenced entities rather than on their ids. The PredefinedType bytes
		/// follow the same Data/Value rule as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc32.AddDeepHash(Database, RepresentationMaps, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.AddDeepHash(Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			crc32.Add((byte)PredefinedType.Value);
			List<IfcId> myAddOns;
			// When addOns is null or has no list under this IfcId, myAddOns stays null and is
			// hashed in that form.
			myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> __item) ? __item : null;
			// The add-on list is hashed with the set variant, the same form DeepEquals uses to
			// compare it.
			crc32.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Returns false at the first mismatch, checked in this order: null, type, each reference
		/// resolved in both databases with their own add-on maps, PredefinedType directly, and last
		/// the add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcEngineType ifcEngineTypeItem))
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, ifcEngineTypeItem.Database, ifcEngineTypeItem.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, ifcEngineTypeItem.Database, ifcEngineTypeItem.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, ifcEngineTypeItem.Database, ifcEngineTypeItem.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ifcEngineTypeItem.Database, ifcEngineTypeItem.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, ifcEngineTypeItem.Database, ifcEngineTypeItem.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, ifcEngineTypeItem.Database, ifcEngineTypeItem.Tag, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ElementType, thisAddOns, ifcEngineTypeItem.Database, ifcEngineTypeItem.ElementType, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != ifcEngineTypeItem.PredefinedType) return false;
			{
				List<IfcId> myAddOns;
				// Each side looks up its add-ons in its own map under its own IfcId, since the two
				// items can sit in different databases with different ids.
				myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> __item) ? __item : null;
				List<IfcId> itemAddOns_;
				itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(ifcEngineTypeItem.IfcId, out List<IfcId> __item_) ? __item_ : null;
				return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, ifcEngineTypeItem.Database, itemAddOns_, itemAddOns, true);
			}
		}
	}
}
