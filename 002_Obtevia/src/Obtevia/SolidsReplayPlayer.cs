/*
 * Holds the shared result handling for solid-modeling replays. Subclasses run an operation and
 * pass each produced body to AddResultBody, which appends it to ResultBreps. ValidateResult then
 * pairs those bodies by position with the reference bodies read from the replay JSON and compares
 * each pair tolerantly. The paired reader parses the named input bodies from the JSON input
 * section, then lets subclasses append extra bodies through the GetAuxiliaryInputBreps hook.
 * ReplayDataContents renders the operation data and the input body names as text, and
 * ValidateResultBreps runs a structural validator over the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Newtonsoft.Json.Linq;
using OblaVio.BrepCompare;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;


namespace Obtevia
{
    public abstract class SolidsReplayPlayer : ReplayPlayer
    {
        /// <summary>
        /// Filled in order by AddResultBody. Entry i becomes Result_i in GetResultBreps and is
        /// paired with the i-th enumerated reference body in ValidateResult, so results must be
        /// added in reference order.
        /// </summary>
        protected List<Brep?> ResultBreps = new();

        public SolidsReplayPlayer(ReplayReader reader) : base(reader)
        {
        }

        public override bool ValidateResult()
        {
            // A null reference set, which comes from a JSON read failure, counts as failure, as
            // does a count mismatch. With zero results and zero references the loop is skipped and
            // validation passes.
            var refBodies = GetReferenceBreps();

            // number of bodies differ
            if (refBodies == null || ResultBreps.Count != refBodies.Count) return false;

            // Zip pairs by position, so the first result goes with Reference_0 and so on. The
            // counts were already checked equal, so no body is left unpaired.
            foreach ((var refBody, var resultBrep) in refBodies.Zip(ResultBreps, (rf, rs) => (rf, rs)))
            {
                // The result is passed first and the reference second, and one failing pair
                // rejects the whole replay.
                BrepTolerantCompare comparer = new(resultBrep!.Value, refBody.Value);
                if (comparer.Compare() == false) return false;
            }

            return true;
        }

        public override string Log()
        {
            return string.Empty;
        }

        public override string ReplayDataContents()
        {
            // A missing operation-data key gives null, and the concatenation below treats null as
            // empty, so the text then starts with the two blank lines.
            string? res = ReplayContent![ReplayUtils.OperationData]?.ToString();
            res += System.Environment.NewLine + System.Environment.NewLine;

            // This throws when the reader is not a SolidsReplayReader. When GetInputBreps returns
            // null, the loop lists nothing.
            var replayReader = Reader as SolidsReplayReader;

            res += "Input bodies:" + System.Environment.NewLine;
            res += "{" + System.Environment.NewLine;
            // Each input name goes on its own indented line between braces, e.g. names A and B
            // give "{", "  A", "  B", "}".
            foreach (var ib in replayReader!.GetInputBreps() ?? new Dictionary<string, Brep>())
            {
                res += "  " + ib.Key + System.Environment.NewLine;
            }
            res += ("}");

            return res;
        }

        //  return <ref_body_name, input_body> input bodies
        public Dictionary<string, Brep>? GetInputBreps()
        {
            // Returns null both when the reader is not a SolidsReplayReader and when the reader's
            // parsing fails.
            return (Reader as SolidsReplayReader)?.GetInputBreps();
        }

        //  return names and brep data of the result bodies
        public Dictionary<string, Brep> GetResultBreps()
        {
            Dictionary<string, Brep> result = new();

            int idx = 0;

            foreach (var brep in ResultBreps)
            {
                // Names come from a running counter, so three results give Result_0, Result_1 and
                // Result_2.
                result[string.Format("Result_{0}",idx++)] = brep!.Value;
            }

            return result;
        }

        // returns <name, ref_body> pairs
        public Dictionary<string, Brep>? GetReferenceBreps()
        {
            Dictionary<string, Brep> result = new();
            try
            {
                // The reference entry may be a JSON array of serialized bodies or a single string.
                // Any missing key or read failure is caught, and the method then returns null
                // rather than a partial dictionary.
                var refToken = ReplayContent![ReplayUtils.Breps]![ReplayUtils.ReferenceAttr];
                int refIdx = 0;

                if (refToken!.Type == JTokenType.Array)
                {
                    foreach (var rt in (refToken as JArray)!)
                    {
                        // Array entries are numbered from zero in order, e.g. a two-element array
                        // yields Reference_0 and Reference_1.
                        result[string.Format("Reference_{0}", refIdx++)] = ReplayUtils.ReadBrep(rt.ToString());
                    }
                }
                else if (refToken!.Type == JTokenType.String)
                {
                    // A single string becomes Reference_0. Any other token type leaves the
                    // dictionary empty, which ValidateResult then treats as zero expected bodies.
                    result[string.Format("Reference_{0}", refIdx)] = ReplayUtils.ReadBrep(refToken.ToString());
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return result;
        }

        // The result body is checked for topology and geometry worthiness.
        public List<OblaVio.BrepValidation.Defect> ValidateResultBreps(OblaVio.BrepValidation.DefectSeverity maxDefectSeverity = OblaVio.BrepValidation.DefectSeverity.Error)
        {
            List<OblaVio.BrepValidation.Defect> retVal = new();

            // One validator is built and reused for every result body, and the defects from all
            // bodies are concatenated into one list.
            var brepValidator = new OblaVio.BrepValidation.BrepValidator(
                new OblaVio.BrepValidation.ValidatorOptions().SetMedium(false), maxDefectSeverity);

            // Null slots and bodies that yield no IwBrep are skipped, so an empty list can mean
            // either no defects or no usable bodies.
            foreach (var resBrep in ResultBreps.Select(b => b?.Get<IwBrep>()).Where(b => b != null))
                retVal.AddRange(brepValidator.Validate(resBrep!));

            return retVal;
        }

        protected void AddResultBody(Brep brep)
        {
            ResultBreps.Add(brep);
        }
    }

    public abstract class SolidsReplayReader : ReplayReader
    {
        protected SolidsReplayReader(JObject data) : base(data)
        {

        }

        /// <summary>
        /// Hook called at the end of GetInputBreps, after the JSON bodies are read. Overrides add
        /// named bodies built from parsed player data; the base adds nothing.
        /// </summary>
        protected virtual void GetAuxiliaryInputBreps(Dictionary<string, Brep> dic)
        {
            return;
        }

        // returns <name, input_body> pairs
        public Dictionary<string, Brep>? GetInputBreps()
        {
            Dictionary<string, Brep> input = new();

            try
            {
                // The input section maps each name to one serialized body or an array of them. If
                // the input key is absent, the dictionary stays empty but the auxiliary hook still
                // runs.
                JToken? inputToken = JsonObject![ReplayUtils.Breps]![ReplayUtils.InputAttr];

                if(inputToken is not null)
                {
                    foreach (var child in inputToken)
                    {
                        // Children are cast to JProperty, so the section must be a JSON object;
                        // any other child kind throws and the method returns null.
                        var prop = (JProperty)child;
                        // Any property value other than a string or an array rejects the whole
                        // input set with null, even if earlier properties were already read.
                        if (prop.Value.Type == JTokenType.String)
                        {
                            input[prop.Name] = ReplayUtils.ReadBrep(prop.Value.ToString());
                        }
                        else if (prop.Value.Type == JTokenType.Array)
                        {
                            // Array elements get numbered names, e.g. a property "tool" with two
                            // entries yields tool_0 and tool_1.
                            int idx = 0;
                            foreach (var subProp in (JArray)prop.Value)
                            {
                                input[string.Format("{0}_{1}", prop.Name, idx++)] = ReplayUtils.ReadBrep(subProp.ToString());
                            }
                        }
                        else
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            // Reached only when parsing succeeded, so auxiliary bodies are never added to a null
            // result. Keys written by the hook replace JSON entries of the same name.
            GetAuxiliaryInputBreps(input);

            return input;
        }

    }
}
