/*
 * Represents one material layer entity with seven optional attributes, each held in an Entry whose
 * Data flag says whether a value is present. Entities enter an IfcDatabase in three ways. The
 * public constructor, used by the text parser and by AddCopyTo, registers itself at once. Spawn
 * reuses an entity with equal content or appends one with the next free id. SpawnDeepCopyTo copies
 * into another database, spawning referenced entities first and then picking a deep-equal
 * candidate. A CRC32 content hash over the same seven entries narrows the candidates before
 * equality checks, and ToMaterialLayerSet finds the sets listing this layer by scanning the
 * database.
 */
using System;
using NotIfc;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

namespace NotIfc.Ifc4
{
	public class IfcMaterialLayer : IfcMaterialDefinition, IMaterialLayer
	{
		/// <summary>
		/// GetMaterial resolves this reference and yields null when the object found there is not
		/// an IMaterial.
		/// </summary>
		public readonly Entry<IfcId> Material;
		public readonly Entry<Double> LayerThickness;
		public readonly Entry<LOGICAL> IsVentilated;
		/// <summary>
		/// Name, Description and Category hold ids that Database.GetString resolves to text.
		/// </summary>
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		public readonly Entry<IfcId> Category;
		public readonly Entry<Int32> Priority;
		public override IfcClassId ClassId() => IfcClassId.IfcMaterialLayer;

		/// <summary>
		/// The Get properties return null (0 for the thickness) whenever the entry carries no
		/// value, so a caller cannot tell an absent thickness from a stored zero.
		/// </summary>
		public String GetName
		{
			get { return Name.Data != DataEntry.Value ? null : Database.GetString(Name.Value); }
		}
		public String GetDescription
		{
			get { return Description.Data != DataEntry.Value ? null : Database.GetString(Description.Value); }
		}
		public String GetCategory
		{
			get { return Category.Data != DataEntry.Value ? null : Database.GetString(Category.Value); }
		}
		public IMaterial GetMaterial
		{
			get { return Material.Data != DataEntry.Value ? null : Database.GetObject(Material.Value) as IMaterial; }
		}
		public Double GetLayerThickness
		{
			get { return LayerThickness.Data != DataEntry.Value ? 0 : LayerThickness.Value; }
		}
		public Boolean? GetIsVentilated
		{
			get
			{
				// FALSE gives false and TRUE gives true; any other LOGICAL value gives null, as
				// does an absent entry.
				return IsVentilated.Data != DataEntry.Value ? null :
				IsVentilated.Value == LOGICAL.FALSE ? false :
				IsVentilated.Value == LOGICAL.TRUE ? true : default(Boolean?);
			}
		}
		public Int32? GetPriority
		{
			get { return Priority.Data != DataEntry.Value ? null : Priority.Value; }
		}

		/// <summary>
		/// Computes the content hash from the entries and registers the new entity with
		/// AddToDatabase as soon as it is built, using the id it is given.
		/// </summary>
		public IfcMaterialLayer(IfcDatabase database, IfcId id,
		 Entry<IfcId> material_1,
		 Entry<Double> layerThickness_2,
		 Entry<LOGICAL> isVentilated_3,
		 Entry<IfcId> name_4,
		 Entry<IfcId> description_5,
		 Entry<IfcId> category_6,
		 Entry<Int32> priority_7)
		 : this(database, id,
		 material_1,
		 layerThickness_2,
		 isVentilated_3,
		 name_4,
		 description_5,
		 category_6,
		 priority_7,
		 ComputeContentHash(
		 material_1,
		 layerThickness_2,
		 isVentilated_3,
		 name_4,
		 description_5,
		 category_6,
		 priority_7))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Builds without registering. Spawn uses it with a null database and IfcId.Null to make a
		/// throwaway probe for ExistingIfcId, and with a real database before calling AddToDatabase
		/// itself.
		/// </summary>
		protected IfcMaterialLayer(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<Double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<Int32> priority_7, UInt32 contentHash)
		 : base(database, id, contentHash)
		{
			Material = material_1;
			LayerThickness = layerThickness_2;
			IsVentilated = isVentilated_3;
			Name = name_4;
			Description = description_5;
			Category = category_6;
			Priority = priority_7;
		}

