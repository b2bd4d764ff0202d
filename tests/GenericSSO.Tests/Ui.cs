/*
 * Runs Program.Main on its own STA thread and answers each form it shows, as a user would. A
 * WinForms timer on that thread looks for newly visible forms every 300 ms and queues Answer for
 * each one once. Answer records message box text in Messages, calls the test's callback and
 * cancels a message box the callback left open. WriteData and ReadData keep the data file
 * encrypted around each run. Test parallelism is off because all tests share these static fields,
 * the data file and the X display.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using genericsso;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GenericSSO.Tests
{
    // Starts GenericSSO as Program does and answers its forms as a user would
    internal static class Ui
    {
        /// <summary>
        /// The folder of the program's assembly, where the data files live.
        /// </summary>
        public static readonly string Dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        /// <summary>
        /// Five levels up from the build folder to the repository root, where the stubs folder is.
        /// </summary>
        public static readonly string Repo = Path.GetFullPath(Path.Combine(Dir, "..", "..", "..", "..", ".."));
        public static readonly string DataFile = Path.Combine(Dir, "data.ini");
        /// <summary>
        /// The encrypted file that WriteData makes and ReadData decrypts.
        /// </summary>
        public static readonly string Encrypted = Dir + "\\data.encrypt";
        /// <summary>
        /// ddMMyyyy, the date format the tests expect in log and output file names.
        /// </summary>
        public static readonly string Today = DateTime.Today.ToString("ddMMyyyy");

        // The text of every message box of the last run
        public static readonly List<string> Messages = new List<string>();

        // The data file as it rests between runs: encrypted
        public static void WriteData(string text)
        {
            // Plain text is encrypted and the plain file removed, so a run sees only the encrypted
            // form.
            File.WriteAllText(DataFile, text);
            FileEncryptor.EncryptFile(DataFile, Encrypted);
            File.Delete(DataFile);
        }

        // The data file as it rests after a run, decrypted into a copy
        public static IniFile ReadData()
        {
            // Decrypted into a temporary copy, so reading leaves the encrypted file as the run
            // left it.
            string copy = Path.GetTempFileName();
            FileEncryptor.DecryptFile(Encrypted, copy);
            return new IniFile(copy);
        }

        // Runs Program.Main on a UI thread; each form shown goes once to answer, message boxes are then cancelled
        public static void Run(Action<Form> answer, params string[] args)
        {
            // Messages holds only this run's boxes.
            Messages.Clear();
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // seen.Add returns true only the first time, so a form stays answered once even if
                // it is visible for many ticks.
                HashSet<Form> seen = new HashSet<Form>();
                // This Timer ticks on the thread that made it, and only while a message loop runs
                // there, which the program's forms and dialogs provide.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    // ToList comes first because answering can open and close forms, which changes
                    // OpenForms.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && seen.Add(f)).ToList())
                    {
                        // BeginInvoke runs the answer after the tick returns, so a modal dialog
                        // the answer opens does not hold the timer handler.
                        form.BeginInvoke(new Action(() => Answer(form, answer)));
                    }
                };
                timer.Start();
                try
                {
                    Program.Main(args);
                }
                catch (Exception ex)
                {
                    // Kept so the test thread can fail on it, since an exception cannot cross
                    // threads by itself.
                    error = ex;
                }
                timer.Dispose();
            });
            // WinForms and the clipboard need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Three minutes bound a run whose forms are never closed.
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "the job did not end");
            Assert.Null(error);
        }

        private static void Answer(Form form, Action<Form> answer)
        {
            // A form with the private field msgbox_text is treated as a message box.
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (text != null)
            {
                Messages.Add((string)text.GetValue(form));
            }
            // The callback gets message boxes too, and may close them itself.
            answer?.Invoke(form);
            if (text != null && form.Visible)
            {
                // Setting DialogResult closes a modal box, so any box still shown is cancelled.
                form.DialogResult = DialogResult.Cancel;
            }
        }

        public static Control Find(Form form, string name)
        {
            // Single throws when the name matches no control or more than one.
            return form.Controls.Find(name, true).Single();
        }

        public static void Fill(Form form, params string[] namesAndTexts)
        {
            // Pairs of control name and text; an odd count throws on the last name.
            for (int i = 0; i < namesAndTexts.Length; i += 2)
            {
                // For a combo box, setting Text sets the shown entry.
                Find(form, namesAndTexts[i]).Text = namesAndTexts[i + 1];
            }
        }

        public static void Click(Form form, string name)
        {
            ((Button)Find(form, name)).PerformClick();
        }

        // A program for the launches: records its arguments and folder, then shows a window titled SSOAPP
        public static string AppScript(string work)
        {
            Directory.CreateDirectory(work);
            string script = Path.Combine(work, "app.sh");
            // echo "$@" writes all arguments on one line and pwd adds the folder; exec replaces
            // the shell with an xmessage titled SSOAPP that closes after 10 seconds.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > " + work + "/args.txt\npwd >> " + work + "/args.txt\nexec xmessage -title SSOAPP -timeout 10 launched\n");
            // Waits for chmod, so the script is executable before it is returned.
            Process.Start("chmod", "+x " + script).WaitForExit();
            return script;
        }

        public static void Kill(string pattern)
        {
            // -f matches anywhere in the full command line, so a window title or a path fragment
            // is enough.
            Process.Start("pkill", "-f " + pattern).WaitForExit();
        }
    }
}
