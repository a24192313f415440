// Stand-in for the Revit API (Autodesk.Revit.UI): the contract between the host and an external command. Only
// the members the add-in uses.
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
    }

    /// <summary>A command the host runs (named in the add-in's manifest).</summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