		public static IfcMaterialLayer Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<Double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<Int32> priority_7)
		{
			UInt32 contentHash = ComputeContentHash(material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7);
			// The probe carries the content hash so ExistingIfcId can look up entities with the
			// same content; a non-null result is treated as the candidate list.
			var possibleMatches = db.ExistingIfcId(new IfcMaterialLayer(null, IfcId.Null, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, contentHash));
			// When candidates exist the lowest id wins, so repeated Spawn calls with equal
			// arguments return the same entity; candidates 42 and 17 give 17.
			if (possibleMatches != null)
				return (IfcMaterialLayer)db.GetObject(new IfcId(possibleMatches.Select(x => x.Id).Min()));
			// A new id is one past the current maximum, e.g. 120 when MaxIfcId returns 119.
			var res = new IfcMaterialLayer(db, new IfcId(db.MaxIfcId() + 1), material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, contentHash);
			res.AddToDatabase();
			return res;
		}
		/// <summary>
		/// Parses the seven positional arguments in order. A missing trailing argument reads as
		/// "$", and one that fails to parse is logged as an error and replaced by a Null entry, so
		/// the entity is built and added in every case; the Boolean only reports whether every
		/// argument parsed.
		/// </summary>
		public static (Boolean, IfcBase) TryMaterialLayerFromIfcString(IfcDatabase database, IfcId id, QGuid qguid, List<String> data)
		{
			String temp = null;
			Boolean ok = true;
			temp = data.Count > 0 ? data[0] : "$";
			Entry<IfcId> material_1;
			if (!ImportIO.TryFromIfcString(temp, out material_1)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {id.ToIfcString()} : Cannot parse Entry<IfcId> from {temp}"); material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = data.Count > 1 ? data[1] : "$";
			Entry<Double> layerThickness_2;
			if (!ImportIO.TryFromIfcString(temp, out layerThickness_2)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {id.ToIfcString()} : Cannot parse Entry<double> from {temp}"); layerThickness_2 = new Entry<Double>(DataEntry.Null, 0); }
			temp = data.Count > 2 ? data[2] : "$";
			Entry<LOGICAL> isVentilated_3;
			if (!ImportIO.TryFromIfcString(temp, out isVentilated_3)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {id.ToIfcString()} : Cannot parse Entry<LOGICAL> from {temp}"); isVentilated_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
			temp = data.Count > 3 ? data[3] : "$";
			Entry<IfcId> name_4;
			if (!ImportIO.TryFromIfcString(temp, out name_4)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {id.ToIfcString()} : Cannot parse Entry<IfcId> from {temp}"); name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = data.Count > 4 ? data[4] : "$";
			Entry<IfcId> description_5;
			if (!ImportIO.TryFromIfcString(temp, out description_5)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {id.ToIfcString()} : Cannot parse Entry<IfcId> from {temp}"); description_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = data.Count > 5 ? data[5] : "$";
			Entry<IfcId> category_6;
			if (!ImportIO.TryFromIfcString(temp, out category_6)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {id.ToIfcString()} : Cannot parse Entry<IfcId> from {temp}"); category_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			temp = data.Count > 6 ? data[6] : "$";
			Entry<Int32> priority_7;
			if (!ImportIO.TryFromIfcString(temp, out priority_7)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialLayer {id.ToIfcString()} : Cannot parse Entry<int> from {temp}"); priority_7 = new Entry<Int32>(DataEntry.Null, 0); }
			return (ok, new IfcMaterialLayer(database, id,
			 material_1,
			 layerThickness_2,
			 isVentilated_3,
			 name_4,
			 description_5,
			 category_6,
			 priority_7));
		}
		/// <summary>
		/// Writes the STEP line; the three text attributes are resolved through the database, while
		/// the others are written from the entry alone.
		/// </summary>
		public override String ToString() =>
			$"{IfcId.ToIfcString()}= IFCMATERIALLAYER({Material.ToIfcString()}," +
			$"{LayerThickness.ToIfcString()}," +
			$"{IsVentilated.ToIfcString()}," +
			$"{Name.SelectToIfcString(Database)}," +
			$"{Description.SelectToIfcString(Database)}," +
			$"{Category.SelectToIfcString(Database)}," +
			$"{Priority.ToIfcString()});";

		/// <summary>
		/// Yields only the four id-valued attributes, skipping absent entries and null ids;
		/// thickness, ventilation and priority hold no references.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Material.Data == DataEntry.Value) { var iid = Material.Value; if (!iid.IsNull) { yield return Material.Value; } }
			if (Name.Data == DataEntry.Value) { var iid = Name.Value; if (!iid.IsNull) { yield return Name.Value; } }
			if (Description.Data == DataEntry.Value) { var iid = Description.Value; if (!iid.IsNull) { yield return Description.Value; } }
			if (Category.Data == DataEntry.Value) { var iid = Category.Value; if (!iid.IsNull) { yield return Category.Value; } }
		}

		/// <summary>
		/// Remaps this entity's id and its four references through map and builds the copy in
		/// other, where the public constructor adds it. Thickness, ventilation and priority are
		/// passed unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var i_id = IfcId.IfcIdCopy(map);
			var material_1 = Material.IfcIdCopy(map);
			var name_4 = Name.IfcIdCopy(map);
			var description_5 = Description.IfcIdCopy(map);
			var category_6 = Category.IfcIdCopy(map);
			var res = new IfcMaterialLayer(other, i_id,
			 material_1,
			 LayerThickness,
			 IsVentilated,
			 name_4,
			 description_5,
			 category_6,
			 Priority);
		}
		/// <summary>
		/// Returns early when this id is already mapped, so an entity reached twice is copied once
		/// and map.Add below does not meet an existing key. References are spawned first because
		/// their target-side ids feed the content hash and the candidate search.
		/// </summary>
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId)) return;
			var material_1 = Material.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_4 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_5 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var category_6 = Category.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(
			 material_1,
			 LayerThickness,
			 IsVentilated,
			 name_4,
			 description_5,
			 category_6,
			 Priority);
			var possibleMatches = target.ExistingIfcId(new IfcMaterialLayer(null, IfcId.Null, material_1, LayerThickness, IsVentilated, name_4, description_5, category_6, Priority, contentHash));
			// Candidates are tried in ascending id order, and the first that deep-equals this
			// entity, add-ons included, is reused; a matching hash alone does not cause reuse.
			if (possibleMatches != null)
				foreach (var otherId in possibleMatches.OrderBy(x => x.Id))
				{
					var other = (IfcMaterialLayer)target.GetObject(otherId);
					if (DeepEquals(thisAddOns, other, targetAddOns, callAsAddOn: false))
					{
						map.Add(IfcId, otherId);
						return;
					}
				}
			// With no match a new entity is appended and mapped before add-ons are spawned. Each
			// add-on attached to this id is hooked onto the new id, and add-on ids that no longer
			// resolve to an object are skipped.
			var res = new IfcMaterialLayer(target, new IfcId(target.MaxIfcId() + 1), material_1, LayerThickness, IsVentilated, name_4, description_5, category_6, Priority, contentHash);
			res.AddToDatabase();
			map.Add(IfcId, res.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out var thisAddOns2))
				if (thisAddOns2 != null)
					foreach (var addOnIds in thisAddOns2.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOnIds.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
		}

		/// <summary>
		/// Spawning this entity as an add-on has no effect; AddOnTo likewise reports no hooks.
		/// </summary>
		public override void SpawnAddOnTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
		}
		public override Boolean SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Compares the raw entries, so references are equal only when they hold the same ids. The
		/// ClassId check stops an instance of a derived class that reports another class id from
		/// matching.
		/// </summary>
		public override Boolean SameContent(IIfcBase item)
		{
			if (item is not IfcMaterialLayer other) return false;
			if (other.ClassId() != IfcClassId.IfcMaterialLayer) return false;
			if (Material != other.Material) return false;
			if (LayerThickness != other.LayerThickness) return false;
			if (IsVentilated != other.IsVentilated) return false;
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (Category != other.Category) return false;
			if (Priority != other.Priority) return false;
			return true;
		}

		/// <summary>
		/// CRC32 over the seven entries in declaration order; the order of the Add calls fixes the
		/// value. Ids are hashed as stored, so this hash agrees with SameContent rather than with
		/// DeepEquals.
		/// </summary>
		private static UInt32 ComputeContentHash(
		 Entry<IfcId> material_1,
		 Entry<Double> layerThickness_2,
		 Entry<LOGICAL> isVentilated_3,
		 Entry<IfcId> name_4,
		 Entry<IfcId> description_5,
		 Entry<IfcId> category_6,
		 Entry<Int32> priority_7)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, material_1);
			ImportIO.Add(hash, layerThickness_2);
			ImportIO.Add(hash, isVentilated_3);
			ImportIO.Add(hash, name_4);
			ImportIO.Add(hash, description_5);
			ImportIO.Add(hash, category_6);
			ImportIO.Add(hash, priority_7);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Referenced entities contribute their own deep hashes and plain values are hashed
		/// directly. The hash of the add-on set attached to this id is folded in last; that set is
		/// taken as empty when addOns is null or has no entry for the id.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Material, addOns);
			ImportIO.Add(hash, LayerThickness);
			ImportIO.Add(hash, IsVentilated);
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Category, addOns);
			ImportIO.Add(hash, Priority);
			List<IfcId> ids_3 = (addOns != null && addOns.TryGetValue(IfcId, out var idsTemp)) ? idsTemp : null;
			hash.Add(Database.DeepHashExpressSet(ids_3, addOns, true));
			return hash.Inverse;
		}
		public override Boolean DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			Boolean callAsAddOn)
		{
			// Type and class id are checked first. References are then compared structurally
			// across the two databases and plain values directly. Finally the add-on sets, each
			// looked up under its own side's id, must match.
			if (item == null) return false;
			var cs = item as IfcMaterialLayer;
			if (cs == null) return false;
			if (IfcClassId.IfcMaterialLayer != cs.ClassId()) return false;
			if (!Database.DeepEquals(Material, thisAddOns, cs.Database, cs.Material, itemAddOns)) return false;
			if (LayerThickness != cs.LayerThickness) return false;
			if (IsVentilated != cs.IsVentilated) return false;
			if (!Database.DeepEquals(Name, thisAddOns, cs.Database, cs.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, cs.Database, cs.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(Category, thisAddOns, cs.Database, cs.Category, itemAddOns)) return false;
			if (Priority != cs.Priority) return false;
			List<IfcId> ids_3 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var idsTemp3)) ? idsTemp3 : null;
			List<IfcId> its_3 = (itemAddOns != null && itemAddOns.TryGetValue(cs.IfcId, out var itsTemp3)) ? itsTemp3 : null;
			return Database.DeepEqualsExpressSet(ids_3, thisAddOns, cs.Database, its_3, itemAddOns, true);
		}
		#region Inverse implementation
		/// <summary>
		/// Computed on demand by scanning every IfcMaterialLayerSet in the database for one whose
		/// layer list holds this id. The query is lazy, so each enumeration makes a fresh pass over
		/// all layer sets and reflects the database at that moment.
		/// </summary>
		public IEnumerable<IfcMaterialLayerSet> ToMaterialLayerSet
		{
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialLayerSet)
				 .Select(x => (IfcMaterialLayerSet)x)
				 .Where(x => x.MaterialLayers.Data == DataEntry.Value && x.MaterialLayers.Value != null && x.MaterialLayers.Value.Contains(this.IfcId));
			}
		}
		#endregion
	}
}
