using System;
using System.IO;
using AdiCtInventorCommon.Globals;
using Inventor;
using UtilitiesPartModeler;

namespace ExampleHost
{
    /// <summary>
    /// Does the host's part and no more: creates the stand-in application, opens the document named on the
    /// command line, loads the add-in as the host does, then reads typed host actions from standard input.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Inventor.Application application = new Inventor.Application();

            if (args.Length > 0)
            {
                Document document = application.Documents.Open(Path.GetFullPath(args[0]));
                Console.WriteLine("opened " + document.DisplayName);
            }

            StandardAddInServer addIn = new StandardAddInServer();
            addIn.Activate(new ApplicationAddInSite(application), firstTime: true);

            // Activate answers the host's licence challenge before it sets anything up, and swallows what
            // goes wrong. The stand-in's licence server refuses every response, so the add-in's globals stay unset.
            bool loaded = CaAddInGlobals.Application != null;
            Console.WriteLine(loaded
                ? "add-in loaded"
                : "licence refused: the licence server refused the add-in's response; Activate set nothing up (no buttons, no environment)");

            using (HostSession session = new HostSession(application, loaded ? addIn : null))
            {
                session.Echo = Console.IsInputRedirected;
                session.Run(Console.In, Console.Out);
            }
            return 0;
        }
    }
}
