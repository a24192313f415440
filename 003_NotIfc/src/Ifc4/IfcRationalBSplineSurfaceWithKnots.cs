/*
 * Holds a rational B-spline surface entity in an in-memory IFC database: the twelve knot-surface
 * attributes of the base type plus a two-level list of weights. Instances are made in three ways:
 * by parsing positional attribute strings, by Spawn, which reuses an equal entity already in a
 * database or adds one under the next free id, and by the copy routines, which move an entity into
 * another database and remap ids through a shared dictionary. A CRC32 content hash over all
 * thirteen attributes is computed once at construction and is used with ExistingIfcId to find
 * candidate duplicates. SameContent, DeepHash and DeepEquals then compare attribute by attribute.
 * Of these attributes only the control points list holds ids of other entities, so it is the only
 * one that is remapped or resolved through a database. ToString writes the entity back as one
 * record line, in the same attribute order the parser reads.
 */
#pragma warning disable 1573, 1591

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using System.Linq;

namespace NotIfc.Ifc4
{
    #region IfcRationalBSplineSurfaceWithKnots class
    /// <summary> 
    /// 
    /// 
    /// 
    ///None
    /// 
    /// 
    /// 
    ///In case of weights attached to control points the subtype "IfcRationalBSplineSurfaceWithKnots" is applicable, defined by the additional attribute. The number of weights has to be the same as the number of control points in each direction, as defined by the control points list, i.e. no separate weights list is available.
    /// 
    /// EXAMPLE: A circle may be defined as a rational spline curve: circle := IFCRATIONALBSPLINECURVEWITHKNOTS(2,(P1,P2,P3,P4,P5),.UNSPECIFIED.,false,.U.,(3,1,1,1,1,3),(0.,90.,180.,270.,360),.UNSPECIFIED.,(1.0,(2**).5/2.,1.,(2**).5/2.,1.));In order to keep this definition in a knot-wise manner, the weights may be attached as additional knot-list e.g. circle := IFCRATIONALBSPLINECURVEWITHKNOTS(2,(P1,P2,P3,P4,P5),.UNSPECIFIED.,false,.U.,(3,2,2,3),(0.,90.,180.,270.,360.),.UNSPECIFIED.,((1.0,1.0,1.0),((2**).5/2.,(2**).5/2.,(2**).5/2.),(1.,1.,1.),((2**).5/2.,(2**).5/2.,(2**).5/2.),(1.0,1.0,1.0))); in which the weights are correlated.
    /// 
    /// 
    /// </summary> 
    public sealed class IfcRationalBSplineSurfaceWithKnots : IfcBSplineSurfaceWithKnots 
    {
        /// <summary>
        /// Rows of weights as a nested list of doubles, wrapped in an Entry whose Data flag
        /// separates a real value from a null one. It is set once in the private constructor, and
        /// because it holds numbers only it is copied unchanged between databases.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> WeightsData;


        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRationalBSplineSurfaceWithKnots;
        }


       /// <summary>
       /// Takes a content hash that is already computed and does not register the object, so Spawn
       /// can build a lookup probe with a null database and IfcId.Null. Spawn and SpawnDeepCopyTo
       /// also use it for new items and must call AddToDatabase themselves.
       /// </summary>
       private IfcRationalBSplineSurfaceWithKnots(IfcDatabase database, IfcId id, 
          Entry<int> uDegree_1, 
          Entry<int> vDegree_2, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, 
          Entry<IfcBSplineSurfaceForm> surfaceForm_4, 
          Entry<LOGICAL> uClosed_5, 
          Entry<LOGICAL> vClosed_6, 
          Entry<LOGICAL> selfIntersect_7, 
          Entry<ReadOnlyCollection<int>> uMultiplicities_8, 
          Entry<ReadOnlyCollection<int>> vMultiplicities_9, 
          Entry<ReadOnlyCollection<double>> uKnots_10, 
          Entry<ReadOnlyCollection<double>> vKnots_11, 
          Entry<IfcKnotType> knotSpec_12, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13,
          uint contentHash) : base(database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, contentHash)
        {

            
            // The base constructor has already stored the other twelve attributes and the hash, so
            // this assignment completes the entity.
            WeightsData = weightsData_13;

        }

