/*
 * Represents one material-profile record that also carries a list of offset numbers, and manages
 * its life cycle in an IfcDatabase. The code covers construction with automatic registration,
 * deduplicating creation through Spawn, parsing from the positional attribute strings of a STEP
 * instance, and writing back to a STEP line. It also copies the record into another database with
 * remapped ids and compares records at two depths. Shallow comparison and the content hash look
 * only at the stored entries. DeepHash and DeepEquals follow referenced ids through the database
 * and include the add-ons registered against this instance. The offsets are plain numbers, so they
 * are never remapped or followed.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMaterialProfileWithOffsets : IfcMaterialProfile
    {
        /// <summary>
        /// The offsets hold no ids, but they still take part in the content hash, both equality
        /// checks and the STEP output.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> OffsetValues;

        public override IfcClassId ClassId() => IfcClassId.IfcMaterialProfileWithOffsets;

        /// <summary>
        /// Computes the content hash from the given entries and registers the instance in the
        /// database at once, so every call adds a record; parsing and copying rely on this.
        /// </summary>
        public IfcMaterialProfileWithOffsets(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> material, Entry<IfcId> profile, Entry<System.Int32> priority, Entry<IfcId> category, Entry<ReadOnlyCollection<System.Double>> offsetValues)
            : this(database, id, name, description, material, profile, priority, category, offsetValues, ComputeContentHash(name, description, material, profile, priority, category, offsetValues))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only stores the values and a precomputed hash without registering, which lets Spawn
        /// build a detached probe and register a new instance itself.
        /// </summary>
        private IfcMaterialProfileWithOffsets(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> material, Entry<IfcId> profile, Entry<System.Int32> priority, Entry<IfcId> category, Entry<ReadOnlyCollection<System.Double>> offsetValues, System.UInt32 contentHash)
            : base(database, id, name, description, material, profile, priority, category, contentHash)
        {
            OffsetValues = offsetValues;
        }

        /// <summary>
        /// Returns an existing instance with equal content if the database has one, otherwise
        /// creates and registers a new one. For example, if ids 12 and 40 already hold the same
        /// content, the object with id 12 is returned; if nothing matches and the highest id is 57,
        /// the new instance gets id 58.
        /// </summary>
        public static IfcMaterialProfileWithOffsets Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> material, Entry<IfcId> profile, Entry<System.Int32> priority, Entry<IfcId> category, Entry<ReadOnlyCollection<System.Double>> offsetValues)
        {
            System.UInt32 contentHash = ComputeContentHash(name, description, material, profile, priority, category, offsetValues);
            // The probe has no database and a null id and is never registered; it only carries the
            // content and hash for the lookup.
            System.Collections.Generic.IEnumerable<IfcId> existing = db .ExistingIfcId(new IfcMaterialProfileWithOffsets(null, IfcId.Null, name, description, material, profile, priority, category, offsetValues, contentHash));
            if (existing != null)
                return ((IfcMaterialProfileWithOffsets)db.GetObject(new IfcId(existing .Select(x => x.Id ) .Min())));
            IfcMaterialProfileWithOffsets result = new IfcMaterialProfileWithOffsets(db, new IfcId(db.MaxIfcId() + 1), name, description, material, profile, priority, category, offsetValues, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Builds an instance from the attribute strings of one STEP instance, in the order name,
        /// description, material, profile, priority, category, offsets; a missing trailing
        /// attribute is read as "$". Each attribute that fails to parse is reported as an error,
        /// clears the success flag and is replaced by a null entry. An instance is therefore still
        /// created and registered even when the flag comes back false.
        /// </summary>
        public static (bool success, IfcBase item) TryMaterialProfileWithOffsetsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, System.Collections.Generic.List<string> data)
        {
            System.Boolean success = true;
            System.String instr;

            instr = data .Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryName))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryName = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            instr = data .Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryDescription))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryDescription = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            instr = data .Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryMaterial))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryMaterial = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            instr = data .Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryProfile))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryProfile = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            instr = data .Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<System.Int32> tryPriority))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + instr);
                tryPriority = new Entry<System.Int32>(DataEntry.Null, 0);
            }

            instr = data .Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<IfcId> tryCategory))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + instr);
                tryCategory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            instr = data .Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(instr, out Entry<ReadOnlyCollection<System.Double>> tryOffsetValues))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileWithOffsets " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + instr);
                // The fallback entry wraps the shared empty collection rather than null, so the
                // entry still holds a list.
                tryOffsetValues = new Entry<ReadOnlyCollection<System.Double>>(DataEntry.Null, ImportIO .EmptyDoubleCollection);
            }

            return (success, new IfcMaterialProfileWithOffsets(database, id, tryName, tryDescription, tryMaterial, tryProfile, tryPriority, tryCategory, tryOffsetValues));
        }

        /// <summary>
        /// Writes one STEP data line in the same attribute order that parsing expects; name,
        /// description and category go through the select writer, which is also given the database.
        /// </summary>
        public override System.String ToString() => ImportIO.ToIfcString(IfcId) + "= IFCMATERIALPROFILEWITHOFFSETS(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(Material) + "," + ImportIO.ToIfcString(Profile) + "," + ImportIO.ToIfcString(Priority) + "," + ImportIO.SelectToIfcString(Category, Database) + "," + ImportIO.ToIfcString(OffsetValues) + ");";
        /// <summary>
        /// Adds nothing to the base list, since the offsets hold no ids.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates the instance in another database, translating this id and every id-holding
        /// entry through map; priority and offsets pass on unchanged. The public constructor
        /// registers the copy, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<IfcId> newMaterial = Material.IfcIdCopy(map);
            Entry<IfcId> newProfile = Profile.IfcIdCopy(map);
            Entry<IfcId> newCategory = Category.IfcIdCopy(map);
            new IfcMaterialProfileWithOffsets(other, newId, newName, newDescription, newMaterial, newProfile, Priority, newCategory, OffsetValues);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Compares the same seven entries that ComputeContentHash covers, so equal contents give
        /// equal hashes; null or another type is never equal. Ids are compared as stored, not
        /// followed.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            IfcMaterialProfileWithOffsets other = item as IfcMaterialProfileWithOffsets;
            if (other == null)
                return false;
            if (!(Name == other.Name))
                return false;
            if (!(Description == other.Description))
                return false;
            if (!(Material == other.Material))
                return false;
            if (!(Profile == other.Profile))
                return false;
            if (!(Priority == other.Priority))
                return false;
            if (!(Category == other.Category))
                return false;
            if (!OffsetValues.ContentEquals(other.OffsetValues))
                return false;
            return true;
        }

        /// <summary>
        /// CRC-32 over all entries in declaration order, passed to the base as the content hash and
        /// used by Spawn's lookup. An entry added to SameContent must also be added here, or equal
        /// instances could hash differently.
        /// </summary>
        private static System.UInt32 ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> material, Entry<IfcId> profile, Entry<System.Int32> priority, Entry<IfcId> category, Entry<ReadOnlyCollection<System.Double>> offsetValues)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add(name);
            crc.Add(description);
            crc.Add(material);
            crc.Add(profile);
            crc.Add(priority);
            crc.Add(category);
            crc.Add(offsetValues);
            return crc.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Reference entries are hashed by following them through the database, while priority and
        /// offsets are hashed by value. It then appends the set hash of the add-ons listed for this
        /// id, computed in add-on mode. With no addOns dictionary or no entry for this id, a null
        /// list is passed on.
        /// </summary>
        public override System.UInt32 DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, System.Boolean callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, Material, addOns);
            crc.AddDeepHash(Database, Profile, addOns);
            crc.Add(Priority);
            crc.AddDeepHash(Database, Category, addOns);
            crc.Add(OffsetValues);
            System.Collections.Generic.List<IfcId> inverseAddOns = addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> value) ? value : null;
            crc.Add(Database.DeepHashExpressSet(inverseAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field, so deeply equal instances hash the same. References are
        /// compared through each side's own database and plain values directly. The last check
        /// compares the add-on sets found for each id in its own dictionary.
        /// </summary>
        public override System.Boolean DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, System.Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            IfcMaterialProfileWithOffsets other = item as IfcMaterialProfileWithOffsets;
            if (other == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(Material, thisAddOns, other.Database, other.Material, itemAddOns))
                return false;
            if (!Database.DeepEquals(Profile, thisAddOns, other.Database, other.Profile, itemAddOns))
                return false;
            if (!(Priority == other.Priority))
                return false;
            if (!Database.DeepEquals(Category, thisAddOns, other.Database, other.Category, itemAddOns))
                return false;
            if (!OffsetValues.ContentEquals(other.OffsetValues))
                return false;
            System.Collections.Generic.List<IfcId> inverseAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> value) ? value : null;
            System.Collections.Generic.List<IfcId> otherInverseAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out System.Collections.Generic.List<IfcId> otherValue) ? otherValue : null;
            if (!this.Database.DeepEqualsExpressSet(inverseAddOns, thisAddOns, other.Database, otherInverseAddOns, itemAddOns, true))
                return false;
            return true;
        }
    }
}
