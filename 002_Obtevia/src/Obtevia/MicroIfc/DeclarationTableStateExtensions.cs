/*
 * Narrows declaration-table lookups to the entities a scope filter admits, and tests whether an
 * entity belongs to an IFC object kind or any of its descendants. A null filter, or one with no
 * scope, passes the table's own sequence through untouched. Otherwise results are filtered lazily,
 * one guid at a time, as the caller enumerates. GetAllEntitiesOfType builds on the scoped Get, and
 * the table-level IsOfType falls back to the ObjectId-level check.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.MicroIfc
{
    public static class DeclarationTableStateExtensions
    {
        public static IEnumerable<(QGuid, ObjectId)> GetEnumerator(this DeclarationTable.DeclarationTableState table, ScopeFilter scopeFilter)
        {
            // Without a scope, the table's sequence is returned as is, so IsInScope is never
            // called.
            if (scopeFilter == null || !scopeFilter.HasScope()) return table.GetEnumerator();
            // Item1 is the guid, so only pairs whose guid is in scope are kept.
            return table.GetEnumerator().Where(pair => scopeFilter.IsInScope(pair.Item1));
        }

        public static IEnumerable<QGuid> Get(this DeclarationTable.DeclarationTableState table, ObjectId type, ScopeFilter scopeFilter)
        {
            if (scopeFilter == null || !scopeFilter.HasScope()) return table.Get(type);
            return table.Get(type).Where(guid => scopeFilter.IsInScope(guid));
        }

        public static IEnumerable<QGuid> GetAllEntitiesOfType(this DeclarationTable.DeclarationTableState table, IfcObjectDefinitionEnum type, ScopeFilter scopeFilter)
        {
            // Collects matches for every descendant of the type, each filtered by scope. Kinds
            // without stored metadata (IfcWallStandardCase) have none.
            return (ObjectInfo.GetObjectDefInfo(type)?.AllDescendants ?? Enumerable.Empty<ObjectId>())
                .SelectMany(subType => { return table.Get(subType, scopeFilter); });
        }

        public static bool IsOfType(this DeclarationTable.DeclarationTableState table, QGuid guid, IfcObjectDefinitionEnum type)
        {
            // The Null kind never matches, and the check runs before any table lookup.
            if (type == IfcObjectDefinitionEnum.Null) return false;
            // A guid missing from the table is not of any kind.
            if (!table.TryGet(guid, out var objectId)) return false;
            // An exact kind match returns early, before the descendant lookup in the metadata.
            if (objectId.AsIfcObjectDefinitionEnum == type) return true;
            return objectId.IsOfType(type);
        }

        public static bool IsOfType(this ObjectId id, IfcObjectDefinitionEnum type)
        {
            // Kinds without stored metadata (IfcWallStandardCase, which imports as IfcWall) are
            // never declared, so no id is of them.
            return ObjectInfo.GetObjectDefInfo(type)?.HasDescendant(id) ?? false;
        }
    }
}
