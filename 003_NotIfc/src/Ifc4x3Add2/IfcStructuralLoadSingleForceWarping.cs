/*
 * Holds a structural single-force load that adds a warping moment to the three force and three
 * moment entries it passes to its base. It moves that load between IFC text, an IfcDatabase and
 * other databases. An entity enters a database in one of two ways. The public constructor
 * registers it at once. Spawn first looks for an equal entity by content hash and reuses it if one
 * is found. The import method reads positional attribute strings and ToString writes them back in
 * the same order, while ComputeContentHash and SameContent cover the same eight attributes and
 * DeepHash and DeepEquals follow the Name reference and this entity's add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
        
namespace NotIfc.Ifc4x3Add2 // Note: Namespace is used by exporter
{
    /// <summary>
    /// Sealed, so the eight-attribute layout is fixed; the inherited force and moment entries are
    /// handed to the base constructor.
    /// </summary>
    public sealed class IfcStructuralLoadSingleForceWarping : IfcStructuralLoadSingleForce
    {    
        /// <summary>
        /// Eighth attribute, set once in the private constructor and included in every comparison
        /// and hash below.
        /// </summary>
        public readonly Entry<double> WarpingMoment;
        
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadSingleForceWarping;

        // To instantiate a new entity
        public IfcStructuralLoadSingleForceWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8) : this(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8))
        {
            // The content hash is computed before the chained private constructor runs, so the
            // entity is complete when it registers here; the caller chooses the id and no existing
            // equal entity is reused.
            AddToDatabase();
        }
        
        /// <summary>
        /// Builds the object without registering it; Spawn uses this both for a throwaway probe and
        /// for the entity it then registers itself.
        /// </summary>
        private IfcStructuralLoadSingleForceWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8, uint contentHash) : base(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, contentHash)
        {            
            this.WarpingMoment = warpingMoment_8;
            
        }
        
        /// <summary>
        /// Returns an equal entity already in db when there is one, otherwise creates and registers
        /// a new one under the next free id.
        /// </summary>
        public static IfcStructuralLoadSingleForceWarping Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8)
        {                
            // Computed once so that the probe and any new entity carry the same hash.
            uint contentHash = ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8);
            // The probe has a null database and IfcId.Null, so it is never registered and only
            // carries the content for the lookup; a null result means no match.
            var candidates = db.ExistingIfcId(new IfcStructuralLoadSingleForceWarping(null, IfcId.Null, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, contentHash));
            // When several entities match, the lowest id wins: for example, candidates with ids 12
            // and 7 return the object with id 7.
            if (candidates != null) return (IfcStructuralLoadSingleForceWarping)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
            // The new id is one past the current maximum: for example, MaxIfcId() 41 gives id 42.
            var newObject = new IfcStructuralLoadSingleForceWarping(db, new IfcId(db.MaxIfcId() + 1), name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8, contentHash);
            // Registration is explicit because the private constructor does not register.
            newObject.AddToDatabase();
            return newObject;
        }
        
        /// <summary>
        /// Reads attributes in the order Name, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ,
        /// WarpingMoment, and returns the entity with false as the flag if any of them failed to
        /// parse.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadSingleForceWarpingFromIfcString(IfcDatabase database, IfcId id, QGuid qguid, List<string> data)
        {                
            bool success = true;            
            string ifcString;            
            
            // A short list is padded with "$": for example, a three-element list sends "$" for
            // ForceZ and every attribute after it.
            ifcString = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_1)) 
            { 
                // A failure is reported through Messages and a Null entry is substituted, so
                // parsing goes on with the remaining attributes.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            ifcString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> forceX_2)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                // A failed double becomes a Null entry with value 0, the same fallback used for
                // every numeric attribute below.
                forceX_2 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> forceY_3)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                forceY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> forceZ_4)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                forceZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> momentX_5)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                momentX_5 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> momentY_6)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                momentY_6 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> momentZ_7)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                momentZ_7 = new Entry<double>(DataEntry.Null, 0);
            }
            
            ifcString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> warpingMoment_8)) 
            { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForceWarping " + id.ToIfcString() + " : Cannot parse Entry<double> from " + ifcString);
                warpingMoment_8 = new Entry<double>(DataEntry.Null, 0);
            }
            
            // Built through the public constructor, so it is registered under the imported id even
            // when success is false.
            var item = new IfcStructuralLoadSingleForceWarping(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, warpingMoment_8);            
            return (success, item);
        }
        
        /// <summary>
        /// Writes the attributes in the same order the import method reads them; Name is rendered
        /// through Database rather than as a bare entry.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCSTRUCTURALLOADSINGLEFORCEWARPING(" + Name.SelectToIfcString(Database) + "," + ForceX.ToIfcString() + "," + ForceY.ToIfcString() + "," + ForceZ.ToIfcString() + "," + MomentX.ToIfcString() + "," + MomentY.ToIfcString() + "," + MomentZ.ToIfcString() + "," + WarpingMoment.ToIfcString() + ");";

        /// <summary>
        /// The added warping moment is numeric and references nothing, so the base list is returned
        /// unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Translates this entity's id and its Name reference through map, passes the numeric
        /// entries unchanged, and relies on the public constructor to register the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var newObject = new IfcStructuralLoadSingleForceWarping(other, newId, name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ, WarpingMoment);
        }
        
        /// <summary>
        /// For this type, data equality and content equality are the same check.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// A shallow check: Name is compared as an entry, not by the content it points to, and the
        /// first differing attribute ends the check.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {            
            if (item == null || !(item is IfcStructuralLoadSingleForceWarping a))
                return false;
            
            else if (Name != a.Name) return false;
            else if (ForceX != a.ForceX) return false;
            else if (ForceY != a.ForceY) return false;
            else if (ForceZ != a.ForceZ) return false;
            else if (MomentX != a.MomentX) return false;
            else if (MomentY != a.MomentY) return false;
            else if (MomentZ != a.MomentZ) return false;
            else if (WarpingMoment != a.WarpingMoment) return false;

            return true;
        }
        
        /// <summary>
        /// CRC32 over the eight entries in attribute order; it covers the same attributes as
        /// SameContent, so equal content gives equal hashes, and changing the set or order of
        /// entries here changes every newly computed hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, Entry<double> warpingMoment_8)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(forceX_2);
            hash.Add(forceY_3);
            hash.Add(forceZ_4);
            hash.Add(momentX_5);
            hash.Add(momentY_6);
            hash.Add(momentZ_7);
            hash.Add(warpingMoment_8);
            return (uint)hash.Inverse;
        }
        
        /// <summary>
        /// This entity is attached to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, this hashes Name by the content it refers to in Database and
        /// also hashes the add-ons recorded for this IfcId as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            
            hash.AddDeepHash(Database, Name, addOns);
            hash.Add(ForceX);
            hash.Add(ForceY);
            hash.Add(ForceZ);
            hash.Add(MomentX);
            hash.Add(MomentY);
            hash.Add(MomentZ);
            hash.Add(WarpingMoment);
            // A null addOns map, or no entry for this id, passes a null collection on.
            var collection1 = addOns != null && addOns.TryGetValue(IfcId, out var collection2) ? collection2 : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, collection1, addOns, true));
            return (uint)hash.Inverse;
        }
        
        /// <summary>
        /// Compares across two databases: Name by referenced content, then the numbers by value,
        /// then the add-on sets of both entities.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            if (item == null || !(item is IfcStructuralLoadSingleForceWarping a))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) 
                return false;
            if (ForceX != a.ForceX) 
                return false;
            if (ForceY != a.ForceY) 
                return false;
            if (ForceZ != a.ForceZ) 
                return false;
            if (MomentX != a.MomentX) 
                return false;
            if (MomentY != a.MomentY) 
                return false;
            if (MomentZ != a.MomentZ) 
                return false;
            if (WarpingMoment != a.WarpingMoment) 
                return false;
            // Each side's add-ons are looked up in its own map under its own id; a missing map or
            // entry gives null.
            var collection1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var collection3) ? collection3 : null;
            var collection2 = itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out var collection4) ? collection4 : null;
            
            return SharedDeepComparison.DeepEqualsExpressSet(Database, collection1, thisAddOns, a.Database, collection2, itemAddOns, true);
        }
    }
}
