/*
 * Holds the numeric and string constants the application shares: command bytes and reply codes,
 * device states, power-flow modes, fault bits and chart names. Grouping them as const fields means
 * every use is compiled in as a literal.
 */
namespace SelveLio
{
    public class CommandCategory
    {
        //commond
        public const byte RET_OK = 0xf0;
        /// <summary>
        /// Reply codes 0xf0 and 0xf1 lie above every command value defined here, which peaks at 50,
        /// so a reply byte cannot match a command.
        /// </summary>
        public const byte RET_ERROR = 0xf1;
        public const byte CONNECT = 1;
        public const byte DISCONNECT = 2;
        public const byte RUN = 3;
        public const byte STOP = 4;
        public const byte MONITOR = 5;
        public const byte ERR_RST = 6;
        public const byte READ1 = 7;
        public const byte READ2 = 8;
        public const byte WRITEA = 9;
        public const byte WRITEB = 10;
        public const byte WRITE1 = 11;
        public const byte WRITE2 = 12;
        /// <summary>
        /// CAN command codes use the high nibble for the group (0x10, 0x20, 0x30) and the low
        /// nibble for the item, with reads on even codes and writes on the following odd code, e.g.
        /// CAN_READ2_3 = 0x24 and CAN_WRITE2_3 = 0x25.
        /// </summary>
        public const byte CAN_READ1_1 = 16;
        public const byte CAN_WRITE1_1 = 17;
        public const byte CAN_READ1_2 = 18;
        public const byte CAN_WRITE1_2 = 19;
        public const byte CAN_READ2_1 = 32;
        public const byte CAN_WRITE2_1 = 33;
        public const byte CAN_READ2_2 = 34;
        public const byte CAN_WRITE2_2 = 35;
        public const byte CAN_READ2_3 = 36;
        public const byte CAN_WRITE2_3 = 37;
        public const byte CAN_READ2_4 = 38;
        public const byte CAN_WRITE2_4 = 39;
        public const byte CAN_MONITOR_1 = 48;
        public const byte CAN_MONITOR_2 = 49;
        public const byte CAN_MONITOR_3 = 50;
        /// <summary>
        /// 0x0d and 0x0e continue the plain command numbering right after WRITE2 = 12.
        /// </summary>
        public const byte SPS_EN = 0x0d;
        public const byte SPS_DIS = 0x0e;
    }

    public class State
    {
        public const int STANDBY = 0x00;
        public const int RUN = 0x01;
        public const int FAULT = 0x02;
    }

    public class App
    {
        /// <summary>
        /// Each mode names the direction of power flow and which side is the regulated target.
        /// </summary>
        public const int P2S_TargetS = 0x00;  //primary to secondary, secondary is regulation target
        public const int S2P_TargetS = 0x01;  //secondary to primary, secondary is regulation target
        public const int S2P_TargetP = 0x02;  //secondary to primary, primary is regulation target, vout as power supply
    }

    public class ErrorCode
    {
        public const int I_POE= 0x001;
        public const int Isec_OCP = 0x002;
        public const int Ibus_OCP = 0x004;
        public const int Vout_OVP = 0x008;
        public const int Vout_UVP = 0x010;
        public const int Vbus_OVP = 0x020;
        public const int Vbus_UVP = 0x040;
        public const int OTP = 0x080;
        public const int OLP = 0x100;
        public const int I_ZERO = 0x200;
    }

    /// <summary>
    /// Chart area and series names are kept as constants so every lookup uses the same string.
    /// </summary>
    public class ChartCategory
    {
        public const string Area1 = "ChartArea1";
        public const string SeriesVBUS = "VBUS";
        public const string SeriesVOUT = "VOUT";
        public const string SeriesNoUse = "noUse";
    }
}
