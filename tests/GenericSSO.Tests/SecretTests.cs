/*
 * Covers the encryptor, the decryptor, the two-user decryption form, and the IniFile and help
 * helpers. Encryption goes through the EDEngine form opened with "encrypt". Decryption goes
 * through EDEngine.decryptor directly or through the DecryptorAuth form opened with "decrypt",
 * whose credentials are checked against the directory file named by SSO_DIRECTORY. Output files
 * are found by name in the current folder, with the date from Ui.Today.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using genericsso;
using Xunit;

namespace GenericSSO.Tests
{
    public class SecretTests
    {
        /// <summary>
        /// The same key string FileEncryptor holds, so text encrypted here is text the program can
        /// read.
        /// </summary>
        private const string Key = "PLACEHOLDER-KEY-0123456789ABCDEF";

        [Fact]
        public void EncryptorSavesAPasswordThatTheDecryptorTurnsBack()
        {
            // Two sections in this order, which the application list must keep.
            Ui.WriteData("[PORTAL]\nFORMAT=WEB\n[CRM]\nFORMAT=APP\n");
            // The output is named application-user-date.txt.
            string output = Path.Combine(Environment.CurrentDirectory, "PORTAL-alice-" + Ui.Today + ".txt");
            File.Delete(output);
            object[] listed = null;
            Ui.Run(form =>
            {
                if (form is EDEngine engine)
                {
                    // Items are copied while the form is open, before the save.
                    listed = engine.cbAppName.Items.Cast<object>().ToArray();
                    // The password mixes semicolons, plus signs and braces, which appear as syntax
                    // in automation lists, to check that they survive the round trip.
                    Ui.Fill(form, "cbAppName", "PORTAL", "txtUsername", "alice", "txtPassword", "S3cr;t+{x}");
                    Ui.Click(form, "btnSave");
                }
            }, "encrypt");

            Assert.Equal(new object[] { "PORTAL", "CRM" }, listed);
            // The decryptor must give back the exact text.
            Assert.Equal("S3cr;t+{x}", EDEngine.decryptor(File.ReadAllText(output)));
            // Saving must leave data.ini encrypted, with the other section intact.
            Assert.False(File.Exists(Ui.DataFile));
            Assert.Equal("APP", Ui.ReadData().Read("FORMAT", "CRM"));
        }

        [Fact]
        public void DecryptorGivesNothingForAStringThatIsNotItsOwn()
        {
            // Program.eventlog is static and may hold a value from an earlier test; setting it
            // keeps the result from depending on test order.
            Program.eventlog = "False";
            // Text encrypted under another key and text that is not base64 must both give "".
            Assert.Equal("", EDEngine.decryptor(AesOperation.EncryptString("ANOTHER-KEY-0123456789ABCDEFGHIJ", "pw")));
            Assert.Equal("", EDEngine.decryptor("not base64"));
        }

        // Maker and checker sign in, then the decrypted password goes to the clipboard
        [Theory]
        [InlineData("maker", "pw1", "Password copied to the clipboard. Kindly do not PASTE it in clear text on recorded/shared screen.", "Pa55word")]
        [InlineData("stranger", "pw1", "Authentication Failed for First User", "untouched")]
        [InlineData("checker", "pw2", "Authentication Failed for Second User", "untouched")]
        public void DecryptionNeedsTwoDirectoryUsers(string firstUser, string firstPassword, string message, string clipboard)
        {
            // Each case writes its own directory file.
            string directory = Path.GetTempFileName();
            File.WriteAllText(directory, "CORP\\maker:pw1\nCORP\\checker:pw2\n");
            Environment.SetEnvironmentVariable("SSO_DIRECTORY", directory);
            Ui.WriteData("[PORTAL]\nFORMAT=WEB\n");
            // Today's log is deleted, so its presence afterwards shows this run wrote it.
            string log = Path.Combine(Environment.CurrentDirectory, "DecryptionLogs-" + Ui.Today + ".log");
            File.Delete(log);
            string copied = null;
            Ui.Run(form =>
            {
                if (form is DecryptorAuth)
                {
                    // Set just before the submit, so a failed sign-in leaves this text on the
                    // clipboard.
                    Clipboard.SetText("untouched");
                    // The second user is always checker with the right password. In the third case
                    // checker signs in first with valid credentials, yet failure is expected for
                    // the second user, so one account cannot fill both places.
                    Ui.Fill(form, "txtString", AesOperation.EncryptString(Key, "Pa55word"), "txtUser1", firstUser, "txtPwd1", firstPassword, "txtDomain1", "CORP", "txtUser2", "checker", "txtPwd2", "pw2", "txtDomain2", "CORP");
                    Ui.Click(form, "btnSubmit");
                    // Closed after the submit so the run can end.
                    form.Close();
                }
                else if (copied == null)
                {
                    // The first other form is the message box after the submit, so the clipboard
                    // is read then, once.
                    copied = Clipboard.GetText();
                }
            }, "decrypt");

            // Only the last message is compared.
            Assert.Equal(message, Ui.Messages.Last());
            Assert.Equal(clipboard, copied);
            // The log must exist only in the successful case.
            Assert.Equal(firstUser == "maker", File.Exists(log));
        }

        [Fact]
        public void IniFileKeepsCommandListsAndCreatesAMissingFile()
        {
            // A fresh path, so the file does not exist yet.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            IniFile ini = new IniFile(path);
            // A missing file reads as "".
            Assert.Equal("", ini.Read("AUTOMATION", "APP"));
            // The value holds ; and #, which INI comments use, plus braces, and must come back
            // unchanged.
            ini.Write("AUTOMATION", "keys:{TAB};keys:{ENTER}#1", "APP");
            ini.Write("URL", "http://127.0.0.1/?a=b", "WEB");
            Assert.Equal("keys:{TAB};keys:{ENTER}#1", ini.Read("AUTOMATION", "APP"));
            Assert.Equal("http://127.0.0.1/?a=b", ini.Read("URL", "WEB"));
            // The section exists but the key does not, so "" is expected.
            Assert.Equal("", ini.Read("URL", "APP"));
        }

        [Fact]
        public void HelpWritesTheSupportedCommands()
        {
            string readme = Path.Combine(Environment.CurrentDirectory, "README.txt");
            File.Delete(readme);
            // "help" writes README.txt in the current folder.
            Ui.Run(null, "help");
            Assert.Contains("17. invokefile", File.ReadAllText(readme));
        }
    }
}
