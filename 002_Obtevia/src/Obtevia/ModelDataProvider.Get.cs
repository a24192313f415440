/*
 * Opens a Model over this provider, with only highEffort set by the caller.
 */
namespace Obtevia
{
    public partial class ModelDataProvider
    {
        public Model Get(bool highEffort)
        {
            return new Model(this, null, null, false, highEffort);
        }
    }
}
