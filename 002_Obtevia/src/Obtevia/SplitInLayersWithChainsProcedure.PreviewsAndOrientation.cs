/*
 * Fills in missing preview geometry for the split-in-layers procedure and maps a product's
 * orientation state to the lead surface it uses. For each model, GenerateMissingPreviews looks up
 * each input product's current orientation and collects the products with no cached preview for
 * that side. It then fetches their previews in one call and stores them per side. Orientation
 * comes from a two-state ProductState built from the groups of every model: state 0 keeps a
 * product's original side and state 1 flips it.
 */
using Obtevia.GeometryOperations;
using Obtevia.Procedures;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        internal partial class SplitInLayersWithChainsProcedure : Procedure
        {
            /// <summary>
            /// Previews already cached for a product and side are reused; only a missing side
            /// triggers a fetch.
            /// </summary>
            private async Task GenerateMissingPreviews(ProductState compositionOrientation, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                foreach ((Model model, var modelInfo) in _modelInfos)
                {
                    var scopeFilter = scopeFilters.GetScopeFilter(model);

                    var missingProducts = new List<QGuid>();
                    var prod2refSideUse = new Dictionary<QGuid, bool>();// true = ref, false = ext
                    foreach (var prod in modelInfo.InputProducts)
                    {
                        var orientation1 = this.GetCurrentOrientation(prod, model, compositionOrientation);
                        // A null orientation, for example when no ProductState is given or the
                        // product is not tracked, falls back to the reference side.
                        var orientation = orientation1.HasValue ? orientation1.Value : LeadSurfaceUse.Reference;

                        if (!modelInfo.ProductInfos.TryGetValue(prod, out var productInfo) || !productInfo.PreviewBrepsPerSide.ContainsKey(orientation))
                        {
                            missingProducts.Add(prod);
                            // TryAdd keeps the first side recorded if a product appears twice in
                            // the input list.
                            prod2refSideUse.TryAdd(prod, orientation == LeadSurfaceUse.Reference);
                        }
                    }

                    if (missingProducts.Count != 0)
                    {
                        var dict = await PlySplittingHelper.GetPreviewBreps(missingProducts, model, isCanceledWithYield, scopeFilter, prod2refSideUse);

                        foreach (var prod in missingProducts)
                        {
                            // Rebuilds the side from the flag stored above so the preview is
                            // stored under the key that was requested.
                            var orientation = prod2refSideUse.TryGetValue(prod, out var useRefBrep) ? (useRefBrep ? LeadSurfaceUse.Reference : LeadSurfaceUse.Opposing) : LeadSurfaceUse.Reference;
                            if (modelInfo.ProductInfos.TryGetValue(prod, out var productInfo))
                            {
                                // A product the helper returned nothing for gets an empty list,
                                // which still counts as present in the ContainsKey check above and
                                // so is not fetched again.
                                productInfo.PreviewBrepsPerSide[orientation] = dict.TryGetValue(prod, out var previewBreps) ? previewBreps : new List<Brep>();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns null when no state object is given or the model or product is not tracked;
            /// otherwise it translates the product's state relative to its original side.
            /// </summary>
            private LeadSurfaceUse? GetCurrentOrientation(QGuid productGuid, Model model, ProductState orientation)
            {
                if(orientation == null)
                {
                    return null;
                }

                if(!this._modelInfos.TryGetValue(model, out var modelInfo))
                {
                    return null;
                }    

                if(!modelInfo.ProductInfos.TryGetValue(productGuid, out var productInfo))
                {
                    return null;
                }

                var orientationState = orientation.GetState(productGuid);

                return GetOrientation(productInfo.OriginalSide, orientationState);
            }

            /// <summary>
            /// Example: original Reference with state 1 gives Opposing, and any state above 1 gives
            /// null.
            /// </summary>
            private static LeadSurfaceUse? GetOrientation(LeadSurfaceUse original, uint state)
            {
                switch (state)
                {
                    case 0: return original;
                    case 1: return original == LeadSurfaceUse.Reference ? LeadSurfaceUse.Opposing : LeadSurfaceUse.Reference;
                    default: return null;
                }
            }

            private enum StateEvaluation
            {
                Ok,
                NoSelection,
                CantBeSplit,
            }

            private ProductState GenerateProductState()
            {
                var listOfGroups = new List<List<QGuid>>();
                foreach ((Model model, var modelInfo) in this._modelInfos)
                {
                    listOfGroups.AddRange(modelInfo.Groups);
                }
                // Two states make cycling a product toggle between its original and flipped side.
                // The groups of every model are pooled into one state object.
                return new ProductState(2,listOfGroups);
            }
        }
    }
}
