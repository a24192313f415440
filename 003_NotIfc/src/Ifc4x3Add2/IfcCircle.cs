/*
 * Models a circle entity, a position reference plus a radius, held in an IfcDatabase, and covers
 * parsing it from string fields, writing it back as an IFCCIRCLE record, copying it into another
 * database and comparing it. Every construction path computes a CRC content hash of the two fields
 * and hands it to the base constructor. The public constructor then registers the object, while
 * Spawn first asks the database about an unregistered probe and reuses the lowest-id object it
 * reports. SameContent compares the field values directly, whereas DeepHash and DeepEquals follow
 * the position reference and include this object's add-on list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    // Type = ENTITY
    public sealed class IfcCircle : IfcConic
    {
        /// <summary>
        /// Entry pairs a DataEntry state with the value, so a radius that failed to parse is kept
        /// as a Null entry holding 0 rather than as a real zero.
        /// </summary>
        public readonly Entry<double> Radius;
        
        public override IfcClassId ClassId() {
            return IfcClassId.IfcCircle;
        }
        
        /// <summary>
        /// Registers the object under the caller's id at once; the parser and AddCopyTo rely on
        /// this, so they must not call AddToDatabase again.
        /// </summary>
        public IfcCircle(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2)
            : this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2)) {
            AddToDatabase();
        }
        
        /// <summary>
        /// Does not register, which lets Spawn build a lookup probe with a null database and
        /// IfcId.Null and reuse one precomputed hash for both probe and result.
        /// </summary>
        private IfcCircle(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2, uint contentHash)
                 : base(database, id, position_1, contentHash) {
            Radius = radius_2;
        }
        
        public static IfcCircle Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> radius_2) {
            uint crc = ComputeContentHash(position_1, radius_2);
            // The probe is never added to the database; a null result means the database reported
            // no existing object for it.
            var existing = db.ExistingIfcId(new IfcCircle(null, IfcId.Null, position_1, radius_2, crc));
            // When several ids are reported, the smallest wins, so the choice does not depend on
            // the order of the returned set.
            if (existing != null) 
                return (IfcCircle)db.GetObject(new IfcId(
                    existing.Select(x => x.Id).Min()));
            // A new id is one past the database's current maximum; for example, a maximum of 41
            // gives 42.
            var item = new IfcCircle(db, new IfcId(db.MaxIfcId() + 1), position_1, radius_2, crc);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Fields are read by position, and a missing one is read as "$". A field that fails to
        /// parse is logged, replaced by a Null entry and clears the returned flag. The object is
        /// still built and registered under the given id.
        /// </summary>
        public static (bool, IfcBase) TryCircleFromIfcString(IfcDatabase database, IfcId id, QGuid gid, List<string> data) {
            bool all = true;
            string item = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> arg_0;
            // Position is parsed as a select, so the database is passed along with the text.
            if (!ImportIO.TrySelectFromIfcString(item, database, out arg_0)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + item);
                arg_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 1 ? data[1] : "$";
            Entry<double> arg_1;
            if (!ImportIO.TryFromIfcString(item, out arg_1)) {
                all = false;
                Messages.Handle(Messages.Type.Error, "IfcCircle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                arg_1 = new Entry<double>(DataEntry.Null, 0);
            }
            return (all, new IfcCircle(database, id, arg_0, arg_1));
        }
        
        /// <summary>
        /// Writes the id, then "= IFCCIRCLE(", the position through the select writer and the
        /// radius, in the same order that the parser reads them.
        /// </summary>
        public override string ToString() {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCCIRCLE(" + ImportIO.SelectToIfcString(Position, Database) + ","
                + ImportIO.ToIfcString(Radius) + ");";
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// The id and position are remapped through map, and the radius is reused as is. The public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId new_IfcId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> new_Position = Position.IfcIdCopy(map);
            new IfcCircle(other, new_IfcId, new_Position, Radius);
        }

        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        /// <summary>
        /// The `is` test already fixes the exact type because the class is sealed, so only the two
        /// fields need comparing.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcCircle obj)
                return
                    true
                    && Position == obj.Position
                    && Radius == obj.Radius
                    ;
            return false;
        }

        /// <summary>
        /// Position is hashed before radius; the result goes to the base constructor as the content
        /// hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> radius_2) {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, position_1);
            ImportIO.Add(crc, radius_2);
            return crc.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Position is hashed through the object it refers to rather than its raw id. The add-on
        /// list for this id is null when addOns is null or has no entry for it.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
            ImportIO.Add(crc, Radius);
            var selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var tmp_1)) ? tmp_1 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks follow the same field order as DeepHash and stop at the first difference. Each
        /// add-on list is looked up in its own dictionary by its own object's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcCircle obj)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, obj.Database, obj.Position, itemAddOns))
                return false;
            if (Radius != obj.Radius)
                return false;
            var selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp_1)) ? tmp_1 : null;
            var itemAddOnsItem = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var tmp_2)) ? tmp_2 : null;
            return (SharedDeepComparison.DeepEqualsExpressSet(
                Database, selfAddOns, thisAddOns,
                obj.Database, itemAddOnsItem, itemAddOns, true
            ));
        }

    }
}
