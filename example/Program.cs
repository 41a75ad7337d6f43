/*
 * Loads a categories file named by the first argument, prints each category's display name with
 * its extensions, and adds every category to a backup index search query. An optional second
 * argument becomes the query's file name constraint. The query is then serialized to XML beside
 * the categories file, and a hash of the constraint is printed. The exit code is 1 when the
 * categories file cannot be loaded, otherwise 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ObraTec.BackupManagement;
using ObraTec.CategoryManagement;
using ObraTec.Context;
using ObraTec.XMLSerialization;

namespace ObraTec.Example
{
    /// <summary>
    /// Charge un fichier de catégories, construit une requête de recherche et l'écrit en XML.
    /// Usage : Example.exe categories.xml [contrainte de nom de fichier]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the path stays null and is still handed to LoadFromFile, so a null
            // result is the only failure signal checked.
            string FilePath = args.Length > 0 ? args[0] : null;
            FBExtension Extensions = FBExtension.LoadFromFile(FilePath);
            if (Extensions == null)
            {
                Console.WriteLine("Missing or not a categories file: " + FilePath);
                return 1;
            }

            BackupIndexFileSearchQuery Query = new BackupIndexFileSearchQuery();
            if (args.Length > 1)
                Query.FileNameConstraint = args[1];

            // A null Categories list is replaced by an empty one, so a file with no groups writes
            // a query with no category filters instead of throwing.
            foreach (CategoryFBExtension Category in Extensions.Categories ?? new System.Collections.Generic.List<CategoryFBExtension>())
            {
                // Extensions are joined with spaces, so a category holding .jpg and .png prints as
                // "Images: .jpg .png".
                string[] ExtNames = (Category.FBExtensions ?? new System.Collections.Generic.List<ExtensionFBExtension>()).Select(x => x.extName).ToArray();
                Console.WriteLine(Category.displayname + ": " + string.Join(" ", ExtNames));
                Query.FilterByCategories.Add(Category);
            }

            // La requête est écrite à côté du fichier de catégories.
            string QueryPath = Path.ChangeExtension(Path.GetFullPath(FilePath), ".query.xml");
            // Path.ChangeExtension replaces only the last extension, so "C:\data\cats.xml" gives
            // "C:\data\cats.query.xml".
            XmlLoader.SerializeObject(Query, QueryPath, Encoding.UTF8);
            Console.WriteLine("Query written to " + QueryPath);
            // Without a second argument the constraint is null, so the hash is taken of the empty
            // string.
            Console.WriteLine("SHA-1 of the constraint: " + WorkContext.Instance.ComputeHASH(Query.FileNameConstraint ?? string.Empty));
            return 0;
        }
    }
}
