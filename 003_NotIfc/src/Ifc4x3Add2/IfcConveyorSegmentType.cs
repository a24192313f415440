/*
 * Holds a conveyor segment type record in an IfcDatabase: the inherited type attributes plus a
 * PredefinedType enum entry. Records are created in three ways. The public constructor hashes the
 * content and then registers the object. Spawn checks that the guid is new and assigns the next
 * free id. TryConveyorSegmentTypeFromIfcString builds a record from positional attribute strings.
 * ToString writes the attributes back in that same positional order, and AddCopyTo rebuilds the
 * record in another database with its ids remapped. SameData and SameContent compare stored values
 * directly, while DeepHash and DeepEquals follow references and add-on lists through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc.Ifc4x3Add2;
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcConveyorSegmentType : IfcFlowSegmentType
	{
		/// <summary>
		/// This is the only attribute the class adds to its base. It is set once in the private
		/// constructor and feeds ToString, the content hash, SameContent, DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<IfcConveyorSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConveyorSegmentType;
		}

		/// <summary>
		/// The content hash is built from every attribute except globalId and ownerHistory before
		/// chaining on. Constructing an object therefore always registers it in database, as a side
		/// effect.
		/// </summary>
		public IfcConveyorSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcConveyorSegmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// AddToDatabase runs only after the private constructor has assigned PredefinedType,
			// so the record is complete when it is registered.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. In this class it is reached
		/// only through the public constructor.
		/// </summary>
		IfcConveyorSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcConveyorSegmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Throws if db already maps globalId_1 to an id. Otherwise the new id is one past the
		/// current maximum; for example, a highest id of 41 gives 42.
		/// </summary>
		public static IfcConveyorSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcConveyorSegmentTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcConveyorSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcConveyorSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Fields are read by position: data[1] to data[9] become ownerHistory to predefinedType,
		/// and data[0] is not read here. Any missing trailing position is parsed as the text "$";
		/// for example, with data.Count 8, positions 8 and 9 both parse "$". A field that fails to
		/// parse is logged, replaced by a Null entry and clears success. Parsing still continues,
		/// so a record is always returned.
		/// </summary>
		public static (bool success, IfcBase result) TryConveyorSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			bool success = true;
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// A collection field falls back to a Null entry that holds an empty collection,
				// not IfcId.Null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcConveyorSegmentTypeEnum> predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcConveyorSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcConveyorSegmentTypeEnum> from " + str);
				// The enum field falls back to a Null entry with the NULL enum member.
				predefinedType_10 = new Entry<IfcConveyorSegmentTypeEnum>(DataEntry.Null, IfcConveyorSegmentTypeEnum.NULL);
			}
			// This goes through the public constructor, so the record is added to database even
			// when success is false.
			return (success, new IfcConveyorSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Attributes are written in the same order the parser reads them. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType are resolved through SelectToIfcString with
		/// Database. Owner history, the two collections and the enum use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCONVEYORSEGMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," +
						ImportIO.ToIfcString(OwnerHistory) + "," +
						ImportIO.SelectToIfcString(Name, Database) + "," +
						ImportIO.SelectToIfcString(Description, Database) + "," +
						ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
						ImportIO.ToIfcString(HasPropertySets) + "," +
						ImportIO.ToIfcString(RepresentationMaps) + "," +
						ImportIO.SelectToIfcString(Tag, Database) + "," +
						ImportIO.SelectToIfcString(ElementType, Database) + "," +
						ImportIO.ToIfcString(PredefinedType) + ");"
						;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps the object's own id and every reference through map, but keeps GlobalId and the
		/// enum unchanged. The copy is built with the public constructor, so it gets a content hash
		/// from the remapped entries and is registered in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcid = IfcId.IfcIdCopy(map);
			Entry<IfcId> entry = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> entry2 = Name.IfcIdCopy(map);
			Entry<IfcId> entry3 = Description.IfcIdCopy(map);
			Entry<IfcId> entry4 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> entry5 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> entry6 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> entry7 = Tag.IfcIdCopy(map);
			Entry<IfcId> entry8 = ElementType.IfcIdCopy(map);
			new IfcConveyorSegmentType(other, ifcid, GlobalId, entry, entry2, entry3, entry4, entry5, entry6, entry7, entry8, PredefinedType);
		}

		/// <summary>
		/// Requires an equal GlobalId and OwnerHistory, then defers to SameContent for everything
		/// else.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcConveyorSegmentType ifcConveyorSegmentType = item as IfcConveyorSegmentType;
				if (ifcConveyorSegmentType != null && GlobalId == ifcConveyorSegmentType.GlobalId && OwnerHistory == ifcConveyorSegmentType.OwnerHistory)
				{
					return SameContent(ifcConveyorSegmentType);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcConveyorSegmentType ifcConveyorSegmentType = item as IfcConveyorSegmentType;
				// HasPropertySets uses the set-style comparison and RepresentationMaps the plain
				// one. This matches the AddExpressSet and Add calls made for those same fields in
				// ComputeContentHash.
				if (ifcConveyorSegmentType != null && Name == ifcConveyorSegmentType.Name && Description == ifcConveyorSegmentType.Description && ApplicableOccurrence == ifcConveyorSegmentType.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(ifcConveyorSegmentType.HasPropertySets) && RepresentationMaps.ContentEquals(ifcConveyorSegmentType.RepresentationMaps) && Tag == ifcConveyorSegmentType.Tag && ElementType == ifcConveyorSegmentType.ElementType)
				{
					return PredefinedType == ifcConveyorSegmentType.PredefinedType;
				}
			}
			return false;
		}

		/// <summary>
		/// Computes a CRC32 over exactly the attributes that SameContent compares, fed in a fixed
		/// order.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcConveyorSegmentTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The presence marker byte is always hashed, but the value byte only when Data is
			// Value. A Null entry therefore adds a single byte whatever placeholder it holds.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Reports that this record is an add-on to no other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows the same field order as ComputeContentHash, but references are hashed through
		/// Database rather than by id. It then folds in the hash of the add-on list stored under
		/// this record's IfcId. A null addOns, or no entry for this id, passes a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			List<IfcId> l1 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l0) ? l0 : null;
			crc.Add(Database.DeepHashExpressSet(l1, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks the type first, then each reference across the two databases, then the enum, and
		/// finally the add-on lists, each looked up by its own side's IfcId. It returns false at
		/// the first mismatch. GlobalId and OwnerHistory are not compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcConveyorSegmentType u))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, u.Database, u.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, u.Database, u.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, u.Database, u.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, u.Database, u.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, u.Database, u.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, u.Database, u.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, u.Database, u.ElementType, itemAddOns))
				return false;
			if (PredefinedType != u.PredefinedType)
				return false;
			List<IfcId> t0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l0) ? l0 : null;
			List<IfcId> u0 = itemAddOns != null && itemAddOns.TryGetValue(u.IfcId, out List<IfcId> l1) ? l1 : null;
			if (!Database.DeepEqualsExpressSet(t0, thisAddOns, u.Database, u0, itemAddOns, true))
				return false;
			return true;
		}
	}
}
