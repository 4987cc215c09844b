using System;
using System.IO;
using System.Linq;

namespace UserActionHTMLGenerator
{
    class Program
    {

        // args[0] output html path.
        // args[1] user app data path
        // args[2] contains what action to be performed.      
        //  0: For New Window Creation
        //  1: To Add a Tab
        //  2: To JumpToXApps
        //  3: To Remove a Tab 
        //  4: To Remove an App
        //  5: To Restore an App
        //  6: To Rename a Tab
        //  7: To Update HTML for Installation and UninstallationApps

        static void Main(string[] args)
        {
            try
            {
                HTMLGenerator Html = new HTMLGenerator();
                // With fewer than three arguments nothing is done.
                if (args.Count() < 3)
                    return;
                string outHTMLPath = args[0];
                string userAppDataPath = args[1];

                // A missing index file is created first for any action, and the chosen action
                // below still runs against that fresh file. Action 0 always rebuilds it.
                if (!File.Exists(userAppDataPath) || args[2] == "0")
                {
                    Html.GenerateHTMLFirstTime(outHTMLPath, userAppDataPath);
                }

                if (args[2] == "1")
                {
                    Html.GenerateHTMLForAddTab(outHTMLPath, userAppDataPath);
                }
                else if (args[2] == "2")
                {
                    Html.SetXAppsPageCurrent(outHTMLPath, userAppDataPath);
                }
                else if (args[2] == "3" && args.Count() == 4)
                {
                    Html.GenerateHTMLForRemoveTab(outHTMLPath, userAppDataPath, args[3]);
                }
                else if (args[2] == "4" && args.Count() == 4)
                {
                    Html.GenerateHTMLForRemoveApp(outHTMLPath, userAppDataPath, args[3]);
                }
                else if (args[2] == "5" && args.Count() == 4)
                {
                    Html.GenerateHTMLForRestoreApp(outHTMLPath, userAppDataPath, args[3]);
                }
                else if (args[2] == "6" && args.Count() == 4)
                {
                    Html.GenerateHTMLForRenameTab(outHTMLPath, userAppDataPath, args[3]);
                }
                else if (args[2] == "7")
                {
                    Html.UpdateHTMLInTabsForInstAndUninstApps(outHTMLPath, userAppDataPath);
                    Html.UpdateHTMLForIndexCustom(outHTMLPath, userAppDataPath);
                }
                

            }
            catch (Exception ex)
            {
                // Any failure is printed to the console, and the process still ends normally.
                Console.Write(ex.ToString());
            }


        }
    }
}
