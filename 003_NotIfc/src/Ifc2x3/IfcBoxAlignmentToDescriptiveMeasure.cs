/*
 * Defines sealed wrapper types that each hold one inline IFC 2x3 value as an entity in an
 * IfcDatabase. The values are a string held by id, a double, an int or a short numeric list. Every
 * type follows one pattern: ValidData checks a raw value, and Spawn then reuses an equal entity
 * already in the database or registers a new one. To find a match, Spawn hashes the value and
 * passes an unregistered probe instance to ExistingIfcId. Spawn never calls ValidData, so callers
 * must check first. AddCopyTo re-creates the value in another database, with its id translated
 * through a shared map. DeepHash and DeepEquals compare the string-backed types by their text
 * rather than by the string's id.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    #pragma warning disable // To avoid that all properties are always used
    
    /// <summary>
    /// Refers to a string entity whose text must be one of the nine alignment keywords in Options;
    /// the text lives in the database, not in this object.
    /// </summary>
    public sealed class IfcBoxAlignment : IfcBase, IIfcInline, IEquatable<IIfcBase>
    {
        /// <summary>
        /// Id of the string entity, not the text; String resolves it through Database each time it
        /// is read.
        /// </summary>
        public readonly IfcId Value;
    
    
        // Helpers
        public string String => Database.GetString(Value);

        // Methods
        public static readonly HashSet<string> Options = new HashSet<string>
        {
            "top-left", "top-middle", "top-right", "middle-left", "center", "middle-right",
            "bottom-left", "bottom-middle", "bottom-right"
        };
        public override IfcClassId ClassId() => IfcClassId.IfcBoxAlignment;
    
        /// <summary>
        /// Needs both a string at that id in the given database and its exact text in Options; the
        /// set uses the default ordinal comparer, so "Center" fails while "center" passes.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value)
          => database.ContainsString(value) && Options.Contains(database.GetString(value));
    
        /// <summary>
        /// Only AddCopyTo calls this constructor. It hashes the id and registers the instance at
        /// once, unlike the four-argument constructor, which leaves registration to the caller.
        /// </summary>
        private IfcBoxAlignment(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();
    
        /// <summary>
        /// Does not register the instance, so Spawn can build a throwaway probe with a null
        /// database and IfcId.Null for the lookup.
        /// </summary>
        private IfcBoxAlignment(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }
    
        /// <summary>
        /// The hash passed to the lookup is computed from the string id, not from its text,
        /// matching SameContent, which also compares ids.
        /// </summary>
        public static IfcBoxAlignment Spawn(IfcDatabase db, IfcId value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe only carries the value and hash for the lookup and is never added; a null
            // result means no match, and the first of several matches is used.
            var existing = db.ExistingIfcId(new IfcBoxAlignment(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcBoxAlignment)(db.GetObject(existing.First()));
            // New ids count downward from the database's minimum: if MinIfcId() returns -7 the
            // entity gets -8, so it lies below every id the database reports.
            var entity = new IfcBoxAlignment(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // Registration is a separate step because the four-argument constructor does not
            // register.
            entity.AddToDatabase();
            return entity;
        }

        /// <summary>
        /// Lists the string entity as the single id this value depends on; AddCopyTo translates
        /// this same id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return new[] { Value };
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both this entity's id and the referenced string id go through map, and the
            // three-argument constructor registers the copy in other.
            new IfcBoxAlignment(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }
        
        public override string ToString()
        {
            // Embeds the referenced object's own ToString rendering, not the raw text that String
            // returns.
            var valueString = Database.GetObject(Value);
            return $"IFCBOXALIGNMENT({valueString})"; 
        }
        
        /// <summary>
        /// SameData defers to SameContent, so both test only for equal string ids.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        
        public override bool SameContent(IIfcBase item) =>
          item is IfcBoxAlignment other && Value == other.Value;
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        /// <summary>
        /// Hashes the resolved text, not the stored ContentHash. Alignments pointing at different
        /// string entities with equal text therefore hash alike. The addOns arguments are not read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();
        
        /// <summary>
        /// Pairs with DeepHash by comparing text, so it can be true where SameContent is false
        /// because the ids differ.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          item is IfcBoxAlignment other && String == other.String;
    }

    /// <summary>
    /// Holds one or two doubles with no references to other entities, so deep hashing and
    /// comparison reduce to the stored list.
    /// </summary>
    public sealed class IfcComplexNumber : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcMeasureValue, IComplexNumber
    {
        /// <summary>
        /// The constructor keeps the reference it is given; AddCopyTo passes this same reference to
        /// the copy.
        /// </summary>
        public readonly ReadOnlyCollection<double> Value;

        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcComplexNumber;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcComplexNumber;
        public ReadOnlyCollection<double> GetData => Value;

        /// <summary>
        /// Only the element count is checked: 1 or 2 passes, and an empty list or three values
        /// fail. Element values and the database argument are not consulted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, ReadOnlyCollection<double> value)
          => value.Count >= 1 && value.Count <= 2;

        /// <summary>
        /// Only AddCopyTo calls this constructor; it hashes the list contents and registers at
        /// once.
        /// </summary>
        private IfcComplexNumber(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<double> value) : this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        private IfcComplexNumber(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<double> value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        /// <summary>
        /// Same reuse-or-create flow as the other Spawn methods, keyed on the element-wise content
        /// hash.
        /// </summary>
        public static IfcComplexNumber Spawn(IfcDatabase db, ReadOnlyCollection<double> value)
        {
            uint contentHash = value.ContentHash();
            var existing = db.ExistingIfcId(new IfcComplexNumber(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcComplexNumber)(db.GetObject(existing.First()));
            // Gets an id one below the current minimum, as in every Spawn here.
            var entity = new IfcComplexNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            entity.AddToDatabase();
            return entity;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // No mapping is needed beyond the entity's own id, since the list references nothing.
            new IfcComplexNumber(other, IfcId.IfcIdCopy(map), Value);
        }
        
        public override string ToString()
        {
            var valueString = ImportIO.ToIfcString(Value);
            return $"IFCCOMPLEXNUMBER({valueString})"; 
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Compares element by element through ContentEquals, so two separate lists with equal
        /// numbers match.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
          item is IfcComplexNumber other && Value.ContentEquals(other.Value);
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        /// <summary>
        /// Returns the ContentHash computed at construction, which already covers the whole value
        /// because nothing is referenced.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          SameContent(item);
    }

    /// <summary>
    /// Holds an angle as three or four integers that ValidData checks for range and a shared sign;
    /// it references no other entity.
    /// </summary>
    public sealed class IfcCompoundPlaneAngleMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, 
        ICompoundPlaneAngleMeasure, IIfcDerivedMeasureValue
    {
        public readonly ReadOnlyCollection<int> Value;

        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcCompoundPlaneAngleMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcCompoundPlaneAngleMeasure;
        public ReadOnlyCollection<int> GetData => Value;

        /// <summary>
        /// Needs 3 or 4 integers. The first must lie in [-360, 360), and the second and third in
        /// [-60, 60). A fourth element is not range-checked.
        /// </summary>
        public static bool ValidData(IfcDatabase database, ReadOnlyCollection<int> value)
        {
	         if (value.Count < 3 || value.Count > 4) return false;
	         if(value[0] < -360 || value[0] >= 360
	            || value[1] < -60 || value[1] >= 60 || value[2] < -60 || value[2] >= 60)
	            return false;
	         // The first three must share a sign, with zero fitting either. (10, 5, 0) and (-10,
	         // -5, 0) pass, and (0, 0, 0) passes in this first branch. (10, -5, 0) fails both
	         // branches, and (360, 0, 0) already fails the range test above.
	         if (value[0] >= 0 && value[1] >= 0 && value[2] >= 0) return true;
	         else if (value[0] <= 0 && value[1] <= 0 && value[2] <= 0) return true;
	         return false;
        }

        /// <summary>
        /// Only AddCopyTo calls this constructor; it hashes the list and registers immediately.
        /// </summary>
        private IfcCompoundPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value)
	       : this(db, ifcId, value, value.ContentHash()) => AddToDatabase();
		
		/// <summary>
		/// Builds an unregistered probe for ExistingIfcId, then either returns the first match or
		/// registers a new entity below the current minimum id.
		/// </summary>
		public static IfcCompoundPlaneAngleMeasure Spawn(IfcDatabase db, ReadOnlyCollection<int> value)
		{
			var contentHash = value.ContentHash();
			var existing = db.ExistingIfcId(new IfcCompoundPlaneAngleMeasure(null, IfcId.Null, value, contentHash));
			if (existing != null) return (IfcCompoundPlaneAngleMeasure)(db.GetObject(existing.First()));
			var entity = new IfcCompoundPlaneAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
			entity.AddToDatabase();
			return entity;
		}
		
        /// <summary>
        /// Leaves registration to the caller, which lets Spawn use it for the null-database probe.
        /// </summary>
        private IfcCompoundPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<int> value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy receives the same list reference and only a translated entity id.
            new IfcCompoundPlaneAngleMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
		
        public override string ToString()
        {
            var valueString = ImportIO.ToIfcString(Value);
            return $"IFCCOMPOUNDPLANEANGLEMEASURE({valueString})"; 
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Element-wise comparison, so equal angles stored in separate lists match.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
          item is IfcCompoundPlaneAngleMeasure other && Value.ContentEquals(other.Value);
		 
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		 
        /// <summary>
        /// Stored hash suffices because the value holds no references.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
		
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          SameContent(item);
    }

    /// <summary>
    /// Wraps any double; ValidData accepts every value and ignores the database.
    /// </summary>
    public sealed class IfcContextDependentMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, 
        IIfcMeasureValue, IReal
    {
        public readonly double Value;

        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcContextDependentMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcContextDependentMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        /// <summary>
        /// Only AddCopyTo calls this constructor; it hashes the double and registers immediately.
        /// </summary>
        private IfcContextDependentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();

        private IfcContextDependentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        /// <summary>
        /// Reuse-or-create keyed on the hash of the double.
        /// </summary>
        public static IfcContextDependentMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var existing = db.ExistingIfcId(new IfcContextDependentMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcContextDependentMeasure)(db.GetObject(existing.First()));
            var entity = new IfcContextDependentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            entity.AddToDatabase();
            return entity;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the entity id is translated, since the value references nothing.
            new IfcContextDependentMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        
        public override string ToString()
        {
            var valueString = ImportIO.ToIfcString(Value);
            return $"IFCCONTEXTDEPENDENTMEASURE({valueString})"; 
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Plain double ==, so 0.0 and -0.0 compare equal and NaN never equals itself.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
          item is IfcContextDependentMeasure other && Value == other.Value;
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          SameContent(item);
    }
    
    /// <summary>
    /// Stores the count as a double, although the type exposes IInteger through GetData.
    /// </summary>
    public sealed class IfcCountMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcMeasureValue, IInteger
    {
        public readonly double Value;

        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcCountMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcCountMeasure;
        /// <summary>
        /// Casts to int, truncating toward zero: 3.7 gives 3 and -3.7 gives -3. SameContent still
        /// compares the full double, so 3.0 and 3.7 differ there yet share a GetData of 3.
        /// </summary>
        public int GetData => (int)Value;

        /// <summary>
        /// Every double passes, including fractional ones that GetData will truncate.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcCountMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();

        private IfcCountMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcCountMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // Probe lookup on the double, so fractional counts are matched exactly, not by their
            // int.
            var existing = db.ExistingIfcId(new IfcCountMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcCountMeasure)(db.GetObject(existing.First()));
            var entity = new IfcCountMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            entity.AddToDatabase();
            return entity;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcCountMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        
        public override string ToString()
        {
            var valueString = ImportIO.ToIfcString(Value);
            return $"IFCCOUNTMEASURE({valueString})"; 
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) =>
          item is IfcCountMeasure other && Value == other.Value;
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          SameContent(item);
    }

    /// <summary>
    /// Wraps any double with no references; hashing and equality work directly on the stored value.
    /// </summary>
    public sealed class IfcCurvatureMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, 
        IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcCurvatureMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcCurvatureMeasure;
        public double GetData => Value;

        /// <summary>
        /// Accepts every double; the database argument is unused.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcCurvatureMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();

        private IfcCurvatureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcCurvatureMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // Reuse-or-create keyed on the hash of the double, as in the other Spawn methods.
            var existing = db.ExistingIfcId(new IfcCurvatureMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcCurvatureMeasure)(db.GetObject(existing.First()));
            var entity = new IfcCurvatureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            entity.AddToDatabase();
            return entity;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcCurvatureMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        
        public override string ToString()
        {
            var valueString = ImportIO.ToIfcString(Value);
            return $"IFCCURVATUREMEASURE({valueString})"; 
        }
        
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Exact double comparison, so values that differ only by rounding are different contents.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
          item is IfcCurvatureMeasure other && Value == other.Value;
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          SameContent(item);
    }

    /// <summary>
    /// Holds an int; ValidData places no range on it.
    /// </summary>
    public sealed class IfcDayInMonthNumber : IfcBase, IIfcInline, IEquatable<IIfcBase>
    {
        public readonly int Value;

        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcDayInMonthNumber;

        /// <summary>
        /// Every int passes; the database argument is unused.
        /// </summary>
        public static bool ValidData(IfcDatabase database, int value) => true;

        private IfcDayInMonthNumber(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();

        private IfcDayInMonthNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcDayInMonthNumber Spawn(IfcDatabase db, int value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // Probe lookup keyed on the int's hash; a null result leads to a new entity.
            var existing = db.ExistingIfcId(new IfcDayInMonthNumber(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcDayInMonthNumber)(db.GetObject(existing.First()));
            var entity = new IfcDayInMonthNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            entity.AddToDatabase();
            return entity;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the entity id goes through map.
            new IfcDayInMonthNumber(other, IfcId.IfcIdCopy(map), Value);
        }
        
        public override string ToString()
        {
            var valueString = ImportIO.ToIfcString(Value);
            return $"IFCDAYINMONTHNUMBER({valueString})"; 
        }
        
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) =>
          item is IfcDayInMonthNumber other && Value == other.Value;
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          SameContent(item);
    }

    /// <summary>
    /// Holds an int that ValidData limits to 0, 1 or 2.
    /// </summary>
    public sealed class IfcDaylightSavingHour : IfcBase, IIfcInline, IEquatable<IIfcBase>
    {
        public readonly int Value;

        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcDaylightSavingHour;

        /// <summary>
        /// Inclusive bounds: 0, 1 and 2 pass, while -1 and 3 fail. Neither the constructors nor
        /// Spawn enforce this.
        /// </summary>
        public static bool ValidData(IfcDatabase database, int value) => 0 <= value && value <= 2;

        private IfcDaylightSavingHour(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();

        private IfcDaylightSavingHour(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcDaylightSavingHour Spawn(IfcDatabase db, int value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // Same probe-and-reuse lookup; an out-of-range value is stored unchanged if the caller
            // skipped ValidData.
            var existing = db.ExistingIfcId(new IfcDaylightSavingHour(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcDaylightSavingHour)(db.GetObject(existing.First()));
            var entity = new IfcDaylightSavingHour(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            entity.AddToDatabase();
            return entity;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcDaylightSavingHour(other, IfcId.IfcIdCopy(map), Value);
        }
        
        public override string ToString()
        {
            var valueString = ImportIO.ToIfcString(Value);
            return $"IFCDAYLIGHTSAVINGHOUR({valueString})"; 
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) =>
          item is IfcDaylightSavingHour other && Value == other.Value;
        
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          SameContent(item);
    }

    /// <summary>
    /// Like IfcBoxAlignment, it holds the id of a string entity, but ValidData checks nothing;
    /// GetData exposes the resolved text.
    /// </summary>
    public sealed class IfcDescriptiveMeasure : IfcBase, IIfcInline, IEquatable<IIfcBase>, 
        IIfcMeasureValue, IString, IIfcSizeSelect
    {
        /// <summary>
        /// String id, resolved through Database by String and GetData.
        /// </summary>
        public readonly IfcId Value;

        // Helpers
        public string String => Database.GetString(Value);
    
        // Methods
        public override IfcClassId ClassId() => IfcClassId.IfcDescriptiveMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDescriptiveMeasure;
        public string GetData => String;

        /// <summary>
        /// Accepts any id, including one that names no string entity.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value) => true;

        private IfcDescriptiveMeasure(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) => AddToDatabase();

        private IfcDescriptiveMeasure(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcDescriptiveMeasure Spawn(IfcDatabase db, IfcId value)
        {
            // Duplicate detection is keyed on the string id, not its text.
            uint contentHash = ImportIO.ContentHash(value);
            var existing = db.ExistingIfcId(new IfcDescriptiveMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcDescriptiveMeasure)(db.GetObject(existing.First()));
            var entity = new IfcDescriptiveMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            entity.AddToDatabase();
            return entity;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Reports the string entity as its one dependency, and AddCopyTo translates it.
            return new[] { Value };
        }
		
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both ids go through map, so the copy points at the mapped string in other.
            new IfcDescriptiveMeasure(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }

        public override string ToString()
        {
            // Embeds the referenced object's ToString rendering.
            var valueString = Database.GetObject(Value);
            return $"IFCDESCRIPTIVEMEASURE({valueString})"; 
        }
		
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Compares ids only; equal text under different ids does not match here.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
          item is IfcDescriptiveMeasure other && Value == other.Value;
		
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		
        /// <summary>
        /// Hashes the text, so values pointing at different string entities with equal text hash
        /// alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();
		
        /// <summary>
        /// Compares text to stay consistent with DeepHash; it can be true where SameContent is
        /// false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
          item is IfcDescriptiveMeasure other && String == other.String;
    }
}
