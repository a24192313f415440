/*
 * Represents one proxy product record with nine attributes, and moves it between text, a database
 * and other databases. Objects come from the public constructor, from Spawn, or from
 * TryProxyFromIfcString parsing a token list, and ToString writes the same fields back out in the
 * same order. SameData and SameContent compare stored ids directly, while DeepHash and DeepEquals
 * follow references into the owning database so that equal structures in different databases
 * match. AddCopyTo and SpawnDeepCopyTo copy into another database, sharing a source-to-target id
 * map across calls so that each source object is copied at most once.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcProxy : IfcProduct
	{
		/// <summary>
		/// Entry flag plus enum value; when the flag is not DataEntry.Value, the enum byte is left
		/// out of both hashes.
		/// </summary>
		public readonly Entry<IfcObjectTypeEnum> ProxyType;
		/// <summary>
		/// Held as an id reference, so it is written through SelectToIfcString and reported by
		/// ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcId> Tag;

		public override IfcClassId ClassId() => IfcClassId.IfcProxy;

		/// <summary>
		/// Hashes every attribute except globalId and ownerHistory, then registers itself, so each
		/// object built here, including parsed, copied and geometry-updated ones, lands in its
		/// database.
		/// </summary>
		public IfcProxy(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores fields without registering; SpawnDeepCopyTo relies on this to build an
		/// unregistered probe and to register the created object explicitly.
		/// </summary>
		private IfcProxy(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
		{
			ProxyType = proxyType_8;
			Tag = tag_9;
		}

		/// <summary>
		/// Rejects a guid already present in db, otherwise takes the next id after the current
		/// maximum (max 41 gives 42).
		/// </summary>
		public static IfcProxy Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9) => db.GetIfcIdForGuid(globalId_1).HasValue ? throw new System.Exception("IfcProxy.Spawn : database already contains guid " + globalId_1.IfcGuid) : new IfcProxy(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9);

		/// <summary>
		/// Reads attributes from data indices 1 to 8, with the guid passed in separately. A bad
		/// token is logged, replaced by a null entry and marks valid false, but the object is still
		/// built and registered.
		/// </summary>
		public static (bool valid, IfcBase result) TryProxyFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var valid = true;

			// A short list is tolerated: with six tokens, indices 6, 7 and 8 are each read as "$".
			var s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 7 < data.Count ? data[7] : "$";
			// Only this attribute is parsed as an enum entry; its fallback uses
			// IfcObjectTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcObjectTypeEnum> proxyType_8))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from " + s);
				proxyType_8 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
			}

			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_9))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (valid, new IfcProxy(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, proxyType_8, tag_9));
		}

		/// <summary>
		/// Field order matches the parse indices. Name, Description, ObjectType and Tag are written
		/// through SelectToIfcString with the database, while the remaining fields are written
		/// as-is.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) 
			+ "= IFCPROXY("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
			+ ImportIO.ToIfcString(ObjectPlacement) + ","
			+ ImportIO.ToIfcString(Representation) + ","
			+ ImportIO.ToIfcString(ProxyType) + ","
			+ ImportIO.SelectToIfcString(Tag, Database)
			+ ");";

		/// <summary>
		/// Builds a replacement with the same id and guid, swapping in new placement and
		/// representation. A null id becomes a DataEntry.Null entry, and the hash is recomputed by
		/// the public constructor.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcProxy(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), ProxyType, Tag);

		/// <summary>
		/// Yields the base class references, then Tag only when it is flagged as a value and its id
		/// is not null; ProxyType is not a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var rid in base.ReferencedIfcIds())
			{
				yield return rid;
			}

			if (Tag.Data == DataEntry.Value)
			{
				var optional0 = Tag.Value;
				if (!optional0.IsNull)
				{
					yield return Tag.Value;
				}
			}
		}

		/// <summary>
		/// Translates this id and each reference through map, keeps GlobalId and ProxyType, and
		/// lets the public constructor register the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newid = SharedExtensions.IfcIdCopy(IfcId, map);
			var newid_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var newid_3 = ImportExtensions.IfcIdCopy(Name, map);
			var newid_4 = ImportExtensions.IfcIdCopy(Description, map);
			var newid_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var newid_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var newid_7 = ImportExtensions.IfcIdCopy(Representation, map);
			var newid_9 = ImportExtensions.IfcIdCopy(Tag, map);
			new IfcProxy(other, newid, GlobalId, newid_2, newid_3, newid_4, newid_5, newid_6, newid_7, ProxyType, newid_9);
		}

		/// <summary>
		/// Runs only for ids not yet in map. Referenced objects are spawned first so their target
		/// ids exist before hashing. A matching existing object in target is reused; otherwise a
		/// new one is created, mapped, and its add-ons are spawned.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var newid_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				var newid_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				var newid_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				var newid_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				var newid_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
				var newid_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
				var newid_9 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				// A guid already used in target is replaced by a freshly spawned one; otherwise
				// the original is kept.
				var newguid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(newid_3, newid_4, newid_5, newid_6, newid_7, ProxyType, newid_9);
				// Probe with a null database, used only to look up target objects with the same
				// content hash; the private constructor keeps it out of any database.
				var similar = target.ExistingIfcId(new IfcProxy(null, IfcId.Null, newguid, newid_2, newid_3, newid_4, newid_5, newid_6, newid_7, ProxyType, newid_9, contentHash));
				if (similar != null)
				{
					// Ascending id order makes the reused candidate the lowest-id deep match.
					foreach (var scandidate in similar.OrderBy(x => x.Id))
					{
						var candidate = (IfcProxy)target.GetObject(scandidate);
						// Compares this source object against the target candidate, each side
						// using its own add-on dictionary.
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, scandidate);
							return;
						}
					}
				}
				// Reuses the hash computed for the probe, since the fields are identical.
				var created = new IfcProxy(target, new IfcId(target.MaxIfcId() + 1), newguid, newid_2, newid_3, newid_4, newid_5, newid_6, newid_7, ProxyType, newid_9, contentHash);
				created.AddToDatabase();
				// The map entry is added before add-ons are spawned, so they can resolve this
				// object through map.
				map.Add(IfcId, created.IfcId);
				// A missing key or null list skips add-ons, and ids that are absent from Database
				// are filtered out.
				if (thisAddOns.TryGetValue(IfcId, out var references) && (references != null))
				{
					foreach (var sobj in from id in references
						select Database.GetObject(id) into x
						where x != null
						select x)
					{
						sobj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Has no body, matching AddOnTo, which reports no hook ids.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Adds guid and owner history to SameContent, which covers exactly the fields fed into the
		/// content hash.
		/// </summary>
		public override bool SameData(IIfcBase item) => item is IfcProxy other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);

		public override bool SameContent(IIfcBase item) => item is IfcProxy other && (Name == other.Name) && (Description == other.Description) && (ObjectType == other.ObjectType) && (ObjectPlacement == other.ObjectPlacement) && (Representation == other.Representation) && (ProxyType == other.ProxyType) && (Tag == other.Tag);

		/// <summary>
		/// Runs a CRC32 over the fields in constructor order. ProxyType contributes its flag byte
		/// and, only when flagged Value, its enum byte, so null entries with different enum values
		/// hash alike.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcObjectTypeEnum> proxyType_8, Entry<IfcId> tag_9)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			crc.Add((byte)proxyType_8.Data);
			if (proxyType_8.Data == DataEntry.Value)
			{
				crc.Add((byte)proxyType_8.Value);
			}
			ImportIO.Add(crc, tag_9);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes what references point to rather than their raw ids, then mixes in a hash of this
		/// object's add-on set from addOns. A null dictionary or missing key contributes a null
		/// set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			crc.Add((byte)ProxyType.Data);
			if (ProxyType.Data == DataEntry.Value)
			{
				crc.Add((byte)ProxyType.Value);
			}
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			var set_a1 = (addOns != null) && addOns.TryGetValue(IfcId, out var addOns_a1) ? addOns_a1 : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, set_a1, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false for null or another type, then checks fields in hash order, stopping at
		/// the first mismatch. ProxyType is compared directly. Finally, add-on sets are compared,
		/// each looked up in its own side's dictionary by its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcProxy info)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, info.Database, info.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, info.Database, info.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, info.Database, info.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, info.Database, info.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, info.Database, info.Representation, itemAddOns)) return false;
			if (ProxyType != info.ProxyType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, info.Database, info.Tag, itemAddOns)) return false;
			var set_a1 = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var addOns_a1) ? addOns_a1 : null;
			var set_a2 = (itemAddOns != null) && itemAddOns.TryGetValue(info.IfcId, out var addOns_a2) ? addOns_a2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, set_a1, thisAddOns, info.Database, set_a2, itemAddOns, true);
		}
	}
}
