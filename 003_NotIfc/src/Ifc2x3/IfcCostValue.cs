/*
 * Represents a cost value record of eight entries that reference other entities in an IfcDatabase,
 * with import, export, copy, comparison and hashing. Every construction path ends in the private
 * constructor, which stores the fields together with a CRC32 content hash. The public constructor
 * and Spawn then register the result with AddToDatabase. Spawn reuses an existing matching record
 * instead of adding a duplicate, while the import parser always builds a new one. SameContent and
 * the content hash cover the same eight fields, and DeepHash and DeepEquals extend that comparison
 * through referenced entities and add-on sets, so all four must change together when a field is
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCostValue : IfcAppliedValue, IIfcMetricValueSelect
	{
		/// <summary>
		/// Each entry's Data flag says whether Value holds an id; ReferencedIfcIds yields Value
		/// only when Data is Value and the id is not null.
		/// </summary>
		public readonly Entry<IfcId> CostType;
		public readonly Entry<IfcId> Condition;
		public override IfcClassId ClassId() { return IfcClassId.IfcCostValue; }
		/// <summary>
		/// The content hash is computed before delegating because the base constructor takes it as
		/// an argument; the finished object is then registered, so this path always adds to the
		/// given database.
		/// </summary>
		public IfcCostValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> costType_7, Entry<IfcId> condition_8) : 
				this(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, costType_7, condition_8, ComputeContentHash(name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, costType_7, condition_8))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields without registering anything, so Spawn can use it both for an
		/// unregistered lookup probe with a null database and for the new instance it adds itself.
		/// </summary>
		private IfcCostValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> costType_7, Entry<IfcId> condition_8, uint contentHash) :
				base(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, contentHash)
  {
			CostType = costType_7;
			Condition = condition_8;
		}
		public static IfcCostValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> costType_7, Entry<IfcId> condition_8)
		{
			// The hash is computed once and shared by the probe and, when nothing matches, by the
			// new instance.
			uint spawnContentHash = ComputeContentHash(name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, costType_7, condition_8);
			// The probe has no database and IfcId.Null; it only carries the fields and hash for
			// the lookup, and a null result means no match.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCostValue(null, IfcId.Null, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, costType_7, condition_8, spawnContentHash));
			if (existing != null)
				return (IfcCostValue)db.GetObject(new IfcId(existing.Min(x => x.Id)));
			// New ids continue past the highest in use, so with MaxIfcId 41 the record gets 42;
			// the private constructor does not register, hence the explicit AddToDatabase next.
			var ret = new IfcCostValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, costType_7, condition_8, spawnContentHash);
			ret.AddToDatabase();
			return ret;
		}

		/// <summary>
		/// Parses the eight attributes by position; an index beyond the list reads as "$", so a
		/// five-item list leaves the last three attributes treated as "$". Each attribute that
		/// fails to parse is reported as an error, replaced with a null entry and clears the
		/// returned flag, but the object is still built and, through the public constructor, added
		/// to the database.
		/// </summary>
		public static (bool, IfcBase) TryCostValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			string item;
			bool good = true;
			item = (0 < data.Count) ? data[0] : "$";
			Entry<IfcId> name_1;
			if (!ImportIO.TryFromIfcString(item, out name_1)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> description_2;
			if (!ImportIO.TryFromIfcString(item, out description_2)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> appliedValue_3;
			// AppliedValue, ApplicableDate and FixedUntilDate are parsed as select values with the
			// database, unlike the plain id entries.
			if (!ImportIO.TrySelectFromIfcString(item, database, out appliedValue_3)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + item); appliedValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> unitBasis_4;
			if (!ImportIO.TryFromIfcString(item, out unitBasis_4)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); unitBasis_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> applicableDate_5;
			if (!ImportIO.TrySelectFromIfcString(item, database, out applicableDate_5)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + item); applicableDate_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> fixedUntilDate_6;
			if (!ImportIO.TrySelectFromIfcString(item, database, out fixedUntilDate_6)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + item); fixedUntilDate_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> costType_7;
			if (!ImportIO.TryFromIfcString(item, out costType_7)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); costType_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> condition_8;
			if (!ImportIO.TryFromIfcString(item, out condition_8)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); condition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (good, new IfcCostValue(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, costType_7, condition_8));
		}

		public override string ToString()
		{
			// Attributes are written in the order they are parsed; UnitBasis uses ToIfcString, the
			// others go through SelectToIfcString against this database.
			return IfcId.ToIfcString() + "= IFCCOSTVALUE(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + AppliedValue.SelectToIfcString(Database) + "," + UnitBasis.ToIfcString() + "," + ApplicableDate.SelectToIfcString(Database) + "," + FixedUntilDate.SelectToIfcString(Database) + "," + CostType.SelectToIfcString(Database) + "," + Condition.SelectToIfcString(Database) + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Inherited references come first, then the two own ones.
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
			if (CostType.Data == DataEntry.Value && !CostType.Value.IsNull) yield return CostType.Value;
			if (Condition.Data == DataEntry.Value && !Condition.Value.IsNull) yield return Condition.Value;
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this object's own, is translated through map into the target
			// database, and the public constructor registers the copy in other.
			IfcId i = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map);
			Entry<IfcId> description_2 = Description.IfcIdCopy(map);
			Entry<IfcId> appliedValue_3 = AppliedValue.IfcIdCopy(map);
			Entry<IfcId> unitBasis_4 = UnitBasis.IfcIdCopy(map);
			Entry<IfcId> applicableDate_5 = ApplicableDate.IfcIdCopy(map);
			Entry<IfcId> fixedUntilDate_6 = FixedUntilDate.IfcIdCopy(map);
			Entry<IfcId> costType_7 = CostType.IfcIdCopy(map);
			Entry<IfcId> condition_8 = Condition.IfcIdCopy(map);
			IfcCostValue ret = new IfcCostValue(other, i, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, costType_7, condition_8);
		}

		public override bool SameData(IIfcBase item)
		{
			// There are no identity attributes beyond content, so data equality is content
			// equality.
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var other = item as IfcCostValue;
				if (other != null)
					if (Name == other.Name)
						if (Description == other.Description)
							if (AppliedValue == other.AppliedValue)
								if (UnitBasis == other.UnitBasis)
									if (ApplicableDate == other.ApplicableDate)
										if (FixedUntilDate == other.FixedUntilDate)
											if (CostType == other.CostType)
												if (Condition == other.Condition)
												return true;
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> costType_7, Entry<IfcId> condition_8)
		{
			// Fields are added in declaration order; reordering them changes the hash of every
			// record.
			var crc = new Obtevia.Crc32();
			crc.Add(name_1);
			crc.Add(description_2);
			crc.Add(appliedValue_3);
			crc.Add(unitBasis_4);
			crc.Add(applicableDate_5);
			crc.Add(fixedUntilDate_6);
			crc.Add(costType_7);
			crc.Add(condition_8);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Unlike the content hash, each entry is hashed by way of Database and the add-on map
			// rather than by its raw id; the add-on ids listed for this IfcId are folded in last,
			// or a null set when there are none.
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, AppliedValue, addOns);
			crc.AddDeepHash(Database, UnitBasis, addOns);
			crc.AddDeepHash(Database, ApplicableDate, addOns);
			crc.AddDeepHash(Database, FixedUntilDate, addOns);
			crc.AddDeepHash(Database, CostType, addOns);
			crc.AddDeepHash(Database, Condition, addOns);
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var v1) ? v1 : null;
			crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Fields are checked in declaration order, returning at the first mismatch; references
			// are compared across the two databases, then each side's add-on set is looked up by
			// its own IfcId and compared.
			if (item == null)
				return false;
			var comp = item as IfcCostValue;
			if (comp == null)
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, comp.Database, comp.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, comp.Database, comp.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(AppliedValue, thisAddOns, comp.Database, comp.AppliedValue, itemAddOns))
				return false;
			if (!Database.DeepEquals(UnitBasis, thisAddOns, comp.Database, comp.UnitBasis, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableDate, thisAddOns, comp.Database, comp.ApplicableDate, itemAddOns))
				return false;
			if (!Database.DeepEquals(FixedUntilDate, thisAddOns, comp.Database, comp.FixedUntilDate, itemAddOns))
				return false;
			if (!Database.DeepEquals(CostType, thisAddOns, comp.Database, comp.CostType, itemAddOns))
				return false;
			if (!Database.DeepEquals(Condition, thisAddOns, comp.Database, comp.Condition, itemAddOns))
				return false;
			var thisAddOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var v2) ? v2 : null;
			var itemAddOns1 = itemAddOns != null && itemAddOns.TryGetValue(comp.IfcId, out var v3) ? v3 : null;
			return Database.DeepEqualsExpressSet(thisAddOns1, thisAddOns, comp.Database, itemAddOns1, itemAddOns, true);
		}
	}
}
