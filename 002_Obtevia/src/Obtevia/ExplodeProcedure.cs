/*
 * Declares the input and validation for the explode procedure, whose input is a Parts selection
 * and an optional Meter value. Validation requires edit mode and a non-empty selection. When Meter
 * is missing it writes 1 into the input it returns, so later steps can rely on Meter having a
 * value.
 */
using System.Collections.Generic;
using Obtevia.CalculationBasis;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.MicroIfc.PropertyTable;
using System.Threading.Tasks;
using Obtevia.MicroIfc;
using OblaVio;
using System;
using OblaVio.Tessellation;
using System.Linq;
using Obtevia.SystemNumericsExtensions;
using System.Numerics;
using static Obtevia.Procs;
using Obtevia.Procedures;

namespace Obtevia
{
	public static partial class Procs
	{
		public class ExplodeInput : ProcedureInput
		{
			public Parts Parts
			{
				// Stored under the key "Parts" through nameof, so renaming the property changes
				// the key.
				get { return GetObject<Parts>(nameof(Parts)); }
				set { Set(nameof(Parts), value); }
			}
			public double? Meter
			{
				// A null result means no Meter has been set.
				get { return GetStruct<double>(nameof(Meter)); }
				set { Set(nameof(Meter), value); }
			}

			public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;
			/// <summary>
			/// Lists both parameters with their types for callers that build or inspect inputs.
			/// </summary>
			static List<(string ParameterName, Type ParameterType)> _inputTypes = new List<(string ParameterName, Type ParameterType)>
				{ (nameof(Parts), typeof(Parts)),
				  (nameof(Meter), typeof(double?)) };
			protected override ProcedureInput GetEmpty() => new ExplodeInput();
		}
	}

	public static partial class Procs
	{
		partial class ExplodeProcedure : Procs.Procedure
		{
			public ExplodeProcedure() : base("Explode")
			{ }

			public async override Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				// A null input is replaced by an empty one, so validation fails on the parts check
				// instead of throwing.
				if (procedureInput == null)
					procedureInput = new ExplodeInput();
				var input = procedureInput as ExplodeInput;

				if (Session.Mode != SessionMode.Edit)
					return new ProcedureValidation(input, false, "Model is not editable");

				if (input.Parts == null || !input.Parts.Any())
					return new ProcedureValidation(input, false, "No parts selected");

				// The default is written back into the input, so the returned validation carries
				// Meter = 1.
				if(!input.Meter.HasValue)
					input.Meter = 1;

				return new ProcedureValidation(input, true, "");
			}
		}
	}
}
