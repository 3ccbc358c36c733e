// Stand-in for the phone itself: the program's main thread is the UI thread running the main
// looper; input lines are read on another thread and handed to the UI thread by PhoneDriver.
// Usage: dotnet run --project stubs/Phone [-- [--data <folder>] [--closed] [--app-mode <mode>]]   (--data keeps the app's
// and the server's data there; --closed leaves the app not running until a push or a link starts it;
// --app-mode runs the app in that appMode, e.g. LoyaltyCard)
using System;
using System.Threading;
using Android.OS;

namespace PrivoDex.Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var data = Array.IndexOf(args, "--data");
            var dataFolder = data >= 0 && data + 1 < args.Length ? args[data + 1] : null;
            Looper.PrepareMainLooper();
            var mode = Array.IndexOf(args, "--app-mode");
            var phone = new PhoneDriver(dataFolder, mode >= 0 && mode + 1 < args.Length ? args[mode + 1] : null);
            var launch = Array.IndexOf(args, "--closed") < 0;
            new Thread(() => ReadInput(phone, launch)) { IsBackground = true, Name = "input" }.Start();
            try
            {
                Looper.Loop();
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("The app crashed on the UI thread: " + e);
                phone.Stop();
                return 1;
            }
        }

        static void ReadInput(PhoneDriver phone, bool launch)
        {
            try
            {
                Console.WriteLine(phone.Start(launch));
                Console.WriteLine(phone.Settle());
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    if (line == "quit") break;
                    Console.WriteLine("> " + line);
                    Console.WriteLine(phone.Step(line));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("The phone stopped: " + e);
            }
            finally
            {
                phone.Stop();
                Looper.MainLooper.Quit();
            }
        }
    }
}
