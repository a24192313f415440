/*
 * Represents an occupant record that adds a predefined type enumeration to the actor base data.
 * The code creates it, parses it from IFC text, writes it back, copies it between databases and
 * compares it. The public constructor registers each object in its database, while the private
 * constructor builds unregistered probes that carry a precomputed content hash. SpawnDeepCopyTo
 * spawns every referenced entry into the target first, then reuses a target object with the same
 * content and deep-equal data before it creates a new one. ComputeContentHash, DeepHash and
 * DeepEquals cover the same five fields and leave out the global id and owner history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcOccupant : IfcActor
	{
		/// <summary>
		/// Stored as an Entry so it can carry a null or missing state next to the enum value; this
		/// is the only field added on top of the actor base.
		/// </summary>
		public readonly Entry<IfcOccupantTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcOccupant;
		}
		/// <summary>
		/// Registering constructor: the content hash is computed from the five content fields
		/// before the base is built, so globalId_1 and ownerHistory_2 never affect it, and the
		/// object is then added to the database.
		/// </summary>
		public IfcOccupant(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, theActor_6, predefinedType_7))
		{
			// Called only after the chained constructors have assigned all fields.
			AddToDatabase();
		}
		/// <summary>
		/// Builds without registering, which lets SpawnDeepCopyTo create probes with a null
		/// database and reuse a hash it has already computed.
		/// </summary>
		private IfcOccupant(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, contentHash)
		{
			PredefinedType = predefinedType_7;
		}
		/// <summary>
		/// If the database already contains an object with this globalId_1, then
		/// an exception is thrown.
		/// </summary>
		public static IfcOccupant Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7)
		{
			// check if guid exists in database
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception($"{nameof(IfcOccupant)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
			}
			// The new id is one above the current maximum; the public constructor then registers
			// the object.
			return new IfcOccupant(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7);
		}
		/// <summary>
		/// Parses the attribute strings of one occupant record; data[0] is not read because the
		/// global id arrives already parsed in globalId_1. Each missing position counts as "$".
		/// Every failed field is reported, replaced by a null entry and sets the returned flag to
		/// false, so the object is still created and registered when parsing fails. For example,
		/// with only four strings, objectType_5, theActor_6 and predefinedType_7 are all parsed
		/// from "$".
		/// </summary>
		public static (bool, IfcBase) TryOccupantFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string optional;
			var success = true;
			optional = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOccupant)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {optional}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			optional = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOccupant)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {optional}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			optional = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOccupant)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {optional}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			optional = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<IfcId> objectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOccupant)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {optional}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			optional = 5 < data.Count ? data[5] : "$";
			// The actor slot is parsed as a select, which needs the database passed in, unlike the
			// plain id fields above.
			if (!ImportIO.TrySelectFromIfcString(optional, database, out Entry<IfcId> theActor_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOccupant)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT ({nameof(IfcId)})> from {optional}");
				theActor_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			optional = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<IfcOccupantTypeEnum> predefinedType_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOccupant)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.{nameof(IfcOccupantTypeEnum)}> from {optional}");
				predefinedType_7 = new Entry<IfcOccupantTypeEnum>(DataEntry.Null, IfcOccupantTypeEnum.NULL);
			}
			return (success, new IfcOccupant(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7));
		}
		public override string ToString()
		{
			// Writes the record as one IFC text line; name, description, object type and actor go
			// through the select writer with the database, while the owner history is written as a
			// plain id.
			return ImportIO.ToIfcString(IfcId) + "= IFCOCCUPANT("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
			+ ImportIO.SelectToIfcString(TheActor, Database) + ","
			+ ImportIO.ToIfcString(PredefinedType)
			+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only the base references are reported, since the predefined type is an enum and
			// holds no id.
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Copies into another database under ids translated through map; GlobalId and
		/// PredefinedType are carried over unchanged, and the public constructor registers the copy
		/// in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> theActor_6 = ImportExtensions.IfcIdCopy(TheActor, map);
			new IfcOccupant(other, newId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entry already in map has been spawned before, so repeated visits do nothing.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned first so that their target ids are known before this
				// object's hash and probe are built from them.
				Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> theActor_6 = ImportExtensions.IfcIdSpawn(TheActor, Database, thisAddOns, target, targetAddOns, map);
				// The global id is kept unless the target already uses it, in which case a fresh
				// one is spawned.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				var contentHash = ComputeContentHash(name_3, description_4, objectType_5, theActor_6, PredefinedType);

				// The probe has no database and a null id; it only carries the fields and hash
				// used for the lookup.
				var existingIds = target.ExistingIfcId(new IfcOccupant(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, PredefinedType, contentHash));
				if (existingIds != null)
				{
					// Candidates are tried in ascending id order and the first deep-equal one is
					// reused, so the lowest matching id wins. The reused object may have a
					// different global id, because DeepEquals does not compare it.
					foreach (var existingId in from x in existingIds orderby x.Id select x)
					{
						var existing = (IfcOccupant)target.GetObject(existingId);
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				// No candidate matched: the object is created with the next free id and
				// registered, and the mapping is recorded before the add-ons are spawned against
				// it.
				var newT = new IfcOccupant(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, PredefinedType, contentHash);
				newT.AddToDatabase();
				map.Add(IfcId, newT.IfcId);

				// Add-ons listed for this object in the source are spawned into the target and
				// hooked to the new id; ids that no longer resolve to an object are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var refs) && refs != null)
				{
					foreach (var item in refs.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newT.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Empty because an occupant never attaches to another object; AddOnTo returns nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Identity match: same GlobalId and OwnerHistory first, then the content fields.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item switch
			{
				IfcOccupant i when GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory => SameContent(i),
				_ => false
			};
		}
		public override bool SameContent(IIfcBase item)
		{
			return item switch
			{
				IfcOccupant i when Name == i.Name && Description == i.Description && ObjectType == i.ObjectType && TheActor == i.TheActor && PredefinedType == i.PredefinedType => true,
				_ => false
			};
		}
		/// <summary>
		/// CRC32 over the same five fields that SameContent compares; the probes above are built
		/// with this value.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7)
		{
			var crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, theActor_6);
			// The state byte of the enum entry is always hashed but its value only when it holds
			// one, so two null entries hash the same whatever enum value they carry.
			crc32.Add((byte)predefinedType_7.Data);
			if (predefinedType_7.Data == DataEntry.Value)
			{
				crc32.Add((byte)predefinedType_7.Value);
			}
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			// Unlike ComputeContentHash, references go through AddDeepHash with the database and
			// add-on map rather than being hashed as raw ids.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, TheActor, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// A missing add-on map or no entry for this id gives null, which is still passed to
			// the set hash.
			var thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOnValue) ? thisAddOnValue : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares field by field across two databases and stops at the first difference; the
		/// global id and owner history are not compared, and callAsAddOn is not used.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			var that = item as IfcOccupant;
			if (that == null)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, TheActor, thisAddOns, that.Database, that.TheActor, itemAddOns))
			{
				return false;
			}
			// The enum entry is compared with its own inequality operator rather than deeply, as
			// it holds no reference.
			if (PredefinedType != that.PredefinedType)
			{
				return false;
			}
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnValue) ? thisAddOnValue : null;
			var thatAddOn = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var thatAddOnValue) ? thatAddOnValue : null;
			// The add-on sets of both objects are compared last, each looked up under its own
			// object's id.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, that.Database, thatAddOn, itemAddOns, true);
		}
	}
}
