/*
 * Defines three concrete quantity entities and an abstract quantity-set base. Each quantity holds
 * a name, a description, a unit, one numeric value and an optional formula reference. Objects come
 * from three paths: parsing positional STEP argument strings, Spawn (which reuses a database
 * object with identical content before allocating a new id), or AddCopyTo (which moves an object
 * into another database). The public constructors hash the five fields and register the object
 * with its database, while the private constructors only assign fields. SameContent compares
 * stored entries directly, whereas DeepHash and DeepEquals follow references and add-on lists in
 * one fixed field order.
 */
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using NotIfc.Ifc4x3Add2;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	#region Types

	/// <summary>
	/// Quantity whose value is an integer count. The count is the only field compared and hashed as
	/// a plain value rather than through a reference.
	/// </summary>
	public sealed class IfcQuantityCount
		: IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// Wrapped in an Entry so an unset count (DataEntry.Null) stays distinct from a real zero.
		/// The parser stores Null with 0 when the text cannot be read.
		/// </summary>
		public readonly Entry<int> CountValue;
		/// <summary>
		/// Reference to another object by id. ReferencedIfcIds reports it only when its Data is
		/// Value and the id is not IfcId.Null.
		/// </summary>
		public readonly Entry<IfcId> Formula;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcQuantityCount;
		}
		/// <summary>
		/// Computes the content hash from the five fields before chaining to the private
		/// constructor, then registers the object. Every path through this constructor, including
		/// parsing and AddCopyTo, therefore ends with the object added to its database.
		/// </summary>
		public IfcQuantityCount(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<int> countValue_4, Entry<IfcId> formula_5)
			: this(database, id, name_1, description_2, unit_3, countValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, countValue_4, formula_5))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Only assigns fields and never calls AddToDatabase. This lets Spawn build an unregistered
		/// probe with a null database and IfcId.Null, and lets Spawn register the real object
		/// itself after choosing its id.
		/// </summary>
		private IfcQuantityCount(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<int> countValue_4, Entry<IfcId> formula_5, uint contentHash)
			: base(database, id, name_1, description_2, unit_3, contentHash) // Base constructor
		{
			CountValue = countValue_4;
			Formula = formula_5;
		}
		/// <summary>
		/// Returns an existing object with identical content if the database has one; otherwise it
		/// creates and registers a new one. The probe carries the precomputed hash so ExistingIfcId
		/// can match against it. When several ids match, the smallest wins: matches 17 and 9 return
		/// object 9.
		/// </summary>
		public static IfcQuantityCount Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<int> countValue_4, Entry<IfcId> formula_5)
		{
			var contentHash = ComputeContentHash(name_1, description_2, unit_3, countValue_4, formula_5);
			var existing = db.ExistingIfcId(new IfcQuantityCount(null, IfcId.Null, name_1, description_2, unit_3, countValue_4, formula_5, contentHash));
			if (existing != null)
				return (IfcQuantityCount)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

			// New ids continue after the current maximum, so if MaxIfcId() is 41 the object gets
			// 42. The private constructor avoids recomputing the hash, which is why registration
			// follows explicitly.
			var obj = new IfcQuantityCount(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, countValue_4, formula_5, contentHash);
			obj.AddToDatabase();
			return obj;
		}
		/// <summary>
		/// Parses one record's argument strings in attribute order: name, description, unit, count,
		/// formula. The global id argument is discarded. A missing position is read as the STEP
		/// unset marker "$", so a list of three strings leaves count and formula parsed from "$".
		/// Each failed field logs a warning, clears ok and falls back to a Null entry. An object is
		/// therefore always built, and callers learn from the flag whether any field was lost.
		/// </summary>
		public static (bool, IfcBase) TryQuantityCountFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			var ok = true;
			// Positions beyond the list length fall back to "$" instead of indexing past the end.
			var str = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityCount {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityCount {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> unit_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityCount {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<int> countValue_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityCount {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {str}");
				countValue_4 = new Entry<int>(DataEntry.Null, 0);
			}
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> formula_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityCount {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				formula_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The public constructor registers the object in database even when ok is false, so
			// partially parsed records still enter the model.
			return (ok, new IfcQuantityCount(database, id, name_1, description_2, unit_3, countValue_4, formula_5));
		}

		/// <summary>
		/// Writes the entity back as a STEP line in the same attribute order the parser reads.
		/// Name, Description and Formula go through SelectToIfcString together with the database,
		/// while Unit and the count use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return $"{ImportIO.ToIfcString(IfcId)}= IFCQUANTITYCOUNT({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(Unit)},{ImportIO.ToIfcString(CountValue)},{ImportIO.SelectToIfcString(Formula, Database)});";
		}
		/// <summary>
		/// Yields the base class references first, then Formula when it holds a non-null id. The
		/// count is a plain value and adds nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (Formula.Data == DataEntry.Value)
			{
				var obj = Formula.Value;
				if (!obj.IsNull)
					yield return Formula.Value;
			}
		}
		/// <summary>
		/// Rebuilds this object in other, translating its own id and each reference through map via
		/// IfcIdCopy. The count is passed unchanged. Registration in other happens inside the
		/// public constructor call.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var unit_3 = Unit.IfcIdCopy(map);
			var formula_5 = Formula.IfcIdCopy(map);
			var copy = new IfcQuantityCount(other, id, name_1, description_2, unit_3, CountValue, formula_5);
		}
		/// <summary>
		/// Shallow and data comparisons are identical here: both compare the five entries as
		/// stored, without following references.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <summary>
		/// Compares entry by entry and stops at the first difference. References are equal only
		/// when they hold the same id, so two objects pointing at distinct targets with equal
		/// content differ here even though DeepEquals may match them.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcQuantityCount o))
				return false;
			if (Name != o.Name)
				return false;
			if (Description != o.Description)
				return false;
			if (Unit != o.Unit)
				return false;
			if (CountValue != o.CountValue)
				return false;
			return Formula == o.Formula;
		}
		/// <summary>
		/// Feeds the same five entries that SameContent compares into one CRC, in attribute order.
		/// Objects equal under SameContent therefore get equal content hashes, which Spawn relies
		/// on when probing. The finalised value is taken from Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<int> countValue_4, Entry<IfcId> formula_5)
		{
			var hashCode = new Crc32(); 
			hashCode.Add(name_1);
			hashCode.Add(description_2);
			hashCode.Add(unit_3);
			hashCode.Add(countValue_4);
			hashCode.Add(formula_5);
			return hashCode.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Hashes referenced objects by their content through AddDeepHash rather than by id, so
		/// copies with different ids but equal targets hash alike. The count is added directly. Any
		/// add-on list recorded under this object's id is then hashed as a set; a null addOns
		/// dictionary or a missing entry passes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hashCode = new Crc32();
			hashCode.AddDeepHash(Database, Name, addOns);
			hashCode.AddDeepHash(Database, Description, addOns);
			hashCode.AddDeepHash(Database, Unit, addOns);
			hashCode.Add(CountValue);
			hashCode.AddDeepHash(Database, Formula, addOns);
			var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
			hashCode.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return hashCode.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash field by field across two databases and returns false at the first
		/// mismatch, including a null item or a different entity type. References are compared
		/// through deep comparison of their targets. Finally, each side's add-on list, looked up by
		/// its own id in its own dictionary, is compared as a set.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcQuantityCount o))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, o.Database, o.Unit, itemAddOns))
				return false;
			if (CountValue != o.CountValue)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Formula, thisAddOns, o.Database, o.Formula, itemAddOns))
				return false;
			var thisExpressSet = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
			var otherExpressSet = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherList) ? otherList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressSet, thisAddOns, o.Database, otherExpressSet, itemAddOns, true);
		}
	}
	/// <summary>
	/// Same structure as IfcQuantityCount, with a double-valued length in place of the integer
	/// count. Construction, lookup, parsing, copying and comparison follow the same steps.
	/// </summary>
	public sealed class IfcQuantityLength
		: IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// Length held as Entry&lt;double&gt;. The parser stores Null with 0 when the text cannot
		/// be read.
		/// </summary>
		public readonly Entry<double> LengthValue;
		public readonly Entry<IfcId> Formula;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcQuantityLength;
		}
		public IfcQuantityLength(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5)
			: this(database, id, name_1, description_2, unit_3, lengthValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, lengthValue_4, formula_5))
		{
			// Registration happens here, so each object built through this constructor joins
			// database immediately.
			AddToDatabase();
		}
		private IfcQuantityLength(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5, uint contentHash)
			: base(database, id, name_1, description_2, unit_3, contentHash) // Base constructor
		{
			LengthValue = lengthValue_4;
			Formula = formula_5;
		}
		/// <summary>
		/// Reuses the lowest-id object with matching content, or appends a new one at MaxIfcId() +
		/// 1 and registers it explicitly because the private constructor does not.
		/// </summary>
		public static IfcQuantityLength Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5)
		{
			var contentHash = ComputeContentHash(name_1, description_2, unit_3, lengthValue_4, formula_5);
			var existing = db.ExistingIfcId(new IfcQuantityLength(null, IfcId.Null, name_1, description_2, unit_3, lengthValue_4, formula_5, contentHash));
			if (existing != null)
				return (IfcQuantityLength)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

			var obj = new IfcQuantityLength(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, lengthValue_4, formula_5, contentHash);
			obj.AddToDatabase();
			return obj;
		}
		/// <summary>
		/// Reads name, description, unit, length and formula from positions 0 to 4. Absent
		/// positions read as "$", and unparsable ones log a warning and become Null entries. ok
		/// reports whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryQuantityLengthFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			var ok = true;
			var str = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityLength {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityLength {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> unit_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityLength {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> lengthValue_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityLength {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str}");
				lengthValue_4 = new Entry<double>(DataEntry.Null, 0);
			}
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> formula_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityLength {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				formula_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (ok, new IfcQuantityLength(database, id, name_1, description_2, unit_3, lengthValue_4, formula_5));
		}

		/// <summary>
		/// Emits the IFCQUANTITYLENGTH line in parser order, formatting the length through
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return $"{ImportIO.ToIfcString(IfcId)}= IFCQUANTITYLENGTH({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(Unit)},{ImportIO.ToIfcString(LengthValue)},{ImportIO.SelectToIfcString(Formula, Database)});";
		}
		/// <summary>
		/// Reports base references plus Formula when it is set to a non-null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (Formula.Data == DataEntry.Value)
			{
				var obj = Formula.Value;
				if (!obj.IsNull)
					yield return Formula.Value;
			}
		}
		/// <summary>
		/// Remaps its own id and its references through map and builds the copy in other via the
		/// registering constructor. The length is carried over as is.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var unit_3 = Unit.IfcIdCopy(map);
			var formula_5 = Formula.IfcIdCopy(map);
			var copy = new IfcQuantityLength(other, id, name_1, description_2, unit_3, LengthValue, formula_5);
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <summary>
		/// Early-exit field comparison. A different entity type, even another quantity, is never
		/// equal.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcQuantityLength o))
				return false;
			if (Name != o.Name)
				return false;
			if (Description != o.Description)
				return false;
			if (Unit != o.Unit)
				return false;
			if (LengthValue != o.LengthValue)
				return false;
			return Formula == o.Formula;
		}
		/// <summary>
		/// Hashes the same entries SameContent compares, in attribute order, so content-equal
		/// objects share a hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> lengthValue_4, Entry<IfcId> formula_5)
		{
			var hashCode = new Crc32(); 
			hashCode.Add(name_1);
			hashCode.Add(description_2);
			hashCode.Add(unit_3);
			hashCode.Add(lengthValue_4);
			hashCode.Add(formula_5);
			return hashCode.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Kept in the same field order as DeepEquals. References contribute their targets' deep
		/// hashes, the length is hashed directly, and the add-on list for this id is hashed last as
		/// a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hashCode = new Crc32();
			hashCode.AddDeepHash(Database, Name, addOns);
			hashCode.AddDeepHash(Database, Description, addOns);
			hashCode.AddDeepHash(Database, Unit, addOns);
			hashCode.Add(LengthValue);
			hashCode.AddDeepHash(Database, Formula, addOns);
			var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
			hashCode.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return hashCode.Inverse;
		}
		/// <summary>
		/// Returns false for null, another type, or the first field whose deep comparison fails.
		/// The add-on lists of both sides are compared last, each looked up under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcQuantityLength o))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, o.Database, o.Unit, itemAddOns))
				return false;
			if (LengthValue != o.LengthValue)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Formula, thisAddOns, o.Database, o.Formula, itemAddOns))
				return false;
			var thisExpressSet = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
			var otherExpressSet = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherList) ? otherList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressSet, thisAddOns, o.Database, otherExpressSet, itemAddOns, true);
		}
	}
	/// <summary>
	/// Same structure as IfcQuantityLength, with the double value held in NumberValue and its own
	/// class id and STEP keyword.
	/// </summary>
	public sealed class IfcQuantityNumber
		: IfcPhysicalSimpleQuantity
	{
		/// <summary>
		/// Parse failure stores Null with 0, so an unset number stays distinguishable from zero.
		/// </summary>
		public readonly Entry<double> NumberValue;
		public readonly Entry<IfcId> Formula;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcQuantityNumber;
		}
		public IfcQuantityNumber(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> numberValue_4, Entry<IfcId> formula_5)
			: this(database, id, name_1, description_2, unit_3, numberValue_4, formula_5, ComputeContentHash(name_1, description_2, unit_3, numberValue_4, formula_5))
		{
			AddToDatabase();
		}
		private IfcQuantityNumber(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> numberValue_4, Entry<IfcId> formula_5, uint contentHash)
			: base(database, id, name_1, description_2, unit_3, contentHash) // Base constructor
		{
			NumberValue = numberValue_4;
			Formula = formula_5;
		}
		/// <summary>
		/// Content lookup first; on a miss, the new id is MaxIfcId() + 1 (for example 42 after 41),
		/// followed by explicit registration.
		/// </summary>
		public static IfcQuantityNumber Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> numberValue_4, Entry<IfcId> formula_5)
		{
			var contentHash = ComputeContentHash(name_1, description_2, unit_3, numberValue_4, formula_5);
			var existing = db.ExistingIfcId(new IfcQuantityNumber(null, IfcId.Null, name_1, description_2, unit_3, numberValue_4, formula_5, contentHash));
			if (existing != null)
				return (IfcQuantityNumber)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

			var obj = new IfcQuantityNumber(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, numberValue_4, formula_5, contentHash);
			obj.AddToDatabase();
			return obj;
		}
		/// <summary>
		/// Positional parser for name, description, unit, number and formula. Missing positions
		/// default to "$", and each failure logs a warning, clears ok and substitutes a Null entry
		/// before the object is built and registered.
		/// </summary>
		public static (bool, IfcBase) TryQuantityNumberFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			var ok = true;
			var str = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityNumber {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityNumber {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> unit_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityNumber {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<double> numberValue_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityNumber {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str}");
				numberValue_4 = new Entry<double>(DataEntry.Null, 0);
			}
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> formula_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, $"IfcQuantityNumber {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				formula_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (ok, new IfcQuantityNumber(database, id, name_1, description_2, unit_3, numberValue_4, formula_5));
		}

		/// <summary>
		/// Serialises in the same order the parser reads. Unit and NumberValue use ToIfcString,
		/// while the other entries are resolved against Database.
		/// </summary>
		public override string ToString()
		{
			return $"{ImportIO.ToIfcString(IfcId)}= IFCQUANTITYNUMBER({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(Unit)},{ImportIO.ToIfcString(NumberValue)},{ImportIO.SelectToIfcString(Formula, Database)});";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (Formula.Data == DataEntry.Value)
			{
				var obj = Formula.Value;
				if (!obj.IsNull)
					yield return Formula.Value;
			}
		}
		/// <summary>
		/// Copies into other with its own id and its references remapped through map. The
		/// registering constructor adds the copy there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var description_2 = Description.IfcIdCopy(map);
			var unit_3 = Unit.IfcIdCopy(map);
			var formula_5 = Formula.IfcIdCopy(map);
			var copy = new IfcQuantityNumber(other, id, name_1, description_2, unit_3, NumberValue, formula_5);
		}
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcQuantityNumber o))
				return false;
			if (Name != o.Name)
				return false;
			if (Description != o.Description)
				return false;
			if (Unit != o.Unit)
				return false;
			if (NumberValue != o.NumberValue)
				return false;
			return Formula == o.Formula;
		}
		/// <summary>
		/// Same hashing order as SameContent's fields, so Spawn's probe matches existing
		/// content-equal objects.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> numberValue_4, Entry<IfcId> formula_5)
		{
			var hashCode = new Crc32(); 
			hashCode.Add(name_1);
			hashCode.Add(description_2);
			hashCode.Add(unit_3);
			hashCode.Add(numberValue_4);
			hashCode.Add(formula_5);
			return hashCode.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Deep hash over referenced content, the plain number, and this id's add-on set. A null
		/// dictionary or a missing entry contributes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hashCode = new Crc32();
			hashCode.AddDeepHash(Database, Name, addOns);
			hashCode.AddDeepHash(Database, Description, addOns);
			hashCode.AddDeepHash(Database, Unit, addOns);
			hashCode.Add(NumberValue);
			hashCode.AddDeepHash(Database, Formula, addOns);
			var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
			hashCode.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return hashCode.Inverse;
		}
		/// <summary>
		/// Deep comparison in DeepHash's field order, ending with the two add-on sets looked up in
		/// their respective dictionaries.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcQuantityNumber o))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, o.Database, o.Unit, itemAddOns))
				return false;
			if (NumberValue != o.NumberValue)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Formula, thisAddOns, o.Database, o.Formula, itemAddOns))
				return false;
			var thisExpressSet = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisList) ? thisList : null;
			var otherExpressSet = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherList) ? otherList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressSet, thisAddOns, o.Database, otherExpressSet, itemAddOns, true);
		}
	}
	/// <summary>
	/// Abstract base for quantity sets. It adds no fields and passes the global id, owner history,
	/// name, description and precomputed content hash straight to IfcPropertySetDefinition.
	/// </summary>
	public abstract class IfcQuantitySet 
		: IfcPropertySetDefinition
	{
		protected IfcQuantitySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) // Base constructor
		{
		}

		/// <summary>
		/// Contributes no references of its own, so subclasses start from exactly the base set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
	}

	#endregion

}
