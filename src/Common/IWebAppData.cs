namespace LiteBlog.Common
{
    /// <summary>
    /// data interface
    /// </summary>
    public interface IWebAppData
    {
        // methods
        WebApp Load();
        /// <summary>
        /// The implementation must persist the whole object, authors included.
        /// </summary>
        void Save(WebApp app);
    }
}
