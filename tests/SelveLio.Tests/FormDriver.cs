using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelveLio.Tests
{
    /// <summary>
    /// Reaches the private controls and handlers of a real Main, as a click or a key would.
    /// </summary>
    internal static class FormDriver
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(this Main main, string field)
        {
            return (T)typeof(Main).GetField(field, Private).GetValue(main);
        }

        public static void Raise(this Main main, string handler, object sender = null, EventArgs e = null)
        {
            typeof(Main).GetMethod(handler, Private).Invoke(main, new object[] { sender, e ?? EventArgs.Empty });
        }

        /// <summary>
        /// Polls the condition for up to five seconds, reading the received CAN frames as
        /// tmrCanRead would between polls.
        /// </summary>
        public static void WaitFor(this Main main, Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(20);
                main.Raise("tmrCanRead_Tick");
            }
            Assert.True(condition());
        }
    }
}
