/*
 * Serves the site settings and author list, loading the WebApp through the configured data layer
 * only when the cache has none. Each write method changes the Authors list of the WebApp returned
 * by GetWebApp and then passes the whole object to Save, which hands it to the data layer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;

using LiteBlog.Common;

namespace LiteBlog.BlogEngine
{
    /// <summary>
    /// business logic for web application
    /// </summary>

    public class WebAppComp
    {
        public static List<Author> GetAuthors()
        {
            return GetWebApp().Authors;
        }

        public static Author GetAuthor(string authorID)
        {
            // First author whose ID equals the given one exactly, or null if none does.
            var authList = GetWebApp().Authors.Where(auth => auth.ID == authorID);
            return authList.FirstOrDefault();
        }

        public static string GetAuthorName(string authorID)
        {
            // An empty ID, or one not in the list (e.g. a deleted author), gives an empty name.
            Author author = (authorID == "" ? null : GetAuthor(authorID));
            return (author == null ? "" : author.Name);
        }

        public static List<Author> GetAuthorsFromMembership()
        {
            WebApp webApp = GetWebApp();
            List<Author> authorsFromXml = webApp.Authors;
            List<Author> authors = new List<Author>();
            Author author;
            // The result follows the membership users: each yields one Author, reusing a stored
            // Author with the same ID, so stored authors with no user are dropped and new users
            // get only ID, Email and Locked.
            foreach (MembershipUser user in Membership.GetAllUsers())
            {
                author = new Author();
                author.ID = user.UserName;
                // add data from web.xml
                foreach (Author auth in authorsFromXml)
                    if (author.ID == auth.ID)
                    {
                        author = auth;
                        break;
                    }
                // add or update email & locked
                author.Email = user.Email;
                author.Locked = user.IsLockedOut;
                authors.Add(author);
            }
            // The rebuilt list replaces the old one and is saved on every call.
            webApp.Authors = authors;
            Save(webApp);
            return authors;
        }

        public static WebApp GetWebApp()
        {
            // get from cache
            WebApp webApp = CacheHelper.Get<WebApp>(CacheType.WebApp);
            if (webApp == null)
            {
                // get from db
                IWebAppData webAppData = ConfigHelper.DataContext.WebAppData;
                webApp = webAppData.Load();
                // put to cache
                CacheHelper.Put(CacheType.WebApp, webApp);
            }
            return webApp;
        }

        public static void AddAuthor(Author author)
        {
            WebApp webApp = GetWebApp();
            webApp.Authors.Add(author);
            Save(webApp);
        }

        public static void UpdateAuthor(Author author)
        {
            WebApp webApp = GetWebApp();
            // Finds the index of the first author with the same ID and stores the passed object
            // there; for IDs a, b, c, updating b replaces index 1.
            int i = 0;
            foreach (Author auth in webApp.Authors)
            {
                if (auth.ID == author.ID)
                    break;
                i++;
            }
            webApp.Authors[i] = author;
            Save(webApp);
        }

        public static void DeleteAuthor(string authorID)
        {
            WebApp webApp = GetWebApp();
            var authors = webApp.Authors.Where(auth => auth.ID == authorID);
            // For an unknown ID, FirstOrDefault gives null, Remove finds nothing and the unchanged
            // list is saved.
            webApp.Authors.Remove(authors.FirstOrDefault());
            Save(webApp);
        }

        public static void Save(WebApp webApp)
        {
            IWebAppData data = ConfigHelper.DataContext.WebAppData;
            data.Save(webApp);
        }
    }
}
