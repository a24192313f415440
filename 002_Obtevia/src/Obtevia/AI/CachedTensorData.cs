/*
 * Memoizes the geometry queries used while building tensors: the bounds of each object by id, and
 * the bounds of the whole model, both divided by the geometry table's OneMeter value. The
 * geometry, relation and declaration tables are fetched from the Model only when first needed and
 * are then reused, so one instance belongs to one Model.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia.AI
{
    public class CachedTensorData
    {
        public readonly Model Model;
        private GeometryTable? _geometryTable;
        private RelationTableState? _relationTable;
        private DeclarationTableState? _declarations;

        private Dictionary<QGuid, Vector3Bounds> _objectBounds = new();
        private Vector3Bounds? _modelBounds = null;

        public CachedTensorData(Model model)
        {
            Model = model;
        }
        
        public async Task<Vector3Bounds> ObjectBounds(QGuid id)
        {
            if (!_objectBounds.TryGetValue(id, out var value))
            {
                _geometryTable ??= await Model.GetGeometry();

                // Multiplying by 1/OneMeter rescales the bounds; with OneMeter at 1000, a bound
                // from 0 to 5000 becomes 0 to 5. A missing result stays null.
                Vector3Bounds? ownBounds = (await _geometryTable.GetBounds(id)) * (1f / (float)_geometryTable.OneMeter);
                if (ownBounds is Vector3Bounds bounds)
                {
                    value = bounds;
                }
                else
                {
                    // An object without geometry of its own takes the union of its children's
                    // non-empty bounds. These are found recursively and are already rescaled, so
                    // nothing is scaled twice.
                    var childBounds = new List<Vector3Bounds>();

                    _relationTable ??= await Model.GetRelationTable();

                    foreach (var child in _relationTable.GetChildren(id, new ScopeFilter()))
                    {
                        var childBound = await ObjectBounds(child);
                        if (!childBound.IsEmpty)
                        {
                            childBounds.Add(childBound);
                        }
                    }

                    value = Vector3Bounds.Union(childBounds);
                }

                // The result is cached even when it is empty, so later calls for the same id skip
                // the tables.
                _objectBounds[id] = value;
            }

            return value;
        }

        public async Task<Vector3Bounds> ModelBounds()
        {
            if (!_modelBounds.HasValue)
            {
                var allBounds = new List<Vector3Bounds>();

                _geometryTable ??= await Model.GetGeometry();
                _declarations ??= await Model.GetDeclarationTable();

                foreach (var (guid, _) in _declarations.GetEnumerator(new ScopeFilter()))
                {
                    if ((await _geometryTable.GetBounds(guid)) is Vector3Bounds bounds)
                    {
                        allBounds.Add(bounds);
                    }
                }

                // The raw bounds of every declared object are united first and rescaled once.
                // Unlike ObjectBounds, objects without bounds of their own contribute nothing
                // here.
                _modelBounds = Vector3Bounds.Union(allBounds) * (1f / (float)_geometryTable.OneMeter);
            }

            return _modelBounds.Value;
        }
    }
}
