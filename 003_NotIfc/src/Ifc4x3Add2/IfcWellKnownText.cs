/*
 * Represents a two-attribute record, a text reference and a coordinate reference system reference,
 * stored by id in an IfcDatabase. Spawn deduplicates by content: it probes the database with an
 * unregistered candidate and reuses the lowest existing id that matches. Parsing, copying and the
 * public constructor all register the object. The content hash covers both attributes, and
 * equality, deep hashing and deep equality all compare the same pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcWellKnownText : IfcBase
    {
        public readonly Entry<IfcId> WellKnownText;
        public readonly Entry<IfcId> CoordinateReferenceSystem;

        public override IfcClassId ClassId() { return IfcClassId.IfcWellKnownText; }

        public IfcWellKnownText(IfcDatabase database, IfcId id, Entry<IfcId> wellKnownText_1, Entry<IfcId> coordinateReferenceSystem_2)
          : this(database, id, wellKnownText_1, coordinateReferenceSystem_2, IfcWellKnownText.ComputeContentHash(wellKnownText_1, coordinateReferenceSystem_2))
        { AddToDatabase(); }

        /// <summary>
        /// Stores the fields without registering; Spawn uses this constructor both for a probe with
        /// a null database and IfcId.Null and for the new object, which it then registers
        /// explicitly.
        /// </summary>
        private IfcWellKnownText(IfcDatabase database, IfcId id, Entry<IfcId> wellKnownText_1, Entry<IfcId> coordinateReferenceSystem_2, uint contentHash)
          : base(database, id, contentHash)
        {
            this.WellKnownText = wellKnownText_1;
            this.CoordinateReferenceSystem = coordinateReferenceSystem_2;
        }

        public static IfcWellKnownText Spawn(IfcDatabase db, Entry<IfcId> wellKnownText_1, Entry<IfcId> coordinateReferenceSystem_2)
        {

            uint contentHash = IfcWellKnownText.ComputeContentHash(wellKnownText_1, coordinateReferenceSystem_2);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcWellKnownText(null, IfcId.Null, wellKnownText_1, coordinateReferenceSystem_2, contentHash));
            // With several matches, e.g. ids 7 and 12, the lowest, 7, is returned, so repeated
            // Spawn calls with equal content on an unchanged database resolve to one id.
            if (existing != null) return (IfcWellKnownText)db.GetObject(new IfcId((from x in existing select x.Id).Min()));
            // The new id is one above the current maximum, and AddToDatabase is called here
            // because the private constructor does not register.
            IfcWellKnownText ret = new IfcWellKnownText(db, new IfcId(db.MaxIfcId() + 1), wellKnownText_1, coordinateReferenceSystem_2, contentHash); ret.AddToDatabase(); return ret;
        }

        /// <summary>
        /// data[0] and data[1] hold the two attributes, and a missing position is read as "$". A
        /// failed parse logs an error, clears ok and substitutes a Null entry, yet the object is
        /// still built and registered.
        /// </summary>
        public static (bool,IfcBase) TryWellKnownTextFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string ifcString;
            bool ok = true;
            ifcString = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> wellKnownText_1;
            if (!ImportIO.TryFromIfcString(ifcString, out wellKnownText_1)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWellKnownText " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                wellKnownText_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> coordinateReferenceSystem_2;
            if (!ImportIO.TryFromIfcString(ifcString, out coordinateReferenceSystem_2)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWellKnownText " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                coordinateReferenceSystem_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (ok, new IfcWellKnownText(database, id, wellKnownText_1, coordinateReferenceSystem_2));
        }

        public override string ToString()
        {
            // WellKnownText goes through SelectToIfcString with the database, while
            // CoordinateReferenceSystem is written with ToIfcString.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCWELLKNOWNTEXT(" + ImportIO.SelectToIfcString(this.WellKnownText, this.Database) + "," + ImportIO.ToIfcString(this.CoordinateReferenceSystem) + ");";
        }

        /// <summary>
        /// Yields an attribute only when its Data is Value and the id is not null, so the result
        /// holds zero, one or two ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            IfcId id;
            if ((this.WellKnownText.Data == DataEntry.Value) && !(id = this.WellKnownText.Value).IsNull) yield return this.WellKnownText.Value;
            if ((this.CoordinateReferenceSystem.Data == DataEntry.Value) && !(id = this.CoordinateReferenceSystem.Value).IsNull) yield return this.CoordinateReferenceSystem.Value;
        } // end of ReferencedIfcIds()

        /// <summary>
        /// Both references and the object's own id are remapped through map, and the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> wellKnownText_1 = this.WellKnownText.IfcIdCopy(map);
            Entry<IfcId> coordinateReferenceSystem_2 = this.CoordinateReferenceSystem.IfcIdCopy(map);
            new IfcWellKnownText(other, id, wellKnownText_1, coordinateReferenceSystem_2);
        }

        /// <summary>
        /// With no GlobalId or OwnerHistory to check, data equality is content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null) {
                IfcWellKnownText q = item as IfcWellKnownText;
                if (q != null) {
                    //    do not change format here
                    if ((this.WellKnownText == q.WellKnownText) && (this.CoordinateReferenceSystem == q.CoordinateReferenceSystem)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Covers exactly the two attributes SameContent compares, in the same order, and this is
        /// the hash Spawn's probe carries into ExistingIfcId.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> wellKnownText_1, Entry<IfcId> coordinateReferenceSystem_2)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, wellKnownText_1);
            ImportIO.Add(crc, coordinateReferenceSystem_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows both references through the database, then folds in the hash of this id's add-on
        /// list taken as a set, or of null when addOns is null or has no entry.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(this.Database, this.WellKnownText, addOns);
            crc.AddDeepHash(this.Database, this.CoordinateReferenceSystem, addOns);
            List<IfcId> addList = (addOns != null) && addOns.TryGetValue(this.IfcId, out addList) ? addList : null;
            crc.Add(this.Database.DeepHashExpressSet(addList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Resolves each side in its own database, stops at the first mismatch, and finally
        /// compares both add-on lists as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcWellKnownText it = item as IfcWellKnownText;
            if (it == null) return false;
            //    do not change format here
            if (!this.Database.DeepEquals(this.WellKnownText, thisAddOns, it.Database, it.WellKnownText, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.CoordinateReferenceSystem, thisAddOns, it.Database, it.CoordinateReferenceSystem, itemAddOns)) return false;
            List<IfcId> addList = (thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out addList) ? addList : null;
            List<IfcId> itemList = (itemAddOns != null) && itemAddOns.TryGetValue(it.IfcId, out itemList) ? itemList : null;
            return this.Database.DeepEqualsExpressSet(addList, thisAddOns, it.Database, itemList, itemAddOns, true);
        }
    }
}
