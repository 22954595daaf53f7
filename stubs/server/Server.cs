// Stand-in for the game's servers (not available here): config, settings, error reports, honor rank and promotions.
// Answers a GET with the file at files/<url path> (the query is not read; a path with no file of its own is answered
// by the file "_any" in its folder, if there is one), a POST with 200, and writes each request to stdout.
// Listens on 127.0.0.1 at the port given as the first argument (default 5099).
using System;
using System.IO;
using System.Net;
using System.Text;

public static class Server
{
    public static void Main(string[] args)
    {
        string root = Path.Combine(AppContext.BaseDirectory, "files");
        string prefix = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : "5099") + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Serving " + root + " at " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Answer(context, root);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed: " + e.Message);
            }
        }
    }

    static void Answer(HttpListenerContext context, string root)
    {
        HttpListenerRequest request = context.Request;
        byte[] body = Encoding.UTF8.GetBytes("{\"code\":200}");
        int status = 200;
        if (request.HttpMethod == "POST")
        {
            using (StreamReader reader = new StreamReader(request.InputStream))
            {
                Console.WriteLine("POST " + request.Url.PathAndQuery + " " + WebUtility.UrlDecode(reader.ReadToEnd()));
            }
        }
        else
        {
            string path = Path.GetFullPath(Path.Combine(root, WebUtility.UrlDecode(request.Url.AbsolutePath).TrimStart('/')));
            if (!File.Exists(path))
            {
                path = Path.Combine(Path.GetDirectoryName(path), "_any");
            }
            status = path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path) ? 200 : 404;
            body = status == 200 ? File.ReadAllBytes(path) : new byte[0];
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + status);
        }
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
