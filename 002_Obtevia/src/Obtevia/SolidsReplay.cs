/*
 * Turns an optional brep into text or writes it to a file for replay records, and does nothing for
 * a missing or empty brep; derived replays share these helpers.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json.Linq;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.ReadWrite;

namespace Obtevia
{
    public abstract class SolidsReplay : Replay
    {
        public SolidsReplay(QLogLevel level, QLogArea area) : base (level, area) { }

        protected string SaveBrepToStringImpl(Brep? brep, string name)
        {
            if (!brep.HasValue || brep.Value.IsEmpty())
                return "";

            string ret = "";
            try
            {
                BrepSerialization.WriteToString(brep.Value, out ret);
            }
            catch (IwException) { }
            return ret;
        }

        protected void SaveBrepToFileImpl(Brep? brep, string path)
        {
            if (!brep.HasValue || brep.Value.IsEmpty())
                return;
            
            brep.Value.WriteToFile(path);
        }
    }
}
