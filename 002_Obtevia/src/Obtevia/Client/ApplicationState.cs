namespace Obtevia.Client;

/// <summary>
/// Stores the state of the application as it pertains to Model Parts: which ones are in the model; which ones are currently scoped;
/// and which ones are selected
/// </summary>
public class ApplicationState
{
    public readonly Parts ModelParts;
    public readonly Parts ScopedParts;
    public readonly Parts SelectedParts;

    /// <summary>
    /// A null argument becomes Parts.Empty, so none of the three fields is ever null.
    /// </summary>
    public ApplicationState(Parts? modelParts = null, Parts? scopedParts = null, Parts? selectedParts = null)
    {
        ModelParts = modelParts ?? Parts.Empty;
        ScopedParts = scopedParts ?? Parts.Empty;
        SelectedParts = selectedParts ?? Parts.Empty;
    }

    public ApplicationState WithModelParts(Parts modelParts)
    {
        return new ApplicationState(modelParts, ScopedParts, SelectedParts);
    }
    public ApplicationState WithScopedParts(Parts scopedParts)
    {
        return new ApplicationState(ModelParts, scopedParts, SelectedParts);
    }
    public ApplicationState WithSelectedParts(Parts selectedParts)
    {
        return new ApplicationState(ModelParts, ScopedParts, selectedParts);
    }
}
