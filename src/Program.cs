/*
 * Main restores data.ini from data.encrypt beside the assembly and dispatches on the first
 * argument: to the configurator, the encrypt or decrypt dialogs, the title finder, the help text,
 * or Launch for any other value. Launch copies the keys of the data.ini section named by that
 * argument into the shared static fields before it opens URLForm or calls Call.WebCall or
 * Call.AppCall. Any exception is only logged. The finally block re-encrypts data.ini and deletes
 * it, so the plain file exists only while one run lasts.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace genericsso
{
    public static class Program
    {
        // Values shared by the Configurator, the launchers and the automation
        public static string appName;
        public static string application;
        public static string format;
        public static string form;
        public static string eventlog;
        public static string multipleAccess;
        public static string logoff;
        public static string delete;
        public static string driverPath;
        public static string debug;
        public static string browser;
        public static string url;
        public static string automation;
        public static string relativeProcess;
        public static string runastraditional;
        public static string runasuser;
        public static string runaspassword;
        public static string runasdomain;
        public static string runasfilename;
        public static string runasarguments;
        public static string workingdirectory;
        public static string exeDir;
        public static string currentDir;
        public static string[] passedArray;

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Despite its name, exeDir holds the full path of data.ini in the assembly's folder,
            // not a folder.
            exeDir = Path.Combine(currentDir, "data.ini");
            string encrypted = currentDir + "\\data.encrypt";

            // The data file rests encrypted; it is readable only while a job runs
            if (File.Exists(encrypted))
            {
                // Decrypting overwrites any data.ini that is already there.
                FileEncryptor.DecryptFile(encrypted, exeDir);
            }

            try
            {
                // With no arguments the mode is "", so the configurator opens. The checks are
                // case-sensitive: "Encrypt" matches no mode, so Launch treats it as a section
                // name, and "notepad" reads the section [notepad].
                string mode = args.Length > 0 ? args[0] : "";
                if (mode == "")
                {
                    new Configurator().ShowDialog();
                }
                else if (mode == "encrypt")
                {
                    new EDEngine().ShowDialog();
                }
                else if (mode == "decrypt")
                {
                    new DecryptorAuth().ShowDialog();
                }
                else if (mode == "finder")
                {
                    TitleFinder.title();
                }
                else if (mode == "help")
                {
                    README.help();
                }
                else
                {
                    Launch(args);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, without a stack trace. The name is relative, so the
                // log lands in the process's working directory, which need not be the assembly
                // folder. It has one file per day, named from day, month and four-digit year.
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "Program-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
            }
            finally
            {
                // Runs after logging too. If data.ini exists but data.encrypt did not, for example
                // after the configurator first writes it, the file is encrypted here. If
                // EncryptFile throws, the exception leaves Main and data.ini is not deleted.
                if (File.Exists(exeDir))
                {
                    FileEncryptor.EncryptFile(exeDir, encrypted);
                    File.Delete(exeDir);
                }
            }
        }

        // Launches the application configured in the data.ini section named by the first argument
        private static void Launch(string[] args)
        {
            // Keeps every argument, including any after the section name.
            passedArray = args;
            appName = args[0];

            // Read gives "" for a missing file, section or key, so an unknown section leaves every
            // field empty and ends in Call.AppCall.
            IniFile myIni = new IniFile(exeDir);
            format = myIni.Read("FORMAT", appName);
            form = myIni.Read("FORM", appName);
            multipleAccess = myIni.Read("MULTIPLEACCESS", appName);
            eventlog = myIni.Read("EVENTLOGS", appName);
            delete = myIni.Read("DELETE", appName);
            logoff = myIni.Read("LOGOFF", appName);
            relativeProcess = myIni.Read("PROCESSNAME", appName);
            automation = myIni.Read("AUTOMATION", appName);
            runasfilename = myIni.Read("PATH", appName);
            runasarguments = myIni.Read("ARGUMENTS", appName);
            workingdirectory = myIni.Read("WORKINGDIRECTORY", appName);
            runastraditional = myIni.Read("RUNAS.TRADITIONAL", appName);
            runasuser = myIni.Read("RUNAS.USER", appName);
            runaspassword = myIni.Read("RUNAS.PASSWORD", appName);
            runasdomain = myIni.Read("RUNAS.DOMAIN", appName);
            driverPath = myIni.Read("DRIVERPATH", appName);
            debug = myIni.Read("DEBUG", appName);
            browser = myIni.Read("BROWSER", appName);
            url = myIni.Read("URL", appName);

            // FORM wins over FORMAT, and both checks ignore case: FORM=True opens URLForm even
            // when FORMAT=web.
            if (string.Equals(form, "true", StringComparison.OrdinalIgnoreCase))
            {
                new URLForm().ShowDialog();
            }
            else if (string.Equals(format, "web", StringComparison.OrdinalIgnoreCase))
            {
                Call.WebCall(browser, url, automation);
            }
            else
            {
                // Reached for any other FORMAT, including an empty one.
                Call.AppCall();
            }
        }
    }
}
