using System.Web;

namespace Passwordstate
{
    public static class SystemSetting
    {
        public static void CheckMaintenanceModeStatus(bool AdminPage)
        {
            if (!AdminPage && (string)DataFile.Load().Element("SystemSettings").Attribute("MaintenanceMode") == "True")
            {
                HttpContext.Current.Response.Redirect("/error/maintenance.aspx", true);
            }
        }

        public static void QuerySystemSettings()
        {
            DataFile.ToSession(DataFile.Load().Element("SystemSettings"));
        }

        public static void QueryRADIUSSessionVariables()
        {
            DataFile.ToSession(DataFile.Load().Element("RADIUSSettings"));
        }
    }
}
