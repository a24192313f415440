/*
 * Represents a B-spline curve with explicit knot data as an entity held in an IfcDatabase, adding
 * knot multiplicities, knot values and knot type to the degree, control points and flags kept by
 * IfcBSplineCurve. Instances are built by parsing eight positional attributes from strings, by
 * Spawn, which reuses an existing entity with equal content, or by copying into another database
 * with an old-to-new id map. A CRC32 content hash over all eight attributes is worked out before
 * construction and passed through the constructors, and it serves as the lookup key for finding
 * duplicates. SameContent compares the control point ids directly, while DeepHash and DeepEquals
 * follow them into the owning database and also take in the add-ons listed for this entity's id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// 8.8.3.3 IfcBSplineCurveWithKnots
    /// 
    /// IFC Documentation: https://standards.buildingsmart.org/IFC/DEV/IFC4_2/FINAL/HTML/schema/ifcgeometricmodelresource/lexical/ifcbsplinecurvewithknots.htm
    /// </summary>
    public class IfcBSplineCurveWithKnots : IfcBSplineCurve
    {
        /// <summary>
        /// List of the multiplicities of the knots
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> KnotMultiplicities;

        /// <summary>
        /// List of the knot values
        /// </summary>
        public readonly Entry<ReadOnlyCollection<double>> Knots;

        /// <summary>
        /// IfcKnotType value whether the knots are represented piecewise or localized
        /// </summary>
        public readonly Entry<IfcKnotType> KnotSpec;

        /// <summary>
        /// Each derived entity reports its own class id, so equality checks against this value
        /// reject objects of any other class.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcBSplineCurveWithKnots;

        /// <summary>
        /// The public constructor hashes the eight attributes itself and registers the new object
        /// in the database.
        /// </summary>
        public IfcBSplineCurveWithKnots(IfcDatabase database, IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<int>> knotMultiplicities_6, Entry<ReadOnlyCollection<double>> knots_7, Entry<IfcKnotType> knotSpec_8) : this(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8))
        {
            // The protected constructor does not register, so callers that use it directly call
            // AddToDatabase themselves, as Spawn and SpawnDeepCopyTo do.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed content hash and never touches the database, so it can also build
        /// probe objects with a null database.
        /// </summary>
        protected IfcBSplineCurveWithKnots(IfcDatabase database, IfcId id, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<int>> knotMultiplicities_6, Entry<ReadOnlyCollection<double>> knots_7, Entry<IfcKnotType> knotSpec_8, uint contentHash) : base(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, contentHash)
        {
            KnotMultiplicities = knotMultiplicities_6;
            Knots = knots_7;
            KnotSpec = knotSpec_8;
        }

        /// <summary>
        /// Returns an entity from db whose content equals the given attributes and creates one only
        /// if none exists.
        /// </summary>
        public static IfcBSplineCurveWithKnots Spawn(IfcDatabase db, Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<int>> knotMultiplicities_6, Entry<ReadOnlyCollection<double>> knots_7, Entry<IfcKnotType> knotSpec_8)
        {
            // Hashed once here and reused both for the probe and for any new object, so both carry
            // the same key.
            uint contentHash = ComputeContentHash(degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8);
            // The probe has no database and a null id. It exists only so ExistingIfcId can look up
            // entities with the same content, and the result is null when none are found.
            IEnumerable<IfcId> idOptions = db.ExistingIfcId(new IfcBSplineCurveWithKnots(null, IfcId.Null, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, contentHash));
            if (idOptions != null)
            {
                // If several matches exist, the lowest numeric id wins. For example, candidates 12
                // and 7 give 7.
                return (IfcBSplineCurveWithKnots)db.GetObject(new IfcId(idOptions.Select(x => x.Id).Min()));
            }
            else
            {
                // A new id is one past the largest id in db. For example, a maximum of 41 gives
                // 42.
                IfcBSplineCurveWithKnots ifcBSplineCurveWithKnots = new IfcBSplineCurveWithKnots(db, new IfcId(db.MaxIfcId() + 1), degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8, contentHash);
                ifcBSplineCurveWithKnots.AddToDatabase();
                return ifcBSplineCurveWithKnots;
            }
        }

        /// <summary>
        /// Reads the attributes in the order degree, control points, curve form, closed,
        /// self-intersect, knot multiplicities, knots, knot type, taking them from data positions 0
        /// to 7.
        /// </summary>
        public static (bool success, IfcBase ifcBase) TryBSplineCurveWithKnotsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // Any field that fails to parse clears success, but parsing goes on, so every bad
            // field is reported and the object is still built.
            bool success = true;
            string strData;
            // Positions past the end of data are read as "$", the STEP marker for an unset
            // attribute. For example, a list of six items leaves the knots and the knot type as
            // "$".
            strData = (0 < data.Count) ? data[0] : "$";
            Entry<int> degree_1;
            if (!ImportIO.TryFromIfcString(strData, out degree_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {strData}");
                // On a parse failure, each field falls back to a Null entry. List fields get an
                // empty collection and enum fields get their NULL member, not a null reference.
                degree_1 = new Entry<int>(DataEntry.Null, default);
            }
            strData = (1 < data.Count) ? data[1] : "$";
            Entry<ReadOnlyCollection<IfcId>> controlPointsList_2;
            if (!ImportIO.TryFromIfcString(strData, out controlPointsList_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {strData}");
                controlPointsList_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            strData = (2 < data.Count) ? data[2] : "$";
            Entry<IfcBSplineCurveForm> curveForm_3;
            if (!ImportIO.TryFromIfcString(strData, out curveForm_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcBSplineCurveForm> from {strData}");
                curveForm_3 = new Entry<IfcBSplineCurveForm>(DataEntry.Null, IfcBSplineCurveForm.NULL);
            }
            strData = (3 < data.Count) ? data[3] : "$";
            Entry<LOGICAL> closedCurve_4;
            if (!ImportIO.TryFromIfcString(strData, out closedCurve_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {strData}");
                closedCurve_4 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            strData = (4 < data.Count) ? data[4] : "$";
            Entry<LOGICAL> selfIntersect_5;
            if (!ImportIO.TryFromIfcString(strData, out selfIntersect_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<LOGICAL> from {strData}");
                selfIntersect_5 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
            }
            strData = (5 < data.Count) ? data[5] : "$";
            Entry<ReadOnlyCollection<int>> knotMultiplicities_6;
            if (!ImportIO.TryFromIfcString(strData, out knotMultiplicities_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {strData}");
                knotMultiplicities_6 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            strData = (6 < data.Count) ? data[6] : "$";
            Entry<ReadOnlyCollection<double>> knots_7;
            if (!ImportIO.TryFromIfcString(strData, out knots_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<double>> from {strData}");
                knots_7 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
            }
            strData = (7 < data.Count) ? data[7] : "$";
            Entry<IfcKnotType> knotSpec_8;
            if (!ImportIO.TryFromIfcString(strData, out knotSpec_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcBSplineCurveWithKnots {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcKnotType> from {strData}");
                knotSpec_8 = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL);
            }
            // Uses the public constructor, so the result is hashed and added to the database
            // whatever the value of success.
            return (success, new IfcBSplineCurveWithKnots(database, id, degree_1, controlPointsList_2, curveForm_3, closedCurve_4, selfIntersect_5, knotMultiplicities_6, knots_7, knotSpec_8));
        }

        public override string ToString()
        {
            // Writes the attributes in the same order as the parse positions, each formatted by
            // ImportIO.ToIfcString.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCBSPLINECURVEWITHKNOTS({ImportIO.ToIfcString(Degree)},{ImportIO.ToIfcString(ControlPointsList)},{ImportIO.ToIfcString(CurveForm)},{ImportIO.ToIfcString(ClosedCurve)},{ImportIO.ToIfcString(SelfIntersect)},{ImportIO.ToIfcString(KnotMultiplicities)},{ImportIO.ToIfcString(Knots)},{ImportIO.ToIfcString(KnotSpec)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The three knot attributes hold numbers and an enum, not ids, so only the references
            // collected by the base class are returned.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this entity in other under ids translated through map. Only the control point
        /// ids are remapped, and the remaining attributes are passed on unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<ReadOnlyCollection<IfcId>> controlPointsList = ImportExtensions.IfcIdCopy(ControlPointsList, map);
            // The public constructor registers the copy in other.
            IfcBSplineCurveWithKnots ifcBSplineCurveWithKnots = new IfcBSplineCurveWithKnots(other, id, Degree, controlPointsList, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec);
        }

        /// <summary>
        /// Copies this entity into target unless map already has it, and reuses an entity in target
        /// when it is deeply equal.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // This guard makes repeated or recursive visits to the same source id do nothing after
            // the first one.
            if (!map.ContainsKey(IfcId))
            {
                // Control points are spawned first, which fills map, so the hash below is computed
                // from target ids and can match entities already in target.
                Entry<ReadOnlyCollection<IfcId>> controlPointsList = ImportExtensions.IfcIdSpawn(ControlPointsList, Database, thisAddOns, target, targetAddOns, map);
                uint contentHash = ComputeContentHash(Degree, controlPointsList, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec);
                IEnumerable<IfcId> idOptions = target.ExistingIfcId(new IfcBSplineCurveWithKnots(null, IfcId.Null, Degree, controlPointsList, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec, contentHash));
                if (idOptions != null)
                {
                    // Candidates are tried in ascending id order, and the first that passes
                    // DeepEquals, including its add-ons, is mapped and reused.
                    foreach (IfcId option in idOptions.OrderBy(x => x.Id))
                    {
                        IfcBSplineCurveWithKnots itemLinked = (IfcBSplineCurveWithKnots)target.GetObject(option);
                        // Compares this source entity with the target candidate, each with its own
                        // add-on dictionary.
                        if (DeepEquals(thisAddOns, itemLinked, targetAddOns, false))
                        {
                            map.Add(IfcId, option);
                            return;
                        }
                    }
                }
                IfcBSplineCurveWithKnots ifcBSplineCurveWithKnots = new IfcBSplineCurveWithKnots(target, new IfcId(target.MaxIfcId() + 1), Degree, controlPointsList, CurveForm, ClosedCurve, SelfIntersect, KnotMultiplicities, Knots, KnotSpec, contentHash);
                ifcBSplineCurveWithKnots.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so they and any recursive
                // call see this entity as already copied.
                map.Add(IfcId, ifcBSplineCurveWithKnots.IfcId);
                // Each add-on registered for this id in the source is spawned into target, hooked
                // to the new entity's id. Ids that no longer resolve in the source database are
                // skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addons) && addons != null)
                {
                    foreach (IfcBase addon in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcBSplineCurveWithKnots.IfcId);
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Has the same meaning as SameContent for this entity.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// A shallow comparison: control points must hold the same ids, and the referenced points
        /// themselves are not compared.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            else
            {
                if (!(item is IfcBSplineCurveWithKnots itemLinked))
                {
                    return false;
                }
                // The ClassId check rejects objects of a subclass that reports a different class
                // id, even though the "is" test above passed.
                return IfcClassId.IfcBSplineCurveWithKnots == itemLinked.ClassId() && Degree == itemLinked.Degree && ImportExtensions.ContentEquals(ControlPointsList, itemLinked.ControlPointsList) && CurveForm == itemLinked.CurveForm && ClosedCurve == itemLinked.ClosedCurve && SelfIntersect == itemLinked.SelfIntersect && ImportExtensions.ContentEquals(KnotMultiplicities, itemLinked.KnotMultiplicities) && ImportExtensions.ContentEquals(Knots, itemLinked.Knots) && KnotSpec == itemLinked.KnotSpec;
            }
        }

        /// <summary>
        /// Feeds the attributes into a CRC32 in parse order and returns the inverted register.
        /// Equal content gives equal hashes, but equal hashes do not prove equal content.
        /// </summary>
        private static uint ComputeContentHash(Entry<int> degree_1, Entry<ReadOnlyCollection<IfcId>> controlPointsList_2, Entry<IfcBSplineCurveForm> curveForm_3, Entry<LOGICAL> closedCurve_4, Entry<LOGICAL> selfIntersect_5, Entry<ReadOnlyCollection<int>> knotMultiplicities_6, Entry<ReadOnlyCollection<double>> knots_7, Entry<IfcKnotType> knotSpec_8)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, degree_1);
            ImportExtensions.Add(crc32, controlPointsList_2);
            // For enum attributes, the data tag byte is always hashed and the value byte only when
            // the tag is Value. A Null curve form therefore adds one byte, whatever its default
            // value.
            crc32.Add((byte)curveForm_3.Data);
            if (curveForm_3.Data == DataEntry.Value)
                crc32.Add((byte)curveForm_3.Value);
            ImportIO.Add(crc32, closedCurve_4);
            ImportIO.Add(crc32, selfIntersect_5);
            ImportExtensions.Add(crc32, knotMultiplicities_6);
            ImportExtensions.Add(crc32, knots_7);
            crc32.Add((byte)knotSpec_8.Data);
            if (knotSpec_8.Data == DataEntry.Value)
                crc32.Add((byte)knotSpec_8.Value);
            // The result depends on the control point ids as given, so the same curve with
            // remapped ids hashes differently, which is why SpawnDeepCopyTo remaps before hashing.
            return crc32.Inverse;
        }

        /// <summary>
        /// This entity is never an add-on to another one, so the list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Matches ComputeContentHash except that control points are hashed by the content they
        /// reference in Database, and this entity's add-ons are hashed as well.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, Degree);
            ImportDeepComparison.AddDeepHash(crc32, Database, ControlPointsList, addOns);
            crc32.Add((byte)CurveForm.Data);
            if (CurveForm.Data == DataEntry.Value)
                crc32.Add((byte)CurveForm.Value);
            ImportIO.Add(crc32, ClosedCurve);
            ImportIO.Add(crc32, SelfIntersect);
            ImportExtensions.Add(crc32, KnotMultiplicities);
            ImportExtensions.Add(crc32, Knots);
            crc32.Add((byte)KnotSpec.Data);
            if (KnotSpec.Data == DataEntry.Value)
                crc32.Add((byte)KnotSpec.Value);
            // A missing dictionary or a missing entry for this id is passed as null rather than as
            // an empty list.
            List<IfcId> thisConnectsPortsTo = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> res)) ? res : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisConnectsPortsTo, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks each attribute in turn and returns false at the first difference. Only when all
        /// attributes match are the add-ons of both entities compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcBSplineCurveWithKnots itemLinked))
            {
                return false;
            }
            if (IfcClassId.IfcBSplineCurveWithKnots != itemLinked.ClassId())
            {
                return false;
            }
            if (Degree != itemLinked.Degree)
            {
                return false;
            }
            // Control points are compared through the objects they reference in each entity's own
            // database, so equal curves stored under different ids still match.
            if (!ImportDeepComparison.DeepEquals(Database, ControlPointsList, thisAddOns, itemLinked.Database, itemLinked.ControlPointsList, itemAddOns))
            {
                return false;
            }
            if (CurveForm != itemLinked.CurveForm)
            {
                return false;
            }
            if (ClosedCurve != itemLinked.ClosedCurve)
            {
                return false;
            }
            if (SelfIntersect != itemLinked.SelfIntersect)
            {
                return false;
            }
            if (!ImportExtensions.ContentEquals(KnotMultiplicities, itemLinked.KnotMultiplicities))
            {
                return false;
            }
            if (!ImportExtensions.ContentEquals(Knots, itemLinked.Knots))
            {
                return false;
            }
            if (KnotSpec != itemLinked.KnotSpec)
            {
                return false;
            }
            // Add-on lists are looked up by each side's own id in its own dictionary, and a
            // missing dictionary or entry gives null.
            List<IfcId> thisConnectsPortsTo = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisRes)) ? thisRes : null;
            List<IfcId> itemConnectsPortsTo = (itemAddOns != null && itemAddOns.TryGetValue(itemLinked.IfcId, out List<IfcId> itemRes)) ? itemRes : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisConnectsPortsTo, thisAddOns, itemLinked.Database, itemConnectsPortsTo, itemAddOns, true);
        }
    }
}
