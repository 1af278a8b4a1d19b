using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AdiCtInventorCommon.Globals;
using ExampleHost;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Processor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UtilitiesPartModeler.Tests
{
    /// <summary>
    /// Begins behind the licence check: a fresh stand-in application with the add-in set up as Activate sets it up
    /// after the check (which the stand-in always refuses), and the example host's session on it.
    /// </summary>
    public sealed class HostFixture : IDisposable
    {
        /// <summary>The sample part under example/samples.</summary>
        public const string SamplePart = "sample-part.xml";

        public Inventor.Application Application { get; }
        public StandardAddInServer AddIn { get; }
        public HostSession Session { get; }

        // The host reports an add-in handler that throws on its error output; each action checks it printed none.
        private readonly StringWriter hostErrors = new StringWriter();
        private readonly TextWriter standardError = Console.Error;

        /// <param name="classic">the host runs in its classic interface (command bars, no ribbon) when the add-in builds its UI</param>
        public HostFixture(bool classic = false)
        {
            ResetSingletons();
            Console.SetError(hostErrors);
            Application = new Inventor.Application();
            if (classic)
                Application.UserInterfaceManager.InterfaceStyle = Inventor.InterfaceStyleEnum.kClassicInterface;
            AddIn = new StandardAddInServer();

            // What Activate does after the licence check, in its order; the sinks go into the add-in's fields so
            // that Deactivate finds them.
            CaAddInGlobals.Application = Application;
            CaAddInGlobals.IsRealInventorServer = false;
            SetField("application", Application);
            CaAddInGlobals.ClientID = CaUtils.GetGuidId(typeof(StandardAddInServer));
            CaUIManager.Instance.Initialize(Application);
            CaAddInModelerGlobals.CaEnvironment.InitializeEnv();
            SetField("userInterfaceEvts", new CaUserInterfaceEvts(Application));
            SetField("userInputEvts", new CaUserInputEvts(Application));
            SetField("applicationEvts", new CaApplicationEvts(Application));
            SetField("transactionEvts", new CaTransactionEvts(Application));
            CaUIManager.Instance.CreateUIElements();

            Session = new HostSession(Application, AddIn);
        }

        /// <summary>Runs typed actions in the example host and returns what it printed, lines ending in "\n"; fails on a handler failure.</summary>
        public string Do(params string[] actions)
        {
            string printed = string.Concat(actions.Select(Session.Execute)).Replace("\r\n", "\n");
            Assert.False(hostErrors.ToString().Contains("[host] add-in handler"), hostErrors.ToString());
            return printed;
        }

        /// <summary>Opens a file under example/samples (the sample part by default) and returns what the host printed.</summary>
        public string Open(string sample = SamplePart) => Do("open \"" + Sample(sample) + "\"");

        /// <summary>Opens the sample part and enters the add-in's environment.</summary>
        public string OpenInEnvironment() => Open() + Do("env ContentBuilderEnv");

        /// <summary>The lines of a printed text after the one starting with first, up to the next one starting with next.</summary>
        public static string[] Section(string text, string first, string next) =>
            text.Split('\n').SkipWhile(l => !l.StartsWith(first)).Skip(1).TakeWhile(l => !l.StartsWith(next)).ToArray();

        /// <summary>The full path of a file under example/samples.</summary>
        public static string Sample(string name) => Path.Combine(RepoRoot, "example", "samples", name);

        public static string RepoRoot
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "example", "samples")))
                    dir = dir.Parent;
                return dir?.FullName ?? throw new DirectoryNotFoundException("example/samples");
            }
        }

        private void SetField(string name, object value) =>
            typeof(StandardAddInServer).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(AddIn, value);

        /// <summary>The add-in keeps its state in process-wide singletons; each test starts them afresh.</summary>
        private static void ResetSingletons()
        {
            foreach (var (type, field) in new[]
            {
                (typeof(CaUIManager), "theManager"),
                (typeof(CaEnvironment), "instance"),
                (typeof(CaTransactionManager), "instance"),
                (typeof(CaDocumentManager), "theManager"),
            })
                type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            CaAddInGlobals.Application = null;
            CaAddInGlobals.ActiveDocument = null;
            CaAddInGlobals.ClientID = null;
            CaAddInGlobals.IsAssemblyGeneration = false;
        }

        public void Dispose()
        {
            Session.Execute("quit");
            Session.Dispose();
            Console.SetError(standardError);
        }
    }
}
