// Installer tests: runs a custom action, closing each message box it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

static class MessageBoxes
{
    // Runs the action, closing each message box it shows; returns the boxes' captions.
    public static List<string> Boxes(Func<Session, ActionResult> action, Session session)
    {
        List<string> boxes = new List<string>();
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().ToArray()) { boxes.Add(box.Text); box.Close(); }
        };
        timer.Start();
        Assert.Equal(ActionResult.Success, action(session));
        timer.Stop();
        return boxes;
    }
}
