/*
 * Holds one organization record of an IfcDatabase: three single id entries (identification, name,
 * description) and two id lists (roles, addresses). Records are made by parsing attribute strings,
 * by Spawn, which reuses a stored record with matching content, or by copying into another
 * database through AddCopyTo or SpawnDeepCopyTo. The content hash from ComputeContentHash is
 * passed to the base constructor, and probe objects carrying it are given to ExistingIfcId to find
 * duplicate candidates. ToString writes the record in the same field order the parser reads.
 * ReferencedIfcIds, DeepHash and DeepEquals follow the referenced ids for comparisons across the
 * graph.
 */
namespace NotIfc.Ifc4
{
	using Obtevia;

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;

	public sealed class IfcOrganization : IfcBase, IIfcActorSelect, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
	{

		/// <summary>
		/// Each Entry pairs a DataEntry state with a value; the methods below only treat the value
		/// as a reference when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcId> Identification;
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		public readonly Entry<ReadOnlyCollection<IfcId>> Roles;
		public readonly Entry<ReadOnlyCollection<IfcId>> Addresses;

		public override IfcClassId ClassId() => IfcClassId.IfcOrganization;

		/// <summary>
		/// Computes the content hash and registers the object with AddToDatabase, without looking
		/// for duplicates; the parser and AddCopyTo use it because they already have the id to use.
		/// </summary>
		public IfcOrganization(IfcDatabase database, IfcId id,
			Entry<IfcId> identification_1,
			Entry<IfcId> name_2,
			Entry<IfcId> description_3,
			Entry<ReadOnlyCollection<IfcId>> roles_4,
			Entry<ReadOnlyCollection<IfcId>> addresses_5) : this(
		   database, id, identification_1, name_2, description_3, roles_4, addresses_5, ComputeContentHash(identification_1, name_2, description_3, roles_4, addresses_5))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object, so Spawn and SpawnDeepCopyTo can build probe objects with
		/// a null database and IfcId.Null purely as lookup keys.
		/// </summary>
		private IfcOrganization(IfcDatabase database, IfcId id,
			Entry<IfcId> identification_1,
			Entry<IfcId> name_2,
			Entry<IfcId> description_3,
			Entry<ReadOnlyCollection<IfcId>> roles_4,
			Entry<ReadOnlyCollection<IfcId>> addresses_5, uint contentHash) : base(database, id, contentHash)
		{
			this.Identification = identification_1;
			this.Name = name_2;
			this.Description = description_3;
			this.Roles = roles_4;
			this.Addresses = addresses_5;
		}

		public static IfcOrganization Spawn(IfcDatabase db,
			Entry<IfcId> identification_1,
			Entry<IfcId> name_2,
			Entry<IfcId> description_3,
			Entry<ReadOnlyCollection<IfcId>> roles_4,
			Entry<ReadOnlyCollection<IfcId>> addresses_5)
		{
			uint hash = ComputeContentHash(identification_1, name_2, description_3, roles_4, addresses_5);
			// The probe is never added; ExistingIfcId returns null when no stored record matches
			// it.
			var ids = db.ExistingIfcId(new IfcOrganization(
		   null, IfcId.Null, identification_1, name_2, description_3, roles_4, addresses_5, hash));
			// When several records match, the lowest id wins, e.g. matches #12 and #7 return #7,
			// so repeated Spawn calls with the same content agree on one record.
			if (ids != null)
				return (IfcOrganization)db.GetObject(new IfcId(
					ids.Select(x => x.Id).Min()));
			// A fresh id is one above the current maximum, e.g. a maximum of 40 gives #41.
			var line = new IfcOrganization(
				db, new IfcId(db.MaxIfcId() + 1),
				identification_1,
				name_2,
				description_3,
				roles_4,
				addresses_5, hash);
			line.AddToDatabase();
			return line;
		}

