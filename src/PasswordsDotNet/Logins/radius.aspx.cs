using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using System.Web.Configuration;
using Telerik.Web.UI;
using System.Web.SessionState;

using System.Drawing;
using System.Net;
using Ais.Net.Radius;
using System.Net.Sockets;
using Ais.Net.Radius.Attributes;

public partial class logins_radius : System.Web.UI.Page, IRequiresSessionState
{
    public int Counter
    {
        get { return Convert.ToInt32(ViewState["Counter"]); }
        set { ViewState["Counter"] = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            Session.Timeout = 1440;

            // CSS Styling            
            string strHead = Environment.NewLine + Passwordstate.Common.ReturnCSSStyling();

            if (Session["BackgroundFileName"] != null && Session["BackgroundFileName"].ToString() != "")
            {
                string strBackGroundHead2 = "<style type=\"text/css\">body { background: url('/images/logos/" + Session["BackgroundFileName"] + "') no-repeat center center fixed; -webkit-background-size: cover; -moz-background-size: cover; -o-background-size: cover; background-size: cover; }</style>";
                strHead += strBackGroundHead2;
            }

            litHead.Text = strHead;

            // Check for System Maintenance
            Passwordstate.SystemSetting.CheckMaintenanceModeStatus(false);

            if (Convert.ToString(Session["BuildNo"]) == "")
            {
                Response.Redirect("/");
            }

            if (Convert.ToString(Session["InitialADAuthOkay"]) == "False")
            {
                Response.Redirect("/");
            }

            CheckCorrectAuthenticationPage();

            // Check if user is locked out by bad login attempts
            if (Convert.ToInt32(Session["LoginFailureCount"]) >= Convert.ToInt32(Session["BruteForceAttempts"]))
            {
                HttpContext.Current.Response.Redirect("/error/bruteforcelockout.aspx", true);
            }

            Passwordstate.Authenticate.QueryUsersRADIUSName(Session["UserID"].ToString());

            Username.Text = Session["RADIUSUserName"].ToString();

            this.Page.Title = HttpUtility.HtmlEncode(Session["PageTitle"]);
            DialogTitleLabel.Text = HttpUtility.HtmlEncode(Session["DialogTitle"]);


            if (Session["DialogLogoFileName"].ToString() != "")
            {
                Logo.Attributes["src"] = "/images/logos/" + Session["DialogLogoFileName"].ToString();
            }
            
            if (Username.Text != "")
            {
                RADIUSPassword.Focus();
            }
            else
            {
                Username.Focus();
            }

            if (Convert.ToString(Session["RADIUSUsernameReadOnly"]) == "True")
            {
                Username.Enabled = false;
            }
        }

    }

    protected void LogonButton_Click(object sender, EventArgs e)
    {        
        // since we're on another domain, it may not have realized the login was successful ... we redirect from jscript function running in the browser
        string controlScript = "clickLogonButton2();";
        ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", controlScript, true);
    }

