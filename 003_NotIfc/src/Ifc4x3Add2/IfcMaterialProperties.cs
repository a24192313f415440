/*
 * Represents a set of property references attached to one material, with the same life cycle as
 * the other records in the database. That life cycle covers registering construction,
 * deduplicating Spawn, STEP parsing and writing, copying with id remapping, and shallow and deep
 * comparison. The property list goes through the set variants in the hash and in both comparisons.
 * Because AddOnTo reports the material, this instance is hashed and compared as one of that
 * material's add-ons. In that mode its deep operations leave out the material so they do not lead
 * back into it.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMaterialProperties : IfcExtendedProperties
    {
        /// <summary>
        /// The one reference this type adds to the base, and the id reported by AddOnTo and
        /// ReferencedIfcIds when set.
        /// </summary>
        public readonly Entry<IfcId> Material;

        public override IfcClassId ClassId() => IfcClassId.IfcMaterialProperties;

        /// <summary>
        /// Computes the content hash and registers the instance immediately, so every call adds a
        /// record to the database.
        /// </summary>
        public IfcMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> properties, Entry<IfcId> material)
            : this(database, id, name, description, properties, material, ComputeContentHash(name, description, properties, material))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores values and hash without registering; used for Spawn's probe and its new instance.
        /// </summary>
        private IfcMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> properties, Entry<IfcId> material, System.UInt32 contentHash)
            : base(database, id, name, description, properties, contentHash)
        {
            Material = material;
        }

        /// <summary>
        /// Returns the lowest-id existing instance with equal content, or registers a new one with
        /// the next id after the current maximum.
        /// </summary>
        public static IfcMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> properties, Entry<IfcId> material)
        {
            System.UInt32 contentHash = ComputeContentHash(name, description, properties, material);
            System.Collections.Generic.IEnumerable<IfcId> existing = db .ExistingIfcId(new IfcMaterialProperties(null, IfcId.Null, name, description, properties, material, contentHash));
            if (existing != null)
                return ((IfcMaterialProperties)db.GetObject(new IfcId(existing .Select(x => x.Id ) .Min())));
            IfcMaterialProperties result = new IfcMaterialProperties(db, new IfcId(db.MaxIfcId() + 1), name, description, properties, material, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Parses name, description, properties and material in that order, reading a missing
        /// attribute as "$". A failure is reported, clears the success flag and substitutes a null
        /// entry, and the instance is created and registered regardless.
        /// </summary>
        public static (bool success, IfcBase item) TryMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, System.Collections.Generic.List<string> data)
        {
            System.Boolean success = true;
            System.String instr;

            instr = data .Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryName))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryName = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            instr = data .Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryDescription))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryDescription = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            instr = data .Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<ReadOnlyCollection<IfcId>> tryProperties))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + instr);
                // The fallback still wraps the shared empty id collection rather than null.
                tryProperties = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO .EmptyIfcIdCollection);
            }

            instr = data .Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryMaterial))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryMaterial = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (success, new IfcMaterialProperties(database, id, tryName, tryDescription, tryProperties, tryMaterial));
        }

        /// <summary>
        /// Writes one STEP data line in the attribute order that parsing reads.
        /// </summary>
        public override System.String ToString() => ImportIO.ToIfcString(IfcId) + "= IFCMATERIALPROPERTIES(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(Properties) + "," + ImportIO.ToIfcString(Material) + ");";
        /// <summary>
        /// Yields the base references first, then the material id only when the entry holds a value
        /// and that id is not null, so an unset or null material is not reported.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds())
                yield return id;
            if (Material .Data == DataEntry.Value)
            {
                IfcId materialId = Material.Value;
                if (!materialId .IsNull)
                    yield return Material.Value;
            }
        }

        /// <summary>
        /// Every entry here holds ids, so all are translated through map before the copy registers
        /// itself in the other database.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newProperties = Properties.IfcIdCopy(map);
            Entry<IfcId> newMaterial = Material.IfcIdCopy(map);
            new IfcMaterialProperties(other, newId, newName, newDescription, newProperties, newMaterial);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// The property list uses the set comparison, matching the set hashing in
        /// ComputeContentHash, so content that compares equal also hashes equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            IfcMaterialProperties other = item as IfcMaterialProperties;
            if (other == null)
                return false;
            if (!(Name == other.Name))
                return false;
            if (!(Description == other.Description))
                return false;
            if (!Properties.ContentEqualsExpressSet(other.Properties))
                return false;
            if (!(Material == other.Material))
                return false;
            return true;
        }

        /// <summary>
        /// CRC-32 over all four entries; properties go through the set variant to agree with
        /// SameContent.
        /// </summary>
        private static System.UInt32 ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<ReadOnlyCollection<IfcId>> properties, Entry<IfcId> material)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(name);
            crc.Add(description);
            crc.AddExpressSet(properties);
            crc.Add(material);
            return crc.Inverse;
        }

        /// <summary>
        /// Declares this instance an add-on of its material when one is set, so the material's deep
        /// operations take it in; otherwise it is attached to nothing.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            if (Material . Data == DataEntry.Value)
            {
                IfcId materialId = Material.Value;
                if (!materialId .IsNull)
                    return new IfcId[] { Material .Value };
            }
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override System.UInt32 DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, System.Boolean callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHashExpressSet(Database, Properties, addOns);
            // Hashed as an add-on, the material is skipped: the material's own hash already
            // includes this instance, and following Material would hash the material again through
            // it.
            if (!callAsAddOn)
            {
                crc.AddDeepHash(Database, Material, addOns);
            }
            // Appends the set hash of add-ons registered against this id, or of a null list when
            // there are none.
            System.Collections.Generic.List<IfcId> inverseAddOns = addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> value) ? value : null;
            crc.Add(Database.DeepHashExpressSet(inverseAddOns, addOns, true));
            return crc.Inverse;
        }

        public override System.Boolean DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, System.Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            IfcMaterialProperties other = item as IfcMaterialProperties;
            if (other == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(Properties, thisAddOns, other.Database, other.Properties, itemAddOns))
                return false;
            // Skips the material in add-on mode for the same reason as DeepHash, keeping deep
            // equality consistent with the deep hash.
            if (!callAsAddOn)
            {
            if (!Database.DeepEquals(Material, thisAddOns, other.Database, other.Material, itemAddOns))
                return false;
            }
            // Each side looks up its own add-ons in its own dictionary by its own id before the
            // two sets are compared.
            System.Collections.Generic.List<IfcId> inverseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> value) ? value : null;
            System.Collections.Generic.List<IfcId> otherInverseAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out System.Collections.Generic.List<IfcId> otherValue) ? otherValue : null;
            if (!this.Database.DeepEqualsExpressSet(inverseAddOns, thisAddOns, other.Database, otherInverseAddOns, itemAddOns, true))
                return false;
            return true;
        }
    }
}
