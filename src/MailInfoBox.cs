/*
 * Collects a contact email, an optional Steam name and problem notes. It then sends them, together
 * with the diagnostic text passed to the constructor, as one plain-text email to support over
 * SMTP. The Send button handler validates the input, builds the body, sends it, and closes the
 * form whether or not sending succeeded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Net.Mail;
using System.Windows.Forms;
using SlimDX.DXGI;

namespace DaylightLauncher
{
    public class MailInfoBox : Form
    {
        // Static
        private static String DiagnosticInformation;

        // Forms
        private IContainer components = null;
        private Label emailLabel;
        private Label steamLabel;
        private TextBox steamBox;
        private RichTextBox explainBox;
        private Label explainLabel;
        private TextBox emailBox;
        private Button sendButton;
        private Label optionalLabel;

        public MailInfoBox(String diagInfo)
        {
            InitializeComponent();
            DiagnosticInformation = diagInfo;
        }

        /// <summary>
        /// Jitters the window around its start point on the UI thread, then restores it;
        /// Random.Next excludes the upper bound, so with range 10 each offset runs from -10 to 9,
        /// and 15 steps of 10 ms block for about 150 ms.
        /// </summary>
        private void ShakeWindow(int range, int length, int sleepTime)
        {
            Point origLoc = Location;
            Random random = new Random();

            //Shake
            for (int i = 0; i < length; i++)
            {
                Location = new Point(origLoc.X + random.Next(-range, range), origLoc.Y + random.Next(-range, range));
                System.Threading.Thread.Sleep(sleepTime);
            }
            Location = origLoc;
        }

        // Form Code
        private void sendButton_Click(object sender, EventArgs e)
        {
            String body = "";
            // Only an exactly empty email is rejected; spaces or any other text pass.
            if (emailBox.Text == "")
            {
                ShakeWindow(10, 15, 10);
                MessageBox.Show("Please enter an email so we can contact you back or we will not be able to reply to your issue.");
                return;
            }
            try
            {
                body += "Email: " + emailBox.Text + "\n";
                body += "Steam Name: " + steamBox.Text + "\n";
                body += "User Notes\n------------\n" + explainBox.Text + "\n";
                body += "Diagnostic Info\n------------------\n" + DiagnosticInformation + "\n";

                using (MailMessage email = new MailMessage())
                using (SmtpClient smtp = new SmtpClient())
                {
                    email.To.Add("support@studio.example");
                    email.Subject = "Daylight Diagnostic Launcher";
                    email.From = new MailAddress("DaylightDiagnosticLauncher@diagnostics.example");
                    email.Body = body;

                    // Any exception from building or sending the message is caught below and
                    // reported in a message box.
                    smtp.Send(email);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to send email to support: \n" + ex.Message + "\nIf you continue to get this error, please run the diagnostic tool and immediately paste the information into an email (it automatically copies it to your clipboard) to support@studio.example");
            }
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            emailLabel = new Label();
            steamLabel = new Label();
            steamBox = new TextBox();
            explainBox = new RichTextBox();
            explainLabel = new Label();
            emailBox = new TextBox();
            sendButton = new Button();
            optionalLabel = new Label();
            SuspendLayout();

            emailLabel.AutoSize = true;
            emailLabel.Location = new System.Drawing.Point(12, 15);
            emailLabel.Name = "emailLabel";
            emailLabel.Size = new System.Drawing.Size(87, 13);
            emailLabel.TabIndex = 0;
            emailLabel.Text = "(Required) Email:";

            steamLabel.AutoSize = true;
            steamLabel.Location = new System.Drawing.Point(28, 66);
            steamLabel.Name = "steamLabel";
            steamLabel.Size = new System.Drawing.Size(71, 13);
            steamLabel.TabIndex = 1;
            steamLabel.Text = "Steam Name:";

            steamBox.Location = new System.Drawing.Point(105, 63);
            steamBox.Name = "steamBox";
            steamBox.Size = new System.Drawing.Size(358, 20);
            steamBox.TabIndex = 2;

            explainBox.Location = new System.Drawing.Point(12, 111);
            explainBox.Name = "explainBox";
            explainBox.Size = new System.Drawing.Size(451, 229);
            explainBox.TabIndex = 3;
            explainBox.Text = "";

            explainLabel.AutoSize = true;
            explainLabel.BackColor = System.Drawing.SystemColors.Control;
            explainLabel.Location = new System.Drawing.Point(12, 89);
            explainLabel.Name = "explainLabel";
            explainLabel.Size = new System.Drawing.Size(104, 13);
            explainLabel.TabIndex = 4;
            explainLabel.Text = "Explain your problem";

            emailBox.Location = new System.Drawing.Point(105, 12);
            emailBox.Name = "emailBox";
            emailBox.Size = new System.Drawing.Size(358, 20);
            emailBox.TabIndex = 1;

            sendButton.Location = new System.Drawing.Point(12, 348);
            sendButton.Name = "sendButton";
            sendButton.Size = new System.Drawing.Size(451, 23);
            sendButton.TabIndex = 4;
            sendButton.Text = "Send to Support!";
            sendButton.UseVisualStyleBackColor = true;
            sendButton.Click += sendButton_Click;

            optionalLabel.AutoSize = true;
            optionalLabel.BackColor = System.Drawing.SystemColors.Control;
            optionalLabel.Location = new System.Drawing.Point(12, 41);
            optionalLabel.Name = "optionalLabel";
            optionalLabel.Size = new System.Drawing.Size(144, 13);
            optionalLabel.TabIndex = 7;
            optionalLabel.Text = "Below Information Is Optional";

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(475, 382);
            Controls.Add(optionalLabel);
            Controls.Add(sendButton);
            Controls.Add(emailBox);
            Controls.Add(explainLabel);
            Controls.Add(explainBox);
            Controls.Add(steamBox);
            Controls.Add(steamLabel);
            Controls.Add(emailLabel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "MailInfoBox";
            Text = "Other Info Box";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
