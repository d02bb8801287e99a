// Stands in for Telerik UI for ASP.NET AJAX (commercial, not served by NuGet): the RADIUS login page imports
// its namespace and uses none of its members, and a namespace exists in an assembly only through a type in it.
namespace Telerik.Web.UI
{
    internal class Placeholder
    {
    }
}
