/*
 * Stores a grouped set of physical quantities: a list of quantity references plus optional label
 * references for discrimination, quality and usage, while the IfcPhysicalQuantity base keeps name
 * and description. Construction computes a content hash over all six entries. Spawn and
 * SpawnDeepCopyTo use that hash with a detached probe to reuse an equal entity before creating one
 * at the next free id. Parsing reads six positional fields, logging and nulling any that fail
 * while still registering the entity. HasQuantities goes through the ExpressSet helpers in
 * hashing, shallow comparison, deep hashing and deep comparison alike, so those four stay
 * consistent with one another.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
	/// <summary>
	/// A physical complex quantity is used to group all those quantities together that belong together and must be used as group. A typical example for an IfcPhysicalComplexQuantity is GrossVolume including NetVolume, or a material LayerSet with its thickness values. Predefined Quantities that belong to a complex quantity are in line with the definitions of quantity sets regarding the scope of the quantity. 
	/// 
	/// NOTE  Further examples for complex properties include rectangular bounding boxes with their respective sizes and production information for cladding. 
	/// 
	/// HISTORY: New entity in IFC 2x2
	/// </summary>
	// partial class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
	public sealed class IfcPhysicalComplexQuantity : IfcPhysicalQuantity, IIfcResourceObjectSelect
	{
		//OPTIONAL?
		// Name	:	IfcLabel;
		//OPTIONAL?
		// Description	:	OPTIONAL IfcText;
		//ENTITY
		// HasQuantities	:	LIST [1:?] OF IfcPhysicalQuantity;
		public readonly Entry<ReadOnlyCollection<IfcId>> HasQuantities;
		// Discrimination	:	OPTIONAL IfcLabel;
		public readonly Entry<IfcId> Discrimination;
		// Quality	:	OPTIONAL IfcLabel;
		public readonly Entry<IfcId> Quality;
		// Usage	:	OPTIONAL IfcLabel;
		public readonly Entry<IfcId> Usage;

		public override IfcClassId ClassId() { return IfcClassId.IfcPhysicalComplexQuantity; }


		/// <summary>
		/// Computes the hash from all six entries, passes name and description on to the base
		/// class, and registers the instance through AddToDatabase. Parsing and AddCopyTo rely on
		/// this registration.
		/// </summary>
		public IfcPhysicalComplexQuantity(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6) 
		: this(database, id, name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, ComputeContentHash(name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6))
		{ AddToDatabase(); }
		/// <summary>
		/// This constructor skips registration, which makes detached probes possible and defers
		/// adding the instance until an id is chosen. Name and description reach the base
		/// constructor; the other four entries are stored here.
		/// </summary>
		private IfcPhysicalComplexQuantity(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6, uint contentHash) : base(database, id, name_1, description_2, contentHash)
		{
			HasQuantities = hasQuantities_3;
			Discrimination = discrimination_4;
			Quality = quality_5;
			Usage = usage_6;
		}


		/// <summary>
		/// Returns an already stored entity with equal content if there is one, otherwise adds a
		/// new entity.
		/// </summary>
		public static IfcPhysicalComplexQuantity Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6)
		{
			uint contentHash = ComputeContentHash(name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6);
			// The probe has a null database and IfcId.Null and exists only for ExistingIfcId to
			// match on hash and content.
			var existing = db.ExistingIfcId(new IfcPhysicalComplexQuantity(null, IfcId.Null, name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, contentHash));
			// Among several matches the smallest id is returned, so matches 30 and 12 give 12.
			if (existing != null)
				return (IfcPhysicalComplexQuantity)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The id is taken as MaxIfcId()+1, so a maximum of 99 gives 100. AddToDatabase is then
			// called exactly once.
			var s = new IfcPhysicalComplexQuantity(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, contentHash);
			s.AddToDatabase();
			return s;
		}
		/// <summary>
		/// Six fields are read in order, and positions past data.Count are treated as "$". With
		/// only three values, Discrimination, Quality and Usage are read from "$". Any parse
		/// failure is logged as a warning, sets isValid to false and substitutes a Null entry (an
		/// empty id collection for HasQuantities). The entity is still constructed and registered.
		/// </summary>
		public static (bool isValid, IfcBase entity) TryPhysicalComplexQuantityFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string s;
			bool isValid = true;
			//0 : IfcLabel;
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPhysicalComplexQuantity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//1 : OPTIONAL IfcText;
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPhysicalComplexQuantity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//2 : LIST [1:?] OF IfcPhysicalQuantity;
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasQuantities_3))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPhysicalComplexQuantity {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				hasQuantities_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			//3 : OPTIONAL IfcLabel;
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> discrimination_4))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPhysicalComplexQuantity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				discrimination_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//4 : OPTIONAL IfcLabel;
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> quality_5))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPhysicalComplexQuantity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				quality_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//5 : OPTIONAL IfcLabel;
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_6))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPhysicalComplexQuantity {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				usage_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (isValid, new IfcPhysicalComplexQuantity(database, id, name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6));
		}
		/// <summary>
		/// The label fields go through SelectToIfcString with Database, while the quantity list
		/// uses plain ToIfcString. Output order matches parse order.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCPHYSICALCOMPLEXQUANTITY("
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.ToIfcString(HasQuantities) + ","
				+ ImportIO.SelectToIfcString(Discrimination, Database) + ","
				+ ImportIO.SelectToIfcString(Quality, Database) + ","
				+ ImportIO.SelectToIfcString(Usage, Database) + ");";
		}

		/// <summary>
		/// Base references (Name, then Description) come first, followed by each non-null quantity
		/// id and then the three labels. Unset entries, null ids and a null list are skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (HasQuantities.Data == DataEntry.Value && HasQuantities.Value != null) {
				foreach (var id in HasQuantities.Value.Where(id=>!id.IsNull))
					yield return id;
			}
			if (Discrimination.Data == DataEntry.Value) {
				IfcId tempId = Discrimination.Value;
				if(!tempId.IsNull) yield return Discrimination.Value;
			}
			if (Quality.Data == DataEntry.Value) {
				IfcId tempId = Quality.Value;
				if(!tempId.IsNull) yield return Quality.Value;
			}
			if (Usage.Data == DataEntry.Value) {
				IfcId tempId = Usage.Value;
				if(!tempId.IsNull) yield return Usage.Value;
			}
		}




		/// <summary>
		/// Maps this entity's id and all six reference entries through map, then constructs the
		/// copy, which registers itself in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var hasQuantities_3 = HasQuantities.IfcIdCopy(map);
			var discrimination_4 = Discrimination.IfcIdCopy(map);
			var quality_5 = Quality.IfcIdCopy(map);
			var usage_6 = Usage.IfcIdCopy(map);
			new IfcPhysicalComplexQuantity(other, id, name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6);
		}

		/// <summary>
		/// Deep copy into target that reuses an equal existing entity where possible. Entities
		/// already in map are left alone, so shared references are not duplicated.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId)) {
				var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Every reference is spawned before hashing, so the probe compares target-side ids
				// with target-side ids.
				var hasQuantities_3 = HasQuantities.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var discrimination_4 = Discrimination.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var quality_5 = Quality.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var usage_6 = Usage.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6);
				var existing = target.ExistingIfcId(new IfcPhysicalComplexQuantity(null, IfcId.Null, name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, contentHash));
				if (existing != null) {
					// Candidates are walked in ascending id order, and a hash collision is
					// rejected when DeepEquals fails. The first true match is recorded in map and
					// the method returns without spawning add-ons.
					foreach (var existingId in existing.OrderBy(x => x.Id)) {
						var existingEntity = (IfcPhysicalComplexQuantity)target.GetObject(existingId);
						if (!DeepEquals(thisAddOns, existingEntity, targetAddOns, false)) continue;
						map.Add(IfcId, existingId);
						return;
					}
				}
				// Created at one past target's maximum id and recorded in map. Then every add-on
				// listed for this id in thisAddOns, and still found in Database, is spawned with
				// the new id as hookId.
				var s = new IfcPhysicalComplexQuantity(target, new IfcId(target.MaxIfcId() + 1), name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, contentHash);
				s.AddToDatabase();
				map.Add(IfcId, s.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
					if(addOns != null && 0 < addOns.Count)
						foreach (var item in addOns.Select(id=>Database.GetObject(id)).Where(x=>x != null))
							item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId);
			}
		}
		/// <summary>
		/// This type does not attach to other entities as an add-on, so this is empty and AddOnTo
		/// yields nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{ return SameContent(item); }
		/// <summary>
		/// The five single entries are compared with ==, and HasQuantities with
		/// ContentEqualsExpressSet. SameData defers to this method.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null) {
				var x = item as IfcPhysicalComplexQuantity;
				if (x != null && Name == x.Name && Description == x.Description && ImportExtensions.ContentEqualsExpressSet(HasQuantities, x.HasQuantities) && Discrimination == x.Discrimination && Quality == x.Quality && Usage == x.Usage)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Hashes name, description, the quantity list (through AddExpressSet, the counterpart of
		/// the ExpressSet comparison in SameContent), then the three labels, and returns the CRC
		/// Inverse. Reordering the calls or switching helpers changes every hash, and the two
		/// helper choices must stay paired.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_1);
			ImportIO.Add(crc32, description_2);
			ImportExtensions.AddExpressSet(crc32, hasQuantities_3);
			ImportIO.Add(crc32, discrimination_4);
			ImportIO.Add(crc32, quality_5);
			ImportIO.Add(crc32, usage_6);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Deep hash over all fields, with HasQuantities using the ExpressSet variant. It ends with
		/// the add-on list under this id, or null when none is recorded.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasQuantities, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Discrimination, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Quality, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Usage, addOns);

			List<IfcId> childAddOns;
			childAddOns = (addOns is null || !addOns.TryGetValue(IfcId, out List<IfcId> _childAddOns)) ? null : _childAddOns;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, childAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Rejects null and other types, then compares fields in DeepHash order, with the
		/// ExpressSet comparison for HasQuantities. It finishes with the two add-on lists, each
		/// taken from its own side's dictionary under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcPhysicalComplexQuantity wItem)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)wItem.Database, wItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)wItem.Database, wItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasQuantities, thisAddOns, wItem.Database, wItem.HasQuantities, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Discrimination, thisAddOns, (IfcDataStorage)wItem.Database, wItem.Discrimination, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Quality, thisAddOns, (IfcDataStorage)wItem.Database, wItem.Quality, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Usage, thisAddOns, (IfcDataStorage)wItem.Database, wItem.Usage, itemAddOns)) return false;

			List<IfcId> thisChildAddOns;
			thisChildAddOns = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisChildAddOns)) ? null : _thisChildAddOns;
			List<IfcId> iemChildAddOns;
			iemChildAddOns = (itemAddOns is null || !itemAddOns.TryGetValue(wItem.IfcId, out List<IfcId> _itemChildAddOns)) ? null : _itemChildAddOns;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisChildAddOns, thisAddOns, wItem.Database, iemChildAddOns, itemAddOns, true);
		}
	}
}
