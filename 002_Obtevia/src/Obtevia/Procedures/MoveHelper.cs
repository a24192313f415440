/*
 * Moves a set of products by a transform while keeping their connections to other products. It
 * first detects connections, then fixates the reference surfaces of the given and connected
 * products. Next it gathers and transforms the leaf products, and finally restores the detected
 * connections. One FSPTracker instance is passed to detection, moving and restoring, so all three
 * steps share its state. Problems from detection and restoring are added to the caller's errors as
 * warnings and do not stop the move.
 */
using Obtevia.CalculationBasis;
using static Obtevia.Conversion;
using Obtevia.GeometryOperations;
using Obtevia.Utils;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public static class MoveHelper
    {
        /// <summary>
        /// Wraps the single product in a sequence and delegates to the overload for many products,
        /// passing the same arguments.
        /// </summary>
        public static async Task MoveConnected(
            QGuid product,
            TransformSRT transform,
            Model context,
            ScopeFilter scopeFilter,
            ErrorCollection errors,
            Func<Task<bool>> isCanceledWithYield,
            MT19937 twister,
            bool advancedOpeningHandling = false)
        {
            await MoveConnected(
                product.ToEnumerable(),
                transform,
                context,
                scopeFilter,
                errors,
                isCanceledWithYield,
                twister,
                advancedOpeningHandling);
        }

        public static async Task MoveConnected(
            IEnumerable<QGuid> products,
            TransformSRT transform,
            Model model,
            ScopeFilter scopeFilter,
            ErrorCollection errors,
            Func<Task<bool>> isCanceledWithYield,
            MT19937 twister,
            bool advancedOpeningHandling = false)
        {
            // A null or empty sequence is reported as an error, and nothing is loaded or moved.
            if (products.IsNullOrEmpty())
            {
                errors.AddError(new CalculationError(QLogLevel.Error, "No products passed to MoveConnected"));
                return;
            }

            // These three loads are awaited before the detector is built, and their results are
            // not used here.
            await model.GetGeometry();
            await model.GetGeometryMetaData();
            await model.GetGeometryCache();

            var detector = new ConnectionsDetector(model, true);
            var tracker = new FSPTracker();

            var errorsConnDetect = new ErrorCollection("Connection detection");
            // The result decides later whether connected products are fixated along with the given
            // ones and whether restoring runs at all.
            var connectionsDetected = await detector.Run(products, errorsConnDetect, scopeFilter, tracker);
            if (!errorsConnDetect.IsEmpty())
            {
                errors.AddErrors(errorsConnDetect.Errors.Select(e => e.WrapInContext(QLogLevel.Warning, "Connection detecting problem")));
            }

            // Starting state: fixate the reference surfaces of all involved products
            await MetaDataUtils.FixateReferenceSurface(connectionsDetected ? products.Concat(detector.Connections.GetAllInvolvedProductGuids()) : products, model, scopeFilter);

            var allProductsToMove = new HashSet<QGuid>();
            // The set is filled in place, so a leaf product reached from several given products is
            // collected only once.
            await CopyMoveUtilities.GatherAllLeafProductsToMoveOrCopy(model, products, allProductsToMove, scopeFilter, twister, advancedOpeningHandling);
            // On cancellation the method returns before anything is moved.
            if (await isCanceledWithYield()) return;

            await CopyMoveUtilities.MoveAllLeafProducts(allProductsToMove, transform, model, scopeFilter, twister, fspTracker: tracker);
            // A cancellation here leaves the products moved but the detected connections
            // unrestored.
            if (await isCanceledWithYield()) return;

            if (connectionsDetected)
            {
                var errorsConn = new ErrorCollection("Connection restoring");
                await RestoreConnections(detector, model, tracker, scopeFilter, errorsConn);
                if (!errorsConn.IsEmpty())
                {
                    errors.AddErrors(errorsConn.Errors.Select(e => e.WrapInContext(QLogLevel.Warning, "Connection restoring problem")));
                }
            }
        }

        /// <summary>
        /// Restores with LeadSurfaceUse.Both, using the connections the detector collected during
        /// its earlier run.
        /// </summary>
        private static async Task RestoreConnections(ConnectionsDetector detector, Model context, FSPTracker fspTracker, ScopeFilter scopeFilter, ErrorCollection errors)
        {
            await ConnectionsUtilities.RestoreConnections(detector.Connections, LeadSurfaceUse.Both, context, errors, scopeFilter, fspTracker);
        }
    }
}
