/*
 * Looks up a property-set name in a static dictionary and returns its pair of read-only lists, or
 * a pair of nulls when the name is absent.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Obtevia.MicroIfc
{
    public static partial class PsetInfo
    {
        private static readonly Dictionary<string, (ReadOnlyCollection<FullPropertyPathId>, ReadOnlyCollection<(IfcObjectDefinitionEnum, string, IfcVersionTag)>)> _psetInfo;

        public static (ReadOnlyCollection<FullPropertyPathId>, ReadOnlyCollection<(IfcObjectDefinitionEnum, string, IfcVersionTag)>) GetPsetInfo(string pset)
        {
            // An unknown name does not throw, so callers must check both items for null; a null
            // name makes TryGetValue throw ArgumentNullException.
            if (!_psetInfo.TryGetValue(pset, out var info))
            {
                return (null, null);
            }

            return info;
        }
    }
}
