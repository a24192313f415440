using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// A geometric representation context with defines the context in which shapes representations are given.
    /// ('In which coordinate system are the geometry coordinates for this shape representation?').
    /// Several shape representations (for different aspects such as body, axis, footprint) can share the same context.
    /// 'CoordinateSpaceDimension': The coordinate float (vector based) dimension (2 or 3),
    /// 'Precision': Overall precision defining the maximum tolerated rounding error within the coordinate system (in unit of the project length unit),
    /// 'WorldCoordinateSystem': The 'zero' coordinate system where the overall geometry data is built (only one instance per project),
    /// 'TrueNorth' (Optional) : The geographical north (in horizontal 'CoordinateSpaceDimension' and relative to xAxis of coordinate system),
    /// 
    /// 'HasSubContexts' : Irregular ('derived') link list to 'IfcGeometricRepresentationSubContext'.
    /// 'HasCoordinateOperation' : Irregular ('derived') link list to 'IfcCoordinateOperation'.
    /// 
    /// HISTORY : New entity in IFC2x2;
    /// IFC4 : CoordinateSpaceDimension attribute replaces WorkingDimensions, DOT Product and VecOrdinate defined functions.
    /// 
    /// IFC4x3 : No change.
    /// </summary>
    public class IfcGeometricRepresentationContext : IfcRepresentationContext, IIfcCoordinateReferenceSystemSelect
        , IEquatable<IIfcBase>
    {
        /// <summary>(Index 2 in argument list of IFC syntax) The dimension count for positions that are used by the geometric representation contexts and are based on cartesian or parameter coordinate systems.</summary>
        public readonly Entry<int> CoordinateSpaceDimension;
        /// <summary>(Index 3 in argument list of IFC syntax) The actual precision, at which the coordinates of the geometric representation context are stored. The unit of the precision is the length unit of the IfcProject as specified in IfcSIUnit.</summary>
        public readonly Entry<double> Precision;
        /// <summary>(Index 4 in argument list of IFC syntax) Reference to the world coordinate system for this geometric representation context;  if not given, it is the default world coordinate system with coordinates in the dimensionality defined by the geometric representation context are used. An attribute value shall nor be given at geometric representation contexts that are a sub context, see the WHEREs and INVERSEs.</summary>
        public readonly Entry<IfcId> WorldCoordinateSystem;
        /// <summary>(Index 5 in argument list of IFC syntax) The direction indicating geographic north. If not given, TrueNorth is defines as positive Y in the right handed XY plane, looking down the Z Axis. For a 3D geometric representation context, the TrueNorth will be projected into the plane normal to the Z Axis of the world coordinate system, if so specified.  NOTE: In FM environments, RTSs are expressed differently: TrueNorth of some RTSs is equal to or relative to the project's WorldCoordinateSystem whereas TrueNorth of other RTSs is relative to the RTS's XY plane</summary>
        public readonly Entry<IfcId> TrueNorth;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcGeometricRepresentationContext;
        }

        public IfcGeometricRepresentationContext(IfcDatabase database, IfcId id
            , Entry<IfcId> contextIdentifier_1
            , Entry<IfcId> contextType_2
            , Entry<int> coordinateSpaceDimension_3
            , Entry<double> precision_4
            , Entry<IfcId> worldCoordinateSystem_5
            , Entry<IfcId> trueNorth_6
            )
            : this(database, id, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6
            , ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6))
        {
            // The public constructor registers itself, while the protected one does not. Spawn and
            // the deep copy build through the protected one so they can choose the id and call
            // AddToDatabase once.
            AddToDatabase();
        } // ~Constructor

        /// <summary>
        /// Protected constructor used also by deep copy constructions.
        /// </summary>
        protected IfcGeometricRepresentationContext(IfcDatabase database, IfcId id
            , Entry<IfcId> contextIdentifier_1
            , Entry<IfcId> contextType_2
            , Entry<int> coordinateSpaceDimension_3
            , Entry<double> precision_4
            , Entry<IfcId> worldCoordinateSystem_5
            , Entry<IfcId> trueNorth_6
            , uint contentHash
            )
            : base(database, id, contextIdentifier_1, contextType_2, contentHash)
        {
            CoordinateSpaceDimension = coordinateSpaceDimension_3;
            Precision = precision_4;
            WorldCoordinateSystem = worldCoordinateSystem_5;
            TrueNorth = trueNorth_6;
        }

        public static IfcGeometricRepresentationContext Spawn(IfcDatabase db
            , Entry<IfcId> contextIdentifier_1
            , Entry<IfcId> contextType_2
            , Entry<int> coordinateSpaceDimension_3
            , Entry<double> precision_4
            , Entry<IfcId> worldCoordinateSystem_5
            , Entry<IfcId> trueNorth_6
            )
        {
            // The same argument order is used in every hash call. Changing the order here alone
            // would keep Spawn from finding entities created through the other paths.
            var hash = ComputeContentHash(contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6);
            // The probe instance has no database and a null id, so it is never registered. It only
            // carries the content and the precomputed hash for the lookup.
            var sameHashIds = db.ExistingIfcId(
                new IfcGeometricRepresentationContext(null, IfcId.Null, contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, hash)
                );
            // A hash match alone is taken as a duplicate here, with no content comparison. When
            // several ids share the hash, the lowest id wins, so repeated calls with equal
            // arguments return the same existing instance.
            if (sameHashIds != null)
                return (IfcGeometricRepresentationContext)db.GetObject(new IfcId(sameHashIds.Min(x => x.Id)));
            {
                // No record with the same content hash exists, so the new entity takes the id one
                // above the current maximum and registers itself here, not through the public
                // constructor.
                var item = new IfcGeometricRepresentationContext(db, new IfcId(db.MaxIfcId() + 1), contextIdentifier_1, contextType_2, coordinateSpaceDimension_3, precision_4, worldCoordinateSystem_5, trueNorth_6, hash);
                item.AddToDatabase();
                return item;
            }
        } // ~Spawn

        /// <summary>
        /// static TryCreateFromIfcString is called from IfcDatabase.Import.TryCreateFromIfcString
        /// </summary>
        /// <param name="database">expected to be not null</param>
        /// <param name="id"></param>
        /// <param name="c"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static (bool ok, IfcBase content) TryGeometricRepresentationContextFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var ok = true;
            string text;
            // Missing trailing arguments are read as "$", the unset marker, so a short argument
            // list still parses field by field. Each failure logs an error, sets ok to false and
            // stores a Null entry, so the entity is still built and returned.
            text = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> contextIdentifier_1;
            if (!ImportIO.TryFromIfcString(text, out contextIdentifier_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                contextIdentifier_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> contextType_2;
            if (!ImportIO.TryFromIfcString(text, out contextType_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                contextType_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (2 < data.Count) ? data[2] : "$";
            Entry<int> coordinateSpaceDimension_3;
            if (!ImportIO.TryFromIfcString(text, out coordinateSpaceDimension_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + text);
                coordinateSpaceDimension_3 = new Entry<int>(DataEntry.Null, 0);
            }
            text = (3 < data.Count) ? data[3] : "$";
            Entry<double> precision_4;
            if (!ImportIO.TryFromIfcString(text, out precision_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + text);
                precision_4 = new Entry<double>(DataEntry.Null, 0.0);
            }
            text = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> worldCoordinateSystem_5;
            // Only WorldCoordinateSystem is parsed as a SELECT and needs the database. It must
            // match the SelectToIfcString used for the same field in ToString.
            if (!ImportIO.TrySelectFromIfcString(text, database, out worldCoordinateSystem_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + text);
                worldCoordinateSystem_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> trueNorth_6;
            if (!ImportIO.TryFromIfcString(text, out trueNorth_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcGeometricRepresentationContext " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                trueNorth_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // This goes through the public constructor, so the parsed entity is added to the
            // database even when ok is false.
            return (ok, new IfcGeometricRepresentationContext(database, id
                , contextIdentifier_1
                , contextType_2
                , coordinateSpaceDimension_3
                , precision_4
                , worldCoordinateSystem_5
                , trueNorth_6
                ));
        } // ~TryCreateFromIfcString

        /// <summary>
        /// Export to IFC format string.
        /// </summary>
        public override string ToString()
        {
            // The argument order must stay the same as the data indices read on import:
            // identifier, type, dimension, precision, world system, true north. Otherwise an
            // exported file reads back with fields shifted.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCGEOMETRICREPRESENTATIONCONTEXT(" +
                ImportIO.SelectToIfcString(ContextIdentifier, Database) + "," +
                ImportIO.SelectToIfcString(ContextType, Database) + "," +
                ImportIO.ToIfcString(CoordinateSpaceDimension) + "," +
                ImportIO.ToIfcString(Precision) + "," +
                ImportIO.SelectToIfcString(WorldCoordinateSystem, Database) + "," +
                ImportIO.ToIfcString(TrueNorth) + ");";
        } // ~ToString

        /// <summary>
        /// Enumerates all IfcIds referenced from 'this' entity.
        /// 
        /// Notice that the programmer is responsible for keeping this up to date.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item1 in base.ReferencedIfcIds())
                yield return item1;
            // Only entries in the Value state can hold a reference, and a Null id is skipped. An
            // unset WorldCoordinateSystem or TrueNorth therefore adds nothing.
            if (WorldCoordinateSystem.Data == DataEntry.Value)
            {
                var item = WorldCoordinateSystem.Value;
                if (!item.IsNull) yield return WorldCoordinateSystem.Value;
            }
            if (TrueNorth.Data == DataEntry.Value)
            {
                var item = TrueNorth.Value;
                if (!item.IsNull) yield return TrueNorth.Value;
            }

        }

        /// <summary>
        /// Add a copy of 'this' entity with only tracked references to another database.
        /// The copied object is not added by the calls to the target database.
        /// 
        /// The caller is responsible for calling 'AddToDatabase' on the copied object.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="other"></param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference and the entity's own id are remapped through map. Dimension and
            // precision are plain values and are copied as they are.
            var newIfcId = this.IfcId.IfcIdCopy(map);
            var contextIdentifier_1 = ContextIdentifier.IfcIdCopy(map);
            var contextType_2 = ContextType.IfcIdCopy(map);
            var worldCoordinateSystem_5 = WorldCoordinateSystem.IfcIdCopy(map);
            var trueNorth_6 = TrueNorth.IfcIdCopy(map);
            // The public constructor already calls AddToDatabase, so the new object is registered
            // in other even though the method comment says otherwise.
            var item = new IfcGeometricRepresentationContext(other, newIfcId
                , contextIdentifier_1
                , contextType_2
                , CoordinateSpaceDimension
                , Precision
                , worldCoordinateSystem_5
                , trueNorth_6
                );
        } // ~AddCopyTo

        /// <summary>
        /// Spawn a deep copy of 'this' entity to another database.
        /// Referenced objects SHOULD also be deep copied and new (unused) ids be allocated,
        /// but this cannot happen if spawing.
        /// 
        /// The copied object is added by the calls to the target database.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="other"></param>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map
            , Dictionary<IfcId, List<IfcId>> thisAddOns
            , IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in map has been copied or matched before. Skipping it keeps shared
            // contexts from being copied twice and stops repeated visits on cycles.
            if (!map.ContainsKey(this.IfcId))
            {
                // References are spawned first so that the hash and the duplicate lookup below use
                // ids from the target store.
                var contextIdentifier_1 = ContextIdentifier.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contextType_2 = ContextType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var worldCoordinateSystem_5 = WorldCoordinateSystem.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var trueNorth_6 = TrueNorth.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hash = ComputeContentHash(contextIdentifier_1, contextType_2
                    , CoordinateSpaceDimension
                    , Precision
                    , worldCoordinateSystem_5
                    , trueNorth_6
                    );
                var sameHashIds = target.ExistingIfcId(
                    new IfcGeometricRepresentationContext(null, IfcId.Null, contextIdentifier_1, contextType_2, CoordinateSpaceDimension, Precision, worldCoordinateSystem_5, trueNorth_6, hash)
                    );
                // Unlike Spawn, a hash match is confirmed with DeepEquals, because different
                // content can share a CRC. Candidates are tried in ascending id order, so the
                // result does not depend on the order the lookup returns them.
                if (sameHashIds != null) foreach (var sameHashId in sameHashIds.OrderBy(x => x.Id))
                    {
                        var sameHashItem = (IfcGeometricRepresentationContext)target.GetObject(sameHashId);
                        if (DeepEquals(thisAddOns, sameHashItem, targetAddOns, false))
                        {
                            // The first deep-equal entity in the target is reused and nothing new
                            // is created, so its add-ons are not spawned again.
                            map.Add(this.IfcId, sameHashId);
                            return;
                        }
                    }
                {
                    var item = new IfcGeometricRepresentationContext(target, new IfcId(target.MaxIfcId() + 1), contextIdentifier_1, contextType_2
                            , CoordinateSpaceDimension
                            , Precision
                            , worldCoordinateSystem_5
                            , trueNorth_6
                            , hash);
                    item.AddToDatabase();
                    // The mapping is recorded before the add-ons are spawned, so an add-on that
                    // refers back to this entity resolves to the new id.
                    map.Add(this.IfcId, item.IfcId);
                    // spawn any add-ons
                    if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
                        foreach (var addOnItem in addOnIds
                            .Select(id => Database.GetObject(id))
                            .Where(x => x != null
                            ))
                            addOnItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                }
            }
        } // ~SpawnDeepCopyTo

        /// <summary>
        /// Spawn to target only if 'this' is not present the target.
        /// Add add-ons attributes.
        /// 
        /// The attribute added to the hook instance is expected to be a list so that several add ons may be added.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map
            , Dictionary<IfcId, List<IfcId>> thisAddOns
            , IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns
            , IfcId hookId)
        {
            // No add-ons
        }

        /// <summary>
        /// Compare operation SHOULD NOT compare Id.Id and VersionId but data content.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        } // ~SameData

        /// <summary>
        /// Compare operation SHOULD NOT compare Id.Id and VersionId but (value) content.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool SameContent(IIfcBase item)
        {
            // A null item, another type, or a subclass with a different class id never counts as
            // equal. Ids are not compared, only the six attribute entries.
            if (item == null) return false;
            if (item is IfcGeometricRepresentationContext other)
            {
                if (IfcClassId.IfcGeometricRepresentationContext == other.ClassId())
                {
                    if (other.ContextIdentifier == ContextIdentifier)
                        if (other.ContextType == ContextType)
                            if (other.CoordinateSpaceDimension == CoordinateSpaceDimension)
                                if (other.Precision == Precision)
                                    if (other.WorldCoordinateSystem == WorldCoordinateSystem)
                                        if (other.TrueNorth == TrueNorth)
                                            return true;
                }
            }
            return false;
        } // ~ SameContent

        /// <summary>
        /// Note that the hash is the inverse of the computed Crc32.
        /// </summary>
        /// <param name="contextIdentifier_1"></param>
        /// <param name="contextType_2"></param>
        /// <param name="coordinateSpaceDimension_3"></param>
        /// <param name="precision_4"></param>
        /// <param name="worldCoordinateSystem_5"></param>
        /// <param name="trueNorth_6"></param>
        /// <returns></returns>
        static uint ComputeContentHash(Entry<IfcId> contextIdentifier_1
            , Entry<IfcId> contextType_2
            , Entry<int> coordinateSpaceDimension_3
            , Entry<double> precision_4
            , Entry<IfcId> worldCoordinateSystem_5
            , Entry<IfcId> trueNorth_6
            )
        {
            // The fields are fed in declaration order and the result is the inverted CRC. Equal
            // content always gives an equal hash, but an equal hash does not prove equal content.
            var crc32 = new Crc32();
            ImportIO.Add(crc32, contextIdentifier_1);
            ImportIO.Add(crc32, contextType_2);
            ImportIO.Add(crc32, coordinateSpaceDimension_3);
            ImportIO.Add(crc32, precision_4);
            ImportIO.Add(crc32, worldCoordinateSystem_5);
            ImportIO.Add(crc32, trueNorth_6);
            return crc32.Inverse;
        } // ~ComputeContentHash

        /// <summary>
        /// List the Ids of instances referencing "this" via add-ons
        /// (used during spawning).
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // An empty result is required here. Spawning relies on it to treat this entity as
            // never hooked onto another one.
            return Enumerable.Empty<IfcId>(); // none - do not remove
        } // ~AddOnTo
        #region Deep comparison
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            // References are hashed by what they point to, not by their id value. Equal structures
            // held in two stores under different ids therefore hash the same.
            ImportDeepComparison.AddDeepHash(crc32, Database
                , ContextIdentifier, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database
                , ContextType, addOns);
            ImportIO.Add(crc32, CoordinateSpaceDimension);
            ImportIO.Add(crc32, Precision);
            ImportDeepComparison.AddDeepHash(crc32, Database
                , WorldCoordinateSystem, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database
                , TrueNorth, addOns);
            List<IfcId> expressSetIfcId;
            // Add-ons registered under this id take part in the hash. When there are none, or
            // addOns is null, a null set is passed in.
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var setIfcId)) expressSetIfcId = setIfcId;
            else expressSetIfcId = null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, expressSetIfcId, addOns, true));
            return crc32.Inverse;
        } // ~DeepHash
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcGeometricRepresentationContext other)) return false;
            // Checks run from cheapest to most expensive, and the first mismatch returns false.
            // The plain values are compared directly, and references are compared deeply across
            // both databases.
            if (IfcClassId.IfcGeometricRepresentationContext != other.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database
                , ContextIdentifier, thisAddOns
                    , other.Database, other.ContextIdentifier, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database
                , ContextType, thisAddOns
                    , other.Database, other.ContextType, itemAddOns))
                return false;
            if (CoordinateSpaceDimension != other.CoordinateSpaceDimension) return false;
            if (Precision != other.Precision) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database
                , WorldCoordinateSystem, thisAddOns
                    , other.Database, other.WorldCoordinateSystem, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(this.Database
                , TrueNorth, thisAddOns
                    , other.Database, other.TrueNorth, itemAddOns))
                return false;
            List<IfcId> expressSetIfcId;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var setIfcId)) expressSetIfcId = setIfcId;
            else expressSetIfcId = null;
            List<IfcId> otherExpressSetIfcId;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherSetIfcId)) otherExpressSetIfcId = otherSetIfcId;
            else otherExpressSetIfcId = null;
            // The add-on sets are looked up in each side's own map by each side's own id. Both
            // must match for the entities to be equal.
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, expressSetIfcId, thisAddOns, other.Database, otherExpressSetIfcId, itemAddOns, true)) return false;
            return true;
        } // ~DeepEquals
        #endregion

        #region Inverse relationships
        /// <summary>
        /// IFC4x3 : IfcGeometricRepresentationSubContext.ParentContext
        /// </summary>
        public IEnumerable<IfcGeometricRepresentationSubContext> HasSubContexts => Database.GetAllEntitiesOfType(IfcClassId.IfcGeometricRepresentationSubContext)
            .Select(x => (IfcGeometricRepresentationSubContext)x)
            .Where(x => x.ParentContext.Data == DataEntry.Value && x.ParentContext.Value == this.IfcId)
        ;
        /// <summary>
        /// IFC4x3 : IfcCoordinateOperation.SourceCRS
        /// </summary>
        public IEnumerable<IfcCoordinateOperation> HasCoordinateOperation => Database.GetAllEntitiesOfType(IfcClassId.IfcCoordinateOperation)
            .Select(x => (IfcCoordinateOperation)x)
            .Where(x => x.SourceCRS.Data == DataEntry.Value && x.SourceCRS.Value == this.IfcId)
        ;
        #endregion
    } // ~IfcGeometricRepresentationContext
} // ~namespace
