/*
 * Decides which selected layers act as the sources and which as the target of a layer connection.
 * AutoDetectRoles classifies layers by orientation: one horizontal layer becomes the target, or,
 * with only vertical layers, one whose horizontal direction all the others agree with.
 * GetSourceAndTarget needs exactly two top-level products in a single model and hands the decision
 * to LayersConnectionHelper. Both methods return null whenever no decision can be made.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Procedures;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia;

public static partial class Procs
{
    public partial class ConnectLayersProcedure : Procedure
    {

        public ConnectLayersProcedure() : base(Localization.ProceduresConnectLayers)
        { }

        public static async Task<(Parts sourceParts, Parts targetParts)?> AutoDetectRoles(Parts inputParts, ScopeFilters scopeFilters)
        {
            (var layers, var model) = await GetLayers(inputParts, scopeFilters);
            // No layers or no model means there is nothing to classify.
            if (layers.IsNullOrEmpty() || model == null)
            {
                return null;
            }
            var horizontals = new List<QGuid>();
            var verticals = new List<QGuid>();

            var scopeFilter = scopeFilters.GetScopeFilter(model);

            foreach (var layer in layers)
            {
                var orientation = await SharedHeuristics.GetOrientation(layer, model, scopeFilter);
                if (orientation == SharedHeuristics.Orientation.Horizontal)
                {
                    horizontals.Add(layer);
                }
                else if (orientation == SharedHeuristics.Orientation.Vertical)
                {
                    verticals.Add(layer);
                }
            }
            // Any layer that is neither horizontal nor vertical makes the whole detection fail.
            if (horizontals.Count + verticals.Count != layers.Count)
            {
                return null; // autodetect failed
            }
            else if (horizontals.Count == 1) // one horizontal is enough to detect sources and target
            {
                // Exactly one horizontal becomes the target and every other layer a source, e.g.
                // three walls and one slab give the slab as target and the three walls as sources.
                var sources = layers.Where(layer => layer != horizontals[0]).Select(layer => new Part(model, layer));
                var target = new Part(model, horizontals[0]);
                return (Parts.Create(sources), Parts.Create(Std.Enumerate(target)));
            }
            else // too many or no horizontals found, searching for verticals
            {
                // Two or more horizontals are ambiguous; only the case with zero horizontals goes
                // on to the vertical search.
                if (horizontals.Count != 0)
                {
                    return null; // autodetect failed
                }
                else
                {
                    var horizontalDirs = new Dictionary<QGuid, IwVector3d>();
                    foreach (var layer in verticals)
                    {
                        // A vertical layer without a horizontal normal projection aborts
                        // detection.
                        var dir = await GetHorizontalNormalProjection(layer, model, scopeFilter);
                        if (dir == null)
                        {
                            return null; // autodetect failed
                        }
                        else
                        {
                            horizontalDirs[layer] = dir.Value;
                        }
                    }
                    foreach (var vertical in verticals)
                    {
                        // The first vertical whose direction has a dot product above 0.999 with
                        // every layer's normalized direction (its own included) becomes the
                        // target; if the layers do not all point the same way, no vertical passes
                        // and null is returned.
                        if (horizontalDirs.All(kvp => kvp.Value.Normalized().Dot(horizontalDirs[vertical]) > 0.999))
                        {
                            var sources = verticals.Where(v => v != vertical).Select(layer => new Part(model, layer));
                            var target = new Part(model, vertical);
                            return (Parts.Create(sources), Parts.Create(Std.Enumerate(target)));
                        }
                    }
                    return null; // autodetect failed
                }
            }

        }

        public static async Task<(Parts source, Parts target)?> GetSourceAndTarget(Parts parts, ScopeFilters scopeFilters)
        {
            var partsGroupedPerModel = parts.SplitPerModel();
            // Zero models or more than one model both return null.
            if (partsGroupedPerModel.Count != 1)
            {
                return null; // parts don't belong to the same model
            }
            var (model, partGuids) = partsGroupedPerModel.First();
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();

            var scopeFilter = scopeFilters.GetScopeFilter(model);
            // Only complete top-level products inside the scope filter count, and there must be
            // exactly two.
            var layers = partGuids.GetCompleteTopLevelProducts(declarations, relations, scopeFilter).ToArray();
            if (layers.Length != 2)
            {
                return null; // connectProcedure works with two layers
            }

            var connectionHelper = new Obtevia.Procedures.LayersConnectionHelper(model, null);
            var info = await connectionHelper.AutoDetectConnection(layers[0], layers[1], true, scopeFilter);
            if (info == null)
            {
                return null; // auto detection failed
            }

            // get the parts contained by the source/target layers
            var sources = info.Value.Source.GetLeafProducts(relations, scopeFilter).Select(guid => new Part(model, guid));
            var targets = info.Value.Target.GetLeafProducts(relations, scopeFilter).Select(guid => new Part(model, guid));

            return (Parts.Create(sources), Parts.Create(targets));
        }
    }
}
