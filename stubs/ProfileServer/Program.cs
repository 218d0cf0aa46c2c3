// A plain stand-in for the game's profile server (not the real one).
// It answers ProfileQuery's queries/common/*.php from accounts kept in memory,
// listening on 127.0.0.1 only (default http://127.0.0.1:5080, or --urls).
// The game asks https://profiles.example through the https_proxy setting: each connection opens with a CONNECT
// request, then TLS under profiles.example.pem, the certificate that the SSL_CERT_FILE setting has the game trust.

using System.Buffers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;

public static class ProfileServerApp
{
    private const string BlankIcon =
        "iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAAJ0lEQVR42u3BAQ0AAADCoPdPbQ43oAAAAAAAAAAAAAAAAAAAAIB3A0BAAAGveg7oAAAAAElFTkSuQmCC";

    private static readonly Dictionary<string, string> Questions = new Dictionary<string, string>
    {
        ["1"] = "What was the name of your first pet?",
        ["2"] = "In which city were you born?",
        ["3"] = "What is your favourite book?",
    };

    private class Account
    {
        public string Password;
        public long Bytes;
        public string Icon;
        public Dictionary<string, string> Answers = new Dictionary<string, string>();
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
        {
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        }
        // Requests come through a proxy setting with any Host; accept them all.
        builder.Configuration["AllowedHosts"] = "*";
        var certificate = X509Certificate2.CreateFromPemFile(Path.Combine(AppContext.BaseDirectory, "profiles.example.pem"), Path.Combine(AppContext.BaseDirectory, "profiles.example.key"));
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureEndpointDefaults(listen =>
        {
            listen.Use(next => async connection =>
            {
                if (await OpenTunnel(connection.Transport))
                {
                    await next(connection);
                }
            });
            listen.UseHttps(certificate);
        }));

        var accounts = new Dictionary<string, Account>();
        var app = builder.Build();
        app.Map("/queries/common/{name}.php", async (HttpContext ctx, string name) =>
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
            string F(string key) => form?[key].ToString() ?? "";
            lock (accounts)
            {
                return Handle(name, F, accounts);
            }
        });
        return app;
    }

    // Reads the CONNECT request up to its blank line and answers that the tunnel is open; false if the client left.
    private static async Task<bool> OpenTunnel(System.IO.Pipelines.IDuplexPipe transport)
    {
        while (true)
        {
            var read = await transport.Input.ReadAsync();
            int end = Encoding.ASCII.GetString(read.Buffer.ToArray()).IndexOf("\r\n\r\n");
            if (end >= 0)
            {
                transport.Input.AdvanceTo(read.Buffer.GetPosition(end + 4));
                break;
            }
            if (read.IsCompleted)
            {
                return false;
            }
            transport.Input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
        }
        await transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
        return true;
    }

    private static IResult Handle(string name, Func<string, string> f, Dictionary<string, Account> accounts)
    {
        var user = f("username");
        accounts.TryGetValue(user, out var acc);
        bool loggedIn = acc != null && acc.Password == f("password");
        switch (name)
        {
            case "testConnection":
                return Text(true);
            case "existsUsername":
                return Text(acc != null);
            case "createAccount":
                if (user.Length == 0 || acc != null)
                {
                    return Text(false);
                }
                accounts[user] = new Account { Password = f("password"), Bytes = ParseBytes(f("bytes_current")), Icon = f("icon") };
                return Text(true);
            case "getDatabaseProfile":
                if (!loggedIn)
                {
                    return Json(null);
                }
                return Json(new Dictionary<string, string>
                {
                    ["username"] = user,
                    ["bytes_current"] = acc.Bytes.ToString(),
                    ["icon"] = acc.Icon,
                    ["iconimage"] = BlankIcon,
                });
            case "updateCurrency":
                if (loggedIn)
                {
                    acc.Bytes = ParseBytes(f("bytes_current"));
                }
                return Text(loggedIn);
            case "updatePassword":
                if (acc != null)
                {
                    acc.Password = f("password");
                }
                return Text(acc != null);
            case "updateIcon":
                if (acc != null)
                {
                    acc.Icon = f("icon");
                }
                return Text(acc != null);
            case "getSecurityQuestions":
                return Json(Questions);
            case "updateSecurityAnswer":
                var id = f("questionID");
                if (acc == null || !Questions.ContainsKey(id))
                {
                    return Text(false);
                }
                acc.Answers[id] = f("answer");
                return Text(true);
            case "getSecurityQuestionsForUser":
                return Json(acc?.Answers.Keys.ToDictionary(k => k, k => Questions[k]));
            case "getSecurityAnswersForUser":
                return Json(acc == null ? null : new Dictionary<string, string>(acc.Answers));
            case "getPassword":
                return Json(acc == null ? null : new Dictionary<string, string> { ["password"] = acc.Password });
            default:
                return Results.NotFound();
        }
    }

    private static long ParseBytes(string s) => long.TryParse(s, out var n) ? n : 0;

    private static IResult Text(bool value) => Results.Text(value ? "true" : "false", "text/plain");

    private static IResult Json(Dictionary<string, string> value) =>
        Results.Text(value == null ? "[]" : JsonSerializer.Serialize(value), "text/plain");

    public static void Main(string[] args) => Build(args).Run();
}
