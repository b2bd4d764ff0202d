/*
 * Drives the configurator forms through Ui.Run and checks what ends up in the encrypted data file.
 * ConfigureNew answers the main form with the New path and a fixed set of options, then answers
 * whichever client form follows with the caller's name and text pairs. Each test then decrypts the
 * data into a copy and reads keys from the application's section. Each test starts from data it
 * writes itself, because the data file and Ui.Messages are shared between tests.
 */
using System.IO;
using System.Windows.Forms;
using genericsso;
using Xunit;

namespace GenericSSO.Tests
{
    public class ConfiguratorTests
    {
        // Configurator New, then the Thin or Thick Client Configurator filled with the given fields
        private static void ConfigureNew(string name, string format, params string[] clientFields)
        {
            // An empty text is encrypted, so each New test starts with no sections at all.
            Ui.WriteData("");
            Ui.Run(form =>
            {
                if (form is Configurator)
                {
                    // Fill sets these in order, so New is chosen before the name is typed; LOGOFF
                    // is the only option set to True, which the web test reads back.
                    Ui.Fill(form, "cbApplication", "New", "txtEntry", name, "cbFormat", format, "cbForm", "False", "cbEventLogs", "False", "cbMultipleAccess", "False", "cbLogOff", "True", "txtDelete", "");
                    Ui.Click(form, "btnSubmit");
                }
                else if (form is ThinClient || form is ThickClient)
                {
                    // clientFields comes in name and text pairs and serves both the web form and
                    // the thick client form.
                    Ui.Fill(form, clientFields);
                    Ui.Click(form, "btnSubmit");
                }
            });
        }

        [Fact]
        public void NewWebApplicationIsSavedToTheEncryptedDataFile()
        {
            ConfigureNew("PORTAL", "WEB", "txtDriverPath", "/usr/bin", "cbDebug", "False", "cbBrowser", "Chrome", "txtURL", "http://127.0.0.1/login", "txtAutomation", "field1:id:user;button:id:go");

            // The success text comes from a message box that Ui.Answer recorded.
            Assert.Contains("Application generated successfully", Ui.Messages);
            // After the run only the encrypted file may remain, so the plain data.ini must be
            // gone.
            Assert.False(File.Exists(Ui.DataFile));
            IniFile data = Ui.ReadData();
            Assert.Equal("WEB", data.Read("FORMAT", "PORTAL"));
            // The browser choice is expected to be stored as a lower-case process name.
            Assert.Equal("chrome", data.Read("PROCESSNAME", "PORTAL"));
            Assert.Equal("True", data.Read("LOGOFF", "PORTAL"));
            Assert.Equal("field1:id:user;button:id:go", data.Read("AUTOMATION", "PORTAL"));
        }

        [Fact]
        public void NewThickClientApplicationIsSaved()
        {
            // The runas user, domain and password fields are filled even though traditional runas
            // is off.
            ConfigureNew("CRM", "APP", "cbRunASTraditional", "False", "txtRunASUser", "alice", "txtRunASPassword", "pw", "txtRunASDomain", "CORP", "txtPath", "/usr/bin/crm", "txtArguments", "-v", "txtWorkingDirectory", "/tmp", "txtProcess", "crm", "txtAutomation", "sleep:100");

            Assert.Contains("Application generated successfully", Ui.Messages);
            IniFile data = Ui.ReadData();
            Assert.Equal("APP", data.Read("FORMAT", "CRM"));
            Assert.Equal("/usr/bin/crm", data.Read("PATH", "CRM"));
            Assert.Equal("alice", data.Read("RUNAS.USER", "CRM"));
            Assert.Equal("/tmp", data.Read("WORKINGDIRECTORY", "CRM"));
        }

        [Fact]
        public void ExistingApplicationIsEditedInItsOwnSection()
        {
            // Starts with a full web section whose URL ends in /old, so the edit can be seen.
            Ui.WriteData("[PORTAL]\nFORMAT=WEB\nFORM=False\nEVENTLOGS=False\nMULTIPLEACCESS=False\nLOGOFF=False\nDELETE=\nDRIVERPATH=/usr/bin\nDEBUG=False\nBROWSER=Chrome\nPROCESSNAME=chrome\nURL=http://127.0.0.1/old\nAUTOMATION=button:id:go\n");
            string shownUrl = null;
            Ui.Run(form =>
            {
                if (form is Configurator)
                {
                    // Picks the stored application from cbAppName instead of typing a name.
                    Ui.Fill(form, "cbApplication", "Existing", "cbAppName", "PORTAL");
                    Ui.Click(form, "btnSubmit");
                }
                else if (form is ThinClient)
                {
                    // Read before Fill, so it holds what the form loaded from the file.
                    shownUrl = Ui.Find(form, "txtURL").Text;
                    Ui.Fill(form, "txtURL", "http://127.0.0.1/new");
                    Ui.Click(form, "btnSubmit");
                }
            });

            // The ThinClient form must open showing the stored URL.
            Assert.Equal("http://127.0.0.1/old", shownUrl);
            Assert.Contains("Application information updated successfully", Ui.Messages);
            Assert.Equal("http://127.0.0.1/new", Ui.ReadData().Read("URL", "PORTAL"));
            // Decrypts the file directly with the key FileEncryptor holds; no "[]" means no
            // section with an empty name was written next to PORTAL.
            Assert.DoesNotContain("[]", AesOperation.DecryptString("PLACEHOLDER-KEY-0123456789ABCDEF", File.ReadAllText(Ui.Encrypted)));
        }

        // A name typed under New does not stand for the existing application that was not picked
        [Fact]
        public void ExistingApplicationMustBePicked()
        {
            Ui.WriteData("[PORTAL]\nFORMAT=WEB\n");
            Ui.Run(form =>
            {
                if (form is Configurator)
                {
                    // OTHER is typed under New, then cbApplication switches to Existing while
                    // cbAppName stays unpicked.
                    Ui.Fill(form, "cbApplication", "New", "txtEntry", "OTHER", "cbApplication", "Existing", "cbFormat", "WEB", "cbForm", "False", "cbEventLogs", "False", "cbMultipleAccess", "False", "cbLogOff", "False");
                    Ui.Click(form, "btnSubmit");
                    // Closed here because no client form follows that would end the run.
                    form.Close();
                }
            });

            // Exactly one message box, the prompt for a name, is expected, and no success text.
            Assert.Equal(new[] { "Kindly fill/select Application Name to proceed further" }, Ui.Messages);
        }
    }
}
