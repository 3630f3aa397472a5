// Stands in for the Silverlight plug-in in a web page: raises Startup, runs the dispatcher's loop, shows
// the page as text whenever nothing is pending, and takes typed clicks on the tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Silverlight
{
    public class PluginHost
    {
        private static Dispatcher Dispatcher => Deployment.Current.Dispatcher;
        private readonly Application _app;
        private List<TreeViewItem> _shown;

        public PluginHost(Application app)
        {
            _app = app;
            Dispatcher.BeginInvoke(app.OnStartup);
            Dispatcher.RunUntilIdle();
        }

        /// <summary>
        /// Reads commands until quit or the end of input, showing the page before each one.
        /// </summary>
        public static void Run(Application app, TextReader input, TextWriter output)
        {
            PluginHost host = new PluginHost(app);
            for (;;)
            {
                output.Write(host.Page() + "> ");
                string line = input.ReadLine();
                if (line == null || line.Trim() == "quit")
                    break;
                string said = host.Command(line);
                if (said != null)
                    output.WriteLine(said);
            }
            Dispatcher.BeginInvoke(app.OnExit);
            Dispatcher.RunUntilIdle();
        }

        /// <summary>
        /// The tree (selected item marked with *), then the grid and the details where visible.
        /// </summary>
        public string Page()
        {
            StringWriter w = new StringWriter();
            _shown = new List<TreeViewItem>();
            _app.RootVisual?.Print(w, "", _shown);
            return w.ToString();
        }

        /// <summary>
        /// "expand NAME" or "select NAME" on the first shown tree item whose text is NAME; returns what
        /// the host says, or null.
        /// </summary>
        public string Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words.Length < 2 || words[0] != "expand" && words[0] != "select")
                return "Commands: expand NAME, select NAME, quit";
            Page();
            TreeViewItem item = _shown.FirstOrDefault(i => i.Text == words[1].Trim());
            if (item == null)
                return "No item " + words[1].Trim();
            if (words[0] == "expand")
                Dispatcher.BeginInvoke(() => item.IsExpanded = true);
            else
                Dispatcher.BeginInvoke(() => item.IsSelected = true);
            Dispatcher.RunUntilIdle();
            return null;
        }
    }
}
