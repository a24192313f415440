/*
 * Models a geographic element type record, which can be created in three ways. Spawn builds a new
 * one with the next free id. The FromIfcString method rebuilds one from the text fields of a
 * parsed line. AddCopyTo rebuilds one inside another database with its references remapped. Each
 * path goes through the public constructor, which computes a CRC32 content hash over the content
 * fields, passes it to the base class through the private constructor, and then calls
 * AddToDatabase. ToString writes the record back out as one IFCGEOGRAPHICELEMENTTYPE line, and
 * SameData, SameContent, DeepHash and DeepEquals compare records at increasing depth, all but
 * SameData leaving out GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcGeographicElementType : IfcElementType
	{
			/// <summary>
			/// The only field this type adds to the base element type. It is set once in the
			/// private constructor and is compared and hashed after all the inherited fields.
			/// </summary>
			public readonly Entry<IfcGeographicElementTypeEnum> PredefinedType;
			
			public override IfcClassId ClassId()
			{
				return IfcClassId.IfcGeographicElementType;
			}
			
			/// <summary>
			/// Hashes every field except globalId_1 and ownerHistory_2, so two records that differ
			/// only in those two get the same content hash. AddToDatabase runs only after the
			/// private constructor has set PredefinedType.
			/// </summary>
			public IfcGeographicElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcGeographicElementTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
			{
				AddToDatabase();
			}
			
			/// <summary>
			/// Takes the hash already computed so the public constructor computes it once. This
			/// constructor does not call AddToDatabase itself.
			/// </summary>
			private IfcGeographicElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcGeographicElementTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
			{
					PredefinedType = predefinedType_10;
			}
			
			/// <summary>
			/// Refuses a guid that the database already maps to an id, so a GlobalId is never
			/// spawned twice into one database. The new id is one above the current maximum: a
			/// database whose largest id is 41 gets the new record at 42.
			/// </summary>
			public static IfcGeographicElementType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcGeographicElementTypeEnum> predefinedType_10)
			{
				if (db.GetIfcIdForGuid(globalId_1).HasValue)
				{
					throw new Exception("IfcGeographicElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
				}
				return new IfcGeographicElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
			}

			/// <summary>
			/// data holds the attribute texts of one line in order. Index 0 is not read here
			/// because the global id arrives already parsed as globalId_1, so indices 1 to 9 fill
			/// ownerHistory_2 through predefinedType_10.
			/// </summary>
			[ModelCreationMethod]
			public static (bool succeeded, IfcBase ifcBase) TryGeographicElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
			{
				bool succeeded = true;
				string item;
				// An index past the end of data is read as "$". A line with only 7 items therefore
				// has tag_8, elementType_9 and predefinedType_10 parsed from "$" rather than
				// throwing on the index.
				item = data.Count > 1 ? data[1] : "$";
				Entry<IfcId> ownerHistory_2;
				Entry<IfcId> name_3;
				Entry<IfcId> description_4;
				Entry<IfcId> applicableOccurrence_5;
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
				Entry<IfcId> tag_8;
				Entry<IfcId> elementType_9;
				Entry<IfcGeographicElementTypeEnum> predefinedType_10;
				// Each attribute below follows the same pattern. A parse failure logs an error
				// naming this record's id and the offending text, clears succeeded, and
				// substitutes a Null entry, so parsing goes on with the next attribute.
				if (!ImportIO.TryFromIfcString(item, out ownerHistory_2))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
						ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
				item = data.Count > 2 ? data[2] : "$";
				if (!ImportIO.TryFromIfcString(item, out name_3))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
						name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
				item = data.Count > 3 ? data[3] : "$";
				if (!ImportIO.TryFromIfcString(item, out description_4))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
						description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
				item = data.Count > 4 ? data[4] : "$";
				if (!ImportIO.TryFromIfcString(item, out applicableOccurrence_5))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
						applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
				item = data.Count > 5 ? data[5] : "$";
				if (!ImportIO.TryFromIfcString(item, out hasPropertySets_6))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
						// Collection attributes fall back to a Null entry holding the shared empty
						// id collection, not a null reference.
						hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
				item = data.Count > 6 ? data[6] : "$";
				if (!ImportIO.TryFromIfcString(item, out representationMaps_7))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
						representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
				item = data.Count > 7 ? data[7] : "$";
				if (!ImportIO.TryFromIfcString(item, out tag_8))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
						tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
				item = data.Count > 8 ? data[8] : "$";
				if (!ImportIO.TryFromIfcString(item, out elementType_9))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
						elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
				item = data.Count > 9 ? data[9] : "$";
				if (!ImportIO.TryFromIfcString(item, out predefinedType_10))
				{
						succeeded = false;
						Messages.Handle(Messages.Type.Error, "IfcGeographicElementType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcGeographicElementTypeEnum> from " + item);
						// The enum attribute falls back to a Null entry carrying
						// IfcGeographicElementTypeEnum.NULL.
						predefinedType_10 = new Entry<IfcGeographicElementTypeEnum>(DataEntry.Null, IfcGeographicElementTypeEnum.NULL);
				}
				// The record is built through the public constructor even when succeeded is false.
				// AddToDatabase therefore runs, and the caller receives the partly filled record
				// together with the failure flag.
				return (succeeded, new IfcGeographicElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
			}
			
			/// <summary>
			/// Writes attributes in the order the parser reads them, with GlobalId first. The five
			/// single-reference attributes go through SelectToIfcString with the database, while
			/// the remaining ones write themselves.
			/// </summary>
			public override string ToString()
			{
				return IfcId.ToIfcString() + "= IFCGEOGRAPHICELEMENTTYPE(" +
					GlobalId.ToIfcString() + "," +
					OwnerHistory.ToIfcString() + "," +
					ImportIO.SelectToIfcString(Name, Database) + "," +
					ImportIO.SelectToIfcString(Description, Database) + "," +
					ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
					HasPropertySets.ToIfcString() + "," +
					RepresentationMaps.ToIfcString() + "," +
					ImportIO.SelectToIfcString(Tag, Database) + "," +
					ImportIO.SelectToIfcString(ElementType, Database) + "," +
					PredefinedType.ToIfcString() + ");";
			}
			
			public override IEnumerable<IfcId> ReferencedIfcIds()
			{
				return base.ReferencedIfcIds();
			}

			/// <summary>
			/// map translates ids of this database into ids of other. This record's own id and
			/// every reference go through it, while GlobalId and PredefinedType carry over
			/// unchanged. The public constructor then hashes the copy and places it in other.
			/// </summary>
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			{
				var newIfcId = IfcId.IfcIdCopy(map);
				var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
				var newName_3 = Name.IfcIdCopy(map);
				var newDescription_4 = Description.IfcIdCopy(map);
				var newApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
				var newHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
				var newRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
				var newTag_8 = Tag.IfcIdCopy(map);
				var newElementType_9 = ElementType.IfcIdCopy(map);
				_ = new IfcGeographicElementType(other, newIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newApplicableOccurrence_5, newHasPropertySets_6, newRepresentationMaps_7, newTag_8, newElementType_9, PredefinedType);
			}

			/// <summary>
			/// Requires equal GlobalId and OwnerHistory on top of equal content. Null or any other
			/// type compares unequal.
			/// </summary>
			public override bool SameData(IIfcBase item)
			{
				if (item is not null)
				{
					if (item is IfcGeographicElementType item2)
					{
						return GlobalId == item2.GlobalId &&
							OwnerHistory == item2.OwnerHistory &&
							SameContent(item2);
					}
				}
				return false;
			}

			/// <summary>
			/// Compares HasPropertySets with the set comparison and RepresentationMaps with plain
			/// ContentEquals. This matches the AddExpressSet and Add calls in ComputeContentHash,
			/// so records equal here feed the same data to the hash.
			/// </summary>
			public override bool SameContent(IIfcBase item)
			{
				if (item is not null)
				{
					if (item is IfcGeographicElementType item2)
					{
						return Name == item2.Name &&
							Description == item2.Description &&
							ApplicableOccurrence == item2.ApplicableOccurrence &&
							HasPropertySets.ContentEqualsExpressSet(item2.HasPropertySets) &&
							RepresentationMaps.ContentEquals(item2.RepresentationMaps) &&
							Tag == item2.Tag &&
							ElementType == item2.ElementType &&
							PredefinedType == item2.PredefinedType;
					}
				}
				return false;
			}
			
			/// <summary>
			/// Covers exactly the fields SameContent compares, in the same order. It is static so
			/// the public constructor can call it before the base constructor runs.
			/// </summary>
			private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcGeographicElementTypeEnum> predefinedType_10)
			{
				var crc32 = new Crc32();
				ImportIO.Add(crc32, name_3);
				ImportIO.Add(crc32, description_4);
				ImportIO.Add(crc32, applicableOccurrence_5);
				ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
				ImportExtensions.Add(crc32, representationMaps_7);
				ImportIO.Add(crc32, tag_8);
				ImportIO.Add(crc32, elementType_9);
				// The enum contributes its Data flag as one byte, and its value as a second byte
				// only when Data is Value. A Null entry therefore adds one byte whatever Value
				// holds.
				crc32.Add((byte)predefinedType_10.Data);
				if (predefinedType_10.Data == DataEntry.Value)
				{
					crc32.Add((byte)predefinedType_10.Value);
				}
				return crc32.Inverse;
			}

			/// <summary>
			/// Returns an empty sequence, so this record lists no records it attaches to.
			/// </summary>
			public override IEnumerable<IfcId> AddOnTo()
			{
				return Enumerable.Empty<IfcId>();
			}

			/// <summary>
			/// Unlike the content hash, references are followed into the database through
			/// AddDeepHash, with addOns supplying the records attached to each id. GlobalId and
			/// OwnerHistory are left out here as well.
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
			{
				var crc32 = new Crc32();
				ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
				ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
				crc32.Add((byte)PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value)
				{
					crc32.Add((byte)PredefinedType.Value);
				}
				// Looks up the records attached to this one under its own id. With no dictionary
				// or no entry, null is passed on, and their combined set hash is added as a single
				// value.
				var thisAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var vthisAddOns) ? vthisAddOns : null;
				crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
				return crc32.Inverse;
			}
			
			/// <summary>
			/// Checks the same fields as DeepHash, in the same order, and returns false at the
			/// first difference. Each side resolves references in its own Database, so the two
			/// records may belong to different databases.
			/// </summary>
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
			{
				if (item is null)
				{
					return false;
				}
				if (item is not IfcGeographicElementType item2)
				{
					return false;
				}
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns))
				{
					return false;
				}
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item2.Database, item2.Description, itemAddOns))
				{
					return false;
				}
				if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item2.Database, item2.ApplicableOccurrence, itemAddOns))
				{
					return false;
				}
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item2.Database, item2.HasPropertySets, itemAddOns))
				{
					return false;
				}
				if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, item2.Database, item2.RepresentationMaps, itemAddOns))
				{
					return false;
				}
				if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item2.Database, item2.Tag, itemAddOns))
				{
					return false;
				}
				if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, item2.Database, item2.ElementType, itemAddOns))
				{
					return false;
				}
				// The enum entry holds no reference, so it is compared directly.
				if (PredefinedType != item2.PredefinedType)
				{
					return false;
				}
				// Each side's attached records are looked up under its own id in its own
				// dictionary and are then compared as sets.
				var thisAddOns2 = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var vthisAddOns) ? vthisAddOns : null;
				var itemAddOns2 = itemAddOns is not null && itemAddOns.TryGetValue(item2.IfcId, out var vitemAddOns) ? vitemAddOns : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, item2.Database, itemAddOns2, itemAddOns, true);
			}
	}
}
