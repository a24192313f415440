/*
 * Defines nine immutable single-value types that live as objects in an IfcDatabase: seven wrap a
 * Double, one wraps an Int32, and IfcPresentableText wraps the id of a string object. Each type is
 * obtained through Spawn, which hashes the value, looks for an equal object already in the
 * database using an unregistered probe instance, and otherwise registers a new instance under an
 * id one below the database's current minimum. Equality works on two levels: SameContent and
 * SameData compare the stored value, while DeepHash and DeepEquals serve structural comparison.
 * For the numeric types both levels reduce to the raw value; the text type compares string ids in
 * SameContent but resolved characters in DeepEquals. ValidData holds each type's range rule,
 * ToString wraps the value as NAME(value), and AddCopyTo rebuilds the object in another database
 * under a remapped id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using NotIfc;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2
{    /// <summary>
    /// ValueType = PHMEASURE with range [0:14]
/// </summary>
    public sealed class IfcPHMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        /// <summary>
        /// The measured value, fixed at construction because it is readonly, so the content hash
        /// computed from it when the object was built stays consistent with it.
        /// </summary>
        public readonly Double Value;
        /// <summary>
        /// Identifies the concrete wrapper; SameContent tests the same class, so two different
        /// measure types holding the same number never compare equal.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPHMeasure;
        }
        /// <summary>
        /// DefinedType and GetData expose the type tag and the raw number without a cast to this
        /// concrete class.
        /// </summary>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPHMeasure;
        public double GetData => Value;

        /// <summary>
        /// Inclusive range check: 0 and 14 pass, 7.5 passes, 14.5 and -0.1 fail, and NaN fails
        /// because every comparison with NaN is false.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Double value)
        {
            return 0 <= value && value <= 14;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPHMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Only this three-argument path registers the object straight away, which AddCopyTo
            // uses; Spawn uses the four-argument constructor instead so it can build a probe that
            // is not added anywhere.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash so Spawn hashes the value once and reuses it for both the probe
        /// and the real object; this constructor does not itself call AddToDatabase, which is why a
        /// null database can be passed for a lookup-only instance.
        /// </summary>
        IfcPHMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        /// <summary>
        /// Returns the object already holding an equal value when the database reports one,
        /// otherwise creates and registers a new one. Example: calling Spawn(db, 7.0) a second time
        /// returns the object made by the first call, as long as ExistingIfcId finds it.
        /// </summary>
        public static IfcPHMeasure Spawn(IfcDatabase db, Double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The probe carries a null database and IfcId.Null, so it serves only as a key to
            // match by content; it must be built with the same hash that stored objects of equal
            // value were given.
            var already = db.ExistingIfcId(new IfcPHMeasure(null, IfcId.Null, value, contentHash));
            // A non-null result is a collection of matching ids and only the first one is used;
            // the cast expects that match to be of this class, which SameContent requires.
            if (already != null)
                return (IfcPHMeasure)db.GetObject(already.First());

            // A new id is one below whatever MinIfcId returns, e.g. a minimum of -3 gives the new
            // object -4.
            var ret = new IfcPHMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // Registration comes only after the lookup fails, so the probe is never added and a
            // found value is not stored twice.
            ret.AddToDatabase();
            return ret;
        }



        /// <summary>
        /// A plain number points at no other object, so there is nothing to follow when walking or
        /// copying references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Recreates the value in other under the id that IfcIdCopy derives from this object's id
        /// and the map; the three-argument constructor registers it in that database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copied = new IfcPHMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            // The number is formatted by ImportIO.ToIfcString, so 7 appears as whatever text that
            // helper produces, wrapped in the type's upper-case name.
            return "IFCPHMEASURE(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        /// <summary>
        /// Data and content are the same thing here because the single value is the whole content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Exact double comparison after the type test: 7.0 matches 7.0 but not 7.0000001, and a
        /// NaN value never matches anything, not even another NaN.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPHMeasure t)
                return Value == t.Value;
            return false;
        }

        /// <summary>
        /// A plain value attaches to no other object, so the add-on maps and the callAsAddOn flag
        /// passed to DeepHash and DeepEquals play no part for this type.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        /// <summary>
        /// With no references and no add-ons the deep hash is just the content hash stored at
        /// construction.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        /// <summary>
        /// Deep equality reduces to the shallow check because there is no structure below the
        /// value.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = PLANARFORCEMEASURE
/// </summary>
    public sealed class IfcPlanarForceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly Double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPlanarForceMeasure;
        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPlanarForceMeasure;
        public double GetData => Value;

        /// <summary>
        /// Any double is accepted, including negatives, zero, infinities and NaN.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Double value)
        {
            return true;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPlanarForceMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPlanarForceMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPlanarForceMeasure Spawn(IfcDatabase db, Double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // Same probe-then-register pattern as the other types: the unregistered instance is
            // matched by content and hash before a new id is spent.
            var already = db.ExistingIfcId(new IfcPlanarForceMeasure(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPlanarForceMeasure)db.GetObject(already.First());

            // The new id again comes from one below the database minimum, so spawned objects of
            // every type share that downward sequence.
            var ret = new IfcPlanarForceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            ret.AddToDatabase();
            return ret;
        }



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the object's own id is remapped; the number is carried over unchanged.
            var copied = new IfcPlanarForceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            return "IFCPLANARFORCEMEASURE(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // The type test keeps a planar force of 5.0 from matching a power or angle measure
            // that also holds 5.0.
            if (item is IfcPlanarForceMeasure t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = PLANEANGLEMEASURE
/// </summary>
    public sealed class IfcPlaneAngleMeasure : IfcBase, IIfcInline, IIfcBendingParameterSelect, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly Double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPlaneAngleMeasure;
        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPlaneAngleMeasure;
        public double GetData => Value;

        /// <summary>
        /// Every double passes, so an angle of any size or sign, such as -720, is stored as given.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Double value)
        {
            return true;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPlaneAngleMeasure Spawn(IfcDatabase db, Double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The hash is computed once above and handed to the probe and, if needed, to the new
            // object, so both carry identical hashes.
            var already = db.ExistingIfcId(new IfcPlaneAngleMeasure(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPlaneAngleMeasure)db.GetObject(already.First());

            var ret = new IfcPlaneAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            ret.AddToDatabase();
            return ret;
        }



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copied = new IfcPlaneAngleMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            // Output is the value wrapped in IFCPLANEANGLEMEASURE(...), with no unit conversion
            // applied to the stored number.
            return "IFCPLANEANGLEMEASURE(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Angles compare by exact value, so 3.14159 and the nearest double to pi are different
            // objects.
            if (item is IfcPlaneAngleMeasure t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = POSITIVEINTEGER with range [1:?]
/// </summary>
    public sealed class IfcPositiveInteger : IfcBase, IIfcInline, IIfcSimpleValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IInteger
    {
        /// <summary>
        /// Stored as Int32, so values above Int32.MaxValue cannot be represented by this type.
        /// </summary>
        public readonly Int32 Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPositiveInteger;
        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositiveInteger;
        public int GetData => Value;

        /// <summary>
        /// Accepts 1 and above: 1 and 42 pass, 0 and -5 fail, and the top of the range is
        /// Int32.MaxValue.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Int32 value)
        {
            return value > 0;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPositiveInteger(IfcDatabase db, IfcId ifcId, Int32 value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPositiveInteger(IfcDatabase db, IfcId ifcId, Int32 value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPositiveInteger Spawn(IfcDatabase db, Int32 value)
        {
            // Here the value is an Int32, so this call resolves to the Int32 overload of
            // ImportIO.ContentHash rather than the Double one.
            var contentHash = ImportIO.ContentHash(value);
            var already = db.ExistingIfcId(new IfcPositiveInteger(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPositiveInteger)db.GetObject(already.First());

            // New integer objects take their id from the same downward sequence as the other
            // types.
            var ret = new IfcPositiveInteger(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            ret.AddToDatabase();
            return ret;
        }



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The integer is carried over unchanged while the object's id is translated through
            // the map.
            var copied = new IfcPositiveInteger(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            return "IFCPOSITIVEINTEGER(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Integer equality is exact and has no NaN case, so two objects holding 3 always
            // match.
            if (item is IfcPositiveInteger t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = POSITIVELENGTHMEASURE with range [0:?]
/// </summary>
    public sealed class IfcPositiveLengthMeasure : IfcBase, IIfcInline, IIfcHatchLineDistanceSelect, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IIfcSizeSelect, IReal
    {
        public readonly Double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPositiveLengthMeasure;
        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositiveLengthMeasure;
        public double GetData => Value;

        /// <summary>
        /// Strictly positive: 0.5 and 1200 pass, while 0, -2 and NaN fail.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Double value)
        {
            return value > 0;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPositiveLengthMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPositiveLengthMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPositiveLengthMeasure Spawn(IfcDatabase db, Double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // Equal lengths resolve to one shared object, so a length used by many entities is
            // stored once when the lookup finds it.
            var already = db.ExistingIfcId(new IfcPositiveLengthMeasure(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPositiveLengthMeasure)db.GetObject(already.First());

            var ret = new IfcPositiveLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            ret.AddToDatabase();
            return ret;
        }



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The length is copied as-is; only the object's id goes through the map.
            var copied = new IfcPositiveLengthMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            return "IFCPOSITIVELENGTHMEASURE(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Exact comparison, so 2.5 and 2.5000000001 are kept as separate objects.
            if (item is IfcPositiveLengthMeasure t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = POSITIVEPLANEANGLEMEASURE with range [0:?]
/// </summary>
    public sealed class IfcPositivePlaneAngleMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly Double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPositivePlaneAngleMeasure;
        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositivePlaneAngleMeasure;
        public double GetData => Value;

        /// <summary>
        /// Strictly positive: 0.1 passes, and 0 and negative angles fail, as does NaN.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Double value)
        {
            return value > 0;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPositivePlaneAngleMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPositivePlaneAngleMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPositivePlaneAngleMeasure Spawn(IfcDatabase db, Double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            var already = db.ExistingIfcId(new IfcPositivePlaneAngleMeasure(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPositivePlaneAngleMeasure)db.GetObject(already.First());

            // Created only when no equal positive angle is already present in the database.
            var ret = new IfcPositivePlaneAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            ret.AddToDatabase();
            return ret;
        }



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copied = new IfcPositivePlaneAngleMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            return "IFCPOSITIVEPLANEANGLEMEASURE(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Matches only another positive plane angle; a plain plane angle with the same number
            // is a different class and fails the test.
            if (item is IfcPositivePlaneAngleMeasure t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = POSITIVERATIOMEASURE with range [0:?]
/// </summary>
    public sealed class IfcPositiveRatioMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IIfcSizeSelect, IReal
    {
        public readonly Double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPositiveRatioMeasure;
        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositiveRatioMeasure;
        public double GetData => Value;

        /// <summary>
        /// Strictly positive: 0.25 and 3 pass, 0 and negatives fail, and NaN fails too.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Double value)
        {
            return value > 0;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPositiveRatioMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPositiveRatioMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPositiveRatioMeasure Spawn(IfcDatabase db, Double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The probe is built without a database and never calls AddToDatabase, so a failed
            // lookup leaves nothing behind.
            var already = db.ExistingIfcId(new IfcPositiveRatioMeasure(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPositiveRatioMeasure)db.GetObject(already.First());

            var ret = new IfcPositiveRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            ret.AddToDatabase();
            return ret;
        }



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copied = new IfcPositiveRatioMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            return "IFCPOSITIVERATIOMEASURE(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Ratios compare by exact value after the class test.
            if (item is IfcPositiveRatioMeasure t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = POWERMEASURE
/// </summary>
    public sealed class IfcPowerMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly Double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPowerMeasure;
        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPowerMeasure;
        public double GetData => Value;

        /// <summary>
        /// Every double passes, so negative power values are accepted as stored.
        /// </summary>
        public static bool ValidData(IfcDatabase database, Double value)
        {
            return true;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPowerMeasure(IfcDatabase db, IfcId ifcId, Double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPowerMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPowerMeasure Spawn(IfcDatabase db, Double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            var already = db.ExistingIfcId(new IfcPowerMeasure(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPowerMeasure)db.GetObject(already.First());

            // A new power object gets the next id below the current minimum and is registered
            // immediately after.
            var ret = new IfcPowerMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            ret.AddToDatabase();
            return ret;
        }



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copied = new IfcPowerMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }
        public override string ToString()
        {
            return "IFCPOWERMEASURE(" + ImportIO.ToIfcString(Value) +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Exact double comparison; NaN never matches, so each lookup for a NaN power depends
            // on what ExistingIfcId does with the hash alone.
            if (item is IfcPowerMeasure t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
    /// <summary>
    /// ValueType = PRESENTABLETEXT
/// </summary>
    public sealed class IfcPresentableText : IfcBase, IIfcInline
    {
        /// <summary>
        /// Holds the id of a string object in the database, not the characters themselves; String
        /// resolves that id through Database.GetString each time it is read.
        /// </summary>
        public readonly IfcId Value;
        public String String => Database.GetString(Value);

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPresentableText;
        }
        /// <summary>
        /// Any id is accepted; nothing here checks that it names an existing string.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            return true;
        }

        /// <summary>
        /// add this IfcBase to the database file (underlying data must be final)
        /// then the constructor for this class is private, use the static Spawn for safe initialisation
        /// </summary>
        /// <param name="db"></param>
        /// <param name="ifcId"></param>
        /// <param name="value"></param>
        IfcPresentableText(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        IfcPresentableText(IfcDatabase db, IfcId ifcId, IfcId value, UInt32 contentHash) : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPresentableText Spawn(IfcDatabase db, IfcId value)
        {
            // The hash is computed from the string id, not the text, so the lookup in Spawn is
            // keyed on which string object is referenced.
            var contentHash = ImportIO.ContentHash(value);
            var already = db.ExistingIfcId(new IfcPresentableText(null, IfcId.Null, value, contentHash));
            if (already != null)
                return (IfcPresentableText)db.GetObject(already.First());

            var ret = new IfcPresentableText(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // Registration follows the failed lookup, as in the numeric types, so one text object
            // exists per string id when the lookup finds matches.
            ret.AddToDatabase();
            return ret;
        }



        /// <summary>
        /// Unlike the numeric types, this one reports its string id as a reference, so code that
        /// walks references reaches the string object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return new IfcId[] { Value };
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both ids go through the map: the object's own id and the referenced string id, so
            // the copy refers to the string under the id the map gives for it in other.
            var copied = new IfcPresentableText(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
        }
        public override string ToString()
        {
            // Looks the string object up in this object's database and embeds that object's own
            // ToString output inside IFCPRESENTABLETEXT(...).
            IfcBase value = Database.GetObject(Value);
            return "IFCPRESENTABLETEXT(" + value.ToString() +
                ")";
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Compares string ids only, so equal text stored under two different ids does not
            // match at this level.
            if (item is IfcPresentableText t)
                return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();

        }
        /// <summary>
        /// Hashes the resolved characters rather than the stored id-based hash, so deep hashes
        /// agree with DeepEquals, which compares text.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return SharedExtensions.ContentHash(String);

        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Ordinal comparison of the resolved strings: two objects pointing at different string
            // ids with the same characters are deep-equal even though SameContent reports them as
            // different.
            if (item is IfcPresentableText t)
                return String == t.String;
            return false;
        }
    }
}
