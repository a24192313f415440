using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;

namespace Obtevia.Procedures
{
  public sealed partial class LayersConnectionHelper
  {
    private sealed partial class ProductStructureAnalyzer
    {
      /// <summary>
      /// Sorts layers in ascending order of where each layer's first product lies along the
      /// outward reference normal of the first layer: the middle of each product's reference lead
      /// surface is projected onto that normal. An error names the first product without lead
      /// surfaces.
      /// </summary>
      private async Task<CalculationError?> SortComplexLayersByLeadSurfaces(List<ComplexLayer> layers, ScopeFilter scopeFilter)
      {
        if (layers.Count < 2)
          return null;

        var positions = new Dictionary<ComplexLayer, double>();
        IwVector3d? direction = null;
        foreach (var layer in layers)
        {
          var product = layer.Products[0];
          var (leadSurfaces, _, error) = await product.GetLeadSurfacesWithBreps(_model, scopeFilter);
          if (error != null || leadSurfaces == null)
            return error ?? new CalculationError(QLogLevel.Error, "Can't get lead surfaces of the layer", productGuid: product);

          direction ??= leadSurfaces.GetOutwardRefNormal().Normalize();
          positions[layer] = GetMidPosFromSurface(leadSurfaces.GetReferenceSurface()).Dot(direction.Value);
        }

        layers.Sort((first, second) => positions[first].CompareTo(positions[second]));
        return null;
      }
    }
  }
}
