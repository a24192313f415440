/*
 * Represents one cost value entity: it builds the entity with a CRC32 content hash over its ten
 * attributes, parses it from STEP attribute strings, writes it back as a STEP line, copies it into
 * another database and compares it shallowly or deeply. The public constructor computes the hash
 * and then registers the object in its database. The private constructor only stores the values.
 * Spawn uses the private constructor twice: first for an unregistered probe that looks up an equal
 * entity, then for the new object, which it adds to the database explicitly. The parser never
 * throws on bad attributes; it substitutes Null entries and reports success through the first
 * tuple item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2  {
	// Algorithm from EN ISO 10303-21
	public sealed class IfcCostValue : IfcAppliedValue { // entity
		
		// Express ClassId
		public override IfcClassId ClassId() => IfcClassId.IfcCostValue;


		// Constructors
		public IfcCostValue(IfcDatabase database, IfcId id, 
		Entry<IfcId> name_1, 
		Entry<IfcId> description_2, 
		Entry<IfcId> appliedValue_3, 
		Entry<IfcId> unitBasis_4, 
		Entry<IfcId> applicableDate_5, 
		Entry<IfcId> fixedUntilDate_6, 
		Entry<IfcId> category_7, 
		Entry<IfcId> condition_8, 
		Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, 
		Entry<ReadOnlyCollection<IfcId>> components_10) 
		: this(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, category_7, condition_8, arithmeticOperator_9, components_10, ComputeContentHash(name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, category_7, condition_8, arithmeticOperator_9, components_10)) {
			// Runs after the private constructor has stored every attribute and the hash, so the
			// object is complete when it enters the database. Every object built through this
			// constructor, including parser results and copies, ends up registered in the database
			// it was given.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. This lets Spawn build a
		/// throwaway probe with a null database and IfcId.Null.
		/// </summary>
		private IfcCostValue(IfcDatabase database, IfcId id, 
		Entry<IfcId> name_1, 
		Entry<IfcId> description_2, 
		Entry<IfcId> appliedValue_3, 
		Entry<IfcId> unitBasis_4, 
		Entry<IfcId> applicableDate_5, 
		Entry<IfcId> fixedUntilDate_6, 
		Entry<IfcId> category_7, 
		Entry<IfcId> condition_8, 
		Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, 
		Entry<ReadOnlyCollection<IfcId>> components_10, uint contentHash) : base(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, category_7, condition_8, arithmeticOperator_9, components_10, contentHash) {
		}

		// Factory
		public static IfcCostValue Spawn(IfcDatabase db, 
		Entry<IfcId> name_1, 
		Entry<IfcId> description_2, 
		Entry<IfcId> appliedValue_3, 
		Entry<IfcId> unitBasis_4, 
		Entry<IfcId> applicableDate_5, 
		Entry<IfcId> fixedUntilDate_6, 
		Entry<IfcId> category_7, 
		Entry<IfcId> condition_8, 
		Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, 
		Entry<ReadOnlyCollection<IfcId>> components_10) {
			
			// Computed once so that the probe and the object that is finally created carry the
			// same hash that ExistingIfcId matches against.
			uint cHash = ComputeContentHash(name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, category_7, condition_8, arithmeticOperator_9, components_10);
			// The probe exists only for the lookup and is never added to any database.
			IEnumerable<IfcId> exist = db.ExistingIfcId(new IfcCostValue(null, IfcId.Null, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, category_7, condition_8, arithmeticOperator_9, components_10, cHash));
			// Reuse instead of duplicate: when equal entities already exist, the one with the
			// smallest numeric Id wins, e.g. matches 12 and 40 return entity 12.
			if (exist != null)
				return (IfcCostValue)db.GetObject(new IfcId(exist.Select(x => x.Id).Min()));

			// The new id is one above the current maximum, e.g. a maximum of 57 gives 58. The
			// private constructor is used, so AddToDatabase must be called by hand on the next
			// line.
			IfcCostValue s = new IfcCostValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, category_7, condition_8, arithmeticOperator_9, components_10, cHash);
			s.AddToDatabase();
			return s;
			
		}


		// Parser
		public static (bool, IfcBase) TryCostValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId, List<string> data) {
			// Stays true only while every attribute parses; the first failure sets it to false for
			// good.
			bool emptyAttributes = true;
			string dat;

			// A missing trailing attribute is read as "$", the STEP unset marker. With a
			// three-item list, for example, attributes 4 to 10 are parsed from "$". Indexing
			// starts at 0 because this entity has no GlobalId attribute in front.
			dat = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> name_1)) {
				// On failure a warning names the entity id and the raw text, and a Null entry
				// replaces the attribute so the object can still be built.
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> description_2)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (2 < data.Count ? data[2] : "$");
			// AppliedValue is a SELECT, so it is parsed with the database at hand, unlike the
			// plain reference attributes.
			if (!ImportIO.TrySelectFromIfcString(dat, database, out Entry<IfcId> appliedValue_3)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dat);
				appliedValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> unitBasis_4)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				unitBasis_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> applicableDate_5)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				applicableDate_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> fixedUntilDate_6)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				fixedUntilDate_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> category_7)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				category_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> condition_8)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				condition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcArithmeticOperatorEnum> from " + dat);
				// The fallback for an enum attribute is the NULL member wrapped in a Null entry.
				arithmeticOperator_9 = new Entry<IfcArithmeticOperatorEnum>(DataEntry.Null, IfcArithmeticOperatorEnum.NULL);
			}
			
			dat = (9 < data.Count ? data[9] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<ReadOnlyCollection<IfcId>> components_10)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCostValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dat);
				// The fallback holds the shared empty collection rather than null, so hashing and
				// ContentEquals still receive a collection.
				components_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
			// The public constructor registers the result under the id taken from the file, with a
			// hash computed from the parsed or substituted values.
			return (emptyAttributes, new IfcCostValue(database, id, name_1, description_2, appliedValue_3, unitBasis_4, applicableDate_5, fixedUntilDate_6, category_7, condition_8, arithmeticOperator_9, components_10));
		}


		// ToString
		public override string ToString() => ImportIO.ToIfcString(IfcId) + @"= IFCCOSTVALUE(" + 
			ImportIO.SelectToIfcString(Name, Database) + @"," + 
			ImportIO.SelectToIfcString(Description, Database) + @"," + 
			ImportIO.SelectToIfcString(AppliedValue, Database) + @"," + 
			ImportIO.ToIfcString(UnitBasis) + @"," + 
			ImportIO.SelectToIfcString(ApplicableDate, Database) + @"," + 
			ImportIO.SelectToIfcString(FixedUntilDate, Database) + @"," + 
			ImportIO.SelectToIfcString(Category, Database) + @"," + 
			ImportIO.SelectToIfcString(Condition, Database) + @"," + 
			ImportIO.ToIfcString(ArithmeticOperator) + @"," + 
			ImportIO.ToIfcString(Components) + @");";


		// Owned child entities (as reference list)
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


		// Recursive functions
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// map translates ids of this database into ids for the other database; iCpy becomes
			// the copy's own id.
			IfcId iCpy = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> name_1Cpy = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_2Cpy = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> appliedValue_3Cpy = ImportExtensions.IfcIdCopy(AppliedValue, map);
			Entry<IfcId> unitBasis_4Cpy = ImportExtensions.IfcIdCopy(UnitBasis, map);
			Entry<IfcId> applicableDate_5Cpy = ImportExtensions.IfcIdCopy(ApplicableDate, map);
			Entry<IfcId> fixedUntilDate_6Cpy = ImportExtensions.IfcIdCopy(FixedUntilDate, map);
			Entry<IfcId> category_7Cpy = ImportExtensions.IfcIdCopy(Category, map);
			Entry<IfcId> condition_8Cpy = ImportExtensions.IfcIdCopy(Condition, map);
			Entry<ReadOnlyCollection<IfcId>> components_10Cpy = ImportExtensions.IfcIdCopy(Components, map);
			// ArithmeticOperator holds no id and is passed through unchanged. The public
			// constructor registers the copy in other, so the returned reference is not needed.
			new IfcCostValue(other, iCpy, name_1Cpy, description_2Cpy, appliedValue_3Cpy, unitBasis_4Cpy, applicableDate_5Cpy, fixedUntilDate_6Cpy, category_7Cpy, condition_8Cpy, ArithmeticOperator, components_10Cpy);
		}

		// Compare function
		public override bool SameData(IIfcBase item) => SameContent(item);
	
		/// <summary>
		/// Compares every attribute one by one. SameData delegates here because this entity has no
		/// GlobalId or OwnerHistory to compare in addition.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcCostValue a)) return false;
			if (Name != a.Name) return false;
			if (Description != a.Description) return false;
			if (AppliedValue != a.AppliedValue) return false;
			if (UnitBasis != a.UnitBasis) return false;
			if (ApplicableDate != a.ApplicableDate) return false;
			if (FixedUntilDate != a.FixedUntilDate) return false;
			if (Category != a.Category) return false;
			if (Condition != a.Condition) return false;
			if (ArithmeticOperator != a.ArithmeticOperator) return false;
			// Components is compared by its content rather than by reference.
			if (!Components.ContentEquals(a.Components)) return false;
			return true;
		}

		/// <summary>
		/// Feeds the attributes to the CRC in attribute order. The order matters: the same values
		/// in another order give a different hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, Entry<IfcId> category_7, Entry<IfcId> condition_8, Entry<IfcArithmeticOperatorEnum> arithmeticOperator_9, Entry<ReadOnlyCollection<IfcId>> components_10) {
			Crc32 cc = new Crc32 ();
			ImportIO.Add (cc, name_1);
			ImportIO.Add (cc, description_2);
			ImportIO.Add (cc, appliedValue_3);
			ImportIO.Add (cc, unitBasis_4);
			ImportIO.Add (cc, applicableDate_5);
			ImportIO.Add (cc, fixedUntilDate_6);
			ImportIO.Add (cc, category_7);
			ImportIO.Add (cc, condition_8);
			// An enum contributes its Data kind byte and, only when Data is Value, the enum byte
			// too, so an unset attribute and a set one never feed the same bytes.
			cc.Add ((byte)arithmeticOperator_9.Data);
			if (arithmeticOperator_9.Data == DataEntry.Value) cc.Add ((byte)arithmeticOperator_9.Value);

			cc.Add (components_10);

			return cc.Inverse;
		}
		
		// list of all possible parent entities (list of children in Value only, that does not occur elsewhere in that object)
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId> ();
		
		// deep comparison functions
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			// Unlike ComputeContentHash, this follows referenced entities through
			// ImportDeepComparison. Two equal structures in different databases, with different
			// ids, can therefore hash alike.
			Crc32 cc = new Crc32 ();
			
			ImportDeepComparison.AddDeepHash(cc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, AppliedValue, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, UnitBasis, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, ApplicableDate, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, FixedUntilDate, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, Category, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, Condition, addOns);
			cc.Add ((byte)ArithmeticOperator.Data);
			if (ArithmeticOperator.Data == DataEntry.Value) cc.Add ((byte)ArithmeticOperator.Value);
			ImportDeepComparison.AddDeepHash(cc, Database, Components, addOns);

			// Add-ons registered under this entity's id are hashed as an unordered set; a missing
			// map or a missing entry passes null.
			List<IfcId> refs = (addOns != null && addOns.TryGetValue (IfcId, out List<IfcId> iRefs)) ? iRefs : null;
			cc.Add (SharedDeepComparison.DeepHashExpressSet (Database, refs, addOns, true));
			return cc.Inverse;
		}
		
		/// <summary>
		/// Mirrors DeepHash field by field in the same order and stops at the first difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcCostValue a)) return false;
			
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, AppliedValue, thisAddOns, a.Database, a.AppliedValue, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, UnitBasis, thisAddOns, a.Database, a.UnitBasis, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableDate, thisAddOns, a.Database, a.ApplicableDate, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, FixedUntilDate, thisAddOns, a.Database, a.FixedUntilDate, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, a.Database, a.Category, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Condition, thisAddOns, a.Database, a.Condition, itemAddOns)) return false;
			// The enum references nothing, so a direct comparison is enough.
			if (ArithmeticOperator != a.ArithmeticOperator) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Components, thisAddOns, a.Database, a.Components, itemAddOns)) return false;

			// Each side looks up its add-on list under its own id, since the two ids may differ
			// across databases; the two lists are then compared as sets.
			List<IfcId> refsA = (thisAddOns != null && thisAddOns.TryGetValue (IfcId, out List<IfcId> iRefsA)) ? iRefsA : null;
			List<IfcId> refsB = (itemAddOns != null && itemAddOns.TryGetValue (a.IfcId, out List<IfcId> iRefsB)) ? iRefsB : null;
			return SharedDeepComparison.DeepEqualsExpressSet (Database, refsA, thisAddOns, a.Database, refsB, itemAddOns, true);
		}
	}
} // NotIfc.Ifc4x3Add2
