using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

public class RadiusLoginTests : IDisposable
{
    const string RadiusPage = "/logins/radius.aspx?";
    static readonly string DataPath = Path.Combine(AppContext.BaseDirectory, "../../../../src/PasswordsDotNet/App_Data/Passwordstate.xml");
    readonly string original = File.ReadAllText(DataPath);
    readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:8080") };
    HttpResponseMessage last;
    string page;

    public void Dispose() => File.WriteAllText(DataPath, original);

    string Location => last.Headers.Location?.OriginalString;

    string Hidden(string id) => WebUtility.HtmlDecode(Regex.Match(page, "id=\"" + id + "\" value=\"([^\"]*)\"").Groups[1].Value);

    async Task<string> Get(string url)
    {
        last = await client.GetAsync(url);
        return page = await last.Content.ReadAsStringAsync();
    }

    async Task<string> Post(string url, string fields, bool ajax = false)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(fields + "&__VIEWSTATE=" + Uri.EscapeDataString(Hidden("__VIEWSTATE")) + "&__EVENTVALIDATION=" + Uri.EscapeDataString(Hidden("__EVENTVALIDATION")), Encoding.UTF8, "application/x-www-form-urlencoded") };
        if (ajax) request.Headers.Add("X-MicrosoftAjax", "Delta=true");
        last = await client.SendAsync(request);
        string body = await last.Content.ReadAsStringAsync();
        return ajax ? body : page = body;
    }

    async Task SignIn(string userID = "alice")
    {
        await Get("/");
        await Post("/", "UserID=" + userID + "&LogonButton=Next");
        if (Location != null) await Get(Location);
    }

    Task Login(string password) => Post(RadiusPage, "Username=alice&RADIUSPassword=" + password + "&LogonButton2=");

    static void Set(string element, string attribute, string value)
    {
        XElement data = XElement.Load(DataPath);
        data.Descendants(element).First().SetAttributeValue(attribute, value);
        data.Save(DataPath);
    }

    static IEnumerable<string> Audits() => XElement.Load(DataPath).Descendants("Audit").Select(a => (string)a.Attribute("Description"));

    [Fact]
    public async Task FrontDoorLeadsToTheLoginPage()
    {
        await SignIn("bob");
        Assert.Null(Location);
        Assert.Contains("The UserID 'bob' is not known.", page);
        await SignIn();
        Assert.Matches("<title>\\s*Passwordstate\\s*</title>", page);
        Assert.Contains(">Passwordstate RADIUS Login</span>", page);
        Assert.Contains("src=\"/images/logos/logo.png\"", page);
        Assert.Contains("value=\"alice\" name=\"Username\"", page);
    }

    [Fact]
    public async Task PageSendsUsersElsewhere()
    {
        await Get(RadiusPage);
        Assert.Equal("/", Location);
        Set("User", "AuthenticateUsingOption", "8");
        await SignIn();
        Assert.Equal("/logins/password.aspx?", Location);
        Set("SystemSettings", "MaintenanceMode", "True");
        await Get(RadiusPage);
        Assert.Equal("/error/maintenance.aspx", Location);
    }

    [Fact]
    public async Task AcceptedLogin()
    {
        await SignIn();
        Assert.Contains("clickLogonButton2();", await Post(RadiusPage, "ScriptManager1=UpdatePanel1%7CLogonButton&__ASYNCPOST=true&Username=alice&RADIUSPassword=&LogonButton=Login", true));
        await Login("wonderland");
        Assert.Equal("/", Location);
        Assert.Contains("You are logged in as alice.", await Get("/"));
        Assert.Contains("Successful 'RADIUS' login for UserID 'alice' from the IP Address '127.0.0.1'.", Audits());
        Assert.NotEqual("", (string)XElement.Load(DataPath).Descendants("User").First().Attribute("LastLoginDate"));
    }

    [Fact]
    public async Task RejectedLoginsLockTheUserOut()
    {
        await SignIn();
        await Login("wrong");
        Assert.Contains("The UserName or Password appears to be incorrect", page);
        Assert.Contains("Failed 'RADIUS' login for UserID 'alice' from the IP Address '127.0.0.1'.", Audits());
        await Login("wrong");
        await Login("wrong");
        Assert.Equal("/error/bruteforcelockout.aspx", Location);
        await Get(RadiusPage);
        Assert.Equal("/error/bruteforcelockout.aspx", Location);
    }

    [Fact]
    public async Task UnreachableServerIsAudited()
    {
        Set("RADIUSSettings", "RADIUSServerPort", "1");
        await SignIn();
        await Login("wonderland");
        Assert.Contains("An error has occured. See Auditing data.", page);
        Assert.Contains(Audits(), a => a.EndsWith("Error = Connection refused"));
    }

    [Fact]
    public async Task StatusTimerResetsTheMessage()
    {
        await SignIn();
        await Login("wrong");
        Func<Task> tick = () => Post(RadiusPage, "__EVENTTARGET=Timer1&Username=alice&RADIUSPassword=");
        for (int count = 1; count <= 5; count++) await tick();
        Assert.Contains("The UserName or Password appears to be incorrect", page);
        await tick();
        Assert.Contains("Status: Awaiting Login", page);
    }
}
