/*
 * Options for boundary detection, with preset factories that differ in which of the three flags
 * they set, in the opening size and in their connected-faces options.
 */
using OblaVio.BrepAnalysis;

namespace Obtevia.CalculationBasis
{
    public struct BoundaryDetectionOpts
    {
        public ConnectedFacesFinderOpts? ConnectedOpts;
        /// <summary>
        /// The constructor always overwrites these initializers, while
        /// default(BoundaryDetectionOpts) instead leaves every flag false and both nullables null.
        /// </summary>
        public double? OptOpeningSize = null;
        public bool IntersectedBounding = true;
        public bool ConsiderElementsBehind = true;
        public bool SimplifyBoundary = false;
        public BoundaryDetectionOpts(double? optOpeningSize, bool intersectedBounding, bool considerElementsBehind, bool simplifyBoundary = false, ConnectedFacesFinderOpts? connectedOpts = null)
        {
            OptOpeningSize = optOpeningSize;
            ConnectedOpts = connectedOpts;
            IntersectedBounding = intersectedBounding;
            ConsiderElementsBehind = considerElementsBehind;
            SimplifyBoundary = simplifyBoundary;
        }

        public static BoundaryDetectionOpts DefaultSimplified(double? openingSize, ConnectedFacesFinderOpts? connectedOpts = null)
        {
            // Intersected bounding is on, elements behind are ignored and simplification is on.
            return new BoundaryDetectionOpts(openingSize, true, false, true, connectedOpts);
        }

        public static BoundaryDetectionOpts ForRoomDetection(double openingSize, ConnectedFacesFinderOpts? connectedOpts = null)
        {
            // Uses the same flags as DefaultSimplified but without simplification, and here the
            // opening size cannot be null.
            return new BoundaryDetectionOpts(openingSize, true, false, false, connectedOpts);
        }

        /// <summary>
        /// Returns the default boundary detection options.
        /// </summary>
        public static BoundaryDetectionOpts Default()
        {
            // This is the only preset that considers elements behind, and it sets no opening size.
            return new BoundaryDetectionOpts(null, true, true, false, new ConnectedFacesFinderOpts(false, null, null, null));
        }
    }
}
