/*
 * A Windows Forms tool that sends voltage, current, controller-gain and ramp settings to a device
 * over a CAN adapter and plots what the device reports back; a serial-packet path sits alongside
 * it but its connect controls are hidden. Buttons only record a pending command in user_command,
 * and the 500 ms timer2 tick turns it into 8-byte frames queued in mCan's send ring through
 * CanWrite. The 50 ms tmrCanRead tick drains mCan's receive ring, decodes each frame by ID into
 * the setting and monitor boxes, and sets f_monitor when the last monitor frame arrives. The next
 * timer2 tick then scrolls the chart and repaints the error lamps. timer1 counts ticks without
 * monitor data, and resizing the window rescales every named control from sizes recorded once at
 * construction.
 */
namespace SelveLio
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO.Ports;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.Threading;

    /// <summary>
    /// The single form: it holds the designer layout, the proportional resize logic, the serial and
    /// CAN command paths and the timers that pace them.
    /// </summary>
    public class Main : Form
    {
        /// <summary>
        /// Designer-created controls. GetAllInitInfo keys its table by Name, so every control here
        /// needs a unique non-empty Name to be rescaled.
        /// </summary>
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox gpError;
        /// <summary>
        /// Error lamps. They start gray, and RefreshErr later paints each one red or green from one
        /// bit of Err_code.
        /// </summary>
        private System.Windows.Forms.PictureBox picErrOlp;
        private System.Windows.Forms.PictureBox picErrOtp;
        private System.Windows.Forms.PictureBox picErrVbusUvp;
        private System.Windows.Forms.PictureBox picErrVbusOvp;
        private System.Windows.Forms.PictureBox picErrVoutUvp;
        private System.Windows.Forms.PictureBox picErrVoutOvp;
        private System.Windows.Forms.PictureBox picErrIbusOcp;
        private System.Windows.Forms.Button btnErrRst;
        private System.Windows.Forms.PictureBox picErrIsecOcp;
        private System.Windows.Forms.PictureBox picErrIPoe;
        private System.Windows.Forms.Label lbErrOlp;
        private System.Windows.Forms.Label lbErrOtp;
        private System.Windows.Forms.Label lbErrVbusUvp;
        private System.Windows.Forms.Label lbErrVbusOvp;
        private System.Windows.Forms.Label lbErrVoutUvp;
        private System.Windows.Forms.Label lbErrVoutOvp;
        private System.Windows.Forms.Label lbErrIbusOcp;
        private System.Windows.Forms.Label lbErrIsecOcp;
        private System.Windows.Forms.Label lbErrIPoe;
        private System.Windows.Forms.GroupBox gpSetting1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbApp;
        private System.Windows.Forms.TextBox tbxSetVsec;
        private System.Windows.Forms.Label lbSetVsec;
        private System.Windows.Forms.Label lbSetApp;
        private System.Windows.Forms.TextBox tbxSetVbus;
        private System.Windows.Forms.Label lbSetVbus;
        private System.Windows.Forms.Button btnWrite1;
        private System.Windows.Forms.Button btnRead1;
        private System.Windows.Forms.GroupBox gpMonitor;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox tbxMonState;
        private System.Windows.Forms.Label lbMonState;
        private System.Windows.Forms.TextBox tbxMonTemp;
        private System.Windows.Forms.Label lbMonTemp;
        private System.Windows.Forms.TextBox tbxMonPWR;
        private System.Windows.Forms.Label lbMonPWR;
        private System.Windows.Forms.TextBox tbxMonIout;
        private System.Windows.Forms.Label lbMonIout;
        private System.Windows.Forms.TextBox tbxMonVout;
        private System.Windows.Forms.Label lbMonVout;
        private System.Windows.Forms.TextBox tbxMonIbus;
        private System.Windows.Forms.Label lbMonIbus;
        private System.Windows.Forms.TextBox tbxMonVbus;
        private System.Windows.Forms.Label lbMonVbus;
        private System.Windows.Forms.GroupBox gpControl;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.GroupBox gpConnect;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.ComboBox cmbCOM;
        private System.Windows.Forms.Label lbCOM;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.PictureBox picErrIZero;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbxSetIsec;
        private System.Windows.Forms.Label lbSetIsec;
        private System.Windows.Forms.ComboBox cmbOprtMode;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox gpChart;
        private System.Windows.Forms.Label lbChartY1;
        private System.Windows.Forms.Label lbChartY2;
        private System.Windows.Forms.Label lbChartX;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private System.Windows.Forms.CheckBox chkIAC;
        private System.Windows.Forms.CheckBox chkVAC;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbxSetIbus;
        private System.Windows.Forms.Label lbSetIbus;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox gpSetting2;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.Button btnPassword;
        private System.Windows.Forms.TextBox tbxPassword;
        private System.Windows.Forms.TextBox txtIpriRampStep;
        private System.Windows.Forms.TextBox txtVpriRampStep;
        private System.Windows.Forms.TextBox txtIsecRampStep;
        private System.Windows.Forms.TextBox txtVsecRampStep;
        private System.Windows.Forms.TextBox tbxPRvKr;
        private System.Windows.Forms.TextBox tbxPRvKp;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lbPRvKr;
        private System.Windows.Forms.Label lbPRvKp;
        private System.Windows.Forms.TextBox tbxPIvKi;
        private System.Windows.Forms.Label lbSPS;
        private System.Windows.Forms.Label lbPIvKi;
        private System.Windows.Forms.Button btnWrite2;
        private System.Windows.Forms.Button btnRead2;
        private System.Windows.Forms.TextBox tbxPIvKp;
        private System.Windows.Forms.Label lbPIvKp;
        private System.Windows.Forms.TextBox tbxPRiKr;
        private System.Windows.Forms.Label lbPRiKr;
        private System.Windows.Forms.TextBox tbxPIiKi;
        private System.Windows.Forms.TextBox tbSPS;
        private System.Windows.Forms.TextBox tbxPRiKp;
        private System.Windows.Forms.Label lbPIiKi;
        private System.Windows.Forms.Label lbPRiKp;
        private System.Windows.Forms.TextBox tbxPIiKp;
        private System.Windows.Forms.Label lbPIiKp;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lbMonTempHVunit;
        private System.Windows.Forms.TextBox tbxMonTempHV;
        private System.Windows.Forms.Label lbMonTempHV;
        private System.Windows.Forms.Button btnOD;
        /// <summary>
        /// Polls the CAN receive ring every 50 ms once CanOpenDevice has enabled it.
        /// </summary>
        private System.Windows.Forms.Timer tmrCanRead;
        /// <summary>
        /// The 3000 ms watchdog tick that counts WDT.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnSPS;

        /// <summary>
        /// Command codes. The same numbers go out as the serial packet command byte and, for
        /// ERR_RST, SPS_EN, SPS_DIS, RUN, STOP and CONNECT, as the CAN frame ID itself.
        /// </summary>
        private const byte CMD_CONNECT = 1;
        private const byte CMD_DISCONNECT = 2;
        /// <summary>
        /// CMD_CLOSE has the same value as CMD_DISCONNECT, so a queued close reaches timer2_Tick as
        /// case 2, which sends a frame with the disconnect ID.
        /// </summary>
        private const byte CMD_CLOSE = 2;
        private const byte CMD_RUN = 3;
        private const byte CMD_STOP = 4;
        private const byte CMD_MONITOR = 5;
        private const byte CMD_ERR_RST = 6;
        private const byte CMD_REQSET1 = 7;
        /// <summary>
        /// CMD_READ1 and CMD_READ2 equal CMD_REQSET1 and CMD_REQSET2; the serial methods use the
        /// REQSET names, the button handlers the READ names.
        /// </summary>
        private const byte CMD_READ1 = 7;
        private const byte CMD_REQSET2 = 8;
        private const byte CMD_READ2 = 8;
        private const byte CMD_REQ = 9;
        /// <summary>
        /// Announces the data length of the write that follows: 10 bytes for Write1, 26 for Write2.
        /// </summary>
        private const byte CMD_CMDLEN = 10;
        private const byte CMD_WRITE1 = 11;
        private const byte CMD_WRITE2 = 12;
        private const byte CMD_SPS_EN = 13;
        private const byte CMD_SPS_DIS = 14;

        /// <summary>
        /// Adapter type and index passed to every ECANDLL call; channel 0 is passed separately in
        /// each call.
        /// </summary>
        private const uint CAN_DEVICE_TYPE = 1;
        private const uint CAN_DEVICE_INDEX = 0;
        /// <summary>
        /// Selects one row of the timing table in CanOpenDevice; being a constant, only that row
        /// ever runs.
        /// </summary>
        private const byte CAN_BAUD_SELECT = 3;
        /// <summary>
        /// Length of mCan's send and receive rings; CanWrite and CanReadMessages wrap their indexes
        /// to 0 on reaching it.
        /// </summary>
        private const uint AM_CAN_RECQUEUE_SIZE = 10000;

        /// <summary>
        /// Width and height of the form's first child (panel1) when GetAllInitInfo ran; the
        /// baseline for scaleX and scaleY.
        /// </summary>
        private double formWidth;
        private double formHeight;
        /// <summary>
        /// Current size divided by baseline, set by ControlsChangeInit before each ControlsChange
        /// pass.
        /// </summary>
        private double scaleX;
        private double scaleY;
        /// <summary>
        /// Serial link, created anew by each Connect; the other serial methods dereference it, so
        /// Connect must come first.
        /// </summary>
        public SerialPortControl serialPort;
        /// <summary>
        /// Paces the command and chart work in timer2_Tick every timer2_interval ms.
        /// </summary>
        private MillisecondTimer timer2;
        /// <summary>
        /// Latest 16-bit error word from the device, high byte first; read by RefreshErr.
        /// </summary>
        private int Err_code;
        /// <summary>
        /// Latest decoded voltages, kept so RefreshChart can append them on a later tick than the
        /// one that decoded them.
        /// </summary>
        private double vbus;
        private double vout;
        /// <summary>
        /// Copy of CAN_BAUD_SELECT used as the switch key in CanOpenDevice.
        /// </summary>
        private byte m_Baudrate;
        /// <summary>
        /// Receive and transmit error counts from the last successful ReadErrInfo.
        /// </summary>
        private uint CanRxErrCnt;
        private uint CanTxErrCnt;
        private uint CanErrCode;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Per control Name, the text 'centerX,centerY,width,height,fontSize' at baseline size,
        /// written by GetAllInitInfo and split back apart by ControlsChange.
        /// </summary>
        private Dictionary<string, string> ControlsInfo = new Dictionary<string, string>();
        /// <summary>
        /// timer2 period in ms, also shown under the chart's X axis. With 600 points the chart
        /// spans 600 × 500 ms = 300 s.
        /// </summary>
        private int timer2_interval = 500;
        /// <summary>
        /// 1 while the CAN device is open, 0 otherwise; btnOD_Click uses it to choose between
        /// opening and closing.
        /// </summary>
        private byte m_connect = 0;
        /// <summary>
        /// Owns the send and receive rings and the EnableProc switch; CanWrite advances the send
        /// head and CanReadMessages the receive tail, each wrapping at AM_CAN_RECQUEUE_SIZE.
        /// </summary>
        private ComProc mCan = new ComProc();
        /// <summary>
        /// Eight-byte payload for the command frames that carry no data; the same array is assigned
        /// to every such frame.
        /// </summary>
        private byte[] dummy = new byte[8];
        /// <summary>
        /// Set by CanReadMessages when the third monitor frame arrives, and cleared by timer2_Tick
        /// once it has redrawn the chart and lamps.
        /// </summary>
        private bool f_monitor = false;
        /// <summary>
        /// The one pending command, 0 when none. A second click before the next timer2 tick
        /// replaces the first.
        /// </summary>
        private byte user_command = 0;
        /// <summary>
        /// Count of timer1 ticks since the last first monitor frame; CanReadMessages resets it to
        /// 0.
        /// </summary>
        private uint WDT = 0;

        /// <summary>
        /// Disposes the designer container, which owns tmrCanRead and timer1; child controls go
        /// with the base Form's dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: it creates each control, suspends layout while the form's resources
        /// supply positions, texts and sizes, wires the event handlers, and sets up the three chart
        /// series and the two timers before resuming layout. VOUT is drawn against the secondary Y
        /// axis and noUse has a blank legend entry. panel1 is added to the form first, so it
        /// becomes Controls[0], which the resize code treats as the root.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gpChart = new System.Windows.Forms.GroupBox();
            this.lbChartY1 = new System.Windows.Forms.Label();
            this.lbChartY2 = new System.Windows.Forms.Label();
            this.lbChartX = new System.Windows.Forms.Label();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chkIAC = new System.Windows.Forms.CheckBox();
            this.chkVAC = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.gpError = new System.Windows.Forms.GroupBox();
            this.picErrIZero = new System.Windows.Forms.PictureBox();
            this.picErrOlp = new System.Windows.Forms.PictureBox();
            this.picErrOtp = new System.Windows.Forms.PictureBox();
            this.picErrVbusUvp = new System.Windows.Forms.PictureBox();
            this.picErrVbusOvp = new System.Windows.Forms.PictureBox();
            this.picErrVoutUvp = new System.Windows.Forms.PictureBox();
            this.picErrVoutOvp = new System.Windows.Forms.PictureBox();
            this.picErrIbusOcp = new System.Windows.Forms.PictureBox();
            this.btnErrRst = new System.Windows.Forms.Button();
            this.picErrIsecOcp = new System.Windows.Forms.PictureBox();
            this.picErrIPoe = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lbErrOlp = new System.Windows.Forms.Label();
            this.lbErrOtp = new System.Windows.Forms.Label();
            this.lbErrVbusUvp = new System.Windows.Forms.Label();
            this.lbErrVbusOvp = new System.Windows.Forms.Label();
            this.lbErrVoutUvp = new System.Windows.Forms.Label();
            this.lbErrVoutOvp = new System.Windows.Forms.Label();
            this.lbErrIbusOcp = new System.Windows.Forms.Label();
            this.lbErrIsecOcp = new System.Windows.Forms.Label();
            this.lbErrIPoe = new System.Windows.Forms.Label();
            this.gpSetting1 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbOprtMode = new System.Windows.Forms.ComboBox();
            this.cmbApp = new System.Windows.Forms.ComboBox();
            this.tbxSetIsec = new System.Windows.Forms.TextBox();
            this.tbxSetVsec = new System.Windows.Forms.TextBox();
            this.lbSetIsec = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lbSetVsec = new System.Windows.Forms.Label();
            this.lbSetApp = new System.Windows.Forms.Label();
            this.tbxSetIbus = new System.Windows.Forms.TextBox();
            this.lbSetIbus = new System.Windows.Forms.Label();
            this.tbxSetVbus = new System.Windows.Forms.TextBox();
            this.lbSetVbus = new System.Windows.Forms.Label();
            this.btnWrite1 = new System.Windows.Forms.Button();
            this.btnRead1 = new System.Windows.Forms.Button();
            this.gpMonitor = new System.Windows.Forms.GroupBox();
            this.lbMonTempHVunit = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.tbxMonState = new System.Windows.Forms.TextBox();
            this.lbMonState = new System.Windows.Forms.Label();
            this.tbxMonTempHV = new System.Windows.Forms.TextBox();
            this.lbMonTempHV = new System.Windows.Forms.Label();
            this.tbxMonTemp = new System.Windows.Forms.TextBox();
            this.lbMonTemp = new System.Windows.Forms.Label();
            this.tbxMonPWR = new System.Windows.Forms.TextBox();
            this.lbMonPWR = new System.Windows.Forms.Label();
            this.tbxMonIout = new System.Windows.Forms.TextBox();
            this.lbMonIout = new System.Windows.Forms.Label();
            this.tbxMonVout = new System.Windows.Forms.TextBox();
            this.lbMonVout = new System.Windows.Forms.Label();
            this.tbxMonIbus = new System.Windows.Forms.TextBox();
            this.lbMonIbus = new System.Windows.Forms.Label();
            this.tbxMonVbus = new System.Windows.Forms.TextBox();
            this.lbMonVbus = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.gpSetting2 = new System.Windows.Forms.GroupBox();
            this.btnSPS = new System.Windows.Forms.Button();
            this.lbPassword = new System.Windows.Forms.Label();
            this.btnPassword = new System.Windows.Forms.Button();
            this.tbxPassword = new System.Windows.Forms.TextBox();
            this.txtIpriRampStep = new System.Windows.Forms.TextBox();
            this.txtVpriRampStep = new System.Windows.Forms.TextBox();
            this.txtIsecRampStep = new System.Windows.Forms.TextBox();
            this.txtVsecRampStep = new System.Windows.Forms.TextBox();
            this.tbxPRvKr = new System.Windows.Forms.TextBox();
            this.tbxPRvKp = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lbPRvKr = new System.Windows.Forms.Label();
            this.lbPRvKp = new System.Windows.Forms.Label();
            this.tbxPIvKi = new System.Windows.Forms.TextBox();
            this.lbSPS = new System.Windows.Forms.Label();
            this.lbPIvKi = new System.Windows.Forms.Label();
            this.btnWrite2 = new System.Windows.Forms.Button();
            this.btnRead2 = new System.Windows.Forms.Button();
            this.tbxPIvKp = new System.Windows.Forms.TextBox();
            this.lbPIvKp = new System.Windows.Forms.Label();
            this.tbxPRiKr = new System.Windows.Forms.TextBox();
            this.lbPRiKr = new System.Windows.Forms.Label();
            this.tbxPIiKi = new System.Windows.Forms.TextBox();
            this.tbSPS = new System.Windows.Forms.TextBox();
            this.tbxPRiKp = new System.Windows.Forms.TextBox();
            this.lbPIiKi = new System.Windows.Forms.Label();
            this.lbPRiKp = new System.Windows.Forms.Label();
            this.tbxPIiKp = new System.Windows.Forms.TextBox();
            this.lbPIiKp = new System.Windows.Forms.Label();
            this.gpControl = new System.Windows.Forms.GroupBox();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.gpConnect = new System.Windows.Forms.GroupBox();
            this.btnOD = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.cmbCOM = new System.Windows.Forms.ComboBox();
            this.lbCOM = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.tmrCanRead = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gpChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.gpError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIZero)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrOlp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrOtp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVbusUvp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVbusOvp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVoutUvp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVoutOvp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIbusOcp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIsecOcp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIPoe)).BeginInit();
            this.gpSetting1.SuspendLayout();
            this.gpMonitor.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.gpSetting2.SuspendLayout();
            this.gpControl.SuspendLayout();
            this.gpConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gpChart);
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Controls.Add(this.gpControl);
            this.panel1.Controls.Add(this.gpConnect);
            this.panel1.Controls.Add(this.picLogo);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // gpChart
            // 
            resources.ApplyResources(this.gpChart, "gpChart");
            this.gpChart.Controls.Add(this.lbChartY1);
            this.gpChart.Controls.Add(this.lbChartY2);
            this.gpChart.Controls.Add(this.lbChartX);
            this.gpChart.Controls.Add(this.chart1);
            this.gpChart.Controls.Add(this.chkIAC);
            this.gpChart.Controls.Add(this.chkVAC);
            this.gpChart.Name = "gpChart";
            this.gpChart.TabStop = false;
            // 
            // lbChartY1
            // 
            resources.ApplyResources(this.lbChartY1, "lbChartY1");
            this.lbChartY1.BackColor = System.Drawing.Color.White;
            this.lbChartY1.Name = "lbChartY1";
            // 
            // lbChartY2
            // 
            resources.ApplyResources(this.lbChartY2, "lbChartY2");
            this.lbChartY2.BackColor = System.Drawing.Color.White;
            this.lbChartY2.Name = "lbChartY2";
            // 
            // lbChartX
            // 
            resources.ApplyResources(this.lbChartX, "lbChartX");
            this.lbChartX.BackColor = System.Drawing.Color.White;
            this.lbChartX.Name = "lbChartX";
            // 
            // chart1
            // 
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Top;
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            resources.ApplyResources(this.chart1, "chart1");
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series1.Color = System.Drawing.Color.FromArgb(255, 128, 0);
            series1.Legend = "Legend1";
            series1.Name = "VBUS";
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series2.Color = System.Drawing.Color.Blue;
            series2.Legend = "Legend1";
            series2.Name = "VOUT";
            series2.YAxisType = System.Windows.Forms.DataVisualization.Charting.AxisType.Secondary;
            series3.ChartArea = "ChartArea1";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series3.Legend = "Legend1";
            series3.LegendText = " ";
            series3.Name = "noUse";
            this.chart1.Series.Add(series1);
            this.chart1.Series.Add(series2);
            this.chart1.Series.Add(series3);
            // 
            // chkIAC
            // 
            resources.ApplyResources(this.chkIAC, "chkIAC");
            this.chkIAC.Checked = true;
            this.chkIAC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIAC.Name = "chkIAC";
            this.chkIAC.UseVisualStyleBackColor = true;
            // 
            // chkVAC
            // 
            resources.ApplyResources(this.chkVAC, "chkVAC");
            this.chkVAC.Checked = true;
            this.chkVAC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVAC.Name = "chkVAC";
            this.chkVAC.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.gpError);
            this.tabPage3.Controls.Add(this.gpSetting1);
            this.tabPage3.Controls.Add(this.gpMonitor);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            // 
            // gpError
            // 
            this.gpError.Controls.Add(this.picErrIZero);
            this.gpError.Controls.Add(this.picErrOlp);
            this.gpError.Controls.Add(this.picErrOtp);
            this.gpError.Controls.Add(this.picErrVbusUvp);
            this.gpError.Controls.Add(this.picErrVbusOvp);
            this.gpError.Controls.Add(this.picErrVoutUvp);
            this.gpError.Controls.Add(this.picErrVoutOvp);
            this.gpError.Controls.Add(this.picErrIbusOcp);
            this.gpError.Controls.Add(this.btnErrRst);
            this.gpError.Controls.Add(this.picErrIsecOcp);
            this.gpError.Controls.Add(this.picErrIPoe);
            this.gpError.Controls.Add(this.label8);
            this.gpError.Controls.Add(this.lbErrOlp);
            this.gpError.Controls.Add(this.lbErrOtp);
            this.gpError.Controls.Add(this.lbErrVbusUvp);
            this.gpError.Controls.Add(this.lbErrVbusOvp);
            this.gpError.Controls.Add(this.lbErrVoutUvp);
            this.gpError.Controls.Add(this.lbErrVoutOvp);
            this.gpError.Controls.Add(this.lbErrIbusOcp);
            this.gpError.Controls.Add(this.lbErrIsecOcp);
            this.gpError.Controls.Add(this.lbErrIPoe);
            resources.ApplyResources(this.gpError, "gpError");
            this.gpError.Name = "gpError";
            this.gpError.TabStop = false;
            // 
            // picErrIZero
            // 
            this.picErrIZero.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrIZero, "picErrIZero");
            this.picErrIZero.Name = "picErrIZero";
            this.picErrIZero.TabStop = false;
            // 
            // picErrOlp
            // 
            this.picErrOlp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrOlp, "picErrOlp");
            this.picErrOlp.Name = "picErrOlp";
            this.picErrOlp.TabStop = false;
            // 
            // picErrOtp
            // 
            this.picErrOtp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrOtp, "picErrOtp");
            this.picErrOtp.Name = "picErrOtp";
            this.picErrOtp.TabStop = false;
            // 
            // picErrVbusUvp
            // 
            this.picErrVbusUvp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrVbusUvp, "picErrVbusUvp");
            this.picErrVbusUvp.Name = "picErrVbusUvp";
            this.picErrVbusUvp.TabStop = false;
            // 
            // picErrVbusOvp
            // 
            this.picErrVbusOvp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrVbusOvp, "picErrVbusOvp");
            this.picErrVbusOvp.Name = "picErrVbusOvp";
            this.picErrVbusOvp.TabStop = false;
            // 
            // picErrVoutUvp
            // 
            this.picErrVoutUvp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrVoutUvp, "picErrVoutUvp");
            this.picErrVoutUvp.Name = "picErrVoutUvp";
            this.picErrVoutUvp.TabStop = false;
            // 
            // picErrVoutOvp
            // 
            this.picErrVoutOvp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrVoutOvp, "picErrVoutOvp");
            this.picErrVoutOvp.Name = "picErrVoutOvp";
            this.picErrVoutOvp.TabStop = false;
            // 
            // picErrIbusOcp
            // 
            this.picErrIbusOcp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrIbusOcp, "picErrIbusOcp");
            this.picErrIbusOcp.Name = "picErrIbusOcp";
            this.picErrIbusOcp.TabStop = false;
            // 
            // btnErrRst
            // 
            resources.ApplyResources(this.btnErrRst, "btnErrRst");
            this.btnErrRst.Name = "btnErrRst";
            this.btnErrRst.UseVisualStyleBackColor = true;
            this.btnErrRst.Click += new System.EventHandler(this.btnErrRst_Click);
            // 
            // picErrIsecOcp
            // 
            this.picErrIsecOcp.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrIsecOcp, "picErrIsecOcp");
            this.picErrIsecOcp.Name = "picErrIsecOcp";
            this.picErrIsecOcp.TabStop = false;
            // 
            // picErrIPoe
            // 
            this.picErrIPoe.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.picErrIPoe, "picErrIPoe");
            this.picErrIPoe.Name = "picErrIPoe";
            this.picErrIPoe.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lbErrOlp
            // 
            resources.ApplyResources(this.lbErrOlp, "lbErrOlp");
            this.lbErrOlp.Name = "lbErrOlp";
            // 
            // lbErrOtp
            // 
            resources.ApplyResources(this.lbErrOtp, "lbErrOtp");
            this.lbErrOtp.Name = "lbErrOtp";
            // 
            // lbErrVbusUvp
            // 
            resources.ApplyResources(this.lbErrVbusUvp, "lbErrVbusUvp");
            this.lbErrVbusUvp.Name = "lbErrVbusUvp";
            // 
            // lbErrVbusOvp
            // 
            resources.ApplyResources(this.lbErrVbusOvp, "lbErrVbusOvp");
            this.lbErrVbusOvp.Name = "lbErrVbusOvp";
            // 
            // lbErrVoutUvp
            // 
            resources.ApplyResources(this.lbErrVoutUvp, "lbErrVoutUvp");
            this.lbErrVoutUvp.Name = "lbErrVoutUvp";
            // 
            // lbErrVoutOvp
            // 
            resources.ApplyResources(this.lbErrVoutOvp, "lbErrVoutOvp");
            this.lbErrVoutOvp.Name = "lbErrVoutOvp";
            // 
            // lbErrIbusOcp
            // 
            resources.ApplyResources(this.lbErrIbusOcp, "lbErrIbusOcp");
            this.lbErrIbusOcp.Name = "lbErrIbusOcp";
            // 
            // lbErrIsecOcp
            // 
            resources.ApplyResources(this.lbErrIsecOcp, "lbErrIsecOcp");
            this.lbErrIsecOcp.Name = "lbErrIsecOcp";
            // 
            // lbErrIPoe
            // 
            resources.ApplyResources(this.lbErrIPoe, "lbErrIPoe");
            this.lbErrIPoe.Name = "lbErrIPoe";
            // 
            // gpSetting1
            // 
            this.gpSetting1.Controls.Add(this.label12);
            this.gpSetting1.Controls.Add(this.label9);
            this.gpSetting1.Controls.Add(this.label11);
            this.gpSetting1.Controls.Add(this.label7);
            this.gpSetting1.Controls.Add(this.cmbOprtMode);
            this.gpSetting1.Controls.Add(this.cmbApp);
            this.gpSetting1.Controls.Add(this.tbxSetIsec);
            this.gpSetting1.Controls.Add(this.tbxSetVsec);
            this.gpSetting1.Controls.Add(this.lbSetIsec);
            this.gpSetting1.Controls.Add(this.label13);
            this.gpSetting1.Controls.Add(this.lbSetVsec);
            this.gpSetting1.Controls.Add(this.lbSetApp);
            this.gpSetting1.Controls.Add(this.tbxSetIbus);
            this.gpSetting1.Controls.Add(this.lbSetIbus);
            this.gpSetting1.Controls.Add(this.tbxSetVbus);
            this.gpSetting1.Controls.Add(this.lbSetVbus);
            this.gpSetting1.Controls.Add(this.btnWrite1);
            this.gpSetting1.Controls.Add(this.btnRead1);
            resources.ApplyResources(this.gpSetting1, "gpSetting1");
            this.gpSetting1.Name = "gpSetting1";
            this.gpSetting1.TabStop = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cmbOprtMode
            // 
            this.cmbOprtMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbOprtMode, "cmbOprtMode");
            this.cmbOprtMode.FormattingEnabled = true;
            this.cmbOprtMode.Items.AddRange(new object[] {
            resources.GetString("cmbOprtMode.Items"),
            resources.GetString("cmbOprtMode.Items1")});
            this.cmbOprtMode.Name = "cmbOprtMode";
            this.cmbOprtMode.SelectedIndexChanged += new System.EventHandler(this.cmbOprtMode_SelectedIndexChanged);
            // 
            // cmbApp
            // 
            this.cmbApp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbApp, "cmbApp");
            this.cmbApp.FormattingEnabled = true;
            this.cmbApp.Items.AddRange(new object[] {
            resources.GetString("cmbApp.Items"),
            resources.GetString("cmbApp.Items1"),
            resources.GetString("cmbApp.Items2")});
            this.cmbApp.Name = "cmbApp";
            this.cmbApp.SelectedIndexChanged += new System.EventHandler(this.cmbApp_SelectedIndexChanged);
            // 
            // tbxSetIsec
            // 
            resources.ApplyResources(this.tbxSetIsec, "tbxSetIsec");
            this.tbxSetIsec.Name = "tbxSetIsec";
            this.tbxSetIsec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // tbxSetVsec
            // 
            resources.ApplyResources(this.tbxSetVsec, "tbxSetVsec");
            this.tbxSetVsec.Name = "tbxSetVsec";
            this.tbxSetVsec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxV_KeyPress);
            // 
            // lbSetIsec
            // 
            resources.ApplyResources(this.lbSetIsec, "lbSetIsec");
            this.lbSetIsec.Name = "lbSetIsec";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // lbSetVsec
            // 
            resources.ApplyResources(this.lbSetVsec, "lbSetVsec");
            this.lbSetVsec.Name = "lbSetVsec";
            // 
            // lbSetApp
            // 
            resources.ApplyResources(this.lbSetApp, "lbSetApp");
            this.lbSetApp.Name = "lbSetApp";
            // 
            // tbxSetIbus
            // 
            resources.ApplyResources(this.tbxSetIbus, "tbxSetIbus");
            this.tbxSetIbus.Name = "tbxSetIbus";
            this.tbxSetIbus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // lbSetIbus
            // 
            resources.ApplyResources(this.lbSetIbus, "lbSetIbus");
            this.lbSetIbus.Name = "lbSetIbus";
            // 
            // tbxSetVbus
            // 
            resources.ApplyResources(this.tbxSetVbus, "tbxSetVbus");
            this.tbxSetVbus.Name = "tbxSetVbus";
            this.tbxSetVbus.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxV_KeyPress);
            // 
            // lbSetVbus
            // 
            resources.ApplyResources(this.lbSetVbus, "lbSetVbus");
            this.lbSetVbus.Name = "lbSetVbus";
            // 
            // btnWrite1
            // 
            resources.ApplyResources(this.btnWrite1, "btnWrite1");
            this.btnWrite1.Name = "btnWrite1";
            this.btnWrite1.UseVisualStyleBackColor = true;
            this.btnWrite1.Click += new System.EventHandler(this.btnWrite1_Click);
            // 
            // btnRead1
            // 
            resources.ApplyResources(this.btnRead1, "btnRead1");
            this.btnRead1.Name = "btnRead1";
            this.btnRead1.UseVisualStyleBackColor = true;
            this.btnRead1.Click += new System.EventHandler(this.btnRead1_Click);
            // 
            // gpMonitor
            // 
            this.gpMonitor.Controls.Add(this.lbMonTempHVunit);
            this.gpMonitor.Controls.Add(this.label5);
            this.gpMonitor.Controls.Add(this.label4);
            this.gpMonitor.Controls.Add(this.label3);
            this.gpMonitor.Controls.Add(this.label2);
            this.gpMonitor.Controls.Add(this.label1);
            this.gpMonitor.Controls.Add(this.label6);
            this.gpMonitor.Controls.Add(this.textBox2);
            this.gpMonitor.Controls.Add(this.textBox1);
            this.gpMonitor.Controls.Add(this.tbxMonState);
            this.gpMonitor.Controls.Add(this.lbMonState);
            this.gpMonitor.Controls.Add(this.tbxMonTempHV);
            this.gpMonitor.Controls.Add(this.lbMonTempHV);
            this.gpMonitor.Controls.Add(this.tbxMonTemp);
            this.gpMonitor.Controls.Add(this.lbMonTemp);
            this.gpMonitor.Controls.Add(this.tbxMonPWR);
            this.gpMonitor.Controls.Add(this.lbMonPWR);
            this.gpMonitor.Controls.Add(this.tbxMonIout);
            this.gpMonitor.Controls.Add(this.lbMonIout);
            this.gpMonitor.Controls.Add(this.tbxMonVout);
            this.gpMonitor.Controls.Add(this.lbMonVout);
            this.gpMonitor.Controls.Add(this.tbxMonIbus);
            this.gpMonitor.Controls.Add(this.lbMonIbus);
            this.gpMonitor.Controls.Add(this.tbxMonVbus);
            this.gpMonitor.Controls.Add(this.lbMonVbus);
            resources.ApplyResources(this.gpMonitor, "gpMonitor");
            this.gpMonitor.Name = "gpMonitor";
            this.gpMonitor.TabStop = false;
            // 
            // lbMonTempHVunit
            // 
            resources.ApplyResources(this.lbMonTempHVunit, "lbMonTempHVunit");
            this.lbMonTempHVunit.Name = "lbMonTempHVunit";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            // 
            // tbxMonState
            // 
            resources.ApplyResources(this.tbxMonState, "tbxMonState");
            this.tbxMonState.Name = "tbxMonState";
            this.tbxMonState.ReadOnly = true;
            // 
            // lbMonState
            // 
            resources.ApplyResources(this.lbMonState, "lbMonState");
            this.lbMonState.Name = "lbMonState";
            // 
            // tbxMonTempHV
            // 
            resources.ApplyResources(this.tbxMonTempHV, "tbxMonTempHV");
            this.tbxMonTempHV.Name = "tbxMonTempHV";
            this.tbxMonTempHV.ReadOnly = true;
            // 
            // lbMonTempHV
            // 
            resources.ApplyResources(this.lbMonTempHV, "lbMonTempHV");
            this.lbMonTempHV.Name = "lbMonTempHV";
            // 
            // tbxMonTemp
            // 
            resources.ApplyResources(this.tbxMonTemp, "tbxMonTemp");
            this.tbxMonTemp.Name = "tbxMonTemp";
            this.tbxMonTemp.ReadOnly = true;
            // 
            // lbMonTemp
            // 
            resources.ApplyResources(this.lbMonTemp, "lbMonTemp");
            this.lbMonTemp.Name = "lbMonTemp";
            // 
            // tbxMonPWR
            // 
            resources.ApplyResources(this.tbxMonPWR, "tbxMonPWR");
            this.tbxMonPWR.Name = "tbxMonPWR";
            this.tbxMonPWR.ReadOnly = true;
            // 
            // lbMonPWR
            // 
            resources.ApplyResources(this.lbMonPWR, "lbMonPWR");
            this.lbMonPWR.Name = "lbMonPWR";
            // 
            // tbxMonIout
            // 
            resources.ApplyResources(this.tbxMonIout, "tbxMonIout");
            this.tbxMonIout.Name = "tbxMonIout";
            this.tbxMonIout.ReadOnly = true;
            // 
            // lbMonIout
            // 
            resources.ApplyResources(this.lbMonIout, "lbMonIout");
            this.lbMonIout.Name = "lbMonIout";
            // 
            // tbxMonVout
            // 
            resources.ApplyResources(this.tbxMonVout, "tbxMonVout");
            this.tbxMonVout.Name = "tbxMonVout";
            this.tbxMonVout.ReadOnly = true;
            // 
            // lbMonVout
            // 
            resources.ApplyResources(this.lbMonVout, "lbMonVout");
            this.lbMonVout.Name = "lbMonVout";
            // 
            // tbxMonIbus
            // 
            resources.ApplyResources(this.tbxMonIbus, "tbxMonIbus");
            this.tbxMonIbus.Name = "tbxMonIbus";
            this.tbxMonIbus.ReadOnly = true;
            // 
            // lbMonIbus
            // 
            resources.ApplyResources(this.lbMonIbus, "lbMonIbus");
            this.lbMonIbus.Name = "lbMonIbus";
            // 
            // tbxMonVbus
            // 
            resources.ApplyResources(this.tbxMonVbus, "tbxMonVbus");
            this.tbxMonVbus.Name = "tbxMonVbus";
            this.tbxMonVbus.ReadOnly = true;
            // 
            // lbMonVbus
            // 
            resources.ApplyResources(this.lbMonVbus, "lbMonVbus");
            this.lbMonVbus.Name = "lbMonVbus";
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage4.Controls.Add(this.gpSetting2);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            // 
            // gpSetting2
            // 
            this.gpSetting2.Controls.Add(this.btnSPS);
            this.gpSetting2.Controls.Add(this.lbPassword);
            this.gpSetting2.Controls.Add(this.btnPassword);
            this.gpSetting2.Controls.Add(this.tbxPassword);
            this.gpSetting2.Controls.Add(this.txtIpriRampStep);
            this.gpSetting2.Controls.Add(this.txtVpriRampStep);
            this.gpSetting2.Controls.Add(this.txtIsecRampStep);
            this.gpSetting2.Controls.Add(this.txtVsecRampStep);
            this.gpSetting2.Controls.Add(this.tbxPRvKr);
            this.gpSetting2.Controls.Add(this.tbxPRvKp);
            this.gpSetting2.Controls.Add(this.label16);
            this.gpSetting2.Controls.Add(this.label15);
            this.gpSetting2.Controls.Add(this.label14);
            this.gpSetting2.Controls.Add(this.label20);
            this.gpSetting2.Controls.Add(this.label19);
            this.gpSetting2.Controls.Add(this.label18);
            this.gpSetting2.Controls.Add(this.label17);
            this.gpSetting2.Controls.Add(this.label10);
            this.gpSetting2.Controls.Add(this.lbPRvKr);
            this.gpSetting2.Controls.Add(this.lbPRvKp);
            this.gpSetting2.Controls.Add(this.tbxPIvKi);
            this.gpSetting2.Controls.Add(this.lbSPS);
            this.gpSetting2.Controls.Add(this.lbPIvKi);
            this.gpSetting2.Controls.Add(this.btnWrite2);
            this.gpSetting2.Controls.Add(this.btnRead2);
            this.gpSetting2.Controls.Add(this.tbxPIvKp);
            this.gpSetting2.Controls.Add(this.lbPIvKp);
            this.gpSetting2.Controls.Add(this.tbxPRiKr);
            this.gpSetting2.Controls.Add(this.lbPRiKr);
            this.gpSetting2.Controls.Add(this.tbxPIiKi);
            this.gpSetting2.Controls.Add(this.tbSPS);
            this.gpSetting2.Controls.Add(this.tbxPRiKp);
            this.gpSetting2.Controls.Add(this.lbPIiKi);
            this.gpSetting2.Controls.Add(this.lbPRiKp);
            this.gpSetting2.Controls.Add(this.tbxPIiKp);
            this.gpSetting2.Controls.Add(this.lbPIiKp);
            resources.ApplyResources(this.gpSetting2, "gpSetting2");
            this.gpSetting2.Name = "gpSetting2";
            this.gpSetting2.TabStop = false;
            // 
            // btnSPS
            // 
            resources.ApplyResources(this.btnSPS, "btnSPS");
            this.btnSPS.Name = "btnSPS";
            this.btnSPS.UseVisualStyleBackColor = true;
            this.btnSPS.Click += new System.EventHandler(this.btnSPS_Click);
            // 
            // lbPassword
            // 
            resources.ApplyResources(this.lbPassword, "lbPassword");
            this.lbPassword.Name = "lbPassword";
            // 
            // btnPassword
            // 
            resources.ApplyResources(this.btnPassword, "btnPassword");
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.UseVisualStyleBackColor = true;
            this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // tbxPassword
            // 
            resources.ApplyResources(this.tbxPassword, "tbxPassword");
            this.tbxPassword.Name = "tbxPassword";
            // 
            // txtIpriRampStep
            // 
            resources.ApplyResources(this.txtIpriRampStep, "txtIpriRampStep");
            this.txtIpriRampStep.Name = "txtIpriRampStep";
            this.txtIpriRampStep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // txtVpriRampStep
            // 
            resources.ApplyResources(this.txtVpriRampStep, "txtVpriRampStep");
            this.txtVpriRampStep.Name = "txtVpriRampStep";
            this.txtVpriRampStep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // txtIsecRampStep
            // 
            resources.ApplyResources(this.txtIsecRampStep, "txtIsecRampStep");
            this.txtIsecRampStep.Name = "txtIsecRampStep";
            this.txtIsecRampStep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // txtVsecRampStep
            // 
            resources.ApplyResources(this.txtVsecRampStep, "txtVsecRampStep");
            this.txtVsecRampStep.Name = "txtVsecRampStep";
            this.txtVsecRampStep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // tbxPRvKr
            // 
            resources.ApplyResources(this.tbxPRvKr, "tbxPRvKr");
            this.tbxPRvKr.Name = "tbxPRvKr";
            this.tbxPRvKr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // tbxPRvKp
            // 
            resources.ApplyResources(this.tbxPRvKp, "tbxPRvKp");
            this.tbxPRvKp.Name = "tbxPRvKp";
            this.tbxPRvKp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lbPRvKr
            // 
            resources.ApplyResources(this.lbPRvKr, "lbPRvKr");
            this.lbPRvKr.Name = "lbPRvKr";
            // 
            // lbPRvKp
            // 
            resources.ApplyResources(this.lbPRvKp, "lbPRvKp");
            this.lbPRvKp.Name = "lbPRvKp";
            // 
            // tbxPIvKi
            // 
            resources.ApplyResources(this.tbxPIvKi, "tbxPIvKi");
            this.tbxPIvKi.Name = "tbxPIvKi";
            this.tbxPIvKi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // lbSPS
            // 
            resources.ApplyResources(this.lbSPS, "lbSPS");
            this.lbSPS.Name = "lbSPS";
            // 
            // lbPIvKi
            // 
            resources.ApplyResources(this.lbPIvKi, "lbPIvKi");
            this.lbPIvKi.Name = "lbPIvKi";
            // 
            // btnWrite2
            // 
            resources.ApplyResources(this.btnWrite2, "btnWrite2");
            this.btnWrite2.Name = "btnWrite2";
            this.btnWrite2.UseVisualStyleBackColor = true;
            this.btnWrite2.Click += new System.EventHandler(this.btnWrite2_Click);
            // 
            // btnRead2
            // 
            resources.ApplyResources(this.btnRead2, "btnRead2");
            this.btnRead2.Name = "btnRead2";
            this.btnRead2.UseVisualStyleBackColor = true;
            this.btnRead2.Click += new System.EventHandler(this.btnRead2_Click);
            // 
            // tbxPIvKp
            // 
            resources.ApplyResources(this.tbxPIvKp, "tbxPIvKp");
            this.tbxPIvKp.Name = "tbxPIvKp";
            this.tbxPIvKp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // lbPIvKp
            // 
            resources.ApplyResources(this.lbPIvKp, "lbPIvKp");
            this.lbPIvKp.Name = "lbPIvKp";
            // 
            // tbxPRiKr
            // 
            resources.ApplyResources(this.tbxPRiKr, "tbxPRiKr");
            this.tbxPRiKr.Name = "tbxPRiKr";
            this.tbxPRiKr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // lbPRiKr
            // 
            resources.ApplyResources(this.lbPRiKr, "lbPRiKr");
            this.lbPRiKr.Name = "lbPRiKr";
            // 
            // tbxPIiKi
            // 
            resources.ApplyResources(this.tbxPIiKi, "tbxPIiKi");
            this.tbxPIiKi.Name = "tbxPIiKi";
            this.tbxPIiKi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // tbSPS
            // 
            resources.ApplyResources(this.tbSPS, "tbSPS");
            this.tbSPS.Name = "tbSPS";
            this.tbSPS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // tbxPRiKp
            // 
            resources.ApplyResources(this.tbxPRiKp, "tbxPRiKp");
            this.tbxPRiKp.Name = "tbxPRiKp";
            this.tbxPRiKp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // lbPIiKi
            // 
            resources.ApplyResources(this.lbPIiKi, "lbPIiKi");
            this.lbPIiKi.Name = "lbPIiKi";
            // 
            // lbPRiKp
            // 
            resources.ApplyResources(this.lbPRiKp, "lbPRiKp");
            this.lbPRiKp.Name = "lbPRiKp";
            // 
            // tbxPIiKp
            // 
            resources.ApplyResources(this.tbxPIiKp, "tbxPIiKp");
            this.tbxPIiKp.Name = "tbxPIiKp";
            this.tbxPIiKp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxI_KeyPress);
            // 
            // lbPIiKp
            // 
            resources.ApplyResources(this.lbPIiKp, "lbPIiKp");
            this.lbPIiKp.Name = "lbPIiKp";
            // 
            // gpControl
            // 
            this.gpControl.Controls.Add(this.btnRun);
            this.gpControl.Controls.Add(this.btnStop);
            resources.ApplyResources(this.gpControl, "gpControl");
            this.gpControl.Name = "gpControl";
            this.gpControl.TabStop = false;
            // 
            // btnRun
            // 
            this.btnRun.ForeColor = System.Drawing.Color.Lime;
            resources.ApplyResources(this.btnRun, "btnRun");
            this.btnRun.Name = "btnRun";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnStop
            // 
            this.btnStop.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // gpConnect
            // 
            this.gpConnect.Controls.Add(this.btnOD);
            this.gpConnect.Controls.Add(this.btnConnect);
            this.gpConnect.Controls.Add(this.cmbCOM);
            this.gpConnect.Controls.Add(this.lbCOM);
            resources.ApplyResources(this.gpConnect, "gpConnect");
            this.gpConnect.Name = "gpConnect";
            this.gpConnect.TabStop = false;
            // 
            // btnOD
            // 
            resources.ApplyResources(this.btnOD, "btnOD");
            this.btnOD.Name = "btnOD";
            this.btnOD.UseVisualStyleBackColor = true;
            this.btnOD.Click += new System.EventHandler(this.btnOD_Click);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // cmbCOM
            // 
            this.cmbCOM.FormattingEnabled = true;
            resources.ApplyResources(this.cmbCOM, "cmbCOM");
            this.cmbCOM.Name = "cmbCOM";
            this.cmbCOM.DropDown += new System.EventHandler(this.cmbCOM_DropDown);
            this.cmbCOM.TextChanged += new System.EventHandler(this.cmbCOM_TextChanged);
            // 
            // lbCOM
            // 
            resources.ApplyResources(this.lbCOM, "lbCOM");
            this.lbCOM.Name = "lbCOM";
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picLogo, "picLogo");
            this.picLogo.Name = "picLogo";
            this.picLogo.TabStop = false;
            // 
            // tmrCanRead
            // 
            this.tmrCanRead.Interval = 50;
            this.tmrCanRead.Tick += new System.EventHandler(this.tmrCanRead_Tick);
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "Main";
            this.SizeChanged += new System.EventHandler(this.Main_SizeChanged);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gpChart.ResumeLayout(false);
            this.gpChart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.gpError.ResumeLayout(false);
            this.gpError.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIZero)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrOlp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrOtp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVbusUvp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVbusOvp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVoutUvp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrVoutOvp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIbusOcp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIsecOcp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picErrIPoe)).EndInit();
            this.gpSetting1.ResumeLayout(false);
            this.gpSetting1.PerformLayout();
            this.gpMonitor.ResumeLayout(false);
            this.gpMonitor.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.gpSetting2.ResumeLayout(false);
            this.gpSetting2.PerformLayout();
            this.gpControl.ResumeLayout(false);
            this.gpConnect.ResumeLayout(false);
            this.gpConnect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Records, depth first, each named control's center, size and font size at the current
        /// layout, which becomes the baseline. Dictionary.Add throws on a repeated key, so this
        /// must run only once and Names must be unique within the tree.
        /// </summary>
        protected void GetAllInitInfo(Control ctrlContainer)
        {
            // Only the form's direct child sets the baseline; nested calls leave it alone.
            if (ctrlContainer.Parent == this)
            {
                formWidth = ctrlContainer.Width;
                formHeight = ctrlContainer.Height;
            }

            foreach (Control item in ctrlContainer.Controls)
            {
                // Unnamed controls are skipped here and in ControlsChange, so both passes visit
                // the same set.
                if (item.Name.Trim() != "")
                {
                    // Centers use integer halves. A control at Left 100, Top 30, size 51×20 with a
                    // 9-point font is stored as '125,40,51,20,9'.
                    ControlsInfo.Add(item.Name, (item.Left + item.Width / 2) + "," + (item.Top + item.Height / 2) + "," + item.Width + "," + item.Height + "," + item.Font.Size);
                }

                // UserControls count as one unit: their inner controls are neither recorded nor
                // rescaled.
                if (!(item is UserControl) && item.Controls.Count > 0)
                {
                    GetAllInitInfo(item);
                }
            }
        }

        /// <summary>
        /// Turns the container's current size into ratios against the baseline; a panel recorded
        /// 800 wide and now 1200 wide gives scaleX = 1.5.
        /// </summary>
        private void ControlsChangeInit(Control ctrlContainer)
        {
            scaleX = ctrlContainer.Width / formWidth;
            scaleY = ctrlContainer.Height / formHeight;
        }

        /// <summary>
        /// Moves and resizes every recorded control so its center, size and font follow scaleX and
        /// scaleY. Each control is computed from its stored baseline rather than its current size,
        /// so repeated resizes do not accumulate rounding.
        /// </summary>
        private void ControlsChange(Control ctrlContainer)
        {
            double[] pos = new double[5];

            foreach (Control item in ctrlContainer.Controls)
            {
                if (item.Name.Trim() != "")
                {
                    if (!(item is UserControl) && item.Controls.Count > 0)
                    {
                        ControlsChange(item);
                    }

                    // The lookup is by Name. A control added after GetAllInitInfo ran has no
                    // entry, and the indexer would throw for it.
                    string[] strs = ControlsInfo[item.Name].Split(',');
                    for (int i = 0; i < 5; i++)
                    {
                        pos[i] = Convert.ToDouble(strs[i]);
                    }

                    // Center 125 and width 50 at scaleX 2 give width 100 and Left 125×2 − 50 =
                    // 200, so the center lands at 250.
                    double itemWidth = pos[2] * scaleX;
                    double itemHeight = pos[3] * scaleY;
                    item.Left = Convert.ToInt32(pos[0] * scaleX - itemWidth / 2);
                    item.Top = Convert.ToInt32(pos[1] * scaleY - itemHeight / 2);
                    item.Width = Convert.ToInt32(itemWidth);
                    item.Height = Convert.ToInt32(itemHeight);
                    Font oldFont = item.Font;
                    // Font size scales by the smaller ratio, so text fits a control stretched in
                    // one direction only; scaleX 2 and scaleY 1.2 give 1.2 times the recorded
                    // size.
                    item.Font = new Font(item.Font.Name, (float)(pos[4] * Math.Min(scaleX, scaleY)));
                    // A control without a font of its own showed its parent's, which stays in use.
                    if (oldFont != ctrlContainer.Font)
                    {
                        oldFont.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Rescales on every size change except minimize, where the tiny client size would shrink
        /// every recorded control.
        /// </summary>
        private void Main_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                // Empty until the constructor's GetAllInitInfo call, so size events raised before
                // then do nothing.
                if (ControlsInfo.Count > 0)
                {
                    // Controls[0] is panel1, the same root GetAllInitInfo recorded.
                    ControlsChangeInit(this.Controls[0]);
                    ControlsChange(this.Controls[0]);
                }
            }
        }

		// Constructor
		public Main()
        {
            // The layout must exist before its sizes can be recorded as the baseline.
            this.InitializeComponent();
            GetAllInitInfo(this.Controls[0]);

            // timer2 is created here but not started; btnOD_Click or btnConnect_Click starts it
            // after a link opens.
            timer2 = new MillisecondTimer();
            timer2.Interval = timer2_interval;
            timer2.Tick += new EventHandler(timer2_Tick);

            Main.CheckForIllegalCrossThreadCalls = false;
            // Fills the chart with 600 zero points so RefreshChart can drop one and add one from
            // the first tick.
            InitializeChart();
            // Shows e.g. '(500ms)': each X step of the chart is one timer2 tick.
            lbChartX.Text = "(" + timer2_interval.ToString() + "ms)";

            // Shows the PI and PR gain, ramp and SPS fields from the start, the same set
            // btnPassword_Click reveals.
            lbPIiKp.Visible = lbPIiKi.Visible = lbPIvKp.Visible = lbPIvKi.Visible = true;
            tbxPIiKp.Visible = tbxPIiKi.Visible = tbxPIvKp.Visible = tbxPIvKi.Visible = true;

            lbPRiKp.Visible = lbPRiKr.Visible = lbPRvKp.Visible = lbPRvKr.Visible = true;
            tbxPRiKp.Visible = tbxPRiKr.Visible = tbxPRvKp.Visible = tbxPRvKr.Visible = true;

            btnRead2.Visible = btnWrite2.Visible = true;

            lbPRvKr.Visible = lbPRvKp.Visible = lbPRiKr.Visible = lbPRiKp.Visible = lbPIvKi.Visible = lbPIvKp.Visible = lbPIiKi.Visible = lbPIiKp.Visible = true;
            label20.Visible = label19.Visible = label18.Visible = label17.Visible = label16.Visible = label15.Visible = label14.Visible = label10.Visible = true;
            txtVsecRampStep.Visible = txtIsecRampStep.Visible = txtVpriRampStep.Visible = txtIpriRampStep.Visible = true;
            lbSPS.Visible = tbSPS.Visible = true;

            btnSPS.Visible = true;

            // password	disable
            lbPassword.Visible = tbxPassword.Visible = false;
            btnPassword.Visible = false;

            // Communication COM disable
            lbCOM.Visible = cmbCOM.Visible = false;
            // With the port list and btnConnect hidden, the serial Connect, Read and Write path
            // cannot be started from the form; btnOD's CAN path is the one reachable.
            btnConnect.Visible = false;

			this.Text = "CN028-2 SelveLio (DAB) Solution v1.03 (CAN)";
        }

	    /// <summary>
	    /// Resets both series to a flat line at their axis minimum, 600 points each, and fixes the
	    /// axis ranges: VBUS on 0–450, VOUT on the secondary axis 0–60, X on 0–600.
	    /// </summary>
	    private void InitializeChart()
        {
            chart1.ChartAreas["ChartArea1"].AxisY.Minimum = 0;
            chart1.ChartAreas["ChartArea1"].AxisY.Maximum = 450;
            chart1.ChartAreas["ChartArea1"].AxisY2.Minimum = 0;
            chart1.ChartAreas["ChartArea1"].AxisY2.Maximum = 60;
            chart1.ChartAreas["ChartArea1"].AxisX.Minimum = 0;
            chart1.ChartAreas["ChartArea1"].AxisX.Maximum = 600;

            chart1.Series["VBUS"].Points.Clear();
            chart1.Series["VOUT"].Points.Clear();
            // One point per X unit, so the window is full from the start and RefreshChart's
            // RemoveAt(0) always has a point to drop.
            for (int i = 0; i < chart1.ChartAreas["ChartArea1"].AxisX.Maximum; i++)
            {
                chart1.Series["VBUS"].Points.AddY(chart1.ChartAreas["ChartArea1"].AxisY.Minimum);
                chart1.Series["VOUT"].Points.AddY(chart1.ChartAreas["ChartArea1"].AxisY2.Minimum);
            }

            // The third series only holds a blank legend slot and is hidden by making it
            // transparent.
            chart1.Series["noUse"].Color = Color.Transparent;
        }

        /// <summary>
        /// Sends one packet and waits for its reply. It returns true only if the send, the receive
        /// and the checksum all succeed and the reply command is RET_OK. Each failure writes its
        /// reason to the status bar, success clears it, and every call blocks for at least the 30
        /// ms pause.
        /// </summary>
        private bool TxRx(Packet pkt, ref Packet pktReturn)
        {
            if (serialPort.Send(pkt) == false)
            {
                toolStripStatusLabel1.Text = serialPort.ErrorMessage;
                return false;
            }

            // Gives the device time to answer before Receive is called.
            Thread.Sleep(30);

            if (serialPort.Receive(ref pktReturn) == false)
            {
                toolStripStatusLabel1.Text = serialPort.ErrorMessage;
                return false;

            }

            if (serialPort.IsCorrectCheckSum(pktReturn) == false)
            {
                toolStripStatusLabel1.Text = "Checksum error.";
                return false;

            }

            if (pktReturn.command == CommandCategory.RET_OK)
            {
                toolStripStatusLabel1.Text = "";
                return true;
            }
            else
            {
                toolStripStatusLabel1.Text = "Return error.";
                return false;

            }


        }

        /// <summary>
        /// Opens the port named in cmbCOM and sends an empty CMD_CONNECT packet. A failed Open
        /// returns before any packet is sent.
        /// </summary>
        private bool Connect()
        {
            // Each call builds a new SerialPortControl, replacing any earlier one.
            serialPort = new SerialPortControl(cmbCOM.Text);
            if (serialPort.Open() == false)
            {
                return false;
            }

            // Packet(0) carries no data bytes. Here and in every packet below, the sum is computed
            // last, after command and data are set.
            Packet pktSnd = new Packet(0);
            pktSnd.command = CMD_CONNECT;
            pktSnd.sum = serialPort.GetCheckSum(pktSnd);

            Packet pktRtn = new Packet();
            if (TxRx(pktSnd, ref pktRtn) == true)
            {
                return true;
            }

            // The port opened above is closed again when the handshake fails.
            serialPort.Close();
            return false;
        }

        /// <summary>
        /// Sends CMD_DISCONNECT and closes the port only if the device acknowledged; a true result
        /// needs both steps. After a failed exchange the port stays open.
        /// </summary>
        private bool Disconnect()
        {
            Packet pktSnd = new Packet(0);
            pktSnd.command = CMD_DISCONNECT;
            pktSnd.sum = serialPort.GetCheckSum(pktSnd);

            Packet pktRtn = new Packet();
            if (TxRx(pktSnd, ref pktRtn) == true)
            {
                if (serialPort.Close() == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the form to its unconnected state: the port choice is editable again, and the
        /// control, chart and tab groups are locked.
        /// </summary>
        private void Disconnect_status()
        {
            cmbCOM.Enabled = true;
            gpControl.Enabled = gpChart.Enabled = tabControl1.Enabled = false;
        }

        /// <summary>
        /// Toggles the serial link by the button's own text. Connecting needs the handshake and
        /// both settings reads to succeed before the form unlocks and timer2 starts. Disconnecting
        /// stops timer2 first, so no tick runs during the exchange.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (btnConnect.Text == "Connect")
            {
                if (Connect() == true)
                {
                    // The single '&' evaluates both reads even when Read1 fails.
                    if ((Read1() & Read2()) == true)
                    {
                        cmbCOM.Enabled = false;
                        btnConnect.Text = "Disconnect";
                        gpControl.Enabled = gpChart.Enabled = tabControl1.Enabled = true;
                        timer2.Start();
                        InitializeChart();
                    }
                }
            }
            else
            {
                timer2.Stop();
                timer2.Dispose();

                if (Disconnect() == true)
                {
                    btnConnect.Text = "Connect";
                    Disconnect_status();
                }
                else
                    timer2.Start();
            }
        }

        /// <summary>
        /// Refills the list from the ports present now. If the typed text names no present port it
        /// is cleared, which in turn disables btnConnect through cmbCOM_TextChanged.
        /// </summary>
        private void cmbCOM_DropDown(object sender, EventArgs e)
        {
            bool f = false;
            string[] ports = SerialPort.GetPortNames();

            cmbCOM.Items.Clear();

            foreach (string item in ports)
            {
                cmbCOM.Items.Add(item);
                if (cmbCOM.Text == item)
                {
                    f = true;
                }
            }

            if (!f)
            {
                cmbCOM.Text = "";
            }
        }

        /// <summary>
        /// Keeps btnConnect disabled while no port name is entered.
        /// </summary>
        private void cmbCOM_TextChanged(object sender, EventArgs e)
        {
            if (cmbCOM.Text == "")
            {
                btnConnect.Enabled = false;
            }
            else
            {
                btnConnect.Enabled = true;
            }
        }

        /// <summary>
        /// Requests the first settings block over serial and loads it into the setting controls.
        /// Each value is two bytes, high first, then scaled: bytes 9 and 121 give 9×256+121 = 2425,
        /// and 2425/50 = 48.5 for Vsec. A true result needs RET_OK and a non-null data array.
        /// </summary>
        private bool Read1()
        {
            Packet pktSnd = new Packet(0);
            pktSnd.command = CMD_REQSET1;
            pktSnd.sum = serialPort.GetCheckSum(pktSnd);

            Packet pktRtn = new Packet();
            if (TxRx(pktSnd, ref pktRtn) == true)
            {
                // A RET_OK reply without data counts as failure.
                if (pktRtn.data != null)
                {
                    // An application byte matching none of the three App values leaves cmbApp as
                    // it was.
                    switch (pktRtn.data[0])
                    {
                        case App.P2S_TargetS:
                            cmbApp.SelectedIndex = 0;
                            break;
                        case App.S2P_TargetS:
                            cmbApp.SelectedIndex = 1;
                            break;
                        case App.S2P_TargetP:
                            cmbApp.SelectedIndex = 2;
                            break;
                    }
                    tbxSetVsec.Text = ((Convert.ToDouble((pktRtn.data[1] * 256) + pktRtn.data[2]) / 50) - 0).ToString();
                    tbxSetVbus.Text = ((Convert.ToDouble((pktRtn.data[3] * 256) + pktRtn.data[4]) / 50) - 0).ToString();
                    // The 328 offset makes the field signed: raw 0 reads −328, raw 65535 reads
                    // 327.35, and raw 31800 reads 318 − 328 = −10.
                    tbxSetIsec.Text = ((Convert.ToDouble((pktRtn.data[5] * 256) + pktRtn.data[6]) / 100) - 328).ToString();
                    tbxSetIbus.Text = ((Convert.ToDouble((pktRtn.data[7] * 256) + pktRtn.data[8]) / 100) - 328).ToString();
                    // Device mode 1 or 3 selects combo index 0, and 0 or 2 selects index 1; any
                    // other value leaves the mode unchanged.
                    switch (pktRtn.data[9])
                    {
                        case 0:
                        case 2:
                            cmbOprtMode.SelectedIndex = 1;
                            break;
                        case 1:
                        case 3:
                            cmbOprtMode.SelectedIndex = 0;
                            break;
                    }
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Requests the 26-byte second settings block and fills the gain, SPS and ramp boxes. Each
        /// pair is high byte first. The divisor sets the resolution and the format keeps that many
        /// decimals: Ki raw 500 / 1,000,000 shows as 0.000500.
        /// </summary>
        private bool Read2()
        {
            Packet pktSnd = new Packet(0);
            pktSnd.command = CMD_REQSET2;
            pktSnd.sum = serialPort.GetCheckSum(pktSnd);

            Packet pktRtn = new Packet();
            if (TxRx(pktSnd, ref pktRtn) == true)
            {
                if (pktRtn.data != null)
                {
                    // Kp fields use 1/10000 steps, so the largest value a pair holds is
                    // 65535/10000 = 6.5535.
                    tbxPIiKp.Text = ((Convert.ToDouble((pktRtn.data[0] * 256) + pktRtn.data[1]) / 10000) - 0).ToString("F4");
                    tbxPIiKi.Text = ((Convert.ToDouble((pktRtn.data[2] * 256) + pktRtn.data[3]) / 1000000) - 0).ToString("F6");
                    tbxPIvKp.Text = ((Convert.ToDouble((pktRtn.data[4] * 256) + pktRtn.data[5]) / 100000) - 0).ToString("F5");
                    tbxPIvKi.Text = ((Convert.ToDouble((pktRtn.data[6] * 256) + pktRtn.data[7]) / 1000000) - 0).ToString("F6");

                    tbxPRiKp.Text = ((Convert.ToDouble((pktRtn.data[8] * 256) + pktRtn.data[9]) / 10000) - 0).ToString("F4");
                    tbxPRiKr.Text = ((Convert.ToDouble((pktRtn.data[10] * 256) + pktRtn.data[11]) / 1000000) - 0).ToString("F6");
                    tbxPRvKp.Text = ((Convert.ToDouble((pktRtn.data[12] * 256) + pktRtn.data[13]) / 100000) - 0).ToString("F5");
                    tbxPRvKr.Text = ((Convert.ToDouble((pktRtn.data[14] * 256) + pktRtn.data[15]) / 1000000) - 0).ToString("F6");

                    // SPS uses the same 328 offset and 1/100 step as the currents.
                    tbSPS.Text = ((Convert.ToDouble((pktRtn.data[16] * 256) + pktRtn.data[17]) / 100) - 328).ToString();

                    txtVsecRampStep.Text = ((Convert.ToDouble((pktRtn.data[18] * 256) + pktRtn.data[19]) / 1000) - 0).ToString("F2");
                    txtIsecRampStep.Text = ((Convert.ToDouble((pktRtn.data[20] * 256) + pktRtn.data[21]) / 1000) - 0).ToString("F2");

                    // The Vpri ramp step uses 1/100 while the other three use 1/1000; Write2
                    // multiplies by the matching factor.
                    txtVpriRampStep.Text = ((Convert.ToDouble((pktRtn.data[22] * 256) + pktRtn.data[23]) / 100) - 0).ToString("F2");
                    txtIpriRampStep.Text = ((Convert.ToDouble((pktRtn.data[24] * 256) + pktRtn.data[25]) / 1000) - 0).ToString("F2");

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the first settings block over serial in three exchanges: CMD_REQ, then CMD_CMDLEN
        /// announcing 10 bytes, then CMD_WRITE1 with the data. Each must be acknowledged before the
        /// next is sent, and the first failure ends the sequence. The layout mirrors Read1's except
        /// byte 0, which carries the combo index.
        /// </summary>
        private bool Write1()
        {
            if (!AreNumbers(tbxSetVsec, tbxSetVbus, tbxSetIsec, tbxSetIbus))
            {
                return false;
            }

            Packet pktSndReq = new Packet(0);
            pktSndReq.command = CMD_REQ;
            pktSndReq.sum = serialPort.GetCheckSum(pktSndReq);

            Packet pktRtnReq = new Packet();

            Packet pktSnd = new Packet(1);
            pktSnd.command = CMD_CMDLEN;
            pktSnd.data[0] = 10;
            pktSnd.sum = serialPort.GetCheckSum(pktSnd);

            Packet pktRtn = new Packet();

            Packet pktSndData = new Packet(10);
            pktSndData.command = CMD_WRITE1;
            pktSndData.data[0] = (byte)cmbApp.SelectedIndex;
            // Encoding is Read1's decoding reversed: 48.5 × 50 = 2425, high byte 2425/256 cut to
            // 9, low byte 2425 % 256 = 121. The byte cast drops any fraction.
            pktSndData.data[1] = (byte)(((Convert.ToDouble(tbxSetVsec.Text) + 0) * 50) / 256);
            pktSndData.data[2] = (byte)(((Convert.ToDouble(tbxSetVsec.Text) + 0) * 50) % 256);
            pktSndData.data[3] = (byte)(((Convert.ToDouble(tbxSetVbus.Text) + 0) * 50) / 256);
            pktSndData.data[4] = (byte)(((Convert.ToDouble(tbxSetVbus.Text) + 0) * 50) % 256);
            // Currents add 328 first: −10 gives 318 × 100 = 31800, sent as 124 and 56.
            pktSndData.data[5] = (byte)(((Convert.ToDouble(tbxSetIsec.Text) + 328) * 100) / 256);
            pktSndData.data[6] = (byte)(((Convert.ToDouble(tbxSetIsec.Text) + 328) * 100) % 256);
            pktSndData.data[7] = (byte)(((Convert.ToDouble(tbxSetIbus.Text) + 328) * 100) / 256);
            pktSndData.data[8] = (byte)(((Convert.ToDouble(tbxSetIbus.Text) + 328) * 100) % 256);
            // Combo index 0 is sent as 1 and index 1 as 0.
            pktSndData.data[9] = (byte)(cmbOprtMode.SelectedIndex == 0 ? 1 : 0);
            pktSndData.sum = serialPort.GetCheckSum(pktSndData);

            Packet pktRtnData = new Packet();

            if (TxRx(pktSndReq, ref pktRtnReq) == true)
            {
                if (TxRx(pktSnd, ref pktRtn) == true)
                {
                    if (TxRx(pktSndData, ref pktRtnData) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the 26-byte gain, ramp and SPS block with the same three-step exchange as Write1,
        /// with CMD_CMDLEN announcing 26. Each field is the inverse of its Read2 decoding.
        /// </summary>
        private bool Write2()
        {
            if (!AreNumbers(tbxPIiKp, tbxPIiKi, tbxPIvKp, tbxPIvKi, tbxPRiKp, tbxPRiKr, tbxPRvKp, tbxPRvKr,
                txtVsecRampStep, txtIsecRampStep, txtVpriRampStep, txtIpriRampStep, tbSPS))
            {
                return false;
            }

            Packet pktSndReq = new Packet(0);
            pktSndReq.command = CMD_REQ;
            pktSndReq.sum = serialPort.GetCheckSum(pktSndReq);

            Packet pktRtnReq = new Packet();

            Packet pktSnd = new Packet(1);
            pktSnd.command = CMD_CMDLEN;
            pktSnd.data[0] = 26;
            pktSnd.sum = serialPort.GetCheckSum(pktSnd);

            Packet pktRtn = new Packet();

            Packet pktSndData = new Packet(26);
            pktSndData.command = CMD_WRITE2;
            // Kp 1.5 × 10000 = 15000, sent as 58 and 152.
            pktSndData.data[0] = (byte)(((Convert.ToDouble(tbxPIiKp.Text) + 0) * 10000) / 256);
            pktSndData.data[1] = (byte)(((Convert.ToDouble(tbxPIiKp.Text) + 0) * 10000) % 256);
            // Ki 0.0005 × 1,000,000 = 500, sent as 1 and 244.
            pktSndData.data[2] = (byte)(((Convert.ToDouble(tbxPIiKi.Text) + 0) * 1000000) / 256);
            pktSndData.data[3] = (byte)(((Convert.ToDouble(tbxPIiKi.Text) + 0) * 1000000) % 256);
            pktSndData.data[4] = (byte)(((Convert.ToDouble(tbxPIvKp.Text) + 0) * 100000) / 256);
            pktSndData.data[5] = (byte)(((Convert.ToDouble(tbxPIvKp.Text) + 0) * 100000) % 256);
            pktSndData.data[6] = (byte)(((Convert.ToDouble(tbxPIvKi.Text) + 0) * 1000000) / 256);
            pktSndData.data[7] = (byte)(((Convert.ToDouble(tbxPIvKi.Text) + 0) * 1000000) % 256);

            pktSndData.data[8] = (byte)(((Convert.ToDouble(tbxPRiKp.Text) + 0) * 10000) / 256);
            pktSndData.data[9] = (byte)(((Convert.ToDouble(tbxPRiKp.Text) + 0) * 10000) % 256);
            pktSndData.data[10] = (byte)(((Convert.ToDouble(tbxPRiKr.Text) + 0) * 1000000) / 256);
            pktSndData.data[11] = (byte)(((Convert.ToDouble(tbxPRiKr.Text) + 0) * 1000000) % 256);
            pktSndData.data[12] = (byte)(((Convert.ToDouble(tbxPRvKp.Text) + 0) * 100000) / 256);
            pktSndData.data[13] = (byte)(((Convert.ToDouble(tbxPRvKp.Text) + 0) * 100000) % 256);
            pktSndData.data[14] = (byte)(((Convert.ToDouble(tbxPRvKr.Text) + 0) * 1000000) / 256);
            pktSndData.data[15] = (byte)(((Convert.ToDouble(tbxPRvKr.Text) + 0) * 1000000) % 256);

            // SPS −1.5 gives 326.5 × 100 = 32650, sent as 127 and 138.
            pktSndData.data[16] = (byte)(((Convert.ToDouble(tbSPS.Text) + 328) * 100) / 256);
            pktSndData.data[17] = (byte)(((Convert.ToDouble(tbSPS.Text) + 328) * 100) % 256);

            pktSndData.data[18] = (byte)(((Convert.ToDouble(txtVsecRampStep.Text) + 0) * 1000) / 256);
            pktSndData.data[19] = (byte)(((Convert.ToDouble(txtVsecRampStep.Text) + 0) * 1000) % 256);
            pktSndData.data[20] = (byte)(((Convert.ToDouble(txtIsecRampStep.Text) + 0) * 1000) / 256);
            pktSndData.data[21] = (byte)(((Convert.ToDouble(txtIsecRampStep.Text) + 0) * 1000) % 256);

            pktSndData.data[22] = (byte)(((Convert.ToDouble(txtVpriRampStep.Text) + 0) * 100) / 256);
            pktSndData.data[23] = (byte)(((Convert.ToDouble(txtVpriRampStep.Text) + 0) * 100) % 256);
            pktSndData.data[24] = (byte)(((Convert.ToDouble(txtIpriRampStep.Text) + 0) * 1000) / 256);
            pktSndData.data[25] = (byte)(((Convert.ToDouble(txtIpriRampStep.Text) + 0) * 1000) % 256);

            pktSndData.sum = serialPort.GetCheckSum(pktSndData);

            Packet pktRtnData = new Packet();
            if (TxRx(pktSndReq, ref pktRtnReq) == true)
            {
                if (TxRx(pktSnd, ref pktRtn) == true)
                {
                    if (TxRx(pktSndData, ref pktRtnData) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only records the request. timer2_Tick sends the CAN read frames on its next tick, and
        /// the replies land in CanReadMessages.
        /// </summary>
        private void btnRead1_Click(object sender, EventArgs e)
        {
            user_command = CMD_READ1;
        }

        /// <summary>
        /// Same pattern for the second block: four request frames go out on the next tick.
        /// </summary>
        private void btnRead2_Click(object sender, EventArgs e)
        {
            user_command = CMD_READ2;
        }

        /// <summary>
        /// The write frames are built in timer2_Tick from the box contents at that tick, not at the
        /// click.
        /// </summary>
        private void btnWrite1_Click(object sender, EventArgs e)
        {
            user_command = CMD_WRITE1;
        }

        private void btnWrite2_Click(object sender, EventArgs e)
        {
            user_command = CMD_WRITE2;
        }

        /// <summary>
        /// Enables one of the four setpoint boxes for the chosen application and mode. Index 0 or 1
        /// gives Isec with mode 0 and Vsec with mode 1; index 2 gives Ibus with mode 0 and Vbus
        /// with mode 1. With no application or no mode selected, all four stay disabled.
        /// </summary>
        private void cmbApp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All four are disabled first, so only the chosen one ends up enabled.
            lbSetVbus.Enabled = tbxSetVbus.Enabled = false;
            lbSetVsec.Enabled = tbxSetVsec.Enabled = false;
            lbSetIsec.Enabled = tbxSetIsec.Enabled = false;
            lbSetIbus.Enabled = tbxSetIbus.Enabled = false;

            switch (cmbApp.SelectedIndex)
            {
                case 0:	// Converter
                case 1:	// Inverter
                    switch (cmbOprtMode.SelectedIndex)
                    {
                        case 0:
                            lbSetIsec.Enabled = tbxSetIsec.Enabled = true;
                            break;
                        case 1:
                            lbSetVsec.Enabled = tbxSetVsec.Enabled = true;
                            break;
                    }
                    break;

                case 2:	// EV charger
                    switch (cmbOprtMode.SelectedIndex)
                    {
                        case 0:
                            lbSetIbus.Enabled = tbxSetIbus.Enabled = true;
                            break;
                        case 1:
                            lbSetVbus.Enabled = tbxSetVbus.Enabled = true;
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same table as cmbApp_SelectedIndexChanged, entered from the mode side, so a change in
        /// either combo leaves the same box enabled.
        /// </summary>
        private void cmbOprtMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbSetVbus.Enabled = tbxSetVbus.Enabled = false;
            lbSetVsec.Enabled = tbxSetVsec.Enabled = false;
            lbSetIsec.Enabled = tbxSetIsec.Enabled = false;
            lbSetIbus.Enabled = tbxSetIbus.Enabled = false;

            switch (cmbOprtMode.SelectedIndex)
            {
                case 0: //CC
                    switch (cmbApp.SelectedIndex)
                    {
                        case 0:	// Converter
                        case 1:	// Inverter
                            lbSetIsec.Enabled = tbxSetIsec.Enabled = true;
                            break;
                        case 2:	// EV charger
                            lbSetIbus.Enabled = tbxSetIbus.Enabled = true;
                            break;
                    }
                    break;

                case 1: //CV
                    switch (cmbApp.SelectedIndex)
                    {
                        case 0:	// Converter
                        case 1:	// Inverter
                            lbSetVsec.Enabled = tbxSetVsec.Enabled = true;
                            break;
                        case 2:	// EV charger
                            lbSetVbus.Enabled = tbxSetVbus.Enabled = true;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Queues the error-reset frame for the next timer2 tick.
        /// </summary>
        private void btnErrRst_Click(object sender, EventArgs e)
        {
            user_command = CMD_ERR_RST;
        }

        /// <summary>
        /// Toggles by the button text. The SPS_EN state enables tbSPS and queues CMD_SPS_EN; the
        /// other state disables it and queues CMD_SPS_DIS. The text flips at once, before the frame
        /// is queued on the next tick.
        /// </summary>
        private void btnSPS_Click(object sender, EventArgs e)
        {
            if (btnSPS.Text == "SPS_EN")
            {
                btnSPS.Text = "SPS_DIS";
                tbSPS.Enabled = true;
                user_command = CMD_SPS_EN;
            }
            else
            {
                btnSPS.Text = "SPS_EN";
                tbSPS.Enabled = false;
                user_command = CMD_SPS_DIS;
            }
        }

        /// <summary>
        /// Button colors and the cmbApp lock change only when timer2_Tick queues the frame.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            user_command = CMD_RUN;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            user_command = CMD_STOP;
        }

        /// <summary>
        /// Filters typing in signed-number boxes. Digits, backspace (8), 127, '.' and '-' may pass,
        /// and any other key is swallowed with a status hint. A '-' passes only into an empty box,
        /// and a '.' only when the box is non-empty and holds no '.' yet. The empty branches below
        /// fall through to the rejection.
        /// </summary>
        private void textBoxI_KeyPress(object sender, KeyPressEventArgs e)
        {
            int key = e.KeyChar;

            // key = 46 : .
            // key = 45 : -
            if ((key >= 48 && key <= 57) || key == 8 || key == 127 || key == 46 || key == 45)
            {
                // The checks test the whole text, not the caret position: a '-' typed into '5' is
                // refused, and so is a '.' typed into an empty box.
                if (key == 45 && ((TextBox)sender).Text != "")
                {
                }
                else if (key == 46 && ((TextBox)sender).Text.IndexOf('.') > -1)
                {
                }
                else if (key == 46 && ((TextBox)sender).Text == "")
                {
                }
                else
                {
                    toolStripStatusLabel1.Text = "";
                    return;
                }
            }

            // Reached for any refused key; Handled keeps the character out of the box.
            e.Handled = true;
            toolStripStatusLabel1.Text = "Please press valid key.";
        }

        /// <summary>
        /// Unsigned variant used by the voltage setpoints: it works like textBoxI_KeyPress, except
        /// that '-' is never accepted.
        /// </summary>
        private void textBoxV_KeyPress(object sender, KeyPressEventArgs e)
        {
            int key = e.KeyChar;

            // key = 46 : .
            if ((key >= 48 && key <= 57) || key == 8 || key == 127 || key == 46)
            {
                if (key == 46 && ((TextBox)sender).Text.IndexOf('.') > -1)
                {
                }
                else if (key == 46 && ((TextBox)sender).Text == "")
                {
                }
                else
                {
                    toolStripStatusLabel1.Text = "";
                    return;
                }
            }

            e.Handled = true;
            toolStripStatusLabel1.Text = "Please press valid key.";
        }

        /// <summary>
        /// True when every box holds a number Convert.ToDouble accepts. An empty box, a lone '-'
        /// or pasted text is not one, and the status bar then asks for numbers.
        /// </summary>
        private bool AreNumbers(params TextBox[] boxes)
        {
            double value;
            foreach (TextBox box in boxes)
            {
                if (!double.TryParse(box.Text, out value))
                {
                    toolStripStatusLabel1.Text = "Please enter a number in every box.";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each tick turns the pending user_command into CAN frames queued through CanWrite, then
        /// clears the command. If a full monitor set has arrived since the last tick, it also
        /// appends to the chart and repaints the error lamps. Five frame objects are prepared with
        /// DataLen 8 and ExternFlag and RemoteFlag 0; each case uses only the ones it needs.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            ECAN.CAN_OBJ frameinfo = new ECAN.CAN_OBJ();
            frameinfo.SendType = 0;
            frameinfo.data = new Byte[8];
            frameinfo.Reserved = new Byte[2];
            frameinfo.DataLen = 8;
            frameinfo.ExternFlag = 0;
            frameinfo.RemoteFlag = 0;

            ECAN.CAN_OBJ frameinfo1 = new ECAN.CAN_OBJ();
            frameinfo1.SendType = 0;
            frameinfo1.data = new Byte[8];
            frameinfo1.Reserved = new Byte[2];
            frameinfo1.DataLen = 8;
            frameinfo1.ExternFlag = 0;
            frameinfo1.RemoteFlag = 0;

            ECAN.CAN_OBJ frameinfo2 = new ECAN.CAN_OBJ();
            frameinfo2.SendType = 0;
            frameinfo2.data = new Byte[8];
            frameinfo2.Reserved = new Byte[2];
            frameinfo2.DataLen = 8;
            frameinfo2.ExternFlag = 0;
            frameinfo2.RemoteFlag = 0;

            ECAN.CAN_OBJ frameinfo3 = new ECAN.CAN_OBJ();
            frameinfo3.SendType = 0;
            frameinfo3.data = new Byte[8];
            frameinfo3.Reserved = new Byte[2];
            frameinfo3.DataLen = 8;
            frameinfo3.ExternFlag = 0;
            frameinfo3.RemoteFlag = 0;

            ECAN.CAN_OBJ frameinfo4 = new ECAN.CAN_OBJ();
            frameinfo4.SendType = 0;
            frameinfo4.data = new Byte[8];
            frameinfo4.Reserved = new Byte[2];
            frameinfo4.DataLen = 8;
            frameinfo4.ExternFlag = 0;
            frameinfo4.RemoteFlag = 0;

            switch (user_command)
            {
                // A read sends one empty request frame per reply frame expected: two for block 1,
                // four for block 2. CanReadMessages decodes the answers by ID.
                case CMD_READ1:
                    frameinfo1.ID = CommandCategory.CAN_READ1_1;
                    frameinfo1.data = dummy;
                    CanWrite(frameinfo1);
                    frameinfo2.ID = CommandCategory.CAN_READ1_2;
                    frameinfo2.data = dummy;
                    CanWrite(frameinfo2);
                    break;

                case CMD_READ2:
                    frameinfo1.ID = CommandCategory.CAN_READ2_1;
                    frameinfo1.data = dummy;
                    CanWrite(frameinfo1);
                    frameinfo2.ID = CommandCategory.CAN_READ2_2;
                    frameinfo2.data = dummy;
                    CanWrite(frameinfo2);
                    frameinfo3.ID = CommandCategory.CAN_READ2_3;
                    frameinfo3.data = dummy;
                    CanWrite(frameinfo3);
                    frameinfo4.ID = CommandCategory.CAN_READ2_4;
                    frameinfo4.data = dummy;
                    CanWrite(frameinfo4);
                    break;

                case CMD_WRITE1:
                    // A box without a number sends nothing, instead of ending the program here.
                    if (!AreNumbers(tbxSetVsec, tbxSetVbus, tbxSetIsec, tbxSetIbus))
                    {
                        break;
                    }
                    // CAN splits the serial Write1 layout over two frames. Frame 1 holds
                    // application, Vsec, Vbus, Isec and mode (byte 7), and frame 2 holds Ibus. The
                    // scaling matches Write1.
                    frameinfo1.ID = CommandCategory.CAN_WRITE1_1;
                    frameinfo1.data[0] = (byte)cmbApp.SelectedIndex;
                    frameinfo1.data[1] = (byte)(((Convert.ToDouble(tbxSetVsec.Text) + 0) * 50) / 256);
                    frameinfo1.data[2] = (byte)(((Convert.ToDouble(tbxSetVsec.Text) + 0) * 50) % 256);
                    frameinfo1.data[3] = (byte)(((Convert.ToDouble(tbxSetVbus.Text) + 0) * 50) / 256);
                    frameinfo1.data[4] = (byte)(((Convert.ToDouble(tbxSetVbus.Text) + 0) * 50) % 256);
                    frameinfo1.data[5] = (byte)(((Convert.ToDouble(tbxSetIsec.Text) + 328) * 100) / 256);
                    frameinfo1.data[6] = (byte)(((Convert.ToDouble(tbxSetIsec.Text) + 328) * 100) % 256);
                    // The device numbers the modes the other way round from the combo: CC (index
                    // 0) is 1 and CV (index 1) is 0, as the read decoding of frame 16 shows.
                    frameinfo1.data[7] = (byte)(cmbOprtMode.SelectedIndex == 0 ? 1 : 0);
                    CanWrite(frameinfo1);
                    frameinfo2.ID = CommandCategory.CAN_WRITE1_2;
                    frameinfo2.data[0] = (byte)(((Convert.ToDouble(tbxSetIbus.Text) + 328) * 100) / 256);
                    frameinfo2.data[1] = (byte)(((Convert.ToDouble(tbxSetIbus.Text) + 328) * 100) % 256);
                    CanWrite(frameinfo2);
                    break;

                case CMD_WRITE2:
                    if (!AreNumbers(tbxPIiKp, tbxPIiKi, tbxPIvKp, tbxPIvKi, tbxPRiKp, tbxPRiKr, tbxPRvKp, tbxPRvKr,
                        txtVsecRampStep, txtIsecRampStep, txtVpriRampStep, txtIpriRampStep, tbSPS))
                    {
                        break;
                    }
                    // Four frames: PI gains, PR gains, the four ramp steps, then SPS alone in
                    // bytes 0–1 of frame 4.
                    frameinfo1.ID = CommandCategory.CAN_WRITE2_1;
                    frameinfo1.data[0] = (byte)(((Convert.ToDouble(tbxPIiKp.Text) + 0) * 10000) / 256);
                    frameinfo1.data[1] = (byte)(((Convert.ToDouble(tbxPIiKp.Text) + 0) * 10000) % 256);
                    frameinfo1.data[2] = (byte)(((Convert.ToDouble(tbxPIiKi.Text) + 0) * 1000000) / 256);
                    frameinfo1.data[3] = (byte)(((Convert.ToDouble(tbxPIiKi.Text) + 0) * 1000000) % 256);
                    frameinfo1.data[4] = (byte)(((Convert.ToDouble(tbxPIvKp.Text) + 0) * 100000) / 256);
                    frameinfo1.data[5] = (byte)(((Convert.ToDouble(tbxPIvKp.Text) + 0) * 100000) % 256);
                    frameinfo1.data[6] = (byte)(((Convert.ToDouble(tbxPIvKi.Text) + 0) * 1000000) / 256);
                    frameinfo1.data[7] = (byte)(((Convert.ToDouble(tbxPIvKi.Text) + 0) * 1000000) % 256);
                    CanWrite(frameinfo1);
                    frameinfo2.ID = CommandCategory.CAN_WRITE2_2;
                    frameinfo2.data[0] = (byte)(((Convert.ToDouble(tbxPRiKp.Text) + 0) * 10000) / 256);
                    frameinfo2.data[1] = (byte)(((Convert.ToDouble(tbxPRiKp.Text) + 0) * 10000) % 256);
                    frameinfo2.data[2] = (byte)(((Convert.ToDouble(tbxPRiKr.Text) + 0) * 1000000) / 256);
                    frameinfo2.data[3] = (byte)(((Convert.ToDouble(tbxPRiKr.Text) + 0) * 1000000) % 256);
                    frameinfo2.data[4] = (byte)(((Convert.ToDouble(tbxPRvKp.Text) + 0) * 100000) / 256);
                    frameinfo2.data[5] = (byte)(((Convert.ToDouble(tbxPRvKp.Text) + 0) * 100000) % 256);
                    frameinfo2.data[6] = (byte)(((Convert.ToDouble(tbxPRvKr.Text) + 0) * 1000000) / 256);
                    frameinfo2.data[7] = (byte)(((Convert.ToDouble(tbxPRvKr.Text) + 0) * 1000000) % 256);
                    CanWrite(frameinfo2);
                    frameinfo3.ID = CommandCategory.CAN_WRITE2_3;
                    frameinfo3.data[0] = (byte)(((Convert.ToDouble(txtVsecRampStep.Text) + 0) * 1000) / 256);
                    frameinfo3.data[1] = (byte)(((Convert.ToDouble(txtVsecRampStep.Text) + 0) * 1000) % 256);
                    frameinfo3.data[2] = (byte)(((Convert.ToDouble(txtIsecRampStep.Text) + 0) * 1000) / 256);
                    frameinfo3.data[3] = (byte)(((Convert.ToDouble(txtIsecRampStep.Text) + 0) * 1000) % 256);
                    frameinfo3.data[4] = (byte)(((Convert.ToDouble(txtVpriRampStep.Text) + 0) * 100) / 256);
                    frameinfo3.data[5] = (byte)(((Convert.ToDouble(txtVpriRampStep.Text) + 0) * 100) % 256);
                    frameinfo3.data[6] = (byte)(((Convert.ToDouble(txtIpriRampStep.Text) + 0) * 1000) / 256);
                    frameinfo3.data[7] = (byte)(((Convert.ToDouble(txtIpriRampStep.Text) + 0) * 1000) % 256);
                    CanWrite(frameinfo3);
                    frameinfo4.ID = CommandCategory.CAN_WRITE2_4;
                    frameinfo4.data[0] = (byte)(((Convert.ToDouble(tbSPS.Text) + 328) * 100) / 256);
                    frameinfo4.data[1] = (byte)(((Convert.ToDouble(tbSPS.Text) + 328) * 100) % 256);
                    CanWrite(frameinfo4);
                    break;

                // Simple commands use the command code itself as the frame ID and carry the dummy
                // payload.
                case CMD_ERR_RST:
                    frameinfo.ID = CMD_ERR_RST;
                    frameinfo.data = dummy;
                    CanWrite(frameinfo);
                    break;

                case CMD_SPS_EN:
                    frameinfo.ID = CMD_SPS_EN;
                    frameinfo.data = dummy;
                    CanWrite(frameinfo);
                    break;

                case CMD_SPS_DIS:
                    frameinfo.ID = CMD_SPS_DIS;
                    frameinfo.data = dummy;
                    CanWrite(frameinfo);
                    break;

                // After RUN is queued, the Run button goes black, Stop turns red and the
                // application choice is locked. STOP reverses this and also re-enables gpSetting2.
                case CMD_RUN:
                    frameinfo.ID = CMD_RUN;
                    frameinfo.data = dummy;
                    CanWrite(frameinfo);
                    btnRun.ForeColor = Color.Black;
                    btnStop.ForeColor = Color.Red;
                    cmbApp.Enabled = false;
                    break;

                case CMD_STOP:
                    frameinfo.ID = CMD_STOP;
                    frameinfo.data = dummy;
                    CanWrite(frameinfo);
                    btnRun.ForeColor = Color.Lime;
                    btnStop.ForeColor = Color.Black;
                    gpSetting2.Enabled = true;
                    cmbApp.Enabled = true;
                    break;

                // The close runs in this order: both timers stop, the disconnect frame is queued,
                // the form is locked, then the link is marked closed, EnableProc is switched off
                // and the adapter is closed. btnOD's text is reset so its next click opens again.
                case CMD_CLOSE:
                    timer1.Stop();
                    timer2.Stop();
                    timer2.Dispose();
                    frameinfo.ID = CMD_DISCONNECT;
                    frameinfo.data = dummy;
                    CanWrite(frameinfo);
                    gpControl.Enabled = gpChart.Enabled = tabControl1.Enabled = false;
                    m_connect = 0;
                    mCan.EnableProc = false;
                    ECAN.ECANDLL.CloseDevice(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX);
                    btnOD.Text = "Open Device";
                    break;
            }

            // Cleared whatever the case, so each command is queued once; a value matching no case
            // is dropped.
            user_command = 0;

            // The flag is set by the third monitor frame, so the chart moves at most one point per
            // tick, however many monitor sets arrived in between.
            if (f_monitor == true)
            {
                f_monitor = false;
                RefreshChart();
                RefreshErr();
            }
        }

        /// <summary>
        /// Serial counterpart of the three CAN monitor frames: one CMD_MONITOR exchange returns 17
        /// bytes, decoded into the same boxes and into vbus, vout and Err_code. Voltages are
        /// raw/50, currents raw/100 − 328, power raw − 32768, and the temperatures are raw. Returns
        /// false if the exchange fails or the reply has no data.
        /// </summary>
        private bool monitor()
        {
            Packet pktSnd = new Packet(0);
            pktSnd.command = CMD_MONITOR;
            pktSnd.sum = serialPort.GetCheckSum(pktSnd);

            Packet pktRtn = new Packet();
            if (TxRx(pktSnd, ref pktRtn))
            {
                if (pktRtn.data != null)
                {
                    vbus = Convert.ToDouble((pktRtn.data[0] * 256) + pktRtn.data[1]) / 50 - 0;
                    tbxMonVbus.Text = vbus.ToString();
                    tbxMonIbus.Text = ((Convert.ToDouble((pktRtn.data[2] * 256) + pktRtn.data[3]) / 100) - 328).ToString("F2");
                    vout = Convert.ToDouble((pktRtn.data[4] * 256) + pktRtn.data[5]) / 50 - 0;
                    tbxMonVout.Text = vout.ToString();
                    tbxMonIout.Text = ((Convert.ToDouble((pktRtn.data[6] * 256) + pktRtn.data[7]) / 100) - 328).ToString("F2");
                    // With the power offset, raw 32768 (bytes 128 and 0) reads as 0 and raw 0 as
                    // −32768.
                    tbxMonPWR.Text = (Convert.ToDouble((pktRtn.data[8] * 256) + pktRtn.data[9]) / 1 - 32768).ToString();
                    tbxMonTemp.Text = (Convert.ToDouble((pktRtn.data[10] * 256) + pktRtn.data[11]) / 1 - 0).ToString();
                    switch (pktRtn.data[12])
                    {
                        case State.STANDBY:
                            tbxMonState.Text = "STANDBY";
                            break;
                        case State.RUN:
                            tbxMonState.Text = "RUN";
                            break;
                        // A FAULT state re-enables the application, mode, error-reset and
                        // gpSetting2 controls; STANDBY and RUN change only the text.
                        case State.FAULT:
                            tbxMonState.Text = "FAULT";
                            cmbApp.Enabled = true;
                            cmbOprtMode.Enabled = true;
                            btnErrRst.Enabled = true;
                            gpSetting2.Enabled = true;
                            break;
                    }
                    // The error word is high byte first: bytes 1 and 2 give 1×256+2 = 258.
                    Err_code = (pktRtn.data[13] * 256) + pktRtn.data[14];

                    tbxMonTempHV.Text = (Convert.ToDouble((pktRtn.data[15] * 256) + pktRtn.data[16]) / 1 - 0).ToString();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scrolls the chart by one point: it drops the oldest of each series' 600 points and
        /// appends the latest vbus and vout, so the count never changes. chkVAC governs VBUS and
        /// chkIAC governs VOUT. A hidden series turns transparent and leaves the legend but keeps
        /// its points, so it goes on scrolling and reappears with its history.
        /// </summary>
        private void RefreshChart()
        {
            chart1.Series["VBUS"].Points.RemoveAt(0);
            chart1.Series["VOUT"].Points.RemoveAt(0);

            chart1.Series["VBUS"].Points.AddY(vbus);
            chart1.Series["VOUT"].Points.AddY(vout);

            if (chkVAC.Checked == true)
            {
                chart1.Series["VBUS"].Color = Color.FromArgb(255, 128, 0);
                chart1.Series["VBUS"].IsVisibleInLegend = true;
            }
            else
            {
                chart1.Series["VBUS"].Color = Color.Transparent;
                chart1.Series["VBUS"].IsVisibleInLegend = false;
            }

            if (chkIAC.Checked == true)
            {
                chart1.Series["VOUT"].Color = Color.Blue;
                chart1.Series["VOUT"].IsVisibleInLegend = true;
            }
            else
            {
                chart1.Series["VOUT"].Color = Color.Transparent;
                chart1.Series["VOUT"].IsVisibleInLegend = false;
            }
        }

        /// <summary>
        /// Paints each of the ten lamps from one ErrorCode mask tested against Err_code: red when
        /// every bit of the mask is set, green otherwise. Err_code is only as fresh as the last
        /// monitor frame 2 or serial monitor reply.
        /// </summary>
        private void RefreshErr()
        {
            if ((Err_code & ErrorCode.I_POE) == ErrorCode.I_POE)
            {
                picErrIPoe.BackColor = Color.Red;
            }
            else
            {
                picErrIPoe.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.Isec_OCP) == ErrorCode.Isec_OCP)
            {
                picErrIsecOcp.BackColor = Color.Red;
            }
            else
            {
                picErrIsecOcp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.Ibus_OCP) == ErrorCode.Ibus_OCP)
            {
                picErrIbusOcp.BackColor = Color.Red;
            }
            else
            {
                picErrIbusOcp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.Vout_OVP) == ErrorCode.Vout_OVP)
            {
                picErrVoutOvp.BackColor = Color.Red;
            }
            else
            {
                picErrVoutOvp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.Vout_UVP) == ErrorCode.Vout_UVP)
            {
                picErrVoutUvp.BackColor = Color.Red;
            }
            else
            {
                picErrVoutUvp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.Vbus_OVP) == ErrorCode.Vbus_OVP)
            {
                picErrVbusOvp.BackColor = Color.Red;
            }
            else
            {
                picErrVbusOvp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.Vbus_UVP) == ErrorCode.Vbus_UVP)
            {
                picErrVbusUvp.BackColor = Color.Red;
            }
            else
            {
                picErrVbusUvp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.OTP) == ErrorCode.OTP)
            {
                picErrOtp.BackColor = Color.Red;
            }
            else
            {
                picErrOtp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.OLP) == ErrorCode.OLP)
            {
                picErrOlp.BackColor = Color.Red;
            }
            else
            {
                picErrOlp.BackColor = Color.Green;
            }

            if ((Err_code & ErrorCode.I_ZERO) == ErrorCode.I_ZERO)
            {
                picErrIZero.BackColor = Color.Red;
            }
            else
            {
                picErrIZero.BackColor = Color.Green;
            }
        }

        /// <summary>
        /// Reveals the tuning fields and hides the password controls when the typed text matches
        /// the fixed string. Any other text does nothing and shows no message.
        /// </summary>
        private void btnPassword_Click(object sender, EventArgs e)
        {
            if (tbxPassword.Text == "PASSWORD_PLACEHOLDER")
            {
                // parameter visible	
                lbPIiKp.Visible = lbPIiKi.Visible = lbPIvKp.Visible = lbPIvKi.Visible = true;
                tbxPIiKp.Visible = tbxPIiKi.Visible = tbxPIvKp.Visible = tbxPIvKi.Visible = true;

                lbPRiKp.Visible = lbPRiKr.Visible = lbPRvKp.Visible = lbPRvKr.Visible = true;
                tbxPRiKp.Visible = tbxPRiKr.Visible = tbxPRvKp.Visible = tbxPRvKr.Visible = true;

                btnRead2.Visible = btnWrite2.Visible = true;

                lbPRvKr.Visible = lbPRvKp.Visible = lbPRiKr.Visible = lbPRiKp.Visible = lbPIvKi.Visible = lbPIvKp.Visible = lbPIiKi.Visible = lbPIiKp.Visible = true;
                label20.Visible = label19.Visible = label18.Visible = label17.Visible = label16.Visible = label15.Visible = label14.Visible = label10.Visible = true;
                txtVsecRampStep.Visible = txtIsecRampStep.Visible = txtVpriRampStep.Visible = txtIpriRampStep.Visible = true;
                lbSPS.Visible = tbSPS.Visible = true;

                // password	disable
                lbPassword.Visible = tbxPassword.Visible = false;
                btnPassword.Visible = false;

            }
        }

        /// <summary>
        /// One button for both directions. When open, it only queues CMD_CLOSE, so the close itself
        /// runs in the next timer2 tick. When closed, it opens the adapter, queues a CMD_CONNECT
        /// frame, unlocks the form, resets the chart, and starts timer2 and the timer1 watchdog. A
        /// failed open leaves the form as it was.
        /// </summary>
        private void btnOD_Click(object sender, EventArgs e)
        {
            if (m_connect == 1)
            {
                user_command = CMD_CLOSE;
            }
            else
            {
                if (CanOpenDevice() == true)
                {
                    ECAN.CAN_OBJ frameinfo = new ECAN.CAN_OBJ();
                    frameinfo.SendType = 0;
                    frameinfo.data = new Byte[8];
                    frameinfo.Reserved = new Byte[2];
                    // CMD_CONNECT doubles as the frame ID.
                    frameinfo.ID = CMD_CONNECT;
                    frameinfo.DataLen = 8;
                    frameinfo.ExternFlag = 0;
                    frameinfo.RemoteFlag = 0;
                    frameinfo.data = dummy;
                    CanWrite(frameinfo);
                    gpControl.Enabled = gpChart.Enabled = tabControl1.Enabled = true;

                    InitializeChart();
                    timer2.Start();
                    timer1.Start();
                }
            }
        }


        /// <summary>
        /// Opens, configures and starts CAN channel 0 of the adapter. On success it sets m_connect,
        /// turns on mCan.EnableProc, relabels btnOD and starts tmrCanRead polling. OpenDevice and
        /// InitCAN failures show a message and return false; after an InitCAN failure the device is
        /// closed again first.
        /// </summary>
        private bool CanOpenDevice()
        {
            ECAN.INIT_CONFIG init_config = new ECAN.INIT_CONFIG();

            if (m_connect == 1)
            {
                m_connect = 0;
                mCan.EnableProc = false;
                // An already open device is closed and marked closed before it is reopened.
                ECAN.ECANDLL.CloseDevice(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX);
            }

            init_config.AccCode = 0x00000000;
            init_config.AccMask = 0x00FFFFFF;
            init_config.Filter = 0x00;

            m_Baudrate = CAN_BAUD_SELECT;

            // Each case is a timing register pair for one baud selection; only the row matching
            // CAN_BAUD_SELECT runs.
            switch (m_Baudrate)
            {
                case 0:
                    init_config.Timing0 = 0x00;
                    init_config.Timing1 = 0x14;
                    break;
                case 1:
                    init_config.Timing0 = 0x00;
                    init_config.Timing1 = 0x16;
                    break;
                case 2:
                    init_config.Timing0 = 0x80;
                    init_config.Timing1 = 0xB6;
                    break;
                case 3:
                    init_config.Timing0 = 0x00;
                    init_config.Timing1 = 0x1C;
                    break;
                case 4:
                    init_config.Timing0 = 0x80;
                    init_config.Timing1 = 0xFA;
                    break;
                case 5:
                    init_config.Timing0 = 0x01;
                    init_config.Timing1 = 0x1C;
                    break;
                case 6:
                    init_config.Timing0 = 0x81;
                    init_config.Timing1 = 0xFA;
                    break;
                case 7:
                    init_config.Timing0 = 0x03;
                    init_config.Timing1 = 0x1C;
                    break;
                case 8:
                    init_config.Timing0 = 0x04;
                    init_config.Timing1 = 0x1C;
                    break;
                case 9:
                    init_config.Timing0 = 0x83;
                    init_config.Timing1 = 0xFF;
                    break;
                case 10:
                    init_config.Timing0 = 0x09;
                    init_config.Timing1 = 0x1C;
                    break;
            }

            init_config.Mode = 0x00;

            if (ECAN.ECANDLL.OpenDevice(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX, 0) != ECAN.ECANStatus.STATUS_OK)
            {
                MessageBox.Show("Open device fault!", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            if (ECAN.ECANDLL.InitCAN(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX, 0, ref init_config) != ECAN.ECANStatus.STATUS_OK)
            {
                MessageBox.Show("Init can fault!", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The device opened above is closed again when initialization fails.
                ECAN.ECANDLL.CloseDevice(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX);

                return false;
            }

            m_connect = 1;
            mCan.EnableProc = true;
            btnOD.Text = "Close Device";

            if (ECAN.ECANDLL.StartCAN(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX, 0) != ECAN.ECANStatus.STATUS_OK)
            {
                MessageBox.Show("Start can fault!", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Polling of the receive ring begins only once StartCAN has reported STATUS_OK.
            tmrCanRead.Enabled = true;

            return true;

        }

        /// <summary>
        /// Resets channel 0 when the device is open. Without an open device it shows a message and
        /// returns, and the ResetCAN result is not reported.
        /// </summary>
        private void CanReset()
        {
            if (m_connect == 0)
            {
                MessageBox.Show("Not open device!", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if ((ECAN.ECANDLL.ResetCAN(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX, 0) != ECAN.ECANStatus.STATUS_OK))
            {
                return;
            }
        }

        /// <summary>
        /// Copies the frame's ID, length, flags and data array reference into the send ring at
        /// gSendMsgBufHead, then advances the head. Nothing in this method talks to the adapter; it
        /// only fills the ring.
        /// </summary>
        private void CanWrite(ECAN.CAN_OBJ frameinfo)
        {
            mCan.gSendMsgBuf[mCan.gSendMsgBufHead].ID = frameinfo.ID;
            mCan.gSendMsgBuf[mCan.gSendMsgBufHead].DataLen = frameinfo.DataLen;
            mCan.gSendMsgBuf[mCan.gSendMsgBufHead].data = frameinfo.data;
            mCan.gSendMsgBuf[mCan.gSendMsgBufHead].ExternFlag = frameinfo.ExternFlag;
            mCan.gSendMsgBuf[mCan.gSendMsgBufHead].RemoteFlag = frameinfo.RemoteFlag;

            // Head 9999 becomes 10000, which wraps to 0.
            mCan.gSendMsgBufHead++;

            if (mCan.gSendMsgBufHead >= AM_CAN_RECQUEUE_SIZE)
            {
                mCan.gSendMsgBufHead = 0;
            }
        }

        /// <summary>
        /// Every 50 ms: drain the received frames, then refresh the bus error counters.
        /// </summary>
        private void tmrCanRead_Tick(object sender, EventArgs e)
        {
            CanReadMessages();
            CanReadError();
        }

        /// <summary>
        /// When ReadErrInfo succeeds, stores the adapter's error code and the receive and transmit
        /// error counts (Passive_ErrData bytes 1 and 2). After a failure the previous values stay.
        /// </summary>
        private void CanReadError()
        {
            ECAN.CAN_ERR_INFO errinfo = new ECAN.CAN_ERR_INFO();

            if (ECAN.ECANDLL.ReadErrInfo(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX, 0, out errinfo) == ECAN.ECANStatus.STATUS_OK)
            {
                CanErrCode = errinfo.ErrCode;
                CanRxErrCnt = errinfo.Passive_ErrData[1];
                CanTxErrCnt = errinfo.Passive_ErrData[2];
            }
        }

        /// <summary>
        /// Consumes the receive ring from gRecMsgBufTail up to gRecMsgBufHead and decodes each
        /// frame by ID, with the same scaling as the serial Read1, Read2 and monitor methods.
        /// Monitor data arrives as three frames. The first resets the watchdog and carries voltages
        /// and currents; the second carries power, temperature, state and Err_code; the third
        /// carries the second temperature and sets f_monitor.
        /// </summary>
        private void CanReadMessages()
        {
            ECAN.CAN_OBJ frameinfo = new ECAN.CAN_OBJ();
            int rcvnum = 0;

            while (mCan.gRecMsgBufHead != mCan.gRecMsgBufTail)
            {
                frameinfo = mCan.gRecMsgBuf[mCan.gRecMsgBufTail];

                // The tail advances before decoding, so a frame is consumed even when its ID
                // matches no case.
                mCan.gRecMsgBufTail++;

                if (mCan.gRecMsgBufTail >= AM_CAN_RECQUEUE_SIZE)
                {
                    mCan.gRecMsgBufTail = 0;
                }


                switch (frameinfo.ID)
                {
                    // Read1 frame 1 carries bytes 0–6 as in serial Read1 but the mode in byte 7;
                    // Ibus follows in Read1 frame 2.
                    case CommandCategory.CAN_READ1_1:	// Read1 msg 
                        switch (frameinfo.data[0])
                        {
                            case App.P2S_TargetS:
                                cmbApp.SelectedIndex = 0;
                                break;
                            case App.S2P_TargetS:
                                cmbApp.SelectedIndex = 1;
                                break;
                            case App.S2P_TargetP:
                                cmbApp.SelectedIndex = 2;
                                break;
                        }
                        tbxSetVsec.Text = ((Convert.ToDouble((frameinfo.data[1] * 256) + frameinfo.data[2]) / 50) - 0).ToString();
                        tbxSetVbus.Text = ((Convert.ToDouble((frameinfo.data[3] * 256) + frameinfo.data[4]) / 50) - 0).ToString();
                        tbxSetIsec.Text = ((Convert.ToDouble((frameinfo.data[5] * 256) + frameinfo.data[6]) / 100) - 328).ToString();
                        switch (frameinfo.data[7])
                        {
                            case 0x00:
                            case 0x02:
                                cmbOprtMode.SelectedIndex = 1;
                                break;
                            case 0x01:
                            case 0x03:
                                cmbOprtMode.SelectedIndex = 0;
                                break;
                        }
                        break;
                    case CommandCategory.CAN_READ1_2:	// Read1 msg
                        tbxSetIbus.Text = ((Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 100) - 328).ToString();
                        break;
                    case CommandCategory.CAN_READ2_1:	// Read2 msg 
                        tbxPIiKp.Text = ((Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 10000) - 0).ToString("F4");
                        tbxPIiKi.Text = ((Convert.ToDouble((frameinfo.data[2] * 256) + frameinfo.data[3]) / 1000000) - 0).ToString("F6");
                        tbxPIvKp.Text = ((Convert.ToDouble((frameinfo.data[4] * 256) + frameinfo.data[5]) / 100000) - 0).ToString("F5");
                        tbxPIvKi.Text = ((Convert.ToDouble((frameinfo.data[6] * 256) + frameinfo.data[7]) / 1000000) - 0).ToString("F6");
                        break;
                    case CommandCategory.CAN_READ2_2:	// Read2 msg
                        tbxPRiKp.Text = ((Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 10000) - 0).ToString("F4");
                        tbxPRiKr.Text = ((Convert.ToDouble((frameinfo.data[2] * 256) + frameinfo.data[3]) / 1000000) - 0).ToString("F6");
                        tbxPRvKp.Text = ((Convert.ToDouble((frameinfo.data[4] * 256) + frameinfo.data[5]) / 100000) - 0).ToString("F5");
                        tbxPRvKr.Text = ((Convert.ToDouble((frameinfo.data[6] * 256) + frameinfo.data[7]) / 1000000) - 0).ToString("F6");
                        break;
                    case CommandCategory.CAN_READ2_3:	// Read2 msg
                        txtVsecRampStep.Text = ((Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 1000) - 0).ToString("F2");
                        txtIsecRampStep.Text = ((Convert.ToDouble((frameinfo.data[2] * 256) + frameinfo.data[3]) / 1000) - 0).ToString("F2");

                        txtVpriRampStep.Text = ((Convert.ToDouble((frameinfo.data[4] * 256) + frameinfo.data[5]) / 100) - 0).ToString("F2");
                        txtIpriRampStep.Text = ((Convert.ToDouble((frameinfo.data[6] * 256) + frameinfo.data[7]) / 1000) - 0).ToString("F2");
                        break;
                    case CommandCategory.CAN_READ2_4:	// Read2 msg
                        tbSPS.Text = ((Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 100) - 328).ToString();
                        break;
                    case CommandCategory.CAN_MONITOR_1:        //monitor msg1
                        // Any first monitor frame counts as a sign of life for timer1.
                        WDT = 0;
                        vbus = Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 50 - 0;
                        tbxMonVbus.Text = vbus.ToString();
                        tbxMonIbus.Text = ((Convert.ToDouble((frameinfo.data[2] * 256) + frameinfo.data[3]) / 100) - 328).ToString("F2");
                        vout = Convert.ToDouble((frameinfo.data[4] * 256) + frameinfo.data[5]) / 50 - 0;
                        tbxMonVout.Text = vout.ToString();
                        tbxMonIout.Text = ((Convert.ToDouble((frameinfo.data[6] * 256) + frameinfo.data[7]) / 100) - 328).ToString("F2");
                        break;
                    case CommandCategory.CAN_MONITOR_2:        //monitor msg2
                        tbxMonPWR.Text = (Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 1 - 32768).ToString();
                        tbxMonTemp.Text = (Convert.ToDouble((frameinfo.data[2] * 256) + frameinfo.data[3]) / 1 - 0).ToString();
                        switch (frameinfo.data[4])
                        {
                            case State.STANDBY:
                                tbxMonState.Text = "STANDBY";
                                break;
                            case State.RUN:
                                tbxMonState.Text = "RUN";
                                break;
                            case State.FAULT:
                                tbxMonState.Text = "FAULT";
                                cmbApp.Enabled = true;
                                cmbOprtMode.Enabled = true;
                                btnErrRst.Enabled = true;
                                gpSetting2.Enabled = true;
                                break;
                        }
                        Err_code = (frameinfo.data[5] * 256) + frameinfo.data[6];
                        break;
                    case CommandCategory.CAN_MONITOR_3:        //monitor msg3
                        tbxMonTempHV.Text = (Convert.ToDouble((frameinfo.data[0] * 256) + frameinfo.data[1]) / 1 - 0).ToString();
                        // Marks a full set ready. timer2_Tick then plots vbus and vout and paints
                        // whatever Err_code frames 1 and 2 last delivered.
                        f_monitor = true;
                        break;
                    // Frames with write IDs are consumed without any action.
                    case CommandCategory.CAN_WRITE1_1:
                        break;
                    case CommandCategory.CAN_WRITE2_1:
                        break;
                    case CommandCategory.CAN_WRITE2_2:
                        break;
                    case CommandCategory.CAN_WRITE2_3:
                        break;
                }

                rcvnum++;

                // Caps one call at 50 frames; at one call per 50 ms tick, that keeps up with up to
                // 1000 frames per second, and the rest wait for the next tick.
                if (rcvnum >= 50)
                {
                    break;
                }

                // Lets pending window messages run between frames, so clicks and timer ticks can
                // be handled while a batch is being drained.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// WDT counts 3000 ms ticks, and monitor frame 1 resets it. If a frame arrives just after a
        /// tick, WDT is 1 at the next tick and 2 at the one after, so 'No received data.' appears
        /// after 3 to 6 s without that frame. WDT is held at 2. Below 2 the status bar is cleared,
        /// which also removes any other message shown there.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            WDT++;
            if (WDT >= 2)
            {
                toolStripStatusLabel1.Text = "No received data.";
                WDT = 2;
            }
            else
            {
                toolStripStatusLabel1.Text = "";
            }
        }
    }
}
