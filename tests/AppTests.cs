/*
 * Checks that App.Start shows a visible window titled WAP and returns once that window closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using WAP.ApplicationInstanceNameSpace.Core;
using Xunit;

public class AppTests
{
    [Fact]
    public void StartShowsTheWapWindowAndReturnsWhenItIsClosed()
    {
        String title = null;
        bool visible = false;
        Thread ui = new Thread(() =>
        {
            EventHandler closeWhenShown = null;
            // The handler unhooks itself first so it acts on the first idle only, after the form
            // is shown, recording its state before closing it.
            closeWhenShown = (sender, e) =>
            {
                Application.Idle -= closeWhenShown;
                Form window = Application.OpenForms[0];
                title = window.Text;
                visible = window.Visible;
                window.Close();
            };
            Application.Idle += closeWhenShown;
            App.Instance.Start(new String[0]);
        });
        // Windows Forms needs a single-threaded apartment thread.
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();

        Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "Start did not return");
        Assert.Equal("WAP", title);
        Assert.True(visible);
    }
}
