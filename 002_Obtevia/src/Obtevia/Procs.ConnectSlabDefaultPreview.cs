using System.Threading.Tasks;

namespace Obtevia {
    public static partial class Procs {
        public partial class ConnectSlabProcedure {
            /// <summary>
            /// The preview shown when the slab-specific one cannot be built: the procedure's
            /// default, an empty preview.
            /// </summary>
            private static Task<ProcedurePreview> CreateDefaultProcedurePreview()
                => Task.FromResult(ProcedurePreview.CreateEmpty());
        }
    }
}
