using LiteBlog.Common;

namespace LiteBlog.XmlLayer
{
    /// <summary>
    /// data context - gives the xml layer's data classes
    /// </summary>
    public class DataContext
    {
        #region public static members

        private static string _path;

        /// <summary>
        /// Folder that holds the data files, set by the caller; it must end with a path separator.
        /// </summary>
        public static string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        #endregion

        #region public members

        public IWebAppData WebAppData
        {
            get { return new WebAppData(); }
        }

        #endregion
    }
}
