// Starts the WeChat API and e-invoice stand-in (see WXStubServer): mono WelsaLia.Stubs.exe <prefix> <appid> <secret>
using System;
using System.Threading;

namespace WelsaLia.Stubs
{
    public class Program
    {
        public static void Main(string[] args)
        {
            new WXStubServer(args[0], args[1], args[2]).Start();
            Console.WriteLine("stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
