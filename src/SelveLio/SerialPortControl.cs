/*
 * Sends and receives framed packets over a serial port: a five-byte header (head, command, length
 * high byte, length low byte, checksum) followed by length data bytes. Open must succeed before
 * Send or Receive move any bytes; it applies 8 data bits, no parity, one stop bit and one-second
 * read and write timeouts. Port errors caught during open, close, write or read come back as
 * false, with the exception message kept for ErrorMessage. GetCheckSum and IsCorrectCheckSum
 * compute and verify the header's checksum byte.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace SelveLio
{
    public class SerialPortControl
    {
        private SerialPort Port;

        protected String PortName;
        protected SerialPortBaudrate Baudrate;
        /// <summary>
        /// Holds the message of the last caught exception and is not cleared by later successful
        /// calls.
        /// </summary>
        protected String ErrorString;

        public SerialPortControl(string name)
        {
            PortName = name;
            Baudrate = SerialPortBaudrate.BR115200;
            Port = new SerialPort();
        }

        /// <summary>
        /// Leaves PortName null and Baudrate at its enum default, so Open fails unless a derived
        /// class assigns them first.
        /// </summary>
        public SerialPortControl()
        {
            Port = new SerialPort();
        }

        public bool Open()
        {
            bool result = false;

            try
            {
                // An already open port returns true without its settings being reapplied.
                if (!Port.IsOpen)
                {
                    Port.PortName = PortName;
                    Port.BaudRate = GetBaudrate(Baudrate);
                    Port.DataBits = 8;
                    Port.StopBits = StopBits.One;
                    Port.Parity = Parity.None;
                    Port.ReadTimeout = 1000;
                    Port.WriteTimeout = 1000;
                    Port.Open();

                    result = true;
                    Thread.Sleep(100);
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ErrorString = ex.Message;
            }

            return result;
        }

        public bool Close()
        {
            bool result = true;

            if (Port.IsOpen)
            {
                try
                {
                    // Pending bytes in both directions are dropped before the port closes.
                    Port.DiscardInBuffer();
                    Port.DiscardOutBuffer();
                    Port.Close();
                }
                catch (Exception ex)
                {
                    result = false;
                    ErrorString = ex.Message;
                }
            }

            return result;
        }

        public String ErrorMessage
        {
            get { return ErrorString; }
        }

        public Boolean IsOpen
        {
            get { return Port.IsOpen; }
        }

        public void DiscardInBuffer()
        {
            Port.DiscardInBuffer();
        }

        public bool Send(Packet pkt)
        {
            bool result = false;

            // The data follows the five header bytes, so a length of 3 gives an 8-byte buffer.
            int buff_size = pkt.length + 5;
            byte[] buff = new byte[buff_size];

            buff[0] = pkt.head;
            buff[1] = pkt.command;
            // Big-endian split that holds only lengths up to 65535: 300 becomes 1 and 44.
            buff[2] = (byte)(pkt.length / 256);
            buff[3] = (byte)(pkt.length % 256);
            // The checksum is sent as stored and not computed here, so callers set it with
            // GetCheckSum first.
            buff[4] = pkt.sum;

            // pkt.data must hold at least pkt.length bytes.
            for (int i = 0; i < pkt.length; i++)
            {
                buff[i + 5] = pkt.data[i];
            }

            if (Send(buff, buff_size) == true)
            {
                result = true;
            }

            return result;
        }

        private bool Send(byte[] value, int size)
        {
            bool result = false;

            if (value != null)
            {
                // A null buffer, a zero size or a closed port returns false without writing.
                if (size != 0)
                {
                    if (Port.IsOpen)
                    {
                        try
                        {
                            Port.Write(value, 0, size);
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            ErrorString = ex.Message;
                        }
                    }
                }
            }

            return result;
        }

        public bool Receive(ref Packet pkt)
        {
            bool result = false;

            byte[] header = new byte[5];

            if (Receive(ref header, 5) == true)
            {
                pkt.head = header[0];
                pkt.command = header[1];
                // Rebuilds the big-endian length, so header bytes 1 and 44 give 300.
                pkt.length = (header[2] * 256) + header[3];
                pkt.sum = header[4];

                if (pkt.length > 0)
                {
                    // Replaces pkt.data with a new array of exactly length bytes; when length is
                    // 0, the old data array is kept.
                    if (Receive(ref pkt.data, pkt.length) == true)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        private bool Receive(ref byte[] value, int size)
        {
            bool result = false;

            if (Port.IsOpen)
            {
                try
                {
                    int len = 0;
                    byte[] buffer = new byte[size];
                    // Read may return fewer bytes than asked, so the loop keeps reading until size
                    // bytes arrive. A stall longer than ReadTimeout throws a TimeoutException,
                    // which is caught: the method returns false, value is left unchanged and the
                    // bytes already read are lost.
                    while (len < size)
                    {
                        len += Port.Read(buffer, len, size - len);
                        Thread.Sleep(1);
                    }

                    if (len == size)
                    {
                        value = buffer;
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    ErrorString = ex.Message;
                }
            }

            return result;
        }

        public byte GetCheckSum(Packet pkt)
        {
            // Adds every header byte except sum, then the data bytes. With head 0xAA (170),
            // command 1, length 2 and data 3 and 4, the total is 170+1+0+2+3+4 = 180.
            int sum = pkt.head + pkt.command + (pkt.length / 256) + (pkt.length % 256);

            for (int i = 0; i < pkt.length; i++)
            {
                sum = sum + pkt.data[i];
            }

            // Keeps only the low 8 bits, so a total of 300 gives 44.
            return (byte)sum;
        }

        public bool IsCorrectCheckSum(Packet pkt)
        {
            bool result = false;

            if (pkt.sum == GetCheckSum(pkt))
            {
                result = true;
            }

            return result;
        }

        private int GetBaudrate(SerialPortBaudrate baudrate)
        {
            int result;

            switch (baudrate)
            {
                case SerialPortBaudrate.BR9600:
                    result = 9600;
                    break;

                case SerialPortBaudrate.BR14400:
                    result = 14400;
                    break;

                case SerialPortBaudrate.BR19200:
                    result = 19200;
                    break;

                case SerialPortBaudrate.BR38400:
                    result = 38400;
                    break;

                case SerialPortBaudrate.BR57600:
                    result = 57600;
                    break;

                case SerialPortBaudrate.BR115200:
                    result = 115200;
                    break;

                case SerialPortBaudrate.BR625000:
                    result = 625000;
                    break;

                case SerialPortBaudrate.BR921600:
                    result = 921600;
                    break;

                case SerialPortBaudrate.BR1000000:
                    result = 1000000;
                    break;

                case SerialPortBaudrate.BR1250000:
                    result = 1250000;
                    break;

                case SerialPortBaudrate.BR2500000:
                    result = 2500000;
                    break;

                // Enum values not listed fall back to 38400.
                default:
                    result = 38400;
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// Copying the struct copies the data reference, so copies share one data array.
    /// </summary>
    public struct Packet
    {
        public byte head;
        public byte command;
        public int length;
        public byte sum;
        public byte[] data;

        /// <summary>
        /// The byte parameter caps data at 255 bytes. The header is set to 0xAA, and sum stays 0
        /// until it is computed.
        /// </summary>
        public Packet(byte size)
        {
            head = 0xAA;
            command = 0x00;
            length = size;
            sum = 0;
            data = new byte[size];
        }
    }
}
