/*
 * Serves a two-page sign-in site from an HttpListener on a free loopback port and checks what a
 * web launch requests. The root page links to a form whose button submits by GET to /done, so the
 * filled values appear in the recorded query string. Each test writes a WEB section pointing at
 * the site, runs Program.Main through Ui.Run, then checks the recorded paths. Dispose stops the
 * listener and kills browser and driver processes that remain.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using genericsso;
using Xunit;

namespace GenericSSO.Tests
{
    // A sign-in site on 127.0.0.1 that records the requests it gets
    public sealed class WebLaunchTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// The serve thread adds and the tests read, so both lock the list.
        /// </summary>
        private readonly List<string> requests = new List<string>();
        private readonly string site;

        public WebLaunchTests()
        {
            // Port 0 lets the system pick a free port, which is released again so HttpListener can
            // take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            site = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener.Prefixes.Add(site);
            listener.Start();
            // A background thread, so it does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until the next request arrives.
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    // Closing the listener makes GetContext throw, which ends the loop.
                    return;
                }
                lock (requests)
                {
                    requests.Add(context.Request.Url.PathAndQuery);
                }
                // The root gives the "Sign in" link and any other path gives the form; a form
                // without a method sends GET, so /done receives the fields in its query.
                string page = context.Request.Url.AbsolutePath == "/"
                    ? "<a href='/login'>Sign in</a>"
                    : "<form action='/done'><input id='user' name='user'><input id='extra' name='extra'><input name='pass' type='password'><button id='go'>Go</button></form>";
                byte[] body = Encoding.UTF8.GetBytes("<html><body>" + page + "</body></html>");
                context.Response.ContentType = "text/html";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Section(string browser, string driverPath, string keys)
        {
            return "[PORTAL]\nFORMAT=WEB\nEVENTLOGS=False\nLOGOFF=False\nDEBUG=False\nPROCESSNAME=chrome\nBROWSER=" + browser + "\nDRIVERPATH=" + driverPath + "\n" + keys;
        }

        private bool Received(string request)
        {
            lock (requests)
            {
                return requests.Contains(request);
            }
        }

        public void Dispose()
        {
            // xUnit disposes each test's instance, so this cleanup runs after every test.
            listener.Close();
            Ui.Kill("chromium");
            Ui.Kill("chromedriver");
            Ui.Kill("stubs/webdriver");
        }

        [Fact]
        public void WebLaunchSignsInWithTheCommandLineValues()
        {
            // Encrypted with the program's key for the staticpassword command.
            string password = AesOperation.EncryptString("PLACEHOLDER-KEY-0123456789ABCDEF", "Secret1");
            // Follows the link, fills user by id and extra by name, puts the decrypted password
            // into pass, then clicks go.
            Ui.WriteData(Section("Chrome", "/usr/bin", "FORM=False\nMULTIPLEACCESS=False\nURL=" + site + "\nAUTOMATION=link:Sign in;field1:id:user;field2:name:extra;staticpassword:" + password + ":name:pass;button:id:go\n"));
            // The two values after the section name fill field1 and field2.
            Ui.Run(null, "PORTAL", "alice", "team7");

            // The query must hold both values and the decrypted password; the failure text lists
            // every request.
            Assert.True(Received("/done?user=alice&extra=team7&pass=Secret1"), string.Join(" ", requests));
            Assert.Empty(Ui.Messages);
        }

        // Through the stand-in driver for Firefox; with MULTIPLEACCESS the form asks again after the access
        [Fact]
        public void TargetFormPutsTheUrlInPlaceOfTheField()
        {
            // DRIVERPATH points at the driver script in the repository, and the URL ends with
            // field1, which the typed text replaces.
            Ui.WriteData(Section("Firefox", System.IO.Path.Combine(Ui.Repo, "stubs", "webdriver"), "FORM=True\nMULTIPLEACCESS=True\nURL=" + site + "field1\nAUTOMATION=button:id:go\n"));
            int asked = 0;
            Ui.Run(form =>
            {
                // ++asked counts every URLForm; only the first one is filled in.
                if (form is URLForm && ++asked == 1)
                {
                    // "login" turns the URL into the form page.
                    Ui.Fill(form, "txtURL", "login");
                    Ui.Click(form, "btnExecute");
                }
                else if (form is URLForm)
                {
                    // The second ask is closed, which ends the run.
                    form.Close();
                }
            }, "PORTAL");

            Assert.True(Received("/login"), string.Join(" ", requests));
            // Only button:id:go runs, so all three fields are sent empty.
            Assert.True(Received("/done?user=&extra=&pass="), string.Join(" ", requests));
            // Exactly two asks: one before the access and one after it.
            Assert.Equal(2, asked);
        }
    }
}
