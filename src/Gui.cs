/*
 * A Windows Forms dialog that gathers single sign-on settings for one application, either a new
 * entry typed in txtEntry or an existing one chosen from the section names of the ini file at
 * Program.exeDir. Picking "Existing" fills cbAppName from those sections, and picking a name there
 * loads that section's general fields. Submit checks the fields, copies them into Program's static
 * fields, hides this form and opens ThinClient for WEB or ThickClient otherwise as a modal dialog.
 * For an existing entry, that dialog is prefilled from the same ini section.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IniParser;
using IniParser.Model;
using System.Collections.Generic;

namespace genericsso
{
    /// <summary>
    /// Main settings form; its outcome goes into Program's static fields rather than into a return
    /// value or the form's DialogResult.
    /// </summary>
    public class Configurator : Form
    {
        private IContainer components;
        private GroupBox gbOutbox;
        private Button btnSubmit;
        private Label lblEventLogs;
        private Label lblForm;
        private TextBox txtEntry;
        private ComboBox cbEventLogs;
        private ComboBox cbForm;
        private ComboBox cbApplication;
        private ComboBox cbFormat;
        private Label lblFormat;
        private Label lblName;
        private Label lblApplication;
        private ComboBox cbMultipleAccess;
        private Label lblMultipleAccess;
        private ComboBox cbLogOff;
        private Label lblLogOff;
        private TextBox txtDelete;
        private Label lblDelete;
        /// <summary>
        /// Sits at the same spot as txtEntry (132, 74), so only one of the two is shown at a time;
        /// it holds names only while "Existing" is selected.
        /// </summary>
        public ComboBox cbAppName;

        /// <summary>
        /// Starts in the "New" layout so the free-text name box is the visible one of the two
        /// overlapping controls.
        /// </summary>
        public Configurator()
        {
            InitializeComponent();
            cbAppName.Hide();
            txtEntry.Show();
        }

        /// <summary>
        /// Validates, then hands off to the client-type form; txtDelete is copied but never
        /// required, so an empty Delete value passes. Any exception, including one from the ini
        /// reads, ends in a message box.
        /// </summary>
        public void btnSubmit_Click(Object sender, EventArgs e)
        {
            try
            {
                // Checking certains fields should not be null corresponding to selections made
                if (!String.IsNullOrEmpty(cbApplication.Text) && !String.IsNullOrEmpty(cbForm.Text) && !String.IsNullOrEmpty(cbEventLogs.Text) && !String.IsNullOrEmpty(cbFormat.Text) && !String.IsNullOrEmpty(cbMultipleAccess.Text) && !String.IsNullOrEmpty(cbLogOff.Text))
                {
                    // The name source follows the Application mode: with "New" and an empty
                    // txtEntry, this shows the name alert even when every dropdown is filled.
                    if (!String.IsNullOrEmpty(cbApplication.Text == "Existing" ? cbAppName.Text : txtEntry.Text))
                    {
                        // Passing data to Program.cs variables for further usage
                        Program.appName = cbApplication.Text == "Existing" ? cbAppName.Text : txtEntry.Text;
                        Program.application = cbApplication.Text;
                        Program.format = cbFormat.Text;
                        Program.form = cbForm.Text;
                        Program.eventlog = cbEventLogs.Text;
                        Program.multipleAccess = cbMultipleAccess.Text;
                        Program.logoff = cbLogOff.Text;
                        Program.delete = txtDelete.Text;

                        // Deciding what landing page to show for WEB or APP selection
                        if (cbFormat.Text == "WEB")
                        {
                            // The form is hidden before the modal dialog opens, and nothing in
                            // this file shows it again after that dialog closes.
                            this.Hide();
                            ThinClient thinclient = new ThinClient();
                            // Populating data to ThinClient gui fields if it is an existing record/entry fetced from data.ini
                            if (Program.application == "Existing")
                            {
                                // Each Read passes a key and the selected application name, so
                                // these fields come from that application's section.
                                IniFile myIni = new IniFile(Program.exeDir);
                                thinclient.txtDriverPath.Text = myIni.Read("DRIVERPATH", cbAppName.Text);
                                thinclient.cbDebug.Text = myIni.Read("DEBUG", cbAppName.Text);
                                thinclient.cbBrowser.Text = myIni.Read("BROWSER", cbAppName.Text);
                                thinclient.txtProcess.Text = myIni.Read("PROCESSNAME", cbAppName.Text);
                                thinclient.txtURL.Text = myIni.Read("URL", cbAppName.Text);
                                thinclient.txtAutomation.Text = myIni.Read("AUTOMATION", cbAppName.Text);
                                // ShowDialog blocks here until the thin client form is closed.
                                thinclient.ShowDialog();
                            }
                            else
                            {
                                thinclient.ShowDialog();
                            }
                        }
                        else
                        {
                            // Any Format other than "WEB" lands here; cbFormat only offers WEB and
                            // APP, so this is the APP path.
                            this.Hide();
                            ThickClient thickclient = new ThickClient();
                            // Populating data to ThickClient gui fields if it is an existing record/entry fetced from data.ini
                            if (Program.application == "Existing")
                            {
                                IniFile myIni = new IniFile(Program.exeDir);
                                thickclient.cbRunASTraditional.Text = myIni.Read("RUNAS.TRADITIONAL", cbAppName.Text);
                                thickclient.txtRunASUser.Text = myIni.Read("RUNAS.USER", cbAppName.Text);
                                thickclient.txtRunASPassword.Text = myIni.Read("RUNAS.PASSWORD", cbAppName.Text);
                                thickclient.txtRunASDomain.Text = myIni.Read("RUNAS.DOMAIN", cbAppName.Text);
                                thickclient.txtPath.Text = myIni.Read("PATH", cbAppName.Text);
                                thickclient.txtArguments.Text = myIni.Read("ARGUMENTS", cbAppName.Text);
                                thickclient.txtWorkingDirectory.Text = myIni.Read("WORKINGDIRECTORY", cbAppName.Text);
                                thickclient.txtProcess.Text = myIni.Read("PROCESSNAME", cbAppName.Text);
                                thickclient.txtAutomation.Text = myIni.Read("AUTOMATION", cbAppName.Text);
                                thickclient.ShowDialog();
                            }
                            else
                            {
                                thickclient.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Kindly fill/select Application Name to proceed further", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Kindly fill/select all fields with required information", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occurred: " + ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Loads the general settings of the chosen application into the dropdowns and the Delete
        /// box; unlike the other handlers, it has no try/catch.
        /// </summary>
        private void cbAppName_SelectedIndexChanged(object sender, EventArgs e)
        {
            IniFile myIni = new IniFile(Program.exeDir);
            cbFormat.Text = myIni.Read("FORMAT", cbAppName.Text);
            cbForm.Text = myIni.Read("FORM", cbAppName.Text);
            cbEventLogs.Text = myIni.Read("EVENTLOGS", cbAppName.Text);
            cbMultipleAccess.Text = myIni.Read("MULTIPLEACCESS", cbAppName.Text);
            cbLogOff.Text = myIni.Read("LOGOFF", cbAppName.Text);
            txtDelete.Text = myIni.Read("DELETE", cbAppName.Text);
        }

        /// <summary>
        /// Switches between the two name-entry modes and, on "Existing", reads every section name
        /// from the ini file.
        /// </summary>
        private void cbApplication_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cbApplication.Text == "Existing")
                {
                    FileIniDataParser myIni = new FileIniDataParser();
                    IniData parsedData = myIni.ReadFile(Program.exeDir);

                    // Items are cleared only in the "New" branch, which runs whenever the
                    // selection leaves "Existing", because the list holds just those two entries.
                    foreach (SectionData section in parsedData.Sections)
                    {
                        // Only the text before the first space is listed: a section named "PORTAL
                        // PROD" adds "PORTAL". Sections sharing a first word add the same item
                        // more than once.
                        String[] individualsectionnamesplit = section.SectionName.Split(' ');
                        cbAppName.Items.Add(individualsectionnamesplit[0]);
                    }
                    txtEntry.Hide();
                    cbAppName.Show();
                }
                else if (cbApplication.Text == "New")
                {
                    // Clears the names and every field an existing entry may have filled, so a new
                    // entry starts blank.
                    cbAppName.Items.Clear();
                    txtEntry.Show();
                    cbAppName.Hide();
                    cbFormat.Text = null;
                    cbForm.Text = null;
                    cbEventLogs.Text = null;
                    cbMultipleAccess.Text = null;
                    txtDelete.Text = string.Empty;
                    cbLogOff.Text = null;
                }
                else
                {
                    MessageBox.Show("Something went wrong. Kindly close and reopen the application.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Comment this line if you don't want logs
                Extras.Logger(@"Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "Configurator-" + DateTime.Today.ToString("ddMMyyyy") + ".log");

                // Program.eventlog is written only by Submit in this file, and the comparison
                // ignores case, so the "True" dropdown value matches.
                if (String.Equals(Program.eventlog, "true", StringComparison.OrdinalIgnoreCase))
                {
                    // The source is created under its log only when missing; later runs write
                    // straight to it.
                    if (!EventLog.SourceExists("Local Machine"))
                    {
                        EventLog.CreateEventSource("Local Machine", "Enterprise Generic SSO");
                    }
                    // Writes ex.ToString() rather than the message alone, so the stack trace lands
                    // in the event log.
                    EventLog.WriteEntry("Local Machine", "Following Error Occurred : " + Environment.NewLine + ex.ToString(), EventLogEntryType.Warning, 369);
                }

                MessageBox.Show("Error occurred: " + ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose; the base Form disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. txtEntry uppercases input and caps it at 100 characters. Every
        /// dropdown is DropDownList, so its Text can only take one of the listed items. Only
        /// cbApplication, cbAppName and btnSubmit get event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbOutbox = new GroupBox();
            this.txtDelete = new TextBox();
            this.lblDelete = new Label();
            this.cbLogOff = new ComboBox();
            this.lblLogOff = new Label();
            this.cbMultipleAccess = new ComboBox();
            this.lblMultipleAccess = new Label();
            this.cbApplication = new ComboBox();
            this.cbFormat = new ComboBox();
            this.lblFormat = new Label();
            this.lblName = new Label();
            this.lblApplication = new Label();
            this.cbEventLogs = new ComboBox();
            this.cbForm = new ComboBox();
            this.btnSubmit = new Button();
            this.lblEventLogs = new Label();
            this.lblForm = new Label();
            this.txtEntry = new TextBox();
            this.cbAppName = new ComboBox();
            this.gbOutbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbOutbox
            // 
            this.gbOutbox.CausesValidation = false;
            this.gbOutbox.Controls.Add(this.cbAppName);
            this.gbOutbox.Controls.Add(this.txtDelete);
            this.gbOutbox.Controls.Add(this.lblDelete);
            this.gbOutbox.Controls.Add(this.cbLogOff);
            this.gbOutbox.Controls.Add(this.lblLogOff);
            this.gbOutbox.Controls.Add(this.cbMultipleAccess);
            this.gbOutbox.Controls.Add(this.lblMultipleAccess);
            this.gbOutbox.Controls.Add(this.cbApplication);
            this.gbOutbox.Controls.Add(this.cbFormat);
            this.gbOutbox.Controls.Add(this.lblFormat);
            this.gbOutbox.Controls.Add(this.lblName);
            this.gbOutbox.Controls.Add(this.lblApplication);
            this.gbOutbox.Controls.Add(this.cbEventLogs);
            this.gbOutbox.Controls.Add(this.cbForm);
            this.gbOutbox.Controls.Add(this.btnSubmit);
            this.gbOutbox.Controls.Add(this.lblEventLogs);
            this.gbOutbox.Controls.Add(this.lblForm);
            this.gbOutbox.Controls.Add(this.txtEntry);
            this.gbOutbox.Location = new Point(15, 15);
            this.gbOutbox.Name = "gbOutbox";
            this.gbOutbox.Size = new Size(348, 419);
            this.gbOutbox.TabIndex = 0;
            this.gbOutbox.TabStop = false;
            this.gbOutbox.Text = "Automation";
            // 
            // txtDelete
            // 
            this.txtDelete.CausesValidation = false;
            this.txtDelete.Location = new Point(132, 284);
            this.txtDelete.Name = "txtDelete";
            this.txtDelete.Size = new Size(199, 23);
            this.txtDelete.TabIndex = 7;
            // 
            // lblDelete
            // 
            this.lblDelete.AutoSize = true;
            this.lblDelete.CausesValidation = false;
            this.lblDelete.Location = new Point(13, 287);
            this.lblDelete.Name = "lblDelete";
            this.lblDelete.Size = new Size(41, 15);
            this.lblDelete.TabIndex = 20;
            this.lblDelete.Text = "Delete";
            // 
            // cbLogOff
            // 
            this.cbLogOff.CausesValidation = false;
            this.cbLogOff.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbLogOff.FormattingEnabled = true;
            this.cbLogOff.Items.AddRange(new object[] { "True", "False" });
            this.cbLogOff.Location = new Point(132, 326);
            this.cbLogOff.Name = "cbLogOff";
            this.cbLogOff.Size = new Size(199, 23);
            this.cbLogOff.TabIndex = 8;
            // 
            // lblLogOff
            // 
            this.lblLogOff.AutoSize = true;
            this.lblLogOff.CausesValidation = false;
            this.lblLogOff.Location = new Point(13, 329);
            this.lblLogOff.Name = "lblLogOff";
            this.lblLogOff.Size = new Size(42, 15);
            this.lblLogOff.TabIndex = 18;
            this.lblLogOff.Text = "LogOff";
            // 
            // cbMultipleAccess
            // 
            this.cbMultipleAccess.CausesValidation = false;
            this.cbMultipleAccess.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMultipleAccess.FormattingEnabled = true;
            this.cbMultipleAccess.Items.AddRange(new object[] { "True", "False" });
            this.cbMultipleAccess.Location = new Point(132, 242);
            this.cbMultipleAccess.Name = "cbMultipleAccess";
            this.cbMultipleAccess.Size = new Size(199, 23);
            this.cbMultipleAccess.TabIndex = 6;
            // 
            // lblMultipleAccess
            // 
            this.lblMultipleAccess.AutoSize = true;
            this.lblMultipleAccess.CausesValidation = false;
            this.lblMultipleAccess.Location = new Point(13, 245);
            this.lblMultipleAccess.Name = "lblMultipleAccess";
            this.lblMultipleAccess.Size = new Size(93, 15);
            this.lblMultipleAccess.TabIndex = 16;
            this.lblMultipleAccess.Text = "Multiple Access";
            // 
            // cbApplication
            // 
            this.cbApplication.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbApplication.FormattingEnabled = true;
            this.cbApplication.Items.AddRange(new object[] { "New", "Existing" });
            this.cbApplication.Location = new Point(132, 31);
            this.cbApplication.Name = "cbApplication";
            this.cbApplication.Size = new Size(199, 23);
            this.cbApplication.TabIndex = 1;
            this.cbApplication.SelectedIndexChanged += new EventHandler(this.cbApplication_SelectedIndexChanged);
            // 
            // cbFormat
            // 
            this.cbFormat.CausesValidation = false;
            this.cbFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFormat.FormattingEnabled = true;
            this.cbFormat.Items.AddRange(new object[] { "WEB", "APP" });
            this.cbFormat.Location = new Point(132, 116);
            this.cbFormat.Name = "cbFormat";
            this.cbFormat.Size = new Size(199, 23);
            this.cbFormat.TabIndex = 3;
            // 
            // lblFormat
            // 
            this.lblFormat.AutoSize = true;
            this.lblFormat.CausesValidation = false;
            this.lblFormat.Location = new Point(13, 119);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new Size(46, 15);
            this.lblFormat.TabIndex = 15;
            this.lblFormat.Text = "Format";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.CausesValidation = false;
            this.lblName.Location = new Point(13, 77);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(38, 15);
            this.lblName.TabIndex = 14;
            this.lblName.Text = "Name";
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.CausesValidation = false;
            this.lblApplication.Location = new Point(13, 34);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new Size(70, 15);
            this.lblApplication.TabIndex = 13;
            this.lblApplication.Text = "Application";
            // 
            // cbEventLogs
            // 
            this.cbEventLogs.CausesValidation = false;
            this.cbEventLogs.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbEventLogs.FormattingEnabled = true;
            this.cbEventLogs.Items.AddRange(new object[] { "True", "False" });
            this.cbEventLogs.Location = new Point(132, 200);
            this.cbEventLogs.Name = "cbEventLogs";
            this.cbEventLogs.Size = new Size(199, 23);
            this.cbEventLogs.TabIndex = 5;
            // 
            // cbForm
            // 
            this.cbForm.CausesValidation = false;
            this.cbForm.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbForm.FormattingEnabled = true;
            this.cbForm.Items.AddRange(new object[] { "True", "False" });
            this.cbForm.Location = new Point(132, 158);
            this.cbForm.Name = "cbForm";
            this.cbForm.Size = new Size(199, 23);
            this.cbForm.TabIndex = 4;
            // 
            // btnSubmit
            // 
            this.btnSubmit.CausesValidation = false;
            this.btnSubmit.Location = new Point(132, 369);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new Size(100, 35);
            this.btnSubmit.TabIndex = 9;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new EventHandler(this.btnSubmit_Click);
            // 
            // lblEventLogs
            // 
            this.lblEventLogs.AutoSize = true;
            this.lblEventLogs.CausesValidation = false;
            this.lblEventLogs.Location = new Point(13, 203);
            this.lblEventLogs.Name = "lblEventLogs";
            this.lblEventLogs.Size = new Size(60, 15);
            this.lblEventLogs.TabIndex = 7;
            this.lblEventLogs.Text = "EventLogs";
            // 
            // lblForm
            // 
            this.lblForm.AutoSize = true;
            this.lblForm.CausesValidation = false;
            this.lblForm.Location = new Point(13, 161);
            this.lblForm.Name = "lblForm";
            this.lblForm.Size = new Size(35, 15);
            this.lblForm.TabIndex = 5;
            this.lblForm.Text = "Form";
            // 
            // txtEntry
            // 
            this.txtEntry.CausesValidation = false;
            this.txtEntry.CharacterCasing = CharacterCasing.Upper;
            this.txtEntry.Location = new Point(132, 74);
            this.txtEntry.MaxLength = 100;
            this.txtEntry.Name = "txtEntry";
            this.txtEntry.Size = new Size(199, 23);
            this.txtEntry.TabIndex = 2;
            // 
            // cbAppName
            // 
            this.cbAppName.CausesValidation = false;
            this.cbAppName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAppName.FormattingEnabled = true;
            this.cbAppName.Location = new Point(132, 74);
            this.cbAppName.Name = "cbAppName";
            this.cbAppName.Size = new Size(199, 23);
            this.cbAppName.TabIndex = 21;
            this.cbAppName.SelectedIndexChanged += new EventHandler(this.cbAppName_SelectedIndexChanged);
            // 
            // Configurator
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new Size(374, 446);
            this.Controls.Add(this.gbOutbox);
            this.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Configurator";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GenericSSO Configurator";
            this.gbOutbox.ResumeLayout(false);
            this.gbOutbox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
