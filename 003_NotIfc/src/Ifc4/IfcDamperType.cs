/*
 * Models a damper type entity with one optional predefined-type field on top of the attributes it
 * passes to IfcFlowControllerType, and registers each instance in an IfcDatabase. Instances come
 * from the public constructor, from Spawn (a new id one above the current maximum) or from parsing
 * the attribute strings of a STEP line, and ToString writes them back in the same attribute order.
 * AddCopyTo and SpawnDeepCopyTo move an instance into another database through an id map; the deep
 * copy reuses an equal entity already in the target when it finds one. Equality and hashing come
 * in a shallow form (SameData, SameContent, ComputeContentHash) and a deep form (DeepHash,
 * DeepEquals) that follows referenced entities and add-ons.
 */
using Obtevia;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
	public sealed class IfcDamperType : IfcFlowControllerType
	{
		/// <summary>
		/// The Entry pairs a DataEntry flag with a Value; Value only counts for hashing when the
		/// flag is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcDamperTypeEnum> PredefinedType; // OPTIONAL
		
		public override IfcClassId ClassId() { return IfcClassId.IfcDamperType; }
		
		/// <summary>
		/// Computes the content hash from the content fields, leaving out GlobalId and
		/// OwnerHistory, and then registers the object, so every object built through this
		/// constructor ends up in its database.
		/// </summary>
		public IfcDamperType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDamperTypeEnum> predefinedType_10) // BASE
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the private constructor body has set PredefinedType, so the object is
			// complete when the database receives it.
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes a precomputed hash and does not register the object, which lets SpawnDeepCopyTo
		/// build a throwaway probe with a null database.
		/// </summary>
		private IfcDamperType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDamperTypeEnum> predefinedType_10, uint contentHash) // BASE & REDIRECT
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		
		public static IfcDamperType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDamperTypeEnum> predefinedType_10) // SPAWN
		{
			// A GlobalId that is already in the database makes Spawn throw instead of creating a
			// second entity with the same guid.
			var old = db.GetIfcIdForGuid(globalId_1);
			if (old.HasValue) throw new System.Exception("IfcDamperType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum, so a database whose largest id is 41
			// gets 42.
			return new IfcDamperType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		
		/// <summary>
		/// Index 0 of data holds the GlobalId, which arrives already parsed, so parsing starts at
		/// index 1. Each field that fails to parse is logged, replaced by a Null entry and clears
		/// success, but the object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryDamperTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// A missing trailing item reads as "$", the STEP unset marker; with data.Count of 3,
			// indices 3 to 9 all become "$" instead of causing an index error.
			var owp = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(owp, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + owp); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var op = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(op, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + op); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var rp = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(rp, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + rp); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var sp = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(sp, out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sp); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var tp = 5 < data.Count ? data[5] : "$";
			// Collection fields fall back to an empty collection rather than a null one.
			if (!ImportIO.TryFromIfcString(tp, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + tp); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			var up = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(up, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + up); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			var vp = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(vp, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + vp); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var wp = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(wp, out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + wp); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			var xp = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(xp, out Entry<IfcDamperTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDamperType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDamperTypeEnum> from " + xp); predefinedType_10 = new Entry<IfcDamperTypeEnum>(DataEntry.Null, IfcDamperTypeEnum.NULL); }
			return (success, new IfcDamperType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		
		/// <summary>
		/// Fields are written in the same order the parser reads them; the fields written through
		/// SelectToIfcString also take the Database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCDAMPERTYPE("
			 + global::ImportIO.ToIfcString(GlobalId) + ","
			 + ImportIO.ToIfcString(OwnerHistory) + ","
			 + ImportIO.SelectToIfcString(Name, Database) + ","
			 + ImportIO.SelectToIfcString(Description, Database) + ","
			 + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
			 + ImportIO.ToIfcString(HasPropertySets) + ","
			 + ImportIO.ToIfcString(RepresentationMaps) + ","
			 + ImportIO.SelectToIfcString(Tag, Database) + ","
			 + ImportIO.SelectToIfcString(ElementType, Database) + ","
			 + ImportIO.ToIfcString(PredefinedType) + ");";
		}
		
		/// <summary>
		/// PredefinedType is an enum and not a reference, so no ids are added to the base list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		
		/// <summary>
		/// Remaps every referencing field through map and keeps GlobalId and PredefinedType as they
		/// are; the public constructor then registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var owp = OwnerHistory.IfcIdCopy(map);
			var op = Name.IfcIdCopy(map);
			var rp = Description.IfcIdCopy(map);
			var sp = ApplicableOccurrence.IfcIdCopy(map);
			var tp = HasPropertySets.IfcIdCopy(map);
			var up = RepresentationMaps.IfcIdCopy(map);
			var vp = Tag.IfcIdCopy(map);
			var wp = ElementType.IfcIdCopy(map);
			new IfcDamperType(other, id, GlobalId, owp, op, rp, sp, tp, up, vp, wp, PredefinedType);
		}
		
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in map has been copied or matched before, so this return stops
			// repeated work and recursion through shared references.
			if (map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned into the target first, so their target ids are known
			// before this entity is built.
			var owp = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var op = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var rp = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var sp = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var tp = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var up = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var vp = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var wp = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// A guid that is already in the target gets a freshly spawned guid in its place.
			var gd = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			// The hash is computed over the target-side ids so it can match entities that already
			// live in the target.
			var ch = ComputeContentHash(op, rp, sp, tp, up, vp, wp, PredefinedType);
			// The probe has a null database and a Null id and is never registered; it serves only
			// for the lookup of candidates.
			var all = target.ExistingIfcId(new IfcDamperType(null, IfcId.Null, gd, owp, op, rp, sp, tp, up, vp, wp, PredefinedType, ch));
			// Candidates are checked in ascending id order; the first one that is deeply equal is
			// mapped and reused, and nothing new is added.
			if (all != null) foreach (var i in all.OrderBy(x => x.Id)) { var e = (IfcDamperType)target.GetObject(i); if (DeepEquals(thisAddOns, e, targetAddOns, false)) { map.Add(IfcId, i); return; } }
			// The private constructor does not register, so AddToDatabase must be called
			// explicitly here.
			var copy = new IfcDamperType(target, new IfcId(target.MaxIfcId()+1), gd, owp, op, rp, sp, tp, up, vp, wp, PredefinedType, ch);
			copy.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, so add-ons that point back
			// at this entity find its target id.
			map.Add(IfcId, copy.IfcId);
			// Only add-on ids that resolve to an object in the source database are spawned onto
			// the copy.
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list) && list != null) foreach (var b in list.Select(id => Database.GetObject(id)).Where(x => x != null)) b.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
		}
		
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// IfcDamperType does not have add ons
		}
		
		/// <summary>
		/// Unlike SameContent, this also requires the same GlobalId and OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var e = item as IfcDamperType;
			if (e == null) return false;
			if (!(GlobalId == e.GlobalId)) return false;
			if (!(OwnerHistory == e.OwnerHistory)) return false;
			return SameContent(e);
		}
		
		/// <summary>
		/// Compares the same fields that ComputeContentHash hashes, with HasPropertySets through
		/// the ExpressSet variant in both places, so equal content also gives equal hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var e = item as IfcDamperType;
			if (e == null) return false;
			if (!(Name == e.Name)) return false;
			if (!(Description == e.Description)) return false;
			if (!(ApplicableOccurrence == e.ApplicableOccurrence)) return false;
			if (!HasPropertySets.ContentEqualsExpressSet(e.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(e.RepresentationMaps)) return false;
			if (!(Tag == e.Tag)) return false;
			if (!(ElementType == e.ElementType)) return false;
			if (!(PredefinedType == e.PredefinedType)) return false;
			return true;
		}
		
		/// <summary>
		/// Covers exactly the fields compared by SameContent, so entities with the same content
		/// land on the same hash in ExistingIfcId lookups.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDamperTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The flag byte goes in first and the value byte only when a value is present, so two
			// unset entries hash alike whatever their Value holds.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}
		
		/// <summary>
		/// No ids are yielded, as IfcDamperType is never an add-on of another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() // a colleciton of all IfcIds to which I am added as an add on
		{
			yield break;
		}
		
		/// <summary>
		/// Follows each referenced entity through Database instead of hashing raw ids, so equal
		/// structures in different databases hash alike; it then adds the deep hash of this
		/// entity's own add-ons.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// A null addOns map or a missing entry both lead to a null list being hashed.
			var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
			crc.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
			return crc.Inverse;
		}
		
		/// <summary>
		/// Checks the same fields in the same order as DeepHash, resolving references in each
		/// entity's own database, then compares the two add-on lists as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var oi= item as IfcDamperType;
			if (oi == null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, oi.Database, oi.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, oi.Database, oi.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, oi.Database, oi.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, oi.Database, oi.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, oi.Database, oi.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, oi.Database, oi.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, oi.Database, oi.ElementType, itemAddOns)) return false;
			// The enum entry is compared directly, with no database lookup.
			if (!(PredefinedType == oi.PredefinedType)) return false;
			var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(oi.IfcId, out List<IfcId> y) ? y : null;
			if (!Database.DeepEqualsExpressSet(myAddOns, thisAddOns, oi.Database, otherAddOns, itemAddOns, true)) return false;
			return true;
		}
	} // IfcDamperType
} // NotIfc.Ifc4
