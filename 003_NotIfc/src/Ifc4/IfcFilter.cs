// this file has been automatically generated

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Models a product entity with a GlobalId, owner history, six reference attributes kept by the
	/// base and a PredefinedType enum entry. Unlike content-only entities, Spawn never reuses a
	/// match: it rejects a GlobalId the database already holds and always creates and registers a
	/// new object. The parser reads attributes from index 1 onward because the guid is passed in
	/// separately. Content hashing and SameContent cover Name through PredefinedType but not
	/// GlobalId or OwnerHistory, which SameData checks as well. Deep copying reuses a deep-equal
	/// target object or creates one, taking a fresh guid when the target already uses the source's.
	/// </summary>
	public sealed class IfcFilter : IfcFlowTreatmentDevice
	{
		
		///<summary>
		///IfcFilter
		///</summary>
		public readonly Entry<IfcFilterTypeEnum> PredefinedType; // IfcFilterTypeEnum

		public override IfcClassId ClassId() { return IfcClassId.IfcFilter; }

		/// <summary>
		/// The hash leaves out the guid and owner history, so objects differing only in those share
		/// a hash; the constructor also registers the object.
		/// </summary>
		public IfcFilter(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFilterTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }

		/// <summary>
		/// Stores the enum and passes everything else to the base without registering, so it can
		/// build probes with a null database.
		/// </summary>
		private IfcFilter(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFilterTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		public static IfcFilter Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFilterTypeEnum> predefinedType_9)
		{
			// A duplicate guid throws a plain Exception before any id is taken; otherwise the new
			// id is one past the maximum and the public constructor registers it.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcFilter.Spawn : database already contains guid " + globalId_1.IfcGuid);
			var ret = new IfcFilter(db, new IfcId(db.MaxIfcId() + 1),  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
			return ret;
		}

		/// <summary>
		/// data[0] is not read here because the guid arrives as globalId_1; data[1] to data[8] map
		/// to OwnerHistory through PredefinedType. A missing index parses as "$", so with five
		/// strings ObjectPlacement onward comes from "$". A failure clears ok, logs an error and
		/// falls back to a Null entry.
		/// </summary>
		public static (bool, IfcBase) TryFilterFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var ok = true;
			var s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(s, out objectType_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(s, out objectPlacement_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(s, out representation_7)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(s, out tag_8)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (8 < data.Count) ? data[8] : "$";
			Entry<IfcFilterTypeEnum> predefinedType_9;
			if (!ImportIO.TryFromIfcString(s, out predefinedType_9)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcFilter " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcFilterTypeEnum> from " + s);
				// The fallback is a Null entry holding IfcFilterTypeEnum.NULL.
				predefinedType_9 = new Entry<IfcFilterTypeEnum>(DataEntry.Null, IfcFilterTypeEnum.NULL);
			}
			return (ok, new IfcFilter(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Name, Description, ObjectType and Tag are written through SelectToIfcString, which
			// receives the database; the other attributes use ToIfcString. The field order matches
			// the parser.
			return IfcId.ToIfcString() + "= IFCFILTER(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," + 
				ImportIO.SelectToIfcString(Name, Database) + "," + 
				ImportIO.SelectToIfcString(Description, Database) + "," + 
				ImportIO.SelectToIfcString(ObjectType, Database) + "," + 
				ImportIO.ToIfcString(ObjectPlacement) + "," + 
				ImportIO.ToIfcString(Representation) + "," + 
				ImportIO.SelectToIfcString(Tag, Database) + "," + 
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Builds a new object with the same IfcId and guid through the public constructor, so it
		/// is passed to AddToDatabase, replacing only placement and representation. A null id
		/// becomes a Null entry: a null representationId gives Representation with DataEntry.Null.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			var ret = new IfcFilter(Database,
				IfcId,
				GlobalId,
				OwnerHistory,
				Name,
				Description,
				ObjectType,
				new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
				new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
				Tag,
				PredefinedType);
			return ret;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum, so the only references are the ones the base reports.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Keeps GlobalId unchanged, unlike SpawnDeepCopyTo, which may replace it.
			var ifcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			new IfcFilter(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already holds this guid, a new one comes from SpawnGuid; otherwise
				// the source guid is kept.
				var g = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var newContentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
				// The probe carries g, but the hash and lookup ignore the guid, so matching
				// depends on content alone.
				var ids = target.ExistingIfcId(new IfcFilter(null, IfcId.Null, g, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, newContentHash));
				if (null != ids)
					foreach (var id in ids.OrderBy(x => x.Id))
					{
						var candidate = (IfcFilter)target.GetObject(id);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				// no equivalent in target - so we create one
				var copy = new IfcFilter(target, new IfcId(target.MaxIfcId() + 1), g, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, newContentHash);
				// The copy is registered and mapped before add-ons are spawned, so they hook onto
				// the copy's id.
				copy.AddToDatabase();
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) && null != thisAddOnIds)
					foreach (var addOn in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => null != x))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			// Requires equal GlobalId and OwnerHistory before comparing content; any other type or
			// null returns false.
			if (null != item && item is IfcFilter i)
				if (GlobalId == i.GlobalId)
					if (OwnerHistory == i.OwnerHistory)
						return SameContent(i);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (null != item && item is IfcFilter i)
				return
					Name == i.Name &&
					Description == i.Description &&
					ObjectType == i.ObjectType &&
					ObjectPlacement == i.ObjectPlacement &&
					Representation == i.Representation &&
					Tag == i.Tag &&
					PredefinedType == i.PredefinedType;
			return false;
		}

		/// <summary>
		/// Must cover the same attributes as SameContent so that ExistingIfcId lookups find equal
		/// objects.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcFilterTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			// The enum is hashed as its Data byte, plus its value byte only when Data is Value, so
			// two Null entries hash alike whatever value they hold.
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType_9.Value);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Follows the content-hash layout but uses the deep hashes of referenced objects, then
		/// adds the hash of this object's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			// A null addOns or a missing key gives null add-on ids, because `??` is applied before
			// `?:`.
			var addOnIds = addOns?.TryGetValue(IfcId, out var thisAddOnIds) ?? false ? thisAddOnIds : null;
			crc32.Add(Database.DeepHashExpressSet(addOnIds, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Compares each reference by deep equality across the two databases, then the enum, then
		/// both add-on sets; GlobalId and OwnerHistory are not compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (null == item)
				return false;
			if (!(item is IfcFilter i))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, i.Database, i.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns))
				return false;
			if (PredefinedType != i.PredefinedType)
				return false;
			// Each side's add-on list is null when its dictionary is null or has no entry for that
			// id.
			var thisAddOnIds = thisAddOns?.TryGetValue(IfcId, out var a) ?? false ? a : null;
			var itemAddOnIds = itemAddOns?.TryGetValue( i.IfcId, out var b) ?? false ? b : null;
			return Database.DeepEqualsExpressSet(thisAddOnIds, thisAddOns, i.Database, itemAddOnIds, itemAddOns, true);
		}

	} // IfcFilter

} // NotIfc.Ifc4
