/*
 * Holds one IFCSTRUCTURALLINEARACTIONVARYING record in an IfcDatabase, adding two optional
 * references to the inherited linear-action fields: a single id and a list of ids. New instances
 * come from Spawn (next free id), from TryStructuralLinearActionVaryingFromIfcString (parsed
 * attribute tokens) or from AddCopyTo (ids remapped into another database). Each of these paths
 * goes through the public constructor, which computes a CRC content hash and then registers the
 * entity. ToString writes the record back as a text line with its attributes in the order the
 * parser reads them. SameData and SameContent compare stored ids directly, while DeepHash and
 * DeepEquals follow references through the database and an add-on map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	//entity IfcStructuralLinearActionVarying
	public sealed class IfcStructuralLinearActionVarying : IfcStructuralLinearAction
	{
		//explicit attributes
		public readonly Entry<IfcId> VaryingAppliedLoadLocation; //IfcShapeAspect {OPTIONAL}
		/// <summary>
		/// Optional list of references; ReferencedIfcIds skips null ids inside it, and SameContent
		/// compares it element by element with ContentEquals.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> SubsequentAppliedLoads; //IfcStructuralLoad {OPTIONAL}
		
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralLinearActionVarying;
		}
		
		/// <summary>
		/// Hashes every field except the global id and owner history, then hands the hash to the
		/// private constructor. The chained constructor finishes assigning all fields before
		/// AddToDatabase runs, so the entity is fully built when it is registered.
		/// </summary>
		public IfcStructuralLinearActionVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Assigns fields only and does not register the entity. Attributes 1 to 12 go to the base,
		/// and the precomputed hash passes through unchanged.
		/// </summary>
		private IfcStructuralLinearActionVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, contentHash)
		{
			VaryingAppliedLoadLocation = varyingAppliedLoadLocation_13;
			SubsequentAppliedLoads = subsequentAppliedLoads_14;
		}
		
		/// <summary>
		/// Builds a brand-new entity in db. A global id already in db throws. Otherwise the entity
		/// takes the next id after the current maximum: if MaxIfcId() is 41, it gets 42.
		/// </summary>
		public static IfcStructuralLinearActionVarying Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcStructuralLinearActionVarying.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcStructuralLinearActionVarying(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14);
		}
		
		/// <summary>
		/// data holds one token per attribute. Index 0 belongs to the global id, which arrives
		/// already parsed as globalId_1, so parsing starts at index 1 and maps indices 1 to 13 onto
		/// attributes 2 to 14. A token that fails to parse logs an error, clears success and falls
		/// back to a Null entry. Parsing then carries on, so every other attribute is still read.
		/// </summary>
		public static (bool success, IfcBase entity) TryStructuralLinearActionVaryingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			string entryText;
			// An index past the end of data is read as "$", the STEP token for an unset value. For
			// example, with 10 tokens, indices 10 to 13 all become "$".
			entryText = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> appliedLoad_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 8 < data.Count ? data[8] : "$";
			// Enum attributes fall back to the enum's own NULL member together with
			// DataEntry.Null.
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcGlobalOrLocalEnum> from " + entryText);
				globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
			}
			entryText = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<bool> destabilizingLoad_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + entryText);
				// The bool fallback uses false as its payload, marked Null so that it is not taken
				// as a real value.
				destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
			}
			entryText = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> causedBy_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				causedBy_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 11 < data.Count ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProjectedOrTrueLengthEnum> from " + entryText);
				projectedOrTrue_12 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
			}
			entryText = 12 < data.Count ? data[12] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<IfcId> varyingAppliedLoadLocation_13))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryText);
				varyingAppliedLoadLocation_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryText = 13 < data.Count ? data[13] : "$";
			if (!ImportIO.TryFromIfcString(entryText, out Entry<ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcStructuralLinearActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entryText);
				// The list fallback uses the shared empty collection rather than null.
				subsequentAppliedLoads_14 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The public constructor is used even when success is false, so a partly parsed entity
			// is still added to the database. The caller receives success so it can react.
			return (success, new IfcStructuralLinearActionVarying(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14));
		}
		
		public override string ToString()
		{
			// Name, Description and ObjectType go through SelectToIfcString with the database, so
			// their output depends on the referenced entities. The other reference fields are
			// written as plain ids. Field order matches the parser's token indices.
			return ImportIO.ToIfcString(IfcId)+ "= IFCSTRUCTURALLINEARACTIONVARYING("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ObjectType, Database)+","+ImportIO.ToIfcString(ObjectPlacement)+","+ImportIO.ToIfcString(Representation)+","+ImportIO.ToIfcString(AppliedLoad)+","+ImportIO.ToIfcString(GlobalOrLocal)+","+ImportIO.ToIfcString(DestabilizingLoad)+","+ImportIO.ToIfcString(CausedBy)+","+ImportIO.ToIfcString(ProjectedOrTrue)+","+ImportIO.ToIfcString(VaryingAppliedLoadLocation)+","+ImportIO.ToIfcString(SubsequentAppliedLoads)+");";
		}
		
		/// <summary>
		/// Returns the base class's references first, then this type's own references. Unset
		/// entries and null ids are left out.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var x in base.ReferencedIfcIds())
				yield return x;
			if (VaryingAppliedLoadLocation.Data == DataEntry.Value && !VaryingAppliedLoadLocation.Value.IsNull)
				yield return VaryingAppliedLoadLocation.Value;
			if (SubsequentAppliedLoads.Data == DataEntry.Value && null != SubsequentAppliedLoads.Value)
			{
				// A list set to Value can still hold null ids, so they are filtered one by one.
				foreach (var x in Enumerable.Where(SubsequentAppliedLoads.Value, id => !id.IsNull))
					yield return x;
			}
		}
		
		/// <summary>
		/// Rebuilds this entity inside other. Every id-bearing field, including this entity's own
		/// id, is translated through map. The enums, the bool and GlobalId are copied as they are.
		/// The public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_id = IfcId.IfcIdCopy(map);
			var id_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var id_name_3 = Name.IfcIdCopy(map);
			var id_description_4 = Description.IfcIdCopy(map);
			var id_objectType_5 = ObjectType.IfcIdCopy(map);
			var id_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var id_representation_7 = Representation.IfcIdCopy(map);
			var id_appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
			var id_causedBy_11 = CausedBy.IfcIdCopy(map);
			var id_varyingAppliedLoadLocation_13 = VaryingAppliedLoadLocation.IfcIdCopy(map);
			var id_subsequentAppliedLoads_14 = SubsequentAppliedLoads.IfcIdCopy(map);
			var an_IfcStructuralLinearActionVarying = new IfcStructuralLinearActionVarying(other /*database*/, id_id /*id*/, GlobalId, id_ownerHistory_2, id_name_3, id_description_4, id_objectType_5, id_objectPlacement_6, id_representation_7, id_appliedLoad_8, GlobalOrLocal, DestabilizingLoad, id_causedBy_11, ProjectedOrTrue, id_varyingAppliedLoadLocation_13, id_subsequentAppliedLoads_14);
		}
		
		/// <summary>
		/// SameContent checks everything except GlobalId and OwnerHistory, so this method checks
		/// those two first.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			var Item = item as IfcStructuralLinearActionVarying;
			if (null == Item) return false;
			if (GlobalId != Item.GlobalId) return false;
			if (OwnerHistory != Item.OwnerHistory) return false;
			return SameContent(Item);
		}

		/// <summary>
		/// Compares the same fields that ComputeContentHash covers. References are compared as raw
		/// ids, not by following them, so equal content in different databases with different ids
		/// compares unequal.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			var Item = item as IfcStructuralLinearActionVarying;
			if (null == Item) return false;
			if (Name != Item.Name) return false;
			if (Description != Item.Description) return false;
			if (ObjectType != Item.ObjectType) return false;
			if (ObjectPlacement != Item.ObjectPlacement) return false;
			if (Representation != Item.Representation) return false;
			if (AppliedLoad != Item.AppliedLoad) return false;
			if (GlobalOrLocal != Item.GlobalOrLocal) return false;
			if (DestabilizingLoad != Item.DestabilizingLoad) return false;
			if (CausedBy != Item.CausedBy) return false;
			if (ProjectedOrTrue != Item.ProjectedOrTrue) return false;
			if (VaryingAppliedLoadLocation != Item.VaryingAppliedLoadLocation) return false;
			if (!SubsequentAppliedLoads.ContentEquals(Item.SubsequentAppliedLoads))
				return false;
			return true;
		}

		/// <summary>
		/// Adds the content fields to a CRC32 in a fixed order and returns crc.Inverse. Changing
		/// the order or the set of fields changes every stored hash, and SameContent should keep
		/// comparing the same fields.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, appliedLoad_8);
			// The Data tag byte goes in first and the value byte only when it is present. An unset
			// entry and a set one therefore give different hashes even if their enum payloads
			// match.
			crc.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value)
				crc.Add((byte)globalOrLocal_9.Value);
			ImportIO.Add(crc, destabilizingLoad_10);
			ImportIO.Add(crc, causedBy_11);
			crc.Add((byte)projectedOrTrue_12.Data);
			if (projectedOrTrue_12.Data == DataEntry.Value)
				crc.Add((byte)projectedOrTrue_12.Value);
			ImportIO.Add(crc, varyingAppliedLoadLocation_13);
			// The id list goes through ImportExtensions.Add, unlike the single-entry fields, which
			// use ImportIO.Add.
			ImportExtensions.Add(crc, subsequentAppliedLoads_14);
			return crc.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns no ids.
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Hashes referenced entities by walking into them through Database and addOns, not by
		/// their ids, so equal structures in different databases can hash alike. Enums and the bool
		/// are added by value, using the same tag-then-value rule as ComputeContentHash. GlobalId
		/// and OwnerHistory are left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data);
			if (GlobalOrLocal.Data == DataEntry.Value)
				crc.Add((byte)GlobalOrLocal.Value);
			ImportIO.Add(crc, DestabilizingLoad);
			ImportDeepComparison.AddDeepHash(crc, Database, CausedBy, addOns);
			crc.Add((byte)ProjectedOrTrue.Data);
			if (ProjectedOrTrue.Data == DataEntry.Value)
				crc.Add((byte)ProjectedOrTrue.Value);
			ImportDeepComparison.AddDeepHash(crc, Database, VaryingAppliedLoadLocation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, SubsequentAppliedLoads, addOns);
			List<IfcId> additional;
			// Looks up the add-on list recorded for this entity's id, or null when addOns is null
			// or has no entry. The result is then hashed as a set and mixed into the total.
			var addOn = addOns != null && addOns.TryGetValue(IfcId, out additional) ? additional : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}
		
		/// <summary>
		/// Walks the same fields in the same order as DeepHash. References are compared through
		/// both databases and their add-on maps, while the enums and the bool are compared
		/// directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var Item = item as IfcStructuralLinearActionVarying;
			if (Item == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, Item.Database, Item.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, Item.Database, Item.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, Item.Database, Item.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, Item.Database, Item.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, Item.Database, Item.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, Item.Database, Item.AppliedLoad, itemAddOns)) return false;
			if (GlobalOrLocal != Item.GlobalOrLocal) return false;
			if (DestabilizingLoad != Item.DestabilizingLoad) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CausedBy, thisAddOns, Item.Database, Item.CausedBy, itemAddOns)) return false;
			if (ProjectedOrTrue != Item.ProjectedOrTrue) return false;
			if (!ImportDeepComparison.DeepEquals(Database, VaryingAppliedLoadLocation, thisAddOns, Item.Database, Item.VaryingAppliedLoadLocation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, SubsequentAppliedLoads, thisAddOns, Item.Database, Item.SubsequentAppliedLoads, itemAddOns)) return false;
			List<IfcId> additional;
			// Each side's add-on list is looked up under its own id in its own map, because the
			// two entities can carry different ids.
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out additional) ? additional : null;
			List<IfcId> itemAdditional;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(Item.IfcId, out itemAdditional) ? itemAdditional : null;
			// The add-on lists are compared as sets, with null standing for an entity that has no
			// entry.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, Item.Database, itemAddOn, itemAddOns, true)) return false;
			return true;
		}
	}
}
