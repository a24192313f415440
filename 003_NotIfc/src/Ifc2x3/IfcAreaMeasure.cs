/*
 * Keeps one double as an inline IFC 2x3 entity whose only data is a readonly value feeding its
 * content hash, equality and text output. Spawn hashes the value and checks the database through
 * an unregistered probe, returning the first match or else registering a new instance one id below
 * the database minimum. The constructor without a hash argument computes the hash and registers
 * itself, and AddCopyTo uses it to copy into another database. Having no references and no add-on
 * targets, the entity is judged by clean-up only on whether it is referenced.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedDeepComparison;


namespace NotIfc.Ifc2x3
{
    // IfcAreaMeasure is a MeasureValue.
    public sealed class IfcAreaMeasure :
        IfcBase,
        IIfcInline,
        IIfcMeasureValue,
        IReal
    {
        public readonly double Value;

        //--------------------------------------------------------------------------------

        // Meta members
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAreaMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAreaMeasure;
        
        /// <summary>
        /// Returns the stored value unchanged.
        /// </summary>
        public double GetData => Value;

        //--------------------------------------------------------------------------------

        // Self specific methods

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }
        
        
        //--------------------------------------------------------------------------------
        
        // Constructor

        IfcAreaMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Base construction stores the database, id and hash before the value is assigned;
        /// registration is left to the caller.
        /// </summary>
        IfcAreaMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Initialise members
            Value = value;
        }

        //--------------------------------------------------------------------------------

        // Spawn

        public static IfcAreaMeasure 
            Spawn(IfcDatabase db, double value)
        {
            // Computed once here and reused for both the probe and the final instance.
            uint hash = ImportIO.ContentHash(value);
            
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcAreaMeasure(null, IfcId.Null, value, hash));
            // A non-null answer is taken as a match and the first id's object is returned; null
            // falls through to creation.
            if (existingIds != null)
                return (IfcAreaMeasure)db.GetObject(existingIds.First());

            // The id is one below MinIfcId: a reported minimum of -1 gives -2.
            var result = new IfcAreaMeasure(db, 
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
            // Registration happens inside the three-argument constructor, so the new object needs
            // no further handling here.
            _ = new IfcAreaMeasure(other, 
                                           this.IfcId.IfcIdCopy(map), 
                                           this.Value);
        }

        //--------------------------------------------------------------------------------
        
        public override string ToString()
        {
            return "IFCAREAMEASURE(" +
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
            // Exact double comparison: NaN never matches, even itself, while 0.0 and -0.0 match.
            return item is IfcAreaMeasure i &&
                Value == i.Value;
        }
        
        //--------------------------------------------------------------------------------

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Empty, so CleanReferences judges this entity only by whether it is referenced.
            return Enumerable.Empty<IfcId>();
        }

        //--------------------------------------------------------------------------------

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The content hash is the full deep hash here, because no referenced entities
            // contribute.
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
