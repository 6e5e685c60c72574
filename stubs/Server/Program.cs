// Stand-in for RalviNix's web server: answers the add-ins' requests on this machine.
using System.IO;
using System.Net;
using System.Text;

namespace Server
{
    /// <summary>
    /// Usage: Server.exe PORT [FOLDER]. POST api/usage (licence) always refuses; POST api/issue stores the
    /// body as FOLDER/issue-N.json; POST api/update answers update.json ("{base}" = this server's address);
    /// GET files/NAME serves FOLDER/NAME. FOLDER defaults to the current folder.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var prefix = $"http://127.0.0.1:{args[0]}/";
            var folder = Path.GetFullPath(args.Length > 1 ? args[1] : ".");
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine($"Listening on {prefix}, files in {folder}");
            while (true)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath.Trim('/');
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                Console.WriteLine($"{context.Request.HttpMethod} /{path} {body}");
                var status = 200;
                var answer = "";
                if (path == "api/usage")
                    answer = "{\"message\":\"Login failed\",\"trial_days\":0}";
                else if (path == "api/issue")
                    File.WriteAllText(Path.Combine(folder, $"issue-{Directory.GetFiles(folder, "issue-*.json").Length + 1}.json"), body);
                else if (path == "api/update")
                    answer = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update.json")).Replace("{base}", prefix);
                else if (path.StartsWith("files/") && File.Exists(Path.Combine(folder, Path.GetFileName(path))))
                    answer = File.ReadAllText(Path.Combine(folder, Path.GetFileName(path)));
                else
                    status = 404;
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
