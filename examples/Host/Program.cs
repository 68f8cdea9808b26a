using System;
using System.IO;
using Cad.CyPlugIn;
using Cad.PlugIns.TimberConstruction;

namespace Host
{
    /// <summary>
    /// Does the host's part: opens the document file, loads the plug-in when it is licensed or in its trial, shows the main window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Host <document.txt>");
                return 2;
            }
            Cad.CyCore.Document document;
            using (var reader = new StreamReader(args[0]))
                document = DocumentFile.Load(reader);

            var plugIn = new TimberConstruction();
            if (!plugIn.IsLicensed && plugIn.TrialExpired)
            {
                Console.Error.WriteLine("The plug-in is not licensed and its trial has expired.");
                return 1;
            }
            var host = new CyPlugInHost();
            plugIn.Initialize(host);

            var window = new MainWindow(host, document);
            window.CommandExecuted += (sender, e) => DocumentFile.Print(((MainWindow)sender).Document, Console.Out);
            DocumentFile.Print(document, Console.Out);
            System.Windows.Forms.Application.Run(window);
            return 0;
        }
    }
}
