/*
 * Finds the products that must go along with a selection when it is copied or moved, moves them
 * and builds previews. The gathering walks from each selected product through its children,
 * voiding openings, filled openings and hosting elements, recursively. A shared HashSet records
 * each product once and ends the walk. With advanced opening handling, a window or door also pulls
 * in whatever a WindowDoorMover would move. Moving comes in two forms: one works on the model,
 * possibly through WindowDoorMover, and the other only writes into diffs the caller supplies and
 * applies. Both forms move only leaf products and skip invisible spatial elements.
 */
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.MicroIfc.DeclarationTable;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OblaVio.BrepVariants;
using Obtevia.CalculationBasis;
using OblaVio.Transformations;
using OblaVio.QColor;
using Obtevia.MeshModel;
using Obtevia.Utils;
using System.Linq;

namespace Obtevia.Procedures {
    public static class CopyMoveUtilities {

        /// <summary>
        /// productsToCopyOrMove is caller-owned and accumulates results; each root is added and
        /// expanded even if an earlier root already reached it.
        /// </summary>
        public static async Task GatherAllLeafProductsToMoveOrCopy( Model model, IEnumerable<QGuid> products, HashSet<QGuid> productsToCopyOrMove, ScopeFilter scopeFilter, MT19937 twister = null, bool advancedOpeningHandling = false ) {
            foreach ( var product in products ) {
                productsToCopyOrMove.Add( product );
                await GatherRelatedLeafProductsToMoveOrCopy( product, model, productsToCopyOrMove, scopeFilter, twister, advancedOpeningHandling );
            }
        }

        /// <summary>
        /// Model-level move: leaves within scopeFilter that are not invisible spatial elements are
        /// moved and applied immediately, with advancedOpeningHandling routing openings to
        /// WindowDoorMover.
        /// </summary>
        public static async Task MoveAllLeafProducts( IEnumerable<QGuid> productGuids, TransformSRT transform, Model model, ScopeFilter scopeFilter, MT19937 twister, FSPTracker fspTracker = null, bool advancedOpeningHandling = false, ErrorCollection errors = null ) {
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var leafGuids = CalculationUtilities.GetLeafProducts( productGuids, relations, scopeFilter ).Where( g => !declarations.IsInvisibleSpatialElement( g ) );
            await MoveLeafs( leafGuids, transform, model, scopeFilter, twister, fspTracker, advancedOpeningHandling, errors );
        }

        /// <summary>
        /// Diff-level move without window/door handling; nothing is applied here, so the caller
        /// must apply geomDiff and geomMetaDataDiff, as SimpleCopyAndMove does.
        /// </summary>
        public static async Task MoveAllLeafProducts( IEnumerable<QGuid> productGuids, TransformSRT transform, DeclarationTableState declarations, RelationTableState relations, ScopeFilter scopeFilter, GeometryTable geomTable, GeometryMetaDataTable geomMetaData, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDataDiff ) {
            var leafGuids = CalculationUtilities.GetLeafProducts( productGuids, relations, scopeFilter ).Where( g => !declarations.IsInvisibleSpatialElement( g ) );
            await MoveLeafs( leafGuids, transform, geomTable, geomDiff, geomMetaData, geomMetaDataDiff );
        }

        /// <summary>
        /// For each visible product with labeled breps, emits two entries per brep: the brep at its
        /// end position with no color, then the brep at its start position with a translucent
        /// color.
        /// </summary>
        public static async Task<List<(Brep brep,Color? color)>> CreatePreviewBreps( IEnumerable<QGuid> products, TransformSRT transform, Model model, ScopeFilter scopeFilter ) {
            var declarations = await model.GetDeclarationTable();
            List<(Brep brep,Color? color)> previewBreps = new();
            foreach ( var product in products ) {
                if ( !declarations.IsVisible( product ) ) continue;
                var labeledBrep = await product.GetLabeledBreps( false, model, scopeFilter );
                if ( labeledBrep.IsNullOrEmpty() ) continue;
                Color? col = null;
                foreach ( var l in labeledBrep ) {
                    //Preview on end position
                    const int alpha164 = 64;
                    Color translucentColor = new( l.Brep.GetColorIndex() );
                    translucentColor = translucentColor.Transparent( alpha164 );
                    // The move transform is concatenated after the brep's own placement, so the
                    // preview shows the placed brep displaced by transform.
                    var brep = l.Brep.GetTransformedClone( transform.ConcatenateAfter( l.Transformation ) );
                    previewBreps.Add( (brep, col) );
                    //Preview on start position
                    brep = l.Brep.GetTransformedClone( l.Transformation );
                    previewBreps.Add( (brep, translucentColor) );
                }
            }
            return previewBreps;
        }

        public static async Task<List<(Brep brep,Color? color)>> GetPreviewBreps( IEnumerable<QGuid> products, TransformSRT transform, Model model, ScopeFilter scopeFilter, MT19937 twister, bool advancedOpeningHandling = false ) {
            var productsToCopyOrMove = new HashSet<QGuid>();
            // Gathers the same set a copy or move would touch, so the preview matches the real
            // operation; invisible products are dropped in CreatePreviewBreps.
            await GatherAllLeafProductsToMoveOrCopy( model, products, productsToCopyOrMove, scopeFilter, twister, advancedOpeningHandling );
            return await CreatePreviewBreps( productsToCopyOrMove, transform, model, scopeFilter );
        }

