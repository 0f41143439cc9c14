namespace Rennorel.Runtime
{
    /// <summary>
    /// Listener for the TypeMetadataBase
    /// </summary>
    public interface ITypeMetadataChangedListener
    {
        /// <summary>
        /// Will be called after the Listener has registered
        /// </summary>
        void Registered();

        /// <summary>
        /// Once the TypeMetadataBase changes
        /// </summary>
        void Changed(TypeMetadataItem item, string propertyName);
    }
}
