/*
 * Wraps single values as immutable items kept in an IfcDatabase: five types hold a double, one
 * holds a read-only list of ints and one holds a three-state LOGICAL. Each type works out a
 * content hash once, at construction, and passes it to the base class. Spawn builds a throwaway
 * probe from the value and that hash, asks the database for equal items already present, and
 * creates a new item under a fresh id only when none comes back. Copying to another database goes
 * either through AddCopyTo, which registers a new item under an id mapped by IfcIdCopy, or through
 * SpawnDeepCopyTo, which reuses equal items in the target and records each source-to-target id
 * pair in the shared map. No type here refers to other items, so their reference, add-on and
 * deep-hash members return empty results or fall back to the plain content comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia.MicroIfc;
using System.Linq.Expressions;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// LinearVelocityMeasure
	///
	/// -- ENTITY REFERENCE [I.E. xx ID]
	///
	/// </summary>
	///
	/// <remarks>
	///  Source: ISO/CD 10303-41:1992
	/// </remarks>
	public sealed class IfcLinearVelocityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
	{
		/// <summary>
		/// Only the private constructor sets this field, and it never changes afterwards. The
		/// content hash passed to the base class is computed from this same value, so hash and
		/// value always agree.
		/// </summary>
		public readonly double Value;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLinearVelocityMeasure;
		}
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcLinearVelocityMeasure; } }
		public double GetData { get { return Value; } }

		/// <summary>
		/// Every double passes, including zero, negative values, infinities and NaN, so this type
		/// has no range rule.
		/// </summary>
		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}


		#region Constructor.

		/// <summary>
		/// Registers the item in db straight away through AddToDatabase and derives the hash from
		/// the value, so a caller such as AddCopyTo only has to supply an id. Use Spawn instead
		/// when an equal item already in the database should be reused.
		/// </summary>
		internal IfcLinearVelocityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db,ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		/// <summary>
		/// Builds the item without registering it. This lets Spawn make a lookup probe with a null
		/// database and IfcId.Null, and add a real item only after the lookup finds nothing.
		/// </summary>
		private IfcLinearVelocityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		/// Spawn one in the database.
		/// </summary>
		public static IfcLinearVelocityMeasure Spawn(IfcDatabase db, double value)
		{
			// The hash is computed once and given to both the probe and any new item, so the new
			// item carries the same hash the lookup used.
			uint contentHash = ImportIO.ContentHash(value);

			// The probe is never added to any database and serves only as the search key. A null
			// result means no equal item was found.
			var existing = db.ExistingIfcId(new IfcLinearVelocityMeasure(null, IfcId.Null, value, contentHash));
			// When equal items exist, the first id returned wins. Repeated Spawn calls with the
			// same value therefore keep returning the item under that id instead of piling up
			// duplicates.
			if (existing != null)
				return (IfcLinearVelocityMeasure)db.GetObject(existing.First());

			// The new id is one below whatever MinIfcId returns; for example, if MinIfcId returns
			// -12, the new item gets -13.
			IfcLinearVelocityMeasure thing = new IfcLinearVelocityMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
			// This call is needed because the private constructor, unlike the internal one, leaves
			// the item unregistered.
			thing.AddToDatabase();
			return thing;
		}
		#endregion



		#region Information.
		/// <summary>
		/// The item holds only a number, so it points at no other item, and a deep copy has nothing
		/// further to follow from here.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The internal constructor registers the copy in other under the id that IfcIdCopy
			// derives from map. Unlike Spawn, this path does no lookup for an equal item that may
			// already exist in other.
			new IfcLinearVelocityMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Copies each source id at most once per map. Without this check, a second visit would
			// reach map.Add, and Dictionary.Add throws on a duplicate key.
			if (!map.ContainsKey(this.IfcId))
			{
				// Spawn may return an item already present in target, so several source items
				// holding the same value can all map to one target id.
				var copy = Spawn(target, Value);
				map.Add(this.IfcId, copy.IfcId);
			}
		}


		/// <summary>
		/// AddOnTo returns no ids for this type, so there is no add-on to recreate under hookId.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing!
		}

		public override string ToString()
		{
			// The upper-case type name wraps the number as formatted by ImportIO.ToIfcString,
			// which every type in this document uses for its value.
			return "IFCLINEARVELOCITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		/// <summary>
		/// A value with no references has no data beyond its content, so both checks give the same
		/// answer.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// An item of any other class, even another measure holding the same number, gives null
			// from the as-cast and so compares unequal. A null argument also compares unequal.
			var dif = item as IfcLinearVelocityMeasure;
			if (dif != null)
			{
				// This is plain double equality: 0.0 equals -0.0, while NaN equals nothing, not
				// even another NaN.
				return Value == dif.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// The add-on map and the flag are ignored because the result depends only on Value,
			// which was fixed at construction.
			return this.ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// There are no referenced items or add-ons to walk, so deep equality adds nothing
			// beyond SameContent.
			return SameContent(item);
		}
		#endregion
	}

	/// <summary>
	/// LineIndex
	///
	/// -- SELECT TYPES
	///   EXTENDED  Index
	///   REFERENCE IfcPositiveInteger
	///
	/// </summary>
	///
	/// <remarks>
	///  Source: ISO/CD 10303-41:1992
	/// </remarks>
	public sealed class IfcLineIndex : IfcBase, IIfcInline, IIfcSegmentIndexSelect
	{
		/// <summary>
		/// The collection passed to the constructor is stored as is, not copied. Hashing and
		/// equality go through the ContentHash and ContentEquals helpers rather than object
		/// identity.
		/// </summary>
		public readonly ReadOnlyCollection<int> Value;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLineIndex;
		}

		public static bool ValidData(IfcDatabase database, ReadOnlyCollection<int> value)
		{
			// Every entry must pass IfcPositiveInteger.ValidData, and there must be at least two
			// entries. An empty list passes the All check vacuously but fails the count, and [4]
			// also fails the count; [4, 7] passes when both entries are accepted as positive
			// integers.
			return value.All(item => IfcPositiveInteger.ValidData(database, item)) && !(value.Count < 2);
		}


		#region Constructor.

		/// <summary>
		/// Unlike the numeric types, the hash here comes from the ContentHash extension on the
		/// collection rather than from ImportIO.
		/// </summary>
		internal IfcLineIndex(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value) : this(db,ifcId, value, value.ContentHash()) { AddToDatabase(); }
		private IfcLineIndex(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value, uint contentHash) : base(db, ifcId,contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		/// Spawn one in the database.
		/// </summary>
		public static IfcLineIndex Spawn(IfcDatabase db, ReadOnlyCollection<int> value)
		{
			uint contentHash = value.ContentHash();

			var existing = db.ExistingIfcId(new IfcLineIndex(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcLineIndex)db.GetObject(existing.First());

			// Spawn does not call ValidData, so checking the entry and count rules is left to the
			// caller.
			IfcLineIndex thing = new IfcLineIndex(db, new IfcId(db.MinIfcId()-1), value, contentHash);
			thing.AddToDatabase();
			return thing;
		}
		#endregion



		#region Information.
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The copy in other receives this same collection instance, not a new list.
			new IfcLineIndex(other, this.IfcId.IfcIdCopy(map), this.Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var copy = Spawn(target, Value);
				map.Add(this.IfcId, copy.IfcId);
			}
		}


		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing!
		}

		public override string ToString()
		{
			// The whole collection goes to ToIfcString, so the overload chosen for
			// ReadOnlyCollection<int> decides how the list is written.
			return "IFCLINEINDEX(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var dif = item as IfcLineIndex;
			if (dif != null)
			{
				// ContentEquals is used instead of ==, because == on ReadOnlyCollection would
				// compare references and two equal index lists held in separate instances would
				// fail.
				return Value.ContentEquals(dif.Value);
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return this.ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
		#endregion
	}

	/// <summary>
	/// Logical
	///
	/// -- ENTITY REFERENCE [I.E. xx ID]
	/// -- TYPE(ENUMERATION)
	/// -- ENUMERATION ITEMS:
	///            TRUE    - the property is either true or false.
	///            FALSE   -    
	///            UNKNOWN - the logical value is unknown.
	///
	/// </summary>
	///
	/// <remarks>
	///  Source: ISO/CD 10303-41:1992
	/// </remarks>
	public sealed class IfcLogical : IfcBase, IIfcInline, IIfcSimpleValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, ILogical
	{
		/// <summary>
		/// A LOGICAL rather than a bool, so UNKNOWN can be stored alongside TRUE and FALSE.
		/// </summary>
		public readonly LOGICAL Value;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLogical;
		}
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcLogical; } }
		public LOGICAL GetData { get { return Value; } }

		public static bool ValidData(IfcDatabase database, LOGICAL value)
		{
			// NULL is the only LOGICAL value rejected; TRUE, FALSE and UNKNOWN all pass, so the
			// logical keeps three states.
			return value != LOGICAL.NULL;
		}


		#region Constructor.

		internal IfcLogical(IfcDatabase db, IfcId ifcId, LOGICAL value) : this(db,ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcLogical(IfcDatabase db, IfcId ifcId, LOGICAL value, uint contentHash) : base(db, ifcId,contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		/// Spawn one in the database.
		/// </summary>
		public static IfcLogical Spawn(IfcDatabase db, LOGICAL value)
		{
			// Spawn does not call ValidData, so rejecting LOGICAL.NULL is left to the caller.
			uint contentHash = ImportIO.ContentHash(value);

			var existing = db.ExistingIfcId(new IfcLogical(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcLogical)db.GetObject(existing.First());

			IfcLogical thing = new IfcLogical(db, new IfcId(db.MinIfcId()-1), value, contentHash);
			thing.AddToDatabase();
			return thing;
		}
		#endregion



		#region Information.
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The copy keeps the LOGICAL value exactly, so UNKNOWN stays UNKNOWN and is not folded
			// into a bool.
			new IfcLogical(other, this.IfcId.IfcIdCopy(map), this.Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var copy = Spawn(target, Value);
				map.Add(this.IfcId, copy.IfcId);
			}
		}


		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing!
		}

		public override string ToString()
		{
			return "IFCLOGICAL(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var dif = item as IfcLogical;
			if (dif != null)
			{
				// Enum equality, so UNKNOWN matches only UNKNOWN and never TRUE or FALSE.
				return Value == dif.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return this.ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
		#endregion
	}

	/// <summary>
	/// LuminousFluxMeasure
	///
	/// -- ENTITY REFERENCE [I.E. xx ID]
	///
	/// </summary>
	///
	/// <remarks>
	///  Source: ISO/CD 10303-41:1992
	/// </remarks>
	public sealed class IfcLuminousFluxMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
	{
		/// <summary>
		/// Same layout as the other double measures here; only the class id, defined type and
		/// ToString tag differ.
		/// </summary>
		public readonly double Value;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLuminousFluxMeasure;
		}
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcLuminousFluxMeasure; } }
		public double GetData { get { return Value; } }

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}


		#region Constructor.

		internal IfcLuminousFluxMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db,ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcLuminousFluxMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		/// Spawn one in the database.
		/// </summary>
		public static IfcLuminousFluxMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);

			var existing = db.ExistingIfcId(new IfcLuminousFluxMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcLuminousFluxMeasure)db.GetObject(existing.First());

			IfcLuminousFluxMeasure thing = new IfcLuminousFluxMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
			thing.AddToDatabase();
			return thing;
		}
		#endregion



		#region Information.
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcLuminousFluxMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				// A value already present in target is reused here, while AddCopyTo would register
				// another item.
				var copy = Spawn(target, Value);
				map.Add(this.IfcId, copy.IfcId);
			}
		}


		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing!
		}

		public override string ToString()
		{
			return "IFCLUMINOUSFLUXMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var dif = item as IfcLuminousFluxMeasure;
			if (dif != null)
			{
				// Exact double comparison with no tolerance, so values that differ only by
				// rounding count as different content.
				return Value == dif.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return this.ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
		#endregion
	}

	/// <summary>
	/// LuminousIntensityDistributionMeasure
	///
	/// -- ENTITY REFERENCE [I.E. xx ID]
	///
	/// </summary>
	///
	/// <remarks>
	///  Source: ISO/CD 10303-41:1992
	/// </remarks>
	public sealed class IfcLuminousIntensityDistributionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
	{
		/// <summary>
		/// Declared as a derived measure value through IIfcDerivedMeasureValue, unlike
		/// IfcLuminousIntensityMeasure, which is a plain measure value.
		/// </summary>
		public readonly double Value;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLuminousIntensityDistributionMeasure;
		}
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcLuminousIntensityDistributionMeasure; } }
		public double GetData { get { return Value; } }

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}


		#region Constructor.

		internal IfcLuminousIntensityDistributionMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db,ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcLuminousIntensityDistributionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		/// Spawn one in the database.
		/// </summary>
		public static IfcLuminousIntensityDistributionMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);

			// The probe gets IfcId.Null and no database, so building it neither allocates an id
			// nor touches db.
			var existing = db.ExistingIfcId(new IfcLuminousIntensityDistributionMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcLuminousIntensityDistributionMeasure)db.GetObject(existing.First());

			IfcLuminousIntensityDistributionMeasure thing = new IfcLuminousIntensityDistributionMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
			thing.AddToDatabase();
			return thing;
		}
		#endregion



		#region Information.
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcLuminousIntensityDistributionMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var copy = Spawn(target, Value);
				// The map records the target id whether Spawn created a new item or found an
				// existing one.
				map.Add(this.IfcId, copy.IfcId);
			}
		}


		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing!
		}

		public override string ToString()
		{
			return "IFCLUMINOUSINTENSITYDISTRIBUTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var dif = item as IfcLuminousIntensityDistributionMeasure;
			if (dif != null)
			{
				return Value == dif.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return this.ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
		#endregion
	}

	/// <summary>
	/// LuminousIntensityMeasure
	///
	/// -- ENTITY REFERENCE [I.E. xx ID]
	///
	/// </summary>
	///
	/// <remarks>
	///  Source: ISO/CD 10303-41:1992
	/// </remarks>
	public sealed class IfcLuminousIntensityMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
	{
		/// <summary>
		/// Implements IIfcMeasureValue rather than IIfcDerivedMeasureValue; it is the only double
		/// measure in this file to do so.
		/// </summary>
		public readonly double Value;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLuminousIntensityMeasure;
		}
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcLuminousIntensityMeasure; } }
		public double GetData { get { return Value; } }

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}


		#region Constructor.

		internal IfcLuminousIntensityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db,ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcLuminousIntensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		/// Spawn one in the database.
		/// </summary>
		public static IfcLuminousIntensityMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);

			var existing = db.ExistingIfcId(new IfcLuminousIntensityMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcLuminousIntensityMeasure)db.GetObject(existing.First());

			// Ids given out by Spawn count downward; two fresh values in a row, starting from a
			// MinIfcId of -5, get -6 and then -7.
			IfcLuminousIntensityMeasure thing = new IfcLuminousIntensityMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
			thing.AddToDatabase();
			return thing;
		}
		#endregion



		#region Information.
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcLuminousIntensityMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var copy = Spawn(target, Value);
				// Later lookups for this source id read the mapped target id from map instead of
				// spawning again.
				map.Add(this.IfcId, copy.IfcId);
			}
		}


		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing!
		}

		public override string ToString()
		{
			return "IFCLUMINOUSINTENSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var dif = item as IfcLuminousIntensityMeasure;
			if (dif != null)
			{
				return Value == dif.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			return this.ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
		#endregion
	}

	/// <summary>
	/// MagneticFluxDensityMeasure
	///
	/// -- ENTITY REFERENCE [I.E. xx ID]
	///
	/// </summary>
	///
	/// <remarks>
	///  Source: ISO/CD 10303-41:1992
	/// </remarks>
	public sealed class IfcMagneticFluxDensityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
	{
		/// <summary>
		/// Holds the measured number as given; no unit conversion or range check is applied
		/// anywhere in this type.
		/// </summary>
		public readonly double Value;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcMagneticFluxDensityMeasure;
		}
		public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcMagneticFluxDensityMeasure; } }
		public double GetData { get { return Value; } }

		public static bool ValidData(IfcDatabase database, double value)
		{
			return true;
		}


		#region Constructor.

		internal IfcMagneticFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db,ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
		private IfcMagneticFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,contentHash)
		{
			this.Value = value;
		}

		/// <summary>
		/// Spawn one in the database.
		/// </summary>
		public static IfcMagneticFluxDensityMeasure Spawn(IfcDatabase db, double value)
		{
			uint contentHash = ImportIO.ContentHash(value);

			var existing = db.ExistingIfcId(new IfcMagneticFluxDensityMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null)
				return (IfcMagneticFluxDensityMeasure)db.GetObject(existing.First());

			// Reached only when ExistingIfcId returned null, so the database held no equal item
			// for this value.
			IfcMagneticFluxDensityMeasure thing = new IfcMagneticFluxDensityMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
			thing.AddToDatabase();
			return thing;
		}
		#endregion



		#region Information.
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			new IfcMagneticFluxDensityMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var copy = Spawn(target, Value);
				// The ContainsKey guard above keeps this Add from throwing on a second visit of
				// the same source id.
				map.Add(this.IfcId, copy.IfcId);
			}
		}


		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing!
		}

		public override string ToString()
		{
			return "IFCMAGNETICFLUXDENSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			var dif = item as IfcMagneticFluxDensityMeasure;
			if (dif != null)
			{
				// Exact comparison again, so NaN values never match one another here.
				return Value == dif.Value;
			}
			return false;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// ContentHash was fixed when the item was built, so the result never changes over the
			// item's lifetime.
			return this.ContentHash;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			return SameContent(item);
		}
		#endregion
	}
}
