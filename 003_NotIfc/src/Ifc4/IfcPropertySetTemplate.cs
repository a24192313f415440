/*
 * Holds a property set template entity: its template type, the entity it applies to and a list of
 * property template ids, on top of the fields the base class keeps. Instances are built by the
 * public constructor, which registers itself in the database; by Spawn, which picks a fresh id; or
 * by parsing a list of field strings. The copy paths rebuild the entity in another database with
 * every reference translated through an id map. The deep copy first copies referenced entities,
 * then reuses an existing deep-equal entity in the target or creates a new one. CRC32 content and
 * deep hashes back those lookups and comparisons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace NotIfc.Ifc4
{
	// GENERATED
	public sealed class IfcPropertySetTemplate : IfcPropertyTemplateDefinition
	{
		/// <summary>
		/// The code reads Value only after checking that Data is DataEntry.Value; any other Data
		/// state means no value is present.
		/// </summary>
		public readonly Entry<IfcPropertySetTemplateTypeEnum> TemplateType;
		public readonly Entry<IfcId> ApplicableEntity;
		/// <summary>
		/// Compared and hashed through the ExpressSet helpers, not element by element in this
		/// class.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> HasPropertyTemplates;

		// GENERATED not IList but ReadOnlyCollection<IfcId>

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPropertySetTemplate;
		}

		// GENERATED constructor
		public IfcPropertySetTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7, ComputeContentHash(name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7))
		{
			// Only this public constructor registers the object, so each object built through it
			// enters the given database at once.
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields without registering, so the object can serve as a detached lookup
		/// probe, or be registered explicitly after creation as SpawnDeepCopyTo does.
		/// </summary>
		private IfcPropertySetTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			this.TemplateType = templateType_5;
			this.ApplicableEntity = applicableEntity_6;
			this.HasPropertyTemplates = hasPropertyTemplates_7;
		}

		/// <summary>Static constructor to spawn IfcPropertySetTemplate from database</summary>
		public static IfcPropertySetTemplate Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
		{
			// The guid must not already be in the database; Spawn throws rather than reuse an
			// entity. The new id is MaxIfcId()+1, so a highest id of 120 gives 121.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcPropertySetTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcPropertySetTemplate(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7);
		}

		// GENERATED FromIfcString
		public static (bool, IfcBase) TryPropertySetTemplateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var allOk = true;

			// Field 0 of data is not read here because the global id arrives already parsed as
			// globalId_1. An index past the end is read as "$", so a four-item list gives "$" for
			// indexes 4, 5 and 6. When a field fails to parse, an error is logged, allOk is
			// cleared and a Null entry is substituted, and parsing carries on with the next field.
			var s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if(!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(s, out name_3))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(s, out description_4))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (4 < data.Count) ? data[4] : "$";
			Entry<IfcPropertySetTemplateTypeEnum> templateType_5;
			if(!ImportIO.TryFromIfcString(s, out templateType_5))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcPropertySetTemplateTypeEnum> from " + s);
				// The enum fallback uses the NULL member with Null data.
				templateType_5 = new Entry<IfcPropertySetTemplateTypeEnum>(DataEntry.Null, IfcPropertySetTemplateTypeEnum.NULL);
			}

			s = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> applicableEntity_6;
			if(!ImportIO.TryFromIfcString(s, out applicableEntity_6))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				applicableEntity_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (6 < data.Count) ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7;
			if(!ImportIO.TryFromIfcString(s, out hasPropertyTemplates_7)) // GENERATED class ReadOnlyCollection<>
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySetTemplate " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The fallback holds an empty collection, not null.
				hasPropertyTemplates_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// The entity is built and registered even when allOk is false; the caller receives the
			// flag beside it.
			return (allOk, new IfcPropertySetTemplate(database, id, globalId_1, ownerHistory_2, name_3, description_4, templateType_5, applicableEntity_6, hasPropertyTemplates_7));
		}

		// GENERATED ToIfcString
		public override string ToString()
		{
			// Writes the fields in the order they are parsed, with GlobalId first. Name,
			// Description and ApplicableEntity are formatted through SelectToIfcString with the
			// database, while OwnerHistory and HasPropertyTemplates use plain ToIfcString.
			return this.IfcId.ToIfcString() + "= IFCPROPERTYSETTEMPLATE(" + GlobalId.ToIfcString() + "," +
							OwnerHistory.ToIfcString() + "," +
							Name.SelectToIfcString(Database) + "," +
							Description.SelectToIfcString(Database) + "," +
							TemplateType.ToIfcString() + "," +
							ApplicableEntity.SelectToIfcString(Database) + "," +
							HasPropertyTemplates.ToIfcString() + ");";
		}

		// GENERATED ReferencedIfcIds
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The ids are yielded lazily: the base class ids first, then ApplicableEntity, then
			// each template id. Entries that are absent or hold a Null id are skipped.
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
			{
				var id = ApplicableEntity;
				if (id.Data == DataEntry.Value && !id.Value.IsNull)
					yield return ApplicableEntity.Value;
			}

			if (HasPropertyTemplates.Data == DataEntry.Value && null != HasPropertyTemplates.Value)
				foreach (var _id in HasPropertyTemplates.Value.Where((IfcId id) => !id.IsNull))
					yield return _id;
		}

		// GENERATED AddCopyTo
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each reference is translated through map, while GlobalId and TemplateType are copied
			// unchanged. The public constructor registers the copy in other.
			var ifcIdCopy = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistoryIfcIdCopy = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> nameIfcIdCopy = Name.IfcIdCopy(map);
			Entry<IfcId> descriptionIfcIdCopy = Description.IfcIdCopy(map);
			Entry<IfcId> applicableEntityIfcIdCopy = ApplicableEntity.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplatesIfcIdCopy = HasPropertyTemplates.IfcIdCopy(map);// GENERATED;
			new IfcPropertySetTemplate(other, ifcIdCopy, GlobalId, ownerHistoryIfcIdCopy, nameIfcIdCopy, descriptionIfcIdCopy, TemplateType, applicableEntityIfcIdCopy, hasPropertyTemplatesIfcIdCopy);
		}

		//GENERATED SpawnDeepCopyTo
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in the map is skipped, so one reached through several references
			// is copied only once.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced entities are copied first, so their target ids are known before the
				// hash and the comparisons below use them.
				var ownerHistoryIfcIdSpawned = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nameIfcIdSpawned = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var descriptionIfcIdSpawned = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableEntityIfcIdSpawned = ApplicableEntity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertyTemplatesIfcIdSpawned = HasPropertyTemplates.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // GENERATED;
				// The original guid is kept unless the target already uses it; in that case the
				// target supplies a new one.
				var guidCopy = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				UInt32 contentHash = ComputeContentHash(nameIfcIdSpawned, descriptionIfcIdSpawned, TemplateType, applicableEntityIfcIdSpawned, hasPropertyTemplatesIfcIdSpawned);
				// A detached probe with a null database and IfcId.Null is handed to ExistingIfcId
				// to find candidates; the probe is never registered.
				IEnumerable<IfcId> existingIfcIds = target.ExistingIfcId(new IfcPropertySetTemplate(null, IfcId.Null, guidCopy, ownerHistoryIfcIdSpawned, nameIfcIdSpawned, descriptionIfcIdSpawned, TemplateType, applicableEntityIfcIdSpawned, hasPropertyTemplatesIfcIdSpawned, contentHash));
				if (null != existingIfcIds)
					foreach (var id in existingIfcIds.OrderBy((IfcId x) => x.Id))
					{
						var other = (IfcPropertySetTemplate)target.GetObject(id);
						if (DeepEquals(thisAddOns, other, targetAddOns))
						{
							map.Add(this.IfcId, id);
							return;
						}
					}

				// With no match, a new entity takes id MaxIfcId()+1 and must be registered
				// explicitly because the private constructor does not register it. It is then
				// mapped, and the source entity's add-ons are copied onto the new id.
				IfcPropertySetTemplate spawned = new IfcPropertySetTemplate(target, new IfcId(target.MaxIfcId() + 1), guidCopy, ownerHistoryIfcIdSpawned, nameIfcIdSpawned, descriptionIfcIdSpawned, TemplateType, applicableEntityIfcIdSpawned, hasPropertyTemplatesIfcIdSpawned, contentHash);
				spawned.AddToDatabase();
				map.Add(this.IfcId, spawned.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
					if (null != addOns)
						foreach (var i in addOns.Select((id) => Database.GetObject(id)).Where((x) => null != x))
							i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
			}
		}

		// GENERATED SpawnAddOnTo
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId /* owner */)
		{
		}

		// GENERATED SameData
		public override bool SameData(IIfcBase item)
		{
			// Adds GlobalId and OwnerHistory to the content comparison; neither field is part of
			// SameContent or the content hash.
			if (item is IfcPropertySetTemplate other)
				if (GlobalId == other.GlobalId)
					if (OwnerHistory == other.OwnerHistory)
						return SameContent(other);
			return false;
		}

		// GENERATED SameContent
		public override bool SameContent(IIfcBase item)
		{
			// All entries except HasPropertyTemplates are compared with ==; the template list goes
			// through the set comparison.
			if (item is IfcPropertySetTemplate other)
				if (Name == other.Name)
					if (Description == other.Description)
						if (TemplateType == other.TemplateType)
							if (ApplicableEntity == other.ApplicableEntity)
								return this.HasPropertyTemplates.ContentEqualsExpressSet(other.HasPropertyTemplates);

			return false;
		}

		// GENERATED ComputeContentHash
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcPropertySetTemplateTypeEnum> templateType_5, Entry<IfcId> applicableEntity_6, Entry<ReadOnlyCollection<IfcId>> hasPropertyTemplates_7)
		{
			// Hashes the same fields SameContent compares, so entities that differ only in guid or
			// owner history get the same hash.
			var crc32 = new Crc32(); // GENERATED name
			crc32.Add(name_3);
			crc32.Add(description_4);
			// The Data byte is always added, and the enum byte only when a value is present, so an
			// absent template type adds nothing beyond its Data state.
			crc32.Add((byte)templateType_5.Data);
			if (templateType_5.Data == DataEntry.Value)
				crc32.Add((byte)templateType_5.Value);
			crc32.Add(applicableEntity_6);
			crc32.AddExpressSet(hasPropertyTemplates_7);
			return crc32.Inverse;
		}

		// GENERATED AddOnTo
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		// GENERATED DeepHash
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			// Hashes the referenced entities through the database instead of their raw ids, then
			// adds a hash of this entity's own add-on list, or of null when addOns has no entry
			// for it.
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.Add((byte)TemplateType.Data);
			if (TemplateType.Data == DataEntry.Value)
				crc32.Add((byte)TemplateType.Value);
			crc32.AddDeepHash(Database, ApplicableEntity, addOns);
			crc32.AddDeepHashExpressSet(Database, HasPropertyTemplates, addOns);
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (null != addOns && addOns.TryGetValue(this.IfcId, out List<IfcId> myAddOns)) ? myAddOns : null, addOns, true));
			return crc32.Inverse;
		}

		// GENERATED DeepEquals
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			// Compares field by field across the two databases and returns false at the first
			// mismatch. TemplateType is compared directly since it holds no reference, and the two
			// add-on lists are compared last.
			if (item == null) return false;
			if (item is IfcPropertySetTemplate other)
			{
				if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
				if (TemplateType != other.TemplateType) return false;
				if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableEntity, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableEntity, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertyTemplates, thisAddOns, other.Database, other.HasPropertyTemplates, itemAddOns)) return false;
				return 
					 SharedDeepComparison.DeepEqualsExpressSet(Database, (null != thisAddOns && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisMyAddOns)) ? thisMyAddOns : null, thisAddOns, 
					other.Database, (null != itemAddOns && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemMyAddOns)) ? itemMyAddOns : null, itemAddOns, 
					 true)
					;
			}
			return false;
		}

		/// <summary>Collection of relationships between this template and instances which it specifies</summary>
		public IEnumerable<IfcRelDefinesByTemplate> Defines
		{
			// Scans every IfcRelDefinesByTemplate in the database on each enumeration. The query
			// is lazy, so it reflects the database as it stands when it is enumerated.
			get { return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByTemplate).Select(x => (IfcRelDefinesByTemplate)x) where x.RelatingTemplate.Data == DataEntry.Value && x.RelatingTemplate.Value == this.IfcId select x; }
		}
	}
}