        /// <summary>
        /// True when at least one product or its parent is a window or door, and no product is
        /// judged a space, by its parent or by itself when it has no parent.
        /// </summary>
        public static bool ContainsDoorsOrWindowsToMove( IEnumerable<QGuid> products, RelationTableState relations, DeclarationTableState declarations, ScopeFilter scopeFilter ) {
            bool containsOpening = false;
            bool containsSpace = false;
            foreach ( var product in products ) {
                var productSpace = relations.GetParent( product, scopeFilter );
                // A product that has a parent is also judged by that parent, so an element inside a
                // door or window still counts as one.
                QGuid productWithRelations = productSpace.IsValid ? productSpace : product;
                containsOpening |= declarations.IsWindowOrDoor( product ) || declarations.IsWindowOrDoor( productWithRelations );
                // A space in the selection turns off the window/door path for the whole selection.
                containsSpace |= declarations.IsOfType( productWithRelations, IfcObjectDefinitionEnum.IfcSpace );
            }
            return containsOpening && !containsSpace;
        }

        private static async Task MoveLeafs( IEnumerable<QGuid> leafGuids, TransformSRT transform, Model model, ScopeFilter scopeFilter, MT19937 twister, FSPTracker fspTracker = null, bool detectWindowsAndDoors = false, ErrorCollection errors = null ) {
            // The leaves are materialized into a set because they are enumerated more than once
            // and handed to the mover.
            var productsToMove = leafGuids.ToHashSet();
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            if ( detectWindowsAndDoors && ContainsDoorsOrWindowsToMove( productsToMove, relations, declarations, scopeFilter ) ) {
                var mover = new WindowDoorMover( twister );
                if ( await mover.Initialize( productsToMove, model, scopeFilter, productsToMove ) ) {
                    await mover.MoveProducts( transform, () => Task.FromResult( false ), scopeFilter, true, moveErrors: errors );
                } else {
                    errors?.AddError( new CalculationError( QLogLevel.Error, "Failed to initialize window or door mover" ) );
                }
            } else {
                // All products are transformed in one call, with fspTracker passed through.
                await DirectGeometryChange.ExecuteTransformOperation( productsToMove, transform, model, fspTracker );
            }
        }

        private static async Task MoveLeafs( IEnumerable<QGuid> leafGuids, TransformSRT transform, GeometryTable geomTable, GeometryTableModifications geomDiff, GeometryMetaDataTable geomMetaData, GeometryMetaDataModifications geomMetaDiff ) {
            // Each leaf is transformed separately into the shared diffs.
            foreach ( var leafGuid in leafGuids ) {
                await DirectGeometryChange.ExecuteTransformOperation( leafGuid, transform, geomTable, geomMetaData, geomDiff, geomMetaDiff );
            }
        }

        private static async Task GatherRelatedLeafProductsToMoveOrCopy( this QGuid product, Model model, HashSet<QGuid> productsToCopy, ScopeFilter scopeFilter, MT19937 twister, bool advancedOpeningHandling = false ) {
            async Task GatherElementOrOpeningHosted( QGuid product, bool advandedOpenings ) {
                // Add returns false for a product already gathered, which stops the recursion;
                // without it, the FillsOpeningToElement and FillsElementToOpening links between an
                // opening and its filling would recurse forever.
                if ( productsToCopy.Add( product ) ) {
                    await GatherRelatedLeafProductsToMoveOrCopy( product, model, productsToCopy, scopeFilter, twister, advandedOpenings );
                }
            }
            // For a window or door, every product the mover would move is gathered with advanced
            // handling turned off, so those products do not start another mover.
            if ( advancedOpeningHandling && ( await model.GetDeclarationTable() ).IsWindowOrDoor( product ) ) {
                var mover = new WindowDoorMover( twister );
                if ( await mover.Initialize( product.ToEnumerable(), model, scopeFilter ) ) {
                    foreach ( var productToMove in mover.ProductsToMove ) {
                        await GatherElementOrOpeningHosted( productToMove, false );
                    }
                }
            }
            var relations = await model.GetRelationTable();
            // Children, voiding openings, the filled opening and the hosting element are all
            // gathered with the caller's advanced handling setting.
            var leafGuids = relations.GetChildren( product, scopeFilter );
            foreach ( var leafGuid in leafGuids ) {
                await GatherElementOrOpeningHosted( leafGuid, advancedOpeningHandling );
            }
            var hosted = relations.GetRelated( product, GuidRelationEnum.VoidsElementToSubtraction, scopeFilter );
            foreach ( var hosting in hosted ) {
                await GatherElementOrOpeningHosted( hosting, advancedOpeningHandling );
            }
            var hostedOpening = relations.GetSingleRelated( product, GuidRelationEnum.FillsOpeningToElement, scopeFilter );
            if ( hostedOpening.IsValid ) {
                await GatherElementOrOpeningHosted( hostedOpening, advancedOpeningHandling );
            }
            var hostingElement = relations.GetSingleRelated( product, GuidRelationEnum.FillsElementToOpening, scopeFilter );
            if ( hostingElement.IsValid ) {
                await GatherElementOrOpeningHosted( hostingElement, advancedOpeningHandling );
            }
        }
    }
}
