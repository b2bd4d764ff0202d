/*
 * Releases a stored password only after two different domain accounts prove their credentials. The
 * form collects a ciphertext string and two username/password/domain sets, checks each set against
 * Active Directory in turn, and on success passes the string to EDEngine.decryptor, which relies
 * on AesOperation.DecryptString. AesOperation pairs a symmetric encrypt and decrypt over Base64
 * text, and the two methods must handle key and IV identically for text to round-trip. Each
 * success is written to a daily log file and to the Windows event log, while errors are logged and
 * shown in a message box.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.DirectoryServices.AccountManagement;
using IniParser;
using IniParser.Model;
using System.Diagnostics;
using System;

namespace genericsso
{
    public class AesOperation
    {
        /// <summary>
        /// Encrypts plain text with AES using the library's default mode and padding, and returns
        /// the ciphertext as Base64; DecryptString reverses it only when given the same key string.
        /// </summary>
        public static string EncryptString(string key, string plainText)
        {
            // The IV is a new 16-byte array built the same way in DecryptString; changing it in
            // only one method makes existing ciphertext unreadable.
            byte[] iv = new byte[16];
            byte[] array;

            using (Aes aes = Aes.Create())
            {
                // The UTF-8 byte count of the key string must be a valid AES key size (16, 24 or
                // 32 bytes) or this setter throws; multi-byte characters count as more than one
                // byte.
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(plainText);
                        }

                        // This runs only after the StreamWriter is disposed, which closes the
                        // CryptoStream and writes the final padded block; reading earlier would
                        // drop that block. ToArray still works on the now-closed MemoryStream.
                        array = memoryStream.ToArray();
                    }
                }
            }

            return Convert.ToBase64String(array);
        }

        /// <summary>
        /// Turns Base64 text back into the original string. Invalid Base64 throws FormatException,
        /// and a wrong key or altered bytes usually throws CryptographicException when the padding
        /// is removed, so callers must catch.
        /// </summary>
        public static string DecryptString(string key, string cipherText)
        {
            byte[] iv = new byte[16];
            byte[] buffer = Convert.FromBase64String(cipherText);

            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = iv;
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream memoryStream = new MemoryStream(buffer))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            // The reader decodes with UTF-8 by default, which matches the default
                            // encoding of the StreamWriter in EncryptString.
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Maker/checker form: decryption runs only when two different domain accounts both validate.
    /// </summary>
    public class DecryptorAuth : Form
    {
        private System.ComponentModel.IContainer components = null;
        private GroupBox gbMain;
        private Label lblDomain;
        private Label lblPassword;
        private Label lblUsername;
        private Button btnSubmit;
        private TextBox txtDomain2;
        private TextBox txtPwd2;
        private TextBox txtUser2;
        private TextBox txtDomain1;
        private TextBox txtPwd1;
        private TextBox txtUser1;
        private GroupBox gbApp;
        private TextBox txtString;
        private Label lblString;

        public DecryptorAuth()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole check-and-decrypt sequence. Each stage stops with a message on failure,
        /// and any exception from directory lookups, the clipboard or the event log lands in the
        /// single catch.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // All seven fields must be non-empty; whitespace-only input passes this test and
                // is left to the directory check.
                if (txtString.Text != string.Empty && txtUser1.Text != string.Empty && txtPwd1.Text != string.Empty && txtDomain1.Text != string.Empty && txtUser2.Text != string.Empty && txtPwd2.Text != string.Empty && txtDomain2.Text != string.Empty)
                {
                    using (PrincipalContext AD1 = new PrincipalContext(ContextType.Domain, txtDomain1.Text))
                    {
                        // The second account is checked only after the first succeeds, so a
                        // failure of the first user never contacts the second domain.
                        if (AD1.ValidateCredentials(txtUser1.Text, txtPwd1.Text) != true)
                        { MessageBox.Show("Authentication Failed for First User", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                        else
                        {
                            using (PrincipalContext AD2 = new PrincipalContext(ContextType.Domain, txtDomain2.Text))
                            {
                                // Rejects even valid credentials when both username and domain
                                // match the first pair, ignoring case, so one account can't
                                // approve twice; for example user1/CORP and USER1/corp fail here,
                                // but user1 in a different domain passes.
                                if (AD2.ValidateCredentials(txtUser2.Text, txtPwd2.Text) != true || (string.Equals(txtUser1.Text, txtUser2.Text, StringComparison.OrdinalIgnoreCase) && string.Equals(txtDomain1.Text, txtDomain2.Text, StringComparison.OrdinalIgnoreCase)))
                                { MessageBox.Show("Authentication Failed for Second User", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                                else
                                {
                                    // decryptor returns an empty string when decryption fails, and
                                    // Clipboard.SetText throws on an empty string, so a bad
                                    // ciphertext ends in the catch block before any success is
                                    // logged.
                                    Clipboard.SetText(EDEngine.decryptor(txtString.Text));
                                    MessageBox.Show("Password copied to the clipboard. Kindly do not PASTE it in clear text on recorded/shared screen.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    // The file name holds a two-digit day, a two-digit month and a
                                    // four-digit year, so all decryptions on one day share a file.
                                    // The time stamp uses a 24-hour clock with no leading zero on
                                    // the hour, such as 9:05:07.
                                    Extras.Logger("Password Decryption TimeStamp : " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + "Password Decrypted Successfully for " + txtString.Text + Environment.NewLine + "Authenticated users are " + txtUser1.Text + "/" + txtDomain1.Text + " & " + txtUser2.Text + "/" + txtDomain2.Text + "." + Environment.NewLine + "Decryption executed with the OS User = " + Environment.UserName, "DecryptionLogs-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                                    // The success audit is written whether or not Program.eventlog
                                    // is set, unlike the error path. Creating the source usually
                                    // needs administrative rights; if it fails, the catch runs
                                    // after the password was already copied.
                                    if (!EventLog.SourceExists("Local Machine"))
                                    {
                                        EventLog.CreateEventSource("Local Machine", "Enterprise Generic SSO");
                                    }
                                    // Event ID 370 marks successful decryptions, while 369 is used
                                    // for the warning entries.
                                    EventLog.WriteEntry("Local Machine", "Password Decryption TimeStamp : " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + "Password Decrypted Successfully for " + txtString.Text + Environment.NewLine + "Authenticated users are " + txtUser1.Text + "/" + txtDomain1.Text + " & " + txtUser2.Text + "/" + txtDomain2.Text + "." + Environment.NewLine + "Decryption executed with the OS User = " + Environment.UserName, EventLogEntryType.SuccessAudit, 370);
                                }
                            }
                        }
                    }
                }
                else { MessageBox.Show("Please fill all fields to proceed further", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information); }
            }
            catch (Exception ex)
            {
                // Errors here go to a daily FuncError file, separate from the Error files that
                // EDEngine writes.
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + ex.Message + Environment.NewLine, "FuncError-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                // Error entries in the event log are opt-in: only the text "true", in any letter
                // case, turns them on.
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
        /// On load, when no file exists at Program.exeDir, it is created through Extras.createFile
        /// and the user is pointed to data.ini for setup.
        /// </summary>
        private void DecryptorAuth_Load(object sender, EventArgs e)
        {
            if (!System.IO.File.Exists(Program.exeDir))
            {
                Extras.createFile(Program.exeDir);
                MessageBox.Show("Kindly refer data.ini file for further configuration", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Disposes the designer components when there are any, then lets the base class dispose
        /// the form and its controls.
        /// </summary>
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
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.txtDomain2 = new System.Windows.Forms.TextBox();
            this.txtPwd2 = new System.Windows.Forms.TextBox();
            this.txtUser2 = new System.Windows.Forms.TextBox();
            this.txtDomain1 = new System.Windows.Forms.TextBox();
            this.txtPwd1 = new System.Windows.Forms.TextBox();
            this.txtUser1 = new System.Windows.Forms.TextBox();
            this.gbApp = new System.Windows.Forms.GroupBox();
            this.txtString = new System.Windows.Forms.TextBox();
            this.lblString = new System.Windows.Forms.Label();
            this.gbMain.SuspendLayout();
            this.gbApp.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            this.gbMain.CausesValidation = false;
            this.gbMain.Controls.Add(this.lblDomain);
            this.gbMain.Controls.Add(this.lblPassword);
            this.gbMain.Controls.Add(this.lblUsername);
            this.gbMain.Controls.Add(this.btnSubmit);
            this.gbMain.Controls.Add(this.txtDomain2);
            this.gbMain.Controls.Add(this.txtPwd2);
            this.gbMain.Controls.Add(this.txtUser2);
            this.gbMain.Controls.Add(this.txtDomain1);
            this.gbMain.Controls.Add(this.txtPwd1);
            this.gbMain.Controls.Add(this.txtUser1);
            this.gbMain.Location = new System.Drawing.Point(12, 86);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(552, 219);
            this.gbMain.TabIndex = 0;
            this.gbMain.TabStop = false;
            this.gbMain.Text = "Maker/Checker Authentication";
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.CausesValidation = false;
            this.lblDomain.Location = new System.Drawing.Point(19, 123);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(50, 15);
            this.lblDomain.TabIndex = 11;
            this.lblDomain.Text = "Domain";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.CausesValidation = false;
            this.lblPassword.Location = new System.Drawing.Point(19, 82);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(61, 15);
            this.lblPassword.TabIndex = 10;
            this.lblPassword.Text = "Password";
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.CausesValidation = false;
            this.lblUsername.Location = new System.Drawing.Point(19, 41);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(62, 15);
            this.lblUsername.TabIndex = 9;
            this.lblUsername.Text = "Username";
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(225, 163);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(100, 40);
            this.btnSubmit.TabIndex = 7;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // txtDomain2
            // 
            this.txtDomain2.CausesValidation = false;
            this.txtDomain2.Location = new System.Drawing.Point(349, 120);
            this.txtDomain2.Name = "txtDomain2";
            this.txtDomain2.Size = new System.Drawing.Size(189, 23);
            this.txtDomain2.TabIndex = 6;
            // 
            // txtPwd2
            // 
            this.txtPwd2.CausesValidation = false;
            this.txtPwd2.Location = new System.Drawing.Point(349, 79);
            this.txtPwd2.Name = "txtPwd2";
            this.txtPwd2.PasswordChar = '*';
            this.txtPwd2.Size = new System.Drawing.Size(189, 23);
            this.txtPwd2.TabIndex = 5;
            // 
            // txtUser2
            // 
            this.txtUser2.CausesValidation = false;
            this.txtUser2.Location = new System.Drawing.Point(349, 38);
            this.txtUser2.Name = "txtUser2";
            this.txtUser2.Size = new System.Drawing.Size(189, 23);
            this.txtUser2.TabIndex = 4;
            // 
            // txtDomain1
            // 
            this.txtDomain1.CausesValidation = false;
            this.txtDomain1.Location = new System.Drawing.Point(136, 120);
            this.txtDomain1.Name = "txtDomain1";
            this.txtDomain1.Size = new System.Drawing.Size(189, 23);
            this.txtDomain1.TabIndex = 3;
            // 
            // txtPwd1
            // 
            this.txtPwd1.CausesValidation = false;
            this.txtPwd1.Location = new System.Drawing.Point(136, 79);
            this.txtPwd1.Name = "txtPwd1";
            this.txtPwd1.PasswordChar = '*';
            this.txtPwd1.Size = new System.Drawing.Size(189, 23);
            this.txtPwd1.TabIndex = 2;
            // 
            // txtUser1
            // 
            this.txtUser1.CausesValidation = false;
            this.txtUser1.Location = new System.Drawing.Point(136, 38);
            this.txtUser1.Name = "txtUser1";
            this.txtUser1.Size = new System.Drawing.Size(189, 23);
            this.txtUser1.TabIndex = 1;
            // 
            // gbApp
            // 
            this.gbApp.CausesValidation = false;
            this.gbApp.Controls.Add(this.txtString);
            this.gbApp.Controls.Add(this.lblString);
            this.gbApp.Location = new System.Drawing.Point(12, 12);
            this.gbApp.Name = "gbApp";
            this.gbApp.Size = new System.Drawing.Size(552, 68);
            this.gbApp.TabIndex = 1;
            this.gbApp.TabStop = false;
            this.gbApp.Text = "Application";
            // 
            // txtString
            // 
            this.txtString.CausesValidation = false;
            this.txtString.Location = new System.Drawing.Point(136, 28);
            this.txtString.MaxLength = 500;
            this.txtString.Name = "txtString";
            this.txtString.Size = new System.Drawing.Size(189, 23);
            this.txtString.TabIndex = 0;
            // 
            // lblString
            // 
            this.lblString.AutoSize = true;
            this.lblString.CausesValidation = false;
            this.lblString.Location = new System.Drawing.Point(19, 31);
            this.lblString.Name = "lblString";
            this.lblString.Size = new System.Drawing.Size(39, 15);
            this.lblString.TabIndex = 8;
            this.lblString.Text = "String";
            // 
            // DecryptorAuth
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(574, 314);
            this.Controls.Add(this.gbApp);
            this.Controls.Add(this.gbMain);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DecryptorAuth";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Secure Authentication";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DecryptorAuth_Load);
            this.gbMain.ResumeLayout(false);
            this.gbMain.PerformLayout();
            this.gbApp.ResumeLayout(false);
            this.gbApp.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
