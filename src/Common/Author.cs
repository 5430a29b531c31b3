/*
 * Holds one author's ID, name, email, locked flag and url as plain fields behind get/set
 * properties, with no checks, so nulls and any values pass through unchanged.
 */
namespace LiteBlog.Common
{
    /// <summary>
    /// One author of the site, as kept in the Authors node of Web.xml.
    /// </summary>
    public class Author
    {
        #region public members

        private string _id;
        private string _name;
        private string _email;
        private bool _locked;
        private string _url;

        public string ID
        {
            get { return this._id; }
            set { this._id = value; }
        }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public string Email
        {
            get { return this._email; }
            set { this._email = value; }
        }
        public bool Locked
        {
            get { return this._locked; }
            set { this._locked = value; }
        }
        /// <summary>
        /// The test Author nodes carry no Url, yet the author that GetAuthor gives back carries the
        /// site Url here.
        /// </summary>
        public string Url
        {
            get { return this._url; }
            set { this._url = value; }
        }
        #endregion
    }
}
