using System;
using System.IO;

using LiteBlog.BlogEngine;
using LiteBlog.Common;
using LiteBlog.XmlLayer;

namespace Example
{
    /// <summary>
    /// Prints the site settings and authors of a Web.xml through WebAppComp.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // folder of Web.xml: the first argument, else App_Data beside the program
            DataContext.Path = args.Length > 0
                ? args[0].TrimEnd('/') + "/"
                : AppDomain.CurrentDomain.BaseDirectory + "App_Data" + Path.DirectorySeparatorChar;
            WebApp webApp;
            try
            {
                webApp = WebAppComp.GetWebApp();
            }
            catch (ApplicationException e)
            {
                Console.Error.WriteLine("Error: " + e.Message);
                Environment.Exit(1);
                return;
            }
            Console.WriteLine("Name: " + webApp.Name);
            Console.WriteLine("Description: " + webApp.Description);
            Console.WriteLine("Url: " + webApp.Url);
            foreach (Author author in WebAppComp.GetAuthors())
                Console.WriteLine("Author: {0}, {1}, {2}, Locked={3}", author.ID, author.Name, author.Email, author.Locked);
        }
    }
}
