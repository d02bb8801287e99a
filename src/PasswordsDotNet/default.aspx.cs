using System;
using System.Drawing;
using System.Web;

public partial class _Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Convert.ToString(Session["Authenticated"]) == "True")
        {
            LoginPanel.Visible = false;
            StatusLabel.Text = "You are logged in as " + HttpUtility.HtmlEncode(Session["UserID"]) + ".";
        }
    }

    protected void LogonButton_Click(object sender, EventArgs e)
    {
        if (Passwordstate.Authenticate.QueryADAuthenticationDetails(UserID.Text, false, true))
        {
            Passwordstate.SystemSetting.QuerySystemSettings();
            Response.Redirect("/logins/radius.aspx?" + Request.QueryString.ToString());
        }

        StatusLabel.Text = "The UserID '" + HttpUtility.HtmlEncode(UserID.Text) + "' is not known.";
        StatusLabel.ForeColor = Color.Red;
    }
}
