/*
 * Represents one IFC crew-resource entity stored in an IfcDatabase, adding a predefined-type
 * attribute to the inherited construction-resource attributes. Instances come from three places:
 * Spawn builds one with the next free id, TryCrewResourceFromIfcString builds one from parsed
 * attribute strings, and AddCopyTo rebuilds one in another database. Each of these goes through
 * the public constructor, which computes a content hash from the attributes before registering the
 * object with AddToDatabase. Comparison works at three levels: SameData and SameContent compare
 * stored ids, and DeepHash and DeepEquals follow references through each object's own database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Sealed, so its hash and comparison overrides cannot be extended by subclasses.
	/// </summary>
	public sealed class IfcCrewResource : IfcConstructionResource
	{
		//Attributes
		public readonly Entry<IfcCrewResourceTypeEnum> PredefinedType;

		//Express id
		public override IfcClassId ClassId() { return IfcClassId.IfcCrewResource; }

		//Constructors
		public IfcCrewResource(IfcDatabase database
		, IfcId id
		, QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> objectType_5
		, Entry<IfcId> identification_6
		, Entry<IfcId> longDescription_7
		, Entry<IfcId> usage_8
		, Entry<ReadOnlyCollection<IfcId>> baseCosts_9
		, Entry<IfcId> baseQuantity_10
		, Entry<IfcCrewResourceTypeEnum> predefinedType_11)
		: this(database
			, id
			, globalId_1
			, ownerHistory_2
			, name_3
			, description_4
			, objectType_5
			, identification_6
			, longDescription_7
			, usage_8
			, baseCosts_9
			, baseQuantity_10
			, predefinedType_11
			, ComputeContentHash(
				name_3
				, description_4
				, objectType_5
				, identification_6
				, longDescription_7
				, usage_8
				, baseCosts_9
				, baseQuantity_10
				, predefinedType_11))
		{
			// Registration happens only here, after the delegated constructor has set every field,
			// so the database never sees a half-built object.
			AddToDatabase();
		}

		/// <summary>
		/// Takes the precomputed hash because it must reach the base constructor, and a constructor
		/// initializer cannot run statements first. PredefinedType is not passed to the base, so
		/// this class alone stores it.
		/// </summary>
		IfcCrewResource(IfcDatabase database
		, IfcId id
		, QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> objectType_5
		, Entry<IfcId> identification_6
		, Entry<IfcId> longDescription_7
		, Entry<IfcId> usage_8
		, Entry<ReadOnlyCollection<IfcId>> baseCosts_9
		, Entry<IfcId> baseQuantity_10
		, Entry<IfcCrewResourceTypeEnum> predefinedType_11
		, uint contentHash)
		: base(database
			, id
			, globalId_1
			, ownerHistory_2
			, name_3
			, description_4
			, objectType_5
			, identification_6
			, longDescription_7
			, usage_8
			, baseCosts_9
			, baseQuantity_10
			, contentHash)
		{
			this.PredefinedType = predefinedType_11;
		}

		/// <summary>
		/// Creates a new entity with the id one above the database's current maximum. For example,
		/// if MaxIfcId returns 41, the new entity gets id 42.
		/// </summary>
		public static IfcCrewResource Spawn(IfcDatabase db
		, QGuid globalId_1
		, Entry<IfcId> ownerHistory_2
		, Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> objectType_5
		, Entry<IfcId> identification_6
		, Entry<IfcId> longDescription_7
		, Entry<IfcId> usage_8
		, Entry<ReadOnlyCollection<IfcId>> baseCosts_9
		, Entry<IfcId> baseQuantity_10
		, Entry<IfcCrewResourceTypeEnum> predefinedType_11)
		{
			// A GlobalId may appear only once per database, so a reused GUID throws rather than
			// creating a second entity.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcCrewResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			return new IfcCrewResource(db
				, new IfcId(db.MaxIfcId() + 1)
				, globalId_1
				, ownerHistory_2
				, name_3
				, description_4
				, objectType_5
				, identification_6
				, longDescription_7
				, usage_8
				, baseCosts_9
				, baseQuantity_10
				, predefinedType_11 );
		}

		/// <summary>
		/// Parses attributes 1 to 10 of a data line; index 0 is not read because the GlobalId
		/// arrives already parsed. Parsing continues after a failure, and the failed attribute
		/// becomes a Null entry, so an object is always built and registered. Success is false if
		/// any attribute failed.
		/// </summary>
		public static (bool success, IfcBase value) TryCrewResourceFromIfcString(IfcDatabase database
		, IfcId id
		, QGuid globalId_1
		, List<string> data)
		{
			bool success = true;
			string s;


			// A missing trailing attribute reads as "$", the unset marker, so a short list still
			// parses. With five items, for example, indices 5 to 10 all read "$".
			s = 1 < data.Count ? data[1] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				// The error is reported with this entity's id, and the attribute falls back to
				// Null so that construction can go on.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 3 < data.Count ? data[3] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 4 < data.Count ? data[4] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 5 < data.Count ? data[5] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 6 < data.Count ? data[6] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> longDescription_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				longDescription_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 7 < data.Count ? data[7] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				usage_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 8 < data.Count ? data[8] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				// The fallback is an empty collection rather than null, so later calls such as
				// ContentEquals still receive a collection.
				baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = 9 < data.Count ? data[9] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 10 < data.Count ? data[10] : "$";
			if (false == ImportIO.TryFromIfcString(s, out Entry<IfcCrewResourceTypeEnum> predefinedType_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResource {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcCrewResourceTypeEnum> from {s}");
				// An enum cannot be null, so both the entry state and the value are set to their
				// NULL forms.
				predefinedType_11 = new Entry<IfcCrewResourceTypeEnum>(DataEntry.Null, IfcCrewResourceTypeEnum.NULL);
			}

			// A partly failed parse still produces a registered entity, so callers must check
			// success.
			return (success, new IfcCrewResource(database
				, id
				, globalId_1
				, ownerHistory_2
				, name_3
				, description_4
				, objectType_5
				, identification_6
				, longDescription_7
				, usage_8
				, baseCosts_9
				, baseQuantity_10
				, predefinedType_11));
		}

		public override string ToString()
		{
			// Emits the attributes in schema order. The five attributes written with
			// SelectToIfcString receive the Database, while the rest are written from their stored
			// entries alone.
			return ImportIO.ToIfcString(IfcId) + "= IFCCREWRESOURCE(" +
				GlobalId.ToIfcString() + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.SelectToIfcString(Identification, Database) + "," +
				ImportIO.SelectToIfcString(LongDescription, Database) + "," +
				ImportIO.ToIfcString(Usage) + "," +
				ImportIO.ToIfcString(BaseCosts) + "," +
				ImportIO.ToIfcString(BaseQuantity) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Nothing extra is added, because PredefinedType is an enum and refers to no entity.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds this entity in another database by translating each id-bearing attribute
		/// through the map. GlobalId and PredefinedType hold no ids, so they are reused as they
		/// are. The public constructor registers the copy in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var ownerHistory2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
			var name3 = ImportExtensions.IfcIdCopy(this.Name, map);
			var description4 = ImportExtensions.IfcIdCopy(this.Description, map);
			var objectType5 = ImportExtensions.IfcIdCopy(this.ObjectType, map);
			var identification6 = ImportExtensions.IfcIdCopy(this.Identification, map);
			var longDescription7 = ImportExtensions.IfcIdCopy(this.LongDescription, map);
			var usage8 = ImportExtensions.IfcIdCopy(this.Usage, map);
			var baseCosts9 = ImportExtensions.IfcIdCopy(this.BaseCosts, map);
			var baseQuantity10 = ImportExtensions.IfcIdCopy(this.BaseQuantity, map);
			new IfcCrewResource(other, ifcId, this.GlobalId, ownerHistory2, name3, description4, objectType5, identification6, longDescription7, usage8, baseCosts9, baseQuantity10, PredefinedType);
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the check made by SameContent, so two entities that
		/// differ only in identity still count as the same content but not as the same data.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcCrewResource bi
				&& this.GlobalId == bi.GlobalId
				&& this.OwnerHistory == bi.OwnerHistory)
			{
				return SameContent(bi);
			}

			return false;
		}

		/// <summary>
		/// Compares stored ids without resolving them, so two equal names held under different ids
		/// do not match here. BaseCosts is compared with ContentEquals instead of ==.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcCrewResource bi
				&& this.Name == bi.Name
				&& this.Description == bi.Description
				&& this.ObjectType == bi.ObjectType
				&& this.Identification == bi.Identification
				&& this.LongDescription == bi.LongDescription
				&& this.Usage == bi.Usage
				&& this.BaseCosts.ContentEquals(bi.BaseCosts)
				&& this.BaseQuantity == bi.BaseQuantity
				&& this.PredefinedType == bi.PredefinedType)
				return true;

			return false;
		}

		/// <summary>
		/// Hashes the same attributes that SameContent compares, leaving out GlobalId and
		/// OwnerHistory, so copies of one item under different GUIDs give equal hashes.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3
		, Entry<IfcId> description_4
		, Entry<IfcId> objectType_5
		, Entry<IfcId> identification_6
		, Entry<IfcId> longDescription_7
		, Entry<IfcId> usage_8
		, Entry<ReadOnlyCollection<IfcId>> baseCosts_9
		, Entry<IfcId> baseQuantity_10
		, Entry<IfcCrewResourceTypeEnum> predefinedType_11)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(identification_6);
			crc32.Add(longDescription_7);
			crc32.Add(usage_8);
			crc32.Add(baseCosts_9);
			crc32.Add(baseQuantity_10);
			// The entry state is hashed first, and the enum value only when one is present. Unset
			// entries therefore hash alike whatever placeholder value they hold.
			crc32.Add((byte)predefinedType_11.Data);
			if (predefinedType_11.Data == DataEntry.Value)
			{
				crc32.Add((byte)predefinedType_11.Value);
			}
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// An empty sequence: an entity of this class is not an add-on to any other entity.
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, this hash follows each reference into Database. The result
		/// therefore depends on what the referenced entities contain, not on their ids, and stays
		/// comparable across databases.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, Identification, addOns);
			crc32.AddDeepHash(Database, LongDescription, addOns);
			crc32.AddDeepHash(Database, Usage, addOns);
			crc32.AddDeepHash(Database, BaseCosts, addOns);
			crc32.AddDeepHash(Database, BaseQuantity, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc32.Add((byte)PredefinedType.Value);
			}

			// Add-ons are looked up by this entity's id. A null map or a missing key both give
			// null, which the express-set hash handles.
			var thisAddOns = (addOns is object && addOns.TryGetValue(this.IfcId, out var thisAddOnsd)) ? thisAddOnsd : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			var result = crc32.Inverse;
			return result;
		}

		/// <summary>
		/// Checks attribute by attribute in schema order and returns false at the first mismatch.
		/// Each side resolves references in its own database, so entities with different ids can
		/// still be equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
				return false;
			if (!(item is IfcCrewResource bi))
				return false;

			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, bi.Database, bi.Name, itemAddOns) is false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, bi.Database, bi.Description, itemAddOns) is false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, bi.Database, bi.ObjectType, itemAddOns) is false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, bi.Database, bi.Identification, itemAddOns) is false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, bi.Database, bi.LongDescription, itemAddOns) is false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, Usage, thisAddOns, bi.Database, bi.Usage, itemAddOns) is false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, bi.Database, bi.BaseCosts, itemAddOns) is false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, bi.Database, bi.BaseQuantity, itemAddOns) is false)
				return false;
			// The enum holds no reference, so a direct comparison is enough.
			if (this.PredefinedType != bi.PredefinedType)
				return false;

			// Each side looks up its add-ons under its own id; a missing entry becomes null before
			// the sets are compared.
			var thisAddOnsValue = (thisAddOns is object && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsde)) ? thisAddOnsde : null;
			var itemAddOnsValue = (itemAddOns is object && itemAddOns.TryGetValue(bi.IfcId, out var itemAddOnsde)) ? itemAddOnsde : null;
			var result = SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsValue, thisAddOns, bi.Database, itemAddOnsValue, itemAddOns, true);
			return result;
		}
	}
}
