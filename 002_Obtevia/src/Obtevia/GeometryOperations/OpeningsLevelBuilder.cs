/*
 * Runs the openings builder twice on one brep. The first BuildBridges call yields the small
 * bridges. Their start and end vertices are then handed to SetSkipVertices, and a second call
 * yields the large bridges.
 */
using OblaVio.BrepVariants;
using System.Collections.Generic;

namespace Obtevia.GeometryOperations
{
    public class OpeningsLevelBuilder
    {
        private OpeningsBuilder _openingsBuilder;

        public OpeningsBuilder Builder => _openingsBuilder;
        public OpeningsLevelBuilder(in Brep brep)
        {
            _openingsBuilder = new OpeningsBuilder(brep);
        }

        /// <summary> Builds the small bridges and then the large bridges for the level. </summary>
        public void BuildBridges(out List<BridgePatch> smallBridges, out List<BridgePatch> largeBridges)
        {
            smallBridges = _openingsBuilder.BuildBridges();
            // A null first result ends the level early, with both outputs null and no second pass.
            if (smallBridges == null)
            {
                largeBridges = null;
                return;
            }

            var smallSkip = new HashSet<Vertex>();
            foreach (var bridge in smallBridges)
            {
                smallSkip.Add(bridge.StartVertex);
                smallSkip.Add(bridge.EndVertex);
            }
            _openingsBuilder.SetSkipVertices(in smallSkip);
            largeBridges = _openingsBuilder.BuildBridges();
        }
    }
}
