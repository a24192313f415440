using System.Linq;
using System.Collections.Generic;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// A font variant value, restricted to one of the preferred font variant options.
    /// </summary>
    public sealed class IfcFontVariant : IfcBase, IIfcInline
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly IfcId Value;

        /// <summary>
        /// String field accessor
        /// </summary>
        public string String => Database.GetString(Value);

        /// <summary>
        /// Defined types used for documentation or for parsing a step file
        /// </summary>
        public static readonly HashSet<string> Options = new HashSet<string> { "normal", "small-caps" };

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFontVariant;
        }

        /// <summary>
        /// Value is a string and one of the options.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // Both checks must pass: the id must resolve to a stored string, and the text must
            // match an option exactly. HashSet uses its default case-sensitive comparer, so
            // "Normal" is rejected.
            return
                database.ContainsString(value) && Options.Contains(database.GetString(value));
        }

        /// <summary>
        /// This constructor registers itself in the database, so AddCopyTo only has to call it.
        /// Spawn uses the four-argument constructor instead, so that it can check for duplicates
        /// before adding.
        /// </summary>
        private IfcFontVariant(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcFontVariant(
            IfcDatabase db,
            IfcId ifcId, IfcId value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcFontVariant Spawn(IfcDatabase db,
            IfcId value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe is built with no database and a null id through the four-argument
            // constructor, which never calls AddToDatabase, so the lookup can compare content
            // without leaving a stray entity behind.
            var others = db.ExistingIfcId(new IfcFontVariant(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // Spawn never creates a duplicate: if any entity with the same content already
                // exists, the first match is returned instead of a new one.
                return (IfcFontVariant)db.GetObject(others.First());
            }

            // New ids are taken one below the current minimum, so spawned entities count downward
            // and never reuse an id already in the database.
            var ret = new IfcFontVariant(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is needed because the four-argument constructor does not register
            // the entity, unlike the three-argument one.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The string id is listed here so that copying or walking references also covers the
            // stored string this value points to.
            return new[] { Value };
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The string is referenced by id, so both this entity's id and the referenced string
            // id go through the map. The constructor adds the copy to the other database, so the
            // result does not need to be kept.
            new IfcFontVariant(other,
                IfcId.IfcIdCopy(map),
                Value.IfcIdCopy(map));
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            // The referenced string entity writes its own exchange text, which is placed inside
            // the type wrapper.
            var value = Database.GetObject(Value);
            return $"IFCFONTVARIANT({value.ToString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This compares string ids, not text, so it only matches within one database. The same
            // text stored under two different ids does not match here.
            return item is IfcFontVariant actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Plain values are never attached to property or quantity sets, so they have no add-on
            // owners.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The hash is taken from the string text rather than the id, so equal labels in
            // different databases hash alike. This keeps it consistent with DeepEquals.
            var ret = String.ContentHash();

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // DeepEquals compares text across databases. For example, "normal" stored under id 5
            // in one database and id 9 in another fails SameContent but passes here.
            return item is IfcFontVariant ifcT && 
                String == ifcT.String;
        }
    }

    /// <summary>
    /// A font weight value, restricted to one of the preferred font weight options.
    /// </summary>
    public sealed class IfcFontWeight : IfcBase, IIfcInline
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly IfcId Value;

        /// <summary>
        /// String field accessor
        /// </summary>
        public string String => Database.GetString(Value);

        /// <summary>
        /// Defined types used for documentation or for parsing a step file
        /// </summary>
        public static readonly HashSet<string> Options = new HashSet<string> { "normal", "small-caps", "100", "200", "300", "400", "500", "600", "700", "800", "900" };

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFontWeight;
        }

        /// <summary>
        /// Value is a string and one of the options.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // Only the exact strings in Options pass, such as "700". Other text like "bold" or
            // "750" is rejected, and the match is case-sensitive.
            return
                database.ContainsString(value) && Options.Contains(database.GetString(value));
        }

        /// <summary>
        /// This constructor registers itself, and it is used only by copying.
        /// </summary>
        private IfcFontWeight(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcFontWeight(
            IfcDatabase db,
            IfcId ifcId, IfcId value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcFontWeight Spawn(IfcDatabase db,
            IfcId value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // Same duplicate check as the other types. The probe is not added to any database.
            var others = db.ExistingIfcId(new IfcFontWeight(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An existing entity with equal content is reused, so callers may get back an
                // instance they did not create.
                return (IfcFontWeight)db.GetObject(others.First());
            }

            // The id is one below the lowest in use, so spawned ids grow downward.
            var ret = new IfcFontWeight(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is needed because the four-argument constructor does not register
            // the entity.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return new[] { Value };
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the entity id and the referenced string id are remapped for the target
            // database.
            new IfcFontWeight(other,
                IfcId.IfcIdCopy(map),
                Value.IfcIdCopy(map));
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            var value = Database.GetObject(Value);
            return $"IFCFONTWEIGHT({value.ToString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This compares string ids, so it is valid only inside one database.
            return item is IfcFontWeight actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The hash is taken from the text, so it matches DeepEquals across databases.
            var ret = String.ContentHash();

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // DeepEquals compares text, so equal labels under different ids still match.
            return item is IfcFontWeight ifcT && 
                String == ifcT.String;
        }
    }

    /// <summary>
    /// A positive or negative value of the vector quantity force. Its value has a unit that has the same dimensions as Newton = kg.m/s2 = N. Note that if the value of the force shall describe an equilibrium force equal and opposite to the force to be balanced, then the sign of the IfcForceMeasure value must be invariant. Splitting it into two complementary parts of the opposite sign is not relevant for the communication of the value.   
    /// @since IFC2x
    /// @NOTE Also used in the definition of the IfcStructuralLoadSingleForce entity.
    /// @NOTE The value of the force measure is a scalar in the direction of the signed magnitude defined by the amount statement.
    /// @example
    /// ENTITY IfcForceMeasure = REAL;
    /// <hr/>
    /// The example instantiation describes the in-line use of the IfcForceMeasure type for a Force value of 4893.23 Newtons (it could also be MegaNewtons maybe, if the IfcUnit would say MEGA instead):
    /// <pre>#2727=IFCFORCEMEASURE(</pre>
    /// 4893.23
    /// );
    /// </summary>
    public sealed class IfcForceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcMetricValueSelect, IReal
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly double Value;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcForceMeasure;
        }
        /// <inheritdoc/>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcForceMeasure;

        /// <inheritdoc/>
        public double GetData => Value;

        /// <summary>
        /// Any value is valid.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            // Every double passes, including zero, negative values, infinities and NaN.
            return
                true;
        }

        /// <summary>
        /// This constructor registers itself and is used by AddCopyTo.
        /// </summary>
        private IfcForceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcForceMeasure(
            IfcDatabase db,
            IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcForceMeasure Spawn(IfcDatabase db,
            double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe has no database and is never added. It only carries the value and hash for
            // the lookup.
            var others = db.ExistingIfcId(new IfcForceMeasure(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An equal value returns the existing entity instead of creating a second one.
                return (IfcForceMeasure)db.GetObject(others.First());
            }

            // The new id is one below the current minimum, so it never collides with an existing
            // id.
            var ret = new IfcForceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is required because the four-argument constructor skips
            // registration.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The value is stored inline, so only the entity id needs remapping.
            new IfcForceMeasure(other,
                IfcId.IfcIdCopy(map),
                Value);
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            return $"IFCFORCEMEASURE({Value.ToIfcString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Values compare with ==, so 0.0 and -0.0 are equal, while NaN never equals anything,
            // not even itself.
            return item is IfcForceMeasure actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The value is held inline, so the content hash already covers everything and add-ons
            // are ignored.
            var ret = ContentHash;

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// A value that is a measure of frequency which shall be positive except in ducts with airflow where reverse direction may occur.  The unit type shall be FREQUENCYUNIT.
    /// @since IFC2x3
    /// @NOTE The value of the frequency measure is a scalar.
    /// </summary>
    public sealed class IfcFrequencyMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcMetricValueSelect, IReal
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly double Value;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFrequencyMeasure;
        }
        /// <inheritdoc/>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcFrequencyMeasure;

        /// <inheritdoc/>
        public double GetData => Value;

        /// <summary>
        /// Any value is valid.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            // Any double is accepted, including the negative values allowed for reverse airflow.
            return
                true;
        }

        private IfcFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcFrequencyMeasure(
            IfcDatabase db,
            IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcFrequencyMeasure Spawn(IfcDatabase db,
            double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe carries only the value and hash, and it is never added to a database.
            var others = db.ExistingIfcId(new IfcFrequencyMeasure(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An equal value reuses the existing entity.
                return (IfcFrequencyMeasure)db.GetObject(others.First());
            }

            // The id is one below the current minimum, so spawned ids count downward.
            var ret = new IfcFrequencyMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // Registration happens here because the four-argument constructor does not register
            // the entity.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the entity id is remapped, because the value itself is copied as-is.
            new IfcFrequencyMeasure(other,
                IfcId.IfcIdCopy(map),
                Value);
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            return $"IFCFREQUENCYMEASURE({Value.ToIfcString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This uses == on doubles, so NaN never matches and 0.0 equals -0.0.
            return item is IfcFrequencyMeasure actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The content hash is enough here because there are no referenced entities.
            var ret = ContentHash;

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// A value that is a measure of an amount of heat emitted over a given period of time and given area. The unit shall be WATTPERSQUAREMETREUNIT. 
    /// @since IFC2x3
    /// @NOTE The value of the heat flux density measure is a scalar.
    /// </summary>
    public sealed class IfcHeatFluxDensityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcMetricValueSelect, IReal
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly double Value;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcHeatFluxDensityMeasure;
        }
        /// <inheritdoc/>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcHeatFluxDensityMeasure;

        /// <inheritdoc/>
        public double GetData => Value;

        /// <summary>
        /// Any value is valid.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            // Every double is accepted, including NaN and infinities.
            return
                true;
        }

        private IfcHeatFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcHeatFluxDensityMeasure(
            IfcDatabase db,
            IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcHeatFluxDensityMeasure Spawn(IfcDatabase db,
            double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe is used only for the duplicate lookup and is never stored.
            var others = db.ExistingIfcId(new IfcHeatFluxDensityMeasure(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An equal value returns the existing entity.
                return (IfcHeatFluxDensityMeasure)db.GetObject(others.First());
            }

            // The id is one below the lowest in use.
            var ret = new IfcHeatFluxDensityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is needed because the four-argument constructor does not register
            // the entity.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the entity id is remapped. The inline value is copied as-is.
            new IfcHeatFluxDensityMeasure(other,
                IfcId.IfcIdCopy(map),
                Value);
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            return $"IFCHEATFLUXDENSITYMEASURE({Value.ToIfcString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This uses == on doubles, so NaN never matches.
            return item is IfcHeatFluxDensityMeasure actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The content hash fully describes an inline value.
            var ret = ContentHash;

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// A value that is a measure of heat production per unit mass derived from combustion of a substance. The unit shall be JOULEPERKILOGRAMUNIT. 
    /// @since IFC2x3
    /// @NOTE The value of the heating value measure is a scalar.
    /// </summary>
    public sealed class IfcHeatingValueMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcMetricValueSelect, IReal
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly double Value;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcHeatingValueMeasure;
        }
        /// <inheritdoc/>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcHeatingValueMeasure;

        /// <inheritdoc/>
        public double GetData => Value;

        /// <summary>
        /// Value is positive.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            // Only strictly positive values pass. Zero, negative values and NaN are rejected,
            // because NaN > 0 is false. Positive infinity passes.
            return
                value > 0;
        }

        private IfcHeatingValueMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcHeatingValueMeasure(
            IfcDatabase db,
            IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcHeatingValueMeasure Spawn(IfcDatabase db,
            double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe is used only for the duplicate lookup and is never stored.
            var others = db.ExistingIfcId(new IfcHeatingValueMeasure(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An equal value reuses the existing entity.
                return (IfcHeatingValueMeasure)db.GetObject(others.First());
            }

            // The id is one below the lowest in use.
            var ret = new IfcHeatingValueMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is needed because the four-argument constructor does not register
            // the entity.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This copies the value without checking ValidData again.
            new IfcHeatingValueMeasure(other,
                IfcId.IfcIdCopy(map),
                Value);
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            return $"IFCHEATINGVALUEMEASURE({Value.ToIfcString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This uses == on doubles, so NaN never matches.
            return item is IfcHeatingValueMeasure actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The content hash fully describes an inline value.
            var ret = ContentHash;

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// A value that is an exact reference.  Used as an explicit reference to a label.  Unlike other measure types, the IfcIdentifier has no underlying data type.  
    /// @since 4.0.0.0
    /// </summary>
    public sealed class IfcIdentifier : IfcBase, IIfcInline, IIfcSimpleValue, IIfcMetricValueSelect, IString
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly IfcId Value;

        /// <summary>
        /// String field accessor
        /// </summary>
        public string String => Database.GetString(Value);

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcIdentifier;
        }
        /// <inheritdoc/>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIdentifier;

        /// <inheritdoc/>
        public string GetData => String;

        /// <summary>
        /// Value is a string within a maximum length.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // The limit counts UTF-16 code units, so 255 characters is the largest length that
            // passes. A character outside the basic plane counts as two. An id that is not a
            // stored string fails before the length is read.
            return
                database.ContainsString(value) && database.GetString(value).Length <= 255;
        }

        private IfcIdentifier(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcIdentifier(
            IfcDatabase db,
            IfcId ifcId, IfcId value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcIdentifier Spawn(IfcDatabase db,
            IfcId value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe is compared on the string id, so the same text under another id is not
            // found as a duplicate.
            var others = db.ExistingIfcId(new IfcIdentifier(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An entity that points to the same string id is reused.
                return (IfcIdentifier)db.GetObject(others.First());
            }

            // The id is one below the current minimum, so spawned ids count downward.
            var ret = new IfcIdentifier(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is needed because the four-argument constructor does not register
            // the entity.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The string id is listed so that copying and reference walks include the stored
            // string.
            return new[] { Value };
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the entity id and the referenced string id are remapped for the target
            // database.
            new IfcIdentifier(other,
                IfcId.IfcIdCopy(map),
                Value.IfcIdCopy(map));
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            // The referenced string entity writes its own exchange text inside the wrapper.
            var value = Database.GetObject(Value);
            return $"IFCIDENTIFIER({value.ToString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This compares string ids, so it is valid only within one database.
            return item is IfcIdentifier actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The hash is taken from the text, so it agrees with DeepEquals across databases.
            var ret = String.ContentHash();

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // DeepEquals compares text, so equal identifiers stored under different ids still
            // match.
            return item is IfcIdentifier ifcT && 
                String == ifcT.String;
        }
    }

    /// <summary>
    /// A value that is a measure of the light falling on a surface. The unit shall be LUXUNIT. 
    /// @since IFC2x3
    /// @NOTE The value of the illuminance measure is a scalar.
    /// </summary>
    public sealed class IfcIlluminanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcMetricValueSelect, IReal
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly double Value;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcIlluminanceMeasure;
        }
        /// <inheritdoc/>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIlluminanceMeasure;

        /// <inheritdoc/>
        public double GetData => Value;

        /// <summary>
        /// Any value is valid.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            // Every double passes, including negative values and NaN.
            return
                true;
        }

        private IfcIlluminanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcIlluminanceMeasure(
            IfcDatabase db,
            IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcIlluminanceMeasure Spawn(IfcDatabase db,
            double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe is used only for the duplicate lookup and is never stored.
            var others = db.ExistingIfcId(new IfcIlluminanceMeasure(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An equal value reuses the existing entity.
                return (IfcIlluminanceMeasure)db.GetObject(others.First());
            }

            // The id is one below the lowest in use.
            var ret = new IfcIlluminanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is needed because the four-argument constructor does not register
            // the entity.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the entity id is remapped.
            new IfcIlluminanceMeasure(other,
                IfcId.IfcIdCopy(map),
                Value);
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            return $"IFCILLUMINANCEMEASURE({Value.ToIfcString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This uses == on doubles, so NaN never matches and 0.0 equals -0.0.
            return item is IfcIlluminanceMeasure actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The content hash fully describes an inline value.
            var ret = ContentHash;

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }

    /// <summary>
    /// A measure of inductance. The unit in which it shall be expressed is the HENRYUNIT. 
    /// @since IFC2x3
    /// </summary>
    public sealed class IfcInductanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcMetricValueSelect, IReal
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public readonly double Value;

        /// <inheritdoc/>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcInductanceMeasure;
        }
        /// <inheritdoc/>
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcInductanceMeasure;

        /// <inheritdoc/>
        public double GetData => Value;

        /// <summary>
        /// Any value is valid.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            // Every double passes.
            return
                true;
        }

        private IfcInductanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcInductanceMeasure(
            IfcDatabase db,
            IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
            
        }

        /// <summary>
        /// A Factory function to create the entity
        /// </summary>
        public static IfcInductanceMeasure Spawn(IfcDatabase db,
            double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe is used only for the duplicate lookup and is never stored.
            var others = db.ExistingIfcId(new IfcInductanceMeasure(null, IfcId.Null, value, contentHash));
            if (others != null)
            {
                // An equal value reuses the existing entity.
                return (IfcInductanceMeasure)db.GetObject(others.First());
            }

            // The id is one below the lowest in use.
            var ret = new IfcInductanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // This explicit add is needed because the four-argument constructor does not register
            // the entity.
            ret.AddToDatabase();
            return ret;
        }

        /// <summary>
        /// Returns the ids of any objects that are referenced, if none this implements an empty list
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Copy entity to a database using an existing id or replacement mapping
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the entity id is remapped.
            new IfcInductanceMeasure(other,
                IfcId.IfcIdCopy(map),
                Value);
        }

        /// <summary>
        /// Returns a string which contains the step data for this entity
        /// </summary>
        public override string ToString()
        {
            return $"IFCINDUCTANCEMEASURE({Value.ToIfcString()})";
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Returns if the values of the two entities are equal
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // This uses == on doubles, so NaN never matches.
            return item is IfcInductanceMeasure actual && 
                Value == actual.Value;
        }

        /// <summary>
        /// Returns the entity Ids of pset/qset implementers that have this entity as an use
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Returns a hashcode that used addOns and content to find a deep hashcode; callAsAddon is true if already doing an addOn
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The content hash fully describes an inline value.
            var ret = ContentHash;

            return ret;
        }

        /// <summary>
        /// Returns if the values of the two entities are equal, recursive through subentities; callAsAddon is true if already doing an addOn
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }

    }
}