        /// <summary>
        /// Computes the content hash from the arguments and registers the entity in the database
        /// straight away. It does not look for an existing equal entity first. The parser and
        /// AddCopyTo create entities through this constructor.
        /// </summary>
        public IfcRationalBSplineSurfaceWithKnots(IfcDatabase database, IfcId id, 
          Entry<int> uDegree_1, 
          Entry<int> vDegree_2, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, 
          Entry<IfcBSplineSurfaceForm> surfaceForm_4, 
          Entry<LOGICAL> uClosed_5, 
          Entry<LOGICAL> vClosed_6, 
          Entry<LOGICAL> selfIntersect_7, 
          Entry<ReadOnlyCollection<int>> uMultiplicities_8, 
          Entry<ReadOnlyCollection<int>> vMultiplicities_9, 
          Entry<ReadOnlyCollection<double>> uKnots_10, 
          Entry<ReadOnlyCollection<double>> vKnots_11, 
          Entry<IfcKnotType> knotSpec_12, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13)
            : this (database, id, uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, weightsData_13, ComputeContentHash (uDegree_1, vDegree_2, controlPointsList_3, surfaceForm_4, uClosed_5, vClosed_6, selfIntersect_7, uMultiplicities_8, vMultiplicities_9, uKnots_10, vKnots_11, knotSpec_12, weightsData_13))
        {

            
            // Registration runs last, after WeightsData is set, so the database receives the
            // complete content.
            AddToDatabase ();

        }



        public static IfcRationalBSplineSurfaceWithKnots Spawn(IfcDatabase db, 
          Entry<int> uDegree_1, 
          Entry<int> vDegree_2, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, 
          Entry<IfcBSplineSurfaceForm> surfaceForm_4, 
          Entry<LOGICAL> uClosed_5, 
          Entry<LOGICAL> vClosed_6, 
          Entry<LOGICAL> selfIntersect_7, 
          Entry<ReadOnlyCollection<int>> uMultiplicities_8, 
          Entry<ReadOnlyCollection<int>> vMultiplicities_9, 
          Entry<ReadOnlyCollection<double>> uKnots_10, 
          Entry<ReadOnlyCollection<double>> vKnots_11, 
          Entry<IfcKnotType> knotSpec_12, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13)
        {
            // The hash is computed once and passed to both the probe and the new item, so it is
            // not recomputed.
            uint hash = ComputeContentHash(uDegree_1,  vDegree_2,  controlPointsList_3,  surfaceForm_4,  uClosed_5,  vClosed_6,  selfIntersect_7,  uMultiplicities_8,  vMultiplicities_9,  uKnots_10,  vKnots_11,  knotSpec_12,  weightsData_13);
            // The probe exists only to be matched and is never added to any database. A null
            // result means no entity with matching content was found.
            var exList = db.ExistingIfcId(new IfcRationalBSplineSurfaceWithKnots(null, IfcId.Null, uDegree_1,  vDegree_2,  controlPointsList_3,  surfaceForm_4,  uClosed_5,  vClosed_6,  selfIntersect_7,  uMultiplicities_8,  vMultiplicities_9,  uKnots_10,  vKnots_11,  knotSpec_12,  weightsData_13, hash));
            // When several entities match, the lowest id is reused; for example, matches #12 and
            // #7 return #7. Only ExistingIfcId decides the match here, and no DeepEquals check is
            // made.
            if (exList != null)
                return (IfcRationalBSplineSurfaceWithKnots) db.GetObject(new IfcId(exList.Select(x => x.Id).Min()));
            // The new id is one past the highest id in use; for example, a maximum of 41 gives
            // #42.
            var newItem = new IfcRationalBSplineSurfaceWithKnots(db, new IfcId(db.MaxIfcId() + 1),  uDegree_1,  vDegree_2,  controlPointsList_3,  surfaceForm_4,  uClosed_5,  vClosed_6,  selfIntersect_7,  uMultiplicities_8,  vMultiplicities_9,  uKnots_10,  vKnots_11,  knotSpec_12,  weightsData_13, hash);
            // The private constructor does not register, so the new item is added here before it
            // is returned.
            newItem.AddToDatabase();
            return newItem;
        }

        /// <summary>
        /// Reads the thirteen attributes from data by position, 0 to 12, in the order ToString
        /// writes them. Each attribute that fails to parse sets ok to false, logs a warning that
        /// names the entity id, and is replaced by a Null entry with a zero, NULL or
        /// empty-collection value. Parsing therefore always continues, always returns an entity,
        /// and the bool tells the caller whether every attribute parsed.
        /// </summary>
        public static (bool, IfcBase) TryRationalBSplineSurfaceWithKnotsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool ok = true;

