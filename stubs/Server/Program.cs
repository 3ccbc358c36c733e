// Stand-in for the app's backend: entry point for `dotnet run --project stubs/Server [-- --port N]`
// (or env PRIVODEX_SERVER_PORT); serves until stopped.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using PrivoDex.Server;

var port = 5080;
var portArg = Array.IndexOf(args, "--port");
var text = portArg >= 0 && portArg + 1 < args.Length ? args[portArg + 1]
    : args.Length == 1 ? args[0] : Environment.GetEnvironmentVariable("PRIVODEX_SERVER_PORT");
if (!string.IsNullOrEmpty(text)) port = int.Parse(text);

var app = await ServerHost.StartAsync(port);
Console.WriteLine($"PrivoDex server stand-in listening on http://127.0.0.1:{port}");
await app.WaitForShutdownAsync();
