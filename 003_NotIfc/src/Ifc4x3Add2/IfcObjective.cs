/*
 * Represents an objective constraint entity: four attributes of its own stacked on the seven
 * passed to the IfcConstraint base. Entities come from parsed file text through
 * TryObjectiveFromIfcString, from Spawn, which reuses a matching entity before creating a new one,
 * or from AddCopyTo into another database; the public constructor computes the content hash and
 * registers the entity. ComputeContentHash, DeepHash, DeepEquals and ToString all walk the
 * attributes in the same order, with the three enumeration attributes handled by their Data marker
 * and value rather than as references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	//17.NNN	IfcObjective
	// General supertype: IfcConstraint 
	public sealed class IfcObjective : IfcConstraint
	{
		/// <summary>
		/// Assigned once in the private constructor; BenchmarkValues holds a list of entity ids,
		/// while LogicalAggregator and ObjectiveQualifier are plain enumeration entries that never
		/// need id remapping.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> BenchmarkValues;
		public readonly Entry<IfcLogicalOperatorEnum> LogicalAggregator;
		public readonly Entry<IfcObjectiveEnum> ObjectiveQualifier;
		public readonly Entry<IfcId> UserDefinedQualifier;

		public override IfcClassId ClassId() => IfcClassId.IfcObjective;
		/// <summary>
		/// Computes the content hash from the attribute values, passes everything to the private
		/// constructor and then adds the entity to database, so every object built through this
		/// constructor is registered as a side effect.
		/// </summary>
		public IfcObjective(IfcDatabase database, IfcId id, 
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, 
			Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, 
			Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11) 
			: this (database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11, ComputeContentHash(name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Only stores fields and the hash; it registers nothing, which lets Spawn build a
		/// throwaway probe with a null database and IfcId.Null.
		/// </summary>
		private IfcObjective(IfcDatabase database, IfcId id, 
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, 
			Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, 
			Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11, 
			uint contentHash) 
			: base(database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, contentHash)
		{
			BenchmarkValues  = benchmarkValues_8;
			LogicalAggregator  = logicalAggregator_9;
			ObjectiveQualifier  = objectiveQualifier_10;
			UserDefinedQualifier  = userDefinedQualifier_11;
		}

		public static IfcObjective Spawn(IfcDatabase db, 
			Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, 
			Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, 
			Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11)
		{
			// The hash is computed once and shared by the probe and, if no match exists, the new
			// entity, so both carry the same value.
			var c = ComputeContentHash(name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11);
			// The probe is never registered; it only serves to ask db for ids of existing entities
			// with the same content.
			var ids = db.ExistingIfcId(new IfcObjective(null, IfcId.Null, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11, c));
			if (ids != null)
			{
				// When several entities match, the one with the smallest numeric id wins, e.g.
				// matches 12 and 40 return entity 12.
				return (IfcObjective)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
			}
			// A new entity takes the id after the database's current maximum, e.g. a maximum of 57
			// gives 58; it is built through the private constructor, so the explicit AddToDatabase
			// call below is its only registration.
			var r = new IfcObjective(db, new IfcId(db.MaxIfcId() +1), name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11, c);
			r.AddToDatabase();
			return r;
		}

		/// <summary>
		/// Parses attributes by position; a position that fails is logged as an error, replaced by
		/// a Null entry and clears success, and parsing goes on so every bad attribute is reported
		/// in one pass.
		/// </summary>
		public static (bool, IfcBase) TryObjectiveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			//Attribute  1  : 	Entry<IfcId> 	(REAL, INTEGER, LOGICAL, BOOLEAN or STRING) IfcLabel
			string str;
			bool success = true;
			// A list shorter than the attribute index is parsed as the text "$", e.g. nine items
			// leave attributes 10 and 11 to be read from "$".
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			//Attribute  2  : 	Entry<IfcId> 	(REAL, INTEGER, LOGICAL, BOOLEAN or STRING) IfcText
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			//Attribute  3  : 	Entry<IfcConstraintEnum> 	(IfcConstraintEnum)
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcConstraintEnum> constraintGrade_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcConstraintEnum> from " + str);
				constraintGrade_3 = new Entry<IfcConstraintEnum>(DataEntry.Null, IfcConstraintEnum.NULL);
			}

			//Attribute  4  : 	Entry<IfcId> 	(REAL, INTEGER, LOGICAL, BOOLEAN or STRING) IfcLabel
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> constraintSource_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				constraintSource_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			//Attribute  5  : 	Entry<Select(IfcId)> 	(IfcActorSelect) IfcResourceActorSelect
			str = 4 < data.Count ? data[4] : "$";
			// CreatingActor is the only attribute parsed as a select, which is why this call alone
			// receives the database.
			if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> creatingActor_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				creatingActor_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			//Attribute  6  : 	Entry<IfcId> 	(REAL, INTEGER, LOGICAL, BOOLEAN or STRING) IfcLabel
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> creationTime_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				creationTime_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			//Attribute  7  : 	Entry<IfcId> 	(REAL, INTEGER, LOGICAL, BOOLEAN or STRING) IfcLabel
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> userDefinedGrade_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				userDefinedGrade_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			//Attribute  8  : 	Entry<ReadOnlyCollection<IfcId>> 	(IfcAppliedValueSelect) IfcAppliedValueSelect
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// A failed list parse falls back to a Null entry carrying
				// ImportIO.EmptyIfcIdCollection rather than a null reference.
				benchmarkValues_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			//Attribute  9  : 	Entry<IfcLogicalOperatorEnum> 	(IfcLogicalOperatorEnum)
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcLogicalOperatorEnum> logicalAggregator_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcLogicalOperatorEnum> from " + str);
				logicalAggregator_9 = new Entry<IfcLogicalOperatorEnum>(DataEntry.Null, IfcLogicalOperatorEnum.NULL);
			}

			//Attribute  10 : 	Entry<IfcObjectiveEnum> 	(IfcObjectiveEnum)
			str = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcObjectiveEnum> objectiveQualifier_10))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcObjectiveEnum> from " + str);
				objectiveQualifier_10 = new Entry<IfcObjectiveEnum>(DataEntry.Null, IfcObjectiveEnum.NULL);
			}

			//Attribute  11 : 	Entry<IfcId> 	(REAL, INTEGER, LOGICAL, BOOLEAN or STRING) IfcLabel
			str = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> userDefinedQualifier_11))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcObjective " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				userDefinedQualifier_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Both branches build the entity through the public constructor, so it is added to
			// database even when some attributes fell back to Null; only the returned flag tells
			// the caller whether every attribute parsed.
			if (success)
				return (true, new IfcObjective(database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11));
			else
				return (false, new IfcObjective(database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmarkValues_8, logicalAggregator_9, objectiveQualifier_10, userDefinedQualifier_11));
		}

		/// <summary>
		/// Writes the entity's id, the keyword and all eleven attributes in declaration order;
		/// enumeration and list fields use ToIfcString, while id-valued fields go through
		/// SelectToIfcString with Database.
		/// </summary>
		public override string ToString()
			=> this.IfcId.ToIfcString() + "= IFCOBJECTIVE(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ConstraintGrade.ToIfcString() + "," + ConstraintSource.SelectToIfcString(Database) + "," + CreatingActor.SelectToIfcString(Database) + "," + CreationTime.SelectToIfcString(Database) + "," + UserDefinedGrade.SelectToIfcString(Database) + "," + BenchmarkValues.ToIfcString() + "," + LogicalAggregator.ToIfcString() + "," + ObjectiveQualifier.ToIfcString() + "," + UserDefinedQualifier.SelectToIfcString(Database) + ");";

		/// <summary>
		/// Extends the base list with every non-null id in BenchmarkValues and with
		/// UserDefinedQualifier when set; an entry that is not in the Value state, or a null
		/// collection, contributes nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds())
				yield return x;
			if (this.BenchmarkValues.Data == DataEntry.Value && this.BenchmarkValues.Value != null)
				foreach (var x in this.BenchmarkValues.Value.Where(id => !id.IsNull))
					yield return x;
			if (this.UserDefinedQualifier.Data == DataEntry.Value)
				if (!this.UserDefinedQualifier.Value.IsNull)
					yield return this.UserDefinedQualifier.Value;
		}

		/// <summary>
		/// Rebuilds this entity in other, translating its own id and every id-valued attribute
		/// through map with IfcIdCopy; the three enumeration attributes pass through unchanged. The
		/// public constructor recomputes the hash and registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var idcopy = this.IfcId.IfcIdCopy(map);
			var name_copy = Name.IfcIdCopy(map);
			var description_copy = Description.IfcIdCopy(map);
			var constraintSource_copy = ConstraintSource.IfcIdCopy(map);
			var creatingActor_copy = CreatingActor.IfcIdCopy(map);
			var creationTime_copy = CreationTime.IfcIdCopy(map);
			var userDefinedGrade_copy = UserDefinedGrade.IfcIdCopy(map);
			var benchmarkValues_copy = BenchmarkValues.IfcIdCopy(map);
			var userDefinedQualifier_copy = UserDefinedQualifier.IfcIdCopy(map);
			new IfcObjective(other, idcopy,
				name_copy, description_copy, ConstraintGrade, constraintSource_copy,
				creatingActor_copy, creationTime_copy, userDefinedGrade_copy, benchmarkValues_copy,
				LogicalAggregator, ObjectiveQualifier, userDefinedQualifier_copy);
		}

		/// <summary>
		/// Shallow data equality and content equality are the same test for this entity.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Requires an IfcObjective and stops at the first differing attribute; BenchmarkValues is
		/// compared through ContentEquals, every other attribute with ==. Entity ids and databases
		/// are not compared.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcObjective other)
				if (this.Name == other.Name)
					if (this.Description == other.Description)
						if (this.ConstraintGrade == other.ConstraintGrade)
							if (this.ConstraintSource == other.ConstraintSource)
								if (this.CreatingActor == other.CreatingActor)
									if (this.CreationTime == other.CreationTime)
										if (this.UserDefinedGrade == other.UserDefinedGrade)
											if (this.BenchmarkValues.ContentEquals(other.BenchmarkValues))
												if (this.LogicalAggregator == other.LogicalAggregator)
													if (this.ObjectiveQualifier == other.ObjectiveQualifier)
														if (this.UserDefinedQualifier == other.UserDefinedQualifier)
															return true;
			return false;
		}

		/// <summary>
		/// Feeds each attribute into a CRC32 in declaration order; reordering these calls changes
		/// every stored hash, so the order must stay aligned with DeepHash and the constructors'
		/// argument order.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<ReadOnlyCollection<IfcId>> benchmarkValues_8, Entry<IfcLogicalOperatorEnum> logicalAggregator_9, Entry<IfcObjectiveEnum> objectiveQualifier_10, Entry<IfcId> userDefinedQualifier_11)
		{
			Obtevia.Crc32 result = new Obtevia.Crc32();
			result.Add(name_1);
			result.Add(description_2);
			// An enumeration adds its Data marker byte and, only when Data is Value, a second byte
			// with the value, so a Null entry hashes the same whatever value it carries.
			result.Add((byte)constraintGrade_3.Data);
			if (constraintGrade_3.Data == DataEntry.Value)
				result.Add((byte)constraintGrade_3.Value);

			result.Add(constraintSource_4);
			result.Add(creatingActor_5);
			result.Add(creationTime_6);
			result.Add(userDefinedGrade_7);
			result.Add(benchmarkValues_8);
			result.Add((byte)logicalAggregator_9.Data);
			if (logicalAggregator_9.Data == DataEntry.Value)
				result.Add((byte)logicalAggregator_9.Value);

			result.Add((byte)objectiveQualifier_10.Data);
			if (objectiveQualifier_10.Data == DataEntry.Value)
				result.Add((byte)objectiveQualifier_10.Value);

			result.Add(userDefinedQualifier_11);

			return result.Inverse;
		}

		/// <summary>
		/// This entity names no add-on targets.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Array.Empty<IfcId>();

		/// <summary>
		/// Same attribute order and enumeration handling as ComputeContentHash, but id-valued
		/// attributes are hashed through AddDeepHash, which receives Database and addOns, so the
		/// hash follows referenced entities instead of their raw ids.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, this.Name, addOns);
			crc32.AddDeepHash(Database, this.Description, addOns);
			crc32.Add((byte)this.ConstraintGrade.Data);
			if (this.ConstraintGrade.Data == DataEntry.Value)
				crc32.Add((byte)this.ConstraintGrade.Value);

			crc32.AddDeepHash(Database, this.ConstraintSource, addOns);
			crc32.AddDeepHash(Database, this.CreatingActor, addOns);
			crc32.AddDeepHash(Database, this.CreationTime, addOns);
			crc32.AddDeepHash(Database, this.UserDefinedGrade, addOns);
			crc32.AddDeepHash(Database, this.BenchmarkValues, addOns);
			crc32.Add((byte)this.LogicalAggregator.Data);
			if (this.LogicalAggregator.Data == DataEntry.Value)
				crc32.Add((byte)this.LogicalAggregator.Value);

			crc32.Add((byte)this.ObjectiveQualifier.Data);
			if (this.ObjectiveQualifier.Data == DataEntry.Value)
				crc32.Add((byte)this.ObjectiveQualifier.Value);

			crc32.AddDeepHash(Database, this.UserDefinedQualifier, addOns);
			// The add-on list recorded for this entity's id, or null when addOns is null or has no
			// entry for it, is hashed last as a set.
			List<IfcId> invProps = addOns != null && addOns.TryGetValue(this.IfcId, out var x) ? x : null;
			crc32.Add(Database.DeepHashExpressSet(invProps, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: enumerations are compared directly, id-valued attributes through
		/// ImportDeepComparison across the two databases, each with its own add-on map, and the
		/// first mismatch returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcObjective other))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (this.ConstraintGrade != other.ConstraintGrade)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.ConstraintSource, thisAddOns, other.Database, other.ConstraintSource, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.CreatingActor, thisAddOns, other.Database, other.CreatingActor, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.CreationTime, thisAddOns, other.Database, other.CreationTime, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.UserDefinedGrade, thisAddOns, other.Database, other.UserDefinedGrade, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.BenchmarkValues, thisAddOns, other.Database, other.BenchmarkValues, itemAddOns))
				return false;
			if (this.LogicalAggregator != other.LogicalAggregator)
				return false;
			if (this.ObjectiveQualifier != other.ObjectiveQualifier)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.UserDefinedQualifier, thisAddOns, other.Database, other.UserDefinedQualifier, itemAddOns))
				return false;
			// Each side looks up its add-on list under its own id in its own map, so equal
			// entities may have different ids; a missing list is passed on as null for the set
			// comparison.
			List<IfcId> thisInvProps = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var x) ? x : null;
			List<IfcId> itemInvProps = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisInvProps, thisAddOns, other.Database, itemInvProps, itemAddOns, true))
				return false;
			return true;
		}

	}
}