            // When data has fewer elements than this position, the STEP null token "$" is parsed
            // in its place.
            string sUDegree = data.Count > 0 ? data[0] : "$";
            Entry<int> uDegree;
            if (!ImportIO.TryFromIfcString(sUDegree, out uDegree)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<int> from " + sUDegree); uDegree = new Entry<int>(DataEntry.Null, 0); }

            string sVDegree = data.Count > 1 ? data[1] : "$";
            Entry<int> vDegree;
            if (!ImportIO.TryFromIfcString(sVDegree, out vDegree)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<int> from " + sVDegree); vDegree = new Entry<int>(DataEntry.Null, 0); }

            string sControlPointsList = data.Count > 2 ? data[2] : "$";
            Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList;
            // A failed parse gets an empty nested id list, so later code that walks the control
            // points still finds a collection.
            if (!ImportIO.TryFromIfcString(sControlPointsList, out controlPointsList)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> from " + sControlPointsList); controlPointsList = new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> (DataEntry.Null, ImportIO.EmptyIfcIdCollectionCollection); }

            string sSurfaceForm = data.Count > 3 ? data[3] : "$";
            Entry<IfcBSplineSurfaceForm> surfaceForm;
            if (!ImportIO.TryFromIfcString(sSurfaceForm, out surfaceForm)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcBSplineSurfaceForm> from " + sSurfaceForm); surfaceForm = new Entry<IfcBSplineSurfaceForm>(DataEntry.Null, IfcBSplineSurfaceForm.NULL); }

            string sUClosed = data.Count > 4 ? data[4] : "$";
            Entry<LOGICAL> uClosed;
            if (!ImportIO.TryFromIfcString(sUClosed, out uClosed)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<LOGICAL> from " + sUClosed); uClosed = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }

            string sVClosed = data.Count > 5 ? data[5] : "$";
            Entry<LOGICAL> vClosed;
            if (!ImportIO.TryFromIfcString(sVClosed, out vClosed)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<LOGICAL> from " + sVClosed); vClosed = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }

            string sSelfIntersect = data.Count > 6 ? data[6] : "$";
            Entry<LOGICAL> selfIntersect;
            if (!ImportIO.TryFromIfcString(sSelfIntersect, out selfIntersect)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<LOGICAL> from " + sSelfIntersect); selfIntersect = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); }

            string sUMultiplicities = data.Count > 7 ? data[7] : "$";
            Entry<ReadOnlyCollection<int>> uMultiplicities;
            if (!ImportIO.TryFromIfcString(sUMultiplicities, out uMultiplicities)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<int>> from " + sUMultiplicities); uMultiplicities = new Entry<ReadOnlyCollection<int>> (DataEntry.Null, ImportIO.EmptyInt32Collection); }

            string sVMultiplicities = data.Count > 8 ? data[8] : "$";
            Entry<ReadOnlyCollection<int>> vMultiplicities;
            if (!ImportIO.TryFromIfcString(sVMultiplicities, out vMultiplicities)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<int>> from " + sVMultiplicities); vMultiplicities = new Entry<ReadOnlyCollection<int>> (DataEntry.Null, ImportIO.EmptyInt32Collection); }

            string sUKnots = data.Count > 9 ? data[9] : "$";
            Entry<ReadOnlyCollection<double>> uKnots;
            if (!ImportIO.TryFromIfcString(sUKnots, out uKnots)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<double>> from " + sUKnots); uKnots = new Entry<ReadOnlyCollection<double>> (DataEntry.Null, ImportIO.EmptyDoubleCollection); }

            string sVKnots = data.Count > 10 ? data[10] : "$";
            Entry<ReadOnlyCollection<double>> vKnots;
            if (!ImportIO.TryFromIfcString(sVKnots, out vKnots)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<double>> from " + sVKnots); vKnots = new Entry<ReadOnlyCollection<double>> (DataEntry.Null, ImportIO.EmptyDoubleCollection); }

            string sKnotSpec = data.Count > 11 ? data[11] : "$";
            Entry<IfcKnotType> knotSpec;
            if (!ImportIO.TryFromIfcString(sKnotSpec, out knotSpec)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcKnotType> from " + sKnotSpec); knotSpec = new Entry<IfcKnotType>(DataEntry.Null, IfcKnotType.NULL); }

            // Weights come last, at position 12, after the twelve attributes inherited from the
            // base type.
            string sWeightsData = data.Count > 12 ? data[12] : "$";
            Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData;
            if (!ImportIO.TryFromIfcString(sWeightsData, out weightsData)) { ok = false; Messages.Handle(Messages.Type.Warning, $"IfcRationalBSplineSurfaceWithKnots {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from " + sWeightsData); weightsData = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> (DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection); }


            // The public constructor registers the entity in the database even when ok is false.
            return (ok, new IfcRationalBSplineSurfaceWithKnots (database, id, uDegree, vDegree, controlPointsList, surfaceForm, uClosed, vClosed, selfIntersect, uMultiplicities, vMultiplicities, uKnots, vKnots, knotSpec, weightsData));
        }


        public override string ToString()
        {
            // Emits the id, the uppercase entity keyword and the thirteen attributes separated by
            // commas, closed with ");". Their order must stay the same as the parser's positions
            // for a written record to read back.
            return $"{this.IfcId.ToIfcString()}= IFCRATIONALBSPLINESURFACEWITHKNOTS(" +
                   $"{UDegree.ToIfcString()}," +
                   $"{VDegree.ToIfcString()}," +
                   $"{ControlPointsList.ToIfcString()}," +
                   $"{SurfaceForm.ToIfcString()}," +
                   $"{UClosed.ToIfcString()}," +
                   $"{VClosed.ToIfcString()}," +
                   $"{SelfIntersect.ToIfcString()}," +
                   $"{UMultiplicities.ToIfcString()}," +
                   $"{VMultiplicities.ToIfcString()}," +
                   $"{UKnots.ToIfcString()}," +
                   $"{VKnots.ToIfcString()}," +
                   $"{KnotSpec.ToIfcString()}," +
                   $"{WeightsData.ToIfcString()}" +
                   ");";
        }


   
        /// <summary>
        /// Adds nothing to the base result, because WeightsData holds numbers and no ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }


        /// <summary>
        /// Translates this entity's own id and its control point ids through map, and passes every
        /// other attribute unchanged. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId clnId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> clnControlPointsList = ControlPointsList.IfcIdCopy(map);
            new IfcRationalBSplineSurfaceWithKnots(other, clnId, UDegree, VDegree, clnControlPointsList, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec, WeightsData);
        }


        /// <summary>
        /// Does nothing when map already holds this id, so an entity reached through several
        /// references is copied only once. Otherwise it first spawns the control points into target
        /// to get their target ids. It then reuses the first deeply equal candidate there, or
        /// creates a new entity and carries this entity's add-ons over to it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                // Target-side ids are needed before hashing, so that the hash is comparable with
                // hashes of entities already in target.
                Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> lclControlPointsList = ControlPointsList.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint newHash = ComputeContentHash(UDegree, VDegree, lclControlPointsList, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec, WeightsData);
                // The probe carries the target-side control point ids and the new hash, and is
                // never registered.
                var exList = target.ExistingIfcId(new IfcRationalBSplineSurfaceWithKnots(null, IfcId.Null, UDegree, VDegree, lclControlPointsList, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec, WeightsData, newHash));
                if (exList != null)
                    foreach (IfcId id in exList.OrderBy(x => x.Id))
                    {
                        IfcRationalBSplineSurfaceWithKnots tgt = (IfcRationalBSplineSurfaceWithKnots) target.GetObject(id);
                        if (this.DeepEquals(thisAddOns, tgt, targetAddOns, false))
                        {
                            // On reuse the method returns before the add-on step, so add-ons are
                            // not attached again to an entity that already exists.
                            map.Add(this.IfcId, id);
                            return;
                        }
                    }
                // The new id is one past the highest id in target, as in Spawn.
                var newItem = new IfcRationalBSplineSurfaceWithKnots(target, new IfcId(target.MaxIfcId() + 1), UDegree, VDegree, lclControlPointsList, SurfaceForm, UClosed, VClosed, SelfIntersect, UMultiplicities, VMultiplicities, UKnots, VKnots, KnotSpec, WeightsData, newHash);
                newItem.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so the map already holds
                // this entity's target id when they run.
                map.Add(this.IfcId, newItem.IfcId);
                
                List<IfcId> addOns;
                if (thisAddOns.TryGetValue(this.IfcId, out addOns))
                    if (addOns != null)
                        foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            // Each add-on is told the new item's id as its hook, so it attaches in
                            // target to the copy rather than to the source entity.
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
                        }
            }
        }


        /// <summary>
        /// Does nothing: AddOnTo returns no hook ids, so this entity is never spawned as an add-on
        /// of another.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {  }


        public override bool SameData(IIfcBase item)
        {
            // Data equality is the same as content equality for this type.
            return this.SameContent(item);
        }
        

        public override bool SameContent(IIfcBase item)
        {
            // The class is sealed, so the type test matches only this exact type. Collection
            // attributes are compared with ContentEquals and the rest with ==, with no database
            // lookup. Control points therefore count as equal only as lists of ids, not through
            // the entities behind them.
            if (item != null && item is IfcRationalBSplineSurfaceWithKnots tItem) 
                return UDegree == tItem.UDegree
                    && VDegree == tItem.VDegree
                    && ControlPointsList.ContentEquals(tItem.ControlPointsList)
                    && SurfaceForm == tItem.SurfaceForm
                    && UClosed == tItem.UClosed
                    && VClosed == tItem.VClosed
                    && SelfIntersect == tItem.SelfIntersect
                    && UMultiplicities.ContentEquals(tItem.UMultiplicities)
                    && VMultiplicities.ContentEquals(tItem.VMultiplicities)
                    && UKnots.ContentEquals(tItem.UKnots)
                    && VKnots.ContentEquals(tItem.VKnots)
                    && KnotSpec == tItem.KnotSpec
                    && WeightsData.ContentEquals(tItem.WeightsData);
            return false;
        }


        /// <summary>
        /// Feeds every attribute into a CRC32 in declaration order. Changing the order or leaving
        /// out an attribute would give different hashes for equal content than those already
        /// computed for other entities.
        /// </summary>
        private static uint ComputeContentHash(
          Entry<int> uDegree_1, 
          Entry<int> vDegree_2, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> controlPointsList_3, 
          Entry<IfcBSplineSurfaceForm> surfaceForm_4, 
          Entry<LOGICAL> uClosed_5, 
          Entry<LOGICAL> vClosed_6, 
          Entry<LOGICAL> selfIntersect_7, 
          Entry<ReadOnlyCollection<int>> uMultiplicities_8, 
          Entry<ReadOnlyCollection<int>> vMultiplicities_9, 
          Entry<ReadOnlyCollection<double>> uKnots_10, 
          Entry<ReadOnlyCollection<double>> vKnots_11, 
          Entry<IfcKnotType> knotSpec_12, 
          Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> weightsData_13)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, uDegree_1);  // Type:: int
            ImportIO.Add(crc, vDegree_2);  // Type:: int
            ImportExtensions.Add(crc, controlPointsList_3);  // Type:: ReadOnlyCollection<ReadOnlyCollection<IfcId>>
            // For enum attributes the Data flag byte is added first, and the value byte only when
            // a value is present. A null form adds one byte and a set form adds two, so a stored
            // value inside a null entry has no effect on the hash.
            crc.Add((byte)surfaceForm_4.Data);
            if (surfaceForm_4.Data == DataEntry.Value)
                crc.Add((byte)surfaceForm_4.Value);  // Type:: IfcBSplineSurfaceForm
            ImportIO.Add(crc, uClosed_5);  // Type:: LOGICAL
            ImportIO.Add(crc, vClosed_6);  // Type:: LOGICAL
            ImportIO.Add(crc, selfIntersect_7);  // Type:: LOGICAL
            ImportExtensions.Add(crc, uMultiplicities_8);  // Type:: ReadOnlyCollection<int>
            ImportExtensions.Add(crc, vMultiplicities_9);  // Type:: ReadOnlyCollection<int>
            ImportExtensions.Add(crc, uKnots_10);  // Type:: ReadOnlyCollection<double>
            ImportExtensions.Add(crc, vKnots_11);  // Type:: ReadOnlyCollection<double>
            crc.Add((byte)knotSpec_12.Data);
            if (knotSpec_12.Data == DataEntry.Value)
                crc.Add((byte)knotSpec_12.Value);  // Type:: IfcKnotType
            // The weights are part of the hash, so two surfaces that differ only in their weights
            // usually get different hashes.
            ImportExtensions.Add(crc, weightsData_13);  // Type:: ReadOnlyCollection<ReadOnlyCollection<double>>

            return crc.Inverse;
        }


        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity names no other entity as the one it is attached to.
            return Enumerable.Empty<IfcId>();
        }


        /// <summary>
        /// Hashes the same attributes in the same order as ComputeContentHash, except that the
        /// control points are hashed through their referenced entities in this database rather than
        /// as raw ids. The set of add-ons attached to this entity is then folded in, so equal
        /// surfaces in different databases can hash the same.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, UDegree);  // Type:: int
            ImportIO.Add(crc, VDegree);  // Type:: int
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ControlPointsList, addOns);  // Type:: ReadOnlyCollection<ReadOnlyCollection<IfcId>>
            crc.Add((byte)SurfaceForm.Data);
            if (SurfaceForm.Data == DataEntry.Value)
                crc.Add((byte)SurfaceForm.Value);  // Type:: IfcBSplineSurfaceForm
            ImportIO.Add(crc, UClosed);  // Type:: LOGICAL
            ImportIO.Add(crc, VClosed);  // Type:: LOGICAL
            ImportIO.Add(crc, SelfIntersect);  // Type:: LOGICAL
            ImportExtensions.Add(crc, UMultiplicities);  // Type:: ReadOnlyCollection<int>
            ImportExtensions.Add(crc, VMultiplicities);  // Type:: ReadOnlyCollection<int>
            ImportExtensions.Add(crc, UKnots);  // Type:: ReadOnlyCollection<double>
            ImportExtensions.Add(crc, VKnots);  // Type:: ReadOnlyCollection<double>
            crc.Add((byte)KnotSpec.Data);
            if (KnotSpec.Data == DataEntry.Value)
                crc.Add((byte)KnotSpec.Value);  // Type:: IfcKnotType
            ImportExtensions.Add(crc, WeightsData);  // Type:: ReadOnlyCollection<ReadOnlyCollection<double>>

            // lst stays null when addOns is null or has no entry for this id. The empty block
            // exists only for TryGetValue's out value, and a null list is passed on as is.
            List<IfcId> lst = null;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out lst))
            {   }

            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, lst, addOns, true));
            return crc.Inverse;
        }


        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run from cheap direct comparisons to the deep control point comparison, and
            // return false at the first difference.
            if (item == null)
                return false;
            IfcRationalBSplineSurfaceWithKnots tItem = item as IfcRationalBSplineSurfaceWithKnots;
            if (tItem == null)
                return false;

            if (UDegree != tItem.UDegree)  // Type:: int
                return false;
            if (VDegree != tItem.VDegree)  // Type:: int
                return false;
            // Each side's control points are resolved in that side's own database, so entities
            // with different ids in two databases can still compare equal.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, ControlPointsList, thisAddOns, (IfcDataStorage)tItem.Database, tItem.ControlPointsList, itemAddOns))  // Type:: ReadOnlyCollection<ReadOnlyCollection<IfcId>>
                return false;
            if (SurfaceForm != tItem.SurfaceForm)  // Type:: IfcBSplineSurfaceForm
                return false;
            if (UClosed != tItem.UClosed)  // Type:: LOGICAL
                return false;
            if (VClosed != tItem.VClosed)  // Type:: LOGICAL
                return false;
            if (SelfIntersect != tItem.SelfIntersect)  // Type:: LOGICAL
                return false;
            if (!UMultiplicities.ContentEquals(tItem.UMultiplicities))  // Type:: ReadOnlyCollection<int>
                return false;
            if (!VMultiplicities.ContentEquals(tItem.VMultiplicities))  // Type:: ReadOnlyCollection<int>
                return false;
            if (!UKnots.ContentEquals(tItem.UKnots))  // Type:: ReadOnlyCollection<double>
                return false;
            if (!VKnots.ContentEquals(tItem.VKnots))  // Type:: ReadOnlyCollection<double>
                return false;
            if (KnotSpec != tItem.KnotSpec)  // Type:: IfcKnotType
                return false;
            if (!WeightsData.ContentEquals(tItem.WeightsData))  // Type:: ReadOnlyCollection<ReadOnlyCollection<double>>
                return false;

            List<IfcId> expressSet, tItemExpressSet;
            // tItemExpressSet serves here only as a temporary out variable and is overwritten on
            // the next line. Each side's add-on list is null when its dictionary is null or has no
            // entry for that entity.
            expressSet = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out tItemExpressSet) ? tItemExpressSet : null;
            tItemExpressSet = itemAddOns != null && itemAddOns.TryGetValue(tItem.IfcId, out tItemExpressSet) ? tItemExpressSet : null;
            
            // After all attributes match, the result depends only on whether the two add-on sets
            // are deeply equal, each resolved in its own database.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, expressSet, thisAddOns, tItem.Database, tItemExpressSet, itemAddOns, true);
        }
    };
    #endregion

}
