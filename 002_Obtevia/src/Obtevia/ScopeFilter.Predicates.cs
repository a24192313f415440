using System.Collections.Generic;
using System.Linq;
using Obtevia.CalculationBasis;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia;

public partial class ScopeFilter
{
    /// <summary>
    /// Whether the guid passes the filter, i.e. lies in the current scope.
    /// </summary>
    public bool IsFilteredIn(QGuid guid) => IsInScope(guid);

    /// <summary>
    /// The filter as a predicate over guids (in scope).
    /// </summary>
    public bool Predicate(QGuid guid) => IsInScope(guid);

    /// <summary>
    /// The guids that lie in the scope and are visible objects of the declaration table (hidden
    /// kinds such as openings are masked out).
    /// </summary>
    public List<QGuid> FilterMasked(IEnumerable<QGuid> guids, DeclarationTableState declarations)
        => FilterWithScope(guids).Where(guid => declarations.IsVisible(guid)).ToList();
}
