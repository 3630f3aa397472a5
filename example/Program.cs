// The page that hosts UserGroups: hands the application to the plug-in host, which reads typed
// commands (expand NAME, select NAME, quit) and shows the page as text.
Silverlight.PluginHost.Run(new UserGroups.App(), System.Console.In, System.Console.Out);
