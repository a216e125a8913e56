// Stand-in for the exam portal's web API (http://exam-portal.example), which can't be had here:
// the GET endpoints that ZaltaTix calls, answered from a JSON data file (--data FILE, by default
// portal.json beside this program). The app reaches it as its HTTP proxy (http_proxy).
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var portal = JsonNode.Parse(File.ReadAllText(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "portal.json")))!;

IEnumerable<JsonNode> Entries(string list) => portal[list]!.AsArray().Select(entry => entry!);
JsonObject Pick(JsonNode entry, params string[] members) =>
    new JsonObject(members.Select(member => KeyValuePair.Create(member, entry[member]?.DeepClone())));
JsonNode Files(string list, int id) =>
    Entries(list).FirstOrDefault(entry => (int)entry["ID"]! == id)?["files"]?.DeepClone() ?? new JsonArray();

app.MapGet("/Home/loadNews", () => portal["news"]);
app.MapGet("/projects/getProjects", () => Entries("projects").Select(project => Pick(project, "ID", "name", "lastDate")));
app.MapGet("/Projects/Projectdetails/{id:int}", (int id) => Files("projects", id));
app.MapGet("/Result/getResult", () => Entries("results").Select(result => Pick(result, "ID", "name")));
app.MapGet("/Result/ResultDetails/{id:int}", (int id) => Files("results", id));
app.MapGet("/List/getListProjects/", () => Entries("projects")
    .Where(project => Entries("lists").Any(id => (int)id == (int)project["ID"]!))
    .Select(project => Pick(project, "ID", "name")));
app.MapGet("/List/verifyThroughApp/{key}", (string key) =>
{
    var parts = key.Split('-', 2);
    var record = Entries("candidates")
        .Where(candidate => parts.Length == 2 && (string?)candidate["cnic"] == parts[0] && (string?)candidate["testId"] == parts[1])
        .Select(candidate => candidate.DeepClone())
        .ToArray();
    return record.Length > 0
        ? new JsonObject { ["status"] = "ok", ["record"] = new JsonArray(record) }
        : new JsonObject { ["status"] = "No record found" };
});

app.Run();
