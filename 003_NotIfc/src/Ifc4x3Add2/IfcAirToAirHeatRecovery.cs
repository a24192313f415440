// ReSharper disable RedundantNameQualifier
// ReSharper disable BuiltInTypeReferenceStyle
// ReSharper disable PartialMethodWithSinglePart

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// A IfcAirToAirHeatRecovery is a type of IfcEnergyConversionDevice that recovers warmth/coldness from exhaust air to cool down/warm up the fresh air provided by a Ventilation System.
	/// <remarks>
	/// Definition from IFC4.3: A IfcAirToAirHeatRecovery is a type of IfcEnergyConversionDevice that recovers warmth/coldness from exhaust air to cool down/warm up the fresh air provided by a Ventilation System.
	/// </remarks>
	/// </summary>
	public sealed class IfcAirToAirHeatRecovery : IfcEnergyConversionDevice
	{
		/// <summary>
		/// Returns the fixed class tag that identifies this entity kind.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcAirToAirHeatRecovery;
		}

		/// <summary>
		/// The one attribute this class adds to those of its base. It is an enumeration in an Entry
		/// and holds no entity id.
		/// </summary>
		public readonly Entry<IfcAirToAirHeatRecoveryTypeEnum> PredefinedType;

		/// <summary>
		/// Public constructor used by Spawn, by the string reader and by AddCopyTo. It hashes every
		/// attribute except GlobalId and OwnerHistory, then adds the object to its database.
		/// </summary>
		public IfcAirToAirHeatRecovery
		(
			IfcDatabase database, IfcId id,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_9
		) :
		this
		(
			database, id,
			globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
		)
		{
			// Runs after the private constructor has set every field, including PredefinedType.
			AddToDatabase();
		}

		/// <summary>
		/// Takes the hash ready made and only stores fields. It registers nothing in the database.
		/// </summary>
		private IfcAirToAirHeatRecovery
		(
			IfcDatabase database, IfcId id,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_9, uint contentHash
		) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			// The base constructor receives the inherited attributes and the hash, so this field
			// is set here.
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Makes a new entity in db under a new id.
		/// </summary>
		public static IfcAirToAirHeatRecovery Spawn
		(
			IfcDatabase db,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_9
		)
		{
			// Throws if the guid is already present, before any object exists.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAirToAirHeatRecovery.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is MaxIfcId plus one, so a database whose highest id is 99 gives the new
			// entity id 100.
			return new IfcAirToAirHeatRecovery(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Parses fields 1 to 8 of one split record. Field 0 is skipped because the global id is
		/// passed in already parsed. The bool is false if any field failed, yet an entity is
		/// returned either way.
		/// </summary>
		public static ( bool, IfcBase ) TryAirToAirHeatRecoveryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Every field is attempted even after a failure, with one error message per failing
			// field.
			var r = true;
			// Fields beyond data.Count are read as "$", so a short record does not cause an index
			// exception.
			var x = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> ownerHistory_2))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				// A failed reference becomes a Null entry so the entity can still be built.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> name_3))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> description_4))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> objectType_5))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> objectPlacement_6))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> representation_7))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcId> tag_8))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + x);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			x = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(x, out Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_9))
			{
				r = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirToAirHeatRecovery " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcAirToAirHeatRecoveryTypeEnum> from " + x);
				// The enum fallback is the NULL member with a Null data flag.
				predefinedType_9 = new Entry<IfcAirToAirHeatRecoveryTypeEnum>(DataEntry.Null, IfcAirToAirHeatRecoveryTypeEnum.NULL);
			}
			// The public constructor adds the entity to the database whatever the value of r.
			return (r, new IfcAirToAirHeatRecovery(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Writes one record line. The attribute order must match the order in which
		/// TryAirToAirHeatRecoveryFromIfcString reads them.
		/// </summary>
		public override string ToString()
		{
			// Name, Description, ObjectType and Tag go through SelectToIfcString with the
			// database. ObjectPlacement, Representation and the owner history use plain
			// ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCAIRTOAIRHEATRECOVERY(" +
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");"
			;
		}

		/// <summary>
		/// No override is needed beyond the base, because PredefinedType refers to no entity.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds this entity in other with every id mapped through map. The guid and
		/// PredefinedType are copied as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcIdCopy = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2Copy = OwnerHistory.IfcIdCopy(map);
			var name_3Copy = Name.IfcIdCopy(map);
			var description_4Copy = Description.IfcIdCopy(map);
			var objectType_5Copy = ObjectType.IfcIdCopy(map);
			var objectPlacement_6Copy = ObjectPlacement.IfcIdCopy(map);
			var representation_7Copy = Representation.IfcIdCopy(map);
			var tag_8Copy = Tag.IfcIdCopy(map);
			// The result is discarded, because the public constructor registers the copy in other.
			new IfcAirToAirHeatRecovery(other, ifcIdCopy, GlobalId, ownerHistory_2Copy, name_3Copy, description_4Copy, objectType_5Copy, objectPlacement_6Copy, representation_7Copy, tag_8Copy, PredefinedType);
		}

		/// <summary>
		/// Checks the guid and the owner history, then leaves the remaining attributes to
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcAirToAirHeatRecovery c)) return false;
			if (GlobalId != c.GlobalId) return false;
			if (OwnerHistory != c.OwnerHistory) return false;
			return SameContent(c);
		}

		/// <summary>
		/// Content comparison without GlobalId and OwnerHistory. It covers the same fields that
		/// ComputeContentHash hashes, so entities equal here also share a content hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcAirToAirHeatRecovery c)) return false;
			if (Name != c.Name) return false;
			if (Description != c.Description) return false;
			if (ObjectType != c.ObjectType) return false;
			if (ObjectPlacement != c.ObjectPlacement) return false;
			if (Representation != c.Representation) return false;
			if (Tag != c.Tag) return false;
			if (PredefinedType != c.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// CRC32 over the content attributes in order. Any field added to SameContent must be added
		/// here too.
		/// </summary>
		private static uint ComputeContentHash
		(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4, 
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, 
			Entry<IfcId> tag_8,
			Entry<IfcAirToAirHeatRecoveryTypeEnum> predefinedType_9
		)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			// The presence flag goes in before the value, so a Null entry never hashes like a
			// present one.
			crc32.Add((byte)predefinedType_9.Data);
		    // The value byte is added only when the entry holds a value.
		    if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);
			return crc32.Inverse;
		}
		/// <summary>
		/// Returns nothing, because this entity is not an add-on of any other.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Uses the same fields and order as ComputeContentHash, but references go through
		/// AddDeepHash with the database and the add-on map. The hash of this entity's own add-on
		/// list is added at the end.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
			List<IfcId> thisAddOns = null;
			// A missing map or a missing key gives null as the add-on list.
			var thisAddOnsFound = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns);
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnsFound ? thisAddOns : null, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Compares this entity with one that may belong to a different database, following each
		/// side's references in its own database.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcAirToAirHeatRecovery c)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, c.Database, c.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, c.Database, c.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, c.Database, c.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, c.Database, c.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, c.Database, c.Tag, itemAddOns)) return false;
			// The enum is compared by value, since there is no reference to follow.
			if (PredefinedType != c.PredefinedType) return false;
			List<IfcId> thisAddOnsItems = null;
			// Each side uses its own id as the key, because ids need not match across databases.
			var thisAddOnsFound = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnsItems);
			List<IfcId> itemAddOnsItems = null;
			var itemAddOnsFound = itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out itemAddOnsItems);
			// Finishes by comparing the two add-on lists, where null means none was found.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsFound ? thisAddOnsItems : null, thisAddOns, c.Database, itemAddOnsFound ? itemAddOnsItems : null, itemAddOns, true);
		}
	}
}
