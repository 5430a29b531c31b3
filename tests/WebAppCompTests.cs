/*
 * Checks WebAppComp against a real Web.xml. Each test gets a fresh temporary folder holding the
 * WEB_XML text, with DataContext.Path pointing at it and the WebApp cache cleared. Writes are
 * checked by reading the file back through a new WebAppData, which goes past the cache. One test
 * also fills a SQLite membership store from the LocalSqliteServer connection string before
 * rebuilding authors from it. Parallel runs are off because DataContext.Path and the cache are
 * static and shared by all tests.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Web.Security;
using System.Xml;

using LiteBlog.BlogEngine;
using LiteBlog.Common;
using LiteBlog.XmlLayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LiteBlog.Tests
{
    // Each test works on its own Web.xml in a new temporary folder, with an empty cache.
    public class WebAppCompTests
    {
        /// <summary>
        /// Extra is a node the engine has no field for, so Save must leave it in place; neither
        /// author has a Url, and only bob is locked.
        /// </summary>
        private const string WEB_XML =
            "<Web><Name>Test Blog</Name><Desc>About tests</Desc><Url>http://test/</Url><Extra>kept</Extra>" +
            "<Authors><Author ID='ann' Name='Ann' Email='ann@test' Locked='False' />" +
            "<Author ID='bob' Name='Bob' Email='bob@test' Locked='True' /></Authors></Web>";

        /// <summary>
        /// xUnit makes a new instance per test, so this runs before each one; the separator is
        /// appended because DataContext.Path must end with one, and WebAppData.Path is read only
        /// after Path is set.
        /// </summary>
        public WebAppCompTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            DataContext.Path = folder + Path.DirectorySeparatorChar;
            File.WriteAllText(WebAppData.Path, WEB_XML);
            // Clearing the cache makes GetWebApp read this test's file, not an object left by an
            // earlier test; CacheHelper.Get turns the null into a miss.
            CacheHelper.Put(CacheType.WebApp, null);
        }

        /// <summary>
        /// A new WebAppData loads the file itself, so the result shows what was written rather than
        /// what sits in the cache.
        /// </summary>
        private static WebApp Reload()
        {
            return new WebAppData().Load();
        }

        [Fact]
        public void GetWebAppReadsTheFileOnce()
        {
            WebApp webApp = WebAppComp.GetWebApp();
            Assert.Equal("Test Blog", webApp.Name);
            Assert.Equal("About tests", webApp.Description);
            Assert.Equal("http://test/", webApp.Url);
            // With the file gone, getting the same instance again proves the second call came from
            // the cache.
            File.Delete(WebAppData.Path);
            Assert.Same(webApp, WebAppComp.GetWebApp());
        }

        [Fact]
        public void LooksUpAuthors()
        {
            Assert.Equal(new[] { "ann", "bob" }, WebAppComp.GetAuthors().Select(a => a.ID));
            Author bob = WebAppComp.GetAuthor("bob");
            Assert.Equal("bob@test", bob.Email);
            Assert.True(bob.Locked);
            // bob's node has no Url, so the expected value is the site Url.
            Assert.Equal("http://test/", bob.Url);
            Assert.Null(WebAppComp.GetAuthor("carl"));
            Assert.Equal("Ann", WebAppComp.GetAuthorName("ann"));
            // Both an empty ID and an unknown one give an empty string, not null.
            Assert.Equal("", WebAppComp.GetAuthorName(""));
            Assert.Equal("", WebAppComp.GetAuthorName("carl"));
        }

        [Fact]
        public void AddAuthorWritesTheFile()
        {
            WebAppComp.AddAuthor(new Author { ID = "carl", Name = "Carl", Email = "carl@test", Locked = true });
            Author carl = Reload().Authors.Single(a => a.ID == "carl");
            Assert.Equal("Carl", carl.Name);
            Assert.True(carl.Locked);
        }

        [Fact]
        public void UpdateAuthorWritesTheFileAndRefusesAnUnknownID()
        {
            WebAppComp.UpdateAuthor(new Author { ID = "bob", Name = "Robert", Email = "rob@test", Locked = false });
            // Index 1 is bob because authors stay in file order.
            Author bob = Reload().Authors[1];
            Assert.Equal("Robert", bob.Name);
            Assert.Equal("rob@test", bob.Email);
            Assert.False(bob.Locked);
            Assert.Throws<ArgumentOutOfRangeException>(() => WebAppComp.UpdateAuthor(new Author { ID = "carl" }));
        }

        [Fact]
        public void DeleteAuthorWritesTheFileAndIgnoresAnUnknownID()
        {
            WebAppComp.DeleteAuthor("ann");
            WebAppComp.DeleteAuthor("carl");
            Assert.Equal(new[] { "bob" }, Reload().Authors.Select(a => a.ID));
        }

        [Fact]
        public void SaveRewritesSettingsAndAuthorsAndKeepsOtherNodes()
        {
            WebApp webApp = new WebApp { Name = "New", Description = "New desc", Url = "http://new/" };
            // Save replaces the whole author list, so ann and bob are gone afterwards.
            webApp.Authors.Add(new Author { ID = "dan", Name = "Dan", Email = "dan@test" });
            WebAppComp.Save(webApp);
            WebApp saved = Reload();
            Assert.Equal("New", saved.Name);
            Assert.Equal("New desc", saved.Description);
            Assert.Equal("http://new/", saved.Url);
            Assert.Equal(new[] { "dan" }, saved.Authors.Select(a => a.ID));
            XmlDocument doc = new XmlDocument();
            doc.Load(WebAppData.Path);
            Assert.Equal("kept", doc.SelectSingleNode("/Web/Extra").InnerText);
        }

        private static void Execute(DbConnection connection, string sql, string userName)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@name";
            parameter.Value = userName;
            command.Parameters.Add(parameter);
            command.ExecuteNonQuery();
        }

        [Fact]
        public void GetAuthorsFromMembershipRebuildsTheAuthors()
        {
            // Mono's membership store: apply the schema and start from no users
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["LocalSqliteServer"];
            DbProviderFactory factory = DbProviderFactories.GetFactory(settings.ProviderName);
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                // Runs the schema script, then empties Users so the store holds only the two users
                // made below.
                Execute(connection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Membership.sql")), null);
                Execute(connection, "DELETE FROM Users", null);
                MembershipCreateStatus status;
                Membership.CreateUser("ann", "secret#1", "ann@member", "q", "a", true, out status);
                Assert.Equal(MembershipCreateStatus.Success, status);
                Membership.CreateUser("carl", "secret#2", "carl@member", "q", "a", true, out status);
                Assert.Equal(MembershipCreateStatus.Success, status);
                // carl is locked out straight in the Users table, giving the Locked=true case.
                Execute(connection, "UPDATE Users SET IsLockedOut = 1 WHERE Username = @name", "carl");
            }
            // The rebuilt list follows the membership users: bob, absent there, drops out; emails
            // and lock flags come from the store; ann keeps the Name Ann from the file; and the
            // same list is written to Web.xml.
            var authors = WebAppComp.GetAuthorsFromMembership();
            Assert.Equal(new[] { "ann", "carl" }, authors.Select(a => a.ID));
            Assert.Equal("Ann", authors[0].Name);
            Assert.Equal(new[] { "ann@member", "carl@member" }, authors.Select(a => a.Email));
            Assert.Equal(new[] { false, true }, authors.Select(a => a.Locked));
            var saved = Reload().Authors;
            Assert.Equal(authors.Select(a => a.ID + a.Email + a.Locked), saved.Select(a => a.ID + a.Email + a.Locked));
            Assert.Equal("Ann", saved[0].Name);
        }

        [Theory]
        [InlineData(null, "Application file could not be found")]
        [InlineData("<Web><Name>n</Name><Url>u</Url><Authors /></Web>", "Application file is not in the right format")]
        [InlineData("<Web><Name>n</Name><Desc>d</Desc><Url>u</Url><Authors><Author ID='a' Name='A' Locked='False' /></Authors></Web>", "Application file is not in the right format")]
        [InlineData("<Web><Name>n</Name><Desc>d</Desc><Url>u</Url><Authors><Author ID='a' Name='A' Email='e' Locked='yes' /></Authors></Web>", "Application file is not in the right format")]
        public void GetWebAppReportsABadFile(string xml, string message)
        {
            // A null row deletes the file; the other rows lack Desc, lack an author Email, or give
            // Locked a value that is not True or False.
            if (xml == null)
                File.Delete(WebAppData.Path);
            else
                File.WriteAllText(WebAppData.Path, xml);
            ApplicationException e = Assert.Throws<ApplicationException>(() => WebAppComp.GetWebApp());
            Assert.Equal(message, e.Message);
        }
    }
}
