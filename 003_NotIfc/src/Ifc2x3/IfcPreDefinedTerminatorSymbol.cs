/*
 * Models a terminator symbol whose only data is the inherited Name entry, and handles its life in
 * an IfcDatabase: registered creation, deduplicated spawning, parsing from STEP field strings,
 * STEP output, copying into another database, and shallow and deep comparison. Every path that
 * builds an object first computes a CRC32 content hash over Name and passes it up through the
 * private constructor, so hash and content stay in step. Shallow checks use Name alone. Deep
 * checks follow Name into the database and include the add-ons that other objects attach to this
 * one; this type attaches to nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /* subclausule IfcPreDefinedTerminatorSymbol 8.8.3.25 */
    public sealed class IfcPreDefinedTerminatorSymbol
    : 
        IfcPreDefinedSymbol
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPreDefinedTerminatorSymbol;
        }

        /// <summary>
        /// Computes the hash and registers at once, so parse and copy results built through this
        /// constructor land in the given database immediately.
        /// </summary>
        public IfcPreDefinedTerminatorSymbol(IfcDatabase database, IfcId id, Entry<IfcId> name_1)
        : this(database, id, name_1, ComputeContentHash(name_1))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Builds without registering; Spawn uses it both for a detached probe with a null database
        /// and for the new object it then registers itself.
        /// </summary>
        private IfcPreDefinedTerminatorSymbol(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash)
        : base(database, id, name_1, contentHash)
        {}

        public static IfcPreDefinedTerminatorSymbol Spawn(IfcDatabase db
            , Entry<IfcId> name_1)
        {
            // Register/calculate the content hash before creating the object.
            var contentHash = ComputeContentHash(name_1);
            
            // The probe is never added to a database; it exists only so the database can match its
            // content hash and data against stored objects.
            var exist = db.ExistingIfcId(new IfcPreDefinedTerminatorSymbol(null, IfcId.Null, name_1, contentHash));
            if (exist != null)
            {
                // When several stored objects match, the smallest ID wins, so repeated spawns with
                // the same Name return the same object.
                return (IfcPreDefinedTerminatorSymbol) db.GetObject(new IfcId(exist.Select(x => x.Id).Min()));
            }

            // A new object takes the next ID past the highest in use, e.g. 42 when the highest is
            // 41.
            var s = new IfcPreDefinedTerminatorSymbol(db, new IfcId(db.MaxIfcId() + 1)
            , name_1, contentHash);
            s.AddToDatabase();

            return s;
        }

        public static (bool DataIsComplete, IfcBase EntityObject) TryPreDefinedTerminatorSymbolFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            // Read the data to local variables.
            bool dataIsComplete = true;
            // A field missing from data is treated as "$", the STEP unset marker, instead of
            // indexing past the end of the list.
            var dataString_0 = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataString_0, out Entry<IfcId> name_1))
            {
                // A parse failure is reported and replaced by a null entry; the object is still
                // created and registered, and the caller sees the loss only through
                // DataIsComplete.
                dataIsComplete = false;
                Messages.Handle(Messages.Type.Error, "IfcPreDefinedTerminatorSymbol " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString_0);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // Create the IfcPreDefinedTerminatorSymbol object.
            return (dataIsComplete, new IfcPreDefinedTerminatorSymbol(database, id, name_1));
        }
        
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCPREDEFINEDTERMINATORSYMBOL(" +
                ImportIO.SelectToIfcString(Name, Database) + ");";
        }
        
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        
         public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var a_0 = SharedExtensions.IfcIdCopy(IfcId, map);
            // Name's ID is translated through map so the copy points at the matching object in
            // other; the public constructor registers the copy there.
            var name_1 = ImportExtensions.IfcIdCopy(Name, map);
            _ = new IfcPreDefinedTerminatorSymbol(other, a_0, name_1);
         }
        
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            // The type test rejects every other class, so objects of different types never count
            // as equal even with the same name.
            if (!(item is IfcPreDefinedTerminatorSymbol other)) return false;

            return 
                Name == other.Name;
        }
        
        private static uint ComputeContentHash(Entry<IfcId> name_1)
        {
            var hash = new Crc32();

            ImportIO.Add(hash, name_1);
            
            return hash.Inverse;
        }

        /// <summary>
        /// This type is never an add-on to another object, so it contributes no links.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            
            // Add-ons are looked up by this object's ID, giving null when absent, and hashed with
            // callAsAddOn true, which for IfcPresentationLayerAssignment skips its AssignedItems.
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var outAddOns)) ? outAddOns : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true)); // callAsAddonOn = true
            
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns
            , IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns
            , bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPreDefinedTerminatorSymbol other)) return false;
            
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns
                , other.Database, other.Name, itemAddOns)) return false;
            
            // Each side finds its add-ons by its own ID in its own dictionary, so objects with
            // different IDs in different databases can still compare equal.
            var thisEndPreDefinedTerminator = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var outThisAddOns)) ? outThisAddOns : null;
            var itemEndPreDefinedTerminator = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var outOtherAddOns)) ? outOtherAddOns : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisEndPreDefinedTerminator, thisAddOns, other.Database, itemEndPreDefinedTerminator, itemAddOns, true)) return false; // callAsAddonOn = true
            
            return true;
        }
    }
}
