/*
 * Represents one area quantity of an IFC 2x3 model: a name, description and unit reference plus a
 * numeric area, with no GlobalId or owner history. Spawn first looks for a record with the same
 * content, so repeated calls with equal values hand back the existing object. Parsing and copying
 * skip that check and construct directly through the public constructor. The content hash,
 * SameContent and SameData all cover the same four attributes. DeepHash and DeepEquals resolve
 * references through the database and fold in the add-ons listed under this record's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using ImportIO = NotIfc.ImportIO;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcQuantityArea : IfcPhysicalSimpleQuantity
    {
        /// <summary>
        /// Area entry whose Data flag marks whether a value is present; it is hashed through
        /// ImportIO.Add in both hashes and compared directly in DeepEquals.
        /// </summary>
        public readonly Entry<double> AreaValue;

        public override IfcClassId ClassId() { return IfcClassId.IfcQuantityArea; }
        
        /// <summary>
        /// Computes the hash from the arguments, then calls AddToDatabase once the fields are set.
        /// </summary>
        public IfcQuantityArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4)
            : this(database, id, name_1, description_2, unit_3, areaValue_4, ComputeContentHash(name_1, description_2, unit_3, areaValue_4))
        { AddToDatabase(); }

        private IfcQuantityArea(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4, uint contentHash)
            : base(database, id, name_1, description_2, unit_3, contentHash)
        { AreaValue = areaValue_4; }
        
        /// <summary>
        /// Returns an existing record with equal content when the database has one, otherwise a new
        /// one.
        /// </summary>
        public static IfcQuantityArea Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4)
        {
            uint ContentHash = ComputeContentHash(name_1, description_2, unit_3, areaValue_4);
            // The probe has a null database and IfcId.Null and goes through the private
            // constructor, so it is never passed to AddToDatabase; it only carries content and
            // hash for ExistingIfcId to match against.
            var existing = db.ExistingIfcId(new IfcQuantityArea(null, IfcId.Null, name_1, description_2, unit_3, areaValue_4, ContentHash));
            // Several records can match; the one with the smallest id wins, e.g. matches 7, 12 and
            // 30 return record 7.
            if (existing != null)
                return (IfcQuantityArea)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            var created = new IfcQuantityArea(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, unit_3, areaValue_4, ContentHash);
            // The private constructor does not call AddToDatabase, so this call is what puts a new
            // record into db.
            created.AddToDatabase();
            return created;
        }
        
        /// <summary>
        /// Reads attributes from data[0] to data[3], treating missing fields as "$". Each attribute
        /// that fails to parse is logged, replaced by a null entry and clears the success flag, and
        /// the record is still built.
        /// </summary>
        public static (bool, IfcBase) TryQuantityAreaFromIfcString(IfcDatabase database, IfcId id, QGuid _1, List<string> data)
        {
            bool success = true;
            
            string d = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> name_1))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> description_2))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> unit_3))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 3 ? data[3] : "$";
            // A failed area falls back to Null with a value of 0.
            if (!ImportIO.TryFromIfcString(d, out Entry<double> areaValue_4))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcQuantityArea " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + d); areaValue_4 = new Entry<double>(DataEntry.Null, 0); }
            return (success, new IfcQuantityArea(database, id, name_1, description_2, unit_3, areaValue_4));
        }
        
        
        /// <summary>
        /// Writes the id, the keyword and the four attributes; Name and Description go through
        /// SelectToIfcString with the Database.
        /// </summary>
        public override string ToString()
        {
            string d =
              ImportIO.ToIfcString(this.IfcId) + "= IFCQUANTITYAREA(" +
              ImportIO.SelectToIfcString(Name, Database) + "," +
              ImportIO.SelectToIfcString(Description, Database) + "," +
              ImportIO.ToIfcString(Unit) + "," +
              ImportIO.ToIfcString(AreaValue) + ");";
            return d;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates its own id and the three references through map and copies AreaValue
        /// unchanged; the public constructor then calls AddToDatabase for other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId_1 = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> name_1 = ImportExtensions.IfcIdCopy(this.Name, map);
            Entry<IfcId> description_2 = ImportExtensions.IfcIdCopy(this.Description, map);
            Entry<IfcId> unit_3 = ImportExtensions.IfcIdCopy(this.Unit, map);
            new IfcQuantityArea(other, ifcId_1, name_1, description_2, unit_3, this.AreaValue);
        }

        /// <summary>
        /// With no GlobalId or owner history, full equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if (item is IfcQuantityArea p)
            {
                if (Name != p.Name)
                    return false;
                if (Description != p.Description)
                    return false;
                if (Unit != p.Unit)
                    return false;
                return AreaValue == p.AreaValue;
            }
            return false;
        }

        /// <summary>
        /// Hashes the four attributes in constructor order, the same ones SameContent compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> unit_3, Entry<double> areaValue_4)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_1);
            ImportIO.Add(crc32, description_2);
            ImportIO.Add(crc32, unit_3);
            ImportIO.Add(crc32, areaValue_4);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Unit, addOns);
            // The area holds no reference, so it is hashed directly, as in ComputeContentHash.
            ImportIO.Add(crc, AreaValue);
            // The add-ons stored under this IfcId, or null when there are none, form the last part
            // of the hash.
            List<IfcId> x = null;
            if (addOns != null)
            {
                if (addOns.TryGetValue(IfcId, out var z))
                    x = z;
            }
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, x, addOns, true));            
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false; if (!(item is IfcQuantityArea b)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, b.Database, b.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, b.Database, b.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, b.Database, b.Unit, itemAddOns))
                return false;
            if (AreaValue != b.AreaValue)
                return false;
            // Both sides' add-ons are fetched under their own ids in their own maps and compared
            // as Express sets.
            List<IfcId> thisTmp = null;
            if (thisAddOns != null) { if (thisAddOns.TryGetValue(IfcId, out var thisTmp2)) thisTmp = thisTmp2; }
            List<IfcId> tmp = null;
            if (itemAddOns != null) { if (itemAddOns.TryGetValue(b.IfcId, out var tmp2)) tmp = tmp2; }
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisTmp, thisAddOns, b.Database, tmp, itemAddOns, true))
                return false;            
            return true;
        }

    }
}
