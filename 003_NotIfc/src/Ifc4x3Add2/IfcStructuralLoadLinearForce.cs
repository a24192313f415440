/*
 * Represents a linear force and moment load, held in an IfcDatabase as a name plus six double
 * entries and no global id. Spawn returns an existing entity with identical content instead of
 * adding a duplicate. The public constructor and the parser always register a new object through
 * AddToDatabase. Equality, the content hash and the deep hash all cover the name and the six
 * components in the same order, so a change to one must be matched in the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
    {

        /// <summary>
        /// Each force and moment component is an entry that may be Null; a failed parse stores Null
        /// with value 0.
        /// </summary>
        public readonly Entry<double> LinearForceX;
        public readonly Entry<double> LinearForceY;
        public readonly Entry<double> LinearForceZ;
        public readonly Entry<double> LinearMomentX;
        public readonly Entry<double> LinearMomentY;
        public readonly Entry<double> LinearMomentZ;

        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadLinearForce;
        /// <summary>
        /// Registers at once: computes the content hash, runs the private constructor, then calls
        /// AddToDatabase.
        /// </summary>
        public IfcStructuralLoadLinearForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7) 
          : this(database, id, name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7, ComputeContentHash(name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Private and does not register, so Spawn can build a lookup probe with a null database
        /// and call AddToDatabase itself only when a new object is kept.
        /// </summary>
        private IfcStructuralLoadLinearForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7, uint contentHash) : base(database, id, name_1, contentHash)
        {
            LinearForceX = linearForceX_2;
            LinearForceY = linearForceY_3;
            LinearForceZ = linearForceZ_4;
            LinearMomentX = linearMomentX_5;
            LinearMomentY = linearMomentY_6;
            LinearMomentZ = linearMomentZ_7;

        }
        /// <summary>
        /// Deduplicates by content. A probe with no database, a null id and the precomputed hash is
        /// passed to ExistingIfcId. When matches exist, the one with the smallest id is returned;
        /// ids 17 and 9 give 9. Otherwise a new object gets the maximum id plus one and is
        /// registered, and the same hash serves both the probe and the new object.
        /// </summary>
        public static IfcStructuralLoadLinearForce Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7)
        {
            var contentHash = ComputeContentHash(name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7);
            var existingIfcIds = db.ExistingIfcId(new IfcStructuralLoadLinearForce(null, IfcId.Null, name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7, contentHash));
            if (existingIfcIds != null) return (IfcStructuralLoadLinearForce)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min()));
            var newIfcStructuralLoadLinearForce = new IfcStructuralLoadLinearForce(db, new IfcId(db.MaxIfcId()+1), name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7, contentHash);
            newIfcStructuralLoadLinearForce.AddToDatabase();
            return newIfcStructuralLoadLinearForce;
        }

        /// <summary>
        /// Unlike the load group parser, reading starts at index 0 because this entity has no
        /// global id. Missing indices read as "$", and each failed field logs a warning, sets
        /// success to false and falls back to Null. The object is still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadLinearForceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
        {
            string parseData;
            bool success = true;
            parseData = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseData);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            parseData = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<double> linearForceX_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parseData);
                linearForceX_2 = new Entry<double>(DataEntry.Null, 0);
            }
            parseData = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<double> linearForceY_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parseData);
                linearForceY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            parseData = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<double> linearForceZ_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parseData);
                linearForceZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            parseData = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<double> linearMomentX_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parseData);
                linearMomentX_5 = new Entry<double>(DataEntry.Null, 0);
            }
            parseData = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<double> linearMomentY_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parseData);
                linearMomentY_6 = new Entry<double>(DataEntry.Null, 0);
            }
            parseData = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<double> linearMomentZ_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadLinearForce " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parseData);
                linearMomentZ_7 = new Entry<double>(DataEntry.Null, 0);
            }
            return (success, new IfcStructuralLoadLinearForce(database, id, name_1, linearForceX_2, linearForceY_3, linearForceZ_4, linearMomentX_5, linearMomentY_6, linearMomentZ_7));
        }
        public override string ToString()
        {
            // Writes fields in the same index order the parser reads; only Name goes through the
            // database-aware select writer.
            return $"{IfcId.ToIfcString()}= IFCSTRUCTURALLOADLINEARFORCE({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.ToIfcString(LinearForceX)},{ImportIO.ToIfcString(LinearForceY)},{ImportIO.ToIfcString(LinearForceZ)},{ImportIO.ToIfcString(LinearMomentX)},{ImportIO.ToIfcString(LinearMomentY)},{ImportIO.ToIfcString(LinearMomentZ)});";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The six components are plain numbers, so nothing is added to the base list.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Only the id and Name are remapped through map, and the six numeric entries are reused.
        /// The public constructor registers the copy in other without the deduplication Spawn
        /// performs.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            var newName_1 = Name.IfcIdCopy(map);
            new IfcStructuralLoadLinearForce(other, newId, newName_1, LinearForceX, LinearForceY, LinearForceZ, LinearMomentX, LinearMomentY, LinearMomentZ);
        }
        public override bool SameData(IIfcBase item)
        {
            // With no global id or owner history, full equality is the same as content equality.
            return SameContent(item);
        }

        /// <summary>
        /// The class is sealed, so the type test alone fixes the exact class and no ClassId check
        /// is needed.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralLoadLinearForce attribute)
            {
                if (Name != attribute.Name) return false;
                if (LinearForceX != attribute.LinearForceX) return false;
                if (LinearForceY != attribute.LinearForceY) return false;
                if (LinearForceZ != attribute.LinearForceZ) return false;
                if (LinearMomentX != attribute.LinearMomentX) return false;
                if (LinearMomentY != attribute.LinearMomentY) return false;
                if (LinearMomentZ != attribute.LinearMomentZ) return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Feeds the fields in constructor parameter order; Spawn's duplicate lookup depends on
        /// this hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> linearForceX_2, Entry<double> linearForceY_3, Entry<double> linearForceZ_4, Entry<double> linearMomentX_5, Entry<double> linearMomentY_6, Entry<double> linearMomentZ_7)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, linearForceX_2);
            ImportIO.Add(hash, linearForceY_3);
            ImportIO.Add(hash, linearForceZ_4);
            ImportIO.Add(hash, linearMomentX_5);
            ImportIO.Add(hash, linearMomentY_6);
            ImportIO.Add(hash, linearMomentZ_7);
            return hash.Inverse;
        }
		#region DeepComparison

        // Do not add 'dependencyIds' in order to prevent infinite loops
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, so this load names no entity that it attaches to as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        // Changing this method will force users to reexport all their data. Therefore only add new comparison options at the end or use standardization routines.
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Name is hashed through the database-aware AddDeepHash and the six numbers are added
            // directly. This load's add-on list, null when absent, is mixed in last.
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.Add(LinearForceX);
            crc.Add(LinearForceY);
            crc.Add(LinearForceZ);
            crc.Add(LinearMomentX);
            crc.Add(LinearMomentY);
            crc.Add(LinearMomentZ);
            List<IfcId> addOnList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }
        // Changing this method will force users to reexport all their data.  Therefore only add new comparison options at the end or use standardization routines.
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // No ClassId check is needed because the class is sealed. Fields are compared in
            // DeepHash's order, only Name is resolved across both databases, and the add-on lists
            // decide the final result.
            if (item == null) return false;
            if (!(item is IfcStructuralLoadLinearForce typedItem)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (LinearForceX != typedItem.LinearForceX) return false;
            if (LinearForceY != typedItem.LinearForceY) return false;
            if (LinearForceZ != typedItem.LinearForceZ) return false;
            if (LinearMomentX != typedItem.LinearMomentX) return false;
            if (LinearMomentY != typedItem.LinearMomentY) return false;
            if (LinearMomentZ != typedItem.LinearMomentZ) return false;
            List<IfcId> thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> actualThisList)) ? actualThisList : null;
            List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> actualItemList)) ? actualItemList : null;
            return Database.DeepEqualsExpressSet(thisList, thisAddOns, typedItem.Database, itemList, itemAddOns, true);
        }
		# endregion DeepComparison
    }
}
