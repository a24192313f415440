/*
 * Holds one IFC4 external spatial element in an IfcDatabase and handles its import, export,
 * copying and comparison. The public constructor computes a CRC32 content hash over every
 * attribute except GlobalId and OwnerHistory and registers the instance, while the private
 * constructor takes a precomputed hash and does not register it. Instances come from Spawn, which
 * assigns the next free id, or from TryExternalSpatialElementFromIfcString, which parses a STEP
 * argument list; ToString writes the same layout back. AddCopyTo and SpawnDeepCopyTo copy into
 * another database through an id map, and the latter reuses an equivalent existing instance found
 * with ExistingIfcId and DeepEquals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Spatial elements which are not parts of the project structure. E.g. the fire compartment an element is fixed to is usually not part of the spatial decomposition of the building project.
	/// </summary>
	public sealed class IfcExternalSpatialElement : IfcExternalSpatialStructureElement, IIfcSpaceBoundarySelect
	{
		/// <summary>
		/// Assigned only in the private constructor, and included in the content hash, SameContent,
		/// DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<IfcExternalSpatialElementTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcExternalSpatialElement; }

		/// <summary>
		/// constructor called when adding new instances to the database
		/// </summary>
		public IfcExternalSpatialElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9,
			ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9))
		{
			// Only this constructor registers the instance; the private one leaves that to its
			// caller, so the probe built in SpawnDeepCopyTo never enters a database.
			AddToDatabase();
		}

		IfcExternalSpatialElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, contentHash)
		{
			// The content hash goes to the base constructor together with the inherited
			// attributes; only PredefinedType is stored by this class.
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// spawn a new instance with a fresh id and add it to the database
		/// </summary>
		public static IfcExternalSpatialElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9)
		{
			// Keeps GlobalIds unique within one database: a GUID that already maps to an id is
			// rejected before any instance is built.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcExternalSpatialElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, so with a highest id of 41 the element
			// gets 42.
			return new IfcExternalSpatialElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9);
		}

		/// <summary>
		/// Index 0 of data is not read; the GUID arrives already parsed as globalId_1. A failed
		/// attribute does not stop parsing: it is logged, replaced by a Null entry and turns
		/// success false, and an object is still returned.
		/// </summary>
		public static (bool, IfcBase) TryExternalSpatialElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string arg;
			// Missing trailing arguments are read as "$", so a list of 5 entries yields "$" for
			// indices 5 to 8.
			arg = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> longName_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				longName_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcExternalSpatialElementTypeEnum> from " + arg);
				// For the enum the fallback is a Null entry holding
				// IfcExternalSpatialElementTypeEnum.NULL.
				predefinedType_9 = new Entry<IfcExternalSpatialElementTypeEnum>(DataEntry.Null, IfcExternalSpatialElementTypeEnum.NULL);
			}
			// Built through the public constructor, so the object is hashed and added to the
			// database even when success is false.
			return (success, new IfcExternalSpatialElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Name, Description, ObjectType and LongName are written through SelectToIfcString
			// with the database, while id references and the enum use plain ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALSPATIALELEMENT("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
						+ ImportIO.ToIfcString(OwnerHistory) + ","
						+ ImportIO.SelectToIfcString(Name, Database) + "," // IfcLabel
						+ ImportIO.SelectToIfcString(Description, Database) + "," // IfcText
						+ ImportIO.SelectToIfcString(ObjectType, Database) + "," // IfcLabel
						+ ImportIO.ToIfcString(ObjectPlacement) + ","
						+ ImportIO.ToIfcString(Representation) + ","
						+ ImportIO.SelectToIfcString(LongName, Database) + "," // IfcLabel
						+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Keeps id, GUID and the other attributes and swaps only placement and representation;
			// a null id becomes a Null entry, otherwise a Value entry. The public constructor
			// recomputes the content hash and calls AddToDatabase.
			return new IfcExternalSpatialElement(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), LongName, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum, so this class adds no references beyond the inherited
			// ones.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-valued attribute is translated through map; GlobalId and PredefinedType are
			// carried over unchanged.
			IfcId ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> longName_8 = LongName.IfcIdCopy(map);
			new IfcExternalSpatialElement(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// The map lookup also stops repeated work when several entities reference this one.
			if (!map.ContainsKey(IfcId)) // not already copied, this is also precondition
			{
				// Referenced entities are spawned into the target first, so their target ids are
				// known before the hash and the candidate search.
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> longName_8 = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The source GUID is reused unless the target already holds it, in which case the
				// target makes a fresh one.
				QGuid clone_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, PredefinedType);
				// The probe has a null database and a Null id and comes from the private
				// constructor, so it is never registered; it only serves as the key for
				// ExistingIfcId.
				IEnumerable<IfcId> candidates = target.ExistingIfcId(new IfcExternalSpatialElement(null, IfcId.Null, clone_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, PredefinedType, contentHash));
				if (candidates != null)
				{
					// Candidates are tried in ascending id order, so the lowest-numbered
					// deep-equal match is chosen.
					foreach (IfcId candidateId in candidates.OrderBy(x => x.Id))
					{
						IfcExternalSpatialElement candidate = (IfcExternalSpatialElement)target.GetObject(candidateId);
						// The first candidate that is deep-equal, add-ons included, is mapped to
						// this id and nothing new is created.
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, candidateId);
							return;
						}
					}
				}
				// With no match a new instance takes the next free id and reuses the computed
				// hash; as the private constructor does not register it, AddToDatabase is called
				// explicitly.
				IfcExternalSpatialElement clone = new IfcExternalSpatialElement(target, new IfcId(target.MaxIfcId() + 1), clone_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, PredefinedType, contentHash);
				clone.AddToDatabase();
				map.Add(IfcId, clone.IfcId);
				// Add-ons recorded for this source id are spawned with the clone's id as hook; ids
				// that do not resolve in the source database are skipped.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
				{
					foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, clone.IfcId);
				}
			}
		}

		/// <summary>
		/// This entity does nothing when spawned as another entity's add-on, matching AddOnTo,
		/// which reports no hook targets.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			// Identity attributes must match first; the remaining attributes are then checked by
			// SameContent.
			if (item != null && item is IfcExternalSpatialElement x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
				return SameContent(x);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// Compares exactly the attributes fed to ComputeContentHash; entries are compared with
			// ==, so references must point to the same ids, not merely equal content.
			if (item != null && item is IfcExternalSpatialElement x && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && LongName == x.LongName && PredefinedType == x.PredefinedType)
				return true;
			return false;
		}

		/// <summary>
		/// Covers the same attributes as SameContent, so instances that SameContent accepts always
		/// hash equal.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9)
		{
			Crc32 c = new Crc32();
			c.Add(name_3);
			c.Add(description_4);
			c.Add(objectType_5);
			c.Add(objectPlacement_6);
			c.Add(representation_7);
			c.Add(longName_8);
			// The entry state byte is always added but the enum byte only for a Value entry, so
			// every Null entry hashes the same whatever enum it stores.
			c.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				c.Add((byte)predefinedType_9.Value);
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, AddDeepHash follows references into the database, so the hash
		/// reflects referenced content rather than ids, and the add-on set for this id is mixed in.
		/// GlobalId and OwnerHistory are left out, so copies with different GUIDs can hash equal.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 h = new Crc32();
			h.AddDeepHash(Database, Name, addOns);
			h.AddDeepHash(Database, Description, addOns);
			h.AddDeepHash(Database, ObjectType, addOns);
			h.AddDeepHash(Database, ObjectPlacement, addOns);
			h.AddDeepHash(Database, Representation, addOns);
			h.AddDeepHash(Database, LongName, addOns);
			h.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				h.Add((byte)PredefinedType.Value);
			List<IfcId> addOnList = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
			return h.Inverse;
		}

		/// <summary>
		/// Checks the same attributes as DeepHash in the same order, returning at the first
		/// difference; PredefinedType is compared directly.
		/// </summary>
		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcExternalSpatialElement)) return false;
			IfcExternalSpatialElement other = item as IfcExternalSpatialElement;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, other.Database, other.LongName, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			// Each side looks up its add-ons in its own map under its own id; a missing map or
			// entry passes a null list to the set comparison.
			List<IfcId> addOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
			List<IfcId> otherAddOnList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> k) ? k : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList, thisAddOns, other.Database, otherAddOnList, itemAddOns, true)) return false;
			return true;
		}

		// IfcSpaceBoundarySelect ----------------------------------------------

		public IEnumerable<IfcRelSpaceBoundary> BoundedBy
		{
			get
			{
				// Each call scans every IfcRelSpaceBoundary in the database, so cost grows with
				// their count; only relations whose RelatingSpace holds a value equal to this id
				// are kept.
				return Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary).Select(x => (IfcRelSpaceBoundary)x).Where(x => (x.RelatingSpace.Data == DataEntry.Value) && (x.RelatingSpace.Value == IfcId));
			}
		}
	}
}
