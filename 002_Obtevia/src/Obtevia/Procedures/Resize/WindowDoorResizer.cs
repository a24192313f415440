using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using OblaVio.BrepVariants;

namespace Obtevia.Procedures.Resize;

/// <summary>
/// Finds the wall openings around a set of products and then resizes and moves everything inside
/// them. Initialize must succeed before ApplyChanges, because ApplyChanges reads the relations
/// graph that Initialize builds.
/// </summary>
public class WindowDoorResizer
{
    public string? LogPath { get; set; }
    public RelationsAnalyser.ExtentsInformation? Extents => RelationsGraph?.Extents;

    public async Task<bool> Initialize(IEnumerable<QGuid> guids, Model model, ScopeFilter scopeFilter,
        ErrorCollection? errors)
    {
        // Clears the previous graph so that a failed initialization leaves no graph from an
        // earlier call behind.
        RelationsGraph = null;
        return await FindSize(guids, model, scopeFilter, errors);
    }

    /// <summary>
    /// Results are filled by the changes calculator and keyed by instance path. Returns false
    /// without touching the model when no changes can be determined.
    /// </summary>
    public async Task<bool> ApplyChanges(List<(IwVector3d dir, double dist)> changes, Dictionary<InstancePath, OblaVio.BrepVariants.Brep> results, Model model, ErrorCollection? errors, bool proportional = true)
    {
        var changesCalculator = new ChangesCalculator(RelationsGraph)
        {
            LogPath = LogPath
        };
        if (!await changesCalculator.DetermineChanges(changes, results, model, errors, proportional))
            return false;
        await DirectGeometryChange.ExecuteBrepOperation(results.Keys,
            async (_, toWorld, originalPath) =>
            {
                // Paths without a computed result get an empty brep.
                if (!results.TryGetValue(originalPath, out var outputBrep))
                    return OblaVio.BrepVariants.Brep.Empty();
                // The result is in world coordinates. A copy moved by the inverse of toWorld into
                // the instance's local frame is written, so the caller's result stays in world
                // coordinates.
                return outputBrep.GetTransformedClone(toWorld.Invert());
            }, model, errors, detachMetadata: true);
        return true;
    }

    public async Task<bool> ApplyChanges(List<(IwVector3d dir, double dist)> changes, Model model, ErrorCollection? errors, bool proportional = true) {
        // Callers that don't need the computed breps get a throwaway dictionary.
        var d = new Dictionary<InstancePath, OblaVio.BrepVariants.Brep>();
        return await ApplyChanges(changes, d, model, errors, proportional);
    }
    
    /// <summary>
    /// Checks for the openings the given elements are in. Then determines the position of all the elements inside these openings.
    /// They will then be resized and moved by the displacement of the changes list. Openings will move proportionally.
    /// </summary>
    /// <param name="productsToResize">The products to resize</param>
    /// <param name="newOffsets">The list of changes. Direction can be any vector inside the plane of the wall the products are in.</param>
    /// <param name="model">The model.</param>
    /// <param name="errors">Errors that might occur during the procedure.</param>
    /// <param name="proportional">Whether to scale the openings proportional.</param>
    /// <returns>true on success; false otherwise.</returns>
    public static async Task<bool> Resize(IEnumerable<QGuid> productsToResize, List<(IwVector3d dir, double dist)> newOffsets, Model model, ScopeFilter scopeFilter, ErrorCollection? errors, bool proportional = true)
    {
        // Each call uses a fresh resizer, so no graph carries over between resizes.
        var resizer = new WindowDoorResizer();
        if (!await resizer.Initialize(productsToResize, model, scopeFilter, errors))
            return false;
        return await resizer.ApplyChanges(newOffsets, model, errors, proportional);
    }

    private RelationsAnalyser? RelationsGraph { get; set; }

    private async Task<bool> FindSize(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, ErrorCollection? errors)
    {
        var opexExtractor = new OpeningExtractor(model);
        await opexExtractor.ExamineProducts(products, scopeFilter);
        // Nothing can be resized without an opening, so an empty result is reported as an error.
        if (opexExtractor.FoundOpenings.Count == 0)
        {
            errors?.AddError(new CalculationError(QLogLevel.Error, "No opening has been found."));
            return false;
        }
        //Find wall orientation
        var wallOrientation = await opexExtractor.GetOpeningBasis(opexExtractor.FoundOpenings.First().Item2,
            scopeFilter);
        if (!wallOrientation.HasValue)
        {
            errors?.AddError(new CalculationError(QLogLevel.Error, "Failed to determine the window axes."));
            return false;
        }

        // Add the products inside the openings to the query set and then determine all products that are related to any of these via relationships that OpeningExtractor is interested in.
        var allProductsOfInterest = products.ToHashSet();
        allProductsOfInterest.UnionWith(opexExtractor.ProductsInsideOpenings);
        var openingFaces = new HashSet<FullSubentPath>();
        foreach (var openingFace in opexExtractor.FoundOpenings)
        {
            var faces = openingFace.Item2;
            openingFaces.UnionWith(faces);
        }
        var connectTable = await model.GetRelationTable();
        // We merge the opening generated by voids as well
        var allVoids = OpeningExtractor.FindRelatedVoids(allProductsOfInterest, connectTable, scopeFilter);
        // Products that create voids are merged so that openings cut by voids move together with
        // the others.
        var voidProds = allVoids.Values.ToHashSet();
        RelationsGraph = new RelationsAnalyser();
        if (!await RelationsGraph.Initialize(allProductsOfInterest, openingFaces, wallOrientation.Value, voidProds,
                model, scopeFilter, errors))
            return false;
        // The relations log is written only when a log path is set.
        if (!LogPath.IsNullOrEmpty())
            RelationsGraph.WriteRelationsToLog($"{LogPath}/relations.txt");
        return true;
    }
}
