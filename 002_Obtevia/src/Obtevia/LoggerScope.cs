/*
 * Base for nested logging scopes that carry a log area, a name and a text indent copied from their
 * parent. A scope with a parent is pushed onto QLog's scope provider when built and removed, with
 * its parent, on the first Dispose call; subclasses supply OnDisposeImpl, which runs on every
 * call.
 */
using System;

namespace Obtevia {
    public abstract class LoggerScope : IDisposable {
        public readonly QLogArea LogArea;
        private readonly LoggerScope _parent;
        public readonly string Name;
        public string TextIndent { get; private set; } = "";
        private bool _bDisposedValue;

        protected LoggerScope(LoggerScope parent, QLogArea logArea, in string name) {
            LogArea = logArea;
            Name = name;
            
            if (parent != null) {
                _parent = parent;
                // Copies the parent's indent string at creation, so later indent changes on either
                // scope do not reach the other.
                TextIndent = _parent.TextIndent;
                
                // Root scopes (null parent) are never pushed.
                QLog.Instance.LogScopeProvider.Push(this);
            }
        }

        protected abstract void OnDisposeImpl();

        public void IncreaseIndent() {
            lock (this) {
                // Each level adds two spaces; DecreaseIndent removes exactly two and does nothing
                // when fewer remain.
                TextIndent += "  ";
            }
        }
        public void DecreaseIndent() {
            if (TextIndent.Length >= 2) {
                TextIndent = TextIndent.Remove(TextIndent.Length - 2);
            }
        }

        protected virtual void Dispose(bool disposing) {
            OnDisposeImpl();
            if (!_bDisposedValue) {
                if (disposing)
                    QLog.Instance.LogScopeProvider.RemoveScope(this, _parent);
                
                _bDisposedValue = true;
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
