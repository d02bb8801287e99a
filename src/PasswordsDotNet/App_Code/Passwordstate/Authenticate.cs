using System;
using System.Web;
using System.Xml.Linq;

namespace Passwordstate
{
    public static class Authenticate
    {
        public static void QueryUsersRADIUSName(string UserID)
        {
            HttpContext.Current.Session["RADIUSUserName"] = (string)DataFile.User(DataFile.Load(), UserID).Attribute("RADIUSUserName");
        }

        public static bool QueryADAuthenticationDetails(string UserID, bool CheckADAccount, bool InitialLogin)
        {
            XElement user = DataFile.User(DataFile.Load(), UserID);
            if (user != null)
            {
                DataFile.ToSession(user);
            }
            return user != null;
        }

        public static void SendFailedLoginAttemptAlert(string UserID, string AuthenticationType)
        {
            HttpContext.Current.Session["LoginFailureCount"] = Convert.ToInt32(HttpContext.Current.Session["LoginFailureCount"]) + 1;
            Audit.AddAuditing("Login Attempt Failed", "Failed '" + AuthenticationType + "' login for UserID '" + UserID + "' from the IP Address '" + Common.GetIPAddress() + "'.");
        }
    }
}
