/*
 * Declares the input and the validation step of a slicing procedure that takes selected parts and
 * a list of surfaces, each with an optional transform. SliceProcedure offers no preview, and its
 * validation only checks that the session is editable and that both parameters are non-empty.
 */
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.GeometryTable;
using Obtevia.Procedures;
using OblaVio;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia
{
	public static partial class Procs
	{
		public class SliceInput : ProcedureInput
		{
			public const string PartsName = "Parts", SurfacesName = "Surfaces";

			public Parts Parts { get => GetObject<Parts>(PartsName); set => Set(PartsName, value); }
			/// <summary>
			/// Each surface is paired with a nullable TransformSRT.
			/// </summary>
			public List<(IwSurface, OblaVio.Transformations.TransformSRT?)> Surfaces { get => GetObject<List<(IwSurface, OblaVio.Transformations.TransformSRT?)>>(SurfacesName); set => Set(SurfacesName, value); }
			/// <summary>
			/// Builds a new list each time it is read.
			/// </summary>
			public override IReadOnlyList<(string, Type)> ParameterTypes 
				=> new List<(string, Type)> { (PartsName, typeof(Parts)), (SurfacesName, typeof(List<IwSurface>)) };

			protected override ProcedureInput GetEmpty() => new SliceInput();
		}
		public partial class SliceProcedure : Procedure
		{
			public override bool CanGeneratePreview => false;
			public SliceProcedure(string procedureName) : base(procedureName)
			{
			}
			/// <summary>
			/// An input of another type is replaced by an empty SliceInput, which then fails both
			/// emptiness checks.
			/// </summary>
			public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				if (!(procedureInput is SliceInput input))
					input = new SliceInput();

				if (Session.Mode != SessionMode.Edit)
					return new ProcedureValidation(input, false, Localization.ReadOnlySession);

				// Created only when a check fails, so it stays null when both parameters are
				// present, and whether it is null decides the result.
				Dictionary<string, ParameterValidation> parameterValidations = null;
				if (input.Parts == null ||input.Parts.Count == 0)
				{
					parameterValidations ??= new Dictionary<string, ParameterValidation>();
					parameterValidations.Add(SliceInput.PartsName, new ParameterValidation(false, Localization.NoPartsSelected));
				}

				if (input.Surfaces.IsNullOrEmpty())
				{
					parameterValidations ??= new Dictionary<string, ParameterValidation>();
					parameterValidations.Add(SliceInput.SurfacesName, new ParameterValidation(false, Localization.NoPartsSelected));
				}

				// Any failing parameter makes the whole validation fail with one shared message.
				if (parameterValidations != null)
					return new ProcedureValidation(input, false, Localization.NoPartsSelected, parameterValidations);

				return new ProcedureValidation(input, true);
			}
		}
	}
}
