using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Starts the sites as the README does (start.sh: the SQL Server stand-in, fastcgi-mono-server4 and
// nginx) and stops them when the tests are done.
public sealed class Stack : IDisposable
{
    readonly Process process = Process.Start("bash", Path.Combine(AppContext.BaseDirectory, "../../../../start.sh"));
    public readonly HttpClient Http = new HttpClient();

    public Stack()
    {
        // Polls once a second. After 120 failed checks it kills the stack itself, since a fixture
        // whose constructor throws is never disposed.
        for (int i = 0; !Ready(); i++)
        {
            if (i == 120)
            {
                Dispose();
                throw new TimeoutException("The sites did not start.");
            }
            Thread.Sleep(1000);
        }
    }

    bool Ready()
    {
        // A refused connection surfaces from Result as an AggregateException and counts as not
        // ready.
        try { return Http.GetAsync("http://127.0.0.1:8001/WebForm1.aspx").Result.IsSuccessStatusCode; }
        catch (AggregateException) { return false; }
    }

    public void Dispose() => process.Kill(true);
}

public class SitesTests : IClassFixture<Stack>
{
    readonly HttpClient http;

    public SitesTests(Stack stack) => http = stack.Http;

    /// <summary>
    /// The site number is the port's last digit, so sites 1 to 4 answer on ports 8001 to 8004.
    /// </summary>
    string Get(int site, string query = "") => http.GetStringAsync($"http://127.0.0.1:800{site}/WebForm1.aspx{query}").Result;

    static string Part(string page, string pattern)
    {
        Match match = Regex.Match(page, pattern, RegexOptions.Singleline);
        Assert.True(match.Success, pattern + " not in " + page);
        return match.Value;
    }

    // The id and value of each row of 001's grid, in the order listed.
    List<(int Id, string Value)> Grid() => Regex.Matches(Get(1), @"<td>(\d+)</td><td>[^<]*</td><td>([^<]*)</td>")
        .Select(m => (int.Parse(m.Groups[1].Value), m.Groups[2].Value)).ToList();

    [Fact]
    public void ReadingsSavedThroughTheApiAreListedByName()
    {
        string page = Get(4, "?name=TC01-1&value=21.25");
        Assert.Contains("value=\"TC01-1\"", page);
        Assert.Contains("value=\"21.25\"", page);
        Get(4, "?name=TC01-1&value=22.75");
        Get(4, "?name=TC02-1&value=23.125");
        List<string> values = Grid().Select(r => r.Value).ToList();
        // Other tests also save TC01-1 readings, so only the last two are compared.
        Assert.Equal(new[] { "21.25", "22.75" }, values.TakeLast(2));
        Assert.DoesNotContain("23.125", values);
    }

    [Fact]
    public async Task RequestsWithoutNameOrWithBadValueSaveNothing()
    {
        Get(4, "?name=TC01-1&value=24");
        int lastId = Grid().Last().Id;
        Assert.Contains("value=\"27.5\"", Get(4, "?value=27.5"));
        Assert.Equal(HttpStatusCode.InternalServerError, (await http.GetAsync("http://127.0.0.1:8004/WebForm1.aspx?name=TC01-1&value=abc")).StatusCode);
        Get(4, "?name=TC01-1&value=24");
        Assert.Equal(lastId + 1, Grid().Last().Id);
    }

    [Fact]
    public void ChartDrawsOnePointPerReadingInOrder()
    {
        Get(4, "?name=TC01-1&value=25");
        Get(4, "?name=TC01-1&value=28");
        // Maps each value onto a 20 to 30 axis that is 300 pixels high: for example, 25 gives 300
        // - 5/10 × 300 = 150. Rounding to three places absorbs float noise in the printed points.
        IEnumerable<double> expected = Grid().Select(r => Math.Round(300 - (double.Parse(r.Value, CultureInfo.InvariantCulture) - 20) / 10 * 300, 3));
        string points = Part(Get(2), "(?<=<polyline[^>]* points=\")[^\"]*");
        Assert.Equal(expected, points.Split(' ').Select(p => Math.Round(double.Parse(p.Split(',')[1], CultureInfo.InvariantCulture), 3)));
    }

    [Fact]
    public void MonitoringShowsTheChartAndTheGrid()
    {
        Get(4, "?name=TC01-1&value=26");
        string monitoring = Get(3);
        Assert.Contains(Part(Get(2), "<polyline[^>]*>"), monitoring);
        Assert.Contains(Part(Get(1), "<table.*</table>"), monitoring);
    }
}
