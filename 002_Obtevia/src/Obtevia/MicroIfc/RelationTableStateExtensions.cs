/*
 * Adds aggregation and typing queries to a relation table's state. Each query takes the (guid,
 * relation kind) pairs the table enumerates for a guid, keeps those of the wanted kind, and drops
 * guids the scope filter rejects. GetParent, GetChildren and GetSingleRelated all build on
 * GetRelated, so they share its filtering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

namespace Obtevia.MicroIfc
{
    public static class RelationTableStateExtensions
    {
        public static QGuid GetParent(this RelationTable.RelationTableState table, QGuid guid, ScopeFilter scopeFilter)
        {
            // determine if this object is part of an aggregation
            List<QGuid> partOf = table.GetRelated(guid, RelationTable.GuidRelationEnum.AggregatesPartToWhole, scopeFilter).ToList();
            // A parent is returned only when exactly one in-scope whole exists; finding none or
            // several both give QGuid.Empty.
            if (partOf.Count == 0 || partOf.Count > 1)
                return QGuid.Empty;
            else if (!scopeFilter.IsInScope(partOf[0]))
                return QGuid.Empty;
            else
                return partOf[0];
        }

        public static IEnumerable<QGuid> GetChildren(this RelationTable.RelationTableState table, QGuid guid, ScopeFilter scopeFilter)
        {
            return table.GetRelated(guid, RelationTable.GuidRelationEnum.AggregatesWholeToPart, scopeFilter);
        }

        public static IEnumerable<QGuid> GetRelated(this RelationTable.RelationTableState table, QGuid guid, 
            RelationTable.GuidRelationEnum relationType, ScopeFilter scopeFilter)
        {
            // This is lazy, so the table is read again each time the result is enumerated. Item1
            // of each pair is the related guid and Item2 is the relation kind.
            return table.GetEnumerator(guid)
                .Where(rel => rel.Item2 == relationType)
                .Select(rel => rel.Item1)
                .Where(g => scopeFilter.IsInScope(g));
        }

        public static IEnumerable<QGuid> GetRelatedToType(this RelationTable.RelationTableState table, QGuid typeGuid, ScopeFilter scopeFilter)
        {
            // ToList makes this result a snapshot taken at call time, unlike the lazy GetRelated.
            return table.GetEnumerator(typeGuid)
                .Where(res => res.Item2 == RelationTable.GuidRelationEnum.DefinesTypeToObject)
                .Select(res => res.Item1)
                .Where(g => scopeFilter.IsInScope(g))
                .ToList();
        }

        public static QGuid GetSingleRelated(this RelationTable.RelationTableState table, QGuid guid, RelationTable.GuidRelationEnum relationType, ScopeFilter scopeFilter)
        {
            // Relation kinds that RelationTable.IsOneToOne rejects give Empty rather than an
            // arbitrary one of many; otherwise the first in-scope match is returned.
            if (!RelationTable.IsOneToOne(relationType))
                return QGuid.Empty;
            IEnumerable<QGuid> related = table.GetRelated(guid, relationType, scopeFilter);
            if (!related.Any())
                return QGuid.Empty;
            return related.First();
        }
    }
}
