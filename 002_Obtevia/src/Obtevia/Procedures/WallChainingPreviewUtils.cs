/*
 * Holds per-model state for a wall chaining preview and turns it into a procedure preview.
 * ResetProductInfos runs a wall traversal over a model's input products, gives each one a lead
 * surface side from the traversal result, and stores the resulting chains as groups. It replaces
 * every ProductInfo, so per-side preview breps start empty after a reset. CollectFromModelInfos
 * then gathers, for each model and input product, the breps stored for the side chosen by a
 * caller-supplied function and pairs them with a conversion out of model units.
 */
using Obtevia.GeometryOperations;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public class ProductInfo
    {
        /// <summary>
        /// Preview geometry keyed by lead surface side; empty when constructed.
        /// </summary>
        public Dictionary<LeadSurfaceUse, List<Brep>> PreviewBrepsPerSide;
        /// <summary>
        /// Side derived from the chaining result when the info was created.
        /// </summary>
        public LeadSurfaceUse OriginalSide;

        public ProductInfo(LeadSurfaceUse originalSide)
        {
            OriginalSide = originalSide;
            PreviewBrepsPerSide = new Dictionary<LeadSurfaceUse, List<Brep>>();
        }
    }

    public class ModelInfo
    {
        /// <summary>
        /// CollectFromModelInfos indexes this for every entry of InputProducts, which
        /// ResetProductInfos provides.
        /// </summary>
        public Dictionary<QGuid, ProductInfo> ProductInfos;
        public HashSet<QGuid> InputParts;
        public IList<QGuid> InputProducts;
        /// <summary>
        /// Chains from the last traversal, replaced on each reset.
        /// </summary>
        public List<List<QGuid>> Groups;

        public ModelInfo(HashSet<QGuid> inputParts, IList<QGuid> inputProducts)
        {
            InputParts = inputParts;
            InputProducts = inputProducts;
            ProductInfos = new Dictionary<QGuid, ProductInfo>();
            Groups = new List<List<QGuid>>();
        }
    }

    public static class WallChainingPreviewUtils
    {
        public const string WallChainStateName = "Wall chain state";

        public static async Task ResetProductInfos(ModelInfo modelInfo, Model model, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            WallsTraversalHelper chainingHelper = new WallsTraversalHelper(model);
            chainingHelper.SetSelectedProducts(modelInfo.InputProducts);

            GeometryMetaDataTable geomMetaData = await model.GetGeometryMetaData();

            // Only products with layer usage data carrying a RefNormalDirection or an
            // OffsetFromAxis become traversal starting points; the rest are still part of the
            // selection.
            chainingHelper.SetStartingProducts(modelInfo.InputProducts
                .Where(prod => 
                {
                    var used = geomMetaData.GetLayerUsageData(prod);
                    var usedP = geomMetaData.GetLayerUsageData(prod);
                    return used is not null && (used.RefNormalDirection is not null || used.OffsetFromAxis is not null && usedP is not null);
                }));

            await chainingHelper.Run(scopeFilter, isCanceledWithYield);
            

            // Clearing drops infos for products no longer in the input and discards earlier
            // preview breps.
            modelInfo.ProductInfos.Clear();
            foreach (QGuid product in modelInfo.InputProducts)
            {
                modelInfo.ProductInfos[product] = new ProductInfo(GetSideFromChaining(product, chainingHelper));
            }

            modelInfo.Groups = chainingHelper.GetChains();
        }

        /// <summary>
        /// Mapping: a product missing from the traversal result gets Reference, a reversed one gets
        /// Reference, and a non-reversed one gets Opposing.
        /// </summary>
        private static LeadSurfaceUse GetSideFromChaining(QGuid product, WallsTraversalHelper chainingHelper)
        {
            if(!chainingHelper.Result.TryGetValue(product, out bool reverse))
            {
                return LeadSurfaceUse.Reference;
            }

            return reverse ? LeadSurfaceUse.Reference : LeadSurfaceUse.Opposing;
        }

        public static async Task<Procs.ProcedurePreview> CollectFromModelInfos(Dictionary<Model, ModelInfo> modelInfos, Parts parts, Func<QGuid, Model, LeadSurfaceUse?> getLeadSurfaceUse)
        {
            List<Procs.PreviewBrepCollection> allPreviews = new List<Procs.PreviewBrepCollection>();
            foreach (var (model, modelInfo) in modelInfos)
            {
                GeometryTable geomTable = await model.GetGeometry();

                // The combined transformation scales by 1/OneMeter and translates by
                // GlobalTranslation; for example, OneMeter = 1000 gives a scale of 0.001.
                var preTransformation = Conversion.ToTransformation(TransformCreator.Scale(1.0 / geomTable.OneMeter).ConcatenateAfter(TransformCreator.Translation(geomTable.GlobalTranslation)));
                foreach (QGuid prod in modelInfo.InputProducts)
                {
                    // The indexer throws KeyNotFoundException if ResetProductInfos has not filled
                    // an entry for this product.
                    ProductInfo productInfo = modelInfo.ProductInfos[prod];

                    LeadSurfaceUse? side = getLeadSurfaceUse(prod, model);
                    // A product produces no preview when the callback gives no side or when no
                    // breps are stored for that side.
                    if(side is not null && productInfo.PreviewBrepsPerSide.TryGetValue(side.Value, out List<Brep> breps))
                    {
                        var previews = new Procs.PreviewBrepCollection(breps, prod, preTransformation);
                        allPreviews.Add(previews);
                    }
                }
            }

            Procs.ProcedurePreview preview = new Procs.ProcedurePreview(allPreviews, Parts.Empty, Transformation.Identity, parts, null, false);
            return preview;
        }
    }
}
