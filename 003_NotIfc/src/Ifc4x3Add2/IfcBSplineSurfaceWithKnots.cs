/*
 * Represents one B-spline surface with explicit knots in an in-memory IFC model, adding the
 * multiplicity lists, knot lists and knot type to the inherited degree, control point and form
 * attributes. Instances are created by parsing a list of attribute strings, by Spawn (which reuses
 * an equal existing instance), or by copying into another database. A content hash is computed
 * from all twelve attributes before the base constructor runs and is handed to it. Equality comes
 * in two forms: shallow (control points compared as ids) and deep (control points compared through
 * the objects they reference, plus any add-on sets).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Concurrent;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Adds five attributes to the inherited ones, each wrapped in an Entry whose Data part tells a
    /// null entry from a set value; the field order matches the attribute order read and written by
    /// the STEP methods below.
    /// </summary>
    public class IfcBSplineSurfaceWithKnots : IfcBSplineSurface
    {
        ///<summary><para>These are the number of times each unique knot value in the vKnots are repeated in the knot vector resulting from U knots, these values can be calculated according to the following formula:</para>
        ///<code>KnotMultiplicity = KnotMultiplicity + 2</code>
        ///<para>For Bezier and polyline surface forms KnotMultiplicities default to 2 for the first and last knot each and 1 otherwise. For uniform surface forms the multiplicity values will default to 1.;</para></summary>
        public readonly Entry<ReadOnlyCollection<int>> UMultiplicities;
        ///<summary><para>These are the number of times each unique knot value in the vKnots are repeated in the knot vector resulting from U knots, these values can be calculated according to the following formula:</para>
        ///<code>KnotMultiplicity = KnotMultiplicity + 2</code>
        ///<para>For Bezier and polyline surface forms KnotMultiplicities default to 2 for the first and last knot each and 1 otherwise. For uniform surface forms the multiplicity values will default to 1.;</para></summary>
        public readonly Entry<ReadOnlyCollection<int>> VMultiplicities;
        ///<summary><para>U-Knot list contains the list of ordered parameter values that constitute the nonrational basis functions with respect to the U Parameter direction, see Eq 3.2.3-3 in STEP Part 45. Normally the first and last knot values are repeated "degree + 1"-times. The actual multiplicities of the knots will be determined by KnotMultiplicities.;</para></summary>
        public readonly Entry<ReadOnlyCollection<double>> UKnots;
        ///<summary><para>V knot list contains the list of ordered parameter values that constitute the nonrational basis functions with respect to the V Parameter direction, see Eq 3.2.3-4 in STEP Part 45. Normally the first and last knot values are repeated "degree + 1"-times . The actual multiplicities of the knots will be determined by KnotMultiplicities.;</para></summary>
        public readonly Entry<ReadOnlyCollection<double>> VKnots;
        ///<summary><para>Knot Type indicates information on the type of knot distribution used in generation of the spline, non-uniform piecewise is used as default.;</para></summary>
        public readonly Entry<IfcKnotType> KnotSpec;
        /// <summary>
        /// SameContent and DeepEquals check this value on the other object, so a derived type that
        /// returns a different id never compares equal to this type.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBSplineSurfaceWithKnots;
        }
        /// <summary>
        /// The public constructor registers the new object itself through AddToDatabase; code that
        /// must not register, such as the lookup probe in Spawn, uses the protected constructor
        /// instead.
        /// </summary>
        public IfcBSplineSurfaceWithKnots(IfcDatabase database, IfcId id, Entry<Int32> uDegree_1, Entry<Int32> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<Int32>> uMultiplicities_8, Entry<ReadOnlyCollection<Int32>> vMultiplicities_9, Entry<ReadOnlyCollection<Double>> uKnots_10, Entry<ReadOnlyCollection<Double>> vKnots_11, Entry<IfcKnotType> knotSpec_12)
            : this(database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, ComputeContentHash(uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash so Spawn can compute it once and use it for both the probe
        /// object and the new object; unlike the public constructor, it makes no AddToDatabase
        /// call.
        /// </summary>
        protected IfcBSplineSurfaceWithKnots(IfcDatabase database, IfcId id, Entry<Int32> uDegree_1, Entry<Int32> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<Int32>> uMultiplicities_8, Entry<ReadOnlyCollection<Int32>> vMultiplicities_9, Entry<ReadOnlyCollection<Double>> uKnots_10, Entry<ReadOnlyCollection<Double>> vKnots_11, Entry<IfcKnotType> knotSpec_12, UInt32 contentHash)
            : base(database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, contentHash)
        {
            UMultiplicities = uMultiplicities_8;
            VMultiplicities = vMultiplicities_9;
            UKnots = uKnots_10;
            VKnots = vKnots_11;
            KnotSpec = knotSpec_12;
        }

        /// <summary>
        /// Returns an existing <see cref="IfcBSplineSurfaceWithKnots"/> with the given parameters if one exists.<br/>
        /// Or makes a new one, e.g. with new ID or missing default values, and returns it.
        /// </summary>
        public static IfcBSplineSurfaceWithKnots Spawn(IfcDatabase db, Entry<Int32> uDegree_1, Entry<Int32> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<Int32>> uMultiplicities_8, Entry<ReadOnlyCollection<Int32>> vMultiplicities_9, Entry<ReadOnlyCollection<Double>> uKnots_10, Entry<ReadOnlyCollection<Double>> vKnots_11, Entry<IfcKnotType> knotSpec_12)
        {
            // The hash covers all twelve attributes, so the probe built on the next line carries
            // the same hash a stored equal object would have.
            UInt32 c = ComputeContentHash(uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12);
            // A throwaway instance with a null database and IfcId.Null is built only to ask the
            // database which existing objects match; this overload does not call AddToDatabase
            // itself.
            var existingIds = db.ExistingIfcId(new IfcBSplineSurfaceWithKnots(null, IfcId.Null, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, c));
            if (existingIds != null)
                return (IfcBSplineSurfaceWithKnots)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            // The new id is one above the current maximum. For example, a database whose highest
            // id is 41 gives the new surface id 42.
            var newOne = new IfcBSplineSurfaceWithKnots(db, new IfcId(db.MaxIfcId() + 1), uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, c);
            // This overload does not register the object by itself, so the explicit call here is
            // what adds the new surface to the database.
            newOne.AddToDatabase();
            return newOne;
        }


        /// <summary>
        /// Parses ReadOnlyCollection&lt;IfcId&gt; data strings, adds constructed IfcBSplineSurfaceWithKnots to the <paramref name="database"/>.
        /// </summary>
        public static (Boolean, IfcBase) TryBSplineSurfaceWithKnotsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<String> data)
        {
            // Positions 0 to 11 of data map to attributes 1 to 12 in declaration order; any
            // entries past index 11 are ignored.
            String s;
            Boolean ok = true;
            // A missing position is read as "$", the STEP unset marker. For example, a list of
            // only 9 strings leaves uKnots, vKnots and knotSpec to be parsed from "$".
            s = (0 < data.Count) ? data[0] : "$";
            // Each failed parse sets ok to false, logs an error naming the instance, and
            // substitutes a null Entry with a neutral default value. Parsing then goes on with the
            // next attribute, so one bad field does not stop the others from being read.
            if(!ImportIO.TryFromIfcString(s, out Entry<int> uDegree_1)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {s}"); uDegree_1 = new Entry<int>(DataEntry.Null, 0); }
            s = (1 < data.Count) ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<int> vDegree_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {s}"); vDegree_2 = new Entry<int>(DataEntry.Null, 0); }
            s = (2 < data.Count) ? data[2] : "$";
            // The fallback for the nested list is a shared empty collection of id collections,
            // which keeps later hashing and comparison code from meeting a null collection.
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> from {s}"); controlPointsList_3 = new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Null, ImportIO.EmptyIfcIdCollectionCollection); }
            s = (3 < data.Count) ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcBSplineSurfaceForm> surfaceForm_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcBSplineSurfaceForm> from {s}"); surfaceForm_4 = new Entry<IfcBSplineSurfaceForm>(DataEntry.Null, IfcBSplineSurfaceForm.NULL); }
            s = (4 < data.Count) ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> uClosed_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {s}"); uClosed_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            s = (5 < data.Count) ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> vClosed_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {s}"); vClosed_6 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            s = (6 < data.Count) ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> selfIntersect_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {s}"); selfIntersect_7 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            s = (7 < data.Count) ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> uMultiplicities_8)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {s}"); uMultiplicities_8 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
            s = (8 < data.Count) ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> vMultiplicities_9)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {s}"); vMultiplicities_9 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
            s = (9 < data.Count) ? data[9] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> uKnots_10)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<double>> from {s}"); uKnots_10 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
            s = (10 < data.Count) ? data[10] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> vKnots_11)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<double>> from {s}"); vKnots_11 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
            s = (11 < data.Count) ? data[11] : "$";
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcKnotType> knotSpec_12)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcBSplineSurfaceWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcKnotType> from {s}"); knotSpec_12 = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL); }
            // The object is built and registered through the public constructor even when ok is
            // false, so callers get a partly null instance plus the flag and must decide what to
            // do with it.
            return (ok, new IfcBSplineSurfaceWithKnots(database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12));
        }
        /// <summary>
        /// Writes the instance as a STEP data line, "#id= IFCBSPLINESURFACEWITHKNOTS(...);", with
        /// the twelve attributes in the same order the parser reads them.
        /// </summary>
        public override String ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCBSPLINESURFACEWITHKNOTS({ImportIO.ToIfcString(UDegree)},{ImportIO.ToIfcString(VDegree)},{ImportIO.ToIfcString(ControlPointsList)},{ImportIO.ToIfcString(SurfaceForm)},{ImportIO.ToIfcString(UClosed)},{ImportIO.ToIfcString(VClosed)},{ImportIO.ToIfcString(SelfIntersect)},{ImportIO.ToIfcString(UMultiplicities)},{ImportIO.ToIfcString(VMultiplicities)},{ImportIO.ToIfcString(UKnots)},{ImportIO.ToIfcString(VKnots)},{ImportIO.ToIfcString(KnotSpec)});";
        }

        /// <summary>
        /// Only the control point list holds references; the five attributes added here are plain
        /// numbers and an enum, so the inherited list is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Rebuilds this surface in another database. The surface's own id and every control point
        /// id are translated through map; the other eleven attribute values are passed on
        /// unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3 = ImportExtensions.IfcIdCopy(ControlPointsList, map);
            // The public constructor is used, so the copy registers itself in other; the result
            // needs no further handling.
            new IfcBSplineSurfaceWithKnots(other, id, UDegree, VDegree, controlPointsList_3, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec);
        }

        /// <summary>
        /// For this type, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares attribute by attribute and stops at the first difference. Control points are
        /// compared by their ids, not by the points they refer to, so two surfaces over equal but
        /// separately stored points are not equal here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            IfcBSplineSurfaceWithKnots i = item as IfcBSplineSurfaceWithKnots;
            if (i == null) { return false; }
            // Rejects objects of derived types, which would pass the cast above but report a
            // different class id.
            if (IfcClassId.IfcBSplineSurfaceWithKnots != i.ClassId()) { return false; }
            if (UDegree != i.UDegree) { return false; }
            if (VDegree != i.VDegree) { return false; }
            if (!ControlPointsList.ContentEquals(i.ControlPointsList)) { return false; }
            if (SurfaceForm != i.SurfaceForm) { return false; }
            if (UClosed != i.UClosed) { return false; }
            if (VClosed != i.VClosed) { return false; }
            if (SelfIntersect != i.SelfIntersect) { return false; }
            if (!UMultiplicities.ContentEquals(i.UMultiplicities)) { return false; }
            if (!VMultiplicities.ContentEquals(i.VMultiplicities)) { return false; }
            if (!UKnots.ContentEquals(i.UKnots)) { return false; }
            if (!VKnots.ContentEquals(i.VKnots)) { return false; }
            if (KnotSpec != i.KnotSpec) { return false; }
            return true;
        }

        /// <summary>
        /// Feeds every attribute into a CRC32 in declaration order. The order matters: swapping two
        /// lines changes every hash, so stored hashes would no longer match newly computed ones.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<Int32> uDegree_1, Entry<Int32> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<Int32>> uMultiplicities_8, Entry<ReadOnlyCollection<Int32>> vMultiplicities_9, Entry<ReadOnlyCollection<Double>> uKnots_10, Entry<ReadOnlyCollection<Double>> vKnots_11, Entry<IfcKnotType> knotSpec_12)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            ImportIO.Add(c, uDegree_1);
            ImportIO.Add(c, vDegree_2);
            ImportExtensions.Add(c, controlPointsList_3);
            // Enum attributes add the Data state byte first and the value byte only when a value
            // is present. A null knot type therefore hashes differently from any set knot type,
            // instead of colliding with the enum's first value.
            c.Add((byte)surfaceForm_4.Data);
            if(surfaceForm_4.Data == DataEntry.Value) { c.Add((byte)surfaceForm_4.Value); }
            ImportIO.Add(c, uClosed_5);
            ImportIO.Add(c, vClosed_6);
            ImportIO.Add(c, selfIntersect_7);
            ImportExtensions.Add(c, uMultiplicities_8);
            ImportExtensions.Add(c, vMultiplicities_9);
            ImportExtensions.Add(c, uKnots_10);
            ImportExtensions.Add(c, vKnots_11);
            c.Add((byte)knotSpec_12.Data);
            if(knotSpec_12.Data == DataEntry.Value) { c.Add((byte)knotSpec_12.Value); }
            return c.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this entity is never recorded as an add-on of another
        /// object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash, except that the control points are hashed through the
        /// objects they reference in the database, so copies in different databases with different
        /// ids can still give equal hashes.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            ImportIO.Add(c, UDegree);
            ImportIO.Add(c, VDegree);
            // The cast assumes the owning database is an IfcDataStorage; a database of another
            // type throws at this point.
            ImportDeepComparison.AddDeepHash(c, (IfcDataStorage)Database, ControlPointsList, addOns);
            c.Add((byte)SurfaceForm.Data);
            if(SurfaceForm.Data == DataEntry.Value) { c.Add((byte)SurfaceForm.Value); }
            ImportIO.Add(c, UClosed);
            ImportIO.Add(c, VClosed);
            ImportIO.Add(c, SelfIntersect);
            ImportExtensions.Add(c, UMultiplicities);
            ImportExtensions.Add(c, VMultiplicities);
            ImportExtensions.Add(c, UKnots);
            ImportExtensions.Add(c, VKnots);
            c.Add((byte)KnotSpec.Data);
            if(KnotSpec.Data == DataEntry.Value) { c.Add((byte)KnotSpec.Value); }

            // Looks up the add-on objects registered under this surface's id; a missing map or a
            // missing key gives null, and that null is still passed on and folded into the hash.
            List<IfcId> addOnList, addOnSetValue = addOns != null && addOns.TryGetValue(IfcId, out addOnList) ? addOnList : null;
            // The add-on set's hash is added last, so surfaces with equal attributes but different
            // add-ons hash differently.
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnSetValue, addOns, true));

            return c.Inverse;
        }


        /// <summary>
        /// Follows SameContent, but resolves the control points through each object's own database
        /// and then compares add-on sets. This is what lets objects from two databases with
        /// unrelated id numbering compare equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            IfcBSplineSurfaceWithKnots i = item as IfcBSplineSurfaceWithKnots;
            if (i == null) { return false; }
            if (IfcClassId.IfcBSplineSurfaceWithKnots != i.ClassId()) { return false; }
            if (UDegree != i.UDegree) { return false; }
            if (VDegree != i.VDegree) { return false; }
            // Each side resolves its control point ids in its own database with its own add-on
            // map, so the two lists of ids need not match numerically.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ControlPointsList, thisAddOns, (IfcDataStorage)i.Database, i.ControlPointsList, itemAddOns)) { return false; }
            if (SurfaceForm != i.SurfaceForm) { return false; }
            if (UClosed != i.UClosed) { return false; }
            if (VClosed != i.VClosed) { return false; }
            if (SelfIntersect != i.SelfIntersect) { return false; }
            if (!UMultiplicities.ContentEquals(i.UMultiplicities)) { return false; }
            if (!VMultiplicities.ContentEquals(i.VMultiplicities)) { return false; }
            if (!UKnots.ContentEquals(i.UKnots)) { return false; }
            if (!VKnots.ContentEquals(i.VKnots)) { return false; }
            if (KnotSpec != i.KnotSpec) { return false; }

            // Each side's add-on list is looked up under its own id in its own map. A side with no
            // entry passes null, and the final set comparison decides whether that matches the
            // other side.
            List<IfcId> addOnList, addOnSetValue = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOnList) ? addOnList : null;
            List<IfcId> iAddOnList, iAddOnSetValue = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out iAddOnList) ? iAddOnList : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnSetValue, thisAddOns, i.Database, iAddOnSetValue, itemAddOns, true)) { return false; }

            return true;
        }


    }
}
