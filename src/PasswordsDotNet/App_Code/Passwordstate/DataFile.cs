using System;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Passwordstate
{
    public static class DataFile
    {
        private static readonly object FileLock = new object();

        private static string FilePath
        {
            get { return HttpContext.Current.Server.MapPath("~/App_Data/Passwordstate.xml"); }
        }

        public static XElement Load()
        {
            lock (FileLock)
            {
                return XElement.Load(FilePath);
            }
        }

        public static void Save(Action<XElement> change)
        {
            lock (FileLock)
            {
                XElement data = XElement.Load(FilePath);
                change(data);
                data.Save(FilePath);
            }
        }

        public static XElement User(XElement data, string UserID)
        {
            return data.Element("Users").Elements("User").FirstOrDefault(u => (string)u.Attribute("UserID") == UserID);
        }

        public static void ToSession(XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                HttpContext.Current.Session[attribute.Name.LocalName] = attribute.Value;
            }
        }
    }
}
