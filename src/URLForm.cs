/*
 * Shows a small window that asks for one target value, a host for "app" mode or a URL for "web"
 * mode, and starts the configured launch with it. Program.format chooses which text box stays
 * visible on load and which branch the Execute click takes. In the click handler, each "field"
 * plus one following character in the shared Program templates (runasarguments, automation, url)
 * is replaced with the typed value, re-read from the INI file first when multipleAccess is "true".
 * The form then hides itself and hands over to Call.AppCall or Call.WebCall. Any exception is
 * logged to a daily file, optionally written to the event log, and the user may be logged off.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace genericsso
{
    public class URLForm : Form
    {
        private System.ComponentModel.IContainer components;

        #region Controls
        GroupBox gbNone;
        Button btnExecute;
        Label lblTargetURL;
        /// <summary>
        /// txtURL and txtIP sit at the same position, and their labels share a position too, so
        /// URLForm_Load must hide one pair or the two overlap.
        /// </summary>
        TextBox txtURL;
        TextBox txtIP;
        Label lblTargetIP;
        #endregion


        #region Initialise
        public URLForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Matches the mode without regard to case. If the format is neither "app" nor "web", both
        /// boxes stay visible and overlapped.
        /// </summary>
        private void URLForm_Load(object sender, EventArgs e)
        {
            if (string.Equals(Program.format, "app", StringComparison.OrdinalIgnoreCase))
            {
                txtURL.Hide();
                lblTargetURL.Hide();
            }
            else if (string.Equals(Program.format, "web", StringComparison.OrdinalIgnoreCase))
            {
                txtIP.Hide();
                lblTargetIP.Hide();
            }
        }
        #endregion


        #region CallCredProvider
        private void btnExecute_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one box is shown per mode, so this passes when the visible box has text. It
                // does not check that the text is in a usable form.
                if (!string.IsNullOrEmpty(txtIP.Text) || !string.IsNullOrEmpty(txtURL.Text))
                {
                    if (string.Equals(Program.format, "app", StringComparison.OrdinalIgnoreCase))
                    {
                        // This block runs when the template holds placeholders or is reloaded. If
                        // neither holds, the arguments pass to AppCall unchanged.
                        if (Program.runasarguments.Contains("field") || string.Equals(Program.multipleAccess, "true", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(Program.multipleAccess, "true", StringComparison.OrdinalIgnoreCase))
                            {
                                // Reloads the ARGUMENTS entry for Program.appName.
                                // Program.runasarguments has been overwritten by an earlier
                                // substitution, and its placeholders would otherwise be gone.
                                IniFile MyIniFileRun = new IniFile(Program.exeDir);
                                Program.runasarguments = MyIniFileRun.Read("ARGUMENTS", Program.appName);
                            }

                            if (Program.runasarguments.Contains("field"))
                            {
                                // Each pass replaces every copy of one token. For example, "-h
                                // field1 -u field2 -t field1" becomes "-h \0 -u \0 -t \0" after
                                // two passes. With the text "host01" it then ends as "-h host01 -u
                                // host01 -t host01".
                                while (Program.runasarguments.Contains("field"))
                                {
                                    int fieldIndex = Program.runasarguments.IndexOf("field");
                                    // The token is "field" plus exactly one character. A "field"
                                    // at the very end of the string makes Substring throw, and the
                                    // catch block below handles that.
                                    string fieldAppend = Program.runasarguments.Substring((fieldIndex + 5), 1);
                                    Program.runasarguments = Program.runasarguments.Replace("field" + fieldAppend, "\0");
                                }
                                // The target goes in after the loop, so that a target holding "field" is not taken for a field
                                Program.runasarguments = Program.runasarguments.Replace("\0", txtIP.Text);
                            }

                        }

                        // The same substitution is applied to the automation string, still using
                        // txtIP.Text as the value.
                        if (Program.automation.Contains("field") || string.Equals(Program.multipleAccess, "true", StringComparison.OrdinalIgnoreCase))
                        {
                           
                                if (string.Equals(Program.multipleAccess, "true", StringComparison.OrdinalIgnoreCase))
                                {
                                    IniFile MyIniFileRun = new IniFile(Program.exeDir);
                                    Program.automation = MyIniFileRun.Read("AUTOMATION", Program.appName);
                                }
                                if (Program.automation.Contains("field"))
                                {
                                    while (Program.automation.Contains("field"))
                                    {
                                        int fieldIndex = Program.automation.IndexOf("field");
                                        string fieldAppend = Program.automation.Substring((fieldIndex + 5), 1);
                                        Program.automation = Program.automation.Replace("field" + fieldAppend, "\0");
                                    }
                                    // The target goes in after the loop, so that a target holding "field" is not taken for a field
                                    Program.automation = Program.automation.Replace("\0", txtIP.Text);
                                }
                           
                        }

                        // The form is hidden, not closed, before control passes to the app launch.
                        this.Hide();
                        Call.AppCall();
                    }
                    else if (string.Equals(Program.format, "web", StringComparison.OrdinalIgnoreCase))
                    {
                        // A full URL typed by the user is opened as is, and the stored URL
                        // template is bypassed.
                        if (txtURL.Text.Contains("http://") || txtURL.Text.Contains("https://"))
                        {
                            this.Hide();
                            Call.WebCall(Program.browser, txtURL.Text, Program.automation);
                        }
                        else if (Program.url.Contains("field") || string.Equals(Program.multipleAccess, "true", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(Program.multipleAccess, "true", StringComparison.OrdinalIgnoreCase))
                            {
                                IniFile MyIniFileRun = new IniFile(Program.exeDir);
                                Program.url = MyIniFileRun.Read("URL", Program.appName);
                            }
                            int fieldIndex = Program.url.IndexOf("field");
                            string fieldAppend = Program.url.Substring((fieldIndex + 5), 1);
                            Program.url = Program.url.Replace("field" + fieldAppend, txtURL.Text);
                            this.Hide();
                            Call.WebCall(Program.browser, Program.url, Program.automation);
                        }
                        else
                        {
                            // Reached when the text has no scheme and the stored URL has no
                            // placeholder and is not reloaded.
                            MessageBox.Show("Inserted data is not in the correct format. Kindly input URL in correct format.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Kindly fill required data to proceed", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Appends to a log file named after today's date, such as Form-31012024.log for 31
                // January 2024.
                Extras.Logger("Error logged on " + System.DateTime.Now.ToString("H:mm:ss") + Environment.NewLine +
                               ex.Message + Environment.NewLine, "Form-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                // Only these three spellings turn on event logging. A mixed case such as "tRue"
                // does not.
                if (Program.eventlog == "true" || Program.eventlog == "True" || Program.eventlog == "TRUE")
                {
                    if (!EventLog.SourceExists("Form"))
                    {
                        // The source must be registered before WriteEntry can use it under this
                        // name.
                        EventLog.CreateEventSource("Form", "Enterprise Generic SSO");
                    }
                    EventLog.WriteEntry("Form", "Following Error Occurred : " + Environment.NewLine + Environment.NewLine + ex.ToString(), EventLogEntryType.Warning, 369);
                }

                // OK starts the Windows logoff program. Cancel leaves the form hidden or shown as
                // it was.
                if (MessageBox.Show("Process interrupted. Do you want to logoff and start again?", "Alert", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    Process proc = new Process();
                    proc.StartInfo.FileName = @"c:\windows\system32\logoff.exe";
                    proc.Start();
                }
            }
        }
        #endregion

        #region UIComp
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds both input pairs at the same spot and wires the Load and Click handlers. The
        /// window uses a fixed border with no maximise or minimise box and scales by DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbNone = new System.Windows.Forms.GroupBox();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.lblTargetIP = new System.Windows.Forms.Label();
            this.btnExecute = new System.Windows.Forms.Button();
            this.lblTargetURL = new System.Windows.Forms.Label();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.gbNone.SuspendLayout();
            this.SuspendLayout();

            this.gbNone.CausesValidation = false;
            this.gbNone.Controls.Add(this.txtIP);
            this.gbNone.Controls.Add(this.lblTargetIP);
            this.gbNone.Controls.Add(this.btnExecute);
            this.gbNone.Controls.Add(this.lblTargetURL);
            this.gbNone.Controls.Add(this.txtURL);
            this.gbNone.Location = new System.Drawing.Point(12, 1);
            this.gbNone.Name = "gbNone";
            this.gbNone.Size = new System.Drawing.Size(567, 118);
            this.gbNone.TabIndex = 0;
            this.gbNone.TabStop = false;

            this.txtIP.CausesValidation = false;
            this.txtIP.Location = new System.Drawing.Point(87, 34);
            this.txtIP.MaxLength = 500;
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(466, 23);
            this.txtIP.TabIndex = 1;

            this.lblTargetIP.AutoSize = true;
            this.lblTargetIP.CausesValidation = false;
            this.lblTargetIP.Location = new System.Drawing.Point(6, 37);
            this.lblTargetIP.Name = "lblTargetIP";
            this.lblTargetIP.Size = new System.Drawing.Size(54, 15);
            this.lblTargetIP.TabIndex = 3;
            this.lblTargetIP.Text = "Target IP";

            this.btnExecute.CausesValidation = false;
            this.btnExecute.Location = new System.Drawing.Point(230, 73);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(92, 34);
            this.btnExecute.TabIndex = 2;
            this.btnExecute.Text = "Execute";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);

            this.lblTargetURL.AutoSize = true;
            this.lblTargetURL.CausesValidation = false;
            this.lblTargetURL.Location = new System.Drawing.Point(6, 37);
            this.lblTargetURL.Name = "lblTargetURL";
            this.lblTargetURL.Size = new System.Drawing.Size(66, 15);
            this.lblTargetURL.TabIndex = 1;
            this.lblTargetURL.Text = "Target URL ";

            this.txtURL.CausesValidation = false;
            this.txtURL.Location = new System.Drawing.Point(87, 34);
            this.txtURL.MaxLength = 500;
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new System.Drawing.Size(466, 23);
            this.txtURL.TabIndex = 0;


            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(586, 127);
            this.Controls.Add(this.gbNone);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "URLForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PAM Automation Form";
            this.Load += new System.EventHandler(this.URLForm_Load);
            this.gbNone.ResumeLayout(false);
            this.gbNone.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }


}
