// Stand-in for the After the Deadline (AtD) server, which can't be had here. It answers the two calls
// that AtDProxy makes, POST /checkDocument and POST /stats with the text in ?data=, and finds for real
// misspelled words (Debian's /usr/share/dict/words), repeated words and passive voice. Not the real AtD.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

namespace AtDServer
{
    /// <summary>
    /// Answers AtD's checkDocument and stats calls over HTTP.
    /// </summary>
    public static class Server
    {
        private static readonly HashSet<string> knownWords =
            new HashSet<string>(File.ReadLines("/usr/share/dict/words"), StringComparer.OrdinalIgnoreCase);

        private static readonly string[] beVerbs = { "am", "is", "are", "was", "were", "be", "been", "being" };

        /// <summary>
        /// Listens on the URL given as the first argument, default http://localhost:1049/, until stopped.
        /// </summary>
        private static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://localhost:1049/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering requests on the given URL prefix.
        /// </summary>
        /// <param name="prefix">The URL prefix, ending in a slash.</param>
        /// <returns>The listener, to be stopped by the caller.</returns>
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() => Serve(listener));
            return listener;
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }

                string text = HttpUtility.ParseQueryString(context.Request.Url.Query)["data"] ?? "";
                XElement answer = Answer(context.Request.Url.AbsolutePath, text);
                if (answer == null)
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                }
                else
                {
                    context.Response.ContentType = "text/xml";
                    context.Response.Close(Encoding.UTF8.GetBytes(answer.ToString()), false);
                }
            }
        }

        /// <summary>
        /// Checks the text and answers the call named by the path, or null for any other path.
        /// </summary>
        private static XElement Answer(string path, string text)
        {
            string[] words = Regex.Matches(text, @"\p{L}+(?:'\p{L}+)*").Select(match => match.Value).ToArray();
            var errors = new List<(string Text, string Description, string Type)>();
            for (int i = 0; i < words.Length; i++)
            {
                if (!knownWords.Contains(words[i]))
                    errors.Add((words[i], "spelling", "spelling"));
                if (i + 1 == words.Length)
                    continue;
                string pair = words[i] + " " + words[i + 1];
                if (beVerbs.Contains(words[i].ToLowerInvariant()) && words[i + 1].EndsWith("ed", StringComparison.OrdinalIgnoreCase))
                    errors.Add((pair, "Passive voice", "grammar"));
                if (string.Equals(words[i], words[i + 1], StringComparison.OrdinalIgnoreCase))
                    errors.Add((pair, "Repeated word", "grammar"));
            }

            if (path == "/checkDocument")
                return new XElement("results", errors.Select(error => new XElement("error",
                    new XElement("string", error.Text),
                    new XElement("description", error.Description),
                    new XElement("type", error.Type))));

            if (path == "/stats")
                return new XElement("scores",
                    Metric("stats", "words", words.Length),
                    Metric("stats", "sentences", text.Split('.', '!', '?').Count(sentence => sentence.Trim().Length > 0)),
                    Metric("spell", "misspelled words", errors.Count(error => error.Type == "spelling")),
                    Metric("grammar", "repeated words", errors.Count(error => error.Description == "Repeated word")),
                    Metric("style", "passive voice", errors.Count(error => error.Description == "Passive voice")));

            return null;
        }

        private static XElement Metric(string type, string key, int value)
        {
            return new XElement("metric", new XElement("type", type), new XElement("key", key), new XElement("value", value));
        }
    }
}
