/*
 * Reduces a selection of sibling products under one common parent to those whose reference lead
 * surface is parallel to the parent's. It deletes every other child of that parent and then
 * reattaches outside faces that were connected to the deleted siblings. Run drives the sequence:
 * find the single parent, filter the parallel products, record connections while the siblings
 * still exist, queue the deletions, apply them, restore the recorded connections, and apply again.
 * Each recorded connection is redirected to the nearest kept product, on the reference or opposing
 * side matching where the deleted sibling lay. Nothing is applied when the parent lookup, the
 * parallel filtering or the deletion reports a problem.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public sealed partial class StripToCoreHelper
    {
        /// <summary>
        /// Model that every lookup reads from and that both modification sets are applied to.
        /// </summary>
        private readonly Model _model;
        /// <summary>
        /// Pending edits; stays null until Run starts it after connections are saved, and
        /// ApplyModification replaces it after each apply so later edits start from the updated
        /// model.
        /// </summary>
        private ModelModifications _modelModifications;

        public StripToCoreHelper(Model modelContext)
        {
            _model = modelContext;
        }

        public async Task Run(IEnumerable<QGuid> products, ScopeFilter scopeFilter, ErrorCollection errors)
        {
            // GetParent returns QGuid.Empty unless every product has a valid parent and they all
            // share the same one.
            QGuid parent = await GetParent(products, scopeFilter);
            if (!parent.IsValid)
            {
                errors.AddError(new CalculationError(QLogLevel.Error, "Can't get main aggregate", "Can't get main aggregate", products));
                return;
            }

            // Null means an error was already recorded and empty means nothing is parallel; either
            // way Run ends before any change is made.
            List<QGuid> parallelProducts = await SelectOnlyParallelProducts(parent, products, scopeFilter, errors);
            if (parallelProducts == null || parallelProducts.Count == 0)
            {
                return;
            }

            // A separate collection lets detection problems be downgraded to warnings instead of
            // stopping the procedure; connections comes back null when side sorting failed, which
            // skips restoration below.
            ErrorCollection errorsConnDetect = new ErrorCollection("");
            // This has to run before deletion because detection reads the siblings that are about
            // to be removed.
            var connections = await SaveConnections(parent, parallelProducts, scopeFilter, errorsConnDetect);
            if (!errorsConnDetect.IsEmpty())
            {
                errors.AddErrors(errorsConnDetect.Errors.Select(e => e.WrapInContext(QLogLevel.Warning, "Connection detection problem")));
            }

            _modelModifications = await ModelModifications.StartFrom(_model);

            // DeleteProducts signals failure only by adding errors, so the count is compared; if
            // it grew, the queued modifications are never applied.
            int countBefore = errors.Count;
            await DeleteProducts(parallelProducts, parent, scopeFilter, errors);
            if (errors.Count > countBefore)
            { // there was an error
                return;
            }

            // Deletion is committed first so restoration works on the model without the removed
            // siblings, and into the fresh modification set that RestoreConnections fills.
            await ApplyModification();

            if (connections != null)
            {
                ErrorCollection errorsConnRestore = new ErrorCollection("");
                await ConnectionsUtilities.RestoreConnections(connections, LeadSurfaceUse.Both, _model, _modelModifications.GeometryTableModifications, _modelModifications.GeometryMetaDataModifications, errorsConnRestore, scopeFilter);
                if (!errorsConnRestore.IsEmpty())
                {
                    errors.AddErrors(errorsConnRestore.Errors.Select(e => e.WrapInContext(QLogLevel.Warning, "Connection restoring problem")));
                }
            }

            // Commits the restored connections.
            await ApplyModification();
        }

        private async Task ApplyModification()
        {
            await _model.ApplyModification(_modelModifications);
            _modelModifications = await ModelModifications.StartFrom(_model);
        }

        /// <summary>
        /// Method select only parallel products to parent
        /// </summary>
        private async Task<List<QGuid>> SelectOnlyParallelProducts(QGuid parentProduct, IEnumerable<QGuid> products, ScopeFilter scopeFilter, ErrorCollection errorCollection)
        {
            // Any lead surface error, for the parent or for a product, aborts the whole selection
            // by returning null.
            var (parentRefSurface, error) = await GetReferenceLeadSurface(parentProduct, scopeFilter);
            if (error != null)
            {
                errorCollection.AddError(error);
                return null;
            }

            // The distance tolerance is 0.0001 m in model units; for example, OneMeter = 1000
            // gives 0.1 units. The angle tolerance is in degrees.
            double oneMeter = (await _model.GetGeometry()).OneMeter;
            double tolerance = 0.0001d * oneMeter;
            const double normalAngleToleranceDegree = 0.01d;

            List<QGuid> parallelProducts = new List<QGuid>();
            foreach (var product in products)
            {
                (IwSurface productSurface, error) = await GetReferenceLeadSurface(product, scopeFilter);
                if (error != null)
                {
                    errorCollection.AddError(error);
                    return null;
                }

                (bool isParallel, _, _) = DetectionUtilities.SurfaceIsParallelTo(productSurface, parentRefSurface, tolerance, normalAngleToleranceDegree);
                // Only the parallel flag of the result is used, and products keep their input
                // order.
                if (isParallel)
                {
                    parallelProducts.Add(product);
                }
            }

            return parallelProducts;
        }

        /// <summary>
        /// Yields the reference surface of the product's lead surfaces, or a null surface together
        /// with the calculation error.
        /// </summary>
        private async Task<(IwSurface, CalculationError?)> GetReferenceLeadSurface(QGuid product, ScopeFilter scopeFilter)
        {
            var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(product, _model, await _model.GetGeometryCache(), scopeFilter);
            if (error != null)
            {
                return (null, error);
            }

            return (leadSurfaces.GetReferenceSurface(), null);
        }

        /// <summary>
        /// Examples: A and B both under P gives P; A under P with B under Q gives two parents and
        /// so Empty; a product without a parent returns Empty at once; an empty input leaves the
        /// set empty and also gives Empty.
        /// </summary>
        private async Task<QGuid> GetParent(IEnumerable<QGuid> products, ScopeFilter scopeFilter)
        {
            var table = await _model.GetRelationTable();
            HashSet<QGuid> parents = new HashSet<QGuid>();
            foreach (var product in products)
            {
                QGuid parent = table.GetParent(product, scopeFilter);
                if (!parent.IsValid)
                {
                    return QGuid.Empty;
                }

                parents.Add(parent);
            }

            return parents.Count == 1 ? parents.First() : QGuid.Empty;
        }

        /// <summary>
        /// Returns null when connection structures could not be built (the error is already added)
        /// and an empty group when there are none. Each structure's side lists hold every child of
        /// the parent except its own product, so taking the first structure and removing all
        /// selected products leaves exactly the non-selected siblings, whose connections are the
        /// ones to save.
        /// </summary>
        private async Task<ConnectedFacesGroup> SaveConnections(QGuid parent, IEnumerable<QGuid> selectedProducts, ScopeFilter scopeFilter, ErrorCollection errors)
        {
            List<ProductConnectionStructure> connectionStructures = await GetConnectionStructures(parent, selectedProducts, scopeFilter, errors);
            if (connectionStructures == null)
            {
                return null;
            }

            ConnectedFacesGroup connectedFacesGroups = new ConnectedFacesGroup();

            if (connectionStructures.Count == 0)
            {
                return connectedFacesGroups;
            }

            // Shared across all siblings in FillConnections, so a face path that several siblings
            // connect to receives only the first redirected connection.
            HashSet<GeometryTable.FullSubentPath> alreadyConnectedInstances = new HashSet<GeometryTable.FullSubentPath>();
            ProductConnectionStructure first = connectionStructures[0];
            List<QGuid> products = first.ProductsFromOpposingSide
                                        .Concat(first.ProductsFromReferenceSide)
                                        .Where(guid => selectedProducts.All(product => product != guid))
                                        .ToList();
            var allSiblings = products.Concat(selectedProducts).ToHashSet();
            await FillConnections(connectionStructures, connectedFacesGroups, alreadyConnectedInstances, products, allSiblings, scopeFilter, errors);

            return connectedFacesGroups;
        }

        /// <summary>
        /// Builds one structure per selected product, in input order. The first side-sorting
        /// failure records its error and returns null, so no partial list is used.
        /// </summary>
        private async Task<List<ProductConnectionStructure>> GetConnectionStructures(QGuid parent, IEnumerable<QGuid> products, ScopeFilter scopeFilter, ErrorCollection errors)
        {
            List<ProductConnectionStructure> connectionStructures = new List<ProductConnectionStructure>(products.Count());

            foreach (QGuid product in products)
            {
                List<QGuid> productsFromOpposingSide = new List<QGuid>();
                List<QGuid> productsFromReferenceSide = new List<QGuid>();
                CalculationError? sortError = await SortProductsBySide(parent, product, productsFromOpposingSide, productsFromReferenceSide, scopeFilter);
                if (sortError != null)
                {
                    errors.AddError(sortError);
                    return null;
                }

                // These are transformed vertex positions of all the product's labeled breps, used
                // later to find the structure nearest to a connected face.
                List<IwVector3d> productPositions = await CalculateProductPositions(product, scopeFilter);

                connectionStructures.Add(new ProductConnectionStructure(product, productsFromReferenceSide, productsFromOpposingSide, productPositions));
            }

            return connectionStructures;
        }

        private async Task<List<IwVector3d>> CalculateProductPositions(QGuid product, ScopeFilter scopeFilter)
        {
            List<LabeledBrep> labeledBreps = await CalculationUtilities.GetLabeledBreps(product, false, _model, scopeFilter);
            List<IwVector3d> resultPositions = new List<IwVector3d>();
            foreach (LabeledBrep labeledBrep in labeledBreps)
            {
                Brep brep = labeledBrep.Brep;
                var transform = labeledBrep.Transformation;
                resultPositions.AddRange(brep.EnumerateVertices().Select(v => transform.TransformPoint(v.GetPoint())));
            }

            return resultPositions;
        }

        /// <summary>
        /// Processes non-selected siblings in order. Each sibling's redirected connections are
        /// filtered against face paths claimed by earlier siblings, and the survivors are recorded
        /// and added to the group. Example: if S1 yields faces F1 and F2 and S2 yields F2 and F3,
        /// then S2 contributes only F3.
        /// </summary>
        private async Task FillConnections(
            IReadOnlyList<ProductConnectionStructure> connectionStructures,
            ConnectedFacesGroup connectedFacesGroup,
            HashSet<GeometryTable.FullSubentPath> alreadyConnectedInstances,
            List<QGuid> products,
            HashSet<QGuid> allSiblings,
            ScopeFilter scopeFilter,
            ErrorCollection errors)
        {
            foreach (QGuid product in products)
            {
                List<Connection> connections = await DetectAndFixConnections(product, connectionStructures, allSiblings, errors, scopeFilter);
                
                if (connections.Count == 0)
                {
                    continue;
                }

                List<Connection> filteredConnections = connections.Where(connection => !alreadyConnectedInstances.Contains(connection.FacePath)).ToList();

                foreach (Connection connection in filteredConnections)
                {
                    alreadyConnectedInstances.Add(connection.FacePath);
                }

                connectedFacesGroup.AddConnections(filteredConnections);
            }
        }

        /// <summary>
        /// Runs a new ConnectionsDetector on one sibling, sending its errors to the given
        /// collection. Each surviving connection is rebuilt to point at the product of the kept
        /// structure closest to the connected face. It uses the opposing side when this sibling
        /// lies on that structure's opposing side and the reference side otherwise.
        /// </summary>
        private async Task<List<Connection>> DetectAndFixConnections(
            QGuid product,
            IReadOnlyList<ProductConnectionStructure> connectionStructures,
            HashSet<QGuid> allSiblings,
            ErrorCollection errors,
            ScopeFilter scopeFilter)
        {
            ConnectionsDetector connectionsDetector = new ConnectionsDetector(_model, false);
            await connectionsDetector.Run(product, errors, scopeFilter, null);
            List<Connection> detectedConnections = new List<Connection>();
            foreach (var connectionGroup in connectionsDetector.Connections)
            {
                foreach (var connection in connectionGroup)
                {
                    if (connection.LeadCoordinates.HasValue)
                    {
                        continue; // already fixed by other connections
                    }

                    var connectedProduct = connection.FacePath.InstancePath.ProductGuid;
                    if (allSiblings.Contains(connectedProduct))
                    { 
                        continue; // connection to siblings - no need to fix it
                    }

                    ProductConnectionStructure closestStructure = await GetClosestConnectionStructure(connectionStructures, connection);

                    // A structure's lists cover every sibling except its own product, so a sibling
                    // absent from the opposing list was sorted to the reference side, which
                    // includes equal-distance cases.
                    bool isOnOpposingSite = closestStructure.ProductsFromOpposingSide.Contains(product);
                    var productToConnection = closestStructure.Product;
                    Connection resultConnection = isOnOpposingSite
                        ? Connection.CreateConnectionToOpposing(productToConnection, connection.FacePath)
                        : Connection.CreateConnectionToReference(productToConnection, connection.FacePath);

                    detectedConnections.Add(resultConnection);
                }
            }

            return detectedConnections;
        }

        /// <summary>
        /// Picks the structure with the smallest distance to the face's vertex positions. The
        /// strict comparison keeps the earliest structure on ties, and the result stays null only
        /// if no distance falls below double.MaxValue.
        /// </summary>
        private async Task<ProductConnectionStructure> GetClosestConnectionStructure(IReadOnlyList<ProductConnectionStructure> connectionStructures, Connection connection)
        { 
            IEnumerable<IwVector3d> outterProductPositions = await GetFacePositions(connection.FacePath);
            double minDistance = double.MaxValue;
            ProductConnectionStructure result = null;
            foreach (ProductConnectionStructure connectionStructure in connectionStructures)
            {
                double distance = GetDistanceBetweenConnectionStructureAndPositions(connectionStructure, outterProductPositions);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    result = connectionStructure;
                }
            }

            return result;
        }

        /// <summary>
        /// Face vertices are transformed by the instance's transformation, the same way
        /// CalculateProductPositions transforms product vertices, so the two sets can be compared.
        /// The returned sequence is lazy, so the vertices are re-read and transformed each time it
        /// is enumerated.
        /// </summary>
        private static async Task<IEnumerable<IwVector3d>> GetFacePositions(GeometryTable.FullSubentPath facePath)
        {
            LabeledBrep labeledBrep = await facePath.InstancePath.GetBrep();
            var face = labeledBrep.Brep.GetFace(facePath.SubentId.Id);
            var transform = labeledBrep.Transformation;
            var facePositions = face.EnumerateVertices().Select(v => transform.TransformPoint(v.GetPoint()));
            return facePositions;
        }

        /// <summary>
        /// Classifies every other child of the parent by comparing the distance from its reference
        /// surface to the selected product's opposing surface and to its reference surface.
        /// Example: 0.2 to opposing and 0.5 to reference puts the child on the opposing side; equal
        /// distances go to the reference side because the comparison is strict. The caller's lists
        /// are cleared first, and the first lead surface error is returned as is.
        /// </summary>
        private async Task<CalculationError?> SortProductsBySide(QGuid parentProduct, QGuid selectedProduct, List<QGuid> productsFromOpposingSide, List<QGuid> productsFromReferenceSide, ScopeFilter scopeFilter)
        {
            var relationTable = await _model.GetRelationTable();
            List<QGuid> children = CalculationUtilities.GetAllChildren(parentProduct, relationTable, scopeFilter);

            var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(selectedProduct, _model, await _model.GetGeometryCache(), scopeFilter);
            if (error != null)
            {
                return error;
            }

            var opposingSurface = leadSurfaces.GetOpposingSurface();
            var referenceSurface = leadSurfaces.GetReferenceSurface();

            productsFromOpposingSide.Clear();
            productsFromReferenceSide.Clear();
            foreach (QGuid child in children)
            {
                if (child == selectedProduct)
                    continue;

                var (childLeadSurfaces, error2) = await LeadSurfaceCalc.GetLeadSurfaces(child, _model, await _model.GetGeometryCache(), scopeFilter);
                if (error2 != null)
                {
                    return error2;
                }

                var childSurface = childLeadSurfaces.GetReferenceSurface();
                double distToOpposing = CalculationUtilities.GetDistanceBetweenSurfaces(opposingSurface, childSurface);
                double distToReference = CalculationUtilities.GetDistanceBetweenSurfaces(referenceSurface, childSurface);

                if (distToOpposing < distToReference)
                {
                    productsFromOpposingSide.Add(child);
                }
                else
                {
                    productsFromReferenceSide.Add(child);
                }
            }

            return null;
        }

        /// <summary>
        /// Queues deletion of every child of the parent that is not in products. Since Run passes
        /// the parallel products, selected products that were not parallel are deleted too. Nothing
        /// changes in the model until the modification set is applied.
        /// </summary>
        private async Task DeleteProducts(IEnumerable<QGuid> products, QGuid parent, ScopeFilter scopeFilter, ErrorCollection errors)
        {
            var relationTable = await _model.GetRelationTable();
            //not-selected products
            IEnumerable<QGuid> childrenWithoutProducts = CalculationUtilities.GetAllChildren(parent, relationTable, scopeFilter)
                .Where(child => products.All(p => p != child));
            await ProductDeletingHelper.DeleteEntities(_model, _modelModifications, childrenWithoutProducts, scopeFilter, errors);
        }

        /// <summary>
        /// Snapshot of one kept product: its siblings split by side plus its vertex positions. The
        /// side lists are copied with ToList, so later changes to the caller's lists do not affect
        /// it; Positions is stored as given.
        /// </summary>
        private sealed class ProductConnectionStructure
        {
            public readonly QGuid Product;
            public readonly IReadOnlyList<QGuid> ProductsFromReferenceSide;
            public readonly IReadOnlyList<QGuid> ProductsFromOpposingSide;
            public readonly IReadOnlyList<IwVector3d> Positions;

            public ProductConnectionStructure(QGuid product, IReadOnlyList<QGuid> productsFromReferenceSide, IReadOnlyList<QGuid> productsFromOpposingSide, IReadOnlyList<IwVector3d> positions)
            {
                Product = product;
                ProductsFromReferenceSide = productsFromReferenceSide.ToList();
                ProductsFromOpposingSide = productsFromOpposingSide.ToList();
                Positions = positions;
            }
        }
    }
}
