/*
 * Holds a thermal load made of a Name reference and the three entries DeltaTConstant, DeltaTY and
 * DeltaTZ, and moves it between IFC text, an IfcDatabase and other databases. The public
 * constructor registers a new entity at once. Spawn first looks for an equal entity by content
 * hash and returns it if one is found. Import reads four positional strings and ToString writes
 * them back in the same order, while ComputeContentHash and SameContent cover the same four
 * attributes. DeepHash and DeepEquals follow the Name reference and include this entity's add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
        
namespace NotIfc.Ifc4x3Add2 // Note: Namespace is used by exporter
{
    /// <remarks>From IFC4 documentation:
    /// <para>IfcStructuralLoadTemperature is the thermal load acting on the structural item specified as absolute temperature.</para>
    /// </remarks>
    public sealed class IfcStructuralLoadTemperature : IfcStructuralLoadStatic
    {    
        /// <summary>
        /// Attributes two to four, set once in the private constructor and covered by every
        /// comparison and hash below.
        /// </summary>
        public readonly Entry<double> DeltaTConstant;
        public readonly Entry<double> DeltaTY;
        public readonly Entry<double> DeltaTZ;
        
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadTemperature;

        // To instantiate a new entity
        public IfcStructuralLoadTemperature(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4) : this(database, id, name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4, ComputeContentHash(name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4))
        {
            // The content hash is computed before the chained constructor runs, so the entity is
            // complete when it registers; the caller supplies the id and no equal entity is
            // reused.
            AddToDatabase();
        }
        
        /// <summary>
        /// Does not register; Spawn uses it for the unregistered probe and for the entity it
        /// registers explicitly.
        /// </summary>
        private IfcStructuralLoadTemperature(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4, uint contentHash) : base(database, id, name_1, contentHash)
        {            
            this.DeltaTConstant = deltaTConstant_2;
            this.DeltaTY = deltaTY_3;
            this.DeltaTZ = deltaTZ_4;
            
        }
        
        public static IfcStructuralLoadTemperature Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4)
        {                
            // Shared by the probe and any new entity so both carry the same hash.
            uint contentHash = ComputeContentHash(name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4);
            // A probe with a null database and IfcId.Null is never registered; a null result from
            // the lookup means no match.
            var candidates = db.ExistingIfcId(new IfcStructuralLoadTemperature(null, IfcId.Null, name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4, contentHash));
            // The lowest matching id wins: for example, candidates 9 and 4 return entity 4.
            if (candidates != null) return (IfcStructuralLoadTemperature)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            // The next id is one past the maximum: for example, 100 becomes 101.
            var newObject = new IfcStructuralLoadTemperature(db, new IfcId(db.MaxIfcId() + 1), name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4, contentHash);
            newObject.AddToDatabase();
            return newObject;
        }
        
        /// <summary>
        /// Reads Name, DeltaTConstant, DeltaTY and DeltaTZ in that order; the returned flag is
        /// false if any of them failed, but the entity is still built.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadTemperatureFromIfcString(IfcDatabase database, IfcId id, QGuid qguid, List<string> data)
        {                
            bool success = true;            
            string ifcString;            
            
            // A missing position is read as "$": for example, a two-element list sends "$" for
            // DeltaTY and DeltaTZ.
            ifcString = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_1)) 
            { 
                // A failure is logged and replaced by a Null entry, with value 0 for the doubles,
                // so the other attributes are still parsed.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            ifcString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> deltaTConstant_2)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                deltaTConstant_2 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> deltaTY_3)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                deltaTY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> deltaTZ_4)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadTemperature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                deltaTZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            
            // The public constructor registers the entity under id even when success is false.
            var item = new IfcStructuralLoadTemperature(database, id, name_1, deltaTConstant_2, deltaTY_3, deltaTZ_4);            
            return (success, item);
        }
        
        /// <summary>
        /// Emits the attributes in the order the import method reads them, with Name resolved
        /// through Database.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCSTRUCTURALLOADTEMPERATURE(" + Name.SelectToIfcString(Database) + "," + DeltaTConstant.ToIfcString() + "," + DeltaTY.ToIfcString() + "," + DeltaTZ.ToIfcString() + ");";

        /// <summary>
        /// The temperature entries are numeric and reference nothing, so the base list stands.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Maps the id and Name through map, keeps the numeric entries, and registers the copy in
        /// other through the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var newObject = new IfcStructuralLoadTemperature(other, newId, name_1, DeltaTConstant, DeltaTY, DeltaTZ);
        }
        
        /// <summary>
        /// Data equality is content equality for this type.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// A shallow check: Name is compared as an entry and the first mismatch returns false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {            
            if (item == null || !(item is IfcStructuralLoadTemperature a))
                return false;
            
            else if (Name != a.Name) return false;
            else if (DeltaTConstant != a.DeltaTConstant) return false;
            else if (DeltaTY != a.DeltaTY) return false;
            else if (DeltaTZ != a.DeltaTZ) return false;

            return true;
        }
        
        /// <summary>
        /// CRC32 over the four entries in attribute order, matching the fields SameContent compares
        /// so that equal content hashes equally.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> deltaTConstant_2, Entry<double> deltaTY_3, Entry<double> deltaTZ_4)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(deltaTConstant_2);
            hash.Add(deltaTY_3);
            hash.Add(deltaTZ_4);
            return (uint)hash.Inverse;
        }
        
        /// <summary>
        /// Attached to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes Name by its referenced content, the three entries by value, and the add-ons
        /// recorded under this IfcId as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            
            hash.AddDeepHash(Database, Name, addOns);
            hash.Add(DeltaTConstant);
            hash.Add(DeltaTY);
            hash.Add(DeltaTZ);
            // A null map or missing entry passes null on.
            var collection1 = addOns != null && addOns.TryGetValue(IfcId, out var collection2) ? collection2 : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, collection1, addOns, true));
            return (uint)hash.Inverse;
        }
        
        /// <summary>
        /// Compares Name deeply across both databases, the entries by value, and finally the add-on
        /// sets, each looked up in its own map under its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            if (item == null || !(item is IfcStructuralLoadTemperature a))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) 
                return false;
            if (DeltaTConstant != a.DeltaTConstant) 
                return false;
            if (DeltaTY != a.DeltaTY) 
                return false;
            if (DeltaTZ != a.DeltaTZ) 
                return false;
            var collection1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var collection3) ? collection3 : null;
            var collection2 = itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var collection4) ? collection4 : null;
            
            return SharedDeepComparison.DeepEqualsExpressSet(Database, collection1, thisAddOns, a.Database, collection2, itemAddOns, true);
        }
    }
}
