namespace LiteBlog.BlogEngine
{
    /// <summary>
    /// Gives the data layer in use; the xml layer is the only one.
    /// </summary>
    public class ConfigHelper
    {
        public static LiteBlog.XmlLayer.DataContext DataContext
        {
            get { return new LiteBlog.XmlLayer.DataContext(); }
        }
    }
}
