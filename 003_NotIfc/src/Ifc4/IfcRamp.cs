/*
 * Represents a ramp entity as an IfcBuildingElement plus a PredefinedType, and lets it be built,
 * parsed from text, written back out, copied between IfcDatabase instances and compared. The
 * public constructor computes a content hash over every attribute except GlobalId and
 * OwnerHistory, then registers the object in its database. SpawnDeepCopyTo copies referenced
 * objects first, then reuses an equal ramp already in the target or creates a new one and carries
 * over its add-ons. Equality comes at three levels: SameContent compares stored ids, SameData adds
 * GlobalId and OwnerHistory, and DeepHash and DeepEquals follow references through the databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
namespace NotIfc.Ifc4
{
	public sealed class IfcRamp: IfcBuildingElement
	{
		/// <summary>
		/// Besides the value, the Entry carries a DataEntry state; hashing reads the enum value
		/// only when that state is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcRampTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRamp;
		}
		/// <summary>
		/// Chains to the private constructor with a freshly computed content hash, then registers
		/// the object, so every instance built through this overload ends up in the given database.
		/// </summary>
		public IfcRamp(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Does not register the object, which lets SpawnDeepCopyTo build an unregistered probe and
		/// decide separately when to call AddToDatabase.
		/// </summary>
		private IfcRamp(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// Rejects a guid the database already maps to an id, and gives the new object the next
		/// free id; with MaxIfcId() at 41 the ramp gets 42.
		/// </summary>
		public static IfcRamp Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcRamp.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcRamp(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		/// <summary>
		/// Reads attributes from data[1] to data[8] in declaration order, from OwnerHistory to
		/// PredefinedType; data[0] is not read because the guid is passed in separately. A failed
		/// field logs an error, clears the returned flag and falls back to a null entry, and
		/// parsing goes on so every bad field is reported in one pass.
		/// </summary>
		public static (bool, IfcBase) TryRampFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// A short list is padded with "$", the STEP unset marker; with five items, indexes 5
			// to 8 all read as "$".
			string str = ((1 < data.Count) ? data[1] : "$");
			Entry<IfcId> ifcId;
			bool value = true;
			if (!ImportIO.TryFromIfcString(str, out ifcId))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ifcId = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = ((2 < data.Count) ? data[2] : "$");
			Entry<IfcId> ifcId2;
			if (!ImportIO.TryFromIfcString(str, out ifcId2))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ifcId2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = ((3 < data.Count) ? data[3] : "$");
			Entry<IfcId> ifcId3;
			if (!ImportIO.TryFromIfcString(str, out ifcId3))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ifcId3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = ((4 < data.Count) ? data[4] : "$");
			Entry<IfcId> ifcId4;
			if (!ImportIO.TryFromIfcString(str, out ifcId4))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ifcId4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = ((5 < data.Count) ? data[5] : "$");
			Entry<IfcId> ifcId5;
			if (!ImportIO.TryFromIfcString(str, out ifcId5))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ifcId5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = ((6 < data.Count) ? data[6] : "$");
			Entry<IfcId> ifcId6;
			if (!ImportIO.TryFromIfcString(str, out ifcId6))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ifcId6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = ((7 < data.Count) ? data[7] : "$");
			Entry<IfcId> ifcId7;
			if (!ImportIO.TryFromIfcString(str, out ifcId7))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ifcId7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = ((8 < data.Count) ? data[8] : "$");
			// PredefinedType is parsed with the enum overload, and on failure it falls back to
			// IfcRampTypeEnum.NULL instead of a null id.
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcRampTypeEnum> entry))
			{
				value = false;
				Handle(Messages.Type.Error, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcRampTypeEnum> from " + str);
				entry = new Entry<IfcRampTypeEnum>(DataEntry.Null, IfcRampTypeEnum.NULL);
			}
			// Goes through the public constructor, so the ramp is registered even when the flag is
			// false.
			return (value, new IfcRamp(database, id, globalId_1, ifcId, ifcId2, ifcId3, ifcId4, ifcId5, ifcId6, ifcId7, entry));
		}
		public override string ToString()
		{
			// Writes the attributes in the order TryRampFromIfcString reads them, with the guid
			// first. Name, Description, ObjectType and Tag are written through SelectToIfcString,
			// which is given the database, while the other references are written directly.
			return ImportIO.ToIfcString(IfcId) + "= IFCRAMP(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Builds a replacement with the same IfcId and swaps in only the placement and the
			// representation, which are passed in the opposite order to the parameters. A null id
			// becomes a DataEntry.Null entry, and the public constructor registers the result.
			return new IfcRamp(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum, not a reference, so the ramp adds no ids beyond those of
			// the base class.
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Translates its own id and each reference through map, keeps GlobalId and PredefinedType
		/// unchanged, and relies on the public constructor to register the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId key = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> owner_History_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_ = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_ = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> object_Type_ = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> object_Placement_ = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> representation_ = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> tag_ = ImportExtensions.IfcIdCopy(Tag, map);
			new IfcRamp(other, key, GlobalId, owner_History_, name_, description_, object_Type_, object_Placement_, representation_, tag_, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A ramp already in map was copied through another path, so the copy is skipped and no
			// duplicate is made.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first, so their ids in the target are known
				// before the hash and the match check are computed.
				Entry<IfcId> owner_History_ = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_ = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_ = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> object_Type_ = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> object_Placement_ = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation_ = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_ = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				// Keeps the guid unless the target already uses it, in which case a fresh guid is
				// taken.
				QGuid globalId_ = (target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId);
				uint content_Hash_ = ComputeContentHash(name_, description_, object_Type_, object_Placement_, representation_, tag_, PredefinedType);
				// Unregistered probe with a null database and a null id, used only to ask the
				// target for candidate ids.
				IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcRamp(null, NotIfc.IfcId.Null, globalId_, owner_History_, name_, description_, object_Type_, object_Placement_, representation_, tag_, PredefinedType, content_Hash_));
				if (enumerable != null)
				{
					// Candidates are tried in ascending id order, so the lowest deeply equal ramp
					// is reused and no add-ons are spawned for it.
					foreach (IfcId item in enumerable.OrderBy((IfcId x) => x.Id))
					{
						IfcRamp ifcRamp = (IfcRamp)target.GetObject(item);
						if (DeepEquals(thisAddOns, ifcRamp, targetAddOns, callAsAddOn: false))
						{
							map.Add(IfcId, item);
							return;
						}
					}
				}
				// No match, so the ramp is created under the next free target id and mapped before
				// its add-ons are spawned, because spawning them can look it up through map.
				IfcRamp ifcRamp2 = new IfcRamp(target, new IfcId(target.MaxIfcId() + 1), globalId_, owner_History_, name_, description_, object_Type_, object_Placement_, representation_, tag_, PredefinedType, content_Hash_);
				ifcRamp2.AddToDatabase();
				map.Add(IfcId, ifcRamp2.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> value) && value != null)
				{
					// Add-on ids that no longer resolve to an object in the source database are
					// dropped.
					IEnumerable<IfcBase> enumerable2 = (from id in value
						select Database.GetObject(id) into x
						where x != null
						select x);
					foreach (IfcBase item2 in enumerable2)
					{
						// Each add-on is hooked to the new ramp's target id.
						item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcRamp2.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// A ramp never attaches itself to another object as an add-on, which matches AddOnTo
		/// returning an empty set.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the comparison made by SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcRamp ifcRamp && GlobalId == ifcRamp.GlobalId && OwnerHistory == ifcRamp.OwnerHistory)
			{
				return SameContent(ifcRamp);
			}
			return false;
		}
		/// <summary>
		/// Compares the stored ids directly without following them, unlike DeepEquals; GlobalId and
		/// OwnerHistory are left out, as in ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcRamp ifcRamp && Name == ifcRamp.Name && Description == ifcRamp.Description && ObjectType == ifcRamp.ObjectType && ObjectPlacement == ifcRamp.ObjectPlacement && Representation == ifcRamp.Representation && Tag == ifcRamp.Tag)
			{
				return PredefinedType == ifcRamp.PredefinedType;
			}
			return false;
		}
		/// <summary>
		/// Feeds each reference into a CRC32, then the PredefinedType state byte, then its value
		/// byte only when the state is Value. An unset enum therefore adds one byte and a set enum
		/// adds two.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_9.Value);
			}
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes what the references point to instead of their ids, and then the add-on set listed
		/// for this ramp's id; a null map or a missing entry hashes as a null set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			List<IfcId> value;
			List<IfcId> collection = ((addOns != null && addOns.TryGetValue(IfcId, out value)) ? value : null);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, collection, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the type, compares each reference across the two databases, compares the enum
		/// directly, and finally compares the add-on sets. Each set is looked up under its own
		/// object's id in its own map, and a null map counts as having no add-ons.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcRamp ifcRamp))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcRamp.Database, ifcRamp.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcRamp.Database, ifcRamp.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcRamp.Database, ifcRamp.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcRamp.Database, ifcRamp.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcRamp.Database, ifcRamp.Representation, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcRamp.Database, ifcRamp.Tag, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != ifcRamp.PredefinedType)
			{
				return false;
			}
			List<IfcId> value;
			List<IfcId> collection = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null);
			List<IfcId> value2;
			List<IfcId> collection2 = ((itemAddOns != null && itemAddOns.TryGetValue(ifcRamp.IfcId, out value2)) ? value2 : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, collection, thisAddOns, ifcRamp.Database, collection2, itemAddOns, true);
		}
	}
}
