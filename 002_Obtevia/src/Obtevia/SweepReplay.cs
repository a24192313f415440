/*
 * Builds the shared part of a sweep replay record: the derived class's data comes first, then the
 * tolerance under sweep, then the serialized result breps as the reference under breps. SetResult
 * turns results into text straight away, so it has to run before the record is built for the
 * results to appear.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;

namespace Obtevia
{
    public abstract class SweepReplay : SolidsReplay
    {
        /// <summary>
        /// Holds the serialized results and stays null until some SetResult overload runs.
        /// </summary>
        private List<string> _resultBreps;
        public double Tolerance { get; set; }


        public SweepReplay(QLogLevel level, QLogArea area) : base (level, area) { }

        protected abstract SweepReplayData Data();

        protected override void GetReplayDataImpl(JObject result)
        {
            Data().GetData(result);

            JProperty toleranceAttr = new JProperty(ReplayUtils.ToleranceAttr, Tolerance);
            JProperty sweepAttr = new JProperty(ReplayUtils.SweepAttr, new JObject(toleranceAttr));

            JProperty resultAttr = null;
            // Several results give an array, one result gives a string, and no results give null,
            // whether SetResult was never called or was given a null or empty list; for example,
            // two breps yield [s1, s2].
            if (_resultBreps != null)
            {
                if (_resultBreps.Count > 1)
                    resultAttr = new JProperty(ReplayUtils.ReferenceAttr, JArray.FromObject(_resultBreps));
                else
                    resultAttr = new JProperty(ReplayUtils.ReferenceAttr, _resultBreps.FirstOrDefault());
            }
            else
                resultAttr = new JProperty(ReplayUtils.ReferenceAttr, null);

            JProperty resultRef = new JProperty(ReplayUtils.Breps, new JObject(resultAttr));
            JObject sweepProps = new JObject(sweepAttr, resultRef);
            result.Merge(sweepProps);
        }

        public void SetResult(Brep? resultBrep)
        {
            // A missing or empty brep still adds one entry, which is an empty string.
            _resultBreps = new List<string>() { SaveBrepToStringImpl(resultBrep, "resultBrep") };
        }

        public void SetResult(IList<Brep> resultBreps)
        {
            if (resultBreps != null)
                _resultBreps = resultBreps.Select(brep => SaveBrepToStringImpl(brep, "resultBrep")).ToList();
            else
                _resultBreps = new List<string>();
        }

        public void SetResult(IList<IwBrep> resultBreps)
        {
            if (resultBreps != null)
                _resultBreps = resultBreps.Select(brep => SaveBrepToStringImpl(brep, "resultBrep")).ToList();
            else
                _resultBreps = new List<string>();
        }
    }
}
