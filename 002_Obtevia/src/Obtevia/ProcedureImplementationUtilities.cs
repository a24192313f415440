/*
 * Provides an extension check that a model may be edited and reports the reason into an optional
 * error collection. Procedures call it for each model before changing anything.
 */
namespace Obtevia
{
    public static class ProcedureImplementationUtilities
    {
        /// <summary>
        /// Returns false when the session has no versioned model for the model, or when that
        /// versioned model is not editable. Errors are recorded only when optErrors is non-null.
        /// </summary>
        public static bool CheckEditableModel(this Model model, Obtevia.CalculationBasis.ErrorCollection optErrors = null)
        {
            var vm = Session.GetVersionedModel(model);
            if (vm == null)
            {
                optErrors?.AddError(new Obtevia.CalculationBasis.CalculationError(QLogLevel.Error, $"Could not find versioned model for given model"));
                return false;
            }

            if(Session.IsEditable(vm) == false)
            {
                var message = $"{Localization.ReadOnlyModel}: {vm.Name}";
                optErrors?.AddError(new Obtevia.CalculationBasis.CalculationError(QLogLevel.Error, message, message));
                return false;
            }
            return true;
        }
    }
}
