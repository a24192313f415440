using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    /// <summary>
    /// The descriptions of the products to replace and the transforms that put the new products
    /// (the template given to Initialize) in their place. Axes follow the opening: Y is the
    /// direction through the wall, Z is up and X = Y × Z runs along the wall.
    /// </summary>
    public partial class WindowDoorReplacer
    {
        private List<(EReferencePoint type, IwVector3d point)> _templateReferencePoints;
        private IwVector3d _templateCenter;

        private static readonly (EReferencePoint type, double u, double w)[] ReferencePointLayout =
        {
            (EReferencePoint.eTopLeft, 0.0, 1.0), (EReferencePoint.eTopCenter, 0.5, 1.0), (EReferencePoint.eTopRight, 1.0, 1.0),
            (EReferencePoint.eMiddleLeft, 0.0, 0.5), (EReferencePoint.eMiddleCenter, 0.5, 0.5), (EReferencePoint.eMiddleRight, 1.0, 0.5),
            (EReferencePoint.eBottomLeft, 0.0, 0.0), (EReferencePoint.eBottomCenter, 0.5, 0.0), (EReferencePoint.eBottomRight, 1.0, 0.0),
        };

        /// <summary>
        /// Axes with Y along the new Y direction (the old Y when that is zero) and X along the
        /// wall: X = Y × up, where up is the given hint or, when that is zero or parallel to Y,
        /// the world Z; when Y itself is vertical, X is the old X made perpendicular to Y.
        /// </summary>
        private static (IwVector3d axisX, IwVector3d axisY) CorrectAxis(IwVector3d axisX, IwVector3d axisY, IwVector3d newAxisY, IwVector3d upHint)
        {
            var y = newAxisY.LengthSquared() > 0 ? newAxisY.Normalize() : axisY.Normalize();
            var up = upHint.LengthSquared() > 0 ? upHint.Normalize() : IwVector3d.UnitZ;
            var x = y.CrossProduct(up);
            if (x.Length() < 1e-6 && !up.Equals(IwVector3d.UnitZ))
                x = y.CrossProduct(IwVector3d.UnitZ);
            if (x.Length() < 1e-6)
                x = axisX - y * axisX.Dot(y);
            if (x.Length() < 1e-6)
                x = y.CrossProduct(IwVector3d.UnitX);
            return (x.Normalize(), y);
        }

        /// <summary>
        /// The nine reference points of the products' box in the basis (x, y, z): left, centre
        /// and right along x, top, middle and bottom along z, all halfway along y; also the box
        /// centre. Empty without geometry.
        /// </summary>
        private async Task<(List<(EReferencePoint type, IwVector3d point)> points, IwVector3d center)> ComputeReferencePoints(
            IEnumerable<QGuid> products, IwVector3d x, IwVector3d y, ScopeFilter scopeFilter)
        {
            var z = x.CrossProduct(y).Normalize();
            var basis = new IwBasis(x, y, z);
            var builder = new IwPseudoBoxBuilder(in basis);
            bool any = false;
            foreach (var product in products)
            {
                foreach (var labeledBrep in await CalculationUtilities.GetLabeledBreps(product, true, Model, scopeFilter))
                {
                    if (labeledBrep.IsEmpty())
                        continue;
                    var box = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation).CalculatePseudoBox(true, false, false, in basis);
                    if (box.HasValue)
                    {
                        builder.AddAlignedBox(box.Value);
                        any = true;
                    }
                }
            }

            var points = new List<(EReferencePoint, IwVector3d)>();
            var result = any ? builder.ToPseudoBox() : null;
            if (result == null)
                return (points, IwVector3d.Zero);
            foreach (var (type, u, w) in ReferencePointLayout)
                points.Add((type, result.Value.Evaluate(u, 0.5, w)));
            return (points, result.Value.Mid);
        }

        /// <summary>
        /// Records a product to be replaced: its opening(s), the products to remove with it (it
        /// and everything in its openings), its axes, centre, depth and reference points, and
        /// the transform placing the new products: the given one, or the one that puts the
        /// template's reference point of the chosen type (the default when none is given) onto
        /// the product's. False when the product has no geometry.
        /// </summary>
        public async Task<bool> AddProductToReplace(QGuid product, ScopeFilter scopeFilter, TransformSRT? transform = null,
            EReferencePoint? targetReferencePoint = null, bool flip = false)
        {
            var extractor = new OpeningExtractor(Model, 1e-05);
            await extractor.ExamineProduct(product, scopeFilter);

            var openings = extractor.FoundOpenings.ToList();
            IwVector3d? openingAxis = openings.Count > 0 ? await extractor.GetOpeningDirection(openings[0].Item2, scopeFilter) : null;

            var products = new HashSet<QGuid> { product };
            products.UnionWith(extractor.ProductsInsideOpenings);

            var (axisX, axisY) = CorrectAxis(IwVector3d.UnitX, IwVector3d.UnitY, openingAxis ?? IwVector3d.UnitY, IwVector3d.Zero);
            var (points, center) = await ComputeReferencePoints(products, axisX, axisY, scopeFilter);
            if (points.Count == 0)
                return false;

            double depth = 0;
            if (openings.Count > 0)
                depth = await OpeningExtractor.GetDistanceToOpening(openings[0].Item2, axisY, center) ?? 0;

            var description = new WindowDoorDescription
            {
                Openings = openings.Select(o => (o.Item1, o.Item2)).ToList(),
                Products = products,
                ReferencePoints = points,
                AxisX = axisX,
                AxisY = axisY,
                AxisZ = axisX.CrossProduct(axisY).Normalize(),
                Barycenter = center,
                Depth = depth,
                CurrentReferencePointType = targetReferencePoint ?? _defaultReferencePoint,
            };

            description = await FillPredefinedTransformations(description, flip, scopeFilter);
            if (transform.HasValue)
                description.Transform = transform.Value;

            _productsToReplace[product] = description;
            return true;
        }

        /// <summary>
        /// One transform per reference point of the description: it turns the template from its
        /// axes onto the description's, puts the template's reference point of that type onto the
        /// description's, and keeps the template's distance to the wall face along Y (its depth)
        /// when both depths are known. With doFlip the template is first turned half round its
        /// vertical axis through its centre. The description's Transform becomes the one of its
        /// current reference point type.
        /// </summary>
        private async Task<WindowDoorDescription> FillPredefinedTransformations(WindowDoorDescription description, bool doFlip, ScopeFilter scopeFilter)
        {
            if (_templateReferencePoints == null)
            {
                var (points, center) = await ComputeReferencePoints(ProductsToMove, _originalAxisX, _originalAxisY, scopeFilter);
                _templateReferencePoints = points;
                _templateCenter = center;
            }

            var templateZ = _originalAxisX.CrossProduct(_originalAxisY).Normalize();
            double templateDepth = doFlip ? _originalFlippedDepth : _originalDepth;
            var depthShift = templateDepth > 0 && description.Depth > 0
                ? description.AxisY * (description.Depth - templateDepth)
                : IwVector3d.Zero;

            var predefined = new List<(IwVector3d point, TransformSRT transform)>();
            var chosen = description.CurrentReferencePointType ?? _defaultReferencePoint;
            TransformSRT? chosenTransform = null;
            foreach (var (type, point) in description.ReferencePoints ?? new List<(EReferencePoint, IwVector3d)>())
            {
                int index = _templateReferencePoints.FindIndex(p => p.type == type);
                if (index < 0)
                    continue;

                var transform = CalculateTransformForReplacement(_templateReferencePoints[index].point, _originalAxisX, _originalAxisY,
                    point + depthShift, description.AxisX, description.AxisY,
                    doFlip ? templateZ : null, doFlip ? _templateCenter : null);
                predefined.Add((point, transform));
                if (type == chosen)
                    chosenTransform = transform;
            }

            description.PredefinedTransforms = predefined;
            if (chosenTransform.HasValue)
                description.Transform = chosenTransform.Value;
            return description;
        }
    }
}
