// Stand-in for the company's backend (the app's APIHelper talks to it): POST token signs a user in, and
// POST api/<APIType>/messageInterface hands each call to the handler of its intMethodId, over the data of seed.json.
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 (the app finds it through NORTATRO_API_URL).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using GARDETRA.Jalvavia.API.constants;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace NortaTro.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            WebApplication app = builder.Build();

            Data data = Data.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Dictionary<int, MethodInfo> handlers = typeof(Program).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => m.GetCustomAttribute<MethodAttribute>() != null)
                .ToDictionary(m => (int)m.GetCustomAttribute<MethodAttribute>().Method);

            app.MapPost("/token", async (HttpContext http) =>
            {
                IFormCollection form = await http.Request.ReadFormAsync();
                lock (data)
                {
                    return SessionHandlers.Token(data, form["username"], form["password"], form["authToken"]);
                }
            });

            app.MapPost("/api/{apiType}/messageInterface", async (string apiType, HttpContext http) =>
            {
                using JsonDocument envelope = await JsonDocument.ParseAsync(http.Request.Body);
                string authorization = http.Request.Headers.Authorization.ToString();
                string token = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : null;
                lock (data)
                {
                    Call call = new Call(data, apiType, envelope.RootElement, data.UserOfToken(token)) { BaseUrl = $"{http.Request.Scheme}://{http.Request.Host}/" };
                    string name = Enum.IsDefined(typeof(methodNames), call.MethodId) ? ((methodNames)call.MethodId).ToString() : call.MethodId.ToString();
                    if (call.NeedsToken && call.TokenUser == null)
                    {
                        Console.WriteLine($"{name}: 401, no valid token");
                        return Results.Unauthorized();
                    }
                    if (!handlers.TryGetValue(call.MethodId, out MethodInfo handler))
                    {
                        Console.WriteLine($"{name}: 400, not served");
                        return Results.Text($"Method {name} is not served here.", statusCode: 400);
                    }
                    Console.WriteLine($"{name}: {call.User?.UserID}");
                    object answer = handler.Invoke(null, new object[] { call });
                    return answer as IResult ?? Results.Content(Json.Wrap(answer), "application/json");
                }
            });

            // The interactive diagram widget's script, which the diagram page loads from beside the API.
            app.MapGet("/StorePRODNew/Pikclix/pikclix.min.js", () =>
            {
                lock (data)
                {
                    return Results.Content(WorkOrderHandlers.DiagramScript(data), "text/javascript");
                }
            });

            // The widget's button: the part goes into the cart of the user the diagram page names (its customData).
            app.MapPost("/StorePRODNew/Pikclix/cart", async (HttpContext http) =>
            {
                IFormCollection form = await http.Request.ReadFormAsync();
                lock (data)
                {
                    return CartHandlers.AddDiagramPart(data, form["UserID"], form["BusUnit"], form["part"]) ? Results.Ok() : Results.NotFound();
                }
            });

            // The suppliers' web shops that the punch-out opens: their logos, pages and the link back with the basket.
            app.MapGet("/PunchoutLogos/{file}", (string file) =>
            {
                lock (data)
                {
                    byte[] logo = PunchoutHandlers.Logo(data, file);
                    return logo == null ? Results.NotFound() : Results.Bytes(logo, "image/png");
                }
            });
            app.MapGet("/Punchout/Shop", (string basket, string add) =>
            {
                lock (data)
                {
                    return Results.Content(PunchoutHandlers.ShopPage(data, basket, add), "text/html");
                }
            });
            app.MapGet("/Punchout/Return", () => Results.Content(PunchoutHandlers.ReturnPage, "text/html"));

            app.Run();
        }
    }

    /// <summary>Marks a handler of one messageInterface method: public static object Name(Call call).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MethodAttribute : Attribute
    {
        public MethodAttribute(methodNames method)
        {
            Method = method;
        }

        public methodNames Method { get; }
    }

    /// <summary>One messageInterface call: {intModuleId, intMethodId, UserID, modelObject, intPlatform}.</summary>
    public class Call
    {
        public Call(Data data, string apiType, JsonElement envelope, User tokenUser)
        {
            Data = data;
            ApiType = apiType;
            ModuleId = Convert.ToInt32(Json.Text(envelope, "intModuleId"));
            MethodId = Convert.ToInt32(Json.Text(envelope, "intMethodId"));
            UserID = Json.Text(envelope, "UserID");
            // modelObject is the serialized parameter, or the parameter itself when the app passed a string.
            Model = Json.Text(envelope, "modelObject") ?? "";
            string trimmed = Model.TrimStart();
            if (trimmed.StartsWith("{") || trimmed.StartsWith("["))
            {
                Parameter = JsonDocument.Parse(Model).RootElement;
            }
            TokenUser = tokenUser;
        }

        public Data Data { get; }
        public string ApiType { get; }
        public int ModuleId { get; }
        public int MethodId { get; }
        public string UserID { get; }
        public string Model { get; }
        public JsonElement Parameter { get; }
        public User TokenUser { get; }

        /// <summary>The server's address as the app calls it, for addresses the answer gives (a punch-out shop's page).</summary>
        public string BaseUrl { get; init; }

        /// <summary>The signed-in user: the token's, else the UserID the call names.</summary>
        public User User => TokenUser ?? Data.FindUser(UserID);

        /// <summary>As APIHelper.SetApiURl sends the bearer token: all but SDIAPI, and GARDETRAMobile outside module Mobile.</summary>
        public bool NeedsToken => ApiType switch
        {
            "SDIAPI" => false,
            "GARDETRAMobile" => ModuleId != (int)moduleNames.Mobile,
            _ => true
        };

        /// <summary>A field of the parameter object as text, whatever its JSON type; null when absent.</summary>
        public string Get(string name)
        {
            return Json.Text(Parameter, name);
        }
    }
}
