/*
 * Represents a compressor product entity that lives in an IfcDatabase, carrying a global id, owner
 * history, the usual object attributes (name, description, type, placement, representation, tag)
 * and a predefined type, and is written as an IFCCOMPRESSOR line. Items are created by parsing, by
 * Spawn, by UpdateWithGeometry, or by copying to another database. Identity rests on the global
 * id: Spawn refuses a global id that is already present, and deep copies pick a new one when the
 * target already holds it. The content hash, SameContent, DeepHash and DeepEquals all leave out
 * the global id and owner history, so duplicate detection during deep copy looks only at the
 * descriptive attributes and the predefined type.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcCompressor : IfcFlowMovingDevice
	{
		/// <summary>
		/// Compressor kind; its set or unset state and value enter both the content hash and the
		/// deep hash.
		/// </summary>
		public readonly Entry<IfcCompressorTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcCompressor; }
		/// <summary>
		/// Computes the content hash from the descriptive attributes, leaving out the global id and
		/// owner history, passes it to the private constructor and then registers the item.
		/// </summary>
		public IfcCompressor(IfcDatabase database, IfcId id
				, QGuid globalId_1 
				, Entry<IfcId> ownerHistory_2 
				, Entry<IfcId> name_3 
				, Entry<IfcId> description_4 
				, Entry<IfcId> objectType_5 
				, Entry<IfcId> objectPlacement_6 
				, Entry<IfcId> representation_7 
				, Entry<IfcId> tag_8 
				, Entry<IfcCompressorTypeEnum> predefinedType_9 )
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Skips registration, so it can build probe items with a null database and items that
		/// callers register themselves.
		/// </summary>
		private IfcCompressor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCompressorTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Unlike composite profiles, no content deduplication happens here: the only check is that
		/// the global id is new, and every successful call creates and registers an item with id
		/// one above the current maximum.
		/// </summary>
		public static new IfcCompressor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCompressorTypeEnum> predefinedType_9)
		{
			// A global id can identify at most one item per database, so a repeat is rejected with
			// an exception before anything is created.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcCompressor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcCompressor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// The global id arrives already parsed, so reading starts at data[1]; each of the eight
		/// remaining attributes falls back to "$" when the list is short, and a parse failure logs
		/// an error, clears the flag and substitutes a Null entry.
		/// </summary>
		public static new (bool _, IfcBase __) TryCompressorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string str;

			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcCompressorTypeEnum> predefinedType_9))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCompressorTypeEnum> from " + str);
				predefinedType_9 = new Entry<IfcCompressorTypeEnum>(DataEntry.Null, IfcCompressorTypeEnum.NULL);
			}

			// The item is constructed and registered even when the flag is false, so the caller
			// gets both the object and the parse outcome.
			return (result, new IfcCompressor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Name, Description, ObjectType and Tag are rendered through SelectToIfcString with
			// the owning Database; the other attributes are written directly.
			return IfcId.ToIfcString() + "= IFCCOMPRESSOR("
						+ GlobalId.ToIfcString() + ","
						+ OwnerHistory.ToIfcString() + ","
						+ Name.SelectToIfcString(Database) + ","
						+ Description.SelectToIfcString(Database) + ","
						+ ObjectType.SelectToIfcString(Database) + ","
						+ ObjectPlacement.ToIfcString() + ","
						+ Representation.ToIfcString() + ","
						+ Tag.SelectToIfcString(Database) + ","
						+ PredefinedType.ToIfcString() + ");";
		}

		/// <summary>
		/// Builds a replacement with the same id and global id and new placement and representation
		/// references; a null id passed in becomes an unset entry rather than a set null reference.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcCompressor(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		/// <summary>
		/// Adds no references of its own; PredefinedType is an enum, not a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps the id and every reference through map into the other database and keeps the global
		/// id and predefined type unchanged; the public constructor registers the copy.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcCompressor(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Every reference, including the owner history, is spawned into the target before
				// hashing, so the lookup below uses target-side ids.
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already holds this global id, a new one is spawned; otherwise the
				// copy keeps the original, which preserves one item per global id.
				QGuid globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				// The content hash leaves out the global id, so an item whose global id was just
				// replaced can still match an existing equal item.
				uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
				// Content hash equal
				var existingItems = target.ExistingIfcId(new IfcCompressor(null, IfcId.Null, globalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
				if (existingItems != null)
				{
					// Ordered by id due deterministic addon processing
					foreach (var existingId in existingItems.OrderBy(x => x.Id))
					{
						var existing = (IfcCompressor)target.GetObject(existingId);
						// DeepEquals does not compare global id or owner history, so a match can
						// reuse an item with a different global id; map then points this item at
						// it.
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							// Deterministically select the first of equal
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				// With no deep-equal match, a new item is created with the target's next id and
				// the chosen global id, then registered.
				IfcCompressor ac_1 = new IfcCompressor(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
				ac_1.AddToDatabase();
				// Recorded before the add-ons run, so add-ons that refer back to this compressor
				// find its new id in map.
				map.Add(IfcId, ac_1.IfcId);
				if ((thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnList)) && addOnList != null)
				{
					// Add-on ids that do not resolve to an object in the source database are
					// skipped.
					foreach (var addon in addOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ac_1.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// No add-on behaviour of its own; an add-on call leaves map and target unchanged,
		/// consistent with AddOnTo returning nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Data equality adds the identity attributes to content equality: global id and owner
		/// history must match before SameContent is asked.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcCompressor specific)
			{
				if (GlobalId == specific.GlobalId
					&& OwnerHistory == specific.OwnerHistory) return SameContent(specific);
			}

			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcCompressor specific)
			{
				// Uses plain entry equality, so referenced items are compared by id, not by what
				// they contain.
				if (Name == specific.Name
					&& Description == specific.Description
					&& ObjectType == specific.ObjectType
					&& ObjectPlacement == specific.ObjectPlacement
					&& Representation == specific.Representation
					&& Tag == specific.Tag
					&& PredefinedType == specific.PredefinedType) return true;
			}
			return false;
		}

		/// <summary>
		/// The owner history is not hashed, so two items that differ only in owner history or
		/// global id get the same content hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCompressorTypeEnum> predefinedType_9)
		{
			Crc32 Hash = new Crc32();
			Hash.Add(name_3);
			Hash.Add(description_4);
			Hash.Add(objectType_5);
			Hash.Add(objectPlacement_6);
			Hash.Add(representation_7);
			Hash.Add(tag_8);
			Hash.Add((byte)predefinedType_9.Data);
			// The enum value is added only when set, so unset entries hash alike whatever value
			// they hold.
			if (predefinedType_9.Data == DataEntry.Value) Hash.Add((byte)predefinedType_9.Value);
			return Hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the referenced items' own content rather than their ids, then folds in a hash of
		/// the add-ons listed for this id in addOns; owner history is again left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 Hash = new Crc32();
			Hash.AddDeepHash(Database, Name, addOns);
			Hash.AddDeepHash(Database, Description, addOns);
			Hash.AddDeepHash(Database, ObjectType, addOns);
			Hash.AddDeepHash(Database, ObjectPlacement, addOns);
			Hash.AddDeepHash(Database, Representation, addOns);
			Hash.AddDeepHash(Database, Tag, addOns);
			Hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) Hash.Add((byte)PredefinedType.Value);
			List<IfcId> addOnOf = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> temp) ? temp : null;
			Hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnOf, addOns, true));
			return Hash.Inverse;
		}

		/// <summary>
		/// Compares each descriptive attribute across the two databases in turn, returning false at
		/// the first difference, then the predefined type, and last the add-on lists of both items.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcCompressor specific)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, specific.Database, specific.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, specific.Database, specific.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, specific.Database, specific.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, specific.Database, specific.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, specific.Database, specific.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, specific.Database, specific.Tag, itemAddOns)) return false;
			if (PredefinedType != specific.PredefinedType) return false;
			List<IfcId> thisAddOnOf = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> temp1) ? temp1 : null;
			List<IfcId> itemAddOnOf = itemAddOns != null && itemAddOns.TryGetValue(specific.IfcId, out List<IfcId> temp2) ? temp2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnOf, thisAddOns, specific.Database, itemAddOnOf, itemAddOns, true);
		}
	}
}
