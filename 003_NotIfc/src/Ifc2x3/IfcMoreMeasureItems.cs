/*
 * Wraps single scalar values (a double, an int, or nothing) as immutable database items that
 * reference no other item. Each type is created through its static Spawn. Spawn builds a throwaway
 * probe carrying the content hash and asks the database whether equal content is already stored.
 * If so it returns that stored object; if not, it adds a new one under an id one below the
 * database's current minimum. AddCopyTo rebuilds an item in another database through the
 * three-argument constructor, which hashes and registers in one step. Equality, hashing and deep
 * comparison all reduce to the wrapped value, and ToString renders the item as an uppercase type
 * name with the value in parentheses.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Wraps one double with no range limit; ValidData accepts every value, NaN and infinities
	/// included.
	/// </summary>
	public sealed class IfcMoistureDiffusivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		/// <summary>
		/// Readonly and set only by the four-argument constructor; the base's content hash is
		/// derived from this same number, which is why it may not change after construction.
		/// </summary>
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcMoistureDiffusivityMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMoistureDiffusivityMeasure;
		public double GetData => Value;
		/// <summary>
		/// Always true: the type puts no range on its value, and the database parameter is not
		/// read.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;
		/// <summary>
		/// Used by AddCopyTo: computes the hash from the value and registers the object with its
		/// database immediately, so the caller needs no further step.
		/// </summary>
		private IfcMoistureDiffusivityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		/// <summary>
		/// Builds the object without registering it. Spawn relies on this twice: for the
		/// null-database probe, which must never reach a database, and for the new item, which
		/// Spawn registers itself only after the duplicate check.
		/// </summary>
		private IfcMoistureDiffusivityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		/// <summary>
		/// Returns the stored item with equal content if the database has one, so spawning 2.5
		/// twice yields the same object and one id. Otherwise the new item takes the id one below
		/// db.MinIfcId(); for example a minimum of -4 gives -5.
		/// </summary>
		public static IfcMoistureDiffusivityMeasure Spawn(IfcDatabase db, double value)
		{
			// Hashed once and reused for both the probe and the new item, so the value is not
			// hashed again.
			uint hash = ImportIO.ContentHash(value);
			// The probe has no database and a null id; it only carries value and hash for the
			// lookup. A non-null result is taken as a match.
			var existingItem = db.ExistingIfcId(new IfcMoistureDiffusivityMeasure(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcMoistureDiffusivityMeasure)db.GetObject(existingItem.First()); }
			IfcMoistureDiffusivityMeasure newIfcMoistureDiffusivityMeasure = new IfcMoistureDiffusivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			// Registered only now, after the lookup has found no equal item and the id is fixed.
			newIfcMoistureDiffusivityMeasure.AddToDatabase();
			return newIfcMoistureDiffusivityMeasure;
		}
		/// <summary>
		/// A leaf item: it holds no references, so graph walks and copies have nothing to follow
		/// from here.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Creates the copy in the other database under the id given by IfcId.IfcIdCopy(map),
		/// registering it through the three-argument constructor; the new object is added, not
		/// returned. Unlike Spawn, no lookup for an equal stored item runs here.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcMoistureDiffusivityMeasure(other, IfcId.IfcIdCopy(map), Value);
		/// <summary>
		/// The number is formatted by ImportIO.ToIfcString and wrapped in the uppercase type name
		/// and parentheses.
		/// </summary>
		public override string ToString()
			=> "IFCMOISTUREDIFFUSIVITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		/// <summary>
		/// Data and content equality coincide because the value is the whole content.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Matches only another item of this exact type with an equal double, using exact ==: NaN
		/// never matches, even itself, and 0.1+0.2 differs from 0.3.
		/// </summary>
		public override bool SameContent(IIfcBase item)
			=> (item is IfcMoistureDiffusivityMeasure IfcMoistureDiffusivityMeasureItem) && Value == IfcMoistureDiffusivityMeasureItem.Value;
		/// <summary>
		/// Attaches to no other item.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Ignores the add-on map and the flag: the stored content hash is already the full hash,
		/// since nothing hangs off this item.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		/// <summary>
		/// Deep equality adds nothing beyond SameContent, for the same reason.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Same shape as the type above for a molecular weight double. Spawn deduplicates, AddCopyTo
	/// registers a copy, and all comparisons use the value alone.
	/// </summary>
	public sealed class IfcMolecularWeightMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcMolecularWeightMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMolecularWeightMeasure;
		public double GetData => Value;
		/// <summary>
		/// No range check; every double passes.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;
		private IfcMolecularWeightMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcMolecularWeightMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcMolecularWeightMeasure Spawn(IfcDatabase db, double value)
		{
			uint hash = ImportIO.ContentHash(value);
			// Probe for the lookup; it never joins a database because the four-argument
			// constructor does not register.
			var existingItem = db.ExistingIfcId(new IfcMolecularWeightMeasure(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcMolecularWeightMeasure)db.GetObject(existingItem.First()); }
			IfcMolecularWeightMeasure newIfcMolecularWeightMeasure = new IfcMolecularWeightMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcMolecularWeightMeasure.AddToDatabase();
			return newIfcMolecularWeightMeasure;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcMolecularWeightMeasure(other, IfcId.IfcIdCopy(map), Value);
		public override string ToString()
			=> "IFCMOLECULARWEIGHTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item)
			=> (item is IfcMolecularWeightMeasure IfcMolecularWeightMeasureItem) && Value == IfcMolecularWeightMeasureItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Another unbounded double measure with the same spawn, copy and compare rules.
	/// </summary>
	public sealed class IfcMomentOfInertiaMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcMomentOfInertiaMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMomentOfInertiaMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value) => true;
		private IfcMomentOfInertiaMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcMomentOfInertiaMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcMomentOfInertiaMeasure Spawn(IfcDatabase db, double value)
		{
			uint hash = ImportIO.ContentHash(value);
			var existingItem = db.ExistingIfcId(new IfcMomentOfInertiaMeasure(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcMomentOfInertiaMeasure)db.GetObject(existingItem.First()); }
			// Ids go downward: with a minimum of 0 this item gets -1.
			IfcMomentOfInertiaMeasure newIfcMomentOfInertiaMeasure = new IfcMomentOfInertiaMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcMomentOfInertiaMeasure.AddToDatabase();
			return newIfcMomentOfInertiaMeasure;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcMomentOfInertiaMeasure(other, IfcId.IfcIdCopy(map), Value);
		public override string ToString()
			=> "IFCMOMENTOFINERTIAMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item)
			=> (item is IfcMomentOfInertiaMeasure IfcMomentOfInertiaMeasureItem) && Value == IfcMomentOfInertiaMeasureItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Hash ignores its arguments, so two items with equal values hash alike whatever add-ons
		/// the caller passes.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Also implements IIfcAppliedValueSelect, so it can stand where that select type is expected
	/// as well as where a derived measure value is.
	/// </summary>
	public sealed class IfcMonetaryMeasure : IfcBase, IIfcInline, IIfcAppliedValueSelect, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcMonetaryMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMonetaryMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value) => true;
		private IfcMonetaryMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcMonetaryMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcMonetaryMeasure Spawn(IfcDatabase db, double value)
		{
			uint hash = ImportIO.ContentHash(value);
			// Two amounts of 100 share one stored item, since lookup goes by value alone.
			var existingItem = db.ExistingIfcId(new IfcMonetaryMeasure(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcMonetaryMeasure)db.GetObject(existingItem.First()); }
			IfcMonetaryMeasure newIfcMonetaryMeasure = new IfcMonetaryMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcMonetaryMeasure.AddToDatabase();
			return newIfcMonetaryMeasure;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcMonetaryMeasure(other, IfcId.IfcIdCopy(map), Value);
		/// <summary>
		/// Prints the amount as a plain number; no currency is stored in this item.
		/// </summary>
		public override string ToString()
			=> "IFCMONETARYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item)
			=> (item is IfcMonetaryMeasure IfcMonetaryMeasureItem) && Value == IfcMonetaryMeasureItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Holds an int. Unlike the measures, it implements neither IValue nor IReal and exposes no
	/// DefinedType or GetData, so code working through those interfaces cannot read it.
	/// </summary>
	public sealed class IfcMonthInYearNumber : IfcBase, IIfcInline
	{
		public readonly int Value;
		public override IfcClassId ClassId() => IfcClassId.IfcMonthInYearNumber;
		/// <summary>
		/// Inclusive range 1 to 12: 1 and 12 pass, 0 and 13 fail. Neither Spawn nor the
		/// constructors call it.
		/// </summary>
		public static bool ValidData(IfcDatabase database, int value) => 1 <= value && value <= 12;
		private IfcMonthInYearNumber(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcMonthInYearNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcMonthInYearNumber Spawn(IfcDatabase db, int value)
		{
			uint hash = ImportIO.ContentHash(value);
			var existingItem = db.ExistingIfcId(new IfcMonthInYearNumber(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcMonthInYearNumber)db.GetObject(existingItem.First()); }
			IfcMonthInYearNumber newIfcMonthInYearNumber = new IfcMonthInYearNumber(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcMonthInYearNumber.AddToDatabase();
			return newIfcMonthInYearNumber;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcMonthInYearNumber(other, IfcId.IfcIdCopy(map), Value);
		public override string ToString()
			=> "IFCMONTHINYEARNUMBER(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Integer equality is exact, so none of the rounding cases of the double measures arise.
		/// </summary>
		public override bool SameContent(IIfcBase item)
			=> (item is IfcMonthInYearNumber IfcMonthInYearNumberItem) && Value == IfcMonthInYearNumberItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Implements several select interfaces, among them colour-or-factor, size and measure value,
	/// so one stored ratio can fill any of those roles.
	/// </summary>
	public sealed class IfcNormalisedRatioMeasure : IfcBase, IIfcInline, IIfcColourOrFactor, IIfcMeasureValue, IIfcValue, IValue, IIfcSizeSelect, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcNormalisedRatioMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNormalisedRatioMeasure;
		public double GetData => Value;
		/// <summary>
		/// Closed range 0 to 1: 0, 0.5 and 1 pass; -0.01 and 1.2 fail, and NaN fails because both
		/// comparisons are false.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => 0 <= value && value <= 1;
		private IfcNormalisedRatioMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcNormalisedRatioMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcNormalisedRatioMeasure Spawn(IfcDatabase db, double value)
		{
			uint hash = ImportIO.ContentHash(value);
			var existingItem = db.ExistingIfcId(new IfcNormalisedRatioMeasure(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcNormalisedRatioMeasure)db.GetObject(existingItem.First()); }
			// Shared by every role the interfaces allow, since Spawn hands back the same stored
			// ratio for the same number.
			IfcNormalisedRatioMeasure newIfcNormalisedRatioMeasure = new IfcNormalisedRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcNormalisedRatioMeasure.AddToDatabase();
			return newIfcNormalisedRatioMeasure;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcNormalisedRatioMeasure(other, IfcId.IfcIdCopy(map), Value);
		public override string ToString()
			=> "IFCNORMALISEDRATIOMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// A ratio of 0.5 and an IfcNumericMeasure of 0.5 stay distinct, because the type test
		/// comes first.
		/// </summary>
		public override bool SameContent(IIfcBase item)
			=> (item is IfcNormalisedRatioMeasure IfcNormalisedRatioMeasureItem) && Value == IfcNormalisedRatioMeasureItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Carries no data: the value is the constant NULL of IfcNullStyle, so every instance has
	/// identical content.
	/// </summary>
	public sealed class IfcNullStyleClass : IfcBase, IIfcInline, IIfcPresentationStyleSelect
	{
		/// <summary>
		/// A const, so it belongs to the type rather than to each instance.
		/// </summary>
		public const IfcNullStyle Value = IfcNullStyle.NULL;
		public override IfcClassId ClassId() => IfcClassId.IfcNullStyle;
		/// <summary>
		/// Every instance gets the fixed hash uint.MaxValue, because there is no value to hash.
		/// </summary>
		private IfcNullStyleClass(IfcDatabase db, IfcId ifcId) : this(db, ifcId, uint.MaxValue) => AddToDatabase();
		private IfcNullStyleClass(IfcDatabase db, IfcId ifcId, uint contentHash)
			: base(db, ifcId, contentHash) { }
		/// <summary>
		/// Returns the stored null style once one exists, so repeated calls share one item.
		/// </summary>
		public static IfcNullStyleClass Spawn(IfcDatabase db)
		{
			uint hash = uint.MaxValue;
			var existingItem = db.ExistingIfcId(new IfcNullStyleClass(null, IfcId.Null, hash));
			if (existingItem != null)
			{ return (IfcNullStyleClass)db.GetObject(existingItem.First()); }
			IfcNullStyleClass newIfcNullStyleClass = new IfcNullStyleClass(db, new IfcId(db.MinIfcId() - 1), hash);
			newIfcNullStyleClass.AddToDatabase();
			return newIfcNullStyleClass;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcNullStyleClass(other, IfcId.IfcIdCopy(map));
		public override string ToString()
			=> "IFCNULLSTYLE(.NULL.)";
		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item)
			=> item is IfcNullStyleClass;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Unbounded double measure; implements IIfcMeasureValue rather than the derived measure
	/// interface.
	/// </summary>
	public sealed class IfcNumericMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcNumericMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNumericMeasure;
		public double GetData => Value;
		public static bool ValidData(IfcDatabase database, double value) => true;
		private IfcNumericMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcNumericMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcNumericMeasure Spawn(IfcDatabase db, double value)
		{
			uint hash = ImportIO.ContentHash(value);
			var existingItem = db.ExistingIfcId(new IfcNumericMeasure(null, IfcId.Null, value, hash));
			// A match here is the stored numeric measure with the same number.
			if (existingItem != null)
			{ return (IfcNumericMeasure)db.GetObject(existingItem.First()); }
			IfcNumericMeasure newIfcNumericMeasure = new IfcNumericMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcNumericMeasure.AddToDatabase();
			return newIfcNumericMeasure;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcNumericMeasure(other, IfcId.IfcIdCopy(map), Value);
		public override string ToString()
			=> "IFCNUMERICMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Equal only to another IfcNumericMeasure with an exactly equal double.
		/// </summary>
		public override bool SameContent(IIfcBase item)
			=> (item is IfcNumericMeasure IfcNumericMeasureItem) && Value == IfcNumericMeasureItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Also an IIfcTrimmingSelect, so a parameter value can be used where that trimming select is
	/// expected.
	/// </summary>
	public sealed class IfcParameterValue : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IValue, IIfcTrimmingSelect, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcParameterValue;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcParameterValue;
		public double GetData => Value;
		/// <summary>
		/// No range: negative and large parameters pass.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => true;
		private IfcParameterValue(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcParameterValue(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcParameterValue Spawn(IfcDatabase db, double value)
		{
			uint hash = ImportIO.ContentHash(value);
			var existingItem = db.ExistingIfcId(new IfcParameterValue(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcParameterValue)db.GetObject(existingItem.First()); }
			// Same downward id rule: below the smallest id now in the database.
			IfcParameterValue newIfcParameterValue = new IfcParameterValue(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcParameterValue.AddToDatabase();
			return newIfcParameterValue;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcParameterValue(other, IfcId.IfcIdCopy(map), Value);
		public override string ToString()
			=> "IFCPARAMETERVALUE(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Parameters 0.25 and 0.25 match; 0.25 and 0.2500001 do not.
		/// </summary>
		public override bool SameContent(IIfcBase item)
			=> (item is IfcParameterValue IfcParameterValueItem) && Value == IfcParameterValueItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
	/// <summary>
	/// Double measure limited by ValidData to 0 through 14.
	/// </summary>
	public sealed class IfcPHMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal
	{
		public readonly double Value;
		public override IfcClassId ClassId() => IfcClassId.IfcPHMeasure;
		public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPHMeasure;
		public double GetData => Value;
		/// <summary>
		/// Inclusive: 0, 7 and 14 pass, 14.1 and -1 fail, and NaN fails.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value) => 0 <= value && value <= 14;
		private IfcPHMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
		private IfcPHMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
			: base(db, ifcId, contentHash) => Value = value;
		public static IfcPHMeasure Spawn(IfcDatabase db, double value)
		{
			uint hash = ImportIO.ContentHash(value);
			var existingItem = db.ExistingIfcId(new IfcPHMeasure(null, IfcId.Null, value, hash));
			if (existingItem != null)
			{ return (IfcPHMeasure)db.GetObject(existingItem.First()); }
			IfcPHMeasure newIfcPHMeasure = new IfcPHMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
			newIfcPHMeasure.AddToDatabase();
			return newIfcPHMeasure;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
			=> new IfcPHMeasure(other, IfcId.IfcIdCopy(map), Value);
		/// <summary>
		/// Written with the same formatter as the other measures, with no unit.
		/// </summary>
		public override string ToString()
			=> "IFCPHMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Equality is on the raw number, so 7 and 7.0 match but 7.000001 does not.
		/// </summary>
		public override bool SameContent(IIfcBase item)
			=> (item is IfcPHMeasure IfcPHMeasureItem) && Value == IfcPHMeasureItem.Value;
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Depth-free: returns the stored hash whatever the add-on map holds.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
