/*
 * Gathers the machine's graphics cards into a text report with five lines per card and opens the
 * support-mail form MailInfoBox with it. When the graphics check fails, it first asks through
 * ConfirmBox whether to go on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DaylightLauncher
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            List<GraphicsUtility.GraphicsCard> cards = GraphicsUtility.GetGraphicsCards();
            String diagnosticText = "";
            foreach (GraphicsUtility.GraphicsCard card in cards)
            {
                diagnosticText += "Graphics Card: " + card.GraphicsCardName + "\n";
                diagnosticText += "Active: " + card.IsActive + "\n";
                diagnosticText += "Feature Level: " + card.CurrentFeatureLevel + "\n";
                diagnosticText += "Driver Version: " + card.DriverVersion + "\n";
                diagnosticText += "Outputs: " + String.Join(", ", card.OutputDisplays) + "\n";
            }

            // ConfirmBox appears only when the check fails, through short-circuiting. Any result
            // but Cancel goes on to the form, such as Ignore from its launch button.
            if (!GraphicsUtility.DoesGraphicsCardsPass(cards) && new ConfirmBox().ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            Application.Run(new MailInfoBox(diagnosticText));
        }
    }
}
