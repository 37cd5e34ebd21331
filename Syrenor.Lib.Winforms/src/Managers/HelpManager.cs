using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Syrenor.Lib.Winforms.Managers {
    /// <summary>
    /// Resolves the help and user-guide paths and opens them with the Windows help viewer or the
    /// shell.
    /// </summary>
    public class HelpManager {
        readonly string _userGuideFilename;
        readonly HelpProvider _provider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="helpFilename">file name of main help (.chm)</param>
        /// <param name="userGuideFilename">if started with "\" than is considered as full path, otherwise as a relative path to main application folder</param>
        public HelpManager(string helpFilename, string userGuideFilename) {
            _userGuideFilename = userGuideFilename;
            // The help path is resolved once here, and later calls use the stored HelpNamespace.
            _provider = new HelpProvider {
                                             HelpNamespace = getHelpFilename(helpFilename)
                                         };
        }

        public void ShowHelpAbout(Form f) {
            f.ShowDialog();
        }

        public void ShowHelpFile() {
            // Show the Table of Contents from the CHM file.
            Help.ShowHelp(null, _provider.HelpNamespace, HelpNavigator.TableOfContents);
        }

        public void ShowHelpForForm(string formName) {
            // Topic names are the form name plus ".htm", so each form needs a page of that name in
            // the help file.
            ShowTopic(formName + ".htm");
        }

        public void ShowTopic(string topicName) {
            Help.ShowHelp(null, _provider.HelpNamespace, HelpNavigator.Topic, topicName);
        }


        public void ShowUserGuide() {
            string result;

            // A leading backslash marks a full path, which also covers network paths starting with
            // two backslashes. Otherwise the name is resolved like the help file. Process.Start
            // opens the file with the shell's associated program.
            if (_userGuideFilename.StartsWith("\\")) {
                Process.Start(_userGuideFilename);                
            } else {
                result = getHelpFilename(_userGuideFilename);
                Process.Start(result);
            }            
        }

        /// <summary>
        /// Makes correct full path to local help
        /// </summary>
        /// <param name="helpFilename"></param>
        /// <returns></returns>
        private string getHelpFilename(string helpFilename) {
            string directory, result;

            // Same leading-backslash rule as for the user guide.
            if (helpFilename.StartsWith("\\")) {
                result = helpFilename;
            } else {
                // This is the folder of this library's assembly, which is not always the
                // executable's folder.
                directory = Assembly.GetExecutingAssembly().Location;
                directory = Path.GetDirectoryName(directory);

                // Looks beside the assembly first, then falls back to a help subfolder without
                // checking that the file exists there.
                if (!File.Exists(Path.Combine(directory, helpFilename))) {
                    directory = directory + "\\help";
                }

                result = Path.Combine(directory, helpFilename);
            }

            return result;
        }
    }
}
