// Stand-in for the Revit API (Autodesk.Revit.UI): the contract between the host and an external command, the
// host's application and document objects, and external events, through which a modeless window asks the host
// to run code in a valid API context. Only the members the add-in uses, plus ExecutePendingEvents, by which a
// test or an example plays the host running raised events.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded,
    }

    /// <summary>What the host hands a command when it runs it.</summary>
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }

    /// <summary>A command the host runs (named in the add-in's manifest).</summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>The document open in the user interface.</summary>
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    /// <summary>The running host, with its active document.</summary>
    public class UIApplication
    {
        public UIApplication(Document activeDocument)
        {
            ActiveUIDocument = activeDocument == null ? null : new UIDocument(activeDocument);
        }

        public UIDocument ActiveUIDocument { get; set; }

        /// <summary>
        /// Runs the handlers of the external events raised so far, in the order raised, as the host does when it is
        /// idle; returns how many ran.
        /// </summary>
        public int ExecutePendingEvents()
        {
            int count = 0;
            while (ExternalEvent.TakePending() is ExternalEvent raised)
            {
                raised.Handler.Execute(this);
                count++;
            }
            return count;
        }
    }

    /// <summary>Code the host runs, in API context, when its external event is raised.</summary>
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }

    public enum ExternalEventRequest
    {
        Accepted,
        Pending,
        Denied,
        TimedOut,
    }

    /// <summary>Asks the host to run a handler: Raise queues it until the host next runs pending events.</summary>
    public class ExternalEvent : IDisposable
    {
        private static readonly Queue<ExternalEvent> s_pending = new Queue<ExternalEvent>();
        private bool m_disposed;

        private ExternalEvent(IExternalEventHandler handler)
        {
            Handler = handler;
        }

        internal IExternalEventHandler Handler { get; }

        public static ExternalEvent Create(IExternalEventHandler handler) =>
            new ExternalEvent(handler ?? throw new ArgumentNullException(nameof(handler)));

        /// <summary>Accepted when queued, Pending when it is queued already, Denied once disposed.</summary>
        public ExternalEventRequest Raise()
        {
            lock (s_pending)
            {
                if (m_disposed)
                {
                    return ExternalEventRequest.Denied;
                }
                if (s_pending.Contains(this))
                {
                    return ExternalEventRequest.Pending;
                }
                s_pending.Enqueue(this);
                return ExternalEventRequest.Accepted;
            }
        }

        public void Dispose()
        {
            lock (s_pending)
            {
                m_disposed = true;
            }
        }

        internal static ExternalEvent TakePending()
        {
            lock (s_pending)
            {
                while (s_pending.Count > 0)
                {
                    ExternalEvent next = s_pending.Dequeue();
                    if (!next.m_disposed)
                    {
                        return next;
                    }
                }
                return null;
            }
        }
    }
}
