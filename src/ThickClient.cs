/*
 * Gathers how to launch a desktop program (executable path, arguments, working directory, process
 * name, run-as account and automation text) and saves it through IniFile when Submit is clicked.
 * The submit handler checks three required boxes and writes fifteen keys that mix the form's
 * inputs with values held on Program. It then picks its closing message from Program.application.
 * Exceptions are logged to a daily error file and shown in a message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace genericsso
{
    /// <summary>
    /// Collects the launch settings of a thick client application
    /// </summary>
    public class ThickClient : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion Fields

        #region UI

        /// <summary>
        /// Constructor for thickclient UI
        /// </summary>
        public ThickClient()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Methods

        #region Submit button

        /// <summary>
        /// Method used to save all the user inputs in the respective config file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // A Write that throws jumps to the catch, so the keys before it stay written and the
            // keys after it are not written.
            try
            {
                // Only path, process name and automation are required; the other boxes and the
                // run-as choice may be empty and are then written as empty strings.
                if (!string.IsNullOrEmpty(txtPath.Text) && !string.IsNullOrEmpty(txtProcess.Text) && !string.IsNullOrEmpty(txtAutomation.Text))
                {
                    // Every Write passes Program.appName as its last argument, so this
                    // application's keys are stored together under that name.
                    IniFile MyIni = new IniFile(Program.exeDir);
                    // These six values come from Program, not from this form, so they must be set
                    // before Submit is clicked.
                    MyIni.Write("FORMAT", Program.format, Program.appName);
                    MyIni.Write("FORM", Program.form, Program.appName);
                    MyIni.Write("MULTIPLEACCESS", Program.multipleAccess, Program.appName);
                    MyIni.Write("EVENTLOGS", Program.eventlog, Program.appName);
                    MyIni.Write("DELETE", Program.delete, Program.appName);
                    MyIni.Write("LOGOFF", Program.logoff, Program.appName);
                    MyIni.Write("PATH", txtPath.Text, Program.appName);
                    MyIni.Write("ARGUMENTS", txtArguments.Text, Program.appName);
                    MyIni.Write("WORKINGDIRECTORY", txtWorkingDirectory.Text, Program.appName);
                    MyIni.Write("PROCESSNAME", txtProcess.Text, Program.appName);
                    // This holds "True" or "False", or an empty string when nothing was picked in
                    // the drop-down list.
                    MyIni.Write("RUNAS.TRADITIONAL", cbRunASTraditional.Text, Program.appName);
                    MyIni.Write("RUNAS.USER", txtRunASUser.Text, Program.appName);
                    // PasswordChar only masks the box on screen; Text still returns the typed
                    // characters.
                    MyIni.Write("RUNAS.PASSWORD", txtRunASPassword.Text, Program.appName);
                    MyIni.Write("RUNAS.DOMAIN", txtRunASDomain.Text, Program.appName);
                    MyIni.Write("AUTOMATION", txtAutomation.Text, Program.appName);

                    // Any other Program.application value leaves the settings written but shows no
                    // message and keeps the form open.
                    if (Program.application == "Existing")
                    {
                        MessageBox.Show("Application information updated successfully", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                    }
                   
                    else if (Program.application == "New")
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
                // The file name holds the day as ddMMyyyy, so one day's errors share one file; the
                // time uses a 24-hour clock with no leading zero on the hour, e.g. 9:05:07.
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + Ex.Message + Environment.NewLine, @"Error-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                MessageBox.Show("Error occurred: " + Ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #endregion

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
            this.txtProcess = new System.Windows.Forms.TextBox();
            this.txtWorkingDirectory = new System.Windows.Forms.TextBox();
            this.txtArguments = new System.Windows.Forms.TextBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.txtRunASPassword = new System.Windows.Forms.TextBox();
            this.txtRunASDomain = new System.Windows.Forms.TextBox();
            this.txtRunASUser = new System.Windows.Forms.TextBox();
            this.lblAutomation = new System.Windows.Forms.Label();
            this.lblProcess = new System.Windows.Forms.Label();
            this.lblWorkingDirectory = new System.Windows.Forms.Label();
            this.lblArguments = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblRunASPassword = new System.Windows.Forms.Label();
            this.lblRunASDomain = new System.Windows.Forms.Label();
            this.lblRunASUser = new System.Windows.Forms.Label();
            this.lblRunASTraditional = new System.Windows.Forms.Label();
            this.cbRunASTraditional = new System.Windows.Forms.ComboBox();
            this.gbData.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbData
            // 
            this.gbData.CausesValidation = false;
            this.gbData.Controls.Add(this.cbRunASTraditional);
            this.gbData.Controls.Add(this.lblRunASTraditional);
            this.gbData.Controls.Add(this.btnSubmit);
            this.gbData.Controls.Add(this.txtAutomation);
            this.gbData.Controls.Add(this.txtProcess);
            this.gbData.Controls.Add(this.txtWorkingDirectory);
            this.gbData.Controls.Add(this.txtArguments);
            this.gbData.Controls.Add(this.txtPath);
            this.gbData.Controls.Add(this.txtRunASPassword);
            this.gbData.Controls.Add(this.txtRunASDomain);
            this.gbData.Controls.Add(this.txtRunASUser);
            this.gbData.Controls.Add(this.lblAutomation);
            this.gbData.Controls.Add(this.lblProcess);
            this.gbData.Controls.Add(this.lblWorkingDirectory);
            this.gbData.Controls.Add(this.lblArguments);
            this.gbData.Controls.Add(this.lblPath);
            this.gbData.Controls.Add(this.lblRunASPassword);
            this.gbData.Controls.Add(this.lblRunASDomain);
            this.gbData.Controls.Add(this.lblRunASUser);
            this.gbData.Location = new System.Drawing.Point(12, 12);
            this.gbData.Name = "gbData";
            this.gbData.Size = new System.Drawing.Size(448, 572);
            this.gbData.TabIndex = 0;
            this.gbData.TabStop = false;
            this.gbData.Text = "Data";
            // 
            // btnSubmit
            // 
            this.btnSubmit.CausesValidation = false;
            this.btnSubmit.Location = new System.Drawing.Point(133, 479);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(90, 30);
            this.btnSubmit.TabIndex = 9;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // txtAutomation
            // 
            this.txtAutomation.CausesValidation = false;
            this.txtAutomation.Location = new System.Drawing.Point(133, 373);
            this.txtAutomation.MaxLength = 10000;
            this.txtAutomation.Multiline = true;
            this.txtAutomation.Name = "txtAutomation";
            this.txtAutomation.Size = new System.Drawing.Size(299, 85);
            this.txtAutomation.TabIndex = 8;
            // 
            // txtProcess
            // 
            this.txtProcess.CausesValidation = false;
            this.txtProcess.Location = new System.Drawing.Point(133, 330);
            this.txtProcess.MaxLength = 500;
            this.txtProcess.Name = "txtProcess";
            this.txtProcess.Size = new System.Drawing.Size(299, 23);
            this.txtProcess.TabIndex = 7;
            // 
            // txtWorkingDirectory
            // 
            this.txtWorkingDirectory.CausesValidation = false;
            this.txtWorkingDirectory.Location = new System.Drawing.Point(133, 287);
            this.txtWorkingDirectory.MaxLength = 5000;
            this.txtWorkingDirectory.Name = "txtWorkingDirectory";
            this.txtWorkingDirectory.Size = new System.Drawing.Size(299, 23);
            this.txtWorkingDirectory.TabIndex = 6;
            // 
            // txtArguments
            // 
            this.txtArguments.CausesValidation = false;
            this.txtArguments.Location = new System.Drawing.Point(133, 243);
            this.txtArguments.MaxLength = 5000;
            this.txtArguments.Name = "txtArguments";
            this.txtArguments.Size = new System.Drawing.Size(299, 23);
            this.txtArguments.TabIndex = 5;
            // 
            // txtPath
            // 
            this.txtPath.CausesValidation = false;
            this.txtPath.Location = new System.Drawing.Point(133, 200);
            this.txtPath.MaxLength = 5000;
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(299, 23);
            this.txtPath.TabIndex = 4;
            // 
            // txtRunASPassword
            // 
            this.txtRunASPassword.CausesValidation = false;
            this.txtRunASPassword.Location = new System.Drawing.Point(133, 158);
            this.txtRunASPassword.MaxLength = 100;
            this.txtRunASPassword.Name = "txtRunASPassword";
            this.txtRunASPassword.PasswordChar = '*';
            this.txtRunASPassword.Size = new System.Drawing.Size(299, 23);
            this.txtRunASPassword.TabIndex = 3;
            // 
            // txtRunASDomain
            // 
            this.txtRunASDomain.CausesValidation = false;
            this.txtRunASDomain.Location = new System.Drawing.Point(133, 115);
            this.txtRunASDomain.MaxLength = 100;
            this.txtRunASDomain.Name = "txtRunASDomain";
            this.txtRunASDomain.Size = new System.Drawing.Size(299, 23);
            this.txtRunASDomain.TabIndex = 2;
            // 
            // txtRunASUser
            // 
            this.txtRunASUser.CausesValidation = false;
            this.txtRunASUser.Location = new System.Drawing.Point(133, 72);
            this.txtRunASUser.MaxLength = 100;
            this.txtRunASUser.Name = "txtRunASUser";
            this.txtRunASUser.Size = new System.Drawing.Size(299, 23);
            this.txtRunASUser.TabIndex = 1;
            // 
            // lblAutomation
            // 
            this.lblAutomation.AutoSize = true;
            this.lblAutomation.CausesValidation = false;
            this.lblAutomation.Location = new System.Drawing.Point(14, 376);
            this.lblAutomation.Name = "lblAutomation";
            this.lblAutomation.Size = new System.Drawing.Size(70, 15);
            this.lblAutomation.TabIndex = 7;
            this.lblAutomation.Text = "Automation";
            // 
            // lblProcess
            // 
            this.lblProcess.AutoSize = true;
            this.lblProcess.CausesValidation = false;
            this.lblProcess.Location = new System.Drawing.Point(14, 333);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(84, 15);
            this.lblProcess.TabIndex = 6;
            this.lblProcess.Text = "Process Name";
            // 
            // lblWorkingDirectory
            // 
            this.lblWorkingDirectory.AutoSize = true;
            this.lblWorkingDirectory.CausesValidation = false;
            this.lblWorkingDirectory.Location = new System.Drawing.Point(14, 290);
            this.lblWorkingDirectory.Name = "lblWorkingDirectory";
            this.lblWorkingDirectory.Size = new System.Drawing.Size(107, 15);
            this.lblWorkingDirectory.TabIndex = 5;
            this.lblWorkingDirectory.Text = "Working Directory";
            // 
            // lblArguments
            // 
            this.lblArguments.AutoSize = true;
            this.lblArguments.CausesValidation = false;
            this.lblArguments.Location = new System.Drawing.Point(14, 246);
            this.lblArguments.Name = "lblArguments";
            this.lblArguments.Size = new System.Drawing.Size(65, 15);
            this.lblArguments.TabIndex = 4;
            this.lblArguments.Text = "Arguments";
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.CausesValidation = false;
            this.lblPath.Location = new System.Drawing.Point(14, 203);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(32, 15);
            this.lblPath.TabIndex = 3;
            this.lblPath.Text = "Path";
            // 
            // lblRunASPassword
            // 
            this.lblRunASPassword.AutoSize = true;
            this.lblRunASPassword.CausesValidation = false;
            this.lblRunASPassword.Location = new System.Drawing.Point(14, 161);
            this.lblRunASPassword.Name = "lblRunASPassword";
            this.lblRunASPassword.Size = new System.Drawing.Size(98, 15);
            this.lblRunASPassword.TabIndex = 2;
            this.lblRunASPassword.Text = "RunAS Password";
            // 
            // lblRunASDomain
            // 
            this.lblRunASDomain.AutoSize = true;
            this.lblRunASDomain.CausesValidation = false;
            this.lblRunASDomain.Location = new System.Drawing.Point(14, 118);
            this.lblRunASDomain.Name = "lblRunASDomain";
            this.lblRunASDomain.Size = new System.Drawing.Size(87, 15);
            this.lblRunASDomain.TabIndex = 1;
            this.lblRunASDomain.Text = "RunAS Domain";
            // 
            // lblRunASUser
            // 
            this.lblRunASUser.AutoSize = true;
            this.lblRunASUser.CausesValidation = false;
            this.lblRunASUser.Location = new System.Drawing.Point(14, 75);
            this.lblRunASUser.Name = "lblRunASUser";
            this.lblRunASUser.Size = new System.Drawing.Size(69, 15);
            this.lblRunASUser.TabIndex = 0;
            this.lblRunASUser.Text = "RunAS User";
            // 
            // lblRunASTraditional
            // 
            this.lblRunASTraditional.AutoSize = true;
            this.lblRunASTraditional.CausesValidation = false;
            this.lblRunASTraditional.Location = new System.Drawing.Point(14, 31);
            this.lblRunASTraditional.Name = "lblRunASTraditional";
            this.lblRunASTraditional.Size = new System.Drawing.Size(104, 15);
            this.lblRunASTraditional.TabIndex = 10;
            this.lblRunASTraditional.Text = "RunAS Traditional";
            // 
            // cbRunASTraditional
            // 
            this.cbRunASTraditional.CausesValidation = false;
            this.cbRunASTraditional.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRunASTraditional.FormattingEnabled = true;
            this.cbRunASTraditional.Items.AddRange(new object[] {
            "True",
            "False"});
            this.cbRunASTraditional.Location = new System.Drawing.Point(133, 28);
            this.cbRunASTraditional.Name = "cbRunASTraditional";
            this.cbRunASTraditional.Size = new System.Drawing.Size(299, 23);
            this.cbRunASTraditional.TabIndex = 11;
            // 
            // ThickClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(472, 596);
            this.Controls.Add(this.gbData);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThickClient";
            this.ShowIcon = false;
            this.Text = "Thick Client Configurator";
            this.gbData.ResumeLayout(false);
            this.gbData.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        private System.Windows.Forms.GroupBox gbData;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.Label lblAutomation;
        private System.Windows.Forms.Label lblProcess;
        private System.Windows.Forms.Label lblWorkingDirectory;
        private System.Windows.Forms.Label lblArguments;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Label lblRunASPassword;
        private System.Windows.Forms.Label lblRunASDomain;
        private System.Windows.Forms.Label lblRunASUser;
        /// <summary>
        /// The input controls are public so code outside the form can read or prefill them; the
        /// labels, group box and button stay private.
        /// </summary>
        public System.Windows.Forms.TextBox txtAutomation;
        public System.Windows.Forms.TextBox txtProcess;
        public System.Windows.Forms.TextBox txtWorkingDirectory;
        public System.Windows.Forms.TextBox txtArguments;
        public System.Windows.Forms.TextBox txtPath;
        public System.Windows.Forms.TextBox txtRunASPassword;
        public System.Windows.Forms.TextBox txtRunASDomain;
        public System.Windows.Forms.TextBox txtRunASUser;
        private System.Windows.Forms.Label lblRunASTraditional;
        public System.Windows.Forms.ComboBox cbRunASTraditional;
    }
}
