/*
 * Represents a static structural load given by a reference to a name plus three translational and
 * three rotational displacement values, and manages how it is created, parsed, written, compared
 * and copied between IfcDatabase instances. Identity for reuse is a CRC content hash over the
 * seven attributes, which Spawn and SpawnDeepCopyTo pass in a throwaway probe object to the
 * database's ExistingIfcId before allocating a new id one past the current maximum. The text
 * parser builds objects through the public constructor, which registers them immediately, and
 * ToString writes the same seven attributes back in parse order. DeepHash and DeepEquals extend
 * the shallow comparison by following the name reference and any add-on lists keyed by this
 * object's id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
    {
        /// <summary>
        /// SameContent and DeepEquals check this id in addition to the type test, so a derived type
        /// returning a different id never matches this class.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralLoadSingleDisplacement; }
        /// <summary>
        /// The six displacement entries are readonly and assigned only in the protected
        /// constructor; after a parse failure an entry holds DataEntry.Null with value 0.
        /// </summary>
        public readonly Entry<double> DisplacementX;
        public readonly Entry<double> DisplacementY;
        public readonly Entry<double> DisplacementZ;
        public readonly Entry<double> RotationalDisplacementRX;
        public readonly Entry<double> RotationalDisplacementRY;
        public readonly Entry<double> RotationalDisplacementRZ;

        /// <summary>
        /// Computes the content hash from the same seven values and registers the object at once
        /// via AddToDatabase. Unlike Spawn, it does no lookup for an existing equal object, so it
        /// can add a duplicate.
        /// </summary>
        public IfcStructuralLoadSingleDisplacement(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7)
            : this(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the attributes and hands the hash to the base without registering anything. Spawn
        /// and SpawnDeepCopyTo use it with a null database and IfcId.Null to build probe objects
        /// that never enter a database.
        /// </summary>
        protected IfcStructuralLoadSingleDisplacement(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7, uint contentHash)
            : base(database, id, name_1, contentHash)
        {
            DisplacementX = displacementX_2;
            DisplacementY = displacementY_3;
            DisplacementZ = displacementZ_4;
            RotationalDisplacementRX = rotationalDisplacementRX_5;
            RotationalDisplacementRY = rotationalDisplacementRY_6;
            RotationalDisplacementRZ = rotationalDisplacementRZ_7;
        }

        /// <summary>
        /// Returns an existing equal object when the database reports one, otherwise creates and
        /// registers a new one. For example, if ids 12 and 7 match, object 7 is returned; if none
        /// match and MaxIfcId is 41, the new object gets id 42.
        /// </summary>
        public static IfcStructuralLoadSingleDisplacement Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7)
        {
            uint hash = ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7);
            // A null result from ExistingIfcId is taken to mean that no matching object exists.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcStructuralLoadSingleDisplacement(null, IfcId.Null, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, hash));
            if (existing != null) return (IfcStructuralLoadSingleDisplacement) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

            var result = new IfcStructuralLoadSingleDisplacement(db, new IfcId(db.MaxIfcId() + 1), name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7, hash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads the seven attributes from data by position; tokens beyond index 6 are ignored.
        /// Each failed parse reports an error, clears success and substitutes a null entry, and
        /// parsing continues, so every bad attribute is reported in one pass and an object is still
        /// built.
        /// </summary>
        public new static (bool, IfcBase) TryStructuralLoadSingleDisplacementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var success = true;
            string token;
            // A missing position is treated as the token "$", so a list of 5 tokens feeds "$" to
            // the last two displacement parsers.
            token = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> name_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
                // Fallback keeps the object constructible; the false success flag tells the caller
                // the value is not the one in the text.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            token = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> displacementX_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + token);
                displacementX_2 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> displacementY_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + token);
                displacementY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> displacementZ_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + token);
                displacementZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> rotationalDisplacementRX_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + token);
                rotationalDisplacementRX_5 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> rotationalDisplacementRY_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + token);
                rotationalDisplacementRY_6 = new Entry<double>(DataEntry.Null, 0);
            }
            token = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(token, out Entry<double> rotationalDisplacementRZ_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + token);
                rotationalDisplacementRZ_7 = new Entry<double>(DataEntry.Null, 0);
            }
            // The public constructor registers the object under the given id even when success is
            // false.
            return (success, new IfcStructuralLoadSingleDisplacement(database, id, name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7));
        }

        /// <summary>
        /// Writes the id, the keyword and the seven attributes in the same order the parser reads
        /// them; the name goes through SelectToIfcString with this object's Database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADSINGLEDISPLACEMENT("
       + ImportIO.SelectToIfcString(Name, Database) + ","
       + ImportIO.ToIfcString(DisplacementX) + ","
       + ImportIO.ToIfcString(DisplacementY) + ","
       + ImportIO.ToIfcString(DisplacementZ) + ","
       + ImportIO.ToIfcString(RotationalDisplacementRX) + ","
       + ImportIO.ToIfcString(RotationalDisplacementRY) + ","
       + ImportIO.ToIfcString(RotationalDisplacementRZ) + ");";
        }

        /// <summary>
        /// Only the name can refer to another object, and the base handles it; the displacements
        /// are plain numeric entries.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Maps this object's id and its name reference through map and constructs the copy in
        /// other; the public constructor registers it, so the local needs no further use.
        /// Displacement entries are passed unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            var copy = new IfcStructuralLoadSingleDisplacement(other, id, name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ);
        }

        /// <summary>
        /// Records in map where this object ends up in target, either an existing deep-equal object
        /// or a new one. The early return makes repeated calls for an already mapped id do nothing.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) return;
            // The name is spawned first so the hash and probe use the target-side reference rather
            // than the source id.
            Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hash = ComputeContentHash(name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ);
            IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcStructuralLoadSingleDisplacement(null, IfcId.Null, name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, hash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, so the lowest-id deep-equal match is
                // chosen.
                foreach (var x in existing.OrderBy(x => x.Id))
                {
                    var y = (IfcStructuralLoadSingleDisplacement) target.GetObject(x);
                    // Compares this source object with the target candidate, each side using its
                    // own add-on dictionary.
                    if (DeepEquals(thisAddOns, y, targetAddOns, false))
                    {
                        map.Add(IfcId, x);
                        return;
                    }
                }
            }
            var result = new IfcStructuralLoadSingleDisplacement(target, new IfcId(target.MaxIfcId() + 1), name_1, DisplacementX, DisplacementY, DisplacementZ, RotationalDisplacementRX, RotationalDisplacementRY, RotationalDisplacementRZ, hash);
            result.AddToDatabase();
            // The mapping is added before the add-ons are spawned, so it already exists while they
            // are processed.
            map.Add(IfcId, result.IfcId);
            // A missing or null add-on list means there are no add-ons; ids whose objects cannot
            // be found are skipped by the null filter.
            if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
            {
                foreach (IfcBase addOnIfcBase in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOnIfcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }

        /// <summary>
        /// Empty because this type does not attach itself to another object as an add-on,
        /// consistent with AddOnTo returning nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the name as an entry with ==, not the referenced object's content, and the six
        /// displacements with ==; DeepEquals is the variant that follows the name reference.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralLoadSingleDisplacement typedItem )
            {
                if (IfcClassId.IfcStructuralLoadSingleDisplacement == typedItem.ClassId())
                {
                    return (
              Name == typedItem.Name &&
              DisplacementX == typedItem.DisplacementX &&
              DisplacementY == typedItem.DisplacementY &&
              DisplacementZ == typedItem.DisplacementZ &&
              RotationalDisplacementRX == typedItem.RotationalDisplacementRX &&
              RotationalDisplacementRY == typedItem.RotationalDisplacementRY &&
              RotationalDisplacementRZ == typedItem.RotationalDisplacementRZ
              );
                }
            }
            return false;
        }

        /// <summary>
        /// Hashes the seven attributes in constructor order and returns crc.Inverse. Equal hashes
        /// do not prove equal content, which is why SpawnDeepCopyTo confirms candidates with
        /// DeepEquals.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7)
        {
            var crc = new Crc32();
            crc.Add(name_1);
            crc.Add(displacementX_2);
            crc.Add(displacementY_3);
            crc.Add(displacementZ_4);
            crc.Add(rotationalDisplacementRX_5);
            crc.Add(rotationalDisplacementRY_6);
            crc.Add(rotationalDisplacementRZ_7);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced name object through AddDeepHash, the six displacements directly,
        /// then the set of add-ons registered for this id, so two objects with equal values but
        /// different add-ons hash differently.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.Add(DisplacementX);
            crc.Add(DisplacementY);
            crc.Add(DisplacementZ);
            crc.Add(RotationalDisplacementRX);
            crc.Add(RotationalDisplacementRY);
            crc.Add(RotationalDisplacementRZ);
            List<IfcId> deepHashAddOnList;
            // A null addOns dictionary, or no entry for this id, yields a null list, which is
            // passed on to DeepHashExpressSet.
            deepHashAddOnList = (addOns != null && addOns.TryGetValue(IfcId, out var addOnList)) ? addOnList : null;
            crc.Add(Database.DeepHashExpressSet(deepHashAddOnList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Runs the cheap type and value checks before the name and add-on comparisons. Each side's
        /// add-on list is looked up by its own id, since the two objects can live in different
        /// databases with different ids.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralLoadSingleDisplacement typedItem )) return false;
            if (IfcClassId.IfcStructuralLoadSingleDisplacement != typedItem.ClassId()) return false;
            // The name references are resolved in their own databases, this one and
            // typedItem.Database, so equal names stored under different ids can still compare
            // equal.
            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (DisplacementX != typedItem.DisplacementX) return false;
            if (DisplacementY != typedItem.DisplacementY) return false;
            if (DisplacementZ != typedItem.DisplacementZ) return false;
            if (RotationalDisplacementRX != typedItem.RotationalDisplacementRX) return false;
            if (RotationalDisplacementRY != typedItem.RotationalDisplacementRY) return false;
            if (RotationalDisplacementRZ != typedItem.RotationalDisplacementRZ) return false;
            List<IfcId> deepHashAddOnList;
            deepHashAddOnList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnList)) ? thisAddOnList : null;
            List<IfcId> itemAddOnsList;
            itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var ihteAddOnList)) ? ihteAddOnList : null;
            return Database.DeepEqualsExpressSet(deepHashAddOnList, thisAddOns, typedItem.Database, itemAddOnsList, itemAddOns, true);
        }
    }
}
