/*
 * Represents one double-valued inline entity of an IFC 2x3 database, keyed by a content hash of
 * its readonly value. Creation goes through Spawn, which uses a non-registering constructor for a
 * lookup probe. Spawn returns the first existing match if the database reports one, and otherwise
 * registers a fresh instance under an id one below the database minimum. The three-argument
 * constructor hashes and adds itself in one step, which is how AddCopyTo places a copy in a target
 * database. Hashing, sameness and deep comparison all reduce to the single value because the
 * entity has no references or add-on targets.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedDeepComparison;


namespace NotIfc.Ifc2x3
{
    // IfcAmountOfSubstanceMeasure is a MeasureValue.
    public sealed class IfcAmountOfSubstanceMeasure :
        IfcBase,
        IIfcInline,
        IIfcMeasureValue,
        IReal
    {
        /// <summary>
        /// Set once in the constructor; ToString, SameContent and the content hash all read it.
        /// </summary>
        public readonly double Value;

        //--------------------------------------------------------------------------------

        // Meta members
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAmountOfSubstanceMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAmountOfSubstanceMeasure;
        
        public double GetData => Value;

        //--------------------------------------------------------------------------------

        // Self specific methods

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }
        
        
        //--------------------------------------------------------------------------------
        
        // Constructor

        IfcAmountOfSubstanceMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Runs after the chained constructor has stored the value and hash, so the object is
            // complete when it is added to the database.
            AddToDatabase();
        }

        IfcAmountOfSubstanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Initialise members
            Value = value;
        }

        //--------------------------------------------------------------------------------

        // Spawn

        public static IfcAmountOfSubstanceMeasure 
            Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            
            // The probe is built with a null database and IfcId.Null, so it exists only to let
            // ExistingIfcId look for an entity with the same hash and value.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcAmountOfSubstanceMeasure(null, IfcId.Null, value, hash));
            // Any non-null sequence is treated as a hit, and its first id is returned even if
            // several match.
            if (existingIds != null)
                return (IfcAmountOfSubstanceMeasure)db.GetObject(existingIds.First());

            // The id is derived from MinIfcId minus one: a reported minimum of 0 gives -1.
            var result = new IfcAmountOfSubstanceMeasure(db, 
                                                     new IfcId(db.MinIfcId() - 1),
                                                     value, 
                                                     hash); 
            result.AddToDatabase();
            return result;
        }

        //--------------------------------------------------------------------------------

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Nothing is referenced, so GetAllReferences gains no ids from this entity.
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            _ = new IfcAmountOfSubstanceMeasure(other, 
                                           this.IfcId.IfcIdCopy(map), 
                                           this.Value);
        }

        //--------------------------------------------------------------------------------
        
        public override string ToString()
        {
            return "IFCAMOUNTOFSUBSTANCEMEASURE(" +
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
            // Exact comparison: a NaN value fails even against itself, and signed zeros count as
            // equal.
            return item is IfcAmountOfSubstanceMeasure i &&
                Value == i.Value;
        }
        
        //--------------------------------------------------------------------------------

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        //--------------------------------------------------------------------------------

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The hash already covers the whole content, so the add-on map and the callAsAddOn
            // flag have nothing to add.
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
                                        bool callAsAddOn)
        {
            return SameContent(item);
        }

    }
}
