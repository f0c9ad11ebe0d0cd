/*
 * Shows a fixed warning dialog after failed checks; its buttons carry DialogResult values, so
 * ShowDialog returns Ignore for Launch Game and Cancel for Cancel and closes the form without
 * click handlers.
 */
using System.ComponentModel;
using System.Management;
using System.Net.Mail;
using System.Windows.Forms;
using SlimDX.DXGI;

namespace DaylightLauncher
{
    public class ConfirmBox : Form
    {
        private IContainer components = null;
        private Label ConfirmationLabel;
        private Button launchGameButton;
        private Button cancelButton;

        public ConfirmBox()
        {
            InitializeComponent();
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
            ConfirmationLabel = new Label();
            launchGameButton = new Button();
            cancelButton = new Button();
            SuspendLayout();

            ConfirmationLabel.AutoSize = true;
            ConfirmationLabel.Location = new System.Drawing.Point(12, 9);
            ConfirmationLabel.Name = "ConfirmationLabel";
            ConfirmationLabel.Size = new System.Drawing.Size(507, 14);
            ConfirmationLabel.TabIndex = 0;
            ConfirmationLabel.Text = "It looks like you failed one or more checks. You may experience some issues with the game.";

            launchGameButton.DialogResult = DialogResult.Ignore;
            launchGameButton.Location = new System.Drawing.Point(12, 41);
            launchGameButton.Name = "launchGameButton";
            launchGameButton.Size = new System.Drawing.Size(235, 35);
            launchGameButton.TabIndex = 2;
            launchGameButton.Text = "Launch Game";
            launchGameButton.UseVisualStyleBackColor = true;

            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(285, 41);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(235, 35);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(532, 88);
            Controls.Add(cancelButton);
            Controls.Add(launchGameButton);
            Controls.Add(ConfirmationLabel);
            Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ConfirmBox";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Confirmation Box";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
