/*
 * Drives the example from the console. It boots the host, prints the screen, and then runs one
 * command per input line through Run, printing the screen again after each one. Input ends at end
 * of stream or on quit.
 */
using System;
using System.Globalization;

namespace OpenCity.Example
{
    /// <summary>
    /// Reads commands, one a line: tap NAME [N], back, wait SECONDS, crash CAR, quit.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host.Boot();
            Console.WriteLine(Host.Screen());
            string line;
            // ReadLine returns null at end of input, which ends the loop just as quit does.
            while ((line = Console.ReadLine()) != null)
            {
                // Splitting on spaces with RemoveEmptyEntries turns "tap  ButtonShop   2" into
                // three words. A blank line is skipped without printing the screen again.
                string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                // Bad input, such as "tap X abc" or "wait" with no number, throws inside Run. The
                // error is printed, the screen is still shown, and the loop goes on.
                try
                {
                    if (!Run(words)) break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                }
                Console.WriteLine(Host.Screen());
            }
        }

        private static bool Run(string[] words)
        {
            switch (words[0])
            {
                case "tap":
                    // N defaults to 1, so "tap ButtonShop" taps once.
                    int n = words.Length > 2 ? int.Parse(words[2]) : 1;
                    if (words.Length < 2 || !Host.Tap(words[1], n)) Console.WriteLine("No such control.");
                    break;
                case "crash":
                    if (words.Length < 2 || !Host.Crash(words[1])) Console.WriteLine("No such car.");
                    break;
                case "back":
                    Host.Back();
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse the same in every locale. For
                    // example, "wait 1.5" sleeps 1500 ms and then advances the host by 1.5
                    // seconds.
                    float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                    // Installation times run on the clock, so the clock moves before the frames
                    // that show them.
                    System.Threading.Thread.Sleep((int)(seconds * 1000));
                    Host.Wait(seconds);
                    break;
                case "quit":
                    // Returning false leaves the loop in Main without printing the screen.
                    return false;
                default:
                    Console.WriteLine("Commands: tap NAME [N], back, wait SECONDS, crash CAR, quit");
                    break;
            }
            return true;
        }
    }
}
