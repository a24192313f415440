/*
 * Immutable bundle of an optional material, a layer thickness and an opening size, passed around
 * as one value.
 */
using static Obtevia.Library.MaterialTable;

namespace Obtevia.Procedures
{
    public readonly struct LayerOpts
    {
        public readonly Material? Material;
        public readonly double LayerThickness;
        public readonly double OpeningSize;

        public LayerOpts(Material? material, double layerThickness, double openingSize)
        {
            Material = material;
            LayerThickness = layerThickness;
            OpeningSize = openingSize;
        }
    }
}
