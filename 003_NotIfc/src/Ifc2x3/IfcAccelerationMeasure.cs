/*
 * Holds one double as an inline IFC 2x3 value entity whose readonly value alone determines its
 * hash, equality and text form. Spawn computes the content hash once and probes the database with
 * an unregistered instance. It returns the stored entity when the lookup yields ids, and otherwise
 * creates and registers one under a new id just below the database's reported minimum. AddCopyTo
 * uses the self-registering constructor to place a copy in another database under an id taken from
 * the map. Since nothing is referenced or attached, reference collection, add-on handling and deep
 * comparison all see only the value.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedDeepComparison;


namespace NotIfc.Ifc2x3
{
    // IfcAccelerationMeasure is a DerivedMeasureValue.
    public sealed class IfcAccelerationMeasure :
        IfcBase,
        IIfcInline,
        IIfcDerivedMeasureValue,
        IReal
    {
        public readonly double Value;

        //--------------------------------------------------------------------------------

        // Meta members
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAccelerationMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAccelerationMeasure;
        
        public double GetData => Value;

        //--------------------------------------------------------------------------------

        // Self specific methods

        public static bool ValidData(IfcDatabase database, double value)
        {
            // Returns true for any double; the database argument is not consulted.
            return true;
        }
        
        
        //--------------------------------------------------------------------------------
        
        // Constructor

        IfcAccelerationMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Every instance created through this path adds itself to its database, so callers
            // such as AddCopyTo need no separate registration step.
            AddToDatabase();
        }

        /// <summary>
        /// Leaves registration to the caller: Spawn builds a lookup probe with it that never enters
        /// a database, and adds the real instance explicitly.
        /// </summary>
        IfcAccelerationMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Initialise members
            Value = value;
        }

        //--------------------------------------------------------------------------------

        // Spawn

        public static IfcAccelerationMeasure 
            Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            
            // The probe carries the precomputed hash and the value, which is all ExistingIfcId has
            // to match on; it is discarded afterwards.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcAccelerationMeasure(null, IfcId.Null, value, hash));
            if (existingIds != null)
                return (IfcAccelerationMeasure)db.GetObject(existingIds.First());

            // Reuses the hash from above instead of recomputing it, and takes an id one below
            // MinIfcId, e.g. -3 becomes -4.
            var result = new IfcAccelerationMeasure(db, 
                                                     new IfcId(db.MinIfcId() - 1),
                                                     value, 
                                                     hash); 
            result.AddToDatabase();
            return result;
        }

        //--------------------------------------------------------------------------------

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The result is discarded because the constructor has already added the copy to the
            // other database.
            _ = new IfcAccelerationMeasure(other, 
                                           this.IfcId.IfcIdCopy(map), 
                                           this.Value);
        }

        //--------------------------------------------------------------------------------
        
        public override string ToString()
        {
            return "IFCACCELERATIONMEASURE(" +
                        ImportIO.ToIfcString(Value) +
                    ")";
        }

        //--------------------------------------------------------------------------------

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Type check first, then exact double comparison, so a NaN value never equals anything
            // and 0.0 equals -0.0.
            return item is IfcAccelerationMeasure i &&
                Value == i.Value;
        }
        
        //--------------------------------------------------------------------------------

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Empty, so CleanReferences keeps or removes this value purely on whether anything
            // references it.
            return Enumerable.Empty<IfcId>();
        }

        //--------------------------------------------------------------------------------

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
                                        bool callAsAddOn)
        {
            // The add-on maps and the callAsAddOn flag are ignored; with no referenced ids, deep
            // equality is just content equality.
            return SameContent(item);
        }

    }
}
