/*
 * Models a B-spline surface with knots: the base surface attributes (two degrees, a control point
 * grid, form, closure and self-intersection flags) plus U and V multiplicities, U and V knot
 * values and a knot type. Instances come from parsing a list of attribute strings, from Spawn, or
 * from copying into another database. A CRC32 content hash over all twelve attributes is computed
 * once per build and passed to the protected constructor. ExistingIfcId uses it to find candidate
 * duplicates. SameContent and DeepEquals then compare field by field, and DeepHash and DeepEquals
 * also fold in the add-on ids that the add-on dictionaries list under this entity's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;
namespace NotIfc.Ifc4
{
    public class IfcBSplineSurfaceWithKnots : IfcBSplineSurface
    {
        /// <summary>
        /// Extra attributes beyond the base surface. Each is an Entry, so it carries a DataEntry
        /// state (Null or Value) alongside its collection or enum, and a Null entry still holds a
        /// placeholder value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> UMultiplicities;
        public readonly Entry<ReadOnlyCollection<int>> VMultiplicities;
        public readonly Entry<ReadOnlyCollection<double>> UKnots;
        public readonly Entry<ReadOnlyCollection<double>> VKnots;
        public readonly Entry<IfcKnotType> KnotSpec;
        public override IfcClassId ClassId() => IfcClassId.IfcBSplineSurfaceWithKnots;
        
        /// <summary>
        /// Computes the content hash, chains to the protected constructor, then calls
        /// AddToDatabase, so every object made through this constructor is registered in the given
        /// database. The parser and AddCopyTo depend on this.
        /// </summary>
        public IfcBSplineSurfaceWithKnots(IfcDatabase database, IfcId id, Entry<int> uDegree_1, Entry<int> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<int>> uMultiplicities_8, Entry<ReadOnlyCollection<int>> vMultiplicities_9, Entry<ReadOnlyCollection<double>> uKnots_10, Entry<ReadOnlyCollection<double>> vKnots_11, Entry<IfcKnotType> knotSpec_12)
        : this(database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, ComputeContentHash(uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12)) { AddToDatabase(); }
        
        /// <summary>
        /// Does not register the object. Spawn and SpawnDeepCopyTo use it with a null database and
        /// IfcId.Null to build a probe for lookup. They use it again for the real object and then
        /// call AddToDatabase themselves once the id is assigned.
        /// </summary>
        protected IfcBSplineSurfaceWithKnots(IfcDatabase database, IfcId id, Entry<int> uDegree_1, Entry<int> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<int>> uMultiplicities_8, Entry<ReadOnlyCollection<int>> vMultiplicities_9, Entry<ReadOnlyCollection<double>> uKnots_10, Entry<ReadOnlyCollection<double>> vKnots_11, Entry<IfcKnotType> knotSpec_12, uint contentHash)
        : base(database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, contentHash)
        {
            UMultiplicities = uMultiplicities_8;
            VMultiplicities = vMultiplicities_9;
            UKnots = uKnots_10;
            VKnots = vKnots_11;
            KnotSpec = knotSpec_12;
        }
        
        public static IfcBSplineSurfaceWithKnots Spawn(IfcDatabase db, Entry<int> uDegree_1, Entry<int> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<int>> uMultiplicities_8, Entry<ReadOnlyCollection<int>> vMultiplicities_9, Entry<ReadOnlyCollection<double>> uKnots_10, Entry<ReadOnlyCollection<double>> vKnots_11, Entry<IfcKnotType> knotSpec_12)
        {
            // The hash is computed once and reused for both the probe and any new object, so the
            // two always agree.
            uint hash = ComputeContentHash(uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12);
            // The probe lives only for this lookup and is never added to a database.
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcBSplineSurfaceWithKnots(null, IfcId.Null, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, hash));
            // A non-null result counts as a match, and the lowest numeric id is returned. For
            // example, if matches 12 and 7 come back, the object with id 7 is returned and nothing
            // new is created.
            if (ids != null) { return (IfcBSplineSurfaceWithKnots) db.GetObject(new IfcId(ids.Select(x => x.Id).Min())); }
            
            // The new id is one past the database's current maximum. For example, a maximum of 41
            // gives 42.
            IfcBSplineSurfaceWithKnots n = new IfcBSplineSurfaceWithKnots(db, new IfcId(db.MaxIfcId() + 1), uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, hash);
            n.AddToDatabase();
            return n;
        }
        
        /// <summary>
        /// Positions 0 to 11 of data map to the twelve attributes in declaration order, and any
        /// items past 11 are ignored. On a failed parse the method logs an error naming the entity
        /// id and the offending text, substitutes a Null entry, and moves on. This way every bad
        /// attribute is reported in one pass and an object is always returned, with the flag false
        /// if any attribute failed.
        /// </summary>
        public static (bool, IfcBase) TryBSplineSurfaceWithKnotsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool parseSuccess = true;
            // A short list behaves as if the missing trailing attributes were written as $.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<int> uDegree_1)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s); uDegree_1 = new Entry<int>(DataEntry.Null, 0); }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<int> vDegree_2)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s); vDegree_2 = new Entry<int>(DataEntry.Null, 0); }
            s = 2 < data.Count ? data[2] : "$";
            // Collection fallbacks reuse the shared empty collections from ImportIO instead of
            // null, so later hashing and comparison see an empty Null entry.
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> from " + s); controlPointsList_3 = new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Null, ImportIO.EmptyIfcIdCollectionCollection); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcBSplineSurfaceForm> surfaceForm_4)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBSplineSurfaceForm> from " + s); surfaceForm_4 = new Entry<IfcBSplineSurfaceForm>(DataEntry.Null, IfcBSplineSurfaceForm.NULL); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> uClosed_5)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s); uClosed_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> vClosed_6)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s); vClosed_6 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<LOGICAL> selfIntersect_7)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + s); selfIntersect_7 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> uMultiplicities_8)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s); uMultiplicities_8 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> vMultiplicities_9)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s); vMultiplicities_9 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> uKnots_10)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s); uKnots_10 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> vKnots_11)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s); vKnots_11 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
            s = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcKnotType> knotSpec_12)) { parseSuccess = false; Messages.Handle(Messages.Type.Error, "IfcBSplineSurfaceWithKnots " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcKnotType> from " + s); knotSpec_12 = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL); }
            // Goes through the public constructor, so the object is added to the database even
            // when parseSuccess is false.
            return (parseSuccess, new IfcBSplineSurfaceWithKnots(database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12));
        }
        
        /// <summary>
        /// Writes the id and all twelve attributes, base ones first, in the same order the parser
        /// reads them, each formatted by ImportIO.ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCBSPLINESURFACEWITHKNOTS(" + ImportIO.ToIfcString(UDegree) + "," + ImportIO.ToIfcString(VDegree) + "," + ImportIO.ToIfcString(ControlPointsList) + "," + ImportIO.ToIfcString(SurfaceForm) + "," + ImportIO.ToIfcString(UClosed) + "," + ImportIO.ToIfcString(VClosed) + "," + ImportIO.ToIfcString(SelfIntersect) + "," + ImportIO.ToIfcString(UMultiplicities) + "," + ImportIO.ToIfcString(VMultiplicities) + "," + ImportIO.ToIfcString(UKnots) + "," + ImportIO.ToIfcString(VKnots) + "," + ImportIO.ToIfcString(KnotSpec) + ");";
        }
        
        /// <summary>
        /// Only the control point grid from the base holds ids. Multiplicities, knots and knot type
        /// are plain values, so nothing is added here.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The id and the control point ids are translated through map. Every other attribute
            // is copied as it stands because it holds no ids.
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3 = ControlPointsList.IfcIdCopy(map);
            // The result is discarded because the public constructor already registers the copy in
            // other.
            _ = new IfcBSplineSurfaceWithKnots(other, newId, UDegree, VDegree, controlPointsList_3, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec);
        }
        
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Entities already in map are skipped, so an entity reached along several paths is
            // copied only once.
            if (!map.ContainsKey(IfcId))
            {
                // Control points are spawned into target first. The hash and the probe are then
                // built from target ids, which is what target.ExistingIfcId must compare against.
                Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3 = ControlPointsList.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint hash = ComputeContentHash(UDegree, VDegree, controlPointsList_3, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec);
                IEnumerable<IfcId> ids = target.ExistingIfcId(new IfcBSplineSurfaceWithKnots(null, IfcId.Null, UDegree, VDegree, controlPointsList_3, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec, hash));
                if (ids != null)
                {
                    // Candidates are tried in ascending id order and the first deep-equal one is
                    // reused. A hash match alone is not enough.
                    foreach (IfcId idc in ids.OrderBy(x => x.Id))
                    {
                        IfcBSplineSurfaceWithKnots candidate = (IfcBSplineSurfaceWithKnots) target.GetObject(idc);
                        // The deep comparison looks at the referenced control point content and
                        // the add-on sets on both sides, not just the stored values.
                        if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(this.IfcId, idc);
                            return;
                        }
                    }
                }
                // No equal candidate exists, so a new object is created with the next free id in
                // target.
                IfcBSplineSurfaceWithKnots n = new IfcBSplineSurfaceWithKnots(target, new IfcId(target.MaxIfcId() + 1), UDegree, VDegree, controlPointsList_3, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec, hash);
                n.AddToDatabase();
                map.Add(this.IfcId, n.IfcId);
                // Add-ons are carried over only when a new object is created. When a candidate is
                // reused, the method returns before this point. Add-on ids that do not resolve in
                // the source database are filtered out.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    // Each add-on from the source database is spawned into target and hooked onto
                    // the new object's id.
                    foreach (IfcBase ab in from id in addOns select Database.GetObject(id) into x where x != null select x)
                    {
                        ab.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
                    }
                }
            }
        }
        
        /// <summary>
        /// Left empty, matching AddOnTo, which reports this entity as an add-on to nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// For this type, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            // The ClassId check rejects a subclass that passes the is test but reports a different
            // class. Control points are compared with ContentEquals on the stored entry, whereas
            // DeepEquals resolves them through ImportDeepComparison across both databases.
            if (item != null && item is IfcBSplineSurfaceWithKnots ifcItem && IfcClassId.IfcBSplineSurfaceWithKnots == ifcItem.ClassId() && UDegree == ifcItem.UDegree && VDegree == ifcItem.VDegree && ControlPointsList.ContentEquals(ifcItem.ControlPointsList) && SurfaceForm == ifcItem.SurfaceForm && UClosed == ifcItem.UClosed && VClosed == ifcItem.VClosed && SelfIntersect == ifcItem.SelfIntersect && UMultiplicities.ContentEquals(ifcItem.UMultiplicities) && VMultiplicities.ContentEquals(ifcItem.VMultiplicities) && UKnots.ContentEquals(ifcItem.UKnots) && VKnots.ContentEquals(ifcItem.VKnots) && KnotSpec == ifcItem.KnotSpec)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Attributes go into the CRC in declaration order, so reordering them or changing the set
        /// changes every hash. Equal content only finds its duplicates if both sides are hashed by
        /// this same function.
        /// </summary>
        static private uint ComputeContentHash(Entry<int> uDegree_1, Entry<int> vDegree_2, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, Entry<IfcBSplineSurfaceForm> surfaceForm_4, Entry<LOGICAL> uClosed_5, Entry<LOGICAL> vClosed_6, Entry<LOGICAL> selfIntersect_7, Entry<ReadOnlyCollection<int>> uMultiplicities_8, Entry<ReadOnlyCollection<int>> vMultiplicities_9, Entry<ReadOnlyCollection<double>> uKnots_10, Entry<ReadOnlyCollection<double>> vKnots_11, Entry<IfcKnotType> knotSpec_12)
        {
            Crc32 c = new Crc32();
            c.Add(uDegree_1);
            c.Add(vDegree_2);
            c.Add(controlPointsList_3);
            // Enum attributes are hashed by hand as the DataEntry byte, followed by the value byte
            // only when the state is Value. Null entries therefore hash the same whatever
            // placeholder they hold.
            c.Add((byte) surfaceForm_4.Data);
            if (surfaceForm_4.Data == DataEntry.Value) { c.Add((byte) surfaceForm_4.Value); }
            c.Add(uClosed_5);
            c.Add(vClosed_6);
            c.Add(selfIntersect_7);
            c.Add(uMultiplicities_8);
            c.Add(vMultiplicities_9);
            c.Add(uKnots_10);
            c.Add(vKnots_11);
            c.Add((byte) knotSpec_12.Data);
            if (knotSpec_12.Data == DataEntry.Value) { c.Add((byte) knotSpec_12.Value); }
            return c.Inverse;
        }
        
        /// <summary>
        /// Returns no ids, so this entity is never attached as an add-on to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Unlike ComputeContentHash, the control points are hashed by what they refer to, through
        /// the database and addOns. A hash of this entity's add-on set is appended at the end, so
        /// two surfaces with equal values but different add-ons usually hash differently.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 c = new Crc32();
            c.Add(UDegree);
            c.Add(VDegree);
            c.AddDeepHash(Database, ControlPointsList, addOns);
            c.Add((byte) SurfaceForm.Data);
            if (SurfaceForm.Data == DataEntry.Value) { c.Add((byte) SurfaceForm.Value); }
            c.Add(UClosed);
            c.Add(VClosed);
            c.Add(SelfIntersect);
            c.Add(UMultiplicities);
            c.Add(VMultiplicities);
            c.Add(UKnots);
            c.Add(VKnots);
            c.Add((byte) KnotSpec.Data);
            if (KnotSpec.Data == DataEntry.Value) { c.Add((byte) KnotSpec.Value); }
            // A null addOns dictionary or a missing key yields a null list, which is passed on as
            // is.
            List<IfcId> inverseReferences = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> values) ? values : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, inverseReferences, addOns, true));
            return c.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null, wrong type and wrong ClassId are rejected first. The cheap value checks then
            // run before the deep control point comparison, so most mismatches exit early.
            if (item == null) { return false; }
            if (!(item is IfcBSplineSurfaceWithKnots asType)) { return false; }
            if (IfcClassId.IfcBSplineSurfaceWithKnots != asType.ClassId()) { return false; }
            if ((UDegree != asType.UDegree)) { return false; }
            if ((VDegree != asType.VDegree)) { return false; }
            // Each side's control points are resolved in its own database with its own add-on
            // dictionary, so the two surfaces can come from different databases.
            if (!ImportDeepComparison.DeepEquals(Database, ControlPointsList, thisAddOns, asType.Database, asType.ControlPointsList, itemAddOns)) { return false; }
            if ((SurfaceForm != asType.SurfaceForm)) { return false; }
            if ((UClosed != asType.UClosed)) { return false; }
            if ((VClosed != asType.VClosed)) { return false; }
            if ((SelfIntersect != asType.SelfIntersect)) { return false; }
            if (!UMultiplicities.ContentEquals(asType.UMultiplicities)) { return false; }
            if (!VMultiplicities.ContentEquals(asType.VMultiplicities)) { return false; }
            if (!UKnots.ContentEquals(asType.UKnots)) { return false; }
            if (!VKnots.ContentEquals(asType.VKnots)) { return false; }
            if ((KnotSpec != asType.KnotSpec)) { return false; }
            // Each side's add-on list is looked up by that side's own id in its own dictionary. A
            // missing dictionary or key gives null.
            List<IfcId> vi = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpVi)) ? tmpVi : null;
            List<IfcId> vj = (itemAddOns != null && itemAddOns.TryGetValue(asType.IfcId, out List<IfcId> tmpVj)) ? tmpVj : null;
            // After all attribute checks pass, the result rests solely on whether the two add-on
            // sets compare equal.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, vi, thisAddOns, asType.Database, vj, itemAddOns, true);
        }
    }
}
