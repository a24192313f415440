/*
 * Builds the source-to-target product pairs for joining two stacks of sorted layers, and reshapes
 * breps so they meet a computed surface. Exact pairs come from layers that share a material. The
 * list they produce feeds the two no-match builders, which pair the remaining unconnected layers
 * with a fixed partner product on their side of the connected region. ConnectOperator keeps a
 * pending ModelModifications batch that ApplyModification commits to the model and then restarts.
 * Its connect methods gather tweak and intersection data before reshaping faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.Library;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace Obtevia.Procedures;

public sealed partial class LayersConnectionHelper
{
	private sealed partial class ConnectionMatcher
	{
		/// <summary>
		/// Matches layers by material first, then resolves those layer pairs into product pairs
		/// through the connection matrix.
		/// </summary>
		private List<ConnectionPair> DefineExactMatchConnectionPairs()
		{
			List<(ComplexLayer, ComplexLayer)> layerPairs = CreateLayerExactMatchPairs();
			List<ConnectionPair> connectionPairs = new List<ConnectionPair>();
			FixExactMatchConnectionPairs(layerPairs, connectionPairs);
			return connectionPairs;
		}

		/// <summary>
		/// Target layers that have no exact match are linked to a source product. Layers left of
		/// the connected region take the first product of the first source layer that has a
		/// connection, with NoMatchPositive. Layers to the right take the first product of the last
		/// source layer, with NoMatchNegative.
		/// </summary>
		private List<ConnectionPair> DefineTargetNoMatchConnectionPairs(IReadOnlyList<ConnectionPair> exactMatchConnectionPairs)
		{
			if (!_isTargetDirectionDefined || exactMatchConnectionPairs.Count == 0)
			{
				return new List<ConnectionPair>();
			}
			IReadOnlyList<ComplexLayer> sourceLayersSorted = _sourceLayersSorted;
			// When the exact pair list is not empty, at least one source layer exists, so this
			// index is valid.
			ComplexLayer lastSourceLayer = sourceLayersSorted[sourceLayersSorted.Count - 1];
			HashSet<QGuid> sourceConnectedProducts = exactMatchConnectionPairs.Select((ConnectionPair p) => p.Source).ToHashSet();
			// First throws if no sorted source layer holds any connected product.
			ComplexLayer firstLayerWithConnection = _sourceLayersSorted.First((ComplexLayer productGroup) => productGroup.Products.Any((QGuid p) => sourceConnectedProducts.Contains(p)));
			(QGuid, ConnectionPair.MatchType) connectionInfoFromLeft = (firstLayerWithConnection.Products[0], ConnectionPair.MatchType.NoMatchPositive);
			(QGuid, ConnectionPair.MatchType) connectionInfoFromRight = (lastSourceLayer.Products[0], ConnectionPair.MatchType.NoMatchNegative);
			return CreateNoMatchConnectionPairs(exactMatchConnectionPairs, _targetLayersSorted, useSourceLayers: false, connectionInfoFromLeft, connectionInfoFromRight);
		}

		/// <summary>
		/// Unlike the target side, this runs without a defined target direction. In that case both
		/// the left and right source layers get the first target product with NoMatchPositive.
		/// </summary>
		private List<ConnectionPair> DefineSourceNoMatchConnectionPairs(IReadOnlyList<ConnectionPair> exactMatchConnectionPairs)
		{
			if (exactMatchConnectionPairs.Count == 0)
			{
				return new List<ConnectionPair>();
			}
			QGuid firstTargetProduct = _targetLayersSorted[0].Products[0];
			HashSet<QGuid> targetConnectedProducts = exactMatchConnectionPairs.Select((ConnectionPair p) => p.Target).ToHashSet();
			// This is the last target layer in sort order that contains any product already used
			// by an exact pair.
			ComplexLayer lastLayerWithConnection = _targetLayersSorted.Last((ComplexLayer productGroup) => productGroup.Products.Any((QGuid p) => targetConnectedProducts.Contains(p)));
			QGuid lastTargetProductWithConnection = lastLayerWithConnection.Products[0];
			(QGuid, ConnectionPair.MatchType) connectionInfoFromLeft = (firstTargetProduct, ConnectionPair.MatchType.NoMatchPositive);
			(QGuid, ConnectionPair.MatchType) connectionInfoFromRight = (_isTargetDirectionDefined ? lastTargetProductWithConnection : firstTargetProduct, _isTargetDirectionDefined ? ConnectionPair.MatchType.NoMatchNegative : ConnectionPair.MatchType.NoMatchPositive);
			return CreateNoMatchConnectionPairs(exactMatchConnectionPairs, _sourceLayersSorted, useSourceLayers: true, connectionInfoFromLeft, connectionInfoFromRight);
		}

		/// <summary>
		/// Fallback used when no exact matching is done at all. Every source product is paired with
		/// the first product of the first target layer (NoMatchPositive). Target products are
		/// paired with the first product of the last source layer (NoMatchNegative), but only when
		/// a target direction is defined.
		/// </summary>
		private (List<ConnectionPair> NoMatchSourceConnectionPairs, List<ConnectionPair> NoMatchTargetConnectionPairs) DefineConnectionPairsWithoutExactMatching()
		{
			List<ConnectionPair> targetPairs = new List<ConnectionPair>();
			if (_isTargetDirectionDefined)
			{
				foreach (QGuid targetProduct in _targetLayersSorted.SelectMany((ComplexLayer group) => group.Products))
				{
					ConnectionPair targetPair = new ConnectionPair(targetProduct, _sourceLayersSorted.Last().Products[0], ConnectionPair.MatchType.NoMatchNegative);
					targetPairs.Add(targetPair);
				}
			}
			List<ConnectionPair> sourcePairs = new List<ConnectionPair>();
			foreach (QGuid sourceProduct in _sourceLayersSorted.SelectMany((ComplexLayer group) => group.Products))
			{
				ConnectionPair sourcePair = new ConnectionPair(sourceProduct, _targetLayersSorted.First().Products[0], ConnectionPair.MatchType.NoMatchPositive);
				sourcePairs.Add(sourcePair);
			}
			return (NoMatchSourceConnectionPairs: sourcePairs, NoMatchTargetConnectionPairs: targetPairs);
		}

		private static List<ConnectionPair> CreateNoMatchConnectionPairs(IReadOnlyList<ConnectionPair> exactMatchConnectionPairs, IReadOnlyList<ComplexLayer> sortedLayers, bool useSourceLayers, (QGuid Product, ConnectionPair.MatchType MatchType) connectionInfoFromLeft, (QGuid Product, ConnectionPair.MatchType MatchType) connectionInfoFromRight)
		{
			// The flag picks which side of each exact pair counts as already connected for the
			// layers passed in.
			HashSet<QGuid> alreadyConnectedProducts = exactMatchConnectionPairs.Select((ConnectionPair p) => useSourceLayers ? p.Source : p.Target).ToHashSet();
			// Returns nothing when the number of distinct connected products equals the number of
			// layers.
			if (alreadyConnectedProducts.Count == sortedLayers.Count)
			{
				return new List<ConnectionPair>();
			}
			// The border is filled with the connected products so that it can classify each
			// remaining layer as lying left or right of them.
			LayerBorder noMatchProductsBorder = new LayerBorder(sortedLayers);
			noMatchProductsBorder.FillWithProducts(alreadyConnectedProducts, sortedLayers);
			// A layer is considered only when none of its products is connected; a layer with even
			// one connected product is skipped.
			return CreateNoMatchConnectionPairs(sortedLayers.Where((ComplexLayer productGroup) => productGroup.Products.All((QGuid product) => !alreadyConnectedProducts.Contains(product))), noMatchProductsBorder, connectionInfoFromLeft, connectionInfoFromRight);
		}

		/// <summary>
		/// The left test wins when both could apply. A layer that is neither left nor right, for
		/// example one lying between connected layers, gets no pair. Every product in a chosen
		/// layer gets the same partner and match type.
		/// </summary>
		private static List<ConnectionPair> CreateNoMatchConnectionPairs(IEnumerable<ComplexLayer> layersToConnect, LayerBorder criteriaLayerBorder, (QGuid Product, ConnectionPair.MatchType MatchType) connectionInfoFromLeft, (QGuid Product, ConnectionPair.MatchType MatchType) connectionInfoFromRight)
		{
			List<ConnectionPair> result = new List<ConnectionPair>();
			foreach (ComplexLayer layer in layersToConnect)
			{
				(QGuid Product, ConnectionPair.MatchType MatchType) connectionInfo;
				if (criteriaLayerBorder.IsLayerFromLeft(layer))
				{
					connectionInfo = connectionInfoFromLeft;
				}
				else
				{
					if (!criteriaLayerBorder.IsLayerFromRight(layer))
					{
						continue;
					}
					connectionInfo = connectionInfoFromRight;
				}
				// AddRange runs the Select at once, so each layer uses the connectionInfo chosen
				// in this pass.
				result.AddRange(layer.Products.Select((QGuid product) => new ConnectionPair(product, connectionInfo.Product, connectionInfo.MatchType)));
			}
			return result;
		}

		/// <summary>
		/// Only materials found in both maps count. Each source product adds pairs for its own
		/// layer. A layer holding two products of the same material therefore adds its pairs twice;
		/// duplicates are left for FixExactMatchConnectionPairs to collapse. Products found in no
		/// sorted source layer are skipped.
		/// </summary>
		private List<(ComplexLayer, ComplexLayer)> CreateLayerExactMatchPairs()
		{
			List<(ComplexLayer, ComplexLayer)> layerPairs = new List<(ComplexLayer, ComplexLayer)>();
			foreach (var (materialIndex, sourceProducts) in _sourceMaterialToProducts)
			{
				if (!_targetMaterialToProducts.ContainsKey(materialIndex))
				{
					continue;
				}
				foreach (QGuid sourceProduct in sourceProducts)
				{
					ComplexLayer sourceLayer = (from layer in _sourceLayersSorted
						where layer.Products.Contains(sourceProduct)
						select layer).FirstOrDefault();
					if (sourceLayer != null)
					{
						if (_isTargetDirectionDefined)
						{
							AddLayerExactMatchPairsToAllMaterialLayers(materialIndex, sourceLayer, layerPairs);
						}
						else
						{
							AddLayerExactMatchPairToClosestMaterialLayer(materialIndex, sourceLayer, layerPairs);
						}
					}
				}
			}
			return layerPairs;
		}

		/// <summary>
		/// Adds one pair per target product of the material. A target layer with several such
		/// products is paired repeatedly. First throws if a target product is not in any sorted
		/// target layer.
		/// </summary>
		private void AddLayerExactMatchPairsToAllMaterialLayers(LibraryDataId materialIndex, ComplexLayer sourceLayer, List<(ComplexLayer, ComplexLayer)> exactMatchLayerPairs)
		{
			foreach (QGuid targetProduct in _targetMaterialToProducts[materialIndex])
			{
				ComplexLayer targetLayer = _targetLayersSorted.First((ComplexLayer layer) => layer.Products.Contains(targetProduct));
				exactMatchLayerPairs.Add((sourceLayer, targetLayer));
			}
		}

		/// <summary>
		/// Takes the first target layer in sort order with that material. First throws if no target
		/// layer has it.
		/// </summary>
		private void AddLayerExactMatchPairToClosestMaterialLayer(LibraryDataId materialIndex, ComplexLayer sourceLayer, List<(ComplexLayer, ComplexLayer)> exactMatchLayerPairs)
		{
			ComplexLayer targetLayer = _targetLayersSorted.First((ComplexLayer layer) => layer.MaterialIndex.Equals(materialIndex));
			exactMatchLayerPairs.Add((sourceLayer, targetLayer));
		}

		/// <summary>
		/// With fewer than two layer pairs there is nothing to choose between, so the pair is
		/// converted directly. Otherwise a greedy pass runs on a copy, and the caller's list is
		/// cleared. Each round picks the closest source layer among the remaining pairs, then its
		/// closest target. It removes every pair of that source layer and offers the chosen
		/// connection to the matrix. The matrix's final connections become the product pairs.
		/// </summary>
		private void FixExactMatchConnectionPairs(List<(ComplexLayer, ComplexLayer)> exactMatchLayerConnections, List<ConnectionPair> exactMatchConnectionPairs)
		{
			if (exactMatchLayerConnections.Count < 2)
			{
				ConvertToProductToProductConnectionPairs(exactMatchLayerConnections, exactMatchConnectionPairs);
				return;
			}
			ConnectionLayerBorder connectionMatrix = ConnectionLayerBorder.Create(_sourceLayersSorted, _targetLayersSorted);
			List<(ComplexLayer, ComplexLayer)> pairs = exactMatchLayerConnections.ToList();
			exactMatchLayerConnections.Clear();
			while (pairs.Count != 0)
			{
				ComplexLayer closestSourceLayer = connectionMatrix.GetClosestConnection(pairs, useSourceLayer: true).Item1;
				// Layers are compared by reference, so only pairs that hold this exact layer
				// instance are selected.
				List<(ComplexLayer, ComplexLayer)> pairsWithClosestSource = pairs.Where<(ComplexLayer, ComplexLayer)>(((ComplexLayer, ComplexLayer) pair) => (object)pair.Item1 == closestSourceLayer).ToList();
				(ComplexLayer, ComplexLayer) closestConnection = connectionMatrix.GetClosestConnection(pairsWithClosestSource, useSourceLayer: false);
				// Removing all pairs of the chosen source layer, duplicates included, means each
				// source layer is decided once and the loop shrinks every round.
				foreach (var pairToRemove in pairs.Where(((ComplexLayer, ComplexLayer) pair) => (object)pair.Item1 == closestSourceLayer).ToList())
				{
					pairs.Remove(pairToRemove);
				}
				connectionMatrix.TryToPushConnection(closestConnection.Item1, closestConnection.Item2);
			}
			exactMatchConnectionPairs.AddRange(connectionMatrix.GetConnections());
		}

		/// <summary>
		/// At most one layer pair reaches here, so only the first entry is converted.
		/// </summary>
		private static void ConvertToProductToProductConnectionPairs(IReadOnlyList<(ComplexLayer, ComplexLayer)> exactMatchLayerConnections, List<ConnectionPair> exactMatchConnectionPairs)
		{
			if (exactMatchLayerConnections.Count == 0)
			{
				return;
			}
			var layerPair = exactMatchLayerConnections[0];
			ComplexLayer sourceLayer = layerPair.Item1;
			ComplexLayer targetLayer = layerPair.Item2;
			exactMatchConnectionPairs.AddRange(sourceLayer.CreateConnectionPairsToLayer(targetLayer));
		}
	}

	private sealed partial class ConnectOperator
	{
		private readonly Model _model;

		private readonly ConnectionAnalyzer _connectionAnalyzer;

		/// <summary>
		/// Replaced after every ApplyModification, so later edits start from the model as already
		/// modified.
		/// </summary>
		private ModelModifications _modelModifications;

		/// <summary>
		/// Private because the modification batch is created asynchronously; instances come from
		/// Create.
		/// </summary>
		private ConnectOperator(Model model, ConnectionAnalyzer connectionAnalyzer, ModelModifications modelModifications)
		{
			_model = model;
			_connectionAnalyzer = connectionAnalyzer;
			_modelModifications = modelModifications;
		}

		public static async Task<ConnectOperator> Create(Model model, ConnectionAnalyzer connectionAnalyzer)
		{
			ModelModifications modelModifications = await ModelModifications.StartFrom(model);
			return new ConnectOperator(model, connectionAnalyzer, modelModifications);
		}

		/// <summary>
		/// Commits the pending batch, then opens a fresh one from the updated model.
		/// </summary>
		public async Task ApplyModification()
		{
			await _model.ApplyModification(_modelModifications);
			ModelModifications newModelModifications = await ModelModifications.StartFrom(_model);
			_modelModifications = newModelModifications;
		}

		/// <summary>
		/// One-sided connection: only the source product is reshaped. Either lookup error returns
		/// before any geometry work. The handler gets no target surface and a zero target
		/// direction.
		/// </summary>
		public async Task<CalculationError?> ConnectProductToProduct(QGuid sourceProduct, QGuid targetProduct, bool usePositiveSide, EConnectionType connectionType, ScopeFilter scopeFilter)
		{
			var (sourceResSurf, sourceDir, error) = await _connectionAnalyzer.GetSourceTweakInfo(sourceProduct, targetProduct, connectionType, scopeFilter, usePositiveSide);
			if (error.HasValue)
			{
				return error;
			}
			var (intersectionError, intersectionCalculator) = await _connectionAnalyzer.GetIntersectionCalculator(sourceProduct, targetProduct, scopeFilter);
			if (intersectionError.HasValue)
			{
				return intersectionError;
			}
			QGuid source = sourceProduct;
			IwSurface sourceSurface = await CalculationUtilities.GetExtendedSurface(sourceResSurf, sourceProduct, _model, scopeFilter);
			IntersectionHandler handler = new IntersectionHandler(source, sourceSurface, sourceDir.Value, targetProduct, null, IwVector3d.Zero, intersectionCalculator, _model);
			await handler.ComputeIntersection(scopeFilter);
			return await AttachElementToSurface(sourceProduct, sourceResSurf, handler, sourceDir.Value, scopeFilter);
		}

		/// <summary>
		/// Two-sided connection. Both extended surfaces go into the handler. For eLConnect the
		/// target is reshaped first, and a target error stops before the source is touched. Other
		/// connection types reshape only the source.
		/// </summary>
		public async Task<CalculationError?> ConnectProducts(QGuid sourceProduct, QGuid targetProduct, EConnectionType connectionType, ScopeFilter scopeFilter)
		{
			var (error, sourceResSurf, sourceDir, targetResSurf, targetDir) = await _connectionAnalyzer.GetSourceAndTargetTweakInfo(sourceProduct, targetProduct, connectionType, scopeFilter);
			if (error.HasValue)
			{
				return error;
			}
			var (intersectionError, intersectionCalculator) = await _connectionAnalyzer.GetIntersectionCalculator(sourceProduct, targetProduct, scopeFilter);
			if (intersectionError.HasValue)
			{
				return intersectionError;
			}
			QGuid source = sourceProduct;
			IwSurface sourceSurface = await CalculationUtilities.GetExtendedSurface(sourceResSurf, sourceProduct, _model, scopeFilter);
			IwVector3d sourceDirection = sourceDir.Value;
			IwSurface targetSurface = await CalculationUtilities.GetExtendedSurface(targetResSurf, targetProduct, _model, scopeFilter);
			IntersectionHandler handler = new IntersectionHandler(source, sourceSurface, sourceDirection, targetProduct, targetSurface, targetDir.Value, intersectionCalculator, _model);
			await handler.ComputeIntersection(scopeFilter);
			if (connectionType == EConnectionType.eLConnect)
			{
				error = await AttachElementToSurface(targetProduct, targetResSurf, handler, targetDir.Value, scopeFilter);
				if (error.HasValue)
				{
					return error;
				}
			}
			return await AttachElementToSurface(sourceProduct, sourceResSurf, handler, sourceDir.Value, scopeFilter);
		}

		/// <summary>
		/// The result surface is given in world space, so a non-identity leafToWorld is inverted to
		/// bring it into the brep's own frame. Returns the input brep when the handler reports no
		/// faces for this instance path.
		/// </summary>
		private static Brep AttachElementToSurface(Brep brep, TransformSRT leafToWorld, GeometryTable.InstancePath originalPath, IwSurface resultSurface, IntersectionHandler handler, IwVector3d dir, LeadSurfaces leadSurfaces, LabeledBrep labeledBrep)
		{
			if (!leafToWorld.IsIdentity)
			{
				resultSurface = leafToWorld.Invert().GetTransformedSurface(resultSurface);
			}
			// Debug-only drawing of the surface and brep; it does not affect the result.
			if (_drawDebugGraphics)
			{
				Gfx.Erase();
				resultSurface.Draw();
				Gfx.Black();
				brep.Draw();
				Gfx.Show();
			}
			List<int> faceIndexes = handler.GetResultFaceIndexes(originalPath).ToList();
			if (faceIndexes.IsNullOrEmpty())
			{
				return brep;
			}
			// Local +Z is transformed the same way, so the angle test below is made in world
			// orientation.
			IwVector3d unitZ = IwVector3d.UnitZ;
			if (!leafToWorld.IsIdentity)
			{
				unitZ = leafToWorld.Invert().TransformVector(unitZ);
			}
			List<Face> faces = brep.GetFaces();
			// Keeps faces whose normal is at least 45 degrees from +Z within 1e-10. A face tilted
			// 30 degrees from +Z is dropped, a vertical side at 90 degrees is kept, and a downward
			// face at 180 degrees is kept.
			HashSet<int> toSet = faceIndexes.Where((int id) => DoubleCompare.GreaterOrEqual(TopologyAnalysis.GetFaceNormal(faces[id]).AngleBetweenInDegrees(in unitZ), 45.0, 1e-10)).ToHashSet();
			TryAddAdjacentFaces(dir, leafToWorld, faces, brep.GetTolerance(), leadSurfaces, labeledBrep, toSet);
			if (_drawDebugGraphics)
			{
				foreach (int faceIndex in toSet)
				{
					Gfx.Blue();
					faces[faceIndex].Draw(Teltazo.SolidsSharp.Brep.CurveDisplayType.EdgesOnly);
					Gfx.Show();
				}
			}
			// Every selected face, including any added adjacent faces, is mapped to the same
			// result surface.
			Brep tweakedBrep = SetSurface.SetSurf(brep, toSet.ToDictionary((int id) => id, (int _) => resultSurface), MoveType.Mixed);
			if (!tweakedBrep.IsEmpty())
			{
				return tweakedBrep;
			}
			// An empty result from SetSurf raises an assertion, and the untouched brep is returned
			// instead.
			IwAssert.Fails("Failed to tweak faces");
			return brep;
		}
	}
}
