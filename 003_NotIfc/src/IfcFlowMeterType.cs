/*
 * Represents an Ifc2x3 flow meter type held in an IfcDatabase, adding a PredefinedType enum to the
 * attributes inherited from IfcFlowControllerType. Instances are created through Spawn for new
 * entities, through TryFlowMeterTypeFromIfcString when parsing attribute strings, and through
 * AddCopyTo when copying into another database. Each path goes through the public constructor,
 * which computes a CRC32 content hash over every attribute except GlobalId and OwnerHistory and
 * then registers the object with AddToDatabase. SameData and SameContent compare attributes by id
 * within one database. DeepHash and DeepEquals follow references through the database and also
 * take in the entity's add-on list.
 */
#pragma warning disable IDE0005 // Remove unnecessary usings
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
#pragma warning restore IDE0005 // Remove unnecessary usings

namespace NotIfc
{
	namespace Ifc2x3
	{
		public sealed class IfcFlowMeterType : IfcFlowControllerType
		{
			/// <summary>
			/// Tenth positional attribute. Being an enum rather than an IfcId, it is passed
			/// unchanged by AddCopyTo and enters the hashes as raw bytes.
			/// </summary>
			public readonly Entry<IfcFlowMeterTypeEnum> PredefinedType;

			public override IfcClassId ClassId() { return IfcClassId.IfcFlowMeterType; }
			/// <summary>
			/// The chained call computes the content hash from these same arguments before any base
			/// constructor runs, so the hash is fixed at creation. AddToDatabase runs only after
			/// the private constructor has set PredefinedType, so the object is complete when
			/// registered.
			/// </summary>
			public IfcFlowMeterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10)
				: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,  ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
			{
				AddToDatabase();
			}

			/// <summary>
			/// Takes the precomputed hash so it can be handed to the base constructor; it does not
			/// register the object itself.
			/// </summary>
			private IfcFlowMeterType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10, uint contentHash)
				:base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
			{
				PredefinedType = predefinedType_10;
			}

