/*
 * Wraps one double as an inline value entity of an IFC 2x3 database, with a single readonly value
 * that drives its hash, equality and text form. Spawn is the entry point: it builds an
 * unregistered probe with the four-argument constructor and asks the database for a match. It
 * registers a new entity, with an id one below what MinIfcId returns, only when no match comes
 * back. The three-argument constructor hashes and registers itself at once, and AddCopyTo relies
 * on that to copy the value into another database under a mapped id. The entity references and
 * attaches to nothing, so its deep hash and deep equality reduce to the content hash and a value
 * comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedDeepComparison;


namespace NotIfc.Ifc2x3
{
    // IfcAbsorbedDoseMeasure is a DerivedMeasureValue.
    public sealed class IfcAbsorbedDoseMeasure :
        IfcBase,
        IIfcInline,
        IIfcDerivedMeasureValue,
        IReal
    {
        /// <summary>
        /// The only state of the entity: the content hash, SameContent and ToString all derive from
        /// it, and being readonly it cannot drift from the hash computed at construction.
        /// </summary>
        public readonly double Value;

        //--------------------------------------------------------------------------------

        // Meta members
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAbsorbedDoseMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAbsorbedDoseMeasure;
        
        public double GetData => Value;

        //--------------------------------------------------------------------------------

        // Self specific methods

        public static bool ValidData(IfcDatabase database, double value)
        {
            // Accepts every value, NaN and infinities included, because neither argument is
            // inspected.
            return true;
        }
        
        
        //--------------------------------------------------------------------------------
        
        // Constructor

        IfcAbsorbedDoseMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Registering here means any object built through this constructor lands in its
            // database immediately, which is what AddCopyTo depends on.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, so Spawn can use it both for a throwaway probe with a null database
        /// and a null id and for the real instance it adds afterwards.
        /// </summary>
        IfcAbsorbedDoseMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Initialise members
            Value = value;
        }

        //--------------------------------------------------------------------------------

        // Spawn

        public static IfcAbsorbedDoseMeasure 
            Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcAbsorbedDoseMeasure(null, IfcId.Null, value, hash));
            // A null result means no match; a non-null one is taken to hold at least one id, since
            // First is called on it.
            if (existingIds != null)
                return (IfcAbsorbedDoseMeasure)db.GetObject(existingIds.First());

            // The new id is one below what MinIfcId returns; a minimum of -7, for example, gives
            // -8.
            var result = new IfcAbsorbedDoseMeasure(db, 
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
            _ = new IfcAbsorbedDoseMeasure(other, 
                                           this.IfcId.IfcIdCopy(map), 
                                           this.Value);
        }

        //--------------------------------------------------------------------------------
        
        public override string ToString()
        {
            return "IFCABSORBEDDOSEMEASURE(" +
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
            // Plain double equality: 0.0 matches -0.0, while a NaN value matches nothing, not even
            // another NaN.
            return item is IfcAbsorbedDoseMeasure i &&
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
            // With no references or add-ons to fold in, the hash passed to the base constructor is
            // the whole deep hash.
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
