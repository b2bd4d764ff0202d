/*
 * Gathers how to open a browser-based application (driver path, debug flag, browser, process name,
 * URL and automation text) and saves it through IniFile under Program.appName. Choosing a browser
 * fills the process name box with a matching name, which the user can still edit. Submit requires
 * all six inputs and writes them together with shared values held on Program. It then reads
 * AUTOMATION back and shows a success message and closes only if that read returns text. Errors
 * from either handler go to a daily error log and a message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace genericsso
{
    /// <summary>
    /// Collects information required from the UI.
    /// </summary>
    public class ThinClient : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region UI

        /// <summary>
        /// Thinclient constructor
        /// </summary>
        public ThinClient()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Saves all the inputs provided to the config file under the respective section
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // All six inputs are required here. cbBrowser and cbDebug are drop-down lists
                // whose Text stays empty until an item is picked, so an unpicked list fails this
                // check.
                if (!string.IsNullOrEmpty(cbBrowser.Text) && !string.IsNullOrEmpty(txtProcess.Text) && !string.IsNullOrEmpty(txtURL.Text) && !string.IsNullOrEmpty(txtAutomation.Text) && !string.IsNullOrEmpty(txtDriverPath.Text) && !string.IsNullOrEmpty(cbDebug.Text))
                {
                    // Every Write passes Program.appName as its last argument, grouping this
                    // application's keys under that name; a Write that throws leaves the earlier
                    // keys written.
                    IniFile MyIni = new IniFile(Program.exeDir);
                    MyIni.Write("FORMAT", Program.format, Program.appName);
                    MyIni.Write("DRIVERPATH", txtDriverPath.Text, Program.appName);
                    MyIni.Write("MULTIPLEACCESS", Program.multipleAccess, Program.appName);
                    MyIni.Write("FORM", Program.form, Program.appName);
                    // cbDebug lists only "True" and "False", so one of those strings is written.
                    MyIni.Write("DEBUG", cbDebug.Text, Program.appName);
                    MyIni.Write("DELETE", Program.delete, Program.appName);
                    MyIni.Write("LOGOFF", Program.logoff, Program.appName);
                    MyIni.Write("EVENTLOGS", Program.eventlog, Program.appName);
                    MyIni.Write("BROWSER", cbBrowser.Text, Program.appName);
                    MyIni.Write("PROCESSNAME", txtProcess.Text, Program.appName);
                    MyIni.Write("URL", txtURL.Text, Program.appName);
                    MyIni.Write("AUTOMATION", txtAutomation.Text, Program.appName);

                    // The read-back of AUTOMATION gates both messages. If it returns empty,
                    // neither branch runs, so no message appears and the form stays open even
                    // though every key above was already written.
                    if (Program.application == "Existing" && !string.IsNullOrEmpty(MyIni.Read("AUTOMATION", Program.appName)))
                    {
                        MessageBox.Show("Application information updated successfully", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The form closes only after the user dismisses the message.
                        this.Close();
                    }
                   
                    else if (Program.application == "New" && !string.IsNullOrEmpty(MyIni.Read("AUTOMATION", Program.appName)))
                    {
                        MessageBox.Show("Application generated successfully", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                    }
                }
                else
                {
                    // Nothing is written in this case, and the form stays open for correction.
                    MessageBox.Show("Kindly fill/select all fields with required information", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception Ex)
            {
                // This logs to the same daily Error file, with the same time format, as the
                // desktop form.
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + Ex.Message + Environment.NewLine, @"Error-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                MessageBox.Show("Error occurred: " + Ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Identifies the browser process used to load the application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbBrowser_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Each of the four list items maps to one process name. The strings must match the
                // items in InitializeComponent exactly, case included, or the box is left as it
                // was. A match overwrites whatever was typed, and setting SelectedIndex from code
                // fires this handler too.
                if (cbBrowser.Text == "IE")
                {
                    txtProcess.Text = "iexplore";
                }
                else if (cbBrowser.Text == "Chrome")
                {
                    txtProcess.Text = "chrome";
                }
                else if (cbBrowser.Text == "Firefox")
                {
                    txtProcess.Text = "firefox";
                }
                else if (cbBrowser.Text == "Edge")
                {
                    txtProcess.Text = "msedge";
                }
            }
            catch (Exception Ex)
            {
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + Ex.Message + Environment.NewLine, @"Error-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                MessageBox.Show("Error occurred: " + Ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #endregion

        #endregion

        #region designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose passes true; base.Dispose still releases the child controls
            // added in InitializeComponent.
            if ( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbData = new System.Windows.Forms.GroupBox();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.txtAutomation = new System.Windows.Forms.TextBox();
            this.lblAutomation = new System.Windows.Forms.Label();
            this.txtURL = new System.Windows.Forms.TextBox();
            this.lblURL = new System.Windows.Forms.Label();
            this.txtProcess = new System.Windows.Forms.TextBox();
            this.lblProcess = new System.Windows.Forms.Label();
            this.cbBrowser = new System.Windows.Forms.ComboBox();
            this.lblBrowser = new System.Windows.Forms.Label();
            this.lblDriverPath = new System.Windows.Forms.Label();
            this.lblDebug = new System.Windows.Forms.Label();
            this.txtDriverPath = new System.Windows.Forms.TextBox();
            this.cbDebug = new System.Windows.Forms.ComboBox();
            this.gbData.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbData
            // 
            this.gbData.CausesValidation = false;
            this.gbData.Controls.Add(this.cbDebug);
            this.gbData.Controls.Add(this.txtDriverPath);
            this.gbData.Controls.Add(this.lblDebug);
            this.gbData.Controls.Add(this.lblDriverPath);
            this.gbData.Controls.Add(this.btnSubmit);
            this.gbData.Controls.Add(this.txtAutomation);
            this.gbData.Controls.Add(this.lblAutomation);
            this.gbData.Controls.Add(this.txtURL);
            this.gbData.Controls.Add(this.lblURL);
            this.gbData.Controls.Add(this.txtProcess);
            this.gbData.Controls.Add(this.lblProcess);
            this.gbData.Controls.Add(this.cbBrowser);
            this.gbData.Controls.Add(this.lblBrowser);
            this.gbData.Location = new System.Drawing.Point(13, 13);
            this.gbData.Name = "gbData";
            this.gbData.Size = new System.Drawing.Size(365, 388);
            this.gbData.TabIndex = 0;
            this.gbData.TabStop = false;
            this.gbData.Text = "Data";
            // 
            // btnSubmit
            // 
            this.btnSubmit.CausesValidation = false;
            this.btnSubmit.Location = new System.Drawing.Point(121, 344);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(90, 30);
            this.btnSubmit.TabIndex = 7;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // txtAutomation
            // 
            this.txtAutomation.CausesValidation = false;
            this.txtAutomation.Location = new System.Drawing.Point(121, 235);
            this.txtAutomation.MaxLength = 10000;
            this.txtAutomation.Multiline = true;
            this.txtAutomation.Name = "txtAutomation";
            this.txtAutomation.Size = new System.Drawing.Size(228, 90);
            this.txtAutomation.TabIndex = 6;
            // 
            // lblAutomation
            // 
            this.lblAutomation.AutoSize = true;
            this.lblAutomation.CausesValidation = false;
            this.lblAutomation.Location = new System.Drawing.Point(16, 238);
            this.lblAutomation.Name = "lblAutomation";
            this.lblAutomation.Size = new System.Drawing.Size(70, 15);
            this.lblAutomation.TabIndex = 6;
            this.lblAutomation.Text = "Automation";
            // 
            // txtURL
            // 
            this.txtURL.CausesValidation = false;
            this.txtURL.Location = new System.Drawing.Point(121, 192);
            this.txtURL.MaxLength = 500;
            this.txtURL.Name = "txtURL";
            this.txtURL.Size = new System.Drawing.Size(228, 23);
            this.txtURL.TabIndex = 5;
            // 
            // lblURL
            // 
            this.lblURL.AutoSize = true;
            this.lblURL.CausesValidation = false;
            this.lblURL.Location = new System.Drawing.Point(16, 195);
            this.lblURL.Name = "lblURL";
            this.lblURL.Size = new System.Drawing.Size(27, 15);
            this.lblURL.TabIndex = 4;
            this.lblURL.Text = "URL";
            // 
            // txtProcess
            // 
            this.txtProcess.CausesValidation = false;
            this.txtProcess.Location = new System.Drawing.Point(121, 150);
            this.txtProcess.MaxLength = 100;
            this.txtProcess.Name = "txtProcess";
            this.txtProcess.Size = new System.Drawing.Size(228, 23);
            this.txtProcess.TabIndex = 4;
            // 
            // lblProcess
            // 
            this.lblProcess.AutoSize = true;
            this.lblProcess.CausesValidation = false;
            this.lblProcess.Location = new System.Drawing.Point(16, 153);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(84, 15);
            this.lblProcess.TabIndex = 2;
            this.lblProcess.Text = "Process Name";
            // 
            // cbBrowser
            // 
            this.cbBrowser.CausesValidation = false;
            this.cbBrowser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBrowser.FormattingEnabled = true;
            this.cbBrowser.Items.AddRange(new object[] {
            "IE",
            "Chrome",
            "Firefox",
            "Edge"});
            this.cbBrowser.Location = new System.Drawing.Point(121, 107);
            this.cbBrowser.Name = "cbBrowser";
            this.cbBrowser.Size = new System.Drawing.Size(228, 23);
            this.cbBrowser.TabIndex = 3;
            this.cbBrowser.SelectedIndexChanged += new System.EventHandler(this.cbBrowser_SelectedIndexChanged);
            // 
            // lblBrowser
            // 
            this.lblBrowser.AutoSize = true;
            this.lblBrowser.CausesValidation = false;
            this.lblBrowser.Location = new System.Drawing.Point(16, 110);
            this.lblBrowser.Name = "lblBrowser";
            this.lblBrowser.Size = new System.Drawing.Size(52, 15);
            this.lblBrowser.TabIndex = 0;
            this.lblBrowser.Text = "Browser";
            // 
            // lblDriverPath
            // 
            this.lblDriverPath.AutoSize = true;
            this.lblDriverPath.CausesValidation = false;
            this.lblDriverPath.Location = new System.Drawing.Point(16, 26);
            this.lblDriverPath.Name = "lblDriverPath";
            this.lblDriverPath.Size = new System.Drawing.Size(69, 15);
            this.lblDriverPath.TabIndex = 9;
            this.lblDriverPath.Text = "Driver Path";
            // 
            // lblDebug
            // 
            this.lblDebug.AutoSize = true;
            this.lblDebug.CausesValidation = false;
            this.lblDebug.Location = new System.Drawing.Point(16, 68);
            this.lblDebug.Name = "lblDebug";
            this.lblDebug.Size = new System.Drawing.Size(41, 15);
            this.lblDebug.TabIndex = 10;
            this.lblDebug.Text = "Debug";
            // 
            // txtDriverPath
            // 
            this.txtDriverPath.CausesValidation = false;
            this.txtDriverPath.Location = new System.Drawing.Point(121, 23);
            this.txtDriverPath.Name = "txtDriverPath";
            this.txtDriverPath.Size = new System.Drawing.Size(228, 23);
            this.txtDriverPath.TabIndex = 1;
            // 
            // cbDebug
            // 
            this.cbDebug.CausesValidation = false;
            this.cbDebug.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDebug.FormattingEnabled = true;
            this.cbDebug.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cbDebug.Location = new System.Drawing.Point(121, 65);
            this.cbDebug.Name = "cbDebug";
            this.cbDebug.Size = new System.Drawing.Size(228, 23);
            this.cbDebug.TabIndex = 2;
            // 
            // ThinClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(390, 411);
            this.Controls.Add(this.gbData);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThinClient";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Thin Client Configurator";
            this.gbData.ResumeLayout(false);
            this.gbData.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Fields (UI)

        private System.Windows.Forms.GroupBox gbData;
        private System.Windows.Forms.Label lblProcess;
        private System.Windows.Forms.Label lblBrowser;
        private System.Windows.Forms.Button btnSubmit;
        /// <summary>
        /// The input controls are public so code outside the form can read or prefill them; the
        /// labels, group box and button stay private.
        /// </summary>
        public System.Windows.Forms.TextBox txtProcess;
        public System.Windows.Forms.ComboBox cbBrowser;
        private System.Windows.Forms.Label lblAutomation;
        private System.Windows.Forms.Label lblURL;
        public System.Windows.Forms.TextBox txtAutomation;
        public System.Windows.Forms.TextBox txtURL;
        private System.Windows.Forms.Label lblDebug;
        private System.Windows.Forms.Label lblDriverPath;
        public System.Windows.Forms.ComboBox cbDebug;
        public System.Windows.Forms.TextBox txtDriverPath;

        #endregion
    }
}
