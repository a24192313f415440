/*
 * Holds the final per-side result of the layer analysis: a map from material to products, the
 * sorted layer list for each side, and a flag telling how the layers were ordered.
 * ProductStructureAnalyzer builds it only after overlap removal and pruning of the material maps.
 */
using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using System.Collections.Generic;
using static Obtevia.Procedures.LayersConnectionHelper;
using static OblaVio.Booleans.BooleanOperations;

namespace Obtevia.Procedures
{
    public sealed partial class LayersConnectionHelper
    {
        private sealed partial class ProductStructureInformation
        {
            /// <summary>
            /// The flag comes from IsTargetDirectionDefined, so it is true only for eLConnect. In
            /// that case the source layers were sorted by direction rather than by lead surfaces.
            /// </summary>
            public ProductStructureInformation(
                IReadOnlyDictionary<LibraryDataId, List<QGuid>> sourceMaterialToProducts,
                IReadOnlyDictionary<LibraryDataId, List<QGuid>> targetMaterialToProducts,
                IReadOnlyList<ComplexLayer> sourceLayersSorted,
                IReadOnlyList<ComplexLayer> targetLayersSorted,
                bool isTargetProductsCollectionSortedByDirection)
            {
                SourceMaterialToProducts = sourceMaterialToProducts;
                TargetMaterialToProducts = targetMaterialToProducts;
                SourceLayersSorted = sourceLayersSorted;
                TargetLayersSorted = targetLayersSorted;
                IsTargetProductsCollectionSortedByDirection = isTargetProductsCollectionSortedByDirection;
            }
        }
    }
}
