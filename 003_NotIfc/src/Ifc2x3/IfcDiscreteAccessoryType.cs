/*
 * Holds one type-level entity of a model database and covers the same life cycle as its occurrence
 * counterpart: creation with a fresh id, parsing from split record fields, writing back as a
 * record, copying into another database, and comparison at two depths. Unlike the occurrence class
 * it also carries two id collections. HasPropertySets goes through the ExpressSet variants of the
 * hash and comparison helpers, while RepresentationMaps goes through the plain ones, and that
 * pairing is repeated in every method that touches them. The class can be derived from, so both
 * comparison methods also require the other object's ClassId to be exactly this type.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Left unsealed with a protected hash-taking constructor. A cast to this type can therefore
	/// succeed for an object that reports another ClassId, and SameContent and DeepEquals reject
	/// such an object explicitly.
	/// </summary>
	public class IfcDiscreteAccessoryType : IfcElementComponentType
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDiscreteAccessoryType;
		}
		/// <summary>
		/// Spawn, the parser and AddCopyTo reach this constructor. It hashes the seven content
		/// fields, chains to the protected constructor, and then registers the finished object with
		/// the database.
		/// </summary>
		public IfcDiscreteAccessoryType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Registration happens in the public constructor above, not here, so a call that reaches
		/// only this constructor does not add the object to the database.
		/// </summary>
		protected IfcDiscreteAccessoryType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
		}
		/// <summary>
		/// Uses the id one past the database's current maximum, so 99 becomes 100. It throws if the
		/// guid is already mapped to an id, which prevents two entities created this way from
		/// sharing a guid.
		/// </summary>
		public static IfcDiscreteAccessoryType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcDiscreteAccessoryType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcDiscreteAccessoryType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
		}
		/// <summary>
		/// Reads fields 1 to 8 of a split record, taking the guid from globalId_1 rather than from
		/// index 0, and reading any missing index as "$". Fields 5 and 6 are id collections. If one
		/// of them fails to parse, it falls back to a null entry holding an empty collection rather
		/// than a null id. Every failure is reported and makes the returned flag false without
		/// stopping the remaining fields.
		/// </summary>
		public static (bool, IfcBase) TryDiscreteAccessoryTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string text = ((1 < data.Count) ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((2 < data.Count) ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((3 < data.Count) ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((4 < data.Count) ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((5 < data.Count) ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> value5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				value5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = ((6 < data.Count) ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> value6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				value6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = ((7 < data.Count) ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((8 < data.Count) ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value8))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessoryType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// The entity is constructed and registered whatever the flag says, with failed fields
			// left as null entries.
			return (result, new IfcDiscreteAccessoryType(database, id, globalId_1, value, value2, value3, value4, value5, value6, value7, value8));
		}
		public override string ToString()
		{
			// Writes the fields in parser order. The two collections are written with ToIfcString,
			// and Name, Description, ApplicableOccurrence, Tag and ElementType go through
			// SelectToIfcString with the database.
			return ImportIO.ToIfcString(base.IfcId) + "= IFCDISCRETEACCESSORYTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Recreates the entity in other under its mapped id, passing every reference and both
		/// collections through map while keeping the guid as it is. The new object registers
		/// itself, so the method returns nothing.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId orInitIfcId = SharedExtensions.IfcIdCopy(base.IfcId, map);
			Entry<IfcId> ownerHistory_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_ = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_ = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> applicableOccurrence_ = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_ = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_ = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> tag_ = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> elementType_ = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcDiscreteAccessoryType(other, orInitIfcId, GlobalId, ownerHistory_, name_, description_, applicableOccurrence_, hasPropertySets_, representationMaps_, tag_, elementType_);
		}
		/// <summary>
		/// The guid and owner history are compared first; the content comparison runs only when
		/// both match.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcDiscreteAccessoryType ifcDiscreteAccessoryType = item as IfcDiscreteAccessoryType;
				if (ifcDiscreteAccessoryType != null && GlobalId == ifcDiscreteAccessoryType.GlobalId && OwnerHistory == ifcDiscreteAccessoryType.OwnerHistory)
				{
					return SameContent(ifcDiscreteAccessoryType);
				}
			}
			return false;
		}
		/// <summary>
		/// Besides the cast, it requires the other ClassId to be exactly IfcDiscreteAccessoryType,
		/// so an object that reports a different ClassId never matches. HasPropertySets is compared
		/// with ContentEqualsExpressSet and RepresentationMaps with ContentEquals, the same pairing
		/// used in ComputeContentHash, DeepHash and DeepEquals. Changing one of them without the
		/// others would let equality and hashing disagree.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcDiscreteAccessoryType ifcDiscreteAccessoryType = item as IfcDiscreteAccessoryType;
				if (ifcDiscreteAccessoryType != null && IfcClassId.IfcDiscreteAccessoryType == ifcDiscreteAccessoryType.ClassId() && Name == ifcDiscreteAccessoryType.Name && Description == ifcDiscreteAccessoryType.Description && ApplicableOccurrence == ifcDiscreteAccessoryType.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, ifcDiscreteAccessoryType.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, ifcDiscreteAccessoryType.RepresentationMaps) && Tag == ifcDiscreteAccessoryType.Tag)
				{
					return ElementType == ifcDiscreteAccessoryType.ElementType;
				}
			}
			return false;
		}
		/// <summary>
		/// Feeds the seven content fields into a CRC in a fixed order. Reordering these calls, or
		/// swapping which collection uses AddExpressSet, changes every computed hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Each field is hashed by what it resolves to in Database, with HasPropertySets taken
		/// through the ExpressSet variant. The hash of the add-on list stored under this entity's
		/// id is appended last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			// Null means no add-ons, whether addOns is null or simply has no entry for this id.
			List<IfcId> value = addOns != null && addOns.TryGetValue(base.IfcId, out var value2) ? value2 : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, value, addOns, callAsAddOn: true));
			return crc.Inverse;
		}
		/// <summary>
		/// Returns false for null, for another class, or for an object whose ClassId differs. It
		/// then checks each field against the other side's database and add-on map, stopping at the
		/// first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcDiscreteAccessoryType ifcDiscreteAccessoryType))
			{
				return false;
			}
			if (IfcClassId.IfcDiscreteAccessoryType != ifcDiscreteAccessoryType.ClassId())
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcDiscreteAccessoryType.Database, ifcDiscreteAccessoryType.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcDiscreteAccessoryType.Database, ifcDiscreteAccessoryType.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, ifcDiscreteAccessoryType.Database, ifcDiscreteAccessoryType.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, ifcDiscreteAccessoryType.Database, ifcDiscreteAccessoryType.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, ifcDiscreteAccessoryType.Database, ifcDiscreteAccessoryType.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcDiscreteAccessoryType.Database, ifcDiscreteAccessoryType.Tag, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, ifcDiscreteAccessoryType.Database, ifcDiscreteAccessoryType.ElementType, itemAddOns))
			{
				return false;
			}
			// Once all fields match, each side's add-on list is looked up under its own id, null
			// when absent, and the two lists are compared with callAsAddOn set to true.
			List<IfcId> value = (thisAddOns != null && thisAddOns.TryGetValue(base.IfcId, out var value2)) ? value2 : null;
			List<IfcId> value3 = (itemAddOns != null && itemAddOns.TryGetValue(ifcDiscreteAccessoryType.IfcId, out var value4)) ? value4 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, value, thisAddOns, ifcDiscreteAccessoryType.Database, value3, itemAddOns, callAsAddOn: true);
		}
	}
}
