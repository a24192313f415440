/*
 * Stores one link between a person and an organization as three reference entries held in an
 * IfcDatabase: the person, the organization and an optional list of roles. It also reads, writes,
 * deduplicates and copies that link. Construction fixes a content hash over the three entries, and
 * the database uses that hash to find candidate duplicates. Spawn and SpawnDeepCopyTo build a
 * throwaway probe with that hash and reuse a match before creating an entity at the next free id.
 * Parsing always returns an entity, flagged invalid when a field fails. The copy and
 * deep-comparison methods follow references through a shared old-to-new id map and through per-id
 * add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
	/// <summary>
	/// An IfcPersonAndOrganization is an assignment of the identification of a person to work for an organization, and relates to the different roles the person plays in relation to that (usually external) organization. It defines the association of a person to an organization together with their defined roles. In addition the time interaval for which the person works for the organization may be defined. The roles give the role as IfcActorRole that is performed as a member of the organization. 
	/// 
	/// HISTORY: New entity in IFC4.
	/// 
	/// EXAMPLE:
	/// @@24 = IFCPERSONANDORGANIZATION(#29,#2,(#12)) ; #29 = IfcPerson of family-name 'Smith', given-name 'Fred'. #2 = IfcOrganization with the name 'Construction Unlimited'. #12 = IfcActorRole with Role = SUPPLIER, UserDefinedRole='Masonry'. Therefore Fred, Dr. Smith, is working for Construction Unlimited to complete the masonry works for a given project. 
	/// </summary>
	// partial class IfcPersonAndOrganization : IfcActorSelect
	public sealed class IfcPersonAndOrganization : IfcBase, IIfcActorSelect, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
	{
		//ENTITY
		// ThePerson	:	IfcPerson;
		public readonly Entry<IfcId> ThePerson;
		// TheOrganization	:	IfcOrganization;
		public readonly Entry<IfcId> TheOrganization;
		// Roles	:	OPTIONAL LIST [1:?] OF IfcActorRole;
		public readonly Entry<ReadOnlyCollection<IfcId>> Roles;

		public override IfcClassId ClassId() { return IfcClassId.IfcPersonAndOrganization; }


		/// <summary>
		/// Chains to the private constructor with a freshly computed hash and then registers the
		/// instance. Every object built this way therefore lands in the database, including those
		/// made by parsing and AddCopyTo.
		/// </summary>
		public IfcPersonAndOrganization(IfcDatabase database, IfcId id, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3) 
		: this(database, id, thePerson_1, theOrganization_2, roles_3, ComputeContentHash(thePerson_1, theOrganization_2, roles_3))
		{ AddToDatabase(); }
		/// <summary>
		/// This constructor does not register the instance. That lets Spawn build probes with a
		/// null database and IfcId.Null, and add real instances only after choosing an id. The hash
		/// must come from ComputeContentHash over these same entries, or duplicate lookup cannot
		/// find it.
		/// </summary>
		private IfcPersonAndOrganization(IfcDatabase database, IfcId id, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3, uint contentHash) : base(database, id, contentHash)
		{
			ThePerson = thePerson_1;
			TheOrganization = theOrganization_2;
			Roles = roles_3;
		}


		/// <summary>
		/// Repeated calls with identical entries return one shared object instead of piling up
		/// duplicates.
		/// </summary>
		public static IfcPersonAndOrganization Spawn(IfcDatabase db, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3)
		{
			uint contentHash = ComputeContentHash(thePerson_1, theOrganization_2, roles_3);
			// The probe carries only hash and content for ExistingIfcId to match; it never enters
			// the database.
			var existing = db.ExistingIfcId(new IfcPersonAndOrganization(null, IfcId.Null, thePerson_1, theOrganization_2, roles_3, contentHash));
			// When several entities match, the lowest id wins: matches 17 and 9 return 9.
			if (existing != null)
				return (IfcPersonAndOrganization)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The new id is one past the current maximum, so a maximum of 41 gives 42.
			// AddToDatabase runs once, on the next line.
			var s = new IfcPersonAndOrganization(db, new IfcId(db.MaxIfcId() + 1), thePerson_1, theOrganization_2, roles_3, contentHash);
			s.AddToDatabase();
			return s;
		}
		/// <summary>
		/// Fields are read by position, and any position past data.Count is taken as "$". A record
		/// with only two values therefore reads Roles as unset. A failed field is logged, replaced
		/// by a Null entry (an empty id collection for Roles) and clears isValid, but the entity is
		/// still built and registered.
		/// </summary>
		public static (bool isValid, IfcBase entity) TryPersonAndOrganizationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string s;
			bool isValid = true;
			//0 : IfcPerson;
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> thePerson_1))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPersonAndOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				thePerson_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//1 : IfcOrganization;
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> theOrganization_2))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPersonAndOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
				theOrganization_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			//2 : OPTIONAL LIST [1:?] OF IfcActorRole;
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> roles_3))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, $"IfcPersonAndOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				roles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (isValid, new IfcPersonAndOrganization(database, id, thePerson_1, theOrganization_2, roles_3));
		}
		/// <summary>
		/// Writes the id, the entity keyword and the three entries in the same order the parser
		/// reads them.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCPERSONANDORGANIZATION("
				+ ImportIO.ToIfcString(ThePerson) + ","
				+ ImportIO.ToIfcString(TheOrganization) + ","
				+ ImportIO.ToIfcString(Roles) + ");";
		}

		/// <summary>
		/// Yields references in field order: person, organization, then roles. Entries whose Data
		/// is not Value, null ids and a null roles list add nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (ThePerson.Data == DataEntry.Value) {
				IfcId tempId = ThePerson.Value;
				if(!tempId.IsNull) yield return ThePerson.Value;
			}
			if (TheOrganization.Data == DataEntry.Value) {
				IfcId tempId = TheOrganization.Value;
				if(!tempId.IsNull) yield return TheOrganization.Value;
			}
			if (Roles.Data == DataEntry.Value && Roles.Value != null) {
				foreach (var id in Roles.Value.Where(id=>!id.IsNull))
					yield return id;
			}
		}




		/// <summary>
		/// Every id, including this entity's own, is translated through map, and the public
		/// constructor registers the result in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var thePerson_1 = ThePerson.IfcIdCopy(map);
			var theOrganization_2 = TheOrganization.IfcIdCopy(map);
			var roles_3 = Roles.IfcIdCopy(map);
			new IfcPersonAndOrganization(other, id, thePerson_1, theOrganization_2, roles_3);
		}

		/// <summary>
		/// An id already present in map is skipped, so a shared entity reached twice is copied
		/// once.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId)) {
				// References are spawned first, so the hash and probe below are built from
				// target-side ids.
				var thePerson_1 = ThePerson.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var theOrganization_2 = TheOrganization.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var roles_3 = Roles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(thePerson_1, theOrganization_2, roles_3);
				var existing = target.ExistingIfcId(new IfcPersonAndOrganization(null, IfcId.Null, thePerson_1, theOrganization_2, roles_3, contentHash));
				if (existing != null) {
					// Candidates are tried from the lowest id. A matching hash is not enough:
					// DeepEquals must also agree, and the first match is mapped instead of
					// creating an entity. In that case this entity's add-ons are not spawned.
					foreach (var existingId in existing.OrderBy(x => x.Id)) {
						var existingEntity = (IfcPersonAndOrganization)target.GetObject(existingId);
						if (!DeepEquals(thisAddOns, existingEntity, targetAddOns, false)) continue;
						map.Add(IfcId, existingId);
						return;
					}
				}
				// No equal entity exists, so one is created at target.MaxIfcId()+1 and mapped
				// before its add-ons are spawned with the new id as hookId.
				var s = new IfcPersonAndOrganization(target, new IfcId(target.MaxIfcId() + 1), thePerson_1, theOrganization_2, roles_3, contentHash);
				s.AddToDatabase();
				map.Add(IfcId, s.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
					if(addOns != null && 0 < addOns.Count)
						foreach (var item in addOns.Select(id=>Database.GetObject(id)).Where(x=>x != null))
							item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId);
			}
		}
		/// <summary>
		/// This type never hangs on another entity, so spawning it as an add-on does nothing;
		/// AddOnTo is likewise empty.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{ return SameContent(item); }
		/// <summary>
		/// Person and organization are compared as entries with ==, and roles with ContentEquals.
		/// SameData returns the same answer.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null) {
				var x = item as IfcPersonAndOrganization;
				if (x != null && ThePerson == x.ThePerson && TheOrganization == x.TheOrganization && ImportExtensions.ContentEquals(Roles, x.Roles))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Feeds the entries into a CRC-32 in field order and returns its Inverse. Equal content
		/// must hash equally for duplicate lookup, so a change here or in SameContent must be
		/// matched in the other.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, thePerson_1);
			ImportIO.Add(crc32, theOrganization_2);
			ImportExtensions.Add(crc32, roles_3);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes each field by following its references with addOns, then mixes in the add-on list
		/// stored under this id. That list is null when addOns is null or has no entry for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ThePerson, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TheOrganization, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Roles, addOns);

			List<IfcId> childAddOns;
			childAddOns = (addOns is null || !addOns.TryGetValue(IfcId, out List<IfcId> _childAddOns)) ? null : _childAddOns;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, childAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Returns false for null or another type. Otherwise it compares fields in the order
		/// DeepHash uses, then compares each side's add-on list, each looked up under its own
		/// entity's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcPersonAndOrganization wItem)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ThePerson, thisAddOns, (IfcDataStorage)wItem.Database, wItem.ThePerson, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TheOrganization, thisAddOns, (IfcDataStorage)wItem.Database, wItem.TheOrganization, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Roles, thisAddOns, (IfcDataStorage)wItem.Database, wItem.Roles, itemAddOns)) return false;

			List<IfcId> thisChildAddOns;
			thisChildAddOns = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisChildAddOns)) ? null : _thisChildAddOns;
			List<IfcId> iemChildAddOns;
			iemChildAddOns = (itemAddOns is null || !itemAddOns.TryGetValue(wItem.IfcId, out List<IfcId> _itemChildAddOns)) ? null : _itemChildAddOns;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisChildAddOns, thisAddOns, wItem.Database, iemChildAddOns, itemAddOns, true);
		}
	}
}
