/*
 * Launches thick-client and target-form applications through Program.Main and checks the process
 * that starts. Each test writes one section whose PATH is a shell script from Ui.AppScript in a
 * fresh temporary folder. The script writes its arguments and folder to args.txt and shows a
 * window titled SSOAPP, which the automation checks and the test kills afterwards. Other tests run
 * the built program as a separate process, or query X11 to see whether the keyboard was left
 * grabbed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using genericsso;
using Xunit;

namespace GenericSSO.Tests
{
    public class LaunchTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and args.txt.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "sso-" + Guid.NewGuid().ToString("N"));

        private string Section(string name, string keys)
        {
            // Gives every key a launch reads; PROCESSNAME is xmessage because the script ends by
            // exec'ing into it, and keys adds ARGUMENTS, AUTOMATION and the like.
            return "[" + name + "]\nFORMAT=APP\nFORM=False\nMULTIPLEACCESS=False\nEVENTLOGS=False\nLOGOFF=False\nRUNAS.TRADITIONAL=False\nRUNAS.USER=alice\nRUNAS.PASSWORD=pw\nRUNAS.DOMAIN=CORP\nPATH=" + Ui.AppScript(work) + "\nWORKINGDIRECTORY=" + work + "\nPROCESSNAME=xmessage\n" + keys;
        }

        private string Args()
        {
            // The first line holds the echoed arguments and the next holds the working folder from
            // pwd.
            return File.ReadAllText(Path.Combine(work, "args.txt"));
        }

        [Fact]
        public void ThickClientStartsInItsFolderAndRunsItsAutomation()
        {
            // Waits for the window, blocks input, checks that the focused window is named SSOAPP,
            // then unblocks.
            Ui.WriteData(Section("CRM", "ARGUMENTS=-v --mode=test\nAUTOMATION=sleep:1500;blockinput:true;checkfname:SSOAPP;blockinput:false\n"));
            // The extra value after the section name is expected in Program.passedArray.
            Ui.Run(null, "CRM", "value1");
            // The window closes itself after 10 seconds; killing it ends the test sooner.
            Ui.Kill("SSOAPP");

            Assert.Equal(new[] { "CRM", "value1" }, Program.passedArray);
            Assert.Equal("xmessage", Program.relativeProcess);
            // For ARGUMENTS "-v --mode=test" the file holds that line, a newline, the work folder
            // and a newline, which shows the arguments passed unchanged and the folder set.
            Assert.Equal("-v --mode=test\n" + work + "\n", Args());
            // No message box means the name check matched.
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void CheckOnTheFocusedWindowWarnsWhenItIsAnother()
        {
            // checkfname asks for OTHER while the SSOAPP window has focus.
            Ui.WriteData(Section("CRM", "ARGUMENTS=\nAUTOMATION=sleep:1500;checkfname:OTHER\n"));
            Ui.Run(null, "CRM");
            Ui.Kill("SSOAPP");

            // The whole text, with both line breaks, must match.
            Assert.Equal(new[] { "Name element not found. Program will exit now." + Environment.NewLine + Environment.NewLine + "Please do not click anywhere when the automation is in process" }, Ui.Messages);
        }

        [Fact]
        public void TraditionalRunasStartsTheProgramThroughRunas()
        {
            // Mono checks this name in the current folder before it runs C:/Windows/System32/runas.exe there
            File.Copy(Path.Combine(Ui.Repo, "stubs", "runas"), Path.Combine(Environment.CurrentDirectory, @"C:\Windows\System32\runas.exe"), true);
            // RUNAS.TRADITIONAL=True sends the start through runas, here the copied script.
            Ui.WriteData(Section("CRM", "ARGUMENTS=viarunas\nAUTOMATION=\n").Replace("RUNAS.TRADITIONAL=False", "RUNAS.TRADITIONAL=True"));
            Ui.Run(null, "CRM");
            Ui.Kill("SSOAPP");

            // Only the argument line is checked.
            Assert.StartsWith("viarunas\n", Args());
        }

        /// <summary>
        /// These libX11 imports are used only by InputIsGivenBackWhenRunasFails.
        /// </summary>
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern int XGrabKeyboard(IntPtr display, IntPtr window, int ownerEvents, int pointerMode, int keyboardMode, IntPtr time);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        // The input blocked for runas is given back when runas cannot be started
        [Fact]
        public void InputIsGivenBackWhenRunasFails()
        {
            // With the file gone, runas cannot be started.
            File.Delete(Path.Combine(Environment.CurrentDirectory, @"C:\Windows\System32\runas.exe"));
            Ui.WriteData(Section("CRM", "ARGUMENTS=\nAUTOMATION=\n").Replace("RUNAS.TRADITIONAL=False", "RUNAS.TRADITIONAL=True"));
            Ui.Run(null, "CRM");

            // A null name opens the display named by DISPLAY.
            IntPtr display = XOpenDisplay(null);
            // Both modes 1 are GrabModeAsync and a time of 0 is CurrentTime; the result 0 is
            // GrabSuccess, which X gives only when no other client holds the keyboard.
            int grab = XGrabKeyboard(display, XDefaultRootWindow(display), 0, 1, 1, IntPtr.Zero);
            // Closing the connection also drops the grab just taken.
            XCloseDisplay(display);
            // Unblocks in every case, so a failed assertion does not leave input blocked for later
            // tests.
            Extras.NativeMethods.BlockInput(false);
            Assert.Equal(0, grab);
        }

        [Fact]
        public void TargetFormPutsTheTargetIpInPlaceOfTheField()
        {
            // FORM=True makes URLForm ask for a target, and field1 in ARGUMENTS is replaced by
            // what is typed.
            Ui.WriteData(Section("RDP", "ARGUMENTS=/v:field1 /f\nAUTOMATION=\n").Replace("FORM=False", "FORM=True"));
            Ui.Run(form =>
            {
                if (form is URLForm)
                {
                    Ui.Fill(form, "txtIP", "127.0.0.1");
                    Ui.Click(form, "btnExecute");
                }
            }, "RDP");
            Ui.Kill("SSOAPP");

            // "/v:field1 /f" with the typed address put in place of field1 must be the first line.
            Assert.StartsWith("/v:127.0.0.1 /f\n", Args());
        }

        // As a user starts it, so that the output of the logoff stand-in can be read
        [Fact]
        public void LogoffFollowsTheEndOfTheApplicationProcess()
        {
            // No AppScript here, so the folder is made directly.
            Directory.CreateDirectory(work);
            // A copy of sleep under its own name, so its process can be found by name.
            File.Copy("/bin/sleep", Path.Combine(work, "ssosleep"));
            // ARGUMENTS=3 keeps the process alive three seconds, and LOGOFF=True asks for a logoff
            // once it ends.
            Ui.WriteData("[SHORT]\nFORMAT=APP\nFORM=False\nLOGOFF=True\nPATH=" + work + "/ssosleep\nARGUMENTS=3\nWORKINGDIRECTORY=" + work + "\nPROCESSNAME=ssosleep\nAUTOMATION=sleep:100\n");
            // Run as a separate mono process, not through Ui.Run, so its standard output can be
            // read.
            Process run = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Ui.Dir, "GenericSSO.exe") + "\" SHORT") { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadToEnd comes before WaitForExit so a full pipe cannot stall the child.
            string output = run.StandardOutput.ReadToEnd();
            run.WaitForExit();

            Assert.Contains("is logged off", output);
            // No ssosleep may be left once the logoff text has appeared.
            Assert.Empty(Process.GetProcessesByName("ssosleep"));
        }

        [Fact]
        public void FinderLogsTheFocusedWindow()
        {
            // The Finder log name carries today's ddMMyyyy date.
            string log = Path.Combine(Environment.CurrentDirectory, "Finder-" + Ui.Today + ".log");
            File.Delete(log);
            // The xmessage window titled FinderTarget is expected to have focus when finder runs.
            Process target = Process.Start("xmessage", "-title FinderTarget target");
            Ui.Run(null, "finder");
            target.Kill();

            string text = File.ReadAllText(log);
            // Xmessage is the X class name of that window.
            Assert.Contains("Class Name = Xmessage", text);
            Assert.Contains("Name = FinderTarget", text);
        }
    }
}
