/*
 * Holds the string keys that the fillet code shares for its edge, vertex and region maps and its
 * edge lists; each value equals its field name.
 */
namespace Teltazo.SolidsSharp.Fillet
{
    public static class FilletTags
    {
        public static readonly string FilletEdgeMapId = @"FilletEdgeMapId";
        public static readonly string FilletVertexMapId = @"FilletVertexMapId";
        public static readonly string FilletRegionMapId = @"FilletRegionMapId";
        public static readonly string FilletEdgesId = @"FilletEdgesId";
        public static readonly string AllFilletEdgesId = @"AllFilletEdgesId";
    }
}
