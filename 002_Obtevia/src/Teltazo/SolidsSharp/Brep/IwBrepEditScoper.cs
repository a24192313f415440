/*
 * Turns editing on for a brep and restores its earlier setting on Dispose, so a using block can
 * scope edits.
 */
namespace Teltazo.SolidsSharp.Brep
{
    public ref struct IwBrepEditScoper
    {
        private IwBrep _brep;
        private bool _editingEnabled;

        public IwBrepEditScoper(IwBrep brep)
        {
            _brep = brep;
            // Saved first so nested scopes restore true rather than switching editing off under an
            // outer scope.
            _editingEnabled = brep.EditingEnabled;

            brep.EditingEnabled = true;
        }

        public void Dispose()
        {
            _brep.EditingEnabled = _editingEnabled;
        }
    }
}
