/*
 * Models a connection geometry made of two select entries that refer to other objects by id. It
 * creates such objects, reuses equal ones through Spawn, reads them from positional strings and
 * writes them back as text. It also copies them into another database under an id map and compares
 * them shallowly or deeply. A CRC content hash of both entries is computed on every creation path
 * and handed to the base. The deep hash and deep equality follow the two references and then the
 * add-on list recorded under this object's id.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed with a private full constructor, so any instance seen by SameContent or DeepEquals is
    /// exactly this class.
    /// </summary>
    public sealed class IfcConnectionVolumeGeometry : IfcConnectionGeometry
    {
        /// <summary>
        /// Holds a select entry; only the Value state with a non-null id is treated as a reference.
        /// </summary>
        public readonly Entry<IfcId> VolumeOnRelatingElement;
        public readonly Entry<IfcId> VolumeOnRelatedElement;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcConnectionVolumeGeometry;
        }

        /// <summary>
        /// Chains to the storing constructor with a freshly computed hash and then calls
        /// AddToDatabase.
        /// </summary>
        public IfcConnectionVolumeGeometry(IfcDatabase database, IfcId id, Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2) : this(database, id, volumeOnRelatingElement_1, volumeOnRelatedElement_2, ComputeContentHash(volumeOnRelatingElement_1, volumeOnRelatedElement_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields and hash without AddToDatabase, so Spawn can build a probe and a result
        /// without either being added early.
        /// </summary>
        private IfcConnectionVolumeGeometry(IfcDatabase database, IfcId id, Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2, uint contentHash) 
            : base(database, id, contentHash)
        {
            VolumeOnRelatingElement = volumeOnRelatingElement_1;
            VolumeOnRelatedElement = volumeOnRelatedElement_2;
        }

        public static IfcConnectionVolumeGeometry Spawn(IfcDatabase db, Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2)
        {
            uint contentHash = ComputeContentHash(volumeOnRelatingElement_1, volumeOnRelatedElement_2);
            // The probe carries a null database and a null id and exists only to describe the
            // content being searched for.
            var existing = db.ExistingIfcId(new IfcConnectionVolumeGeometry(null, IfcId.Null, volumeOnRelatingElement_1, volumeOnRelatedElement_2, contentHash));
            if (existing != null)
            {
                // If matches exist, the one with the smallest id is returned, for example 5 out of
                // 5 and 8.
                return (IfcConnectionVolumeGeometry)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(existing, x => x.Id))));
            }
            // Otherwise the new id is one above MaxIfcId, so 57 becomes 58, and the object is
            // added after it is built.
            var result = new IfcConnectionVolumeGeometry(db, new IfcId(db.MaxIfcId() + 1), volumeOnRelatingElement_1, volumeOnRelatedElement_2, contentHash);
            result.AddToDatabase();
            return result;
        }

        public static (bool, IfcBase) TryConnectionVolumeGeometryFromIfcString(IfcDatabase database, IfcId id, QGuid qguid, List<string> data)
        {
            string iss;
            bool success = true;
            
            // Missing positions read as "$", so short data lists still produce both entries.
            iss = 0 < data.Count ? data[0] : "$";
            // A parse failure is logged with this id and the text, the entry becomes Null and the
            // second field is still attempted.
            if (!ImportIO.TrySelectFromIfcString(iss, database, out Entry<IfcId> volumeOnRelatingElement_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionVolumeGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {iss}");
                volumeOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            iss = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(iss, database, out Entry<IfcId> volumeOnRelatedElement_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionVolumeGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {iss}");
                volumeOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The object is created even on failure; the boolean reports whether both entries
            // parsed.
            return (success, new IfcConnectionVolumeGeometry(database, id, volumeOnRelatingElement_1, volumeOnRelatedElement_2));
        }

        public override string ToString()
        {
            // Emits the id, "= IFCCONNECTIONVOLUMEGEOMETRY(", both select values comma-separated
            // in field order, and ");".
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCONNECTIONVOLUMEGEOMETRY({ImportIO.SelectToIfcString(VolumeOnRelatingElement, Database)},{ImportIO.SelectToIfcString(VolumeOnRelatedElement, Database)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Yields up to two ids in field order, skipping non-Value entries and null ids.
            if (VolumeOnRelatingElement.Data == DataEntry.Value)
            {
                var id = VolumeOnRelatingElement.Value;
                if (!id.IsNull) yield return VolumeOnRelatingElement.Value;
            }
            if (VolumeOnRelatedElement.Data == DataEntry.Value)
            {
                var id = VolumeOnRelatedElement.Value;
                if (!id.IsNull) yield return VolumeOnRelatedElement.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both references and this object's own id are remapped through map before the copy is
            // built in other.
            var ifcId = IfcId.IfcIdCopy(map);
            var volumeOnRelatingElement_1 = VolumeOnRelatingElement.IfcIdCopy(map);
            var volumeOnRelatedElement_2 = VolumeOnRelatedElement.IfcIdCopy(map);
            // Not stored or returned; the copy lands in other only through the public
            // constructor's AddToDatabase call.
            new IfcConnectionVolumeGeometry(other, ifcId, volumeOnRelatingElement_1, volumeOnRelatedElement_2);
        }

        public override bool SameData(IIfcBase item)
        {
            // With only two fields added here, data equality and content equality coincide.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Sealed class, so the type test plus both entry comparisons decide equality.
            return item is IfcConnectionVolumeGeometry o && 
                VolumeOnRelatingElement == o.VolumeOnRelatingElement && VolumeOnRelatedElement == o.VolumeOnRelatedElement;
        }

        static uint ComputeContentHash(Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2)
        {
            // Relating is added before related, so reversing the pair changes the CRC input.
            var Crc32 = new Crc32();
            Crc32.Add(volumeOnRelatingElement_1);
            Crc32.Add(volumeOnRelatedElement_2);
            return Crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Empty, so this object is never an add-on of another object.
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            // Deep-hashes both references, then the add-on list for this id, which is null without
            // addOns or without a key.
            crc.AddDeepHash(Database, VolumeOnRelatingElement, addOns);
            crc.AddDeepHash(Database, VolumeOnRelatedElement, addOns);
            var addThis = addOns != null && addOns.TryGetValue(IfcId, out var _addThis) ? _addThis : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addThis, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Stops with false at the first mismatch: null, type, or either reference across the
            // two databases.
            if (item == null)
            {
                return false;
            }
            var other = item as IfcConnectionVolumeGeometry;
            if (other == null)
            {
                return false;
            }
            if (!Database.DeepEquals(VolumeOnRelatingElement, thisAddOns, other.Database, other.VolumeOnRelatingElement, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(VolumeOnRelatedElement, thisAddOns, other.Database, other.VolumeOnRelatedElement, itemAddOns))
            {
                return false;
            }
            // Add-on lists are looked up per side under that side's own id, null if absent, then
            // compared as sets.
            var thisAddThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _thisAddThis) ? _thisAddThis : null;
            var itemAddThis = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _itemAddThis) ? _itemAddThis : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddThis, thisAddOns, other.Database, itemAddThis, itemAddOns, true);
        }
    }
}
