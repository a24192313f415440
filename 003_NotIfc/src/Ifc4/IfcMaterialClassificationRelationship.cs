/*
 * Links one material (ClassifiedMaterial) to a set of classification ids and acts as an add-on
 * hosted by that material: AddOnTo reports the material's id, and DeepHash and DeepEquals leave
 * the material out when callAsAddOn is true. Parsing, printing, content hashing and Spawn work as
 * in IfcMaterial, with a CRC32 of the fields feeding an existence probe before a new id is
 * allocated. During a deep copy, SpawnAddOnTo rebuilds the relationship with its material replaced
 * by the hook id and records the new id in targetAddOns under that hook, so the target keeps the
 * host-to-add-on link.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcMaterialClassificationRelationship : IfcBase
	{
		#region Properties
		/// <summary>
		/// Holds a set of ids; SameContent, the content hash and the deep comparisons treat it as a
		/// set through the ExpressSet helpers.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>>	MaterialClassifications;
		public readonly Entry<IfcId>						ClassifiedMaterial;
		public override IfcClassId							ClassId() => IfcClassId.IfcMaterialClassificationRelationship;
		#endregion



		#region Constructors
		public IfcMaterialClassificationRelationship(IfcDatabase database, IfcId id,
			Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2
			)
			: this(database, id, materialClassifications_1, classifiedMaterial_2, ComputeContentHash(materialClassifications_1, classifiedMaterial_2))
		{
			AddToDatabase();
		}
		private IfcMaterialClassificationRelationship(IfcDatabase database, IfcId id,
			Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2,
			uint contentHash)
			: base(database, id, contentHash)
		{
			MaterialClassifications		= materialClassifications_1;
			ClassifiedMaterial		= classifiedMaterial_2;
		}
		public static IfcMaterialClassificationRelationship Spawn(IfcDatabase db,
			Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2)
		{
			var hash = ComputeContentHash(materialClassifications_1, classifiedMaterial_2);
			var existing = db.ExistingIfcId(new IfcMaterialClassificationRelationship(
				database:					null,
				id:				NotIfc.IfcId.Null,
				materialClassifications_1:			materialClassifications_1,
				classifiedMaterial_2:	classifiedMaterial_2,
				contentHash:	hash));
			if (existing != null)
			{
				return (IfcMaterialClassificationRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			var result = new IfcMaterialClassificationRelationship(db, new IfcId(db.MaxIfcId() + 1),
				materialClassifications_1, classifiedMaterial_2,
				hash);
			result.AddToDatabase();
			return result;
		}
		#endregion

		#region IfcString
		//			     1= IFCMATERIALCLASSIFICATIONRELATIONSHIP((#21,#24,#27,#30,#33),$);
		public static (bool, IfcBase)	TryMaterialClassificationRelationshipFromIfcString(IfcDatabase database, IfcId id,
			QGuid guid, List<string> data)
		{
			var success = true;

			var datum_0 = ((0 < data.Count) ? data[0] : "$");
			// The classification list is read with the select-aware parser, which also receives
			// the database, unlike the plain id parse below.
			if (!ImportIO.TrySelectFromIfcString(datum_0, database,
				out Entry<ReadOnlyCollection<IfcId>>	materialClassifications_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,
					"IfcMaterialClassificationRelationship " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + datum_0);
				// On failure the entry becomes Null with the shared empty collection rather than a
				// null Value.
				materialClassifications_1	= new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			var datum_1 = ((1 < data.Count) ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(datum_1,
				out Entry<IfcId>	classifiedMaterial_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,
					"IfcMaterialClassificationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + datum_1);
				classifiedMaterial_2	= new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (success, new IfcMaterialClassificationRelationship(database, id,
				materialClassifications_1, classifiedMaterial_2));
		}
		public override string	ToString()
		{
			// Classifications go through SelectToIfcString and the material through ToIfcString,
			// in the same order the parser reads them.
			return this.IfcId.ToIfcString() + 
				 "= IFCMATERIALCLASSIFICATIONRELATIONSHIP(" +
				MaterialClassifications.SelectToIfcString(Database) + ","
				+ ClassifiedMaterial.ToIfcString()
				+");";
		}
		#endregion

		#region Import
		public override IEnumerable<IfcId>	ReferencedIfcIds()
		{
			// Null ids inside the set are filtered out one by one, and a null collection is
			// skipped entirely.
			if (MaterialClassifications.Data == DataEntry.Value && MaterialClassifications.Value != null)
			{
				foreach (var id in MaterialClassifications.Value.Where(id => !id.IsNull))
				{
					yield return id;
				}
			}
			if (ClassifiedMaterial.Data == DataEntry.Value)
			{
				var id = ClassifiedMaterial.Value;
				if (!id.IsNull)
					yield return ClassifiedMaterial.Value;
			}
		}
		public override void								AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId					= IfcId.IfcIdCopy(map);
			var materialClassifications_1	= MaterialClassifications.IfcIdCopy(map);
			var classifiedMaterial_2	= ClassifiedMaterial.IfcIdCopy(map);

			var obj = new IfcMaterialClassificationRelationship(other, newId,
				materialClassifications_1, classifiedMaterial_2);
		}
		public override void								SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Only unmapped relationships are processed, so a relationship reached from several
			// paths is copied once.
			if (!map.ContainsKey(IfcId))
			{
				var materialClassifications_1	= MaterialClassifications.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var classifiedMaterial_2	= ClassifiedMaterial.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				var hash = ComputeContentHash(materialClassifications_1, classifiedMaterial_2);
				var existing = target.ExistingIfcId(new IfcMaterialClassificationRelationship(
					database:					null,
					id:				NotIfc.IfcId.Null,
					materialClassifications_1: materialClassifications_1,
					classifiedMaterial_2:			classifiedMaterial_2,
					contentHash:	hash));
				if (existing != null)
				{
					// Existing candidates are tried in ascending id order; the first deep-equal
					// one is mapped and reused.
					foreach (var existingId in existing.OrderBy(x => x.Id))
					{
						var ex = (IfcMaterialClassificationRelationship)target.GetObject(existingId);
						if (DeepEquals(thisAddOns, ex, targetAddOns, false))
						{
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				var newObj = new IfcMaterialClassificationRelationship(target, new IfcId(target.MaxIfcId() + 1),
					materialClassifications_1, classifiedMaterial_2,
					hash);
				newObj.AddToDatabase();
				map.Add(IfcId, newObj.IfcId);

				// Add-ons of this relationship are spawned against the new id only when a new
				// record was created.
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
		public override void								SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
			// Unlike a full copy, the material is not spawned: it is replaced by hookId, the
			// host's id in the target. For example, a relationship on material #5, whose copy is
			// #105, gets ClassifiedMaterial #105 and is listed under #105 in targetAddOns.
			if (!map.ContainsKey(IfcId))
			{
				var materialClassifications_1	= MaterialClassifications.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var classifiedMaterial_2	= new Entry<IfcId>(DataEntry.Value, hookId);

				// Spawn reuses any existing record with the same content instead of creating a new
				// one.
				var newObj = Spawn(target, materialClassifications_1, classifiedMaterial_2);
				map.Add(IfcId, newObj.IfcId);

				// The first add-on for a hook creates its list, and later ones append to it.
				if (targetAddOns.TryGetValue(hookId, out List<IfcId> toAdd))
				{
					toAdd.Add(newObj.IfcId);
				}
				else
				{
					targetAddOns.Add(hookId, new List<IfcId> { newObj.IfcId });
				}
			}
		}
		#endregion
		#region Comparison
		public override bool										SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool										SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcMaterialClassificationRelationship o)
				{
					// The classifications are compared as a set through ContentEqualsExpressSet,
					// while the material id is compared directly.
					if (!MaterialClassifications.ContentEqualsExpressSet(o.MaterialClassifications))
						return false;
					if (ClassifiedMaterial			!= o.ClassifiedMaterial)
						return false;

					return true;
				}
			}

			return false;
		}
		#endregion

		#region Content hash
		private static uint					ComputeContentHash(
			Entry<ReadOnlyCollection<IfcId>> materialClassifications_1, Entry<IfcId> classifiedMaterial_2)
		{
			var h = new Crc32();
			// The collection goes in through AddExpressSet and the material through the plain
			// entry add, in field order.
			ImportExtensions.AddExpressSet(h, materialClassifications_1);
			ImportIO.Add(h, classifiedMaterial_2);
			return h.Inverse;
		}
		#endregion

		#region Export
		public override IEnumerable<IfcId>					AddOnTo()
		{
			// The host is the classified material when it is set and not null; otherwise there is
			// no host and the result is empty.
			if (ClassifiedMaterial.Data == DataEntry.Value)
			{
				var cm = ClassifiedMaterial.Value;
				if (!cm.IsNull) return new IfcId[] { ClassifiedMaterial.Value };
			}
			return Enumerable.Empty<IfcId>();
		}
		public override uint								DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Crc32();
			h.AddDeepHashExpressSet(Database, MaterialClassifications, addOns);
			// As an add-on, the host reference is left out, so the hash depends only on the
			// classifications and add-ons; DeepEquals skips it under the same flag so the two stay
			// consistent.
			if (!callAsAddOn)
				h.AddDeepHash(Database, ClassifiedMaterial, addOns);
			var thisAddOns = ((addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
			h.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return h.Inverse;
		}
		public override bool								DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcMaterialClassificationRelationship o)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, MaterialClassifications, thisAddOns, o.Database, o.MaterialClassifications, itemAddOns))
				return false;
			// The material is compared only when callAsAddOn is false, matching DeepHash.
			if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, ClassifiedMaterial, thisAddOns, o.Database, o.ClassifiedMaterial, itemAddOns))
				return false;

			var thisAddOns2	= ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList)) ? thisList : null;
			var itemsAddOns2	= ((itemAddOns != null) && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemList)) ? itemList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, o.Database, itemsAddOns2, itemAddOns, true);
		}
		#endregion
	}
}
