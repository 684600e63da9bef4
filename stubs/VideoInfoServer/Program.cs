// Stand-in for the remote video-info web service and the video host: a server on 127.0.0.1 that
// describes and streams the videos of one folder. It answers requests in proxy form for any host,
// so the standard proxy setting points the app's own URL at it.
// Usage: VideoInfoServer FOLDER [PORT] [BYTES_PER_SECOND]
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VideoInfoServer
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            WebApplication server = await Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 8080, args.Length > 2 ? long.Parse(args[2]) : 0);
            Console.WriteLine($"Serving {args[0]} on {server.Urls.First()}");
            await server.WaitForShutdownAsync();
        }

        /// <summary>
        /// Starts serving folder on 127.0.0.1:port (0 takes a free port); bytesPerSecond above zero
        /// limits each file's stream.
        /// </summary>
        public static async Task<WebApplication> Start(string folder, int port, long bytesPerSecond = 0)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            WebApplication server = builder.Build();

            server.MapGet("/public/GetVideoInfoFacebook.php", (string url) =>
            {
                string id = Regex.Match(url ?? string.Empty, @"(?:/videos/|[?&]v=)(\d+)").Groups[1].Value;
                string[] types = new[] { "hd", "sd" }.Where(type => id != string.Empty && File.Exists(Path.Combine(folder, $"{id}.{type}.mp4"))).ToArray();
                if (types.Length == 0)
                {
                    return Results.NotFound();
                }
                string host = server.Urls.First();
                string title = Path.Combine(folder, $"{id}.txt");
                return Results.Json(new
                {
                    Id = id,
                    Title = File.Exists(title) ? File.ReadAllText(title).Trim() : id,
                    Picture = File.Exists(Path.Combine(folder, $"{id}.jpg")) ? $"{host}/files/{id}.jpg" : null,
                    Sources = types.Select(type => new
                    {
                        Type = type,
                        Size = new FileInfo(Path.Combine(folder, $"{id}.{type}.mp4")).Length.ToString(),
                        Url = $"{host}/files/{id}.{type}.mp4"
                    })
                });
            });

            server.MapGet("/files/{name}", async (string name, HttpContext context) =>
            {
                string path = Path.Combine(folder, Path.GetFileName(name));
                if (!File.Exists(path))
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    return;
                }
                using FileStream file = File.OpenRead(path);
                context.Response.ContentLength = file.Length;
                byte[] buffer = new byte[bytesPerSecond > 0 ? Math.Clamp(bytesPerSecond / 10, 1, 65536) : 65536];
                try
                {
                    for (int read; (read = await file.ReadAsync(buffer, context.RequestAborted)) > 0;)
                    {
                        await context.Response.Body.WriteAsync(buffer.AsMemory(0, read), context.RequestAborted);
                        if (bytesPerSecond > 0)
                        {
                            await Task.Delay(TimeSpan.FromSeconds((double)read / bytesPerSecond), context.RequestAborted);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
            });

            await server.StartAsync();
            return server;
        }
    }
}
