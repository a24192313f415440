/*
 * Holds a material record in an IfcDatabase with three optional entries (name, description,
 * category), each an id that the getters resolve to a string through the database. Records are
 * parsed from a STEP-style argument list and written back by ToString. Spawn and SpawnDeepCopyTo
 * avoid duplicates with a CRC32 content hash: a detached probe carrying the fields and hash is
 * passed to ExistingIfcId before the next free id is allocated. A deep copy spawns the referenced
 * entries first, then either maps to a deep-equal record in the target or adds a new one and
 * replays its add-ons against it. The inverse relations scan the database for entities that point
 * back at this record's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcMaterial : IfcMaterialDefinition, IMaterial
	{
		#region Properties
		/// <summary>
		/// Each entry pairs a Data state with a Value id; the getters and ReferencedIfcIds read
		/// Value only when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcId>	Name;
		public readonly Entry<IfcId>	Description;
		public readonly Entry<IfcId>	Category;
		public override IfcClassId		ClassId() => IfcClassId.IfcMaterial;
		#endregion

		#region Getters
		public string	GetName
		{
			get
			{
				// Any state other than DataEntry.Value returns null without a database lookup; the
				// description and category getters follow the same rule.
				if (Name.Data != DataEntry.Value)
					return null;
				return Database.GetString(Name.Value);
			}
		}
		public string	GetDescription
		{
			get
			{
				if (Description.Data != DataEntry.Value)
					return null;
				return Database.GetString(Description.Value);
			}
		}
		public string	GetCategory
		{
			get
			{
				if (Category.Data != DataEntry.Value)
					return null;
				return Database.GetString(Category.Value);
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The public constructor computes the hash and registers the object right away; the
		/// private one does neither, which lets Spawn build an unregistered probe.
		/// </summary>
		public IfcMaterial(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3
			)
			: this(database, id, name_1, description_2, category_3, ComputeContentHash(name_1, description_2, category_3))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Only stores the fields and hash, so the caller decides whether and when AddToDatabase
		/// runs.
		/// </summary>
		private IfcMaterial(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3,
			uint contentHash)
			: base(database, id, contentHash)
		{
			Name			= name_1;
			Description		= description_2;
			Category		= category_3;
		}
		public static IfcMaterial Spawn(IfcDatabase db,
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3)
		{
			var hash = ComputeContentHash(name_1, description_2, category_3);
			// The probe has a null database and a null id and exists only to carry the field
			// values and hash into the lookup.
			var existing = db.ExistingIfcId(new IfcMaterial(
				database:		null,
				id:				NotIfc.IfcId.Null,
				name_1:			name_1,
				description_2:	description_2,
				category_3:	category_3,
				contentHash:	hash));
			if (existing != null)
			{
				// When several records match, the smallest id is returned, so repeated spawns of
				// the same content resolve to the same object.
				return (IfcMaterial)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			// The new id is one past the current maximum; with a maximum of 41 the record gets 42.
			var result = new IfcMaterial(db, new IfcId(db.MaxIfcId() + 1),
				name_1, description_2, category_3,
				hash);
			result.AddToDatabase();
			return result;
		}
		#endregion

		#region IfcString
		//			     1= IFCMATERIAL('Concrete',$,'C30/37');
		public static (bool, IfcBase)	TryMaterialFromIfcString(IfcDatabase database, IfcId id,
			QGuid guid, List<string> data)
		{
			var success = true;

			// A missing trailing argument is read as "$" and parsed like an explicit unset value.
			var datum_0 = ((0 < data.Count) ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(datum_0,
				out Entry<IfcId>	name_1))
			{
				// A failed parse logs an error, substitutes a Null entry and moves on, so every
				// bad field is reported; the object is still created and registered, and only the
				// returned flag shows the failure.
				success = false;
				Messages.Handle(Messages.Type.Error,
					"IfcMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum_0);
				name_1	= new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var datum_1 = ((1 < data.Count) ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(datum_1,
				out Entry<IfcId>	description_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,
					"IfcMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum_1);
				description_2	= new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			var datum_2 = ((2 < data.Count) ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(datum_2,
				out Entry<IfcId>	category_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,
					"IfcMaterial " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum_2);
				category_3	= new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (success, new IfcMaterial(database, id,
				name_1, description_2, category_3));
		}
		public override string	ToString()
		{
			// Fields are written in the same order TryMaterialFromIfcString reads them, so a
			// printed record parses back to the same entries.
			return this.IfcId.ToIfcString() + 
				 "= IFCMATERIAL(" +
				Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ Category.SelectToIfcString(Database)
				+");";
		}
		#endregion

		#region Import
		public override IEnumerable<IfcId>	ReferencedIfcIds()
		{
			// Unset entries and null ids are skipped, so callers get only real references.
			if (Name.Data == DataEntry.Value)
			{
				var id = Name.Value;
				if (!id.IsNull)
					yield return Name.Value;
			}
			if (Description.Data == DataEntry.Value)
			{
				var id = Description.Value;
				if (!id.IsNull)
					yield return Description.Value;
			}
			if (Category.Data == DataEntry.Value)
			{
				var id = Category.Value;
				if (!id.IsNull)
					yield return Category.Value;
			}
		}
		public override void						AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The own id and each field are translated through map, and the public constructor
			// registers the copy in other.
			var newId = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var category_3 = Category.IfcIdCopy(map);

			var obj = new IfcMaterial(other, newId,
				name_1, description_2, category_3);
		}
		public override void						SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A record already in map has been copied, so it is skipped; this also stops repeat
			// work when several records share it.
			if (!map.ContainsKey(IfcId))
			{
				// The referenced entries are spawned first so that their target ids exist before
				// the content hash is taken.
				var name_1	= Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_2	= Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var category_3	= Category.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				var hash = ComputeContentHash(name_1, description_2, category_3);
				var existing = target.ExistingIfcId(new IfcMaterial(
					database:		null,
					id:				NotIfc.IfcId.Null,
					name_1:			name_1,
					description_2:	description_2,
					category_3:	category_3,
					contentHash:	hash));
				if (existing != null)
				{
					// Candidates are tried in ascending id order and the first deep-equal one,
					// add-ons included, is reused, so a hash match alone never merges two
					// different records.
					foreach (var existingId in existing.OrderBy(x => x.Id))
					{
						var ex = (IfcMaterial)target.GetObject(existingId);
						if (DeepEquals(thisAddOns, ex, targetAddOns, false))
						{
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				var newObj = new IfcMaterial(target, new IfcId(target.MaxIfcId() + 1),
					name_1, description_2, category_3,
					hash);
				newObj.AddToDatabase();
				map.Add(IfcId, newObj.IfcId);

				// Add-ons attached to this record in the source are spawned against the new id;
				// this step runs only when a new record was created, not when an existing one was
				// reused.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list)
					&& (list != null))
				{
					foreach (var obj in list.Select(id => Database.GetObject(id)).Where(x => (x != null)))
					{
						obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, hookId: newObj.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// AddOnTo is always empty for a material, so there is nothing to attach here.
		/// </summary>
		public override void						SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
		}
		#endregion

		#region Comparison
		public override bool					SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <summary>
		/// The three entries are compared directly with their equality operator; SameData delegates
		/// here.
		/// </summary>
		public override bool					SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcMaterial o)
				{
					if (Name			!= o.Name)
						return false;
					if (Description			!= o.Description)
						return false;
					if (Category			!= o.Category)
						return false;

					return true;
				}
			}

			return false;
		}
		#endregion

		#region Content hash
		/// <summary>
		/// The fields are hashed in declaration order, and Spawn, SpawnDeepCopyTo and the public
		/// constructor all use this same function, so probes and stored records hash alike.
		/// </summary>
		private static uint			ComputeContentHash(
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> category_3)
		{
			var h = new Crc32();
			ImportIO.Add(h, name_1);
			ImportIO.Add(h, description_2);
			ImportIO.Add(h, category_3);
			return h.Inverse;
		}
		#endregion

		#region Export
		public override IEnumerable<IfcId>		AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Combines the deep hashes of the three entries with the deep hash of the add-on list
		/// stored under this id; when addOns is null or has no entry for this id, null is passed as
		/// the list.
		/// </summary>
		public override uint					DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Crc32();
			h.AddDeepHash(Database, Name, addOns);
			h.AddDeepHash(Database, Description, addOns);
			h.AddDeepHash(Database, Category, addOns);
			var thisAddOns = ((addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
			h.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return h.Inverse;
		}
		/// <summary>
		/// Compares the entries across the two databases, then looks up each object's add-on list
		/// under its own id before comparing those lists.
		/// </summary>
		public override bool					DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcMaterial o)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, o.Database, o.Category, itemAddOns))
				return false;

			var thisAddOns2	= ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList)) ? thisList : null;
			var itemsAddOns2	= ((itemAddOns != null) && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemList)) ? itemList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, o.Database, itemsAddOns2, itemAddOns, true);
		}
		#endregion

		#region Inverse relation : HasRepresentation : IfcMaterialDefinitionRepresentation list
		/// <summary>
		/// Each enumeration scans every IfcMaterialDefinitionRepresentation in the database,
		/// because the query is deferred and rebuilt each time.
		/// </summary>
		public IEnumerable<IfcMaterialDefinitionRepresentation>	HasRepresentation
		{
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialDefinitionRepresentation)
					.Select(x => (IfcMaterialDefinitionRepresentation)x)
					.Where(x => (x.RepresentedMaterial.Data == DataEntry.Value) && (x.RepresentedMaterial.Value == IfcId));
			}
		}
		#endregion

		#region Inverse relation : IsRelatedWith : IfcMaterialRelationship list
		public IEnumerable<IfcMaterialRelationship>		IsRelatedWith
		{
			get
			{
				// A relationship matches when its related-materials list is set, not null, and
				// contains this id.
				return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialRelationship)
					.Select(x => (IfcMaterialRelationship)x)
					.Where(x => (x.RelatedMaterials.Data == DataEntry.Value)
							&& (x.RelatedMaterials.Value != null)
							&& x.RelatedMaterials.Value.Contains(IfcId));
			}
		}
		#endregion

		#region Inverse relation : RelatesTo : IfcMaterialRelationship list
		public IEnumerable<IfcMaterialRelationship> RelatesTo
		{
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialRelationship)
					.Select(x => (IfcMaterialRelationship)x)
					.Where(x => (x.RelatingMaterial.Data == DataEntry.Value)
							&& (x.RelatingMaterial.Value == IfcId));
			}
		}
		#endregion
	}
}