		/// <summary>
		/// Reads positions 0 to 4 of data in field order, and a missing position is read as "$". A
		/// field that fails to parse is logged, clears success and is replaced by a null entry, so
		/// a record is still built and the caller gets (false, record) rather than nothing.
		/// </summary>
		public static (bool, IfcBase) TryOrganizationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			bool success
			 = true;
			string input;
			input = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> var_identification_1;
			if (!ImportIO.TryFromIfcString(input, out var_identification_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcOrganization " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
				var_identification_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> var_name_2;
			if (!ImportIO.TryFromIfcString(input, out var_name_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcOrganization " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
				var_name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> var_description_3;
			if (!ImportIO.TryFromIfcString(input, out var_description_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcOrganization " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
				var_description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			input = 3 < data.Count ? data[3] : "$";
			Entry<ReadOnlyCollection<IfcId>> var_roles_4;
			if (!ImportIO.TryFromIfcString(input, out var_roles_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcOrganization " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
				// List fields fall back to an empty id collection rather than a null list, so
				// later list code gets a collection to iterate.
				var_roles_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			input = 4 < data.Count ? data[4] : "$";
			Entry<ReadOnlyCollection<IfcId>> var_addresses_5;
			if (!ImportIO.TryFromIfcString(input, out var_addresses_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcOrganization " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input);
				var_addresses_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// Goes through the public constructor, so the parsed record is registered even when
			// success is false.
			return (success, new IfcOrganization(database, id,
				var_identification_1,
				var_name_2,
				var_description_3,
				var_roles_4,
				var_addresses_5));
		}

		/// <summary>
		/// Writes the fields in the same order as the parser's indexes 0 to 4; single entries go
		/// through SelectToIfcString with this record's Database.
		/// </summary>
		public override string ToString()
			 => ImportIO.ToIfcString(IfcId) + "= IFCORGANIZATION("
			+ ImportIO.SelectToIfcString(Identification, Database) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ Roles.ToIfcString() + ","
			+ Addresses.ToIfcString() + ");";

		/// <summary>
		/// Yields ids lazily in field order, skipping unset entries and null ids, including null
		/// ids inside the two lists.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			var mainValue = this;
			if (mainValue.Identification.Data == DataEntry.Value)
			{
				var entry = mainValue.Identification.Value;
				if(!entry.IsNull)
          {					
					yield return mainValue.Identification.Value;
				}
			}
			if (mainValue.Name.Data == DataEntry.Value)
			{
				var entry = mainValue.Name.Value;
				if(!entry.IsNull)
          {					
					yield return mainValue.Name.Value;
				}
			}
			if (mainValue.Description.Data == DataEntry.Value)
			{
				var entry = mainValue.Description.Value;
				if(!entry.IsNull)
          {					
					yield return mainValue.Description.Value;
				}
			}
			if (mainValue.Roles.Data == DataEntry.Value && mainValue.Roles.Value != null)
			{
				foreach (var item in mainValue.Roles.Value.Where(id => !id.IsNull)) 	
				{
					yield return item;
				}
			}
			if (mainValue.Addresses.Data == DataEntry.Value && mainValue.Addresses.Value != null)
			{
				foreach (var item in mainValue.Addresses.Value.Where(id => !id.IsNull)) 	
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Maps this record's id and each referenced id through map, then builds the copy in other
		/// with the public constructor, which registers it there without checking for duplicates.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map); 
			Entry<IfcId> identification_1 = ImportExtensions.IfcIdCopy(Identification, map);
			Entry<IfcId> name_2 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_3 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<ReadOnlyCollection<IfcId>> roles_4 = ImportExtensions.IfcIdCopy(Roles, map);
			Entry<ReadOnlyCollection<IfcId>> addresses_5 = ImportExtensions.IfcIdCopy(Addresses, map);
			new IfcOrganization(other, id, identification_1, name_2, description_3, roles_4, addresses_5);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched, so a second visit during a graph
			// walk does nothing.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entries are translated into target ids first, because the hash and
				// the duplicate check below must compare against target-side ids.
				var t_identification_1  = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
				var t_name_2  = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				var t_description_3  = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				var t_roles_4  = ImportExtensions.IfcIdSpawn(Roles, Database, thisAddOns, target, targetAddOns, map);
				var t_addresses_5  = ImportExtensions.IfcIdSpawn(Addresses, Database, thisAddOns, target, targetAddOns, map);

				uint t_hash =  ComputeContentHash(t_identification_1, t_name_2, t_description_3, t_roles_4, t_addresses_5);
				// Candidates are checked in ascending id order and the first one that DeepEquals
				// accepts, add-ons included, is reused, so the lowest matching id is chosen.
				var ids = target.ExistingIfcId(new IfcOrganization(null, IfcId.Null,
					t_identification_1, t_name_2, t_description_3, t_roles_4, t_addresses_5, t_hash));
				if (ids != null)
					foreach (var id in ids.Select(x => x.Id).OrderBy(x => x))
					{
						var line = (IfcOrganization)target.GetObject(new IfcId(id));
						if (DeepEquals(
								thisAddOns, line,
							targetAddOns, false))
						{
							map.Add(IfcId, new IfcId(id));
							return;
						}
					}
				// With no match, a new record gets an id one above the target maximum.
				var t_line = new IfcOrganization(target, new IfcId(target.MaxIfcId() + 1),
					t_identification_1, t_name_2, t_description_3, t_roles_4, t_addresses_5, t_hash);
				t_line.AddToDatabase();
				// The mapping is stored before add-ons are spawned, so if this id is reached again
				// while they are copied, the check at the top returns early.
				map.Add(IfcId, t_line.IfcId);

				// Add-ons recorded for this id in the source are copied next, each hooked to the
				// new target id.
				if (thisAddOns.TryGetValue(IfcId, out var add_ids) && add_ids != null)
					foreach (var item in add_ids.Select(id => Database.GetObject(id)).Where(x => x != null))
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, t_line.IfcId);
			}
		}

		/// <summary>
		/// Does nothing; AddOnTo yields no hooks for this type, so it is never copied as an add-on
		/// of another record.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Single entries are compared with ==, and the two lists go through ContentEquals instead.
		/// </summary>
		public override bool SameContent(IIfcBase item)
			=> item is IfcOrganization x
				&& this.Identification == x.Identification
				&& this.Name == x.Name
				&& this.Description == x.Description
				&& this.Roles.ContentEquals(x.Roles)
				&& this.Addresses.ContentEquals(x.Addresses);

		/// <summary>
		/// CRC over the five entries in field order; reordering the calls changes every hash, so it
		/// must match whatever ExistingIfcId lookups were built with.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> identification_1,
			Entry<IfcId> name_2,
			Entry<IfcId> description_3,
			Entry<ReadOnlyCollection<IfcId>> roles_4,
			Entry<ReadOnlyCollection<IfcId>> addresses_5)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportIO.Add(crc, identification_1);
			ImportIO.Add(crc, name_2);
			ImportIO.Add(crc, description_3);
			crc.Add(roles_4);
			crc.Add(addresses_5);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Folds in the deep hash of each referenced entry against this database, then the hash of
		/// the add-on set kept under this record's id, which is passed as null when addOns is null
		/// or has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();

			crc.AddDeepHash(this.Database, this.Identification, addOns);
			crc.AddDeepHash(this.Database, this.Name, addOns);
			crc.AddDeepHash(this.Database, this.Description, addOns);
			crc.AddDeepHash(this.Database, this.Roles, addOns);
			crc.AddDeepHash(this.Database, this.Addresses, addOns);

			List<IfcId> mainAdd = addOns != null && addOns.TryGetValue(IfcId, out var list)
				? list : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, mainAdd, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Fails fast on null or another type, then compares the fields in order and stops at the
		/// first mismatch. Last, it compares the add-on sets stored under each side's own id.
		/// </summary>
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn)
		{
			if (item == null)
				return false;

			var cast = item as IfcOrganization;
			if (cast == null)
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, cast.Database, cast.Identification, itemAddOns))
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cast.Database, cast.Name, itemAddOns))
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cast.Database, cast.Description, itemAddOns))
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Roles, thisAddOns, cast.Database, cast.Roles, itemAddOns))
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Addresses, thisAddOns, cast.Database, cast.Addresses, itemAddOns))
				return false;

			List<IfcId> mainAdd = thisAddOns != null &&
				thisAddOns.TryGetValue(IfcId, out var ma) ? ma : null;
			List<IfcId> mainOtherAdd = itemAddOns != null &&
				itemAddOns.TryGetValue(cast.IfcId, out var moa) ? moa : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, mainAdd, thisAddOns, cast.Database, mainOtherAdd, itemAddOns, true))
				return false;

			return true;
		}

		/// <summary>
		/// Each of these three queries scans every entity of the related class on each enumeration,
		/// so the cost grows with the size of the database; this one matches by membership in
		/// RelatedOrganizations.
		/// </summary>
		public IEnumerable<IfcOrganizationRelationship> IsRelatedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganizationRelationship).Select(x => (IfcOrganizationRelationship)x).Where(x => x.RelatedOrganizations.Data == DataEntry.Value && x.RelatedOrganizations.Value != null && x.RelatedOrganizations.Value.Contains(this.IfcId));
		/// <summary>
		/// Matches relationships whose set RelatingOrganization equals this record's id.
		/// </summary>
		public IEnumerable<IfcOrganizationRelationship> Relates => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganizationRelationship).Select(x => (IfcOrganizationRelationship)x).Where(x => x.RelatingOrganization.Data == DataEntry.Value && x.RelatingOrganization.Value == this.IfcId);
		/// <summary>
		/// Matches person-and-organization records whose set TheOrganization equals this record's
		/// id.
		/// </summary>
		public IEnumerable<IfcPersonAndOrganization> Engages => Database.GetAllEntitiesOfType(IfcClassId.IfcPersonAndOrganization).Select(x => (IfcPersonAndOrganization)x).Where(x => x.TheOrganization.Data == DataEntry.Value && x.TheOrganization.Value == this.IfcId);
	}
}
