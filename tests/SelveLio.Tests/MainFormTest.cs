/*
 * Checks Main without a device: the title and combo items, which setpoint box the app and mode
 * combos leave enabled, the key filters of the voltage and current boxes, and how controls and
 * fonts scale when the form is resized. Each test gets a new Main, which Dispose releases.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SelveLio.Tests
{
    public class MainFormTest : IDisposable
    {
        private readonly Main main = new Main();

        public void Dispose()
        {
            main.Dispose();
        }

        [Fact]
        public void StartShowsTheTitleAndTheComboItems()
        {
            main.Show();

            Assert.Equal("CN028-2 SelveLio (DAB) Solution v1.03 (CAN)", main.Text);
            Assert.Equal(new object[] { "Converter", "Inverter", "EV charger" }, main.Get<ComboBox>("cmbApp").Items.Cast<object>());
            Assert.Equal(new object[] { "CC", "CV" }, main.Get<ComboBox>("cmbOprtMode").Items.Cast<object>());
        }

        [Fact]
        public void ExactlyTheSetpointOfTheAppAndModeIsEnabledWhicheverComboChangedLast()
        {
            // expected[app, mode] names the one box left enabled: apps 0 and 1 use Isec in CC and
            // Vsec in CV, and app 2 uses Ibus and Vbus.
            string[,] expected = { { "tbxSetIsec", "tbxSetVsec" }, { "tbxSetIsec", "tbxSetVsec" }, { "tbxSetIbus", "tbxSetVbus" } };
            string[] boxes = { "tbxSetIsec", "tbxSetVsec", "tbxSetIbus", "tbxSetVbus" };

            for (int app = 0; app < 3; app++)
            {
                for (int mode = 0; mode < 2; mode++)
                {
                    main.Get<ComboBox>("cmbApp").SelectedIndex = app;
                    main.Get<ComboBox>("cmbOprtMode").SelectedIndex = mode;
                    // Both handlers are raised in turn and the boxes are checked after each one,
                    // so the result must not depend on which combo changed last.
                    foreach (string handler in new[] { "cmbApp_SelectedIndexChanged", "cmbOprtMode_SelectedIndexChanged" })
                    {
                        main.Raise(handler);
                        foreach (string box in boxes)
                        {
                            Assert.True(main.Get<TextBox>(box).Enabled == (box == expected[app, mode]), handler + " app " + app + " mode " + mode + ": " + box);
                        }
                    }
                }
            }
        }

        [Fact]
        public void KeyFiltersRejectSignsAndDotsOutOfPlace()
        {
            TextBox voltage = main.Get<TextBox>("tbxSetVbus");
            TextBox current = main.Get<TextBox>("tbxSetIbus");
            ToolStripStatusLabel status = main.Get<ToolStripStatusLabel>("toolStripStatusLabel1");

            // Press returns true when the filter rejects the key; the voltage box rejects both a
            // sign and a dot and shows the status message.
            Assert.True(Press("textBoxV_KeyPress", voltage, '-'));
            Assert.Equal("Please press valid key.", status.Text);
            Assert.True(Press("textBoxV_KeyPress", voltage, '.'));
            Assert.False(Press("textBoxV_KeyPress", voltage, '5'));
            // An accepted key clears the message again.
            Assert.Equal("", status.Text);

            // The current box accepts a leading minus on empty text, but with "-1.5" already
            // entered it rejects a second dot or minus; backspace is always let through.
            Assert.False(Press("textBoxI_KeyPress", current, '-'));
            current.Text = "-1.5";
            Assert.True(Press("textBoxI_KeyPress", current, '.'));
            Assert.True(Press("textBoxI_KeyPress", current, '-'));
            Assert.Equal("Please press valid key.", status.Text);
            Assert.False(Press("textBoxI_KeyPress", current, '\b'));
            Assert.Equal("", status.Text);
        }

        [Fact]
        public void ResizingScalesAControlAboutItsCentreAndItsFontByTheSmallerScale()
        {
            Control panel = main.Controls[0];
            Button button = main.Get<Button>("btnOD");
            Rectangle before = button.Bounds;
            float fontSize = button.Font.Size;
            double width = panel.Width, height = panel.Height;

            // Width grows by 3/2 and height by 5/4; the scales are then measured on the first
            // child panel rather than taken from these factors.
            main.ClientSize = new Size(main.ClientSize.Width * 3 / 2, main.ClientSize.Height * 5 / 4);

            double scaleX = panel.Width / width, scaleY = panel.Height / height;
            Assert.True(scaleX > 1.4 && scaleY > 1.2);
            Assert.Equal(Convert.ToInt32(before.Width * scaleX), button.Width);
            Assert.Equal(Convert.ToInt32(before.Height * scaleY), button.Height);
            // The centre is kept in proportion: for Left 100, Width 80 and scaleX 1.5, the centre
            // 140 moves to 210, and half the new width (60) is taken off, which gives 150.
            Assert.Equal(Convert.ToInt32((before.Left + before.Width / 2) * scaleX - before.Width * scaleX / 2), button.Left);
            Assert.Equal(Convert.ToInt32((before.Top + before.Height / 2) * scaleY - before.Height * scaleY / 2), button.Top);
            // The font uses the smaller of the two scales so text still fits along the tighter
            // axis; the sizes are compared to 3 decimals.
            Assert.Equal(fontSize * Math.Min(scaleX, scaleY), button.Font.Size, 3);
        }

        private bool Press(string handler, TextBox box, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            main.Raise(handler, box, e);
            return e.Handled;
        }
    }
}
