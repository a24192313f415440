/*
 * Represents an intersection curve whose three attributes (a 3D curve id, a collection of
 * associated geometry ids and a preferred-representation enum) are all passed to the base
 * surface-curve class. Spawn first looks for an existing entity with equal content and reuses it.
 * The parser and copy paths build through the public constructor, which calls AddToDatabase at
 * once. A CRC content hash, SameContent, DeepHash and DeepEquals give shallow and
 * reference-following comparison, and ToString writes the entity back as one IFC text line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcIntersectionCurve : IfcSurfaceCurve {

		public override IfcClassId ClassId() { return IfcClassId.IfcIntersectionCurve; }

        /// <summary>
        /// Computes the content hash from the three attributes, chains to the private constructor,
        /// then calls AddToDatabase, so every object built through this overload is placed into
        /// database as a side effect of construction.
        /// </summary>
        public IfcIntersectionCurve(IfcDatabase database, IfcId id,
                                    Entry<IfcId> curve3D_1,
                                    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2,
                                    Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
                : this(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3)) { AddToDatabase(); }

        /// <summary>
        /// Does not call AddToDatabase. This lets Spawn build a throwaway probe with a null
        /// database and IfcId.Null, and add the real instance itself once its id is chosen.
        /// </summary>
        private IfcIntersectionCurve(IfcDatabase database, IfcId id,
                                     Entry<IfcId> curve3D_1,
                                     Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2,
                                     Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3,
                                     uint contentHash)
                : base(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash) { }

        public static IfcIntersectionCurve Spawn(IfcDatabase db,
                                          Entry<IfcId> curve3D_1,
                                          Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2,
                                          Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3) {
            var hash = ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3);
            // The probe carries the same hash and attributes a real instance would, so it can be
            // matched against existing entities without being added anywhere.
            var idsToAdd = db.ExistingIfcId(new IfcIntersectionCurve(null, IfcId.Null, curve3D_1, associatedGeometry_2, masterRepresentation_3, hash));
            if (idsToAdd != null) {
                return (IfcIntersectionCurve)db.GetObject(new IfcId(idsToAdd.Select(x => x.Id).Min())); //Pick the one with the lowest id as the master, for consistency
            }
            // With no match, the new entity takes the id one above the current maximum, e.g. 41
            // when the largest id in db is 40, and is added explicitly because the private
            // constructor skips AddToDatabase.
            var toAdd = new IfcIntersectionCurve(db, new IfcId(db.MaxIfcId() + 1),
                                               curve3D_1,
                                               associatedGeometry_2,
                                               masterRepresentation_3,
                                               hash);
            toAdd.AddToDatabase();
            return toAdd;
        }

		/// <summary>
		/// Reads the attributes from positions 0 to 2 of data, and a missing position is read as
		/// the text "$". A failed attribute logs an error, sets ok to false and falls back to a
		/// Null entry, so an object is always returned and, through the public constructor, added
		/// to database even when ok is false.
		/// </summary>
		public static (bool, IfcBase) TryIntersectionCurveFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			bool ok = true;
			string st;
            Entry<IfcId> curve3D_1;
            st = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(st, out curve3D_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcIntersectionCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); curve3D_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2;
            st = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(st, out associatedGeometry_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcIntersectionCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + st); associatedGeometry_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3;
            st = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(st, out masterRepresentation_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcIntersectionCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPreferredSurfaceCurveRepresentation> from " + st); masterRepresentation_3 = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL); }

            return (ok, new IfcIntersectionCurve(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3));
		}

		/// <summary>
		/// Writes the attributes in the order the parser reads them.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCINTERSECTIONCURVE(" + ImportIO.ToIfcString(Curve3D) + "," + ImportIO.ToIfcString(AssociatedGeometry) + "," + ImportIO.ToIfcString(MasterRepresentation) + ");"; }

		public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps this entity's id and both id-bearing attributes through map and keeps the enum
		/// unchanged; constructing the copy is what adds it to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var newid = SharedExtensions.IfcIdCopy(IfcId, map);
			var curve3D_1_new = ImportExtensions.IfcIdCopy(Curve3D, map);
			var associatedGeometry_2_new = ImportExtensions.IfcIdCopy(AssociatedGeometry, map);
			var n = new IfcIntersectionCurve(other, newid, curve3D_1_new, associatedGeometry_2_new, MasterRepresentation);
		}

        /// <summary>
        /// Same as SameContent, because this entity has no GUID or owner history to compare in
        /// addition.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcIntersectionCurve other && Curve3D == other.Curve3D && ImportExtensions.ContentEquals(AssociatedGeometry, other.AssociatedGeometry) && MasterRepresentation == other.MasterRepresentation)
				return true;
			return false;
		}

        /// <summary>
        /// The enum is hashed as its presence flag byte plus, only when the entry holds a value,
        /// the value byte, so a Null entry adds one byte and a set entry two.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> curve3D_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3) {
            var crc = new Crc32();
            ImportIO.Add(crc, curve3D_1);
            ImportExtensions.Add(crc, associatedGeometry_2);
            crc.Add((byte)masterRepresentation_3.Data);
            if (masterRepresentation_3.Data == DataEntry.Value) {
                crc.Add((byte)masterRepresentation_3.Value);
            }
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no targets: this entity never attaches itself to another.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike ComputeContentHash, referenced ids are hashed through the entities they point to
        /// in Database, with addOns giving each entity's attached entities. The add-on list kept
        /// under this entity's own id, or null, is hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Curve3D, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, AssociatedGeometry, addOns);
            crc.Add((byte)MasterRepresentation.Data);
            if (MasterRepresentation.Data == DataEntry.Value) {
                crc.Add((byte)MasterRepresentation.Value);
            }
            var mra = (addOns != null && addOns.TryGetValue(IfcId, out var _mra)) ? _mra : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, mra, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same parts in the same order as DeepHash and stops at the first difference.
        /// Each side's add-ons are looked up under its own id in its own dictionary, so the two
        /// entities may differ in id and database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null)
                return false;
            if (!(item is IfcIntersectionCurve other))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Curve3D, thisAddOns, other.Database, other.Curve3D, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, AssociatedGeometry, thisAddOns, other.Database, other.AssociatedGeometry, itemAddOns))
                return false;
            if (MasterRepresentation != other.MasterRepresentation)
                return false;
            var mra = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _mra)) ? _mra : null;
            var omra = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _omra)) ? _omra : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, mra, thisAddOns, other.Database, omra, itemAddOns, true))
                return false;
            return true;
        }
    }
}
