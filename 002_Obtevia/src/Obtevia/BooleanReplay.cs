/*
 * Records one boolean solid operation as a JSON replay entry. Callers pass the blank, tool and
 * result breps, which are stored as strings through SaveBrepToStringImpl, along with the operation
 * type, the tolerances and an IG flag. GetReplayDataImpl later merges all of these into the
 * caller's object. The setters only store values, so they must run before the replay data is read
 * for those values to appear.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.BrepOperations;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class BooleanReplay : SolidsReplay
    {
        private IwBooleanOperationType _operationType;
        private string _blankBrep;
        /// <summary>
        /// SetTool and SetTools always replace this list whole and never append to it, so the last
        /// call decides which tools are written.
        /// </summary>
        private List<string> _toolBreps;
        private string _resultBrep;
        /// <summary>
        /// Stays null unless the matching setter runs, and an unset value is written as a JSON
        /// null.
        /// </summary>
        private double? _tolerance;
        private double? _angularToleranceRadians;
        private bool _isIGBoolean;

        public BooleanReplay(QLogLevel level, QLogArea area) : base(level, area) { }

        public new static string Name => "Boolean";

        public override string GetFactoryName() => Name;

        protected override void GetReplayDataImpl(JObject result)
        {
            // Builds OperationData with the type name, both tolerances and the IG flag. It also
            // builds Breps, which holds Input (the blank string plus an array of tool strings) and
            // Reference (the result string).
            var operationJson = new JObject(
                new JProperty(ReplayUtils.OperationData,
                    new JObject(
                        new JProperty(ReplayUtils.OperationTypeAttr, _operationType.ToString()),
                        new JProperty(ReplayUtils.ToleranceAttr, _tolerance),
                        new JProperty(ReplayUtils.AngularToleranceRadiansAttr, _angularToleranceRadians),
                        new JProperty(ReplayUtils.IsIGBooleanAttr, _isIGBoolean)
                    ))
                , new JProperty(ReplayUtils.Breps,
                    new JObject(
                        new JProperty(ReplayUtils.InputAttr,
                            new JObject(
                                new JProperty(ReplayUtils.BlankBrepAttr, _blankBrep),
                                new JProperty(ReplayUtils.ToolBrepAttr, JArray.FromObject(_toolBreps)))
                        ),
                        new JProperty(ReplayUtils.ReferenceAttr, _resultBrep)
                    )
                )
            );

            // Merge adds these properties to what result already holds instead of replacing it.
            result.Merge(operationJson);
        }

        public void SetBlank(OblaVio.BrepVariants.Brep? blankBrep) =>
            _blankBrep = SaveBrepToStringImpl(blankBrep, nameof(blankBrep));

        public void SetTool(OblaVio.BrepVariants.Brep? toolBrep) =>
            _toolBreps = new List<string>{ SaveBrepToStringImpl(toolBrep, nameof(toolBrep)) };

        public void SetTools(IList<OblaVio.BrepVariants.Brep> toolBreps)
        {
            // A null list leaves an empty tool array instead of a null one.
            if (toolBreps != null)
                _toolBreps = toolBreps.Select(tool => SaveBrepToStringImpl(tool, "toolBrep")).ToList();
            else
                _toolBreps = new List<string>();
        }

        public void SetTools(IList<Teltazo.SolidsSharp.Brep.IwBrep> tools)
        {
            // Each tool is cast to the OblaVio brep type, so an IwBrep of another runtime type
            // throws InvalidCastException here.
            if (tools != null)
                _toolBreps = tools.Select(tool => SaveBrepToStringImpl((OblaVio.BrepVariants.Brep)tool, "toolBrep")).ToList();
            else
                _toolBreps = new List<string>();
        }

        public void SetResult(OblaVio.BrepVariants.Brep? resultBrep) =>
            _resultBrep = SaveBrepToStringImpl(resultBrep, nameof(resultBrep));

        public void SetBooleanOperation(IwBooleanOperationType operation) =>
            _operationType = operation;

        public void SetTolerance(double tol) =>
            _tolerance = tol;

        public void SetAngularToleranceRadians(double tol) =>
            _angularToleranceRadians = tol;

        public void SetIsIGBoolean(bool isIGBoolean) =>
            _isIGBoolean = isIGBoolean;
    }
}
