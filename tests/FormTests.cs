/*
 * Drives ConfirmBox and MailInfoBox through their buttons. Send fills MailInfoBox, clicks Send to
 * Support! and counts the message boxes shown meanwhile in messageBoxes. That count starts at zero
 * in every test because xUnit makes a new FormTests for each one. The tests then check the count,
 * whether the form was disposed and what the SMTP server printed.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DaylightLauncher;
using Xunit;

public class FormTests
{
    private int messageBoxes;

    [Theory]
    [InlineData("launchGameButton", DialogResult.Ignore)]
    [InlineData("cancelButton", DialogResult.Cancel)]
    public void ConfirmBoxButtonsReturnTheirResult(String button, DialogResult result)
    {
        using (ConfirmBox box = new ConfirmBox())
        {
            // Shown fires once the modal dialog is up, so the click closes it and ShowDialog
            // returns the result that button carries.
            box.Shown += (s, e) => ((Button)box.Controls[button]).PerformClick();

            Assert.Equal(result, box.ShowDialog());
        }
    }

    // Fills MailInfoBox as a player would and clicks Send to Support!, counting and closing each
    // message box that it shows.
    private MailInfoBox Send(String email)
    {
        MailInfoBox form = new MailInfoBox("Graphics Card: Test Card\nFeature Level: Feature Level 11.0\n");
        form.Show();
        form.Controls["emailBox"].Text = email;
        form.Controls["steamBox"].Text = "Gamer";
        form.Controls["explainBox"].Text = "It crashes";
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        // PerformClick blocks while a message box runs its own modal loop, and this Forms timer
        // ticks inside that loop, so it can close the box. It stops after one form because closing
        // a form changes OpenForms mid-enumeration.
        timer.Tick += (s, e) =>
        {
            foreach (Form open in Application.OpenForms)
            {
                if (open != form)
                {
                    messageBoxes++;
                    open.Close();
                    return;
                }
            }
        };
        timer.Start();
        ((Button)form.Controls["sendButton"]).PerformClick();
        timer.Stop();
        return form;
    }

    [Fact]
    public void SendMailsTheReportToSupport()
    {
        Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:2526")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        });
        try
        {
            // Polls every 100 ms, for about ten seconds at most, until the port accepts a
            // connection.
            for (int i = 0; i < 100 && !Listening(); i++)
            {
                Thread.Sleep(100);
            }
            MailInfoBox form = Send("player@example.org");

            Assert.True(form.IsDisposed);
            Assert.Equal(0, messageBoxes);
        }
        finally
        {
            server.Kill();
        }
        // ReadToEnd returns only once the pipe closes, so the server has to be killed first.
        String mail = server.StandardOutput.ReadToEnd();
        Assert.Contains("From: DaylightDiagnosticLauncher@diagnostics.example", mail);
        Assert.Contains("To: support@studio.example", mail);
        Assert.Contains("Subject: Daylight Diagnostic Launcher", mail);
        Assert.Contains("Email: player@example.org\nSteam Name: Gamer\nUser Notes\n------------\nIt crashes\n"
            + "Diagnostic Info\n------------------\nGraphics Card: Test Card\nFeature Level: Feature Level 11.0\n", mail);
    }

    private static bool Listening()
    {
        try
        {
            new TcpClient("127.0.0.1", 2526).Close();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    [Fact]
    public void SendWithoutEmailAsksForOneAndStaysOpen()
    {
        MailInfoBox form = Send("");

        Assert.Equal(1, messageBoxes);
        Assert.False(form.IsDisposed);
        form.Close();
    }

    [Fact]
    public void SendThatFailsShowsTheErrorAndCloses()
    {
        // This test starts no SMTP server, so the send fails, and the expected result is one error
        // box and a closed form.
        MailInfoBox form = Send("player@example.org");

        Assert.Equal(1, messageBoxes);
        Assert.True(form.IsDisposed);
    }
}