			public static IfcFlowMeterType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10)
			{
				// A guid that already maps to an id in db stops creation with an exception, before
				// any id is allocated.
				if (db.GetIfcIdForGuid(globalId_1) is not null)
				{
					throw new Exception("IfcFlowMeterType.Spawn : database already contains guid " + globalId_1.IfcGuid);
				}
				// The new id is one above the database's current maximum; for example, a highest
				// id of 120 gives 121. The public constructor then adds the entity to db.
				return new IfcFlowMeterType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
			}
			/// <summary>
			/// data holds attribute strings by position. data[0] is not read because the guid
			/// arrives already parsed as globalId_1, and indices 1 to 9 map in order to
			/// OwnerHistory through PredefinedType.
			/// </summary>
			public static (bool, IfcBase) TryFlowMeterTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
			{
				bool success = true;
				// A list shorter than the attribute count is read as if the missing attributes
				// were written as $. For example, with data.Count of 5, indices 5 to 9 are all
				// parsed from "$" instead of indexing past the end.
				string s = 1 < data.Count ? data[1] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
				{
					// A failed attribute is reported, marks the whole result unsuccessful and is
					// replaced by a null entry. Parsing continues, so each bad attribute gets its
					// own message in one pass.
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 2 < data.Count ? data[2] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 3 < data.Count ? data[3] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 4 < data.Count ? data[4] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 5 < data.Count ? data[5] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + s );
					// Collection attributes fall back to a null entry wrapping the shared empty id
					// collection rather than a null id.
					hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
				s = 6 < data.Count ? data[6] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<ReadOnlyCollection<IfcId>>" + " from " + s );
					representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
				s = 7 < data.Count ? data[7] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 8 < data.Count ? data[8] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<IfcId>" + " from " + s );
					elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
				}
				s = 9 < data.Count ? data[9] : "$";
				if (!ImportIO.TryFromIfcString(s, out Entry<IfcFlowMeterTypeEnum> predefinedType_10))
				{
					success = false;
					Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFlowMeterType " + id.ToIfcString() + " : " + "Cannot parse " + "Entry<Ifc2x3.IfcFlowMeterTypeEnum>" + " from " + s );
					// The enum fallback uses the NULL member with a Null data state, which
					// ComputeContentHash hashes as a single state byte.
					predefinedType_10 = new Entry<IfcFlowMeterTypeEnum>(DataEntry.Null, IfcFlowMeterTypeEnum.NULL);
				}
				// The entity is constructed and added to the database even when success is false.
				// The caller receives a registered object with null entries in place of the
				// unparsable attributes.
				return (success, new IfcFlowMeterType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
			}
			/// <summary>
			/// Writes one STEP line with attributes in the same order they are parsed. Name,
			/// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString,
			/// which is given the database; the rest use ToIfcString.
			/// </summary>
			public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCFLOWMETERTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

			/// <summary>
			/// PredefinedType holds no IfcId, so the referenced ids are exactly those gathered by
			/// the base class.
			/// </summary>
			public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }


			/// <summary>
			/// Re-creates this entity in other with every IfcId, including its own, translated
			/// through map. GlobalId and PredefinedType are kept as they are. Because the public
			/// constructor is used, the copy is hashed and added to other.
			/// </summary>
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			{
				IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
				Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
				Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
				Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
				Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
				Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
				Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
				_ = new IfcFlowMeterType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
			}

			/// <summary>
			/// Full equality requires the same GlobalId and OwnerHistory plus everything
			/// SameContent checks; an item of another type is never equal.
			/// </summary>
			public override bool SameData(IIfcBase item)
			{
				if (item is IfcFlowMeterType compare)
				{
					if (GlobalId == compare.GlobalId)
					{
						if (OwnerHistory == compare.OwnerHistory)
						{
							return SameContent(compare);
						}
					}
				}
				return false;
			}
			/// <summary>
			/// Checks the same eight attributes that ComputeContentHash covers, treating
			/// HasPropertySets with the express-set helper just as the hash does. References are
			/// compared by id, so identical entities behind different ids count as different here.
			/// </summary>
			public override bool SameContent(IIfcBase item)
			{
				if (item is IfcFlowMeterType compare)
				{
					if (Name == compare.Name)
					{
						if (Description == compare.Description)
						{
							if (ApplicableOccurrence == compare.ApplicableOccurrence)
							{
								if (ImportExtensions.ContentEqualsExpressSet(HasPropertySets, compare.HasPropertySets))
								{
									if (ImportExtensions.ContentEquals(RepresentationMaps, compare.RepresentationMaps))
									{
										if (Tag == compare.Tag)
										{
											if (ElementType == compare.ElementType)
											{
												return PredefinedType == compare.PredefinedType;
											}
										}
									}
								}
							}
						}
					}
				}
				return false;
			}

			/// <summary>
			/// Excludes GlobalId and OwnerHistory, so entities that differ only in those get the
			/// same content hash.
			/// </summary>
			private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowMeterTypeEnum> predefinedType_10)
			{
				Crc32 hash = new Crc32();
				ImportIO.Add(hash, name_3);
				ImportIO.Add(hash, description_4);
				ImportIO.Add(hash, applicableOccurrence_5);
				ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
				ImportExtensions.Add(hash, representationMaps_7);
				ImportIO.Add(hash, tag_8);
				ImportIO.Add(hash, elementType_9);
				// The enum adds its state byte and, only when the state is Value, its value byte.
				// An unset PredefinedType therefore contributes one byte and any set value two,
				// keeping unset distinct from every value.
				hash.Add((byte)predefinedType_10.Data);
				if (predefinedType_10.Data == DataEntry.Value)
				{
					hash.Add((byte)predefinedType_10.Value);
				}
				return hash.Inverse;
			}
			/// <summary>
			/// Returns no ids, so this entity is listed as an add-on of nothing.
			/// </summary>
			public override IEnumerable<IfcId> AddOnTo()
			{
				return Enumerable.Empty<IfcId>();
			}
			/// <summary>
			/// Unlike the content hash, each reference is followed into Database so the hash
			/// reflects referenced content rather than ids. addOns maps an id to a list of ids, and
			/// the list under this entity's own id is folded in last.
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
			{
				Crc32 hash = new Crc32();
				ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
				ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
				ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
				hash.Add((byte)PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value)
				{
					hash.Add((byte)PredefinedType.Value);
				}
				List<IfcId>? compareIfcAddOn = null;
				// With addOns null or no entry for this id, compareIfcAddOn stays null, and that
				// null list is what gets hashed.
				_ = addOns is not null && addOns.TryGetValue(IfcId, out compareIfcAddOn);
				hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, compareIfcAddOn, addOns, true));
				return hash.Inverse;
			}
			/// <summary>
			/// Each side resolves its references in its own database and add-on map, so entities
			/// from two databases can be compared. The first differing attribute returns false, so
			/// later attributes are compared only when earlier ones agree.
			/// </summary>
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
			{
				if (item is null) { return false; }
				if (item is not IfcFlowMeterType compare) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, compare.Database, compare.Name, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, compare.Database, compare.Description, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, compare.Database, compare.ApplicableOccurrence, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, compare.Database, compare.HasPropertySets, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, compare.Database, compare.RepresentationMaps, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, compare.Database, compare.Tag, itemAddOns)) { return false; }
				if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, compare.Database, compare.ElementType, itemAddOns)) { return false; }
				// PredefinedType holds no reference, so direct equality is enough.
				if (PredefinedType != compare.PredefinedType) { return false; }
				// Once all attributes agree, the add-on lists found under each side's id must also
				// match through DeepEqualsExpressSet. A missing entry leaves that side's list
				// null.
				List<IfcId>? thisIfcAddOn = null;
				_ = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out thisIfcAddOn);
				List<IfcId>? compareIfcAddOn = null;
				_ = itemAddOns is not null && itemAddOns.TryGetValue(compare.IfcId, out compareIfcAddOn);
				return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcAddOn, thisAddOns, compare.Database, compareIfcAddOn, itemAddOns, true);
			}
		}
	}
}
