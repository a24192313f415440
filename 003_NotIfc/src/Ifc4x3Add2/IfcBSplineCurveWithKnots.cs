/*
 * Represents a B-spline curve entity that adds knot multiplicities, knot values and a knot type to
 * IfcBSplineCurve, and keeps it in an IfcDatabase. Instances come from three paths: parsing a list
 * of attribute strings, Spawn, which reuses an entity with equal content, and AddCopyTo, which
 * rebuilds the entity in another database with remapped ids. A CRC32 content hash over all eight
 * attributes is handed to the base constructor and pairs with SameContent for finding duplicates.
 * DeepHash and DeepEquals widen that comparison through the control points and add-on lists.
 * ToString writes the entity back as one IFC-style line.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcBSplineCurveWithKnots : IfcBSplineCurve
    {
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value; when parsing fails the state is
        /// DataEntry.Null and the value is an empty collection or a NULL enum member.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> KnotMultiplicities;
        public readonly Entry<ReadOnlyCollection<double>> Knots;
        public readonly Entry<IfcKnotType> KnotSpec;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBSplineCurveWithKnots;
        }

        /// <summary>
        /// Computes the content hash, chains to the protected constructor, then registers itself,
        /// so every object built this way ends up in the given database.
        /// </summary>
        public IfcBSplineCurveWithKnots(IfcDatabase database,
                    IfcId id,
                    Entry<int> degree_1,
                    Entry<ReadOnlyCollection<IfcId>> controlPointsList_2,
                    Entry<IfcBSplineCurveForm> curveForm_3,
                    Entry<LOGICAL> closedCurve_4,
                    Entry<LOGICAL> selfIntersect_5,
                    Entry<ReadOnlyCollection<int>> knotMultiplicities_6,
                    Entry<ReadOnlyCollection<double>> knots_7,
                    Entry<IfcKnotType> knotSpec_8)
                    : this(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase, which lets Spawn build an
        /// unregistered probe with a null database.
        /// </summary>
        protected IfcBSplineCurveWithKnots(IfcDatabase database,
                    IfcId id,
                    Entry<int> degree_1,
                    Entry<ReadOnlyCollection<IfcId>> controlPointsList_2,
                    Entry<IfcBSplineCurveForm> curveForm_3,
                    Entry<LOGICAL> closedCurve_4,
                    Entry<LOGICAL> selfIntersect_5,
                    Entry<ReadOnlyCollection<int>> knotMultiplicities_6,
                    Entry<ReadOnlyCollection<double>> knots_7,
                    Entry<IfcKnotType> knotSpec_8,
                    uint contentHash)
                    : base(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, contentHash)
        {
            KnotMultiplicities = knotMultiplicities_6;
            Knots = knots_7;
            KnotSpec = knotSpec_8;
        }

        // Spawn existing if possible, a new according to input

        public static IfcBSplineCurveWithKnots Spawn(IfcDatabase db,
                            Entry<int> degree_1,
                            Entry<ReadOnlyCollection<IfcId>> controlPointsList_2,
                            Entry<IfcBSplineCurveForm> curveForm_3,
                            Entry<LOGICAL> closedCurve_4,
                            Entry<LOGICAL> selfIntersect_5,
                            Entry<ReadOnlyCollection<int>> knotMultiplicities_6,
                            Entry<ReadOnlyCollection<double>> knots_7,
                            Entry<IfcKnotType> knotSpec_8)
        {
            var h = ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8);
            // The probe has a null database and IfcId.Null and is never added; it only carries the
            // content and hash for the lookup.
            var existing = db.ExistingIfcId(new IfcBSplineCurveWithKnots(null, IfcId.Null, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, h));
            // When several entities match, the lowest id wins, so repeated calls return the same
            // object; matches 12 and 40 give entity 12.
            if (existing != null)
                return (IfcBSplineCurveWithKnots) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            else
            {
                // A new entity takes the next free id, for example 58 when MaxIfcId returns 57;
                // the protected constructor is used, so registration happens on the next line.
                var result = new IfcBSplineCurveWithKnots(db, new IfcId(db.MaxIfcId() + 1), degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, h);
                result.AddToDatabase();
                return result;
            }
        }

        /// <summary>
        /// Reads the eight attributes by position. A field that fails to parse is logged as an
        /// error, replaced with a Null entry and clears ok, but the object is still built.
        /// </summary>
        public static (bool, IfcBase) TryBSplineCurveWithKnotsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            string s;
            
            // A missing position is parsed as "$" instead of throwing; with only six strings,
            // Knots and KnotSpec are both read from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<int> degree_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s);
                degree_1 = new Entry<int>(DataEntry.Null, 0);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> controlPointsList_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                controlPointsList_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcBSplineCurveForm> curveForm_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBSplineCurveForm> from " + s);
                curveForm_3 = new Entry<IfcBSplineCurveForm>(DataEntry.Null, IfcBSplineCurveForm.NULL);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> closedCurve_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s);
                closedCurve_4 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> selfIntersect_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s);
                selfIntersect_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> knotMultiplicities_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
                knotMultiplicities_6 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> knots_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
                knots_7 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcKnotType> knotSpec_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcBSplineCurveWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcKnotType> from " + s);
                knotSpec_8 = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL);
            }
            // The public constructor is used, so the object is added to the database even when ok
            // is false.
            return (ok, new IfcBSplineCurveWithKnots(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8));
        }

        public override string ToString()
        {
            // Attributes are written in the same order the parser reads them, so the output can be
            // parsed back position by position.
            return ImportIO.ToIfcString(IfcId) + "= IFCBSPLINECURVEWITHKNOTS(" + 
					ImportIO.ToIfcString(Degree) + "," + 
					ImportIO.ToIfcString(ControlPointsList) + "," + 
					ImportIO.ToIfcString(CurveForm) + "," + 
					ImportIO.ToIfcString(ClosedCurve) + "," + 
					ImportIO.ToIfcString(SelfIntersect) + "," + 
					ImportIO.ToIfcString(KnotMultiplicities) + "," + 
					ImportIO.ToIfcString(Knots) + "," + 
					ImportIO.ToIfcString(KnotSpec) + 
					");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The three knot attributes hold only numbers and an enum, so they add no referenced
            // ids beyond those the base class reports.
            return base.ReferencedIfcIds();
        }

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Both this entity's id and its control point ids are translated through map; every
			// other attribute is passed through unchanged.
			var newThisIfcId = this.IfcId.IfcIdCopy(map);
			var controlPointsList_2 = ControlPointsList.IfcIdCopy(map);
			// Built with the public constructor, so the copy registers itself in other.
			new IfcBSplineCurveWithKnots(other, newThisIfcId, Degree, controlPointsList_2, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec);
		}
		
        public override bool SameData(IIfcBase item)
        {
            // Data equality is the same test as content equality for this type.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The ClassId test rejects a derived type that reports a different ClassId even though
            // the is test passes. Control points are compared as id lists, not by the points they
            // name.
            if (item is IfcBSplineCurveWithKnots other 
                    && IfcClassId.IfcBSplineCurveWithKnots == other.ClassId()
                    && Degree == other.Degree
                    && ControlPointsList.ContentEquals(other.ControlPointsList)
                    && CurveForm == other.CurveForm
                    && ClosedCurve == other.ClosedCurve
                    && SelfIntersect == other.SelfIntersect
                    && KnotMultiplicities.ContentEquals(other.KnotMultiplicities)
                    && Knots.ContentEquals(other.Knots)
                    && KnotSpec == other.KnotSpec
                )
                return true;
            return false;
        }

        /// <summary>
        /// Used when spawning existing IfcBSplineCurveWithKnots
        /// </summary>
        private static uint ComputeContentHash(
                Entry<int> degree_1,
                Entry<ReadOnlyCollection<IfcId>> controlPointsList_2,
                Entry<IfcBSplineCurveForm> curveForm_3,
                Entry<LOGICAL> closedCurve_4,
                Entry<LOGICAL> selfIntersect_5,
                Entry<ReadOnlyCollection<int>> knotMultiplicities_6,
                Entry<ReadOnlyCollection<double>> knots_7,
                Entry<IfcKnotType> knotSpec_8)
        {
            // Covers the same eight attributes SameContent compares, so equal content gives an
            // equal hash.
            var ie = new Crc32();
            ie.Add(degree_1);
            ie.Add(controlPointsList_2);
            // Enums are hashed as their state byte, plus the value byte only when the state is
            // Value, so unset entries hash alike whatever value they store.
            ie.Add((byte) curveForm_3.Data);
            if (curveForm_3.Data == DataEntry.Value)
                ie.Add((byte) curveForm_3.Value);
            ie.Add(closedCurve_4);
            ie.Add(selfIntersect_5);
            ie.Add(knotMultiplicities_6);
            ie.Add(knots_7);
            ie.Add((byte) knotSpec_8.Data);
            if (knotSpec_8.Data == DataEntry.Value)
                ie.Add((byte) knotSpec_8.Value);

            return ie.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity is not an add-on to any other entity.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the field order of ComputeContentHash, but control points go through AddDeepHash
        /// with the database instead of being hashed as ids, and the add-on list is hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var ie = new Crc32();
            ie.Add(Degree);
            
            ie.AddDeepHash(Database, ControlPointsList, addOns);
            ie.Add((byte) CurveForm.Data);
            if (CurveForm.Data == DataEntry.Value)
                ie.Add((byte) CurveForm.Value);
            ie.Add(ClosedCurve);
            ie.Add(SelfIntersect);
            ie.Add(KnotMultiplicities);
            ie.Add(Knots);
            ie.Add((byte) KnotSpec.Data);
            if (KnotSpec.Data == DataEntry.Value)
                ie.Add((byte) KnotSpec.Value);

            // A null addOns dictionary, or one without this id, yields a null list that is still
            // passed on to DeepHashExpressSet.
            var list = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            ie.Add(Database.DeepHashExpressSet(list, addOns, true));

            return ie.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order DeepHash hashes them and returns false at the first
        /// difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var other = item as IfcBSplineCurveWithKnots;
            if (other == null)
                return false;
            if (IfcClassId.IfcBSplineCurveWithKnots != other.ClassId())
                return false;
            if (Degree != other.Degree)
                return false;
            // Control points are compared through both databases, so the two curves may belong to
            // different databases.
            if (!Database.DeepEquals(ControlPointsList, thisAddOns, other.Database, other.ControlPointsList, itemAddOns))
                return false;
            if (CurveForm != other.CurveForm)
                return false;
            if (ClosedCurve != other.ClosedCurve)
                return false;
            if (SelfIntersect != other.SelfIntersect)
                return false;
            if (!KnotMultiplicities.ContentEquals(other.KnotMultiplicities))
                return false;
            if (!Knots.ContentEquals(other.Knots))
                return false;
            if (KnotSpec != other.KnotSpec)
                return false;

            // Each side looks up its own add-on list under its own id in its own dictionary; a
            // missing dictionary or key gives null.
            var list = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list1) ? list1 : null;
            var otherList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var list2) ? list2 : null;
            return Database.DeepEqualsExpressSet(list, thisAddOns, other.Database, otherList, itemAddOns, true);
        }
    }
}
