/*
 * Waits ten seconds, then records the automation ID, class name and name of whichever UI element
 * holds keyboard focus at that moment. The result is appended to a daily Finder log through
 * Extras.Logger, and the user is told. The delay leaves time to click into the target window. On
 * error, the message is shown first and then the full exception text is logged to a separate daily
 * TitleFinder file.
 */
using System;
using System.Management;
using System.Windows.Automation;
using System.Windows.Forms;

namespace genericsso
{
    public class TitleFinder
    {
        /// <summary>
        /// Identify the Automation ID, ClassName and Name
        /// </summary>
        public static void title()
        {
            try
            {
                // Thread.Sleep blocks the calling thread for the whole wait, so a window running
                // on that thread stops responding until it ends.
                System.Threading.Thread.Sleep(10000); //sleeps for 10 seconds before fetching the details of the focused form

                string AutomationID = AutomationElement.FocusedElement.Current.AutomationId;
                string ClassName = AutomationElement.FocusedElement.Current.ClassName;
                string Name = AutomationElement.FocusedElement.Current.Name;
                Extras.Logger("Output logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + "Automation ID = " + AutomationID + Environment.NewLine + "Class Name = " + ClassName + Environment.NewLine + "Name = " + Name + Environment.NewLine, @"Finder-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
                MessageBox.Show("Focused form details logged in their recpective Output files", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception Ex)
            {
                MessageBox.Show("Error occurred :: " + Environment.NewLine + Ex.Message, "Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Extras.Logger("Error logged on " + DateTime.Now.ToString("H:mm:ss") + Environment.NewLine + Ex.Message + Environment.NewLine + Ex.ToString() + Environment.NewLine, @"TitleFinder-" + DateTime.Today.ToString("ddMMyyyy") + ".log");
            }

        }
    }
}
