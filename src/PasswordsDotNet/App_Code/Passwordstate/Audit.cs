using System;
using System.Xml.Linq;

namespace Passwordstate
{
    public static class Audit
    {
        public static void AddAuditing(string Activity, string Description)
        {
            DataFile.Save(data => data.Element("Auditing").Add(new XElement("Audit", new XAttribute("Date", DateTime.Now), new XAttribute("Activity", Activity), new XAttribute("Description", Description))));
        }
    }
}
