/*
 * Represents a trimmed surface entity inside an IfcDatabase and lets it be created, parsed,
 * printed, copied, compared and hashed. The entity holds one surface reference, four parameter
 * bounds and two sense flags. Instances come from the public constructor, which hashes the content
 * and registers the instance at once, or from Spawn, which first probes the database with a
 * detached instance and reuses the lowest matching id. The importer fills the seven attributes by
 * position, and ToString writes them back in the same order. SameContent and ComputeContentHash
 * cover the same seven fields, while DeepHash and DeepEquals follow the surface reference into the
 * database and include add-ons.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRectangularTrimmedSurface : IfcBoundedSurface
    {
        /// <summary>
        /// Reference to another entity, and the only attribute that AddCopyTo rewrites and
        /// ReferencedIfcIds reports.
        /// </summary>
        public readonly Entry<IfcId> BasisSurface;
        public readonly Entry<double> U1;
        public readonly Entry<double> V1;
        public readonly Entry<double> U2;
        public readonly Entry<double> V2;
        public readonly Entry<bool> Usense;
        public readonly Entry<bool> Vsense;

        public override IfcClassId ClassId() { return IfcClassId.IfcRectangularTrimmedSurface; }
        /// <summary>
        /// Computes the content hash from the arguments before the base constructor runs, then
        /// registers the instance, so every object built this way lands in the given database,
        /// including those from the importer and from AddCopyTo.
        /// </summary>
        public IfcRectangularTrimmedSurface(IfcDatabase database,IfcId id,Entry<IfcId> basisSurface_1,Entry<double> u1_2,Entry<double> v1_3,Entry<double> u2_4,Entry<double> v2_5,Entry<bool> usense_6,Entry<bool> vsense_7)
            : this(database, id,basisSurface_1,u1_2,v1_3,u2_4,v2_5,usense_6,vsense_7,ComputeContentHash(basisSurface_1,u1_2,v1_3,u2_4,v2_5,usense_6,vsense_7))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields only and never calls AddToDatabase; Spawn uses it both for a detached
        /// probe with a null database and for the final instance, which Spawn then registers
        /// itself.
        /// </summary>
        IfcRectangularTrimmedSurface(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7,uint contentHash)
            : base(database,id,contentHash)
        {
            BasisSurface = basisSurface_1;
            U1 = u1_2;
            V1 = v1_3;
            U2 = u2_4;
            V2 = v2_5;
            Usense = usense_6;
            Vsense = vsense_7;
        }

        /** \brief       Returns a new or an existing instance of IfcRectangularTrimmedSurface.
             If an existing instance in the database has the same content, that instance is returned.
             Otherwise, the created instance is part of the database.
        */
        public static IfcRectangularTrimmedSurface Spawn(IfcDatabase db, Entry<IfcId> basisSurface_1, Entry<double> u1_2, Entry<double> v1_3, Entry<double> u2_4, Entry<double> v2_5, Entry<bool> usense_6, Entry<bool> vsense_7)
        {
            var hash = ComputeContentHash(basisSurface_1,u1_2,v1_3,u2_4,v2_5,usense_6,vsense_7);
            // The probe has no database and a null id; it exists only so ExistingIfcId can match
            // its hash and content against stored instances.
            var tmp = new IfcRectangularTrimmedSurface(null,IfcId.Null,basisSurface_1,u1_2,v1_3,u2_4,v2_5,usense_6,vsense_7,hash);
            var best = db.ExistingIfcId(tmp);
        
            // When several stored instances match, the smallest id wins, so matches #12 and #7
            // return #7; the cast relies on the stored object being of this class.
            if (best != null) return (IfcRectangularTrimmedSurface)db.GetObject(new IfcId(best.Select(x=>x.Id).Min()));
        
            // The new id is one past the current maximum, so with a highest id of 40 the instance
            // becomes #41.
            var strip = new IfcRectangularTrimmedSurface(db,new IfcId(db.MaxIfcId()+1),basisSurface_1,u1_2,v1_3,u2_4,v2_5,usense_6,vsense_7,hash);
            strip.AddToDatabase();
            return strip;
        }
    
        public static (bool, IfcBase) TryRectangularTrimmedSurfaceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string txt;
            var success = true;
            // An attribute missing from a short list is read as "$", the same text as an
            // explicitly unset value, so a list of three items still yields seven entries.
            txt = (0 < data.Count ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<IfcId> basisSurface_1))
            {
                // A parse failure is logged and replaced by a Null entry, but parsing continues so
                // each bad attribute in the line is reported; the instance is still built and
                // registered, so callers must check the returned flag.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRectangularTrimmedSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {txt}");
                basisSurface_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            txt = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<double> u1_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRectangularTrimmedSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {txt}");
                u1_2 = new Entry<double>(DataEntry.Null,0);
            }
            txt = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<double> v1_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRectangularTrimmedSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {txt}");
                v1_3 = new Entry<double>(DataEntry.Null,0);
            }
            txt = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<double> u2_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRectangularTrimmedSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {txt}");
                u2_4 = new Entry<double>(DataEntry.Null,0);
            }
            txt = (4 < data.Count ? data[4] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<double> v2_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRectangularTrimmedSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {txt}");
                v2_5 = new Entry<double>(DataEntry.Null,0);
            }
            txt = (5 < data.Count ? data[5] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<bool> usense_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRectangularTrimmedSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {txt}");
                usense_6 = new Entry<bool>(DataEntry.Null,false);
            }
            txt = (6 < data.Count ? data[6] : "$");
            if (!ImportIO.TryFromIfcString(txt,out Entry<bool> vsense_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRectangularTrimmedSurface {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {txt}");
                vsense_7 = new Entry<bool>(DataEntry.Null,false);
            }
            return (success, new IfcRectangularTrimmedSurface(database,id,basisSurface_1,u1_2,v1_3,u2_4,v2_5,usense_6,vsense_7));
        }
    
        public override string ToString()
        {
            // Attributes are written in the same index order in which the importer reads them from
            // data.
            return ImportIO.ToIfcString(IfcId) + 
                "= IFCRECTANGULARTRIMMEDSURFACE(" + 
                ImportIO.ToIfcString(BasisSurface) + "," + 
                ImportIO.ToIfcString(U1) + "," + 
                ImportIO.ToIfcString(V1) + "," + 
                ImportIO.ToIfcString(U2) + "," + 
                ImportIO.ToIfcString(V2) + "," + 
                ImportIO.ToIfcString(Usense) + "," + 
                ImportIO.ToIfcString(Vsense) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only a present, non-null reference counts; an unset or Null entry yields an empty
            // sequence.
            if (BasisSurface.Data==DataEntry.Value)
            {
                var id = BasisSurface.Value;
                if (!id.IsNull) yield return BasisSurface.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and the surface reference are translated through the map, while the
            // numeric and boolean entries are passed on unchanged; the public constructor adds the
            // copy to the other database.
            var id = this.IfcId.IfcIdCopy(map);
            var aBasisSurface_1 = BasisSurface.IfcIdCopy(map);
            new IfcRectangularTrimmedSurface(other, 
                id, 
                aBasisSurface_1, 
                U1, 
                V1, 
                U2, 
                V2, 
                Usense, 
                Vsense);
        }
    
        /// <summary>
        /// Shallow equality: BasisSurface is compared as a reference entry, not by the content of
        /// the surface it points to, which is what DeepEquals compares instead.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item==null) return false;
            IfcRectangularTrimmedSurface it = item as IfcRectangularTrimmedSurface;
            if (it==null) return false;
            if (BasisSurface != it.BasisSurface) return false;
            if (U1 != it.U1) return false;
            if (V1 != it.V1) return false;
            if (U2 != it.U2) return false;
            if (V2 != it.V2) return false;
            if (Usense != it.Usense) return false;
            return Vsense == it.Vsense;
        }
    
        /// <summary>
        /// Feeds the seven entries in constructor order and returns the inverse of the running
        /// CRC-32; it must hash exactly the fields SameContent compares, so that equal content
        /// gives equal hashes when Spawn looks for duplicates.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> basisSurface_1,
            Entry<double> u1_2,
            Entry<double> v1_3,
            Entry<double> u2_4,
            Entry<double> v2_5,
            Entry<bool> usense_6,
            Entry<bool> vsense_7)
        {
            var h = new Obtevia.Crc32();

            h.Add(basisSurface_1);
            h.Add(u1_2);
            h.Add(v1_3);
            h.Add(u2_4);
            h.Add(v2_5);
            h.Add(usense_6);
            h.Add(vsense_7);
            return h.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this entity is never treated as an add-on of another.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Obtevia.Crc32();

            // The surface reference is hashed through the database and the add-on map rather than
            // as a raw entry like the scalars, in step with how DeepEquals compares it.
            h.AddDeepHash(Database,BasisSurface,addOns);
            h.Add(U1);
            h.Add(V1);
            h.Add(U2);
            h.Add(V2);
            h.Add(Usense);
            h.Add(Vsense);

            // Add-ons are looked up by this instance's id; a null map or a missing key passes null
            // on, and the hash of that add-on set is mixed in last.
            var addOnIds = (addOns!=null && addOns.TryGetValue(IfcId, out var addOn)) ? addOn : null;
            h.Add(Database.DeepHashExpressSet(addOnIds, addOns,true));
            return h.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var it = item as IfcRectangularTrimmedSurface;
            if (it == null) return false;
            // The two instances may live in different databases, so each side's reference is
            // resolved in its own database with its own add-on map.
            if (!Database.DeepEquals(BasisSurface,thisAddOns,it.Database,it.BasisSurface,itemAddOns)) return false;
            if (U1 != it.U1) return false;
            if (V1 != it.V1) return false;
            if (U2 != it.U2) return false;
            if (V2 != it.V2) return false;
            if (Usense != it.Usense) return false;
            if (Vsense != it.Vsense) return false;

            var addOn = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var thisAddOn)) ? thisAddOn : null;
            var itemAddOn = (itemAddOns!=null && itemAddOns.TryGetValue(it.IfcId, out var itAddOn)) ? itAddOn : null;
            // Last, the add-on lists found under each instance's own id are compared with
            // DeepEqualsExpressSet.
            return Database.DeepEqualsExpressSet(addOn, thisAddOns,it.Database,itemAddOn, itemAddOns,true);
        }
    }
}
