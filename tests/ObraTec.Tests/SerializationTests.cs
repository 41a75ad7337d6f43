/*
 * Tests XML loading and saving: FBExtension.LoadFromFile for category files, XmlLoader round trips
 * through files and streams with null, default or false on failure, and the generic Serialize and
 * Deserialize extensions. These include refusing a document with a DOCTYPE. TempFile gives each
 * test its own file in the temp folder, so tests do not clash.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ObraTec.BackupManagement;
using ObraTec.CategoryManagement;
using ObraTec.Extensions;
using ObraTec.XMLSerialization;
using Xunit;

namespace ObraTec.Tests
{
    [DataContract]
    public class Sample
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public int Count { get; set; }
    }

    public class SerializationTests
    {
        /// <summary>
        /// The GUID name makes each path unique; content is written only when given, so TempFile()
        /// returns the path of a file that does not exist yet.
        /// </summary>
        private static string TempFile(string content = null)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            if (content != null) File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void LoadFromFile_ReadsCategories_OrGivesNull()
        {
            // A gpext root holds groupe elements whose name and displayname attributes and
            // extension children become categories, kept in document order.
            string path = TempFile("<gpext>"
                + "<groupe name=\"img\" displayname=\"Images\"><extension>.jpg</extension><extension>.png</extension></groupe>"
                + "<groupe name=\"doc\" displayname=\"Documents\"><extension>.txt</extension></groupe></gpext>");
            FBExtension ext = FBExtension.LoadFromFile(path);

            Assert.Equal(new[] { "img", "doc" }, ext.Categories.Select(c => c.name));
            Assert.Equal(new[] { "Images", "Documents" }, ext.Categories.Select(c => c.displayname));
            Assert.Equal(new[] { ".jpg", ".png" }, ext.Categories[0].FBExtensions.Select(e => e.extName));
            Assert.Equal(".txt", ext.Categories[1].FBExtensions.Single().extName);

            // A different root element gives null rather than an empty result.
            Assert.Null(FBExtension.LoadFromFile(TempFile("<other><groupe name=\"x\"/></other>")));
            // A file that was never created also gives null.
            Assert.Null(FBExtension.LoadFromFile(TempFile()));
        }

        [Fact]
        public void XmlLoader_RoundTripsFileAndStream()
        {
            // Both a string and an enum member are set, so the round trip checks each kind of
            // value along with the category list.
            var query = new BackupIndexFileSearchQuery { FileNameConstraint = "*.jpg", SearchContext = SearchTypeContext.FILES };
            query.FilterByCategories.Add(new CategoryFBExtension { name = "img", displayname = "Images" });
            string path = TempFile();
            Assert.True(XmlLoader.SerializeObject(query, path, Encoding.UTF8));

            var read = XmlLoader.DeserializeXmlFile<BackupIndexFileSearchQuery>(path);
            Assert.Equal("*.jpg", read.FileNameConstraint);
            Assert.Equal(SearchTypeContext.FILES, read.SearchContext);
            Assert.Equal("Images", read.FilterByCategories.Single().displayname);

            var stream = new MemoryStream();
            var cat = new CategoryFBExtension { name = "doc", displayname = "Documents" };
            Assert.True(XmlLoader.SerializeStreamObject(cat, stream, Encoding.UTF8));
            // The stream must be rewound to the start, or deserialization would begin at the end
            // of the written data.
            stream.Position = 0;
            var back = (CategoryFBExtension)XmlLoader.DeserializeXmlStream(typeof(CategoryFBExtension), stream);
            Assert.Equal("doc", back.name);
        }

        [Fact]
        public void XmlLoader_FailuresGiveNullDefaultOrFalse()
        {
            // The XML is cut off after an opening tag, so both the generic and the Type-based
            // overloads must return null rather than throw.
            string malformed = TempFile("<BackupIndexFileSearchQuery><FileNameConstraint>");
            Assert.Null(XmlLoader.DeserializeXmlFile<BackupIndexFileSearchQuery>(malformed));
            Assert.Null(XmlLoader.DeserializeXmlFile(typeof(BackupIndexFileSearchQuery), malformed));

            // A null object and an empty path each make SerializeObject return false.
            Assert.False(XmlLoader.SerializeObject(null, TempFile(), Encoding.UTF8));
            Assert.False(XmlLoader.SerializeObject(new BackupIndexFileSearchQuery(), "", Encoding.UTF8));
        }

        [Fact]
        public void GenericExtension_RoundTripsStringAndFile()
        {
            var sample = new Sample { Name = "abc", Count = 3 };
            // The round trip goes through a string: Serialize writes the XML and
            // Deserialize<Sample> rebuilds a new object from it.
            Sample fromString = sample.Serialize().Deserialize<Sample>();
            Assert.Equal("abc", fromString.Name);
            Assert.Equal(3, fromString.Count);

            string path = TempFile();
            sample.SerializeToFile(path);
            // The result is read from the returned object; the empty Sample the call is made on
            // only supplies the type.
            Sample fromFile = new Sample().DeserializeFromFile(path);
            Assert.Equal("abc", fromFile.Name);
            Assert.Equal(3, fromFile.Count);
        }

        [Fact]
        public void GenericExtension_RefusesDoctype()
        {
            // A DOCTYPE that declares an internal entity goes before otherwise valid XML, and
            // reading it must fail with SerializationException.
            string xml = "<!DOCTYPE Sample [<!ENTITY e \"x\">]>" + new Sample { Name = "abc" }.Serialize();
            Assert.Throws<SerializationException>(() => xml.Deserialize<Sample>());
        }
    }
}
