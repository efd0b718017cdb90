using System.IO;
using System.Xml.Serialization;
using LibGoogleTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace gTaskSync.Tests
{
    public class LibraryTests
    {
        private class One
        {
            private One()
            {
            }
        }

        [Fact]
        public void SingletonGivesOneInstanceUntilCleared()
        {
            var first = SingletonBase<One>.GetInstance();
            Assert.Same(first, SingletonBase<One>.GetInstance());
            SingletonBase<One>.ClearInstance();
            Assert.NotSame(first, SingletonBase<One>.GetInstance());
        }

        [Fact]
        public void SerializableDictionarySurvivesXml()
        {
            var table = new SerializableDictionary<string, string> { { "g1", "o1" }, { "g2", "o2" } };
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, string>));
            var writer = new StringWriter();
            serializer.Serialize(writer, table);
            var back = (SerializableDictionary<string, string>)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(table, back);
        }
    }
}
