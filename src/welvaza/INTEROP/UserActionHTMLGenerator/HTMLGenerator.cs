/*
 * Keeps a tabbed HTML start page (the index file at userAppDataPath) and its per-tab pages (files
 * named 0.html to 9.html in the same directory) in step with user actions, by searching for and
 * replacing fixed markup fragments. GenerateHTMLFirstTime writes the index with two fixed tabs.
 * Adding a tab appends a tab item and an object element to it and builds the page from the
 * NewTab.html template under outHTMLPath. Remove, rename and select actions read a file, replace
 * exact strings and write it back, so every fragment must match the emitted markup character for
 * character, spaces and quotes included. The rebuild methods harvest the current state, regenerate
 * from templates and reapply it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace UserActionHTMLGenerator
{
    /// <summary>
    /// Its methods return 1 or -1 as a status code; the caller in Program ignores it.
    /// </summary>
    public class HTMLGenerator
    {

        /// <summary>
        /// Event attributes put on every user-created tab anchor; GenerateHTMLForRenameTab rebuilds
        /// the tab markup with this same string, so both must stay identical.
        /// </summary>
        const string _myAppTabFunctions = "onkeydown='OnKeyDown(event)' onkeyup='OnKeyUp(event)' onblur='OnBlur(this)'";

        /// <summary>
        /// Returns 1 after creating the tab page and index entry, or -1 when the numbers 0 to 9 are
        /// all taken.
        /// </summary>
        internal int GenerateHTMLForAddTab(string outHTMLPath, string userAppDataPath)
        {
            string usrAppDataDir = Path.GetDirectoryName(userAppDataPath);
            // Only one-digit file names match, which caps user tabs at ten (0.html to 9.html) and
            // lets other methods read a tab number as a single character.
            Regex reg = new Regex(@"^[0-9]$");
            // All matches share one directory and have one-digit names, so sorting the full paths
            // sorts by tab number.
            IEnumerable<string> Filenames = (from file in Directory.GetFiles(usrAppDataDir) where reg.IsMatch(Path.GetFileNameWithoutExtension(file)) orderby file ascending select file);
            int min = 0;
            int nextAvailableName = 0;
            // Find the first free tab number
            foreach (string fname in Filenames)
            {
                // Trace: files 0, 1, 3 give min 1 then 2, then 3 differs from 2, so
                // nextAvailableName is 2. With no files it stays 0; with all ten present min ends
                // at 10.
                int tabNumber = Convert.ToInt32(Path.GetFileNameWithoutExtension(fname));
                if (min == tabNumber)
                {
                    min++;
                    nextAvailableName = min;
                }
                else
                {
                    nextAvailableName = min;
                    break;
                }

            }
            // A value of 10 means no gap was found among 0 to 9, so nothing is written.
            if (nextAvailableName < 10)
            {
                // New tabs get the name "My XApps". The index is updated before the page file
                // exists, so a failure in CreateNewTabHTMLFile leaves an index entry without its
                // page.
                UpdateIndexCustomForAddTab(userAppDataPath, new List<string>() { nextAvailableName.ToString() }, new List<string>() { "My XApps" });
                CreateNewTabHTMLFile(outHTMLPath, userAppDataPath, nextAvailableName);
                return 1; // Tab is created successfully
            }

            return -1; // No tabs available 
        }

        /// <summary>
        /// Builds the tab page from the template. It fills in the page id, turns the relative
        /// image, script and stylesheet paths into paths under outHTMLPath, and prefixes app action
        /// ids with the tab number. The result is written as N.html beside the index.
        /// </summary>
        private static void CreateNewTabHTMLFile(string outHTMLPath, string userAppDataPath, int nextAvailableName)
        {
            
            string ScriptsPath = Path.Combine(outHTMLPath, "Scripts");
            string htmlText = File.ReadAllText(Path.Combine(outHTMLPath, "NewTab.html"));
            htmlText = htmlText.Replace("pageId=''", "pageId='" + nextAvailableName.ToString() + "'");
            // Image paths get a backslash separator, while scripts and stylesheets get a forward
            // slash.
            htmlText = htmlText.Replace("<img src=\"", "<img src=\"" + outHTMLPath + "\\");
            htmlText = htmlText.Replace("Scripts/", ScriptsPath + "/");
            htmlText = htmlText.Replace("<link rel=\"stylesheet\" type=\"text/css\" href=\"css/", "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + outHTMLPath + "/css/");
            // Ids become like "2_RemoveApp_15"; GenerateHTMLForRemoveApp and
            // GenerateHTMLForRestoreApp read the tab number back from the first character.
            htmlText = htmlText.Replace("RemoveApp_", nextAvailableName.ToString() + "_RemoveApp_");
            htmlText = htmlText.Replace("RestoreApp_", nextAvailableName.ToString() + "_RestoreApp_");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(userAppDataPath), nextAvailableName.ToString() + ".html"), htmlText);
        }

        /// <summary>
        /// Splits the index into three parts: everything before the "+" (documents) item, from
        /// there to the contents-end marker, and the rest. Each new tab item is appended to the
        /// first part, so it lands just before the "+" button. Its object element goes to the
        /// second part, just before the marker. Both markers must be present, because IndexOf
        /// returning -1 makes Substring throw.
        /// </summary>
        private static void UpdateIndexCustomForAddTab(string userAppDataPath, List<string> tabIds,List<string> tabNames)
        { 
            // An empty list leaves the file untouched, including the current-tab class.
            if (tabIds.Count <= 0)
                return;
            // Clears every current marker first, so only the tab added last ends up current.
            string htmlIndexCustom = File.ReadAllText(userAppDataPath).Replace("<li class=\"current\">", "<li class=\"\">");
            int IndexOfDocuments = htmlIndexCustom.IndexOf("<li class=\" \" id=\"documents\"> \n");
            StringBuilder firstPart = new StringBuilder(htmlIndexCustom.Substring(0, IndexOfDocuments));
            int IndexOfContentsEnd = htmlIndexCustom.IndexOf("<!-- contents end here -->");
            StringBuilder secondPart = new StringBuilder(htmlIndexCustom.Substring(IndexOfDocuments, IndexOfContentsEnd - IndexOfDocuments));
            StringBuilder thirdPart = new StringBuilder(htmlIndexCustom.Substring(IndexOfContentsEnd));
            string isCurrent = "";
            for (int i = 0; i < tabIds.Count; i++)
            {
                // Only the final entry is marked current: for ids ["0","3"], Tab0 gets class ""
                // and Tab3 gets class "current". tabNames must have at least as many entries as
                // tabIds.
                if(i==tabIds.Count-1)
                    isCurrent = "current";
                // Add a new tab
               
                firstPart.Append("<li class=\"" + isCurrent + "\"> <a class=\"tab\" id = \"Tab" + tabIds[i] + "\" contenteditable=\"true\" href = \"#\" " + _myAppTabFunctions + ">" + tabNames[i] + "</a> <a href=\"#\" class=\"rename\" id = \"RenameTab" + tabIds[i] + "\" onClick=\"OnRenameClick(this)\"></a> <a href=\"#\" class=\"remove\" id = \"RemoveTab" + tabIds[i] + "\">x</a>  </li> \n");
                // Add a object of a new tab to load html of that tab
                secondPart.Append("<object id=\"Tab" + tabIds[i] + "_html\" type=\"text/html\" data=\"" + tabIds[i] + ".html\" style=\"display: none;\">  #document </object> \n");

                
            }
            // The three parts are joined in their original order, so only the inserted items
            // change.
            File.WriteAllText(userAppDataPath, firstPart.ToString() + secondPart.ToString() + thirdPart.ToString());
        }


        /// <summary>
        /// Writes the index from scratch, overwriting any existing one. It has the fixed XApps
        /// (current) and XApp Store tabs, the "+" documents item and the "&lt;!-- contents end here
        /// --&gt;" marker that UpdateIndexCustomForAddTab splits on. Always returns 1.
        /// </summary>
        internal int GenerateHTMLFirstTime(string outHTMLPath, string userAppDataPath)
        {
          
            string ScriptsPath = Path.Combine(outHTMLPath, "Scripts");
            string CustomCssPath = Path.Combine(outHTMLPath, "css");
            
            // The spacing here is load-bearing. The documents item text, including its " \n", is
            // the split point for added tabs. The XApps item text is what SetXAppsPageCurrent and
            // GenerateHTMLForRemoveTab search for.
            string indexCustomText = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"> \n" +
                                     "<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"en\" xml:lang=\"en\"> \n" +
                                     "<head> \n" +
                                     "<meta charset=\"UTF-8\"> \n" +
                                     "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + CustomCssPath + "/custompage.css\"> \n" +
                                     "</head> \n" +
                                     "<body oncontextmenu=\"return false;\">\n" +
                                     "<div id=\"wrapper\" > \n" +
                                     "<ul id=\"tabs\"> \n" +
                                     "<!-- Tabs go here --> \n" +
                                     "<li class=\"current\"> <a class=\"tab\" id = \"XAppLibrary\" contenteditable=\"false\" href = \"#\">XApps</a> \n" +
                                     "</li> \n" +
                                     "<li class=\"\"> <a class=\"tab\" id = \"XAppStore\" contenteditable=\"false\" href = \"#\">XApp Store</a> \n" +
                                     "</li> \n" +
                                     "<li class=\" \" id=\"documents\"> \n" +
                                     "<a href=\"#\" rel=\"Document\" title=\"My XApps\" id=\"AddPage\"> + </a> \n" +
                                     "</li> \n" +
                                     "<!-- Tabs end here --> \n" +
                                     "</ul> \n" +
                                     "<div id=\"content\" > \n" +
                                     "<object id=\"XAppLibrary_html\" type=\"text/html\" data=\"" + outHTMLPath + "/indexAppLib.html\" style=\"display: none;\">   #document </object>\n" +
                                     "<object id=\"XAppStore_html\" type=\"text/html\" data=\"" + outHTMLPath + "/indexAppStore.html\" style=\"display: none;\">   #document </object> \n" +
                                     "<!-- contents end here -->\n" +
                                     "</div> \n" +
                                     "</div> \n"+

                                     "<script type=\"text/javascript\" src=\"" + ScriptsPath + "/jquery-1.4.min.js\"></script> \n" +
                                     "<script type=\"text/javascript\" src=\"" + ScriptsPath + "/custompage.js\"></script> \n" +
                                     "<script src=\"http://ajax.googleapis.com/ajax/libs/angularjs/1.3.14/angular.min.js\"></script> \n"+
                                     "</body> \n" +
                                     "</html> \n";
                                    

            // The containing directory must already exist; WriteAllText creates only the file.
            File.WriteAllText(userAppDataPath, indexCustomText);
            return 1;
        }



        /// <summary>
        /// Clears all current markers, then marks the HomePage tab, which must carry class " " (one
        /// space). If that exact item is absent, no tab is left current.
        /// </summary>
        internal int SetHomePageCurrent(string outHTMLPath, string userAppDataPath)
        {
            string htmlIndexCustom = File.ReadAllText(userAppDataPath);
            htmlIndexCustom = htmlIndexCustom.Replace("<li class=\"current\">", "<li class=\"\">");
            htmlIndexCustom = htmlIndexCustom.Replace("<li class=\" \"> <a class=\"tab\" id = \"HomePage\" contenteditable=\"false\" href = \"#\">Home Page</a> ", "<li class=\"current\"> <a class=\"tab\" id = \"HomePage\" contenteditable=\"false\" href = \"#\">Home Page</a> ");
            File.WriteAllText(userAppDataPath, htmlIndexCustom);
            return 1;
        }
        /// <summary>
        /// The order is required. The first replace turns a current XApps item into class "", which
        /// is exactly the form the second replace looks for, so XApps ends up current whether or
        /// not it was before.
        /// </summary>
        internal int SetXAppsPageCurrent(string outHTMLPath, string userAppDataPath)
        {
            string htmlIndexCustom = File.ReadAllText(userAppDataPath);
            htmlIndexCustom = htmlIndexCustom.Replace("<li class=\"current\">", "<li class=\"\">");
            htmlIndexCustom = htmlIndexCustom.Replace("<li class=\"\"> <a class=\"tab\" id = \"XAppLibrary\" contenteditable=\"false\" href = \"#\">XApps</a> ", "<li class=\"current\"> <a class=\"tab\" id = \"XAppLibrary\" contenteditable=\"false\" href = \"#\">XApps</a> ");
            File.WriteAllText(userAppDataPath, htmlIndexCustom);
            return 1;
        }

        /// <summary>
        /// removeTabId has the form "RemoveTab3", giving tab number 3. The method deletes that
        /// tab's item and object element, and its page file. The two branches differ only in the
        /// class searched for and in making XApps current when the removed tab was current.
        /// </summary>
        internal int GenerateHTMLForRemoveTab(string outHTMLPath, string userAppDataPath, string removeTabId)
        {
            int tabNumber = Convert.ToInt32(removeTabId.Substring("RemoveTab".Length));
            // <a href="#" class="remove" id = "RemoveTab1">x</a>  </li>
            String Output = File.ReadAllText(userAppDataPath);
            // Check whether the tab to remove is the current one
            if (Output.IndexOf("<li class=\"current\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString()) == -1)
            {
                int iFirstIndex = Output.IndexOf("<li class=\"\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString());
                int iSecondIndex = Output.IndexOf("<a href=\"#\" class=\"remove\" id = \"RemoveTab" + tabNumber.ToString() + "\">x</a>  </li> ");
                // The remove-anchor fragment searched for is 58 characters for a one-digit tab
                // number. Adding 59 also takes the newline that UpdateIndexCustomForAddTab writes
                // after it, so the cut runs from the item start through that line end.
                string replaceString = Output.Substring(iFirstIndex, iSecondIndex - iFirstIndex + 59);
                Output = Output.Replace(replaceString, "");
                // The object element must match the text written by UpdateIndexCustomForAddTab
                // exactly, including the two spaces before #document and the trailing " \n".
                Output = Output.Replace("<object id=\"Tab" + tabNumber.ToString() + "_html\" type=\"text/html\" data=\"" + tabNumber.ToString() + ".html\" style=\"display: none;\">  #document </object> \n", "");
            }
            else
            {
                int iFirstIndex = Output.IndexOf("<li class=\"current\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString());
                int iSecondIndex = Output.IndexOf("<a href=\"#\" class=\"remove\" id = \"RemoveTab" + tabNumber.ToString() + "\">x</a>  </li> ");
                string replaceString = Output.Substring(iFirstIndex, iSecondIndex - iFirstIndex + 59);
                Output = Output.Replace(replaceString, "");
                Output = Output.Replace("<object id=\"Tab" + tabNumber.ToString() + "_html\" type=\"text/html\" data=\"" + tabNumber.ToString() + ".html\" style=\"display: none;\">  #document </object> \n", "");
                // Removing the current tab would leave no tab current, so XApps is selected
                // instead.
                Output = Output.Replace("<li class=\"\"> <a class=\"tab\" id = \"XAppLibrary\" contenteditable=\"false\" href = \"#\">XApps</a> ", "<li class=\"current\"> <a class=\"tab\" id = \"XAppLibrary\" contenteditable=\"false\" href = \"#\">XApps</a> ");

            }
            File.WriteAllText(userAppDataPath, Output);
            // Deleting the page frees its number; the next GenerateHTMLForAddTab reuses the lowest
            // gap.
            File.Delete(Path.Combine(Path.GetDirectoryName(userAppDataPath), tabNumber.ToString() + ".html"));
            
            return 1;
        }

        /// <summary>
        /// Hides one app on a tab page. For "2_RemoveApp_15", the first character gives tab 2, and
        /// skipping the 12 characters of "2_RemoveApp_" gives app id 15. Only the item with id 15
        /// and class "show" is switched to "hide".
        /// </summary>
        internal int GenerateHTMLForRemoveApp(string outHTMLPath, string userAppDataPath, string removeAppId)
        {
            int tabNumber = Convert.ToInt32(removeAppId.Substring(0, 1)); // Index of each tab
            int appId = Convert.ToInt32(removeAppId.Substring(12)); // Unique Id of app
            string fname = Path.Combine(Path.GetDirectoryName(userAppDataPath), tabNumber.ToString() + ".html");
            string Output = File.ReadAllText(fname);
            Output = Output.Replace("<li id=\"" + appId.ToString() + "\" class=\"show\"", "<li id=\"" + appId.ToString() + "\" class=\"hide\"");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(userAppDataPath), fname), Output);
            return -1;
        }

        /// <summary>
        /// Reverse of GenerateHTMLForRemoveApp. "RestoreApp_" is one character longer, so for
        /// "2_RestoreApp_15" the id starts at index 13.
        /// </summary>
        internal int GenerateHTMLForRestoreApp(string outHTMLPath, string userAppDataPath, string restoreAppId)
        {
            int tabNumber = Convert.ToInt32(restoreAppId.Substring(0, 1));
            int appId = Convert.ToInt32(restoreAppId.Substring(13));
            string fname = Path.Combine(Path.GetDirectoryName(userAppDataPath), tabNumber.ToString() + ".html");
            string Output = File.ReadAllText(fname);
            Output = Output.Replace("<li id=\"" + appId.ToString() + "\" class=\"hide\"", "<li id=\"" + appId.ToString() + "\" class=\"show\"");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(userAppDataPath), fname), Output);
            return -1;
        }
        /// <summary>
        /// Expects four '+'-separated parts: the second is "TabN", the third the current name and
        /// the fourth the new name. For "x+Tab3+My XApps+Work", tab 3 is renamed from "My XApps" to
        /// "Work". A name containing '+' gives a different part count, and the method returns
        /// without change.
        /// </summary>
        internal int GenerateHTMLForRenameTab(string outHTMLPath, string userAppDataPath, string renameTabId)
        {
            string[] Ids = renameTabId.Split(new char[]{'+'});
            if (Ids.Length != 4)
                return -1;
            int tabNumber = Convert.ToInt32(Ids[1].Substring("Tab".Length));
            string origTabName = Ids[2];
            string newTabName = Ids[3];
            // Check if tab is current
            string Output = File.ReadAllText(userAppDataPath);

            // Only the class value differs between the branches. The whole tab item is rebuilt as
            // UpdateIndexCustomForAddTab emits it, so if origTabName differs from the stored text,
            // Replace finds nothing and the file is rewritten unchanged.
            if (Output.IndexOf("<li class=\"current\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString()) == -1)
            {
                Output = Output.Replace("<li class=\"\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString() + "\" contenteditable=\"true\" href = \"#\" "+ _myAppTabFunctions +">" + origTabName + "</a> <a href=\"#\" class=\"rename\" id = \"RenameTab" + tabNumber.ToString() + "\" onClick=\"OnRenameClick(this)\"></a> <a href=\"#\" class=\"remove\" id = \"RemoveTab" + tabNumber.ToString() + "\">x</a>  </li> ", "<li class=\"\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString() + "\" contenteditable=\"true\" href = \"#\" " + _myAppTabFunctions + ">" + newTabName + "</a> <a href=\"#\" class=\"rename\" id = \"RenameTab" + tabNumber.ToString() + "\" onClick=\"OnRenameClick(this)\"></a> <a href=\"#\" class=\"remove\" id = \"RemoveTab" + tabNumber.ToString() + "\">x</a>  </li> ");
            }
            else
                Output = Output.Replace("<li class=\"current\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString() + "\" contenteditable=\"true\" href = \"#\" " + _myAppTabFunctions + ">" + origTabName + "</a> <a href=\"#\" class=\"rename\" id = \"RenameTab" + tabNumber.ToString() + "\" onClick=\"OnRenameClick(this)\"></a> <a href=\"#\" class=\"remove\" id = \"RemoveTab" + tabNumber.ToString() + "\">x</a>  </li> ", "<li class=\"current\"> <a class=\"tab\" id = \"Tab" + tabNumber.ToString() + "\" contenteditable=\"true\" href = \"#\" " + _myAppTabFunctions + ">" + newTabName + "</a> <a href=\"#\" class=\"rename\" id = \"RenameTab" + tabNumber.ToString() + "\" onClick=\"OnRenameClick(this)\"></a> <a href=\"#\" class=\"remove\" id = \"RemoveTab" + tabNumber.ToString() + "\">x</a>  </li> ");
            File.WriteAllText(userAppDataPath, Output);
            return -1;

        }
        /// <summary>
        /// Regenerates every tab page from the current NewTab.html template and carries over which
        /// apps were hidden. Hidden apps are recorded by name rather than id, and reapplied after
        /// the template replaces the content.
        /// </summary>
        internal int UpdateHTMLInTabsForInstAndUninstApps(string outHTMLPath, string userAppDataPath)
        {
            string ScriptsPath = Path.Combine(outHTMLPath, "Scripts");
            string htmlText = File.ReadAllText(Path.Combine(outHTMLPath, "NewTab.html"));
            string usrAppDataDir = Path.GetDirectoryName(userAppDataPath);
            Regex reg = new Regex(@"^[0-9]$");
            IEnumerable<string> Filenames = (from file in Directory.GetFiles(usrAppDataDir) where reg.IsMatch(Path.GetFileNameWithoutExtension(file)) orderby file ascending select file);
            foreach (string fname in Filenames)
            {
                //  Collect the names of all hidden apps so they stay hidden
                List<string> hiddenAppNames = new List<string>();
                string tabContent = File.ReadAllText(fname);
                string tabId = Path.GetFileNameWithoutExtension(fname);
                #region Get the apps to replace

                int start = 0;
                int end = 0;
                int nameIndStart = 0;
                int idIndEnd = 0;
                string indStart = "<li id=\"";
                string indEnd = "\" class=\"";
                string nameStart = "\" name=\"";
                
                // Each app item must look like <li id="ID" class="CLASS" name="NAME"> followed by
                // a newline. CLASS lies between the class and name attributes, and NAME between
                // the name attribute and the closing quote and bracket. A missing piece makes
                // IndexOf return -1 and Substring throw.
                while (tabContent.IndexOf(indStart, start) != -1)
                {
                    start = tabContent.IndexOf(indStart, start) + indStart.Length;
                    idIndEnd = tabContent.IndexOf(indEnd, start);
                    int validateIndex = idIndEnd + indEnd.Length;
                    end = tabContent.IndexOf(nameStart, idIndEnd);
                    idIndEnd = tabContent.IndexOf("\">\n", end);
                    nameIndStart = end + nameStart.Length;
                    string appName = tabContent.Substring(nameIndStart, idIndEnd - nameIndStart);
                    // Only the exact class value "hide" is recorded; any other value lets the app
                    // take the template's class.
                    if (tabContent.Substring(validateIndex, end - validateIndex) == "hide")
                    {
                        hiddenAppNames.Add(appName);
                    }                        

                    // Resuming at the name attribute makes the next search start past this item,
                    // so the loop ends.
                    start = end;
                }
                
                #endregion

                // Discards the old page in favour of the template. An empty tab file makes Replace
                // throw ArgumentException, since the value searched for may not be empty.
                tabContent = tabContent.Replace(tabContent, htmlText);
               
                // These are the same rewrites as CreateNewTabHTMLFile, keyed by this file's
                // number, so rebuilt pages match newly created ones.
                tabContent = tabContent.Replace("RemoveApp_", tabId + "_RemoveApp_");
                tabContent = tabContent.Replace("RestoreApp_", tabId + "_RestoreApp_");
                tabContent = tabContent.Replace("<img src=\"", "<img src=\"" + outHTMLPath + "\\");
                tabContent = tabContent.Replace("pageId=''", "pageId='" + tabId + "'");
                tabContent = tabContent.Replace("Scripts/", ScriptsPath + "/");
                tabContent = tabContent.Replace("<link rel=\"stylesheet\" type=\"text/css\" href=\"css/", "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + outHTMLPath + "/css/");
                foreach(string hiddenAppName in hiddenAppNames)
                {
                    // Matching class and name together re-hides only apps the template lists as
                    // shown under a recorded name.
                    tabContent = tabContent.Replace(string.Format("class=\"show\" name=\"{0}\"",hiddenAppName), string.Format("class=\"hide\" name=\"{0}\"",hiddenAppName));
                }
                
                File.WriteAllText(fname, tabContent);
            }
            return -1;
        }
        /// <summary>
        /// Rebuilds the index. It collects each user tab's one-character id and its name,
        /// regenerates the base index, then re-adds the tabs in document order. Program calls it
        /// after UpdateHTMLInTabsForInstAndUninstApps.
        /// </summary>
        internal int UpdateHTMLForIndexCustom(string outHTMLPath, string userAppDataPath)
        {
           
            string htmlIndexCustom = File.ReadAllText(userAppDataPath);
            List<string> ID = new List<string>();
            List<string> Name = new List<string>();
            int start = 0;
            int idInd = 0;
            int end=0;
            string indStart = "<a class=\"tab\" id = \"Tab";
            string indEnd = ">";
            string endString = "</a>";
            while (htmlIndexCustom.IndexOf(indStart, start) != -1)
            {
                start = htmlIndexCustom.IndexOf(indStart,start) + indStart.Length;
                // Tab ids are read as one character, matching the one-digit file names.
                string id = htmlIndexCustom.Substring(start, 1);
                // The first '>' after the id closes the anchor tag, since the event attributes
                // contain none, so the name runs from there to "</a>". For Tab4 named "Work", ID
                // gets "4" and Name gets "Work".
                idInd = htmlIndexCustom.IndexOf(indEnd, start) + indEnd.Length;
                end = htmlIndexCustom.IndexOf(endString, idInd);
                string nameString = htmlIndexCustom.Substring(idInd, end - idInd);
                ID.Add(id);
                Name.Add(nameString);                
                start = end;
            }

            // Harvesting must come first, because this call overwrites the index.
            GenerateHTMLFirstTime(outHTMLPath, userAppDataPath);
            // The last harvested tab becomes current, replacing any earlier selection. With no
            // user tabs the call returns early and XApps stays current.
            UpdateIndexCustomForAddTab(userAppDataPath, ID, Name);


            return -1;

        }


    }
}
