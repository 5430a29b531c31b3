/*
 * Reads and writes the site settings and authors in a Web.xml file under DataContext.Path. Load
 * builds a WebApp from the Name, Desc and Url elements under Web plus one Author element per
 * author; Save reopens the same file, overwrites those values, rebuilds the Authors element and
 * writes the file back. Both log failures and rethrow them as ApplicationException, with one
 * message for a file that cannot be loaded and another for content that cannot be read or written.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using LiteBlog.Common;

namespace LiteBlog.XmlLayer
{
    /// <summary>
    /// data context - implementation for xml layer
    /// </summary>
    public class WebAppData : IWebAppData
    {
        #region private members
        private const string NO_FILE_ERROR = "Application file could not be found";
        private const string XML_FORMAT_ERROR = "Application file is not in the right format";
        /// <summary>
        /// Set once by the constructor; Load reads this file and Save reads and rewrites it.
        /// </summary>
        private string _path;
        #endregion

        #region IWebAppData Member

        public WebApp Load()
        {
            WebApp app = new WebApp();
            // load file
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(this._path);
            }
            catch (Exception e)
            {
                Logger.Log(NO_FILE_ERROR, e);
                throw new ApplicationException(NO_FILE_ERROR, e);
            }
            // process data
            try
            {
                // A missing Name, Desc or Url element makes SelectSingleNode return null, so
                // reading InnerText throws and ends in the format error below.
                app.Name = doc.SelectSingleNode("/Web/Name").InnerText;
                app.Description = doc.SelectSingleNode("/Web/Desc").InnerText;
                app.Url = doc.SelectSingleNode("/Web/Url").InnerText;
                XmlNodeList nodeAuthors = doc.SelectNodes("/Web/Authors/Author");
                if (nodeAuthors != null)
                {
                    List<Author> authors = new List<Author>();
                    Author author;
                    foreach (XmlNode node in nodeAuthors)
                    {
                        author = new Author();
                        // Each Author element needs ID, Name, Email and Locked attributes; a
                        // missing one throws on Value and becomes the format error.
                        author.ID = node.Attributes["ID"].Value;
                        author.Name = node.Attributes["Name"].Value;
                        author.Email = node.Attributes["Email"].Value;
                        // bool.Parse accepts True or False in any letter case; any other text
                        // throws.
                        author.Locked = bool.Parse(node.Attributes["Locked"].Value);
                        // Url is not stored per author; each author takes the site URL.
                        author.Url = app.Url;
                        authors.Add(author);
                    }
                    app.Authors = authors;
                }
            }
            catch (Exception e)
            {
                Logger.Log(XML_FORMAT_ERROR, e);
                throw new ApplicationException(XML_FORMAT_ERROR, e);
            }
            return app;
        }

        public void Save(WebApp app)
        {
            // load file
            XmlDocument doc = new XmlDocument();
            try
            {
                // The file is reloaded rather than built from scratch, so its other content is
                // kept.
                doc.Load(this._path);
            }
            catch (Exception e)
            {
                Logger.Log(NO_FILE_ERROR, e);
                throw new ApplicationException(NO_FILE_ERROR, e);
            }
            // save data
            try
            {
                doc.SelectSingleNode("/Web/Name").InnerText = app.Name;
                doc.SelectSingleNode("/Web/Desc").InnerText = app.Description;
                doc.SelectSingleNode("/Web/Url").InnerText = app.Url;
                XmlNode nodeAuthors = doc.SelectSingleNode("/Web/Authors");
                // RemoveAll clears the old Author children and any attributes before the list is
                // written out again in order.
                if (nodeAuthors != null)
                    nodeAuthors.RemoveAll();
                XmlNode node;
                XmlAttribute attID, attName, attEmail, attLocked;
                foreach (Author author in app.Authors)
                { 
                    node = doc.CreateElement("Author");
                    attID = doc.CreateAttribute("ID");
                    attName = doc.CreateAttribute("Name");
                    attEmail = doc.CreateAttribute("Email");
                    attLocked = doc.CreateAttribute("Locked");
                    attID.Value = author.ID;
                    attName.Value = author.Name;
                    attEmail.Value = author.Email;
                    // ToString gives True or False, which bool.Parse in Load reads back.
                    attLocked.Value = author.Locked.ToString();
                    node.Attributes.Append(attID);
                    node.Attributes.Append(attName);
                    node.Attributes.Append(attEmail);
                    node.Attributes.Append(attLocked);
                    nodeAuthors.AppendChild(node);
                }
                // Nothing is written until every node is built, so a failure above leaves the file
                // as it was.
                doc.Save(this._path);
            }
            catch (Exception e)
            {
                Logger.Log(XML_FORMAT_ERROR, e);
                throw new ApplicationException(XML_FORMAT_ERROR, e);
            }
        }

        #endregion

        #region public members

        public WebAppData()
        {
            _path = DataContext.Path + "Web.xml";
        }
        #endregion

        #region public static members

        /// <summary>
        /// Same path the constructor stores, available without an instance.
        /// </summary>
        public static string Path
        {
            get { return DataContext.Path + "Web.xml"; }
        }

        #endregion
    }
}
