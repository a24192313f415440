// Stand-in for the Revit API (Autodesk.Revit.DB): a document that holds elements, an active view and display
// units; transactions and sub-transactions that start, commit and roll back its changes; the element collector
// and its filters; parts. Only the members that the add-in calls, plus the constructors that let a test or an
// example build a document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly SortedDictionary<int, Element> m_elements = new SortedDictionary<int, Element>();
        private readonly Units m_units = new Units();
        private readonly List<List<Action>> m_undoScopes = new List<List<Action>>();
        private readonly List<Action> m_pendingRegeneration = new List<Action>();
        private int m_nextId = 1;

        public View ActiveView { get; set; }

        /// <summary>True once a transaction has been committed (the document then has changes to save).</summary>
        public bool IsModified { get; private set; }

        public Element GetElement(ElementId id) => id != null && m_elements.TryGetValue(id.IntegerValue, out var e) ? e : null;

        public Units GetUnits() => m_units;

        /// <summary>Removes the element from the document inside the open transaction; it returns with a rollback.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            CheckModifiable();
            int id = elementId.IntegerValue;
            if (!m_elements.TryGetValue(id, out Element element))
            {
                throw new ArgumentException("The element is not in the document.");
            }
            m_elements.Remove(id);
            RecordUndo(() => m_elements[id] = element);
            return new List<ElementId> { elementId };
        }

        /// <summary>Brings elements created or changed in the open transaction up to date (e.g. the geometry of new parts).</summary>
        public void Regenerate()
        {
            var pending = m_pendingRegeneration.ToList();
            m_pendingRegeneration.Clear();
            pending.ForEach(action => action());
        }

        internal IEnumerable<Element> Elements => m_elements.Values;

        internal ElementId Add(Element element)
        {
            int id = m_nextId++;
            m_elements[id] = element;
            RecordUndo(() => m_elements.Remove(id));
            return new ElementId(id);
        }

        internal void ScheduleRegeneration(Action action)
        {
            m_pendingRegeneration.Add(action);
            RecordUndo(() => m_pendingRegeneration.Remove(action));
        }

        /// <summary>Remembers how to undo a change made while a transaction is open.</summary>
        internal void RecordUndo(Action undo)
        {
            if (m_undoScopes.Count > 0)
            {
                m_undoScopes[m_undoScopes.Count - 1].Add(undo);
            }
        }

        internal bool IsModifiable => m_undoScopes.Count > 0;

        internal void CheckModifiable()
        {
            if (!IsModifiable)
            {
                throw new InvalidOperationException("The document can only be modified inside a transaction.");
            }
        }

        internal int OpenScopes => m_undoScopes.Count;

        internal void MarkModified() => IsModified = true;

        internal void BeginScope() => m_undoScopes.Add(new List<Action>());

        /// <summary>Closes the innermost scope: its changes are kept (and passed to the enclosing scope) or undone.</summary>
        internal void EndScope(bool keep)
        {
            var scope = m_undoScopes[m_undoScopes.Count - 1];
            m_undoScopes.RemoveAt(m_undoScopes.Count - 1);
            if (keep)
            {
                if (m_undoScopes.Count > 0)
                {
                    m_undoScopes[m_undoScopes.Count - 1].AddRange(scope);
                }
                return;
            }
            for (int i = scope.Count - 1; i >= 0; i--)
            {
                scope[i]();
            }
        }
    }

    public enum TransactionStatus
    {
        Uninitialized,
        Started,
        Committed,
        RolledBack,
    }

    /// <summary>A document's unit of change: started, then committed or rolled back (disposing a started one rolls it back).</summary>
    public class Transaction : IDisposable
    {
        private readonly Document m_document;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;

        public Transaction(Document document)
        {
            m_document = document;
        }

        public TransactionStatus GetStatus() => m_status;

        public TransactionStatus Start(string transactionName)
        {
            if (m_status == TransactionStatus.Started || m_document.OpenScopes > 0)
            {
                throw new InvalidOperationException("Another transaction is already open in the document.");
            }
            m_document.BeginScope();
            return m_status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            CheckOnlyOpenScope();
            m_document.Regenerate();
            m_document.EndScope(true);
            m_document.MarkModified();
            return m_status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            CheckOnlyOpenScope();
            m_document.EndScope(false);
            return m_status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (m_status == TransactionStatus.Started && m_document.OpenScopes == 1)
            {
                RollBack();
            }
        }

        private void CheckOnlyOpenScope()
        {
            if (m_status != TransactionStatus.Started)
            {
                throw new InvalidOperationException("The transaction has not been started.");
            }
            if (m_document.OpenScopes != 1)
            {
                throw new InvalidOperationException("A sub-transaction is still open.");
            }
        }
    }

    /// <summary>A nested unit of change inside an open transaction.</summary>
    public class SubTransaction : IDisposable
    {
        private readonly Document m_document;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;
        private int m_depth;

        public SubTransaction(Document document)
        {
            m_document = document;
        }

        public TransactionStatus Start()
        {
            if (!m_document.IsModifiable || m_status == TransactionStatus.Started)
            {
                throw new InvalidOperationException("A sub-transaction needs an open transaction.");
            }
            m_document.BeginScope();
            m_depth = m_document.OpenScopes;
            return m_status = TransactionStatus.Started;
        }

        /// <summary>Keeps the changes; they become part of the enclosing transaction, which may still roll them back.</summary>
        public TransactionStatus Commit()
        {
            CheckInnermost();
            m_document.EndScope(true);
            return m_status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            CheckInnermost();
            m_document.EndScope(false);
            return m_status = TransactionStatus.RolledBack;
        }

        private void CheckInnermost()
        {
            if (m_status != TransactionStatus.Started || m_document.OpenScopes != m_depth)
            {
                throw new InvalidOperationException("The sub-transaction is not the innermost open one.");
            }
        }

        public void Dispose()
        {
            if (m_status == TransactionStatus.Started && m_document.OpenScopes == m_depth)
            {
                RollBack();
            }
        }
    }

    /// <summary>A condition on elements, applied by FilteredElementCollector.</summary>
    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element element);
    }

    /// <summary>Passes element types (FamilySymbol, WallType, ...), or with inverted set, everything else.</summary>
    public class ElementIsElementTypeFilter : ElementFilter
    {
        private readonly bool m_inverted;

        public ElementIsElementTypeFilter(bool inverted)
        {
            m_inverted = inverted;
        }

        internal override bool Passes(Element element) => (element is ElementType) != m_inverted;
    }

    public class LogicalOrFilter : ElementFilter
    {
        private readonly ElementFilter m_first, m_second;

        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2)
        {
            m_first = filter1;
            m_second = filter2;
        }

        internal override bool Passes(Element element) => m_first.Passes(element) || m_second.Passes(element);
    }

    /// <summary>The document's elements that pass every filter applied, in id order.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document m_document;
        private readonly List<ElementFilter> m_filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document)
        {
            m_document = document;
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            m_filters.Add(filter);
            return this;
        }

        public IEnumerator<Element> GetEnumerator()
        {
            if (m_filters.Count == 0)
            {
                throw new InvalidOperationException("A collector needs a filter before it is iterated.");
            }
            return m_document.Elements.Where(e => m_filters.All(f => f.Passes(e))).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum ViewDetailLevel
    {
        Undefined,
        Coarse,
        Medium,
        Fine,
    }

    /// <summary>What get_Geometry is asked for.</summary>
    public class Options
    {
        public bool ComputeReferences { get; set; }
        public View View { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Undefined;
    }

    /// <summary>
    /// Parts divide a host element (wall, floor, ceiling, roof) into pieces: CreateParts adds one part per layer of
    /// the host's type (one part when it has no layers). The parts' geometry is made when the document regenerates:
    /// slabs of the host, one per layer, each in its layer's material (see PartGeometry).
    /// </summary>
    public static class PartUtils
    {
        public static bool AreElementsValidForCreateParts(Document document, ICollection<ElementId> elementIdsToDivide) =>
            elementIdsToDivide.Count > 0 && elementIdsToDivide.All(id => document.GetElement(id) is HostObject
                && !document.Elements.OfType<Part>().Any(p => p.SourceId == id));

        public static void CreateParts(Document document, ICollection<ElementId> elementIdsToDivide)
        {
            document.CheckModifiable();
            if (!AreElementsValidForCreateParts(document, elementIdsToDivide))
            {
                throw new ArgumentException("These elements can't be divided into parts.");
            }
            foreach (ElementId id in elementIdsToDivide)
            {
                Element host = document.GetElement(id);
                var layers = (document.GetElement(host.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure()?.GetLayers();
                if (layers == null || layers.Count == 0)
                {
                    var whole = new Part(document, id);
                    document.ScheduleRegeneration(() => whole.SetGeometry(host.get_Geometry(new Options()) ?? Enumerable.Empty<GeometryObject>()));
                    continue;
                }
                var parts = layers.Select(_ => new Part(document, id)).ToList();
                document.ScheduleRegeneration(() =>
                {
                    var geometry = PartGeometry.Divide(host.get_Geometry(new Options()), layers);
                    for (int i = 0; i < parts.Count; i++)
                    {
                        parts[i].SetGeometry(geometry[i]);
                    }
                });
            }
        }

        /// <summary>The parts made from the element (and, with includeAllChildren, parts made from those parts).</summary>
        public static ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId,
            bool includePartsWithAssociatedParts, bool includeAllChildren)
        {
            var result = new List<ElementId>();
            var sources = new Queue<ElementId>(new[] { elementId });
            while (sources.Count > 0)
            {
                ElementId source = sources.Dequeue();
                foreach (Part part in document.Elements.OfType<Part>().Where(p => p.SourceId == source))
                {
                    bool hasChildren = document.Elements.OfType<Part>().Any(p => p.SourceId == part.Id);
                    if (includePartsWithAssociatedParts || !hasChildren)
                    {
                        result.Add(part.Id);
                    }
                    if (includeAllChildren)
                    {
                        sources.Enqueue(part.Id);
                    }
                }
            }
            return result;
        }
    }
}
