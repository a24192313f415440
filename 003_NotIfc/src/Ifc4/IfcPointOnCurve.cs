/*
 * Holds one IFC point given by a reference to a curve and a parameter value along it. It has no
 * GUID, so records are matched by content alone. Spawn and SpawnDeepCopyTo look for an existing
 * record with the same content before adding one, while parsing and AddCopyTo register directly
 * through the public constructor. SameData and SameContent are the same test here, and the hash
 * and deep methods cover both attributes.
 */
using System.Linq;

namespace NotIfc.Ifc4 
{
    /// <summary>
    /// <p>An IfcPointOnCurve introduces the use of Cartesian Points to define where on a Curve a given Vertex lies.</p>
    /// </summary>
    ///
    /// <remarks>
    /// <list type ="bullet">
    /// <item><description>ENTITY IfcPointOnCurve
    ///     SUBTYPE OF (IfcPoint);
    ///       BasisCurve : IfcCurve;
    ///       PointParameter : IfcParameterValue;
    ///     END_ENTITY;</description></item>
    /// </list>
    /// </remarks>
    ///
    /// <remarks>
    /// <para> IFC Attribute Definition </para>
    /// <list type ="bullet">
    /// <item><description>BasisCurve: The curve which positions the point.</description></item>
    /// <item><description>PointParameter: The parameter value in the curve parameter space of the placement curve which identify the location of the point.</description></item>
    /// </list>
    /// </remarks>
    ///
    /// <remarks>
    /// <para> IFC Inheritance Graph </para>
    /// <list type ="bullet">
    /// <item><description>IfcRepresentationItem <- IfcGeometricRepresentationItem <- IfcPoint <- <b>IfcPointOnCurve</b></description></item>
    /// </list>
    /// </remarks>
    public sealed class IfcPointOnCurve : IfcPoint
    {
        /// <summary>
        /// The only reference attribute, so it is the one that ReferencedIfcIds, AddCopyTo and the
        /// deep methods remap or follow.
        /// </summary>
        public readonly Entry<IfcId> BasisCurve;
        /// <summary>
        /// Plain value, copied unchanged between databases and hashed directly, also in DeepHash.
        /// </summary>
        public readonly Entry<double> PointParameter;

        public override IfcClassId ClassId() => IfcClassId.IfcPointOnCurve;

        #region Constructors
        /// <summary>
        /// Computes the content hash from both attributes and registers the record in database.
        /// </summary>
        public IfcPointOnCurve(IfcDatabase database, IfcId id,
           Entry<IfcId> basisCurve_1,
           Entry<double> pointParameter_2) 
           : this(database, id, basisCurve_1, pointParameter_2, ComputeContentHash(basisCurve_1, pointParameter_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds without registering, for lookup probes and for copies that register explicitly
        /// afterwards.
        /// </summary>
        IfcPointOnCurve(IfcDatabase database, IfcId id,
           Entry<IfcId> basisCurve_1,
           Entry<double> pointParameter_2,
           uint contentHash) : base(database, id, contentHash)
        {
            BasisCurve = basisCurve_1;
            PointParameter = pointParameter_2;
        }


        ///<summary> For spawning IfcPointOnCurve instances<summary>
        public static IfcPointOnCurve Spawn(IfcDatabase db,
           Entry<IfcId> basisCurve_1,
           Entry<double> pointParameter_2)
        {
            var contenthash = ComputeContentHash(basisCurve_1, pointParameter_2);
            // With no GUID to check, an unregistered probe is looked up by content. If any ids are
            // found, the smallest is returned without a deeper comparison, so found ids 7 and 3
            // give record 3.
            var found = db.ExistingIfcId(new IfcPointOnCurve(null, IfcId.Null, basisCurve_1, pointParameter_2, contenthash));
            if (found != null) return (IfcPointOnCurve)db.GetObject(new IfcId(found.Min(x => x.Id)));

            // No match: the record takes MaxIfcId()+1 and is registered on the next lines, since
            // the private constructor does not do it.
            var id = new IfcPointOnCurve(db,
                 new IfcId(db.MaxIfcId() + 1),
                 basisCurve_1,
                 pointParameter_2, contenthash);
            id.AddToDatabase();
            return id;
        }

        ///<summary> For instantiation from IFC file syntax<summary>
        static public (bool, IfcBase) TryPointOnCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid dummy_1, System.Collections.Generic.List<string> data)
        {
            // Arguments start at data[0] because this entity has no GUID, and dummy_1 is not read.
            // A missing argument reads as "$", a failure logs a warning, clears ok and stores a
            // Null entry, and the record is still created and registered.
            var ok = true;
       string arg_0 = 0 < data.Count ? data[0] : "$";
       Entry<IfcId> BasisCurve;
       if(!ImportIO.TryFromIfcString(arg_0, out BasisCurve)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPointOnCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+arg_0);
       BasisCurve = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
       }

       string arg_1 = 1 < data.Count ? data[1] : "$";
       Entry<double> PointParameter;
       if(!ImportIO.TryFromIfcString(arg_1, out PointParameter)) 
       {
       ok = false;
       Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcPointOnCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from "+arg_1);
       // A failed parameter becomes a Null entry with 0.0 as its placeholder.
       PointParameter = new Entry<double>(DataEntry.Null, 0.0);
       }
            return (ok, new IfcPointOnCurve(database, id,       BasisCurve, PointParameter));
        }
       #endregion

