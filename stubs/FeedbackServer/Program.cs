// Stand-in for the product's feedback server, which is not here: it records each feedback POST
// (time, URL with its access token, XML body) in feedback.log in its working directory, prints
// it, and answers success. Listens on the address of src/App.config; a port argument overrides it.
using System;
using System.IO;
using System.Net;

string port = args.Length > 0 ? args[0] : "5080";
HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://localhost:" + port + "/");
listener.Start();
Console.WriteLine("Feedback server stand-in listening on http://localhost:" + port + "/");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    if (context.Request.HttpMethod == "POST")
    {
        string body;
        using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
        {
            body = reader.ReadToEnd();
        }

        string record = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + context.Request.Url + Environment.NewLine + body + Environment.NewLine;
        File.AppendAllText("feedback.log", record);
        Console.Write(record);
    }

    context.Response.Close();
}
