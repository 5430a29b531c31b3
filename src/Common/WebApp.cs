/*
 * Holds the site's name, description and URL together with its author list, the object that the
 * data layer loads and saves as a whole.
 */
using System.Collections.Generic;

namespace LiteBlog.Common
{
    public class WebApp
    {
        #region public members

        private string _name;
        private string _desc;
        private string _url;

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public string Description
        {
            get { return this._desc; }
            set { this._desc = value; }
        }
        public string Url
        {
            get { return this._url; }
            set { this._url = value; }
        }
        public List<Author> Authors
        {
            get
            {
                return this._authors;
            }
            set
            {
                this._authors = value;
            }
        }
        #endregion

        #region private members

        /// <summary>
        /// Starts as an empty list, so a new WebApp can take authors before any are loaded.
        /// </summary>
        private List<Author> _authors = new List<Author>();

        #endregion

    }
}
