// The stand-in phone's console: starts the app and reads one command a line (show, type, tap, swipe, drag, pull, back, network, wait, quit).
using System;
using System.Globalization;

namespace PhoneStub
{
    public static class Program
    {
        public static int Main()
        {
            var phone = Phone.Start();
            Console.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                try
                {
                    switch (words[0])
                    {
                        case "quit":
                            phone.Close();
                            return 0;
                        case "show":
                            break;
                        case "type" when words.Length == 3:
                            phone.Type(words[1], words[2]);
                            break;
                        case "tap" when words.Length > 1:
                            phone.Tap(line.Trim().Substring(4).Trim());
                            break;
                        case "swipe" when words.Length > 1:
                            phone.Swipe(line.Trim().Substring(6).Trim());
                            break;
                        case "drag" when words.Length > 2:
                            phone.Drag(line.Trim().Substring(5, line.Trim().LastIndexOf(' ') - 5).Trim(), int.Parse(line.Trim().Substring(line.Trim().LastIndexOf(' ') + 1)));
                            break;
                        case "pull" when words.Length > 1:
                            phone.Pull(words[1]);
                            break;
                        case "back":
                            phone.Back();
                            break;
                        case "network" when words.Length > 1:
                            phone.Run(() => Xamarin.Essentials.Connectivity.SetNetworkAccess(words[1] == "off" ? Xamarin.Essentials.NetworkAccess.None : Xamarin.Essentials.NetworkAccess.Internet));
                            break;
                        case "wait" when words.Length > 1:
                            phone.Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
                            break;
                        default:
                            Console.WriteLine("commands: show | type NAME TEXT | tap NAME|TEXT | swipe NAME|TEXT | drag NAME|TEXT INDEX | pull NAME | back | network off|on | wait SECONDS | quit\n");
                            continue;
                    }
                    Console.WriteLine(phone.Screen());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("?? " + ex.Message + "\n");
                }
            }
            phone.Close();
            return 0;
        }
    }
}
