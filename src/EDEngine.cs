/*
 * Lets a user pick an application from the encrypted configuration and encrypt a password for it,
 * then puts the Base64 result on the clipboard and in a dated text file. On load, the
 * configuration is decrypted to a plain INI file at Program.exeDir, its section names fill the
 * application list, and the file is re-encrypted before the plain copy is deleted. The static
 * decryptor is the reverse path used by DecryptorAuth. Both directions go through AesOperation
 * with the same key string, so the key must stay identical in both calls.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;
using IniParser;
using IniParser.Model;
using System.ComponentModel;
using System;


namespace genericsso
{
    public class EDEngine : Form
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox gbEngine;
        private TextBox txtPassword;
        private TextBox txtUsername;
        private Button btnSave;
        private Label lblPassword;
        private Label lblUsername;
        private Label lblAppName;
        /// <summary>
        /// The list is in drop-down-list style, so its Text stays empty until the user picks an
        /// item loaded in EDEngine_Load.
        /// </summary>
        public ComboBox cbAppName;

        public EDEngine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Encrypts, saves and copies the password, then closes the form; if validation fails, the
        /// form stays open.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(cbAppName.Text) && !string.IsNullOrEmpty(txtUsername.Text) && !string.IsNullOrEmpty(txtPassword.Text))
                {
                    // This must use the same key string as decryptor below, or saved ciphertext
                    // can no longer be decrypted.
                    string msg = AesOperation.EncryptString("PLACEHOLDER-KEY-0123456789ABCDEF", txtPassword.Text);
                    // The path is relative, so the file lands in the process's current directory.
                    // WriteAllText overwrites, so a second save for the same application, user and
                    // day replaces the first.
                    System.IO.File.WriteAllText(cbAppName.Text + "-" + txtUsername.Text + "-" + DateTime.Today.ToString("ddMMyyyy") + ".txt", msg);
                    Clipboard.SetText(msg);
                    MessageBox.Show("Password encrypted and copied to clipboard. " + Environment.NewLine + "As a process it is also stored in the output file.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                }
                else { MessageBox.Show("All fields are mandatory. Kindly proceed with accurate data and do not rename the file later.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information); }
            }
            catch (Exception ex)
            {
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "Error-" + DateTime.Today.ToString("ddMMyyyy") + ".log");                
                if (string.Equals(Program.eventlog, "true", StringComparison.OrdinalIgnoreCase))
                {
                    {
                        if (!EventLog.SourceExists("Local Machine"))
                        {
                            EventLog.CreateEventSource("Local Machine", "Enterprise Generic SSO");
                        }
                        EventLog.WriteEntry("Local Machine", "Following Error Occurred : " + Environment.NewLine + ex.ToString(), EventLogEntryType.Warning, 369);
                    }
                }
                MessageBox.Show("Error occurred: " + ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        /// <summary>
        /// Returns the plain text, or an empty string after logging when decryption fails for any
        /// reason, so callers see failure only as that empty result.
        /// </summary>
        public static string decryptor(string actualPassword)
        {
            string decryptedPassword = "";
            try
            {
                decryptedPassword = AesOperation.DecryptString("PLACEHOLDER-KEY-0123456789ABCDEF", actualPassword);

                return decryptedPassword;
            }
            catch (Exception ex)
            {
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "Error-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                if (string.Equals(Program.eventlog, "true", StringComparison.OrdinalIgnoreCase))
                {
                    {
                        if (!EventLog.SourceExists("Local Machine"))
                        {
                            EventLog.CreateEventSource("Local Machine", "Enterprise Generic SSO");
                        }
                        EventLog.WriteEntry("Local Machine", "Following Error Occurred : " + Environment.NewLine + ex.ToString(), EventLogEntryType.Warning, 369);
                    }
                }
                return decryptedPassword;
            }

        }

        /// <summary>
        /// Decrypt, read, re-encrypt and delete must stay in this order: the parser needs the plain
        /// file, and the plain copy is removed only after data.encrypt has been rewritten from it.
        /// </summary>
        private void EDEngine_Load(object sender, EventArgs e)
        {
            var iniParser = new FileIniDataParser();
            FileEncryptor.DecryptFile(Program.currentDir + "\\data.encrypt", Program.exeDir);
            IniData dataFile = iniParser.ReadFile(Program.exeDir);
            foreach (SectionData section in dataFile.Sections)
            {
                // Only the text before the first space names the application, so a section
                // "Payroll Prod" is listed as "Payroll"; two sections that share that first word
                // give duplicate entries.
                string[] splitSectionName = section.SectionName.Split(' ');
                cbAppName.Items.Add(splitSectionName[0]);
            }
            FileEncryptor.EncryptFile(Program.exeDir, Program.currentDir + "\\data.encrypt");
            File.Delete(Program.exeDir);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.gbEngine = new System.Windows.Forms.GroupBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblAppName = new System.Windows.Forms.Label();
            this.cbAppName = new System.Windows.Forms.ComboBox();
            this.gbEngine.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbEngine
            // 
            this.gbEngine.Controls.Add(this.cbAppName);
            this.gbEngine.Controls.Add(this.txtPassword);
            this.gbEngine.Controls.Add(this.txtUsername);
            this.gbEngine.Controls.Add(this.btnSave);
            this.gbEngine.Controls.Add(this.lblPassword);
            this.gbEngine.Controls.Add(this.lblUsername);
            this.gbEngine.Controls.Add(this.lblAppName);
            this.gbEngine.Location = new System.Drawing.Point(13, 13);
            this.gbEngine.Name = "gbEngine";
            this.gbEngine.Size = new System.Drawing.Size(359, 217);
            this.gbEngine.TabIndex = 0;
            this.gbEngine.TabStop = false;
            this.gbEngine.Text = "Secured Engine";
            // 
            // txtPassword
            // 
            this.txtPassword.CausesValidation = false;
            this.txtPassword.Location = new System.Drawing.Point(137, 119);
            this.txtPassword.MaxLength = 100;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(206, 23);
            this.txtPassword.TabIndex = 3;
            // 
            // txtUsername
            // 
            this.txtUsername.CausesValidation = false;
            this.txtUsername.Location = new System.Drawing.Point(137, 75);
            this.txtUsername.MaxLength = 100;
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(206, 23);
            this.txtUsername.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.CausesValidation = false;
            this.btnSave.Location = new System.Drawing.Point(137, 166);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 35);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.CausesValidation = false;
            this.lblPassword.Location = new System.Drawing.Point(26, 122);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(61, 15);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.CausesValidation = false;
            this.lblUsername.Location = new System.Drawing.Point(26, 78);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(62, 15);
            this.lblUsername.TabIndex = 1;
            this.lblUsername.Text = "Username";
            // 
            // lblAppName
            // 
            this.lblAppName.AutoSize = true;
            this.lblAppName.CausesValidation = false;
            this.lblAppName.Location = new System.Drawing.Point(26, 36);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Size = new System.Drawing.Size(70, 15);
            this.lblAppName.TabIndex = 0;
            this.lblAppName.Text = "Application";
            // 
            // cbAppName
            // 
            this.cbAppName.CausesValidation = false;
            this.cbAppName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAppName.FormattingEnabled = true;
            this.cbAppName.Location = new System.Drawing.Point(137, 33);
            this.cbAppName.Name = "cbAppName";
            this.cbAppName.Size = new System.Drawing.Size(206, 23);
            this.cbAppName.TabIndex = 1;
            // 
            // EDEngine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 241);
            this.Controls.Add(this.gbEngine);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EDEngine";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Static Password Encryptor";
            this.Load += new System.EventHandler(this.EDEngine_Load);
            this.gbEngine.ResumeLayout(false);
            this.gbEngine.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
