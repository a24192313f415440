/*
 * Models a shell-based surface model whose only field is a set of shell ids, stored in an
 * IfcDatabase with a content hash computed from that set. Instances come from parsing a record,
 * from Spawn, or from copying into another database. Spawn and the deep copy first look for an
 * existing equivalent entity, and create one with the next free id only when none matches.
 * ToString writes the entity back in the same record format that the parser reads.
 */
using Obtevia;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem
	{
		public readonly Entry<ReadOnlyCollection<IfcId>> SbsmBoundary;

		public override IfcClassId ClassId() { return IfcClassId.IfcShellBasedSurfaceModel; }

		/// <summary>
		/// Computes the hash from the boundary and registers the new entity itself, so the parser
		/// and AddCopyTo only supply the id.
		/// </summary>
		public IfcShellBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1)
			: this(database, id, sbsmBoundary_1, ComputeContentHash(sbsmBoundary_1))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the instance, which lets Spawn build a detached probe with a null
		/// database and IfcId.Null purely for lookup.
		/// </summary>
		private IfcShellBasedSurfaceModel(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1, uint contentHash)
			: base(database, id, contentHash)
		{
			this.SbsmBoundary = sbsmBoundary_1;
		}

		/// <summary>
		/// Searches the database for an equivalent <c>IfcShellBasedSurfaceModel</c>.
		/// </summary>
		/// <param name="db">Database to add new entity to</param>
		/// <param name="sbsmBoundary_1">New field value</param>
		/// <returns>
		/// If an equivalent instance already existed, this instance is returned.
		/// Else a new instance is returned.
		/// </returns>
		public static IfcShellBasedSurfaceModel Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1)
		{
			uint contentHash = ComputeContentHash(sbsmBoundary_1);
			var existing = db.ExistingIfcId(new IfcShellBasedSurfaceModel(null, IfcId.Null, sbsmBoundary_1, contentHash));
			if (existing != null)
				return (IfcShellBasedSurfaceModel)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The new id is one above the current maximum, e.g. maximum 120 gives 121; the private
			// constructor skips registration, hence the explicit AddToDatabase.
			var r = new IfcShellBasedSurfaceModel(db, new IfcId(db.MaxIfcId() + 1), sbsmBoundary_1, contentHash);
			r.AddToDatabase();
			return r;
		}

		public static (bool, IfcBase) TryShellBasedSurfaceModelFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var valid = true;
			// A record with no arguments is read as if the field were written "$".
			var str_sbsmBoundary = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TrySelectFromIfcString(str_sbsmBoundary, database, out Entry<ReadOnlyCollection<IfcId>> newSbsmBoundary))
			{
				valid = false;
				Messages.Handle(Messages.Type.Error, "IfcShellBasedSurfaceModel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str_sbsmBoundary);
				// On a parse failure a Null entry with an empty collection is substituted so the
				// entity is still created and registered, while the returned flag reports the
				// error.
				newSbsmBoundary = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (valid, new IfcShellBasedSurfaceModel(database, id, newSbsmBoundary));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSHELLBASEDSURFACEMODEL(" +
				ImportIO.SelectToIfcString(this.SbsmBoundary, Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields only when the entry holds a value, skipping null ids inside the set.
			if (SbsmBoundary.Data == DataEntry.Value && SbsmBoundary.Value != null)
				foreach (var item in SbsmBoundary.Value.Where(id => id.IsNull == false))
					yield return item;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var b = this.IfcId.IfcIdCopy(map);
			var b_1 = this.SbsmBoundary.IfcIdCopy(map);
			new IfcShellBasedSurfaceModel(other, b, b_1);
		}

		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// The map doubles as a visited set, so an entity already copied is not copied again.
			if (!map.ContainsKey(IfcId))
			{
				// Boundary items are spawned into the target first, so the probe, hash and new
				// entity hold target ids.
				var ifcSelf_sbsmBoundary_1 = this.SbsmBoundary.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash(ifcSelf_sbsmBoundary_1);
				var existing = target.ExistingIfcId(new IfcShellBasedSurfaceModel(null, IfcId.Null, ifcSelf_sbsmBoundary_1, contentHash));
				if (existing != null)
				{
					// Candidates are tried in ascending id order and the first deep-equal one is
					// reused.
					foreach (var m in existing.OrderBy(x => x.Id))
					{
						var ifcOther = (IfcShellBasedSurfaceModel)target.GetObject(m);
						if (DeepEquals(thisAddOns, ifcOther, targetAddOns, false))
						{
							map.Add(IfcId, m);
							return;
						}
					}
				}
				var result = new IfcShellBasedSurfaceModel(target, new IfcId(target.MaxIfcId() + 1), ifcSelf_sbsmBoundary_1, contentHash);
				result.AddToDatabase();
				map.Add(IfcId, result.IfcId);
				// Add-ons of this entity are spawned only after it exists in the target, using its
				// new id as their hook; ids resolving to no object are skipped.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsList) && thisAddOnsList != null)
					foreach (var item in thisAddOnsList.Select(id => Database.GetObject(id)).Where(x => x != null))
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
			}
		}

		/// <summary>
		/// Left empty because this entity is never attached to another one; AddOnTo returns
		/// nothing.
		/// </summary>
		public override void SpawnAddOnTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// The boundary is compared as a set, and any other type compares unequal.
			if (item != null && item is IfcShellBasedSurfaceModel ifcShellBasedSurfaceModel)
				return this.SbsmBoundary.ContentEqualsExpressSet(ifcShellBasedSurfaceModel.SbsmBoundary);
			return false;
		}

		/// <summary>
		/// Only the boundary field feeds the hash, so a detached probe and a stored entity with
		/// equal boundaries hash alike.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<ReadOnlyCollection<IfcId>> sbsmBoundary_1)
		{
			var crc = new Crc32();
			crc.AddExpressSet(sbsmBoundary_1);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();

			// Both the boundary and this entity's add-on list are hashed deeply; a missing map or
			// entry contributes a null list.
			crc.AddDeepHashExpressSet(Database, this.SbsmBoundary, addOns);

			List<IfcId> addsThis1 = null;
			if (addOns != null)
				addOns.TryGetValue(this.IfcId, out addsThis1);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addsThis1, addOns, true));

			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			var other = item as IfcShellBasedSurfaceModel;
			if (other == null)
				return false;
			// Equality needs the same type, deeply equal boundaries and deeply equal add-on lists,
			// each looked up in its own database and add-on map.
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, this.SbsmBoundary, thisAddOns, other.Database, other.SbsmBoundary, itemAddOns))
				return false;

			List<IfcId> addsThis1 = null;
			if (thisAddOns != null)
				thisAddOns.TryGetValue(this.IfcId, out addsThis1);
			List<IfcId> addsOther1 = null;
			if (itemAddOns != null)
				itemAddOns.TryGetValue(other.IfcId, out addsOther1);
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addsThis1, thisAddOns, other.Database, addsOther1, itemAddOns, true))
				return false;
			return true;
		}
	}
}
