using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
    /// <summary>
    /// 12 Ifc4.IfcGeometricModelResource.IfcPolygonalFaceSet
    /// </summary>
    public sealed class IfcPolygonalFaceSet : IfcTessellatedFaceSet
    {
        /// <summary>
        /// Implements <see cref="IIfcBase.ClassId()"/>.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcPolygonalFaceSet;

        /// <summary>
        /// Closed is a plain value and holds no reference, so it is compared with == and hashed
        /// directly rather than deep-hashed.
        /// </summary>
        public readonly Entry<bool> Closed;
        /// <summary>
        /// Faces holds references to other objects; these are remapped when copying and are listed
        /// by ReferencedIfcIds.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Faces;
        /// <summary>
        /// PnIndex holds plain integers, not references, so copying passes it through unchanged and
        /// deep comparison compares it by content only.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> PnIndex;

        /// <summary>
        /// 12 Ifc4.IfcGeometricModelResource.IfcPolygonalFaceSet
        /// </summary>
        public IfcPolygonalFaceSet(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3,
            Entry<ReadOnlyCollection<int>> pnIndex_4)
                : this(database, id, coordinates_1, closed_2, faces_3, pnIndex_4, ComputeContentHash(coordinates_1, closed_2, faces_3, pnIndex_4)) =>
                AddToDatabase();

        /// <summary>
        /// Used by 'IfcPolygonalFaceSet.Spawn'
        /// </summary>
        private IfcPolygonalFaceSet(IfcDatabase database, IfcId id, Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3,
            Entry<ReadOnlyCollection<int>> pnIndex_4, UInt32 contentHash) : base(database, id, coordinates_1, contentHash)
        {
            Closed = closed_2;
            Faces = faces_3;
            PnIndex = pnIndex_4;
        }

        /// <summary>
        /// 12 Ifc4.IfcGeometricModelResource.IfcPolygonalFaceSet Tries to find an existing IfcPolygonalFaceSet, with the same data,
        /// in the database and returns that, otherwise it creates a new one in the database and returns that.
        /// </summary>
        public static IfcPolygonalFaceSet Spawn(IfcDatabase db, Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3,
            Entry<ReadOnlyCollection<int>> pnIndex_4)
        {
            // The hash must be computed from the same four values the instance will hold, because
            // the database looks up existing objects by this content hash.
            UInt32 hash = ComputeContentHash(coordinates_1, closed_2, faces_3, pnIndex_4);
            // The probe instance gets a null database and a null id, and it goes through the
            // private constructor, which does not call AddToDatabase. This lets the lookup run
            // without registering anything.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcPolygonalFaceSet(null, IfcId.Null, coordinates_1, closed_2, faces_3,
                pnIndex_4, hash));
            // When several stored objects match, the one with the lowest id is returned, so
            // repeated calls give the same object.
            if (existingIds != null)
                return (IfcPolygonalFaceSet)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));

            // A new id is one above the current maximum. For example, with a highest id of 41 the
            // new object gets 42.
            IfcPolygonalFaceSet instance = new IfcPolygonalFaceSet(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, closed_2, faces_3, pnIndex_4, hash);
            // The private constructor does not register the object, so it is added here after
            // construction.
            instance.AddToDatabase();
            return instance;
        }

        /// <summary>
        /// 12 Ifc4.IfcGeometricModelResource.IfcPolygonalFaceSet
        /// </summary>
        public static (bool Success, IfcBase Ifc) TryPolygonalFaceSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data)
        {
            System.Boolean success = true;
            String s;
            // A missing argument is treated as "$", the file's unset marker, so short argument
            // lists are parsed as unset values rather than failing on the index.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> coordinates_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // When parsing fails, the attribute is stored as a Null entry, the error is
                // reported, and the object is still created with success set to false.
                coordinates_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> closed_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                closed_2 = new Entry<bool>(DataEntry.Null, default(System.Boolean));
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> faces_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The fallback uses the shared empty collection, so Value is not null even when
                // the entry is unset.
                faces_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> pnIndex_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPolygonalFaceSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
                pnIndex_4 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }

            // The public constructor registers the object under the id read from the file, even
            // when some attributes failed to parse.
            return (success, new IfcPolygonalFaceSet(database, id, coordinates_1, closed_2, faces_3, pnIndex_4));
        }

        /// <summary>
        /// 12 Ifc4.IfcGeometricModelResource.IfcPolygonalFaceSet
        /// </summary>
        public override String ToString()
        {
            // The output follows the file's entity-instance form; the attributes are written in
            // the same order as the parser reads them.
            String s = ImportIO.ToIfcString(IfcId) + "= IFCPOLYGONALFACESET(";
            s += ImportIO.ToIfcString(Coordinates) + ",";
            s += ImportIO.ToIfcString(Closed) + ",";
            s += ImportIO.ToIfcString(Faces) + ",";
            s += ImportIO.ToIfcString(PnIndex) + ");";
            return s;
        }

        /// <summary>
        /// All the Ifc objects referenced by this object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The base class contributes the Coordinates reference. Only the Faces references are
            // added here, and null ids are skipped.
            foreach (IfcId ifc in base.ReferencedIfcIds()) yield return ifc;
            if (Faces.Data == DataEntry.Value && Faces.Value != null)
                foreach (IfcId ifcID in Faces.Value.Where(id => !id.IsNull))
                    yield return ifcID;
        }

        /// <summary>
        /// Adds a copy of this object to the other Database, using a map of copied objects
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both this object's id and its reference ids are translated through the map, so every
            // referenced object must already have a map entry.
            IfcId ifcId = IfcId.IfcIdCopy(map);
            var coordinates_1 = Coordinates.IfcIdCopy(map);
            var faces_3 = Faces.IfcIdCopy(map);
            // Closed and PnIndex hold no references, so they are passed through unchanged.
            _ = new IfcPolygonalFaceSet(other, ifcId, coordinates_1, Closed, faces_3, PnIndex);
        }

        /// <summary>
        /// Spawns a deep copy of this object into Database
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                                  IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object that is already in the map has been copied or matched before. Skipping it
            // keeps shared references shared and avoids a duplicate map key.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first so that their target ids exist before the
                // hash and the lookup use them.
                var coordinates_1 = Coordinates.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var faces_3 = Faces.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                UInt32 hash = ComputeContentHash(coordinates_1, Closed, faces_3, PnIndex);

                IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcPolygonalFaceSet(null, IfcId.Null, coordinates_1, Closed, faces_3,
                PnIndex, hash));
                // A hash match is only a candidate. Each candidate is confirmed with a deep
                // comparison, in ascending id order, and the first full match is reused.
                if (existingIds != null)
                    foreach (IfcId exists in existingIds.OrderBy(x => x.Id))
                    {
                        IfcPolygonalFaceSet exist = (IfcPolygonalFaceSet)target.GetObject(exists);
                        if (DeepEquals(thisAddOns, exist, targetAddOns, false))
                        {
                            // The map records the reused target object, so later references to
                            // this source object resolve to it.
                            map.Add(IfcId, exists);
                            return;
                        }
                    }

                IfcPolygonalFaceSet instance = new IfcPolygonalFaceSet(target, new IfcId(target.MaxIfcId() + 1), coordinates_1, Closed, faces_3, PnIndex, hash);
                instance.AddToDatabase();
                // The map entry is added before the add-ons are spawned, so that the add-ons can
                // resolve this object as their hook.
                map.Add(IfcId, instance.IfcId);
                // Add-ons whose ids do not resolve to an object in the source database are
                // skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list) && list != null)
                    foreach (IfcBase add in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, instance.IfcId);
            }
        }

        /// <summary>
        /// Spawns a this AddOn
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                        IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Compares cached and computed data
        /// </summary>
        public override Boolean SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Compares content, skips comparions of IfcID, the ObjectHistory, and the child content
        /// </summary>
        public override Boolean SameContent(IIfcBase item)
        {
            // Coordinates and Closed are compared with ==, while the collections are compared
            // element by element with ContentEquals.
            if (item is IfcPolygonalFaceSet ifc)
                return Coordinates == ifc.Coordinates && Closed == ifc.Closed && Faces.ContentEquals(ifc.Faces) && PnIndex.ContentEquals(ifc.PnIndex);
            else return false;
        }

        /// <summary>
        /// Compute the content hash for the parameters.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> coordinates_1, Entry<bool> closed_2, Entry<ReadOnlyCollection<IfcId>> faces_3,
            Entry<ReadOnlyCollection<int>> pnIndex_4)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(coordinates_1);
            crc32.Add(closed_2);
            crc32.Add(faces_3);
            crc32.Add(pnIndex_4);
            // The order of the Add calls is part of the hash value. Reordering them would change
            // the hashes of all objects of this type.
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns an enumeration of Ifc-objects that have 'this' as part of their value.
        /// This Ifc-object is informed when a referenced object is being deleted.
        /// 'this' should not / can not perform any action when a referenced object is being deleted,
        /// the referenced object will not be deleted until all links are removed. In addition the fact
        /// that the referenced object is being delete might not be known to it.
        /// In fact an object cannot be deleted as long as at least one reference exists. A reference
        /// in Ifc can exist either in the referenced object or as part of a link-table. When an entry
        /// in a link-table is deleted the containing object is informed, by calling its
        /// 'ReferencesRemoved(IfcId id)' method.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Calculates a deep hash, covering the entire object tree downwards, used for deep compare / match
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            // Reference attributes are hashed by the deep hash of the objects they point to, not
            // by their ids, so equal trees in different databases hash alike.
            crc32.AddDeepHash(Database, Coordinates, addOns);
            crc32.Add(Closed);
            crc32.AddDeepHash(Database, Faces, addOns);
            crc32.Add(PnIndex);
            List<IfcId> list = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l)) { list = l; }

            // The add-ons attached to this object also feed into the hash; a null list is passed
            // on when this object has none.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Perform a deep equal, comparing the entire object tree downwards.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            // The cheap checks come first. The attributes are then compared in declaration order,
            // and the add-on sets are compared last.
            if (item == null) return false;

            if (!(item is IfcPolygonalFaceSet typeIfc)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Coordinates, thisAddOns, typeIfc.Database, typeIfc.Coordinates, itemAddOns)) return false;

            if (Closed != typeIfc.Closed) return false;

            // Faces are compared across the two databases by the content of the objects they point
            // to, not by their ids.
            if (!ImportDeepComparison.DeepEquals(Database, Faces, thisAddOns, typeIfc.Database, typeIfc.Faces, itemAddOns)) return false;

            if (!PnIndex.ContentEquals(typeIfc.PnIndex)) return false;

            List<IfcId> incl = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> i)) { incl = i; }

            List<IfcId> itin = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(typeIfc.IfcId, out List<IfcId> ii)) { itin = ii; }

            // Add-on lists are looked up under each object's own id in its own dictionary; a
            // missing entry is passed on as null.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, incl, thisAddOns, typeIfc.Database, itin, itemAddOns, true);
        }
    }
}
