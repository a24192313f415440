/*
 * Defines two IFC record types, a material relationship and a measure-with-unit pair, plus an
 * abstract base for material usage definitions, all kept in an IfcDatabase and linked to other
 * records by IfcId. Each record computes a CRC32 content hash over its attribute entries when
 * built, and the public constructor registers it in its database at once. Spawn reuses a record
 * the database reports for a probe object with the same hash, choosing the lowest id, and
 * otherwise creates one with the next id. SpawnDeepCopyTo copies referenced records first, then
 * either maps to a deep-equal record in the target or creates one and copies its add-ons. The
 * material relationship is an add-on of each related material, so copying a material pulls it
 * along through SpawnAddOnTo, and the target add-on map is updated under that material's new id.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Links one relating material to a collection of related materials, with an optional
	/// expression; Name and Description come from the base relationship class.
	/// </summary>
	public sealed class IfcMaterialRelationship : IfcResourceLevelRelationship
	{
		public readonly Entry<IfcId> RelatingMaterial;
		/// <summary>
		/// The related materials are hashed, compared and deep-compared through the ExpressSet
		/// helpers rather than as a plain sequence.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedMaterials;
		/// <summary>
		/// Read through the plain reference parser but written with SelectToIfcString, like Name
		/// and Description.
		/// </summary>
		public readonly Entry<IfcId> Expression;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcMaterialRelationship;
		}

		/// <summary>
		/// Registers the new object without any duplicate check, unlike Spawn, so parsing and
		/// AddCopyTo land their objects in the database just by constructing them.
		/// </summary>
		public IfcMaterialRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMaterial_3, Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4, Entry<IfcId> expression_5) : this(database, id, name_1, description_2, relatingMaterial_3, relatedMaterials_4, expression_5, ComputeContentHash(name_1, description_2, relatingMaterial_3, relatedMaterials_4, expression_5))
		{
			// Autospawn
			AddToDatabase();
		}

		/// <summary>
		/// Stores the entries without registering; used for throwaway lookup probes with a null
		/// database and for objects that callers register explicitly.
		/// </summary>
		private IfcMaterialRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMaterial_3, Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4, Entry<IfcId> expression_5, uint contentHash) : base(database, id, name_1, description_2, contentHash)
		{
			RelatingMaterial = relatingMaterial_3;
			RelatedMaterials = relatedMaterials_4;
			Expression = expression_5;
		}

		/// <summary>
		/// Will avoid creating duplicate IfcMaterialRelationship.
		/// Returns the already existing object if one already exists,
		/// otherwise add the IfcMaterialRelationship to the Database and
		/// return it with its new Id.
		/// </summary>
		public static IfcMaterialRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMaterial_3, Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4, Entry<IfcId> expression_5)
		{
			uint contentHash = ComputeContentHash(name_1, description_2, relatingMaterial_3, relatedMaterials_4, expression_5);
			// The probe has no database and id IfcId.Null and is never added; it only carries the
			// entries and hash for the lookup.
			IEnumerable<IfcId> suspectedExisted = db.ExistingIfcId(new IfcMaterialRelationship(null, IfcId.Null, name_1, description_2, relatingMaterial_3, relatedMaterials_4, expression_5, contentHash));
			if (suspectedExisted != null)
			{
				// With several candidates the lowest numeric id wins, e.g. candidates 12 and 7
				// give record 7; the candidates are not compared field by field here.
				return (IfcMaterialRelationship)db.GetObject(new IfcId(suspectedExisted.Select(x => x.Id).Min()));
			}
			else
			{
				// The new id is one above the current maximum, e.g. maximum 41 gives 42; the
				// object must exist before AddToDatabase is called on it.
				var toReturn = new IfcMaterialRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingMaterial_3, relatedMaterials_4, expression_5, contentHash);
				toReturn.AddToDatabase();
				return toReturn;
			}
		}

		/// <summary>
		/// Parses the attribute strings in declaration order; a position beyond the end of data is
		/// read as "$", STEP's unset marker. Each failure logs an error, clears result and
		/// substitutes a Null entry, so an object is always built and registered even when result
		/// is false.
		/// </summary>
		public static (bool, IfcBase) TryMaterialRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool result = true;
			// For example, data with three items leaves RelatedMaterials and Expression reading
			// "$".
			s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcMaterialRelationship {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcMaterialRelationship {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				description_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingMaterial_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcMaterialRelationship {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				relatingMaterial_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcMaterialRelationship {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
				// The fallback is the shared empty id collection, not null.
				relatedMaterials_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> expression_5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcMaterialRelationship {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				expression_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			return (result, new IfcMaterialRelationship(database, id, name_1, description_2, relatingMaterial_3, relatedMaterials_4, expression_5));
		}

		/// <summary>
		/// Writes the STEP instance line in the same attribute order that parsing reads: id, then
		/// Name, Description, RelatingMaterial, RelatedMaterials, Expression.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALRELATIONSHIP(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatingMaterial.ToIfcString() + "," + RelatedMaterials.ToIfcString() + "," + Expression.SelectToIfcString(Database) + ");";
		}

		/// <summary>
		/// Yields the base references first, then RelatingMaterial, each related material and
		/// Expression, skipping entries that hold no value and ids equal to IfcId.Null; repeated
		/// related ids are yielded as often as they appear.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (RelatingMaterial.Data == DataEntry.Value)
			{
				var helper_RelatingMaterial = RelatingMaterial.Value;
				if (helper_RelatingMaterial != IfcId.Null)
				{
					yield return RelatingMaterial.Value;
				}
			}
			if (RelatedMaterials.Data == DataEntry.Value && RelatedMaterials.Value != null)
			{
				foreach (var item in RelatedMaterials.Value.Where(id => id != IfcId.Null))
				{
					yield return item;
				}
			}
			if (Expression.Data == DataEntry.Value)
			{
				var helper_Expression = Expression.Value;
				if (helper_Expression != IfcId.Null)
				{
					yield return Expression.Value;
				}
			}
		}

		/// <summary>
		/// Remaps its own id and every reference through map and builds the copy in other; the
		/// public constructor registers it there, so nothing else is needed.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var relatingMaterial_3 = RelatingMaterial.IfcIdCopy(map);
			var relatedMaterials_4 = RelatedMaterials.IfcIdCopy(map);
			var expression_5 = Expression.IfcIdCopy(map);
			var converted = new IfcMaterialRelationship(other, id, name_1, description_2, relatingMaterial_3, relatedMaterials_4, expression_5);
		}

		/// <summary>
		/// map links source ids to target ids; an entry for this id makes the call do nothing.
		/// Referenced records are copied first so the helper entries hold target ids.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var helper_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_RelatingMaterial = RelatingMaterial.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_RelatedMaterials = RelatedMaterials.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_Expression = Expression.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Copying a related material copies this relationship as its add-on and maps it.
				if (map.ContainsKey(IfcId))
				{
					return;
				}
				// Hashing the target-side entries lets the lookup find records already present in
				// the target database.
				var contentHash = ComputeContentHash(helper_Name, helper_Description, helper_RelatingMaterial, helper_RelatedMaterials, helper_Expression);

				IEnumerable<IfcId> suspectedExisted = target.ExistingIfcId(new IfcMaterialRelationship(null, IfcId.Null, helper_Name, helper_Description, helper_RelatingMaterial, helper_RelatedMaterials, helper_Expression, contentHash));
				if (suspectedExisted != null)
				{
					// Candidates are tried in ascending id order, so the lowest deep-equal one is
					// reused; DeepEquals with callAsAddOn false also compares related materials
					// and both add-on lists.
					foreach (IfcId candidateId in suspectedExisted.OrderBy(x => x.Id))
					{
						IfcMaterialRelationship candidate = (IfcMaterialRelationship)target.GetObject(candidateId);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, candidateId);
							return;
						}
					}
				}

				// No deep-equal record exists, so a new one takes the id after the target's
				// current maximum.
				IfcMaterialRelationship converted = new IfcMaterialRelationship(target, new IfcId(target.MaxIfcId() + 1), helper_Name, helper_Description, helper_RelatingMaterial, helper_RelatedMaterials, helper_Expression, contentHash);
				converted.AddToDatabase();
				// The mapping is recorded before the add-ons are copied, so any later call for
				// this record returns at once through the check at the top.
				map.Add(IfcId, converted.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
				{
					// Add-on ids that no longer resolve in the source database are skipped; each
					// remaining add-on is hooked to the new copy's id.
					foreach (var item in from id in addOns select Database.GetObject(id) into x where (x != null) select x)
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, converted.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Copies this relationship as an add-on of the record mapped to hookId and lists the
		/// result under hookId in targetAddOns, creating that list when absent.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			if (!map.ContainsKey(IfcId))
			{
				var helper_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_RelatingMaterial = RelatingMaterial.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// All related materials are copied, the hook among them (already mapped to
				// hookId), since the map check above keeps the other hooks from adding theirs
				// later. Copying another related material may copy this relationship already; Spawn
				// then returns that copy, so the map entry is set rather than added.
				var helper_RelatedMaterials = RelatedMaterials.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_Expression = Expression.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Spawn dedupes by content hash alone and takes the lowest candidate id, without
				// the DeepEquals check that SpawnDeepCopyTo makes.
				IfcMaterialRelationship converted = IfcMaterialRelationship.Spawn(target, helper_Name, helper_Description, helper_RelatingMaterial, helper_RelatedMaterials, helper_Expression);
				map[IfcId] = converted.IfcId;
				if (targetAddOns.TryGetValue(hookId, out List<IfcId> ids))
				{
					ids.Add(converted.IfcId);
				}
				else
				{
					targetAddOns.Add(hookId, new List<IfcId>() { converted.IfcId });
				}
			}
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Shallow comparison: single entries by ==, so references match only when they hold the
		/// same ids, and the related materials by the set comparison; null or another type gives
		/// false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcMaterialRelationship x)
				{
					return
						Name == x.Name &&
						Description == x.Description &&
						RelatingMaterial == x.RelatingMaterial &&
						RelatedMaterials.ContentEqualsExpressSet(x.RelatedMaterials) &&
						Expression == x.Expression;
				}
			}
			return false;
		}

		/// <summary>
		/// Folds the entries into a CRC32 in declaration order and returns its Inverse. Stored
		/// objects and lookup probes are hashed by this same routine, so any change to the fields
		/// or their order changes the hashes that Spawn and SpawnDeepCopyTo search on.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcId> relatingMaterial_3,
			Entry<ReadOnlyCollection<IfcId>> relatedMaterials_4,
			Entry<IfcId> expression_5
			)
		{
			var toReturn = new Crc32();
			ImportIO.Add(toReturn, name_1);
			ImportIO.Add(toReturn, description_2);
			ImportIO.Add(toReturn, relatingMaterial_3);
			ImportExtensions.AddExpressSet(toReturn, relatedMaterials_4);
			ImportIO.Add(toReturn, expression_5);
			return toReturn.Inverse;
		}

		/// <summary>
		/// Reports each non-null related material as a hook, which makes this relationship an
		/// add-on of every one of them; an unset collection gives no hooks.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatedMaterials.Data == DataEntry.Value && RelatedMaterials.Value != null)
			{
				return from id in RelatedMaterials.Value where (id != IfcId.Null) select id;
			}
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the deep content of referenced records and this record's own add-on list. With
		/// callAsAddOn true the related materials are left out, so the hash then rests on the other
		/// fields and the add-ons.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var toReturn = new Crc32();
			toReturn.AddDeepHash(Database, Name, addOns);
			toReturn.AddDeepHash(Database, Description, addOns);
			toReturn.AddDeepHash(Database, RelatingMaterial, addOns);
			if (!callAsAddOn)
			{
				toReturn.AddDeepHashExpressSet(Database, RelatedMaterials, addOns);
			}
			toReturn.AddDeepHash(Database, Expression, addOns);
			var helper_AddOn = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;
			// A record without an entry in addOns hashes a null add-on list here.
			toReturn.Add(SharedDeepComparison.DeepHashExpressSet(Database, helper_AddOn, addOns, true));
			return toReturn.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field for field, including the callAsAddOn skip, and finishes by
		/// comparing each side's add-on list from its own map; a field added to one of the two
		/// methods must be added to the other.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is IfcMaterialRelationship x)
			{
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, RelatingMaterial, thisAddOns, x.Database, x.RelatingMaterial, itemAddOns)) return false;
				if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedMaterials, thisAddOns, x.Database, x.RelatedMaterials, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Expression, thisAddOns, x.Database, x.Expression, itemAddOns)) return false;
				var helper_AddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var found) ? found : null;
				var helper_AddOn2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var found2) ? found2 : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, helper_AddOn, thisAddOns, x.Database, helper_AddOn2, itemAddOns, true);
			}
			return false;
		}
	}


	/// <summary>
	/// Has no references of its own; AssociatedTo scans every IfcRelAssociatesMaterial in the
	/// database on each enumeration and keeps those whose RelatingMaterial holds this id.
	/// </summary>
	public abstract class IfcMaterialUsageDefinition : IfcBase, IIfcMaterialSelect
	{
		protected IfcMaterialUsageDefinition(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
		{
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public IEnumerable<IfcRelAssociatesMaterial> AssociatedTo => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesMaterial)
																	 where ((IfcRelAssociatesMaterial)x).RelatingMaterial.Data == DataEntry.Value
																	 where ((IfcRelAssociatesMaterial)x).RelatingMaterial.Value == this.IfcId
																	 select (IfcRelAssociatesMaterial)x;
	}

	/// <summary>
	/// Pairs a value component with a unit component, both parsed as select references against the
	/// database.
	/// </summary>
	public sealed class IfcMeasureWithUnit : IfcBase, IIfcAppliedValueSelect, IIfcMetricValueSelect
	{
		public readonly Entry<IfcId> ValueComponent;
		public readonly Entry<IfcId> UnitComponent;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcMeasureWithUnit;
		}

		/// <summary>
		/// Registers the new object without any duplicate check, unlike Spawn.
		/// </summary>
		public IfcMeasureWithUnit(IfcDatabase database, IfcId id, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2) : this(database, id, valueComponent_1, unitComponent_2, ComputeContentHash(valueComponent_1, unitComponent_2))
		{
			// Autospawn
			AddToDatabase();
		}

		private IfcMeasureWithUnit(IfcDatabase database, IfcId id, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2, uint contentHash) : base(database, id, contentHash)
		{
			ValueComponent = valueComponent_1;
			UnitComponent = unitComponent_2;
		}

		/// <summary>
		/// Will avoid creating duplicate IfcMeasureWithUnit.
		/// Returns the already existing object if one already exists,
		/// otherwise add the IfcMeasureWithUnit to the Database and
		/// return it with its new Id.
		/// </summary>
		public static IfcMeasureWithUnit Spawn(IfcDatabase db, Entry<IfcId> valueComponent_1, Entry<IfcId> unitComponent_2)
		{
			uint contentHash = ComputeContentHash(valueComponent_1, unitComponent_2);
			// The probe has no database and is never added; it only carries the entries and hash
			// for the lookup.
			IEnumerable<IfcId> suspectedExisted = db.ExistingIfcId(new IfcMeasureWithUnit(null, IfcId.Null, valueComponent_1, unitComponent_2, contentHash));
			if (suspectedExisted != null)
			{
				// The lowest candidate id is returned, e.g. 9 out of 9 and 15, without comparing
				// fields.
				return (IfcMeasureWithUnit)db.GetObject(new IfcId(suspectedExisted.Select(x => x.Id).Min()));
			}
			else
			{
				var toReturn = new IfcMeasureWithUnit(db, new IfcId(db.MaxIfcId() + 1), valueComponent_1, unitComponent_2, contentHash);
				toReturn.AddToDatabase();
				return toReturn;
			}
		}

		/// <summary>
		/// Unlike the relationship parser, both attributes go through TrySelectFromIfcString with
		/// the database; missing positions read as "$" and failures fall back to Null entries while
		/// the object is still built.
		/// </summary>
		public static (bool, IfcBase) TryMeasureWithUnitFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool result = true;
			s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> valueComponent_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcMeasureWithUnit {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}");
				valueComponent_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> unitComponent_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, $"IfcMeasureWithUnit {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}");
				unitComponent_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			return (result, new IfcMeasureWithUnit(database, id, valueComponent_1, unitComponent_2));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCMEASUREWITHUNIT(" + ValueComponent.SelectToIfcString(Database) + "," + UnitComponent.SelectToIfcString(Database) + ");";
		}

		/// <summary>
		/// Yields the value component, then the unit, skipping entries that hold no value and ids
		/// equal to IfcId.Null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (ValueComponent.Data == DataEntry.Value)
			{
				var helper_ValueComponent = ValueComponent.Value;
				if (helper_ValueComponent != IfcId.Null)
				{
					yield return ValueComponent.Value;
				}
			}
			if (UnitComponent.Data == DataEntry.Value)
			{
				var helper_UnitComponent = UnitComponent.Value;
				if (helper_UnitComponent != IfcId.Null)
				{
					yield return UnitComponent.Value;
				}
			}
		}

		/// <summary>
		/// Remaps the id and both references through map; the public constructor registers the copy
		/// in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var valueComponent_1 = ValueComponent.IfcIdCopy(map);
			var unitComponent_2 = UnitComponent.IfcIdCopy(map);
			var converted = new IfcMeasureWithUnit(other, id, valueComponent_1, unitComponent_2);
		}

		/// <summary>
		/// Same flow as the relationship's deep copy, without a second map check after the
		/// references are copied, since AddOnTo here names no hooks.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var helper_ValueComponent = ValueComponent.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var helper_UnitComponent = UnitComponent.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(helper_ValueComponent, helper_UnitComponent);

				IEnumerable<IfcId> suspectedExisted = target.ExistingIfcId(new IfcMeasureWithUnit(null, IfcId.Null, helper_ValueComponent, helper_UnitComponent, contentHash));
				if (suspectedExisted != null)
				{
					foreach (IfcId candidateId in suspectedExisted.OrderBy(x => x.Id))
					{
						IfcMeasureWithUnit candidate = (IfcMeasureWithUnit)target.GetObject(candidateId);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, candidateId);
							return;
						}
					}
				}

				IfcMeasureWithUnit converted = new IfcMeasureWithUnit(target, new IfcId(target.MaxIfcId() + 1), helper_ValueComponent, helper_UnitComponent, contentHash);
				converted.AddToDatabase();
				map.Add(IfcId, converted.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
				{
					foreach (var item in from id in addOns select Database.GetObject(id) into x where (x != null) select x)
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, converted.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing; this type reports no hooks in AddOnTo.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}


		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Compares both entries by ==, so references match only when they hold the same ids; null
		/// or another type gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcMeasureWithUnit x)
				{
					return
						ValueComponent == x.ValueComponent &&
						UnitComponent == x.UnitComponent;
				}
			}
			return false;
		}

		/// <summary>
		/// CRC32 over the value then the unit, returned as its Inverse; probes and stored objects
		/// share this routine.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> valueComponent_1,
			Entry<IfcId> unitComponent_2
			)
		{
			var toReturn = new Crc32();
			ImportIO.Add(toReturn, valueComponent_1);
			ImportIO.Add(toReturn, unitComponent_2);
			return toReturn.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// callAsAddOn does not change the result; the own add-on list is hashed as a set just as
		/// in the relationship.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var toReturn = new Crc32();
			toReturn.AddDeepHash(Database, ValueComponent, addOns);
			toReturn.AddDeepHash(Database, UnitComponent, addOns);

			var helper_AddOn = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;

			toReturn.Add(SharedDeepComparison.DeepHashExpressSet(Database, helper_AddOn, addOns, true));
			return toReturn.Inverse;
		}

		/// <summary>
		/// Compares both components deeply across the two databases, then the add-on lists from
		/// each side's map, matching the fields DeepHash uses.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is IfcMeasureWithUnit x)
			{
				if (!ImportDeepComparison.DeepEquals(Database, ValueComponent, thisAddOns, x.Database, x.ValueComponent, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, UnitComponent, thisAddOns, x.Database, x.UnitComponent, itemAddOns)) return false;
				var helper_AddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var found) ? found : null;
				var helper_AddOn2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var found2) ? found2 : null;
				return SharedDeepComparison.DeepEqualsExpressSet(Database, helper_AddOn, thisAddOns, x.Database, helper_AddOn2, itemAddOns, true);
			}
			return false;
		}
	}
}
