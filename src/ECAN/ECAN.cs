/*
 * Declares the native bindings to the ECANVCI.dll CAN adapter driver and the structs it marshals:
 * channel setup values, CAN frames and error details. Each call names a device by type and index.
 * Channel-level calls also take a CAN index, so the same three numbers pick one channel across
 * InitCAN, StartCAN, Transmit, Receive and the others.
 */
using System;
using System.Runtime.InteropServices;

namespace ECAN
{
    /// <summary>
    /// Only two values are defined and STATUS_ERR is zero, so a status is read by comparing it with
    /// STATUS_OK.
    /// </summary>
    [Flags]
    public enum ECANStatus : uint
    {
        STATUS_ERR = 0,
        STATUS_OK = 1,
    };

    public struct CAN_ERR_INFO
    {
        public uint ErrCode;
        /// <summary>
        /// ByValArray lays the three bytes inline in the native struct, so an array set here must
        /// have exactly three elements when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Byte[] Passive_ErrData;
        public Byte ArLost_ErrData;
    };

    public struct CAN_OBJ
    {
        public uint ID;
        public uint TimeStamp;	
        public Byte TimeFlag;	
        public Byte SendType;	
        public Byte RemoteFlag;	
        public Byte ExternFlag;	
        public Byte DataLen;	
        /// <summary>
        /// Both arrays are embedded at fixed sizes of 8 and 3 bytes to match the native frame
        /// layout, so frames built for Transmit need arrays of exactly those lengths.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Byte[] data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Byte[] Reserved;
    };

    /// <summary>
    /// Passed by reference to InitCAN, so the driver reads the native copy of these fields.
    /// </summary>
    public struct INIT_CONFIG
    {
        public uint AccCode;
        public uint AccMask;
        public uint Reserved;
        public Byte Filter;   
        public Byte Timing0;
        public Byte Timing1;
        public Byte Mode;
    };

    /// <summary>
    /// Calls into the adapter's driver library. Each status call returns STATUS_OK on success;
    /// Transmit and Receive return how many frames went or came.
    /// </summary>
    public static class ECANDLL
    {
        [DllImport("ECANVCI.dll")]
        public static extern ECANStatus OpenDevice(uint DeviceType, uint DeviceInd, uint Reserved);

        [DllImport("ECANVCI.dll")]
        public static extern ECANStatus CloseDevice(uint DeviceType, uint DeviceInd);

        [DllImport("ECANVCI.dll")]
        public static extern ECANStatus InitCAN(uint DeviceType, uint DeviceInd, uint CANInd, ref INIT_CONFIG InitConfig);

        [DllImport("ECANVCI.dll")]
        public static extern ECANStatus StartCAN(uint DeviceType, uint DeviceInd, uint CANInd);

        [DllImport("ECANVCI.dll")]
        public static extern ECANStatus ResetCAN(uint DeviceType, uint DeviceInd, uint CANInd);

        [DllImport("ECANVCI.dll")]
        public static extern ECANStatus ReadErrInfo(uint DeviceType, uint DeviceInd, uint CANInd, out CAN_ERR_INFO ErrInfo);

        /// <summary>
        /// Length is the number of frames in Send to hand over, and the result counts frames
        /// actually accepted.
        /// </summary>
        [DllImport("ECANVCI.dll")]
        public static extern uint Transmit(uint DeviceType, uint DeviceInd, uint CANInd, CAN_OBJ[] Send, ushort Length);

        [DllImport("ECANVCI.dll")]
        public static extern uint Receive(uint DeviceType, uint DeviceInd, uint CANInd, out CAN_OBJ Receive, uint Length, uint WaitTime);
    }
}