        /// <summary>
        /// Writes one file-syntax line with the curve and then the parameter, the order the parser
        /// reads.
        /// </summary>
        public override string ToString() 
        { 
           return ImportIO.ToIfcString(IfcId) + "= IFCPOINTONCURVE(" 
                + ImportIO.ToIfcString(BasisCurve) + ","
                + ImportIO.ToIfcString(PointParameter) + ");"
                ;
        }

        #region Database
        #region Graph

    /// Enumerates referenced ifc Id's with no duplicates

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() 
        { 
        // Yields at most one id: the curve, when the entry holds a value and that id is not null.
        if(BasisCurve.Data == DataEntry.Value) {
            var value = BasisCurve.Value;
            if(!value.IsNull)
                yield return BasisCurve.Value;
        }
        }
        #endregion

        #region Import/Export

        /// <summary>
        /// Remaps the record's own id and the curve through map, keeps PointParameter, and
        /// registers the copy in other through the public constructor.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var basisCurve = BasisCurve.IfcIdCopy(map);
            new IfcPointOnCurve(other, id, basisCurve, PointParameter);
        }

                /// <summary>
                /// The curve is spawned first and the probe hash uses its target id. A candidate
                /// confirmed by DeepEquals in ascending Id order is reused; otherwise a record with
                /// MaxIfcId()+1 is registered and mapped before its add-ons are copied.
                /// </summary>
                public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
            var basisCurve = BasisCurve.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(basisCurve, PointParameter);
            var existing = target.ExistingIfcId(new IfcPointOnCurve(null, IfcId.Null, basisCurve, PointParameter, contentHash));
            if (existing != null)
            {
                // there might exist multiple elements, but we take the one with the lowest Id for deterministic behaviour
                foreach (var candidate in existing.OrderBy(x => x.Id))
                {
                var c = (IfcPointOnCurve)target.GetObject(candidate);
                if (DeepEquals(thisAddOns, c, targetAddOns, false))
                {
                    map.Add(this.IfcId, candidate);
                    return;
                }
                }
            }
            var spawned = new IfcPointOnCurve(target,
                 new IfcId(target.MaxIfcId() + 1),
                 basisCurve,
                 PointParameter, contentHash);
            spawned.AddToDatabase();
            map.Add(this.IfcId, spawned.IfcId);
            if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
            {
                if (addOns != null)
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
            }
            }
        }

        /// <summary>
        /// Does nothing for this type, and AddOnTo yields no ids.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            // With no identity attributes, SameData reduces to SameContent.
            return SameContent(item);
        }

        /// <summary>
        /// Compares the curve id and the parameter without following the curve.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var data = item as IfcPointOnCurve;
            if (data == null) return false;
            if (BasisCurve != data.BasisCurve) return false;
            if(PointParameter != data.PointParameter) return false;
            return true;
        }
        #endregion

        #region hashing

        /// <summary>
        /// Hashes the same two inputs that SameContent compares, so content matches share a hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> basisCurve_1,
           Entry<double> pointParameter_2) 
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, basisCurve_1);
            ImportIO.Add(crc, pointParameter_2);
            return crc.Inverse;
        }


        #endregion

        #region DeepComparison

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Follows the curve through Database, adds the parameter directly, then adds the add-on
        /// set for this IfcId, passing null when none is listed.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, BasisCurve, addOns);
            ImportIO.Add(crc, PointParameter);
            System.Collections.Generic.List<NotIfc.IfcId> addons = null;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var entries))
                addons = entries;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addons, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares the curves across both databases, the parameters by value, then the add-on sets
        /// of the two records.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var compare = item as IfcPointOnCurve;
            if (compare == null) return false;
            if (!Database.DeepEquals(BasisCurve, thisAddOns, compare.Database, compare.BasisCurve, itemAddOns)) return false;
            if (PointParameter != compare.PointParameter) return false;
            System.Collections.Generic.List<NotIfc.IfcId> addons = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var entries))
                addons = entries;
            System.Collections.Generic.List<NotIfc.IfcId> itemaddons = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(compare.IfcId, out var itementries))
                itemaddons = itementries;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addons, thisAddOns, compare.Database, itemaddons, itemAddOns, true);
        }
        #endregion
        #endregion

    }
}
