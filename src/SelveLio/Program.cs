/*
 * Starts the Windows Forms application by running the Main form on a single-threaded apartment
 * thread. Also declares the serial baud rate choices as an enum.
 */
using System;
using System.Windows.Forms;

namespace SelveLio
{
    static class Program
    {        
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before any control is created, so this comes before
            // constructing the form.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main());
        }
        
    }
    /// <summary>
    /// The values are positions, not rates, and the list is not in ascending order, since BR38400
    /// is 0 and BR9600 is 1.
    /// </summary>
    public enum SerialPortBaudrate
    {
        BR38400 = 0,
        BR9600 = 1,
        BR14400 = 2,
        BR19200 = 3,
        BR57600 = 4,
        BR115200 = 5,
        BR625000 = 6,
        BR921600 = 7,
        BR1000000 = 8,
        BR1250000 = 9,
        BR2500000 = 10
    }
}
