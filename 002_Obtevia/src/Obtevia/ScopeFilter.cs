/*
 * Tracks GUIDs excluded from scope: a GUID is in scope unless it is listed, and an empty set means
 * no scope applies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Newtonsoft.Json;

namespace Obtevia;

public partial class ScopeFilter
{
    private HashSet<QGuid> _guidsOutOfScope = new HashSet<QGuid>();



    public bool HasScope()
    {
        return !_guidsOutOfScope.IsNullOrEmpty();
    }


    public bool IsInScope(QGuid guid)
    {
        return !_guidsOutOfScope.Contains(guid);
    }

    public IEnumerable<QGuid> FilterWithScope(IEnumerable<QGuid> guids)
    {
        // This is deferred LINQ, so the set is read when the result is enumerated rather than when
        // this method returns.
        return guids.Where(g => !_guidsOutOfScope.Contains(g));
    }

}
