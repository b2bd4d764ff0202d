using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Threading;
using OpenQA.Selenium.IE;
using OpenQA.Selenium;
using System.Reflection;
using System.IO;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Edge;
using System.Text.RegularExpressions;

namespace genericsso
{
    class Call
    {
        // This method can be used for both MODULAR and NON-MODULAR applications.
        public static void AppCall()
        {
            try
            {
                // Any value other than "true" in any letter case, including null, takes the
                // credential-based start in the else branch.
                if (String.Equals(Program.runastraditional, "true", StringComparison.OrdinalIgnoreCase))
                {
                    // Blocks input from MOUSE and KEYBOARD for the period execution. E.g RUN AS. Ref: https://www.pinvoke.net/
                    Extras.NativeMethods.BlockInput(true);

                    // Mouse and keyboard stay blocked from here until the password is typed, so a
                    // user click cannot move focus away from the runas prompt.
                    ProcessStartInfo start = new ProcessStartInfo();
                    start.FileName = @"C:\Windows\System32\runas.exe";

                    // Setting as false to leverage "RedirectStandardInput" function/method below.
                    start.UseShellExecute = false;
                    
                    // Specifying "runas" arguments.
                    if (!string.IsNullOrEmpty(Program.runasarguments))
                    {
                        start.Arguments = @"/user:" + Program.runasuser + " \"" + Program.runasfilename + " " + Program.runasarguments + "\"";
                    }
                    else
                    {
                        start.Arguments = @"/user:" + Program.runasuser + " \"" + Program.runasfilename + "\"";
                    }
                    
                    // Start the process with the info
                    Process.Start(start);
                    // The wait is fixed. If the prompt appears later than four seconds, the focus
                    // check below fails and the alert is shown instead of typing the password.
                    Thread.Sleep(4000); // Wait until password prompt is generated for "runas".
                    
                    // Passing password only if input cursor is shown in runas executable.
                    if(System.Windows.Automation.AutomationElement.FocusedElement.Current.AutomationId == "Text Area")
                    {
                        // Regex is used to handle complex passwords that cause SendKeys issues
                        SendKeys.SendWait(Regex.Replace(Program.runaspassword, @"[+^%~(){}]", "{$0}"));
                        // The regex wraps every SendKeys control character in braces so it is
                        // typed literally. For example, p+a%s becomes p{+}a{%}s. The pause lets
                        // the password keystrokes reach the prompt before ENTER is sent.
                        Thread.Sleep(1000);
                        SendKeys.SendWait("{ENTER}");
                        // This gives runas time to take the password before input is unblocked
                        // below.
                        Thread.Sleep(1000);
                    }
                    else
                    {
                        // Unblocking the mouse and keyboard.
                        Extras.NativeMethods.BlockInput(false);
                        MessageBox.Show(@"Password automation failed as the desired runas application is either not running or not focused.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // Unblocking the mouse and keyboard.
                    Extras.NativeMethods.BlockInput(false);
                }
                else
                {
                    // Added UserName, Domain and Password in PasswordInClearText to help automatically set logons for ThickClients. End result = QA/DV Env specific runas credentials will be processed and populated for respective runas function".
                    Process.Start(new ProcessStartInfo
                    {
                        UserName = Program.runasuser,
                        Domain = Program.runasdomain,
                        PasswordInClearText = Program.runaspassword,
                        FileName = Program.runasfilename,
                        Arguments = Program.runasarguments,
                        UseShellExecute = false,
                        WorkingDirectory = Program.workingdirectory
                    });
                    // Setting UserName needs UseShellExecute false. Unlike the runas path, this
                    // start uses Program.runasdomain and Program.workingdirectory. The two-second
                    // pause gives the process time to open before pop-ups are handled.
                    Thread.Sleep(2000);
                }

                // Call function to identify and handle similar objects/elements on desktops e.g. pop-ups
                SimilarFunc.similar(Program.automation, null);

            }
            catch (Exception ex)
            {
                // This unblocks input first, so an exception raised after BlockInput(true) does
                // not leave the desktop locked.
                Extras.NativeMethods.BlockInput(false);

                // Comment this line if you don't want logs
                Extras.Logger(@"Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "Call-" + DateTime.Today.ToString("ddMMyyyy") + ".log");


                // The comparison ignores case because the Configurator stores "True" or "False".
                // The source is registered under the "Enterprise Generic SSO" log; an unregistered
                // source would otherwise have its entries written to the Application log. Event id
                // 369 is shared with the other handlers in this program.
                if (String.Equals(Program.eventlog, "true", StringComparison.OrdinalIgnoreCase))
                {
                    if (!EventLog.SourceExists("Local Machine"))
                    {
                        EventLog.CreateEventSource("Local Machine", "Enterprise Generic SSO");
                    }
                    EventLog.WriteEntry("Local Machine", "Following Error Occurred : " + Environment.NewLine + ex.ToString(), EventLogEntryType.Warning, 369);
                }
            }
        }


        /// <summary>
        /// The browser name is matched ignoring case. automation may be null and is passed on to
        /// SimilarFunc.similar unchanged.
        /// </summary>
        public static void WebCall(String browser, String url, String automation = null)
        {
            try
            {
                // Doing browser check first
                if (String.Equals(browser, "ie", StringComparison.OrdinalIgnoreCase))
                {
                    // Enable/Disable unwanted logs
                    var service = InternetExplorerDriverService.CreateDefaultService(Program.driverPath);
                    // The log name uses hyphens because colons are not allowed in file names. At
                    // 9:05:07 the file is IEOutput9-05-07.Log in Program.exeDir.
                    service.HideCommandPromptWindow = true;
                    // 'IEOutput<DateTime>.Log file' will talk about initialization of any driver present at 'driverPath'.
                    if (String.Equals(Program.debug, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        service.LogFile = Program.exeDir + "\\IEOutput" + DateTime.Now.ToString("H-mm-ss") + ".Log";
                        service.LoggingLevel = InternetExplorerDriverLogLevel.Trace;
                    }

                    // The IE driver refuses to start when protected mode differs between zones or
                    // zoom is not 100%; these two flags let it start anyway. Alerts are accepted
                    // automatically. The driver below gets a five-minute command timeout.
                    InternetExplorerOptions options = new InternetExplorerOptions
                    {
                        IntroduceInstabilityByIgnoringProtectedModeSettings = true,
                        UnhandledPromptBehavior = UnhandledPromptBehavior.Accept,
                        IgnoreZoomLevel = true
                    };

                    // Required by Selenium to start and stop IE driver
                    IWebDriver driver = new InternetExplorerDriver(service, options, TimeSpan.FromMinutes(5));

                    // The driver is handed to SimilarFunc.similar and not quit here, so the
                    // browser window stays open after this method returns.
                    driver.Navigate().GoToUrl(url);
                    driver.Manage().Window.Maximize();
                    Thread.Sleep(2000);
                
                    // Call function to identify and handle similar objects/elements on desktops e.g. pop-ups
                    SimilarFunc.similar(automation, driver);
                }
                else if (String.Equals(browser, "chrome", StringComparison.OrdinalIgnoreCase))
                {
                    var service = ChromeDriverService.CreateDefaultService(Program.driverPath);
                    service.HideCommandPromptWindow = true;
                    // 'ChromeOutput<DateTime>.Log file' will talk about initialization of any driver present at 'driverPath'.
                    if (String.Equals(Program.debug, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        // The file name pattern is the same as for IE, for example
                        // ChromeOutput9-05-07.Log.
                        service.LogPath = Program.exeDir + "\\ChromeOutput" + DateTime.Now.ToString("H-mm-ss") + ".Log";
                    }

                    ChromeOptions options = new ChromeOptions();
                    options.AcceptInsecureCertificates = false;
                    options.UnhandledPromptBehavior = UnhandledPromptBehavior.Accept;
                    options.SetLoggingPreference(LogType.Driver, LogLevel.All);

                    
                    // Required by Selenium to start and stop Chrome driver
                    IWebDriver driver = new ChromeDriver(service, options, TimeSpan.FromMinutes(5));

                    driver.Navigate().GoToUrl(url);
                    driver.Manage().Window.Maximize();
                    Thread.Sleep(2000);

                    // Call function to identify and handle similar objects/elements on desktops e.g. pop-ups
                    SimilarFunc.similar(automation, driver);
                }
                else if (String.Equals(browser, "firefox", StringComparison.OrdinalIgnoreCase))
                {
                    var service = FirefoxDriverService.CreateDefaultService(Program.driverPath);
                    service.HideCommandPromptWindow = true;

                    if (String.Equals(Program.debug, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        // For Firefox only the log level is raised; no log file path is set.
                        service.LogLevel = FirefoxDriverLogLevel.Trace;
                    }

                    FirefoxOptions options = new FirefoxOptions();
                    options.AcceptInsecureCertificates = false;
                    options.UnhandledPromptBehavior = UnhandledPromptBehavior.Accept;
                    options.SetLoggingPreference(LogType.Driver, LogLevel.All);

                    // Required by Selenium to start and stop Firefox driver
                    IWebDriver driver = new FirefoxDriver(service, options, TimeSpan.FromMinutes(5));

                    driver.Navigate().GoToUrl(url);
                    driver.Manage().Window.Maximize();
                    Thread.Sleep(2000);

                    // Call function to identify and handle similar objects/elements on desktops e.g. pop-ups
                    SimilarFunc.similar(automation, driver);
                }
                else if (String.Equals(browser, "edge", StringComparison.OrdinalIgnoreCase))
                {
                    // Configure the directory containing driver
                    string MyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // This changes the current directory for the whole process, so later relative
                    // paths resolve against the assembly folder. The Edge log is written here
                    // rather than to Program.exeDir.
                    Directory.SetCurrentDirectory(MyDir);

                    // Service is told to look for the specific driver 'msedgedriver.exe'.
                    var service = EdgeDriverService.CreateDefaultService(Program.driverPath, "msedgedriver.exe");
                    service.HideCommandPromptWindow = true;


                    if (String.Equals(Program.debug, "true", StringComparison.OrdinalIgnoreCase))
                    {
                        service.LogPath = MyDir + "\\EdgeOutput" + DateTime.Now.ToString("H-mm-ss") + ".Log";
                    }

                    EdgeOptions options = new EdgeOptions();
                    options.AcceptInsecureCertificates = false;
                    options.UnhandledPromptBehavior = UnhandledPromptBehavior.Accept;
                    options.SetLoggingPreference(LogType.Driver, LogLevel.All);

                    // Required by Selenium to start and stop Edge driver
                    IWebDriver driver = new EdgeDriver(service, options, TimeSpan.FromMinutes(5));

                    driver.Navigate().GoToUrl(url);
                    driver.Manage().Window.Maximize();
                    Thread.Sleep(2000);

                    // Call function to identify and handle similar objects/elements on desktops e.g. pop-ups
                    SimilarFunc.similar(automation, driver);
                }
                else
                {
                    // This is reached for any other browser value, including null or empty.
                    MessageBox.Show("Options are not mentioned correctly in 'data.ini' file", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Comment this line if you don't want logs
                Extras.Logger(@"Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "Call-" + DateTime.Today.ToString("ddMMyyyy") + ".log");

                if (String.Equals(Program.eventlog, "true", StringComparison.OrdinalIgnoreCase))
                {
                    if (!EventLog.SourceExists("Call"))
                    {
                        EventLog.CreateEventSource("Call", "Enterprise Generic SSO");
                    }
                    EventLog.WriteEntry("Call", "Following Error Occurred : " + Environment.NewLine + ex.ToString(), EventLogEntryType.Warning, 369);
                }

                // Choosing OK runs logoff.exe, which ends the whole Windows session, not just this
                // program.
                if (System.Windows.Forms.MessageBox.Show("Process interrupted. Do you want to logoff and start again?", "Alert", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.OK)
                {
                    Process.Start(new ProcessStartInfo { FileName = @"c:\windows\system32\logoff.exe" });
                }

            }
        }
    }
}
