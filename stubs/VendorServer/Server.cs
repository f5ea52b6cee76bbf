// A stand-in for the vendor's licence and account server, for local runs and tests of ObsaTra.
//
// What it does: answers POST .../init=NAME with the JSON reply shape LicenseClient reads
// (status, title, msg, message, data, LicenseInfo), for these names:
//   verify, activate            - the licence part: always refuses; no key ever passes.
//   otp, signup, login,
//   resetotp, reset             - a plain sign-in kept in memory only; codes are printed on the
//                                 console instead of being mailed. A successful login's data is
//                                 the user's name as a string; every other data is "".
//   support                     - appends one line per message to a log file.
//   checkupdate                 - compares the posted build/revision with the latest one given.
// What it does not do: no real licensing, no mail, no persistence of accounts, no check of the
// "Custom" authorization header, no TLS. Anything else gets 404; a body that is not JSON gets 400.
//
// Usage: VendorServer.exe http://127.0.0.1:5080/ [latestBuild latestRevision]

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace VendorServer
{
    public class Server : IDisposable
    {
        // Union of the client's Json, FeedJson and AppJson bodies.
        private class Request
        {
            public string Name { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public int Otp { get; set; }
            public string Title { get; set; }
            public string Detail { get; set; }
            public string MachineId { get; set; }
            public string Type { get; set; }
            public int AppBuild { get; set; }
            public int AppRevision { get; set; }
        }

        private class Account
        {
            public string Name;
            public string Password;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly object gate = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> signupCodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> resetCodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly Random random = new Random();
        private Thread thread;

        public int LatestBuild { get; }
        public int LatestRevision { get; }
        public string SupportLogPath { get; }

        public Server(string prefix, int latestBuild = 2206, int latestRevision = 40, string supportLogPath = null)
        {
            listener.Prefixes.Add(prefix);
            LatestBuild = latestBuild;
            LatestRevision = latestRevision;
            SupportLogPath = supportLogPath
                ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "support.log");
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "VendorServer" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>The pending code last issued to the e-mail by "otp" (or by "resetotp" when
        /// reset is true), or null when there is none; tests read it instead of the console.</summary>
        public int? PendingCode(string email, bool reset = false)
        {
            lock (gate)
            {
                int code;
                return (reset ? resetCodes : signupCodes).TryGetValue(email, out code) ? code : (int?)null;
            }
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("VendorServer: " + ex.Message);
                    try { context.Response.Abort(); } catch (Exception) { }
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            int at = path.LastIndexOf("init=", StringComparison.Ordinal);
            string name = at < 0 ? null : Uri.UnescapeDataString(path.Substring(at + 5));
            if (context.Request.HttpMethod != "POST" || name == null || !IsKnown(name))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }

            Request request = null;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                request = JsonConvert.DeserializeObject<Request>(body);
            }
            catch (JsonException)
            {
            }

            object reply;
            if (request == null)
            {
                context.Response.StatusCode = 400;
                reply = Refuse("Bad Request", "The request body is not a JSON request.");
            }
            else
            {
                lock (gate)
                    reply = Answer(name, request);
            }

            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static bool IsKnown(string name)
        {
            switch (name)
            {
                case "verify": case "activate": case "otp": case "signup": case "login":
                case "resetotp": case "reset": case "support": case "checkupdate":
                    return true;
                default:
                    return false;
            }
        }

        private object Answer(string name, Request r)
        {
            string email = (r.Email ?? "").Trim();
            bool needsEmail = name == "otp" || name == "signup" || name == "login" || name == "resetotp" || name == "reset";
            if (needsEmail && email.Length == 0)
                return Refuse("Email Required", "Please enter your e-mail address.");

            Account account;
            switch (name)
            {
                case "verify":
                    return Reply(false, "App is not Registered", "This copy has no licence.", "App is not Registered.");

                case "activate":
                    return Reply(false, "Activation Failed", "The licence key is not valid.", "The licence key is not valid.",
                        licenseStatus: "App is not registered.");

                case "otp":
                    signupCodes[email] = IssueCode(email);
                    return Success("An OTP has been sent to " + email + ".");

                case "resetotp":
                    if (!accounts.ContainsKey(email))
                        return Refuse("Unknown Account", "No account is registered with " + email + ".");
                    resetCodes[email] = IssueCode(email);
                    return Success("An OTP has been sent to " + email + ".");

                case "signup":
                    if (accounts.ContainsKey(email))
                        return Refuse("Account Exists", "An account is already registered with " + email + ".");
                    if (!SpendCode(signupCodes, email, r.Otp))
                        return Refuse("Wrong OTP", "The OTP does not match the one sent to " + email + ".");
                    accounts[email] = new Account { Name = r.Name ?? "", Password = r.Password ?? "" };
                    return Success("Your account has been created.");

                case "login":
                    if (!accounts.TryGetValue(email, out account) || account.Password != (r.Password ?? ""))
                        return Refuse("Login Failed", "The e-mail or password is wrong.");
                    return Reply(true, "SUCCESS", "Welcome " + account.Name + ".", "Welcome " + account.Name + ".",
                        data: account.Name);

                case "reset":
                    if (!accounts.TryGetValue(email, out account))
                        return Refuse("Unknown Account", "No account is registered with " + email + ".");
                    if (!SpendCode(resetCodes, email, r.Otp))
                        return Refuse("Wrong OTP", "The OTP does not match the one sent to " + email + ".");
                    account.Password = r.Password ?? "";
                    return Success("Your password has been changed.");

                case "support":
                    File.AppendAllText(SupportLogPath, string.Join("\t", DateTime.UtcNow.ToString("o"),
                        OneLine(r.Type), OneLine(r.Title), OneLine(r.Detail), OneLine(r.Email), OneLine(r.MachineId)) + Environment.NewLine);
                    return Success("Your message has been received.");

                default: // checkupdate
                    bool newer = LatestBuild > r.AppBuild || (LatestBuild == r.AppBuild && LatestRevision > r.AppRevision);
                    if (!newer)
                        return Reply(false, "No Update", "You are using the latest version.", "You are using the latest version.",
                            remarks: "You are using the latest version.");
                    string text = "Build " + LatestBuild + " revision " + LatestRevision + " is available.";
                    return Reply(true, "SUCCESS", text, text, prodId: LatestRevision, remarks: text);
            }
        }

        private int IssueCode(string email)
        {
            int code = random.Next(100000, 1000000);
            Console.WriteLine("OTP for " + email + ": " + code);
            return code;
        }

        private static bool SpendCode(Dictionary<string, int> codes, string email, int otp)
        {
            int code;
            if (!codes.TryGetValue(email, out code) || code != otp)
                return false;
            codes.Remove(email);
            return true;
        }

        private static string OneLine(string s)
        {
            return (s ?? "").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
        }

        private static object Success(string msg)
        {
            return Reply(true, "SUCCESS", msg, msg);
        }

        private static object Refuse(string title, string msg)
        {
            return Reply(false, title, msg, msg);
        }

        private static object Reply(bool status, string title, string msg, string message, string data = "",
            int prodId = 0, string remarks = "", string licenseStatus = "")
        {
            return new
            {
                status,
                title,
                msg,
                message,
                data,
                LicenseInfo = new { ProdId = prodId, Remarks = remarks, Registered = false, LicenseStatus = licenseStatus, AppVariant = "" }
            };
        }

        public static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 3)
            {
                Console.Error.WriteLine("usage: VendorServer.exe PREFIX [latestBuild latestRevision]");
                return 1;
            }
            var server = args.Length == 3
                ? new Server(args[0], int.Parse(args[1]), int.Parse(args[2]))
                : new Server(args[0]);
            server.Start();
            Console.WriteLine("VendorServer listening on " + args[0] + " (latest build " + server.LatestBuild
                + " revision " + server.LatestRevision + "); support log: " + server.SupportLogPath);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
