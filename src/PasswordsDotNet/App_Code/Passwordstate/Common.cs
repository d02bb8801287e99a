using System.Web;

namespace Passwordstate
{
    public static class Common
    {
        public static string ReturnCSSStyling()
        {
            return "<link href=\"/css/passwordstate.css\" rel=\"stylesheet\" type=\"text/css\" />";
        }

        public static string GetIPAddress()
        {
            return HttpContext.Current.Request.UserHostAddress;
        }
    }
}
