/*
 * Stores a single double as an inline entity in an IFC 2x3 database, with hashing, equality and
 * output all driven by that readonly value. Spawn looks for an existing equal entity through a
 * probe that is never registered. It registers a new instance only when the database returns no
 * ids, giving it the id just below the reported minimum. The self-registering constructor serves
 * AddCopyTo, which rebuilds the value in another database under the id the map yields. With no
 * references and no add-on targets, the deep hash is the content hash and deep equality is content
 * equality.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedDeepComparison;


namespace NotIfc.Ifc2x3
{
    // IfcAngularVelocityMeasure is a DerivedMeasureValue.
    public sealed class IfcAngularVelocityMeasure :
        IfcBase,
        IIfcInline,
        IIfcDerivedMeasureValue,
        IReal
    {
        /// <summary>
        /// Readonly, so the hash given to the base constructor always matches it.
        /// </summary>
        public readonly double Value;

        //--------------------------------------------------------------------------------

        // Meta members
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAngularVelocityMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAngularVelocityMeasure;
        
        public double GetData => Value;

        //--------------------------------------------------------------------------------

        // Self specific methods

        public static bool ValidData(IfcDatabase database, double value)
        {
            // No check is made; any double, including NaN, is reported valid.
            return true;
        }
        
        
        //--------------------------------------------------------------------------------
        
        // Constructor

        IfcAngularVelocityMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// The caller supplies the hash, which lets Spawn compute it once for both the probe and
        /// the stored instance; this constructor never registers.
        /// </summary>
        IfcAngularVelocityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Initialise members
            Value = value;
        }

        //--------------------------------------------------------------------------------

        // Spawn

        public static IfcAngularVelocityMeasure 
            Spawn(IfcDatabase db, double value)
        {
            uint hash = ImportIO.ContentHash(value);
            
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcAngularVelocityMeasure(null, IfcId.Null, value, hash));
            // ExistingIfcId returning null is the not-found case; a non-null sequence is assumed
            // non-empty, because First is called on it.
            if (existingIds != null)
                return (IfcAngularVelocityMeasure)db.GetObject(existingIds.First());

            // One below MinIfcId, e.g. a minimum of -12 gives -13, so the new id sits below all
            // ids the database reports.
            var result = new IfcAngularVelocityMeasure(db, 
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
            // IfcIdCopy maps this entity's own id through the map; the constructor then hashes the
            // value again and registers the copy in the other database.
            _ = new IfcAngularVelocityMeasure(other, 
                                           this.IfcId.IfcIdCopy(map), 
                                           this.Value);
        }

        //--------------------------------------------------------------------------------
        
        public override string ToString()
        {
            return "IFCANGULARVELOCITYMEASURE(" +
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
            // Any other type fails the pattern match; for matching types, NaN never compares equal
            // and 0.0 equals -0.0.
            return item is IfcAngularVelocityMeasure i &&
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
            // Both arguments are ignored because the content hash alone covers everything this
            // entity holds.
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
                                        IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
                                        bool callAsAddOn)
        {
            // Equal to SameContent, since no referenced ids or add-ons need comparing.
            return SameContent(item);
        }

    }
}
