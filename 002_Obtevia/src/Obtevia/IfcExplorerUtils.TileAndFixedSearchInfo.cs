/*
 * Plain data holders: a titled tile with a set of parts and its filters, and a fixed search item
 * paired with its parts.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        public struct Tile
        {
            /// <summary>
            /// A set, so equal parts are held once and order is not kept.
            /// </summary>
            public HashSet<Part> Parts;
            public string Title;

            public List<FilterInfo> Filters;

            public List<string> CompleteFilterTypes;
        }

        public partial struct FixedSearchInfo
        {
            public FixedSearchItem FixedItem;
            public List<Part> Parts;
        }
    }
}
