/*
 * Drives a real Main through FormDriver, calling its private handlers and reading its private
 * fields, to check the CAN work behind Open Device: settings written and read back, run and stop,
 * fault lamps and reset, the SPS button, chart series and the watchdog. Each test gets its own
 * Main and ends in Dispose, which closes the device if the test left it open. Commands from a
 * button leave on a later timer2 tick, so Send waits for user_command to return to 0. WaitFor
 * calls tmrCanRead_Tick between polls, because nothing else pumps the received frames into the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace SelveLio.Tests
{
    /// <summary>
    /// The jobs behind Open Device, run against the board of the ECANVCI stand-in.
    /// </summary>
    public class CanJobsTest : IDisposable
    {
        private readonly Main main = new Main();

        /// <summary>
        /// Shorthand for the text of the private TextBox field with that name.
        /// </summary>
        private string Text(string box)
        {
            return main.Get<TextBox>(box).Text;
        }

        /// <summary>Clicks a button whose command goes out on the next timer2 tick.</summary>
        private void Send(string handler)
        {
            main.Raise(handler);
            // Returning before user_command is 0 would let the next step change the boxes or queue
            // a command while this one is still waiting to go out.
            main.WaitFor(() => main.Get<byte>("user_command") == 0);
        }

        private void Open()
        {
            main.Raise("btnOD_Click");
            // The button text changes inside the click handler, so it is checked at once without
            // waiting.
            Assert.Equal("Close Device", main.Get<Button>("btnOD").Text);
            // The board answers the connect frame with its settings; 38 is the last of them.
            main.WaitFor(() => Text("tbSPS") != "");
        }

        private void WriteSettings1()
        {
            // App index 2 with mode 0 is one of the combinations the form accepts; the four values
            // set here are the ones later tests expect back (160 and 380 on the monitor, -1.5 and
            // 12.5 on a read).
            main.Get<ComboBox>("cmbApp").SelectedIndex = 2;
            main.Get<ComboBox>("cmbOprtMode").SelectedIndex = 0;
            main.Get<TextBox>("tbxSetVsec").Text = "160";
            main.Get<TextBox>("tbxSetVbus").Text = "380";
            main.Get<TextBox>("tbxSetIsec").Text = "-1.5";
            main.Get<TextBox>("tbxSetIbus").Text = "12.5";
            Send("btnWrite1_Click");
        }

        public void Dispose()
        {
            // The close happens on a later tick rather than in the click, so Dispose waits for the
            // button text to revert before disposing the form.
            if (main.Get<Button>("btnOD").Text == "Close Device")
            {
                main.Raise("btnOD_Click");
                main.WaitFor(() => main.Get<Button>("btnOD").Text == "Open Device");
            }
            main.Dispose();
        }

        [Fact]
        public void OpenDeviceEnablesTheGroupsAndASecondClickClosesItOnTheNextTick()
        {
            string[] groups = { "gpControl", "gpChart", "tabControl1" };
            // Before a device is open, the setpoint and gain boxes start empty.
            Assert.Equal("", Text("tbxSetVsec") + Text("tbxSetIsec") + Text("tbxPIiKp"));

            Open();
            Assert.All(groups, name => Assert.True(main.Get<Control>(name).Enabled));
            // After OpenDevice every byte the board holds is zero.
            Assert.Equal(new[] { "0", "-328", "0.0000" }, new[] { Text("tbxSetVsec"), Text("tbxSetIsec"), Text("tbxPIiKp") });

            main.Raise("btnOD_Click");
            // The second click only requests the close; the groups are checked after the tick has
            // carried it out.
            main.WaitFor(() => main.Get<Button>("btnOD").Text == "Open Device");
            Assert.All(groups, name => Assert.False(main.Get<Control>(name).Enabled));

            // The close disposed timer2; opening again must start it anew.
            Open();
            // Send returns only once user_command is back at 0, so this passes only if the
            // reopened timer2 is ticking.
            Send("btnStop_Click");
        }

        [Fact]
        public void Settings1WrittenComeBackOnRead()
        {
            Open();
            WriteSettings1();
            // The boxes are cleared and both combos are moved to other indexes, so the read must
            // restore every one of them.
            foreach (string box in new[] { "tbxSetVsec", "tbxSetVbus", "tbxSetIsec", "tbxSetIbus" })
            {
                main.Get<TextBox>(box).Text = "";
            }
            main.Get<ComboBox>("cmbApp").SelectedIndex = 0;
            main.Get<ComboBox>("cmbOprtMode").SelectedIndex = 1;

            Send("btnRead1_Click");
            // The test waits on tbxSetIbus as the sign that the read reply has been applied.
            main.WaitFor(() => Text("tbxSetIbus") != "");

            Assert.Equal(2, main.Get<ComboBox>("cmbApp").SelectedIndex);
            Assert.Equal(0, main.Get<ComboBox>("cmbOprtMode").SelectedIndex);
            Assert.Equal("160", Text("tbxSetVsec"));
            Assert.Equal("380", Text("tbxSetVbus"));
            Assert.Equal("-1.5", Text("tbxSetIsec"));
            Assert.Equal("12.5", Text("tbxSetIbus"));
        }

        [Fact]
        public void WriteWithABoxWithoutANumberSendsNothingAndAsksForNumbers()
        {
            ToolStripStatusLabel status = main.Get<ToolStripStatusLabel>("toolStripStatusLabel1");

            Open();
            WriteSettings1();
            // Vsec is changed to 100 alongside an Ibus of "-", which is not a number; the read at
            // the end shows whether the 100 reached the board.
            main.Get<TextBox>("tbxSetVsec").Text = "100";
            main.Get<TextBox>("tbxSetIbus").Text = "-";
            Send("btnWrite1_Click");
            Assert.Equal("Please enter a number in every box.", status.Text);

            status.Text = "";
            // An empty tbSPS is enough to refuse Write2 with the same message.
            main.Get<TextBox>("tbSPS").Text = "";
            Send("btnWrite2_Click");
            Assert.Equal("Please enter a number in every box.", status.Text);

            main.Get<TextBox>("tbxSetVsec").Text = "";
            Send("btnRead1_Click");
            main.WaitFor(() => Text("tbxSetVsec") != "");
            // Getting 160 back rather than 100 shows that the refused write sent nothing.
            Assert.Equal("160", Text("tbxSetVsec"));
        }

        [Fact]
        public void Settings2WrittenComeBackOnReadInTheirFormats()
        {
            // Each row gives a box, the text written and the text expected after a read; the
            // formats differ by box, e.g. "0.001" in tbxPIiKi comes back as "0.001000" but "0.1"
            // in tbxPIvKp as "0.10000".
            string[,] values =
            {
                { "tbxPIiKp", "0.05", "0.0500" }, { "tbxPIiKi", "0.001", "0.001000" },
                { "tbxPIvKp", "0.1", "0.10000" }, { "tbxPIvKi", "0.002", "0.002000" },
                { "tbxPRiKp", "0.2", "0.2000" }, { "tbxPRiKr", "0.004", "0.004000" },
                { "tbxPRvKp", "0.05", "0.05000" }, { "tbxPRvKr", "0.008", "0.008000" },
                { "txtVsecRampStep", "1.5", "1.50" }, { "txtIsecRampStep", "0.25", "0.25" },
                { "txtVpriRampStep", "2.5", "2.50" }, { "txtIpriRampStep", "0.5", "0.50" },
                { "tbSPS", "1.5", "1.5" },
            };

            Open();
            for (int i = 0; i < values.GetLength(0); i++)
            {
                main.Get<TextBox>(values[i, 0]).Text = values[i, 1];
            }
            Send("btnWrite2_Click");
            for (int i = 0; i < values.GetLength(0); i++)
            {
                main.Get<TextBox>(values[i, 0]).Text = "";
            }

            Send("btnRead2_Click");
            // tbSPS is the last box the read fills, so once it is set all the others are too.
            main.WaitFor(() => Text("tbSPS") != "");

            for (int i = 0; i < values.GetLength(0); i++)
            {
                Assert.Equal(values[i, 2], Text(values[i, 0]));
            }
        }

        [Fact]
        public void RunShowsTheSetpointsAsMonitorValuesAndStopReturnsToStandby()
        {
            Chart chart = main.Get<Chart>("chart1");

            Open();
            WriteSettings1();
            Send("btnRun_Click");
            // While running, the app combo is disabled.
            Assert.False(main.Get<ComboBox>("cmbApp").Enabled);
            // Points[599] is the newest of the 600 points each series keeps, so waiting on it
            // being 160 waits for a monitor frame carrying the run setpoint.
            main.WaitFor(() => Text("tbxMonState") == "RUN" && chart.Series["VOUT"].Points[599] == 160);

            Assert.Equal("380", Text("tbxMonVbus"));
            Assert.Equal("160", Text("tbxMonVout"));
            Assert.Equal(380, chart.Series["VBUS"].Points[599]);
            Assert.Equal(600, chart.Series["VBUS"].Points.Count);

            Send("btnStop_Click");
            // Stop enables the app combo again at once; the STANDBY state arrives with a later
            // monitor frame.
            Assert.True(main.Get<ComboBox>("cmbApp").Enabled);
            main.WaitFor(() => Text("tbxMonState") == "STANDBY");
        }

        [Fact]
        public void AFaultLightsItsLampsAndErrorResetClearsThem()
        {
            string[] lamps = { "picErrIPoe", "picErrIsecOcp", "picErrIbusOcp", "picErrVoutOvp", "picErrVoutUvp", "picErrVbusOvp", "picErrVbusUvp", "picErrOtp", "picErrOlp", "picErrIZero" };

            // The variable is set only around Open and is cleared in finally, so a failing Open
            // does not leave it set for the tests that follow.
            Environment.SetEnvironmentVariable("ECANVCI_FAULT", "0x088");
            try
            {
                Open();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ECANVCI_FAULT", null);
            }
            // Waiting on both the state text and one lamp keeps the loop going until a frame has
            // updated the lamps as well.
            main.WaitFor(() => Text("tbxMonState") == "FAULT" && main.Get<PictureBox>("picErrOtp").BackColor == Color.Red);
            foreach (string lamp in lamps)
            {
                // Only these two of the ten lamps are expected to be red; every other lamp must
                // stay green.
                Color expected = lamp == "picErrVoutOvp" || lamp == "picErrOtp" ? Color.Red : Color.Green;
                Assert.Equal(expected, main.Get<PictureBox>(lamp).BackColor);
            }

            Send("btnErrRst_Click");
            // After the reset, every lamp must go back to green, not only the ones that were red.
            main.WaitFor(() => Text("tbxMonState") == "STANDBY" && main.Get<PictureBox>("picErrOtp").BackColor == Color.Green);
            Assert.All(lamps, lamp => Assert.Equal(Color.Green, main.Get<PictureBox>(lamp).BackColor));
        }

        [Fact]
        public void SpsButtonTogglesItsTextAndTheSpsBox()
        {
            Button sps = main.Get<Button>("btnSPS");

            Open();
            // The first click switches to SPS_DIS and enables tbSPS; a second click restores both.
            Send("btnSPS_Click");
            Assert.Equal("SPS_DIS", sps.Text);
            Assert.True(main.Get<TextBox>("tbSPS").Enabled);

            Send("btnSPS_Click");
            Assert.Equal("SPS_EN", sps.Text);
            Assert.False(main.Get<TextBox>("tbSPS").Enabled);
        }

        [Fact]
        public void AnUncheckedSeriesLeavesTheLegendButKeepsUpdating()
        {
            // The series is fetched before Open; the test goes on reading this same object
            // afterwards.
            Series vbus = main.Get<Chart>("chart1").Series["VBUS"];

            Open();
            WriteSettings1();
            // Unchecking chkVAC makes VBUS transparent and drops it from the legend, while its
            // points keep arriving, as the wait on 380 shows.
            main.Get<CheckBox>("chkVAC").Checked = false;
            Send("btnRun_Click");
            main.WaitFor(() => vbus.Points[599] == 380);

            Assert.Equal(Color.Transparent, vbus.Color);
            Assert.False(vbus.IsVisibleInLegend);
            Assert.True(main.Get<Chart>("chart1").Series["VOUT"].IsVisibleInLegend);
        }

        [Fact]
        public void WatchdogReportsTwoTicksWithoutMonitorFrame()
        {
            ToolStripStatusLabel status = main.Get<ToolStripStatusLabel>("toolStripStatusLabel1");

            Open();
            main.Raise("timer1_Tick");
            // Raise does not pump tmrCanRead, so no monitor frame is read between the two ticks
            // that follow; once WDT is 0, the first tick leaves the status empty and the second
            // reports the missing data.
            main.WaitFor(() => main.Get<uint>("WDT") == 0);
            main.Raise("timer1_Tick");
            Assert.Equal("", status.Text);

            main.Raise("timer1_Tick");
            Assert.Equal("No received data.", status.Text);
        }
    }
}
