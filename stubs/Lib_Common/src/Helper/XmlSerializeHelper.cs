// Stand-in for Lib_Common.Helper.XmlSerializeHelper (outside library): XmlSerializer to and from files.
using System.IO;
using System.Xml.Serialization;

namespace Lib_Common.Helper
{
    public static class XmlSerializeHelper
    {
        public static T ConvertXmlFileToObj<T>(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }

        public static void ConvertObjToXmlFile<T>(T obj, string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            using (FileStream fs = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(fs, obj);
            }
        }
    }
}
