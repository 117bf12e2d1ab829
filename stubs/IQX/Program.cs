// IQX shift-upload web service stand-in for BeldeRix's tests — not a product.
//
// The IQX staffing service cannot be reached here. IQXWeb.UploadShifts POSTs the worked shifts
// (JSON {"shifts":[...]}, Basic authorization, application/json) to the address of the
// "IQXWebURL" setting; this listener on 127.0.0.1 answers such a POST (any path) with 200 and a
// small JSON reply, which the code only logs. It keeps every body it received, in order:
// a GET (any path) answers them as a JSON array, so a test can check what was sent.
//
// Usage: IQX [--port 14331]   (or the environment variable IQXSTUB_PORT)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace IQXStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            string port = i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable("IQXSTUB_PORT") ?? "14331";
            var received = new List<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("IQX stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string reply;
                int status = 200;
                if (ctx.Request.HttpMethod == "POST")
                {
                    string auth = ctx.Request.Headers["Authorization"] ?? "";
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    if (!auth.StartsWith("Basic "))
                    {
                        status = 401;
                        reply = "{\"success\":false,\"message\":\"Unauthorized\"}";
                    }
                    else
                    {
                        received.Add(body);
                        reply = "{\"success\":true,\"message\":\"Shifts received\"}";
                    }
                    Console.WriteLine("POST " + ctx.Request.Url.AbsolutePath + " " + status + " " + body);
                }
                else
                {
                    reply = "[" + string.Join(",", received) + "]";
                }
                byte[] data = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = data.Length;
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }
    }
}
