/*
 * Holds one bool as an inline IFC 2x3 value entity; that readonly value is its whole content for
 * hashing, equality and text output. Spawn probes the database with an unregistered instance and
 * either returns the first existing match or registers a new one under the id just below the
 * reported minimum. The self-registering constructor lets AddCopyTo recreate the value in another
 * database under a mapped id. With no references and no add-on targets, deep hashing and deep
 * equality reduce to the content hash and value equality.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static NotIfc.SharedDeepComparison;


namespace NotIfc.Ifc2x3
{
    // IfcBoolean is a SimpleValue.
    public sealed class IfcBoolean :
        IfcBase,
        IIfcInline,
        IIfcSimpleValue,
        IBoolean
    {
        /// <summary>
        /// The only content; the hash, ToString and SameContent are all built from it.
        /// </summary>
        public readonly bool Value;

        //--------------------------------------------------------------------------------

        // Meta members
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBoolean;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcBoolean;
        
        public bool GetData => Value;

        //--------------------------------------------------------------------------------

        // Self specific methods

        public static bool ValidData(IfcDatabase database, bool value)
        {
            // Both bool values are accepted; neither argument is examined.
            return true;
        }
        
        
        //--------------------------------------------------------------------------------
        
        // Constructor

        IfcBoolean(IfcDatabase db, IfcId ifcId, bool value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, which lets Spawn build a probe with a null database and IfcId.Null
        /// purely for lookup.
        /// </summary>
        IfcBoolean(IfcDatabase db, IfcId ifcId, bool value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Initialise members
            Value = value;
        }

        //--------------------------------------------------------------------------------

        // Spawn

        public static IfcBoolean 
            Spawn(IfcDatabase db, bool value)
        {
            uint hash = ImportIO.ContentHash(value);
            
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcBoolean(null, IfcId.Null, value, hash));
            // A null result means no stored match; otherwise the first id's object is returned.
            if (existingIds != null)
                return (IfcBoolean)db.GetObject(existingIds.First());

            // The hash from above is reused, and the id is one below MinIfcId, e.g. -5 gives -6.
            var result = new IfcBoolean(db, 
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
            // The discarded result is already registered in the other database by the constructor.
            _ = new IfcBoolean(other, 
                                           this.IfcId.IfcIdCopy(map), 
                                           this.Value);
        }

        //--------------------------------------------------------------------------------
        
        public override string ToString()
        {
            return "IFCBOOLEAN(" +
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
            // Matches only another IfcBoolean holding the same value.
            return item is IfcBoolean i &&
                Value == i.Value;
        }
        
        //--------------------------------------------------------------------------------

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Empty, so whether anything references the value alone decides its removal in
            // CleanReferences.
            return Enumerable.Empty<IfcId>();
        }

        //--------------------------------------------------------------------------------

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Add-on map and flag are unused; the value-based content hash is the deep hash.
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
