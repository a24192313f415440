/*
 * Wraps single scalar values (five double measures, an integer year number and a string) as
 * database entities that refer to no other entity. Each type is created through its static Spawn.
 * Spawn hashes the value and builds an unregistered probe with a null database, then passes the
 * probe to db.ExistingIfcId. When that returns a non-null result, the entity for its first id is
 * reused. Otherwise a new entity gets an id one below db.MinIfcId() and is registered. Copies to
 * another database go through the three-argument constructor, which registers itself, and all
 * equality and hashing reduce to comparing Value and returning the stored content hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Value Type Select IfcVaporPermeabilityMeasure
    /// </summary>
    public sealed class IfcVaporPermeabilityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        /// <summary>
        /// The entity's whole content; it is readonly, so the content hash computed from it at
        /// construction keeps describing it.
        /// </summary>
        public readonly double Value;

        public override IfcClassId ClassId() { return IfcClassId.IfcVaporPermeabilityMeasure; }

        /// <summary>
        /// DefinedType tags which measure this is and GetData hands back the raw double, so a
        /// caller can read the number through these members without the concrete class.
        /// </summary>
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcVaporPermeabilityMeasure;
        public double GetData => Value;
        /// <summary>
        /// Accepts every double, including zero, negatives, NaN and infinities; no range check is
        /// made.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) { return true; }

        /// <summary>
        /// Used by AddCopyTo; it computes the hash itself and calls AddToDatabase only after the
        /// chained constructor has assigned Value, so registration sees the final value.
        /// </summary>
        IfcVaporPermeabilityMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the instance, which lets Spawn build a throwaway probe with a null
        /// database and IfcId.Null for the duplicate lookup.
        /// </summary>
        IfcVaporPermeabilityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        /// <summary>
        /// Returns an entity holding value in db, reusing an existing one found by the lookup
        /// instead of adding a second copy.
        /// </summary>
        public static IfcVaporPermeabilityMeasure Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            // A null result means no match; a non-null result must hold at least one id, because
            // First throws on an empty sequence.
            var existings = db.ExistingIfcId(new IfcVaporPermeabilityMeasure(null, IfcId.Null, value, hash));
            if (existings != null)
                return (IfcVaporPermeabilityMeasure)db.GetObject(existings.First());
            // New ids count down from the current minimum: if MinIfcId() returns 7, this entity
            // gets id 6.
            var created = new IfcVaporPermeabilityMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            // Registered explicitly here because the four-argument constructor used above does not
            // register.
            created.AddToDatabase();
            return created;
        }

        /// <summary>
        /// Empty: the value is held inline and points at no other entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The new instance registers itself in other through the three-argument constructor,
            // so the returned object need not be kept; IfcId.IfcIdCopy(map) supplies its id.
            new IfcVaporPermeabilityMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString()
        {
            // Writes the type keyword with the value in parentheses, the number formatted by
            // ImportIO.ToIfcString.
            return "IFCVAPORPERMEABILITYMEASURE" + "(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        /// <summary>
        /// Matches only another instance of this exact type with an equal double; NaN never
        /// matches, even itself, because double equality is false for NaN, while 0.0 and -0.0
        /// compare equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcVaporPermeabilityMeasure typed)
                return Value == typed.Value;
            else
                return false;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// The add-on map and callAsAddOn are ignored: with no references or add-ons, the content
        /// hash already covers everything that DeepEquals compares.
        /// </summary>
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
    /// Value Type Select IfcVolumeMeasure
    /// </summary>
    public sealed class IfcVolumeMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
    {
        /// <summary>
        /// Same layout as the other measures, except that this type implements IIfcMeasureValue
        /// instead of IIfcDerivedMeasureValue.
        /// </summary>
        public readonly double Value;

        public override IfcClassId ClassId() { return IfcClassId.IfcVolumeMeasure; }

        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcVolumeMeasure;
        public double GetData => Value;
        /// <summary>
        /// Always true, so negative or zero volumes are accepted like any other double.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) { return true; }

        /// <summary>
        /// Path taken by AddCopyTo; registration happens in the body, after Value is set.
        /// </summary>
        IfcVolumeMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Non-registering constructor shared by the Spawn probe and the Spawn creation path.
        /// </summary>
        IfcVolumeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcVolumeMeasure Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            // The probe is never registered; it exists only to give ExistingIfcId an instance with
            // the value and hash to compare against.
            var existings = db.ExistingIfcId(new IfcVolumeMeasure(null, IfcId.Null, value, hash));
            if (existings != null)
                return (IfcVolumeMeasure)db.GetObject(existings.First());
            var created = new IfcVolumeMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            // Without this call the entity would be returned to the caller without being
            // registered in db.
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Copies only the double; the chained constructor recomputes the hash from it in the
            // target database.
            new IfcVolumeMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString()
        {
            return "IFCVOLUMEMEASURE" + "(" + ImportIO.ToIfcString(Value) + ")";
        }

        /// <summary>
        /// SameData and SameContent coincide because the value is the whole of the data.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcVolumeMeasure typed)
                return Value == typed.Value;
            else
                return false;
        }

        /// <summary>
        /// Attached to no other entity, so the add-on list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }

        /// <summary>
        /// Deep equality is plain content equality; both add-on maps go unused since this type has
        /// none.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// Value Type Select IfcVolumetricFlowRateMeasure
    /// </summary>
    public sealed class IfcVolumetricFlowRateMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        /// <summary>
        /// Flow-rate value as a double, compared exactly in SameContent.
        /// </summary>
        public readonly double Value;

        public override IfcClassId ClassId() { return IfcClassId.IfcVolumetricFlowRateMeasure; }

        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcVolumetricFlowRateMeasure;
        public double GetData => Value;
        public static bool ValidData(IfcDatabase database, double value) { return true; }

        /// <summary>
        /// Self-registering constructor; only AddCopyTo calls it.
        /// </summary>
        IfcVolumetricFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        IfcVolumetricFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcVolumetricFlowRateMeasure Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            // Probe with a null database: it is only compared during the lookup and never added.
            var existings = db.ExistingIfcId(new IfcVolumetricFlowRateMeasure(null, IfcId.Null, value, hash));
            if (existings != null)
                return (IfcVolumetricFlowRateMeasure)db.GetObject(existings.First());
            // Gets an id one below MinIfcId(), the same scheme as the other Spawn methods.
            var created = new IfcVolumetricFlowRateMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcVolumetricFlowRateMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString()
        {
            // Output is the type keyword followed by the formatted value in parentheses.
            return "IFCVOLUMETRICFLOWRATEMEASURE" + "(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            // Equality needs the same concrete type; an equal double held by another measure type
            // does not match.
            if (item != null && item is IfcVolumetricFlowRateMeasure typed)
                return Value == typed.Value;
            else
                return false;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Content hash is returned directly, since there are no referenced entities to fold in.
        /// </summary>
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
    /// Value Type Select IfcWarpingConstantMeasure
    /// </summary>
    public sealed class IfcWarpingConstantMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        /// <summary>
        /// Warping-constant value; readonly, so it cannot drift from the stored hash.
        /// </summary>
        public readonly double Value;

        public override IfcClassId ClassId() { return IfcClassId.IfcWarpingConstantMeasure; }

        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcWarpingConstantMeasure;
        public double GetData => Value;
        /// <summary>
        /// No validation: every double is accepted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) { return true; }

        IfcWarpingConstantMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        IfcWarpingConstantMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcWarpingConstantMeasure Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            // The probe passes the precomputed hash through, so the hash is computed only once per
            // Spawn call.
            var existings = db.ExistingIfcId(new IfcWarpingConstantMeasure(null, IfcId.Null, value, hash));
            if (existings != null)
                return (IfcWarpingConstantMeasure)db.GetObject(existings.First());
            // Reached only when ExistingIfcId returned null.
            var created = new IfcWarpingConstantMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Recreates the value in other under the id chosen by IfcId.IfcIdCopy(map).
            new IfcWarpingConstantMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString()
        {
            return "IFCWARPINGCONSTANTMEASURE" + "(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            // Exact double comparison; values that differ only in the last bit count as different
            // content.
            if (item != null && item is IfcWarpingConstantMeasure typed)
                return Value == typed.Value;
            else
                return false;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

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
    /// Value Type Select IfcWarpingMomentMeasure
    /// </summary>
    public sealed class IfcWarpingMomentMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        /// <summary>
        /// Warping-moment value, held inline like the other measures.
        /// </summary>
        public readonly double Value;

        public override IfcClassId ClassId() { return IfcClassId.IfcWarpingMomentMeasure; }

        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcWarpingMomentMeasure;
        public double GetData => Value;
        public static bool ValidData(IfcDatabase database, double value) { return true; }

        IfcWarpingMomentMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Registers after Value is assigned by the chained constructor.
            AddToDatabase();
        }

        IfcWarpingMomentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcWarpingMomentMeasure Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            // Duplicate lookup against db using an unregistered probe.
            var existings = db.ExistingIfcId(new IfcWarpingMomentMeasure(null, IfcId.Null, value, hash));
            if (existings != null)
                return (IfcWarpingMomentMeasure)db.GetObject(existings.First());
            var created = new IfcWarpingMomentMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            created.AddToDatabase();
            // The same instance is returned whether it was found or newly created, so callers need
            // not know which happened.
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcWarpingMomentMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString()
        {
            return "IFCWARPINGMOMENTMEASURE" + "(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcWarpingMomentMeasure typed)
                return Value == typed.Value;
            else
                return false;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }

        /// <summary>
        /// Reduces to SameContent; the add-on arguments and callAsAddOn are not consulted.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// Value Type Select IfcYearNumber
    /// </summary>
    public sealed class IfcYearNumber : IfcBase, IIfcInline
    {
        /// <summary>
        /// Stored as an int; unlike the measure types above, this type has no DefinedType or
        /// GetData member.
        /// </summary>
        public readonly int Value;

        public override IfcClassId ClassId() { return IfcClassId.IfcYearNumber; }

        /// <summary>
        /// Accepts any int, including zero and negatives.
        /// </summary>
        public static bool ValidData(IfcDatabase database, int value) { return true; }

        IfcYearNumber(IfcDatabase db, IfcId ifcId, int value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        IfcYearNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        /// <summary>
        /// Same reuse-or-create scheme as the measure types, keyed on the integer value.
        /// </summary>
        public static IfcYearNumber Spawn(IfcDatabase db, int value)
        {
            uint hash = ImportIO.ContentHash(value);
            var existings = db.ExistingIfcId(new IfcYearNumber(null, IfcId.Null, value, hash));
            if (existings != null)
                return (IfcYearNumber)db.GetObject(existings.First());
            var created = new IfcYearNumber(db, new IfcId(db.MinIfcId() - 1), value, hash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Copies the integer into other; the new entity registers itself.
            new IfcYearNumber(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString()
        {
            // Writes the keyword with the integer in parentheses, formatted by
            // ImportIO.ToIfcString.
            return "IFCYEARNUMBER" + "(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            // Integer equality is exact, so no NaN-like case arises here.
            if (item != null && item is IfcYearNumber typed)
                return Value == typed.Value;
            else
                return false;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // No references or add-ons, so the content hash is the deep hash.
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// Inline string entity; it has no ValidData and hashes through the string's ContentHash
    /// extension instead of ImportIO.ContentHash.
    /// </summary>
    public sealed class ObteviaString : IfcBase, IIfcInline
    {
        public readonly string Value;

        public override IfcClassId ClassId() { return IfcClassId.ObteviaString; }

        /// <summary>
        /// Self-registering constructor used by AddCopyTo.
        /// </summary>
        ObteviaString(IfcDatabase db, IfcId ifcId, string value)
            : this(db, ifcId, value, value.ContentHash())
        {
            AddToDatabase();
        }

        ObteviaString(IfcDatabase db, IfcId ifcId, string value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Value is assigned only after this check, so a constructed instance never holds null;
            // the base constructor has already run by this point.
            if (value == null)
                throw new ArgumentNullException("value");
            Value = value;
        }

        public static ObteviaString Spawn(IfcDatabase db, string value)
        {
            // The hash comes from the string's ContentHash extension; the probe below reuses it.
            uint hash = value.ContentHash();
            var existings = db.ExistingIfcId(new ObteviaString(null, IfcId.Null, value, hash));
            if (existings != null)
                return (ObteviaString)db.GetObject(existings.First());
            // New id is one below MinIfcId(), as for the value types.
            var created = new ObteviaString(db, new IfcId(db.MinIfcId() - 1), value, hash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Copies the string reference into other; string content is immutable, so the two
            // entities cannot diverge.
            new ObteviaString(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString()
        {
            // Wraps the text in single quotes after passing it through
            // NotIfc.ItfString.Encoder.Convert, so the encoder's output, not the raw string,
            // appears between the quotes.
            return "'" + NotIfc.ItfString.Encoder.Convert(Value) + "'";
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            // String == compares ordinally by character, so strings that differ only in case or
            // culture-specific form count as different content.
            if (item != null && item is ObteviaString typed)
                return Value == typed.Value;
            else
                return false;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Returns the hash computed from the string at construction.
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Deep equality here is plain ordinal string equality.
            return SameContent(item);
        }
    }
}
