using System.Threading;
using ECAN;

namespace SelveLio
{
    /// <summary>
    /// Moves CAN frames between the adapter and two rings of AM_CAN_RECQUEUE_SIZE frames: Main
    /// puts frames at the send head and takes them from the receive tail, while a background
    /// thread sends from the send tail and stores what arrives at the receive head.
    /// </summary>
    public class ComProc
    {
        private const uint QUEUE_SIZE = 10000;
        private const uint CAN_DEVICE_TYPE = 1;
        private const uint CAN_DEVICE_INDEX = 0;
        private const uint CAN_INDEX = 0;

        public volatile bool EnableProc = false;

        public CAN_OBJ[] gSendMsgBuf = new CAN_OBJ[QUEUE_SIZE];
        public volatile uint gSendMsgBufHead = 0;
        public volatile uint gSendMsgBufTail = 0;

        public CAN_OBJ[] gRecMsgBuf = new CAN_OBJ[QUEUE_SIZE];
        public volatile uint gRecMsgBufHead = 0;
        public volatile uint gRecMsgBufTail = 0;

        public ComProc()
        {
            // Main fills only some fields of a send slot, so each slot starts with the arrays
            // that the native layout needs.
            for (int i = 0; i < QUEUE_SIZE; i++)
            {
                gSendMsgBuf[i].data = new byte[8];
                gSendMsgBuf[i].Reserved = new byte[3];
            }

            Thread thread = new Thread(Proc);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Proc()
        {
            CAN_OBJ[] frame = new CAN_OBJ[1];
            CAN_OBJ received;

            while (true)
            {
                if (EnableProc)
                {
                    while (gSendMsgBufTail != gSendMsgBufHead)
                    {
                        frame[0] = gSendMsgBuf[gSendMsgBufTail];
                        ECANDLL.Transmit(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX, CAN_INDEX, frame, 1);
                        gSendMsgBufTail = (gSendMsgBufTail + 1) % QUEUE_SIZE;
                    }

                    while (EnableProc && ECANDLL.Receive(CAN_DEVICE_TYPE, CAN_DEVICE_INDEX, CAN_INDEX, out received, 1, 0) > 0)
                    {
                        gRecMsgBuf[gRecMsgBufHead] = received;
                        gRecMsgBufHead = (gRecMsgBufHead + 1) % QUEUE_SIZE;
                    }
                }

                Thread.Sleep(5);
            }
        }
    }
}
