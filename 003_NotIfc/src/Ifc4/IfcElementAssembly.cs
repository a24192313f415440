/*
 * Represents an IFC4 element-assembly record held in an IfcDatabase, and handles parsing it from
 * STEP argument strings, writing it back as a STEP line, creating new instances, and copying it
 * into another database. Every constructor path ends in the private constructor, which passes the
 * eight inherited attributes and a content hash to the base and stores the two enum attributes.
 * The content hash, SameContent and DeepHash all leave out GlobalId and OwnerHistory, so two
 * records that differ only in those have the same content. Deep copying first maps the referenced
 * ids, then reuses a deep-equal record already in the target or adds a new one, and finally
 * carries over add-ons.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using static ImportIO;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;
namespace NotIfc.Ifc4
{
	public sealed class IfcElementAssembly : IfcElement
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value; the enum value goes into the hashes
		/// only when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcAssemblyPlaceEnum>	AssemblyPlace;
		public readonly Entry<IfcElementAssemblyTypeEnum>	PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcElementAssembly; }

		/// <summary>
		/// Computes the content hash from the eight content attributes and then calls
		/// AddToDatabase, so every caller of this constructor registers the record as a side
		/// effect: parsing, AddCopyTo and UpdateWithGeometry included.
		/// </summary>
		public IfcElementAssembly(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the instance; SpawnDeepCopyTo uses it both for a throwaway probe with
		/// a null database and for the real target element, which it then adds itself.
		/// </summary>
		IfcElementAssembly(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10, uint contentHash) 
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			AssemblyPlace = assemblyPlace_9;
			PredefinedType = predefinedType_10;
		}

		public static IfcElementAssembly Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
		{
			// A guid already present in db throws, rather than creating a second record with the
			// same guid.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcElementAssembly.Spawn : database already contains guid "+globalId_1.IfcGuid);

			// The new id is one past the database's current maximum, e.g. a maximum of 41 gives id
			// 42.
			return new IfcElementAssembly(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10);
		}

		public static (bool, IfcBase) TryElementAssemblyFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			String str;
			// Attribute 0, the global id, arrives already parsed as globalId_1, so reading starts
			// at index 1; any index past the end of data is read as "$", so a list of 8 items
			// gives "$" for both enum attributes.
			str = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) 
			{
				// A failed attribute does not stop parsing: it clears ok, reports an error and
				// falls back to a Null entry, so the record is still built and the caller learns
				// of the failure only through the returned flag.
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcAssemblyPlaceEnum> assemblyPlace_9)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcAssemblyPlaceEnum> from "+str);
				assemblyPlace_9 = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Null, IfcAssemblyPlaceEnum.NULL);
			}
			str = 9 < data.Count ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcElementAssemblyTypeEnum> predefinedType_10)) 
			{
				ok = false;
				Messages.Handle(Messages.Type.ERROR, "IfcElementAssembly "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcElementAssemblyTypeEnum> from "+str);
				predefinedType_10 = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Null, IfcElementAssemblyTypeEnum.NULL);
			}
			// The public constructor is used here, so even a partly failed parse is added to the
			// database.
			return (ok, new IfcElementAssembly(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10));
		}

		public override string ToString()
		{
			// Emits one STEP line; Name, Description, ObjectType and Tag go through
			// SelectToIfcString with Database, while the other attributes use plain ToIfcString.
			return this.IfcId.ToIfcString()+"= IFCELEMENTASSEMBLY("+ GlobalId.ToIfcString() +","+ OwnerHistory.ToIfcString() +","+ Name.SelectToIfcString(Database) +","+ Description.SelectToIfcString(Database) +","+ ObjectType.SelectToIfcString(Database) +","+ ObjectPlacement.ToIfcString() +","+ Representation.ToIfcString() +","+ Tag.SelectToIfcString(Database) +","+ AssemblyPlace.ToIfcString() +","+ PredefinedType.ToIfcString() +");";
		}

		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Builds a replacement with the same IfcId that changes only placement and
			// representation; a null id becomes a Null entry rather than a Value entry holding a
			// null id.
			return new IfcElementAssembly(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, AssemblyPlace, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The two enum attributes hold no references, so only the inherited references are
			// reported.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// Every reference, including this record's own id, is translated through map, while
			// GlobalId and the enums are carried over unchanged; the public constructor registers
			// the copy in other.
			var thisIfcIdMapped = this.IfcId.IfcIdCopy(map);
			var ownerHistoryMapped = OwnerHistory.IfcIdCopy(map);
			var nameMapped = Name.IfcIdCopy(map);
			var descriptionMapped = Description.IfcIdCopy(map);
			var objectTypeMapped = ObjectType.IfcIdCopy(map);
			var objectPlacementMapped = ObjectPlacement.IfcIdCopy(map);
			var representationMapped = Representation.IfcIdCopy(map);
			var tagMapped = Tag.IfcIdCopy(map);
			_ = new IfcElementAssembly(other, thisIfcIdMapped, GlobalId, ownerHistoryMapped, nameMapped, descriptionMapped, objectTypeMapped, objectPlacementMapped, representationMapped, tagMapped, AssemblyPlace, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched before, so a repeated call does
			// nothing.
			if (!map.ContainsKey(this.IfcId))
			{
				// References are spawned first, so the hash and probe below are built from
				// target-side ids.
				var ownerHistoryMapped = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nameMapped = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var descriptionMapped = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectTypeMapped = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacementMapped = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMapped = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tagMapped = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source guid when the target does not hold it yet; otherwise it draws a
				// new one from target.
				var globalIdMapped = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				uint targetHash = ComputeContentHash(nameMapped, descriptionMapped, objectTypeMapped, objectPlacementMapped, representationMapped, tagMapped, AssemblyPlace, PredefinedType);
				// The probe has a null database and a null id and is only used for the lookup; it
				// is never added.
				var existings = target.ExistingIfcId(new IfcElementAssembly(null, IfcId.Null, globalIdMapped, ownerHistoryMapped, nameMapped, descriptionMapped, objectTypeMapped, objectPlacementMapped, representationMapped, tagMapped, AssemblyPlace, PredefinedType, targetHash));
				if (existings != null)
				{
					// Candidates are tried in ascending id order, so among several deep-equal
					// records the lowest id is reused; a candidate that is not an
					// IfcElementAssembly comes through as null and fails DeepEquals.
					foreach(var existId in existings.OrderBy(x => x.Id))
					{
						var existingElement = target.GetObject(existId) as IfcElementAssembly;
						if (DeepEquals(thisAddOns, existingElement, targetAddOns, callAsAddOn: false))
						{
							map.Add(this.IfcId, existId);
							return;
						}
					}
				}
				// With no match, the new record takes the next free id and is added explicitly,
				// because the private constructor does not add it.
				var targetElement = new IfcElementAssembly(target, new IfcId(target.MaxIfcId()+1), globalIdMapped, ownerHistoryMapped, nameMapped, descriptionMapped, objectTypeMapped, objectPlacementMapped, representationMapped, tagMapped, AssemblyPlace, PredefinedType, targetHash);
				targetElement.AddToDatabase();
				// The map entry is written before any add-on is spawned, and each add-on gets the
				// new id as its hook; add-on ids that resolve to no object are dropped.
				map.Add(this.IfcId, targetElement.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null)
				{
					foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, targetElement.IfcId);
				}
			}
		}

		/// <summary>
		/// Does nothing, in line with AddOnTo returning no ids for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Full equality means GlobalId and OwnerHistory plus all content; any other type is
		/// unequal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcElementAssembly deep)
				return GlobalId == deep.GlobalId && OwnerHistory == deep.OwnerHistory && SameContent(deep);
			return false;
		}

		/// <summary>
		/// Compares the eight content attributes with ==, the same set that feeds
		/// ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcElementAssembly deep)
				return Name == deep.Name && Description == deep.Description && ObjectType == deep.ObjectType && ObjectPlacement == deep.ObjectPlacement && Representation == deep.Representation && Tag == deep.Tag && AssemblyPlace == deep.AssemblyPlace && PredefinedType == deep.PredefinedType;
			return false;
		}

		/// <summary>
		/// Computes a CRC32 over the content attributes in declaration order; reordering the Add
		/// calls changes the hash. Each enum adds its Data byte, and adds a byte of its value only
		/// for a Value entry, so Null entries hash alike whatever value they store.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			// The casts truncate to one byte, and unchecked keeps them from throwing in a checked
			// build.
			unchecked
			{
				crc.Add((byte)assemblyPlace_9.Data);
				if (assemblyPlace_9.Data == DataEntry.Value) crc.Add((byte)assemblyPlace_9.Value);
				crc.Add((byte)predefinedType_10.Data);
				if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Unlike the content hash, it follows references through Database with AddDeepHash, so
		/// records whose references point to equal content under different ids hash alike. The hash
		/// of this record's add-on set is appended last; a null addOns or a missing entry passes
		/// null ids to DeepHashExpressSet.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			unchecked
			{
				crc.Add((byte)AssemblyPlace.Data);
				if (AssemblyPlace.Data == DataEntry.Value) crc.Add((byte)AssemblyPlace.Value);
			}
			unchecked
			{
				crc.Add((byte)PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			}
			var ids = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var fromId) ? fromId : null;
			crc.Add(Database.DeepHashExpressSet(ids, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Checks the attributes in the same order as DeepHash; an item of another type returns
			// false at once.
			var other = item as IfcElementAssembly;
			if (other == null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			// The enums are compared directly because they carry no references.
			if (AssemblyPlace != other.AssemblyPlace) return false;
			if (PredefinedType != other.PredefinedType) return false;
			// A missing add-on table or entry becomes a null id list, and the two add-on sets are
			// compared last.
			var ids = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var fromId) ? fromId : null;
			var otherIds = itemAddOns == null ? null : itemAddOns.TryGetValue(other.IfcId, out var fromOtherId) ? fromOtherId : null;
			if (!Database.DeepEqualsExpressSet(ids, thisAddOns, other.Database, otherIds, itemAddOns, true)) return false;
			return true;
		}
	}
}
