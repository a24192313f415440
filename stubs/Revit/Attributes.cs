// Stand-in for the Revit API (Autodesk.Revit.Attributes): the attributes an external command declares, which the
// host reads to know how to run it. Only the members the add-in uses.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual,
    }

    public enum RegenerationOption
    {
        Manual,
    }

    /// <summary>Written [Transaction(...)]: whether the command opens its own transactions.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option)
        {
            Option = option;
        }

        public RegenerationOption Option { get; }
    }
}
