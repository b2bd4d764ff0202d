/*
 * Runs a scripted sequence of login steps against a Selenium-driven browser or against whichever
 * window has focus. The script is split into commands on ';' and each command into parts on ':'.
 * The first part picks the action, and the later parts carry locator kinds, locators and values.
 * Commands run strictly in order, with short fixed sleeps between them, and typed text comes from
 * the script, from EDEngine.decryptor or from Program.passedArray. After the last command the code
 * waits, may show URLForm and may log the user off, while any exception lands in one handler that
 * releases input blocking, logs the error and offers a logoff.
 */
using System;
using System.Diagnostics;
using System.Windows.Automation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using OpenQA.Selenium;

namespace genericsso {
	class SimilarFunc{
		/// <summary>
		/// Only the staticpassword, link, partial-link, button and field commands touch the driver,
		/// so a script of keys, sleep, msgbox and focus checks can run with the default null; a web
		/// command with a null driver throws and goes to the catch block.
		/// </summary>
		public static void similar(string sendkeys, IWebDriver driver = null) {
			try {
				// Commands run in script order, and a command whose first part matches nothing is
				// skipped silently. An empty script yields one empty command that matches nothing.
				// For example, "sleep:1000;keys:{TAB}" sleeps one second and then presses Tab.
				foreach (string key in sendkeys.Split(';')) {
					// Because values are split on every ':', no part can contain a colon; any text
					// after one becomes the next index. A command with too few parts throws
					// IndexOutOfRangeException, which aborts the rest of the script.
					string[] skey = key.Split(':');

					if (string.Equals(skey[0], "keys", StringComparison.OrdinalIgnoreCase)) {
						Thread.Sleep(200);
						// Only + ^ % ~ ( ) are wrapped in braces, so "a+b" is sent as "a{+}b" and
						// typed literally, while braces are left alone so SendKeys codes such as
						// {ENTER} or {TAB} still work here.
						SendKeys.Send(Regex.Replace(skey[1], @"[+^%~()]", "{$0}"));
					}
					else if (string.Equals(skey[0], "keyswait", StringComparison.OrdinalIgnoreCase)) {
						Thread.Sleep(200);
						// SendWait, unlike Send, blocks until the target application has processed
						// the keystrokes.
						SendKeys.SendWait(Regex.Replace(skey[1], @"[+^%~()]", "{$0}"));
					}
					else if (string.Equals(skey[0], "msgbox", StringComparison.OrdinalIgnoreCase)) {
						MessageBox.Show(skey[1], "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else if (string.Equals(skey[0], "sleep", StringComparison.OrdinalIgnoreCase)) {
						// skey[1] is in milliseconds; non-numeric text throws FormatException into
						// the catch block.
						Thread.Sleep(Convert.ToInt32(skey[1]));
					}
					else if (string.Equals(skey[0], "invokeFile", StringComparison.OrdinalIgnoreCase)) {
						// Format is invokeFile:OKCancel or YesNo:prompt:file:arguments; the
						// program starts only when the user confirms, and with UseShellExecute
						// false the file is run directly as an executable rather than opened
						// through a file association.
						if (string.Equals(skey[1], "OKCancel", StringComparison.OrdinalIgnoreCase)) {
							if (MessageBox.Show(skey[2], "Alert", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) {
								ProcessStartInfo pro = new ProcessStartInfo {
									FileName = skey[3],
									Arguments = skey[4],
									UseShellExecute = false
								};
								Process.Start(pro);
							}
						}
						else if (string.Equals(skey[1], "YesNo", StringComparison.OrdinalIgnoreCase)) {
							if (MessageBox.Show(skey[2], "Alert", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes){
								ProcessStartInfo pro = new ProcessStartInfo {
									FileName = skey[3],
									Arguments = skey[4],
									UseShellExecute = false
								};
								Process.Start(pro);
							}
						}
						else {
							MessageBox.Show("CONFIRMATION property is not configured properly. Kindly check & reconfigure it correctly to proceed.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (string.Equals(skey[0], "blockinput", StringComparison.OrdinalIgnoreCase)) {
						// Only the words true or false, in any case, are accepted, so
						// Convert.ToBoolean cannot throw here; BlockInput(true) stops user mouse
						// and keyboard input until a later blockinput:false or the catch block
						// releases it.
						if (string.Equals(skey[1], "true", StringComparison.OrdinalIgnoreCase) || string.Equals(skey[1], "false", StringComparison.OrdinalIgnoreCase)) {
							Extras.NativeMethods.BlockInput(Convert.ToBoolean(skey[1]));
						}
						else {
							MessageBox.Show("BLOCKINPUT property is not configured properly. Kindly check & reconfigure it correctly to proceed.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (string.Equals(skey[0], "bringtofront", StringComparison.OrdinalIgnoreCase)) {
						// Program.relativeProcess is the same process that the logoff step below
						// waits on.
						Extras.BringProcessToFront(Program.relativeProcess);
					}
					else if (string.Equals(skey[0], "staticpassword", StringComparison.OrdinalIgnoreCase)) {
						Thread.Sleep(200);
						// Format is staticpassword:value:locatorKind:locator, and the value passes
						// through EDEngine.decryptor before use. A locator kind not listed below
						// falls through with no message and nothing typed.
						string password = EDEngine.decryptor(skey[1]);

						if (string.Equals(skey[2], "id", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							// The element is cleared and then looked up again before typing, with
							// a 100 ms pause between.
							driver.FindElement(By.Id(skey[3])).Clear();
							Thread.Sleep(100);
							driver.FindElement(By.Id(skey[3])).SendKeys(password);
						}
						else if (string.Equals(skey[2], "name", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.Name(skey[3])).Clear();
							Thread.Sleep(100);
							driver.FindElement(By.Name(skey[3])).SendKeys(password);
						}
						else if (string.Equals(skey[2], "classname", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.ClassName(skey[3])).Clear();
							Thread.Sleep(100);
							driver.FindElement(By.ClassName(skey[3])).SendKeys(password);
						}
						else if (string.Equals(skey[2], "tagname", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.TagName(skey[3])).Clear();
							Thread.Sleep(100);
							driver.FindElement(By.TagName(skey[3])).SendKeys(password);
						}
						else if (String.Compare(skey[2], "xpath", StringComparison.OrdinalIgnoreCase) == 0) {
							Thread.Sleep(200);
							driver.FindElement(By.XPath(skey[3])).Clear();
							Thread.Sleep(100);
							driver.FindElement(By.XPath(skey[3])).SendKeys(password);
						}
						else if (string.Equals(skey[2], "send", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							// Unlike the keys command, braces are escaped too, so every character
							// is typed literally; "p{a}" becomes "p{{}a{}}".
							password = Regex.Replace(password, @"[+^%~(){}]", "{$0}");
							SendKeys.Send(password);
						}
						else if (string.Equals(skey[2], "sendwait", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							password = Regex.Replace(password, @"[+^%~(){}]", "{$0}");
							SendKeys.SendWait(password);
						}
					}
					else if (string.Equals(skey[0], "link", StringComparison.OrdinalIgnoreCase)) {
						// FindElement throws if no link matches, so a missing link aborts the
						// script rather than being skipped, while a link that is found but
						// disabled is skipped.
						if (driver.FindElement(By.LinkText(skey[1])).Enabled) {
							Thread.Sleep(200);
							driver.FindElement(By.LinkText(skey[1])).Click();
						}
					}
					else if (string.Equals(skey[0], "partial-link", StringComparison.OrdinalIgnoreCase)) {
						if (driver.FindElement(By.PartialLinkText(skey[1])).Enabled) {
							Thread.Sleep(200);
							driver.FindElement(By.PartialLinkText(skey[1])).Click();
						}
					}
					else if (string.Equals(skey[0], "button", StringComparison.OrdinalIgnoreCase)) {
						if (string.Equals(skey[1], "id", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.Id(skey[2])).Click();
						}
						else if (string.Equals(skey[1], "name", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.Name(skey[2])).Click();
						}
						else if (string.Equals(skey[1], "classname", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.ClassName(skey[2])).Click();
						}
						else if (string.Equals(skey[1], "tagname", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.TagName(skey[2])).Click();
						}
						else if (string.Equals(skey[1], "xpath", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.XPath(skey[2])).Click();
						}
						else {
							MessageBox.Show("BUTTON property is not configured properly. Kindly check & reconfigure it correctly to proceed.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (skey[0].Contains("FIELD") || skey[0].Contains("Field") || skey[0].Contains("field")) {
						// The character at index 5 is the field number, so "field3" reads "3" and
						// uses Program.passedArray[3]; only that one character is read, and the
						// match on FIELD, Field or field is by Contains rather than by equality.
						string fno = skey[0].Substring(5, 1);

						if (string.Equals(skey[1], "id", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.Id(skey[2])).Clear();
							// passedArray is read after the clear, and an index past its end
							// throws into the catch block.
							string txt = Program.passedArray[Convert.ToInt32(fno)];
							Thread.Sleep(100);
							driver.FindElement(By.Id(skey[2])).SendKeys(txt);
						}
						else if (string.Equals(skey[1], "name", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.Name(skey[2])).Clear();
							string txt = Program.passedArray[Convert.ToInt32(fno)];
							Thread.Sleep(100);
							driver.FindElement(By.Name(skey[2])).SendKeys(txt);
						}
						else if (string.Equals(skey[1], "classname", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.ClassName(skey[2])).Clear();
							string txt = Program.passedArray[Convert.ToInt32(fno)];
							Thread.Sleep(100);
							driver.FindElement(By.ClassName(skey[2])).SendKeys(txt);
						}
						else if (string.Equals(skey[1], "tagname", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							driver.FindElement(By.TagName(skey[2])).Clear();
							string txt = Program.passedArray[Convert.ToInt32(fno)];
							Thread.Sleep(100);
							driver.FindElement(By.TagName(skey[2])).SendKeys(txt);
						}
						else if (String.Compare(skey[1], "xpath", StringComparison.OrdinalIgnoreCase) == 0) {
							Thread.Sleep(200);
							driver.FindElement(By.XPath(skey[2])).Clear();
							string txt = Program.passedArray[Convert.ToInt32(fno)];
							Thread.Sleep(100);
							driver.FindElement(By.XPath(skey[2])).SendKeys(txt);
						}
						else if (string.Equals(skey[1], "send", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							// Same full escaping as the password send path, braces included.
							SendKeys.Send(Regex.Replace(Program.passedArray[Convert.ToInt32(fno)], @"[+^%~(){}]", "{$0}"));
						}
						else if (string.Equals(skey[1], "sendwait", StringComparison.OrdinalIgnoreCase)) {
							Thread.Sleep(200);
							SendKeys.SendWait(Regex.Replace(Program.passedArray[Convert.ToInt32(fno)], @"[+^%~(){}]", "{$0}"));
						}
						else {
							MessageBox.Show("FIELD property is not configured properly. Kindly check & reconfigure it correctly to proceed.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (string.Equals(skey[0], "checkfname", StringComparison.OrdinalIgnoreCase)) {
						// Compares the focused element's UI Automation Name exactly, with case,
						// against skey[1]; on a mismatch it shows the message and then moves on to
						// the next command.
						if (AutomationElement.FocusedElement.Current.Name != skey[1]) {
							MessageBox.Show("Name element not found. Program will exit now." + Environment.NewLine + Environment.NewLine + "Please do not click anywhere when the automation is in process", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (string.Equals(skey[0], "checkfcname", StringComparison.OrdinalIgnoreCase)) {
						if (AutomationElement.FocusedElement.Current.ClassName != skey[1]) {
							MessageBox.Show("Classname element not found. Program will exit now." + Environment.NewLine + Environment.NewLine + "Please do not click anywhere when the automation is in process", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (string.Equals(skey[0], "checkfaid", StringComparison.OrdinalIgnoreCase)) {
						if (AutomationElement.FocusedElement.Current.AutomationId != skey[1]) {
							MessageBox.Show("Automation ID element not found. Program will exit now." + Environment.NewLine + Environment.NewLine + "Please do not click anywhere when the automation is in process", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (string.Equals(skey[0], "checkffid", StringComparison.OrdinalIgnoreCase)) {
						if (AutomationElement.FocusedElement.Current.FrameworkId != skey[1]) {
							MessageBox.Show("Framework ID element not found. Program will exit now." + Environment.NewLine + Environment.NewLine + "Please do not click anywhere when the automation is in process", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					else if (string.Equals(skey[0], "while", StringComparison.OrdinalIgnoreCase)) {
						if (string.Equals(skey[1], "checkfname", StringComparison.OrdinalIgnoreCase)) {
							// Format is while:checkKind:expected; the loop polls the focused
							// element every 500 ms with no timeout, so the script stalls until
							// focus lands on an element whose Name equals skey[2].
							while (AutomationElement.FocusedElement.Current.Name != skey[2]) {
								Thread.Sleep(500);
							}
						}
						else if (string.Equals(skey[1], "checkfcname", StringComparison.OrdinalIgnoreCase)) {
							while (AutomationElement.FocusedElement.Current.ClassName != skey[2]) {
								Thread.Sleep(500);
							}
						}
						else if (string.Equals(skey[1], "checkfaid", StringComparison.OrdinalIgnoreCase)) {
							while (AutomationElement.FocusedElement.Current.AutomationId != skey[2]) {
								Thread.Sleep(500);
							}
						}
						else if (string.Equals(skey[1], "checkffid", StringComparison.OrdinalIgnoreCase)) {
							while (AutomationElement.FocusedElement.Current.FrameworkId != skey[2]) {
								Thread.Sleep(500);
							}
						}
						else {
							// An unknown check kind only shows this message; nothing is waited for
							// and the next command runs.
							MessageBox.Show("WHILE not configured properly. Kindly check & reconfigure it correctly to proceed.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}

				// Fixed five-second pause after the last command, before the optional form and
				// logoff.
				Thread.Sleep(5000);

				// Both settings must be the string true, compared without case; ShowDialog blocks
				// until URLForm closes.
				if (string.Equals(Program.multipleAccess, "true", StringComparison.OrdinalIgnoreCase) && string.Equals(Program.form, "true", StringComparison.OrdinalIgnoreCase)) {
					URLForm urlForm = new URLForm();
					urlForm.ShowDialog();
				}

				if (string.Equals(Program.logoff, "true", StringComparison.OrdinalIgnoreCase)) {
					// Spins without sleeping until Program.relativeProcess is no longer running,
					// then waits 500 ms and runs the Windows logoff program to end the session.
					do {} while (Extras.IsProcessRunning(Program.relativeProcess));
					Thread.Sleep(500);
					ProcessStartInfo pro = new ProcessStartInfo {
						FileName = @"c:\windows\system32\logoff.exe"
					};
					Process.Start(pro);
				}
			}

			catch (Exception ex) {
				// Releases any block set by a blockinput:true command, so the user is not left
				// without mouse and keyboard after a failure.
				Extras.NativeMethods.BlockInput(false);

				// Only the exception message goes to the text log, one file per day named from
				// today's date; the full ex.ToString() goes to the event log below.
				Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "Func-" + DateTime.Today.ToString("ddMMyyyy") + ".log");

				// EventLogging:
				if (string.Equals(Program.eventlog, "true", StringComparison.OrdinalIgnoreCase)) {
					// Creating an event source needs administrative rights; the first time, the
					// source Function is registered under the Enterprise Generic SSO log.
					if (!EventLog.SourceExists("Function")) {
						EventLog.CreateEventSource("Function", "Enterprise Generic SSO");
					}
					EventLog.WriteEntry("Function", "Following Error Occurred : " + Environment.NewLine + ex.ToString(), EventLogEntryType.Warning, 369);
				}
				// OK starts logoff.exe, while Cancel leaves the session as it is and the method
				// returns.
				if (MessageBox.Show("Process interrupted. Do you want to logoff and start again?", "Alert", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) {
					ProcessStartInfo pro = new ProcessStartInfo {
						FileName = @"c:\windows\system32\logoff.exe"
					};
					Process.Start(pro);
				}
			}
		}
	}
}
