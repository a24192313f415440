/*
 * Turns one object of a model into fixed-width feature blocks. Each generator has a Length, and
 * its WriteTensor writes at startIndex and returns the index just after its block, so calls can be
 * chained. Each type generator maps object definition enum values 0 to 499 to slots. They record,
 * in turn, the object's own type hierarchy as flags, counts of descendant types, ancestor types
 * weighted by closeness, and the types of nearby objects weighted by distance and size. The
 * logical property generator supplies non-custom logical properties and values of 1, -1 or 0 to
 * its base class.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.SystemNumericsExtensions;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.AI
{
    public class LogicalPropertyTensorGenerator : FullPropertyPathTensorGenerator<LogicalProperty>
    {
        public static LogicalPropertyTensorGenerator Create()
        {
            // This uses every logical property sub-name collected in TensorTools, and CreateExcept
            // removes the given names from that set.
            return new LogicalPropertyTensorGenerator(TensorTools.AllLogicalProperties);
        }

        public static LogicalPropertyTensorGenerator CreateExcept(params string[] except)
        {
            return new LogicalPropertyTensorGenerator(TensorTools.AllLogicalProperties.Except(except));
        }

        private LogicalPropertyTensorGenerator(IEnumerable<string> properties) : base(properties)
        {
        }

        protected override IEnumerable<(FullPropertyPathId, LogicalProperty)> GetProperties(PropertyTableState properties, QGuid id)
        {
            // Properties whose source is custom are dropped, so only standard property paths feed
            // the tensor.
            return properties.LogicalProperties.GetAllProperties(id).Where(p => p.fppId.Source.IsCustom() == false);
        }

        protected override float ComputeValue(LogicalProperty propertyData)
        {
            if (propertyData.Value == LogicalEnum.True) return 1;
            if (propertyData.Value == LogicalEnum.False) return -1;
            // ignore Unknown and Nothing
            return 0;
        }
    }

    public class DescendantsTypeTensorGenerator: TensorGenerator
    {
        public static DescendantsTypeTensorGenerator Create()
        {
            return new DescendantsTypeTensorGenerator();
        }

        public override int Length => 500;

        /// <summary>
        /// Counts each descendant under its exact enum value. The object itself is not counted,
        /// because TraverseDescendants yields only children and below. Slots are incremented rather
        /// than set, so the block must start at zero, and descendants without a declaration are
        /// skipped.
        /// </summary>
        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Model model, QGuid guid)
        {
            var declarations = await model.GetDeclarationTable();
            var descendGuids = guid;
            var relations = await model.GetRelationTable();
            foreach (var descendGuid in TensorTools.TraverseDescendants(descendGuids, relations))
            {
                if (declarations.TryGet(descendGuid, out var declaration))
                {
                    var i = (ushort)declaration.AsIfcObjectDefinitionEnum;
                    if (i >= 0 && i <= 499) writeTo[startIndex + i]++;
                }
            }
            return startIndex + Length;
        }
    }

    public class ObjectTypeTensorGenerator : TensorGenerator
    {
        public static ObjectTypeTensorGenerator Create()
        {
            return new ObjectTypeTensorGenerator();
        }

        public override int Length => 500;

        /// <summary>
        /// Sets a 1 for every enum value whose info reports the object as a descendant, so one
        /// object can mark several slots. A guid that is not declared leaves the block untouched.
        /// </summary>
        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Model model, QGuid guid)
        {
            var declarations = await model.GetDeclarationTable();
            if (declarations.TryGet(guid, out var objectId) == true)
            {
                foreach (IfcObjectDefinitionEnum value in Enum.GetValues(typeof(IfcObjectDefinitionEnum)))
                {
                    var objectType = ObjectInfo.GetObjectDefInfo(value);
                    if (objectType is null) continue; // unknown type
                    if (objectType.HasDescendant(objectId) == true)
                    {
                        var i = (ushort)value;
                        if (i >= 0 && i <= 499) writeTo[startIndex + i] = 1; ;
                    }
                }
            }

            return startIndex + Length;
        }
    }

    public class PathToRootTypeTensorGenerator : TensorGenerator
    {
        public static PathToRootTypeTensorGenerator Create()
        {
            return new PathToRootTypeTensorGenerator();
        }

        public override int Length => 500;

        /// <summary>
        /// Walks upward from the direct parent until GetParent returns QGuid.Empty, adding 1, 0.5,
        /// 0.25 and so on to each ancestor's type slot. The object's own type is not included.
        /// </summary>
        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Model model, QGuid guid)
        {
            var declarations = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();
            float weight = 1;
            var currentGuid = relationTable.GetParent(guid, new ScopeFilter());
            while (currentGuid != QGuid.Empty)
            {
                if (declarations.TryGet(currentGuid, out var objectId) == true)
                {
                    var i = (ushort)objectId.AsIfcObjectDefinitionEnum;
                    // As in the other type generators, types whose enum value is above 499 are
                    // skipped, since the block is only 500 slots wide.
                    if (i >= 0 && i <= 499) writeTo[startIndex + i] += weight;
                    // The weight halves only after a declared ancestor, so an undeclared one
                    // neither adds anything nor uses up a step. For example, a parent of type A, a
                    // grandparent of type B and a next ancestor of type A give A 1.25 and B 0.5.
                    weight /= 2;
                }
                currentGuid = relationTable.GetParent(currentGuid, new ScopeFilter());
            }

            return startIndex + Length;
        }
    }

    public class ProximityTypesTensorGenerator : TensorGenerator
    {
        public static ProximityTypesTensorGenerator Create()
        {
            return new ProximityTypesTensorGenerator();
        }

        public override int Length => 500;

        /// <summary>
        /// This generator writes all 500 slots, so unlike the other type blocks it needs no zeroed
        /// buffer. Empty own bounds give all zeros.
        /// </summary>
        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Model model, QGuid guid, CachedTensorData cachedTensorData)
        {
            float[] values = new float[500];

            var myBounds = await cachedTensorData.ObjectBounds(guid);
            if (myBounds.IsEmpty == false)
            {
                var relations = await model.GetRelationTable();
                // The object, its descendants and its ancestors are kept out of the neighbour set,
                // so the block reflects only surrounding objects.
                var myBranchGuids = new HashSet<QGuid>(TensorTools.TraverseDescendants(guid, relations)) { guid };
                var parentGuid = relations.GetParent(guid, new ScopeFilter());
                while (parentGuid != QGuid.Empty)
                {
                    myBranchGuids.Add(parentGuid);
                    parentGuid = relations.GetParent(parentGuid, new ScopeFilter());
                }

                var geometry = await model.GetGeometry();
                // The search radius is the object's bounding diagonal, but never less than 10, and
                // it is added on every side of the bounds.
                var extendInMeter = Math.Max(10, myBounds.Size.Length());
                var extendVector = new Vector3Double(extendInMeter, extendInMeter, extendInMeter);
                // The radius is in meters, and the box is scaled by OneMeter for the spatial tree
                // query.
                var queryBounds = new Vector3Bounds((myBounds.Min - extendVector) * geometry.OneMeter, (myBounds.Max + extendVector) * geometry.OneMeter);
                var spacialTree = await model.GetSpatialTree();
                var declarations = await model.GetDeclarationTable();
                foreach (var proximityGuid in spacialTree.QueryObjects(queryBounds.ToIwExtent3d(), new ScopeFilter(), 1e-10))
                {
                    if (myBranchGuids.Contains(proximityGuid) == true) continue;
                    if (declarations.TryGet(proximityGuid, out var proximityId) == true)
                    {
                        var i = (ushort)proximityId.AsIfcObjectDefinitionEnum;
                        if (i >= 0 && i <= 499)
                        {
                            var proximityBounds = await cachedTensorData.ObjectBounds(proximityGuid);
                            var proximitySize = proximityBounds.Size.Length();
                            // A neighbour's contribution fades linearly with distance and grows
                            // with its size. With radius 10, a neighbour 4 away with diagonal 2
                            // adds (1 - 0.4) * 2 = 1.2, and one at or beyond the radius adds 0.
                            var relativeDistance = Math.Min(1, Vector3Bounds.Distance(myBounds, proximityBounds) / extendInMeter);
                            values[i] += (float)((1 - relativeDistance) * proximitySize);
                        }
                    }
                }
            }

            for (int i = 0; i < values.Length; ++i)
            {
                // The per-type sums are squashed into (-1, 1) only here, after all neighbours are
                // added, so 1.2 becomes about 0.545.
                writeTo[startIndex + i] = TensorTools.Compress(values[i]);
            }

            return startIndex + Length;
        }
    }
}
