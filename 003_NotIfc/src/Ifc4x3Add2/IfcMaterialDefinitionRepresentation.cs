/*
 * Represents a product representation that also names the material it depicts, and covers its
 * creation, parsing, writing, copying and comparison. An entity comes either from the public
 * constructor, which registers it in the database, or from Spawn, which returns an existing entity
 * when the database reports content matches. The represented material is the entity this one
 * attaches to: AddOnTo reports it, and deep hashing and deep equality skip it when called as an
 * add-on. The parser, ToString and the content hash all take the four attributes in the same
 * order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMaterialDefinitionRepresentation : IfcProductRepresentation
    {
        /// <summary>
        /// Id of the represented material; it is meaningful only when Data is Value, and even then
        /// it may be a null id.
        /// </summary>
        public readonly Entry<IfcId> RepresentedMaterial;

        public override IfcClassId ClassId() { return IfcClassId.IfcMaterialDefinitionRepresentation; }

        // NEW

        public IfcMaterialDefinitionRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4) : this(database, id, name_1, description_2, representations_3, representedMaterial_4, ComputeContentHash(name_1, description_2, representations_3, representedMaterial_4))
        {
            // The private constructor does not register, so Spawn can build a probe with a null
            // database that is never added.
            AddToDatabase(); // only for final instance
        }

        /// <summary>
        /// The caller supplies the hash; both callers compute it from these same four attributes
        /// with ComputeContentHash.
        /// </summary>
        private IfcMaterialDefinitionRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4, uint contentHash) : base(database, id, name_1, description_2, representations_3, contentHash)
        {
            RepresentedMaterial = representedMaterial_4;
        }

        // SPAWN

        static public IfcMaterialDefinitionRepresentation Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4)
        {
            // Computed once and shared by the probe and, if needed, the new entity.
            uint hash = ComputeContentHash(name_1, description_2, representations_3, representedMaterial_4);
            // The probe has no database and a null id; its only use is to be matched by content
            // against entities already stored.
            var collection = db.ExistingIfcId(new IfcMaterialDefinitionRepresentation(null, IfcId.Null, name_1, description_2, representations_3, representedMaterial_4, hash));
            if (collection != null)
            {
                // When several stored entities match, the smallest id wins, so repeated spawns of
                // the same content return the same entity.
                return (IfcMaterialDefinitionRepresentation)db.GetObject(new IfcId(collection.Select(x => x.Id).Min()));
            }
            // The new id is one above the current maximum, e.g. 42 when the highest id in use is
            // 41.
            var entity = new IfcMaterialDefinitionRepresentation(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, representations_3, representedMaterial_4, hash);
            entity.AddToDatabase(); // only for final instance
            return entity;
        }

        // MISC

        static public (bool, IfcBase) TryMaterialDefinitionRepresentationFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            // Attributes are read in STEP order, and a missing position counts as "$", so a list
            // of two values leaves the last two as "$". An attribute that fails to parse is
            // reported, clears good and is replaced by a Null entry, so an entity is still built.
            var good = true;

            string p0 = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(p0, out Entry<IfcId> p0t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialDefinitionRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p0}"); p0t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string p1 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(p1, out Entry<IfcId> p1t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialDefinitionRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p1}"); p1t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            string p2 = 2 < data.Count ? data[2] : "$";
            // A failed list falls back to the shared empty id collection rather than null, so
            // Representations.Value is not null even then.
            if (!ImportIO.TryFromIfcString(p2, out Entry<ReadOnlyCollection<IfcId>> p2t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialDefinitionRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {p2}"); p2t = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            string p3 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(p3, out Entry<IfcId> p3t)) { good = false; Messages.Handle(Messages.Type.Error, $"IfcMaterialDefinitionRepresentation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {p3}"); p3t = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // This goes through the public constructor, so the parsed entity is added to the
            // database even when good is false.
            return (good, new IfcMaterialDefinitionRepresentation(database, id, p0t, p1t, p2t, p3t));
        }

        public override string ToString()
        {
            // Name and Description are written with SelectToIfcString, which is given the database
            // to resolve the ids they hold; the attribute order matches the parser.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCMATERIALDEFINITIONREPRESENTATION({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(Representations)},{ImportIO.ToIfcString(RepresentedMaterial)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (RepresentedMaterial.Data == DataEntry.Value)
            {
                var test1 = RepresentedMaterial.Value;
                if (!test1.IsNull) yield return RepresentedMaterial.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every attribute here holds ids, so each one, including this entity's own id, is
            // translated through map; the copy registers itself in other.
            var id = IfcId.IfcIdCopy(map);
            var i0 = Name.IfcIdCopy(map);
            var i1 = Description.IfcIdCopy(map);
            var i2 = Representations.IfcIdCopy(map);
            var i3 = RepresentedMaterial.IfcIdCopy(map);
            new IfcMaterialDefinitionRepresentation(other, id, i0, i1, i2, i3);
        }
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// The representation list is compared element by element with ContentEquals, and the other
        /// attributes are compared directly. The class is sealed, so a successful cast means the
        /// same class.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var other = item as IfcMaterialDefinitionRepresentation;
                if (other != null)
                {
                    return ((Name == other.Name) && (Description == other.Description) && (Representations.ContentEquals(other.Representations)) && (RepresentedMaterial == other.RepresentedMaterial));
                }
            }
            return false;
        }

        // STATIC

        static private uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4)
        {
            // Attributes are added in declaration order; changing the order or the set changes the
            // hashes and therefore what Spawn treats as existing.
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_1);
            ImportIO.Add(crc32, description_2);
            ImportExtensions.Add(crc32, representations_3);
            ImportIO.Add(crc32, representedMaterial_4);
            return crc32.Inverse;
        }

        /// <summary>
        /// The represented material is the entity this one attaches to; when no material is set, or
        /// it is a null id, this attaches to nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RepresentedMaterial.Data == DataEntry.Value)
            {
                var test1 = RepresentedMaterial.Value;
                if (!test1.IsNull) return new[] { RepresentedMaterial.Value };
            }
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Representations, addOns);
            // When hashed as an add-on, the material link that AddOnTo names is left out, so
            // hashing from the material side does not fold the material back in.
            if (callAsAddOn == false)
                ImportDeepComparison.AddDeepHash(crc32, Database, RepresentedMaterial, addOns);
            List<IfcId> value;
            // Entities attached to this one, looked up by its id, are hashed as a set and mixed
            // in; when there is no dictionary or no entry, null is passed.
            List<IfcId> ifcIdAddOns = addOns != null && addOns.TryGetValue(IfcId, out value) ? value : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIdAddOns, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Stops at the first difference. As in DeepHash, the material is compared only when
            // not called as an add-on, and both sides' add-on sets are compared last.
            if (item == null) return false;
            var other = item as IfcMaterialDefinitionRepresentation;
            if (other == null) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representations, thisAddOns, other.Database, other.Representations, itemAddOns)) return false;
            if (callAsAddOn == false)
                if (!ImportDeepComparison.DeepEquals(Database, RepresentedMaterial, thisAddOns, other.Database, other.RepresentedMaterial, itemAddOns)) return false;
            List<IfcId> thisValue;
            List<IfcId> thisIfcIdAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisValue) ? thisValue : null;
            List<IfcId> itemValue;
            List<IfcId> itemIfcIdAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemValue) ? itemValue : null;
            return (SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcIdAddOns, thisAddOns, other.Database, itemIfcIdAddOns, itemAddOns, true));
        }
    }
}
