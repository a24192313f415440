using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
    }
}
