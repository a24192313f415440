// Stand-in for the cloud services the Obtevia client talks to, which can't be had here: the cloud
// API, the object storage it hands pre-signed upload URLs for, and sign-in. It is not the real
// service. It serves only the endpoints the client code calls, keeps its projects, models and
// versions in memory, stores uploads on disk under its data folder and answers from what it stored.
// Sign-in is a plain stand-in: authorize redirects at once with a code for the one local user.
// It listens on loopback only.
//
//   dotnet run --project stubs/CloudServer [--urls http://127.0.0.1:5280] [--data <folder>] [--part-size <bytes>]
using System.Net;
using CloudServer;

var builder = WebApplication.CreateBuilder(args);
var urls = builder.Configuration["urls"] ?? "http://127.0.0.1:5280";
foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
{
    var host = new Uri(url).Host;
    if (host != "localhost" && !(IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip)))
    {
        Console.Error.WriteLine($"CloudServer listens on loopback only; {url} is not a loopback address.");
        return 2;
    }
}
builder.WebHost.UseUrls(urls);
builder.Logging.SetMinimumLevel(LogLevel.Warning);

var dataFolder = builder.Configuration["data"] ?? Path.Combine(Path.GetTempPath(), "CloudServer");
var partSize = int.Parse(builder.Configuration["part-size"] ?? (5 * 1024 * 1024).ToString());
var clientId = builder.Configuration["client-id"] ?? "obtevia-desktop";

var state = new CloudState();
var signIn = new SignIn(state, clientId);
var storage = new Storage(state, dataFolder, partSize);

var app = builder.Build();

// One line per request, so a run shows what the client asked and what it was answered.
app.Use(async (context, next) =>
{
    await next();
    Console.WriteLine($"{context.Request.Method} {context.Request.Path} {context.Response.StatusCode}");
});

// The API answers only requests that carry a bearer token this server issued.
app.UseWhen(context => context.Request.Path.StartsWithSegments("/api"), api => api.Use(async (context, next) =>
{
    var header = context.Request.Headers.Authorization.ToString();
    var user = header.StartsWith("Bearer ") ? signIn.ValidateAccessToken(header["Bearer ".Length..]) : null;
    if (user == null)
    {
        await Errors.Write(context, HttpStatusCode.Unauthorized, "Unauthorized", "A bearer token issued by this server is required.");
        return;
    }
    context.Items[nameof(User)] = user;
    await next();
}));

signIn.Map(app);
storage.Map(app);
new Api(state, storage).Map(app);

app.Run();
return 0;
