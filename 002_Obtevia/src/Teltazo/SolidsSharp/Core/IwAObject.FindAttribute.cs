namespace Teltazo.SolidsSharp.Core
{
    public abstract partial class IwAObject
    {
        /// <summary>
        /// The first tagged attribute of the type with the tag on this object, or null.
        /// </summary>
        public T FindFirstAttribute<T>(string tag) where T : IwTaggedAttribute
        {
            return IwTaggedAttribute.FindFirstAttribute<T>(this, tag);
        }
    }
}