    public void CheckCorrectAuthenticationPage()
    {
        // switch on Session[AuthenticateUsingOption] and redirect as appropriate
        string authenticationOption = Convert.ToString(Session["AuthenticateUsingOption"]);

        switch (authenticationOption)
        {
            case "1":
                HttpContext.Current.Response.Redirect("/logins/loginad.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "2":
                HttpContext.Current.Response.Redirect("/logins/googlead.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "3":
                HttpContext.Current.Response.Redirect("/logins/securidad.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "4":
                HttpContext.Current.Response.Redirect("/logins/scramblead.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "5":
                HttpContext.Current.Response.Redirect("/logins/google.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "6":
                HttpContext.Current.Response.Redirect("/logins/securid.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "7":
                HttpContext.Current.Response.Redirect("/logins/scramble.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "8":
                HttpContext.Current.Response.Redirect("/logins/password.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "9":
                HttpContext.Current.Response.Redirect("/logins/temppincodead.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "10":
                HttpContext.Current.Response.Redirect("/logins/temppincode.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "11":
                HttpContext.Current.Response.Redirect("/logins/authanvilad.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "12":
                HttpContext.Current.Response.Redirect("/logins/authanvil.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "13":
                HttpContext.Current.Response.Redirect("/logins/duoad.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "14":
                HttpContext.Current.Response.Redirect("/logins/duo.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "15":
                HttpContext.Current.Response.Redirect("/logins/safenetad.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "16":
                HttpContext.Current.Response.Redirect("/logins/safenet.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "17":
                HttpContext.Current.Response.Redirect("/logins/otpad.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "18":
                HttpContext.Current.Response.Redirect("/logins/otp.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "19":
                // This is windows authentication .....
                HttpContext.Current.Response.Redirect("/default.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "20":
                HttpContext.Current.Response.Redirect("/logins/radiusad.aspx?" + HttpContext.Current.Request.QueryString.ToString(), true);
                break;
            case "21":
                // This is for Current User Account On Web Server
                break;
            default:
                break;
        }
    }

    protected void LogonButton2_Click(object sender, System.EventArgs e)
    {
        Passwordstate.SystemSetting.QueryRADIUSSessionVariables();
        AuthenticateRADIUS();
        RemoveSessionVariables();
    }

    public void AuthenticateRADIUS()
    {
        string svrRadiusSecret = Session["RADIUSSecret"].ToString();
        var hostName = Dns.GetHostName(); // Retrive the Name of HOST
        IPHostEntry ipHostEntry = Dns.GetHostEntry(hostName);

        string serverIP = Session["RADIUSServerIP"].ToString();
        string serverPort = Session["RADIUSServerPort"].ToString();
        int sendTimeout = Convert.ToInt32(Session["RADIUSSendTimeout"]) * 1000;
        int receiveTimeout = Convert.ToInt32(Session["RADIUSReceiveTimeout"]) * 1000;
        string timeToLive = Session["RADIUSTTL"].ToString();
        string retries = Session["RADIUSRetries"].ToString();

        string localIP = ipHostEntry.AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
        string username = Username.Text;
        string password = RADIUSPassword.Text;

        Client rClient = new Client(serverIP, Convert.ToUInt16(serverPort), svrRadiusSecret);
        rClient.SendTimeout = sendTimeout;
        rClient.ReceiveTimeout = receiveTimeout;
        rClient.Ttl = Convert.ToInt16(timeToLive);

        if (Convert.ToString(Session["RADIUSUsernameReadOnly"]) == "True")
        {
            username = Session["RADIUSUserName"].ToString();
        }

        AccessRequest rRequest = new AccessRequest(localIP, ServiceType.Framed, username, password, rClient);

        try
        {
            // Send the Request
            dynamic rResponse = rClient.Send(rRequest, true, Convert.ToInt32(retries));

            // Check if the user is Authenticated or not
            if (rResponse.Packet.PacketType == PacketType.AccessAccept)
            {
                Session["Authenticated"] = "True";
                Session["LoginFailureCount"] = 0;

                Passwordstate.Authenticate.QueryADAuthenticationDetails(Session["UserID"].ToString(), false, true); // It doesn't matter what is passed into this function

                Passwordstate.SystemSetting.QuerySystemSettings();

                // Add Auditing                
                Passwordstate.Audit.AddAuditing("Login Attempt Succeeded", "Successful 'RADIUS' login for UserID '" + Session["UserID"] + "' from the IP Address '" + Passwordstate.Common.GetIPAddress() + "'.");

                // Update the last login date for this user
                Passwordstate.User.UpdateLastLoginDate(Session["UserID"].ToString());

                // Authentication passed - Remove the Session variables we used for authentication                                
                RemoveSessionVariables();

                if (Request.QueryString.ToString() == "")
                {
                    Response.Redirect("/", false);
                }
                else
                {
                    Response.Redirect("/default.aspx?" + Request.QueryString.ToString(), false);
                }
            }
            else
            {
                Session["Authenticated"] = "";

                Passwordstate.Authenticate.SendFailedLoginAttemptAlert(Session["UserID"].ToString(), "RADIUS");

                // Check if user is locked out by bad login attempts
                if (Convert.ToInt32(Session["LoginFailureCount"]) >= Convert.ToInt32(Session["BruteForceAttempts"]))
                {
                    HttpContext.Current.Response.Redirect("/error/bruteforcelockout.aspx", false);
                    return;
                }

                StatusLabel.Text = "The UserName or Password appears to be incorrect. Please try again.";
                StatusLabel.ForeColor = Color.Red;
                Counter = 0;
                Timer1.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            Session["Authenticated"] = "";

            Passwordstate.Authenticate.QueryADAuthenticationDetails(Session["UserID"].ToString(), false, true); // It doesn't matter what is passed into this function

            // Add Auditing Entry here so we can capture possible issues with communicating with the Radius Server
            Passwordstate.Audit.AddAuditing("Login Attempt Failed", "Failed 'RADIUS' login for UserID '" + Session["UserID"] + "' from the IP Address '" + Passwordstate.Common.GetIPAddress() + "'. Error = " + ex.Message);

            StatusLabel.Text = "An error has occured. See Auditing data.";
            StatusLabel.ForeColor = Color.Red;
            Counter = 0;
            Timer1.Enabled = true;
        }
    }

    public void RemoveSessionVariables()
    {
        Session.Remove("RADIUSServerIP");
        Session.Remove("RADIUSServerPort");
        Session.Remove("RADIUSSecret");
        Session.Remove("RADIUSRetries");        
        Session.Remove("RADIUSSendTimeout");
        Session.Remove("RADIUSReceiveTimeout");
        Session.Remove("RADIUSTTL");
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        Counter += 1;
        
        if (Counter == 6)
        {
            StatusLabel.Text = "Status: Awaiting Login";
            StatusLabel.ForeColor = Color.FromArgb(119,119,119);
            Timer1.Enabled = false;
        }
    }

}
