/*
 * Runs typed actions against the application object and the loaded add-in, and returns the printed
 * lines that each action produces. The constructor starts a background STA thread with its own
 * message loop, plus a hidden control whose handle is the target for posting work to that thread.
 * Execute posts each action and then blocks on the shared gate until Settled says the action is
 * done or the UI thread is idle inside a nested loop; it then returns and clears the buffer that
 * Print fills. Dispatch splits off the verb and calls a document, selection, browser, view, print
 * or dialog handler. Quit deactivates the add-in, and Dispose ends the thread's loop.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Inventor;

namespace ExampleHost
{
    /// <summary>
    /// The example host's loop: each typed action (one a line) becomes the host's call or event on the stand-in
    /// application, and what the host would show is printed. The actions run on a UI thread that runs the
    /// Windows Forms message loop, so the add-in's dialogs are real forms; an action that opens a modal dialog
    /// leaves the reader free as soon as the UI thread waits idle in the dialog's loop, and the next actions
    /// work that dialog from inside it.
    /// </summary>
    public partial class HostSession : IDisposable
    {
        private readonly Inventor.Application application;
        /// <summary>
        /// Set to null by Quit; while it is null, connectors are not read and deactivation is
        /// skipped.
        /// </summary>
        private ApplicationAddInServer addIn;
        private readonly Thread uiThread;
        /// <summary>
        /// Created on the UI thread, so BeginInvoke on it runs work there; Mono's posted messages
        /// also go to its handle.
        /// </summary>
        private Control pump;

        /// <summary>
        /// Guards printed, running, idles and the Job fields, and is the monitor that Execute waits
        /// on and the UI thread pulses.
        /// </summary>
        private readonly object gate = new object();
        private readonly StringBuilder printed = new StringBuilder();
        /// <summary>
        /// The number of actions on the UI thread's stack: it is 2 when an action runs inside the
        /// modal loop of another.
        /// </summary>
        private int running;
        /// <summary>
        /// Counts only the Idle events raised while an action runs; jobs take snapshots of it to
        /// spot a later idle.
        /// </summary>
        private long idles;
        /// <summary>
        /// Once set, Execute ignores every action and Run reads no further lines.
        /// </summary>
        private bool quit;

        /// <summary>Makes a session on the application; addIn is the loaded add-in (null when it did not load).</summary>
        public HostSession(Inventor.Application application, ApplicationAddInServer addIn = null)
        {
            this.application = application;
            this.addIn = addIn;

            // Lets the constructor wait until the thread has a handle or has failed.
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Exception failed = null;
            uiThread = new Thread(() =>
            {
                try
                {
                    pump = new Control();
                    pump.CreateControl();
                    // Reading Handle forces the window to be created on this thread, which binds
                    // pump to it.
                    IntPtr handle = pump.Handle;
                }
                catch (Exception e)
                {
                    failed = e; // e.g. no display: run under xvfb-run
                    // ready is set on failure too, or the constructor would wait forever.
                    ready.Set();
                    return;
                }
                // Exceptions from event handlers on this thread are printed, and the loop keeps
                // running.
                System.Windows.Forms.Application.ThreadException += OnThreadException;
                System.Windows.Forms.Application.Idle += OnIdle;
                ready.Set();
                // Runs without a main form, so the loop lasts until ExitThread is called from
                // Dispose.
                System.Windows.Forms.Application.Run();
                // Application's events are static and shared by all sessions, so the handlers come
                // off once this loop ends.
                System.Windows.Forms.Application.Idle -= OnIdle;
                System.Windows.Forms.Application.ThreadException -= OnThreadException;
            });
            // Background, so a loop that is still running does not keep the process alive.
            uiThread.IsBackground = true;
            uiThread.Name = "host UI";
            // Windows Forms needs STA, for example for the common dialogs; the state must be set
            // before Start.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            // Returns only once pump exists or the thread failed, so Execute always has a target
            // to post to.
            ready.Wait();
            if (failed != null)
                throw new InvalidOperationException("the host's UI thread could not start: " + failed.Message, failed);
        }

        /// <summary>Print each action before its output (for piped input).</summary>
        public bool Echo { get; set; }

        /// <summary>How long one action may keep the UI thread busy before the reader goes on.</summary>
        private static readonly TimeSpan ActionTimeout = TimeSpan.FromSeconds(60);

        /// <summary>Reads actions until quit or the end of the input (which quits too), printing what each shows.</summary>
        public void Run(TextReader input, TextWriter output)
        {
            string line;
            // quit is checked before reading, so no line is read after an action has quit.
            while (!quit && (line = input.ReadLine()) != null)
            {
                if (Echo)
                    output.WriteLine("> " + line);
                output.Write(Execute(line));
                output.Flush();
            }
            // End of input runs quit, so the add-in is deactivated as if the user had typed it.
            if (!quit)
                output.Write(Execute("quit"));
            output.Flush();
        }

        /// <summary>
        /// Runs one action on the UI thread and returns what was printed until the UI thread settled: the action
        /// finished and nothing else runs, or the UI thread waits idle inside a modal dialog's loop.
        /// </summary>
        public string Execute(string action)
        {
            action = action.Trim();
            // Blank lines and lines starting with # print nothing.
            if (action.Length == 0 || action.StartsWith("#") || quit)
                return string.Empty;

            Job job = new Job();
            // Posted rather than invoked: Invoke would block until the action returns, and for an
            // action that opens a modal dialog that happens only when the dialog closes.
            pump.BeginInvoke((MethodInvoker)(() => RunJob(job, action)));
            lock (gate)
            {
                // One deadline for the whole wait, not for each wakeup; Monitor.Wait gives up gate
                // while waiting, so the UI thread can take it to update the counters and pulse.
                DateTime deadline = DateTime.UtcNow + ActionTimeout;
                while (!Settled(job))
                {
                    TimeSpan left = deadline - DateTime.UtcNow;
                    // Wait returns false when the remaining time runs out with no pulse; the
                    // action goes on, and a later Execute returns its output.
                    if (left <= TimeSpan.Zero || !Monitor.Wait(gate, left))
                    {
                        printed.AppendLine("timeout: the action is still running");
                        break;
                    }
                }
                // Returns everything printed since the last return, including late output from
                // earlier actions.
                string text = printed.ToString();
                printed.Clear();
                return text;
            }
        }

        /// <summary>
        /// A record for one action, written by RunJob under gate and read by Settled.
        /// </summary>
        private class Job
        {
            public bool Started, Done;
            public long IdlesAtStart, IdlesAtDone;
        }

        /// <summary>
        /// Called with gate held. Example: an action opens a modal dialog and starts at idles 5;
        /// the dialog's loop goes idle, so idles becomes 6 &gt; 5 and the action counts as settled
        /// although Done is false.
        /// </summary>
        private bool Settled(Job job)
        {
            // Once running is 0, nothing remains on the stack; an idle after IdlesAtDone means an
            // outer action this one ran inside is back waiting in its modal loop.
            if (job.Done)
                return running == 0 || idles > job.IdlesAtDone;
            // Idle can only come while the action is still on the stack when a nested (modal) loop runs.
            return job.Started && idles > job.IdlesAtStart;
        }

        private void RunJob(Job job, string action)
        {
            lock (gate)
            {
                running++;
                job.Started = true;
                // Snapshot, so only idles after the start count toward settling.
                job.IdlesAtStart = idles;
            }
            try
            {
                Dispatch(action);
            }
            catch (Exception e)
            {
                // Printed rather than thrown, so one failing action leaves the loop running.
                PrintError(e);
            }
            finally
            {
                // Runs before Done is marked, so a modal loop that this action closed gets a
                // message and can return.
                WakeMessageLoop();
                lock (gate)
                {
                    running--;
                    job.Done = true;
                    job.IdlesAtDone = idles;
                    // Wakes Execute to check Settled again.
                    Monitor.PulseAll(gate);
                }
            }
        }

        // Mono runs a BeginInvoke'd action inside its message fetch, so a modal loop only sees that the action
        // closed its dialog once a real message arrives: post an empty one (a no-op where no such driver exists).
        private static readonly Type MonoMsg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
        /// <summary>
        /// Null where the Msg type or an XplatUI.PostMessage with this signature is missing, which
        /// makes WakeMessageLoop and the extra quit in Dispose do nothing.
        /// </summary>
        private static readonly System.Reflection.MethodInfo MonoPostMessage = MonoMsg == null ? null
            : typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")?.GetMethod("PostMessage",
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), MonoMsg, typeof(IntPtr), typeof(IntPtr) }, null);

        private void WakeMessageLoop()
        {
            // Message value 0 is the empty message, posted to this thread's own window.
            MonoPostMessage?.Invoke(null, new object[] { pump.Handle, Enum.ToObject(MonoMsg, 0), IntPtr.Zero, IntPtr.Zero });
        }

        private void OnIdle(object sender, EventArgs e)
        {
            // Mono raises Application.Idle to every handler whatever UI thread went idle: count only this session's.
            if (Thread.CurrentThread != uiThread)
                return;
            lock (gate)
            {
                // Idles with no action running are not counted, because only an idle while an
                // action is on the stack can come from inside its modal loop.
                if (running > 0)
                {
                    idles++;
                    Monitor.PulseAll(gate);
                }
            }
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            PrintError(e.Exception);
        }

        private void Print(string text)
        {
            lock (gate)
            {
                // Trailing line breaks are trimmed, so AppendLine adds exactly one; inner line
                // breaks stay.
                printed.AppendLine(text.TrimEnd('\r', '\n'));
            }
        }

        private void PrintError(Exception e)
        {
            // Unwraps the wrappers that reflection Invoke adds, so the message is the one the
            // called code threw, such as a click handler's.
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Print("error: " + e.GetType().Name + ": " + e.Message);
            // Prints only the first stack line, the frame that threw.
            string at = e.StackTrace?.Split('\n').FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(at))
                Print("  " + at.Trim());
        }

        /// <summary>Turns one typed action into the host's call or event.</summary>
        private void Dispatch(string line)
        {
            // arg is the unquoted rest, used by single-argument actions; type, check, choose and
            // rename-node get the raw rest to split further.
            string verb = NextToken(ref line);
            string arg = Unquote(line.Trim());
            switch (verb)
            {
                case "new": NewDocument(arg); break;
                // Relative paths resolve against the current directory.
                case "open": Print("opened " + application.Documents.Open(Path.GetFullPath(arg)).DisplayName); break;
                case "save": ActiveDocument.Save(); Print("saved " + ActiveDocument.FullFileName); break;
                case "saveas": ActiveDocument.SaveAs(Path.GetFullPath(arg), false); Print("saved as " + Path.GetFullPath(arg)); break;
                case "close": CloseDocument(); break;
                case "activate": ActivateDocument(arg); break;
                case "replace-geometry": ReplaceGeometry(arg); break;
                case "env": application.UserInterfaceManager.ActivateEnvironment(arg); Print("environment " + arg); break;
                case "exec": ExecuteButton(arg); break;
                case "pick": Pick(arg); break;
                case "pick-graphics": PickGraphics(arg); break;
                case "select-node": SelectNode(arg); break;
                case "rightclick": RightClick(); break;
                case "rename-node": RenameNode(line); break;
                case "undo": application.TransactionManager.Undo(); Print("undone"); break;
                case "redo": application.TransactionManager.Redo(); Print("redone"); break;
                case "reset": Reset(arg); break;
                case "view": TurnView(arg); break;
                case "print": PrintState(arg); break;
                case "dialogs": ListDialogs(); break;
                case "type": TypeInto(line); break;
                case "check": Check(line); break;
                case "choose": Choose(line); break;
                case "press": Press(arg); break;
                case "close-dialog": CloseDialog(); break;
                case "quit": Quit(); break;
                default: Print("unknown action: " + verb); break;
            }
        }

        private Document ActiveDocument =>
            application.ActiveDocument ?? throw new InvalidOperationException("no active document");

        private void NewDocument(string kind)
        {
            // Only "part" and "assembly" are accepted; anything else throws, with the usage as its
            // message.
            DocumentTypeEnum type = kind == "assembly" ? DocumentTypeEnum.kAssemblyDocumentObject
                : kind == "part" ? DocumentTypeEnum.kPartDocumentObject
                : throw new ArgumentException("new part|assembly");
            Print("new " + application.Documents.Add(type).DisplayName);
        }

        private void CloseDocument()
        {
            Document document = ActiveDocument;
            document.Close();
            // Also reports which document became active after the close, or none.
            Print("closed " + document.DisplayName + "; active: " + (application.ActiveDocument?.DisplayName ?? "none"));
        }

        private void ActivateDocument(string name)
        {
            foreach (Document document in application.Documents)
            {
                // Exact, case-sensitive match on display name, full path or file name; the first
                // match in Documents order wins, and a null FullFileName is treated as empty.
                if (name == document.DisplayName || name == document.FullFileName
                    || name == Path.GetFileName(document.FullFileName ?? string.Empty))
                {
                    document.Activate();
                    Print("active: " + document.DisplayName);
                    return;
                }
            }
            Print("no open document " + name);
        }

        private void ReplaceGeometry(string file)
        {
            if (!(ActiveDocument is PartDocument part))
                throw new InvalidOperationException("the active document is not a part");
            part.ReplaceGeometry(Path.GetFullPath(file));
            Print("geometry replaced from " + file);
        }

        private void ExecuteButton(string internalName)
        {
            // A definition with this name that is not a button is reported as no button.
            if (!(application.CommandManager.ControlDefinitions.Cast<ControlDefinition>()
                .FirstOrDefault(d => d.InternalName == internalName) is ButtonDefinition button))
            {
                Print("no button " + internalName);
                return;
            }
            if (!button.Enabled)
            {
                Print("button disabled: " + internalName);
                return;
            }
            // Printed before Execute, so output from the command follows it.
            Print("execute " + internalName);
            button.Execute();
        }

        private void Pick(string name)
        {
            // The pick is tried only when both the entity and an active selecting command exist; a
            // refusal names the filters that are active.
            object entity = ActiveDocument.FindEntity(name);
            InteractionEvents interaction = application.CommandManager.ActiveInteraction;
            if (entity == null)
                Print("no entity " + name);
            else if (interaction == null)
                Print("no command is selecting");
            else
                Print(interaction.SelectEvents.Pick(entity) ? "picked " + name
                    : "pick refused: " + name + " (selecting " + interaction.SelectEvents.DescribeFilters() + ")");
        }

        /// <summary>
        /// Read late-bound, so any document whose object has a ComponentDefinition works; for
        /// others, the call fails at run time and the error is printed.
        /// </summary>
        private dynamic ClientGraphicsOf(Document document) => ((dynamic)document).ComponentDefinition.ClientGraphicsCollection;

        private void PickGraphics(string id)
        {
            // A non-numeric id throws, and the error is printed.
            int nodeId = int.Parse(id);
            foreach (ClientGraphics graphics in (IEnumerable)ClientGraphicsOf(ActiveDocument))
            {
                GraphicsNode node = null;
                // An id that is missing in one collection, whether thrown or null, moves the
                // search on to the next collection.
                try { node = graphics.ItemById[nodeId]; } catch (Exception) { }
                if (node != null)
                {
                    ActiveDocument.SelectSet.Select(node);
                    Print("selected graphics node " + nodeId + " of " + graphics.ClientId);
                    return;
                }
            }
            Print("no graphics node " + nodeId);
        }

        private static string LabelOf(BrowserNode node)
        {
            // Read late-bound; any failure gives null, so such a node matches no label.
            try { return (string)((dynamic)node.BrowserNodeDefinition).Label; }
            catch (Exception) { return null; }
        }

        /// <summary>Finds a node by its label, or by a path of labels ending in it ("Top/Group/Node"), active pane first.</summary>
        private BrowserNode FindNode(string path)
        {
            // Example: "Top/Group/Node" becomes [Top, Group, Node]; a single label matches a node
            // with that label at any depth.
            string[] labels = path.Split('/');
            BrowserPanes panes = ActiveDocument.BrowserPanes;
            // The active pane is searched first and then every pane, so it may be searched twice;
            // a null active pane is skipped.
            foreach (BrowserPane pane in new[] { panes.ActivePane }.Concat(panes.Cast<BrowserPane>()))
            {
                BrowserNode found = pane == null ? null : FindNode(pane.TopNode, labels, new string[0]);
                if (found != null)
                    return found;
            }
            throw new ArgumentException("no browser node " + path);
        }

        /// <summary>
        /// Matches when the labels from the top node down to this node end with the wanted labels.
        /// Example: [Group, Node] matches at [Top, Group, Node]. The search is pre-order and
        /// depth-first, so the first match in tree order wins.
        /// </summary>
        private static BrowserNode FindNode(BrowserNode node, string[] labels, string[] above)
        {
            string[] here = above.Concat(new[] { LabelOf(node) }).ToArray();
            if (here.Length >= labels.Length && here.Skip(here.Length - labels.Length).SequenceEqual(labels))
                return node;
            foreach (BrowserNode child in node.BrowserNodes)
            {
                BrowserNode found = FindNode(child, labels, here);
                if (found != null)
                    return found;
            }
            return null;
        }

        private void SelectNode(string path)
        {
            BrowserNode node = FindNode(path);
            node.DoSelect();
            Print("selected node " + LabelOf(node));
        }

        private void RenameNode(string line)
        {
            // The first token is the label or path; the rest of the line is the new label.
            string label = Unquote(NextToken(ref line));
            string newLabel = Unquote(line.Trim());
            BrowserNode node = FindNode(label);
            // EditLabel's result decides whether the rename is reported as done or refused.
            Print(node.EditLabel(newLabel) ? "renamed " + label + " to " + newLabel : "rename refused: " + label);
        }

        private void RightClick()
        {
            // The menu for a browser pane selection, which is what a right-click on the selected
            // node shows.
            CommandBar menu = application.CommandManager.ShowContextMenu(SelectionDeviceEnum.kBrowserPaneSelection);
            Print(menu.Describe());
        }

        private void Reset(string what)
        {
            UserInterfaceManager ui = application.UserInterfaceManager;
            switch (what)
            {
                case "ribbon": ui.ResetRibbon(); break;
                case "commandbars": ui.ResetCommandBars(); break;
                case "environments": ui.ResetEnvironments(); break;
                // Any other word throws with the usage, and nothing is reset.
                default: throw new ArgumentException("reset ribbon|commandbars|environments");
            }
            Print("reset " + what);
        }

        /// <summary>The user's turn of the view to a standard direction (as on a view cube); the model is fitted.</summary>
        private void TurnView(string direction)
        {
            // up defaults to +Z; the top view looks straight along Z, so it needs +Y as up,
            // because an up vector parallel to the line of sight gives no orientation.
            double[] eye, up = { 0, 0, 1 };
            switch (direction)
            {
                case "top": eye = new double[] { 0, 0, 1 }; up = new double[] { 0, 1, 0 }; break;
                case "front": eye = new double[] { 0, -1, 0 }; break;
                case "right": eye = new double[] { 1, 0, 0 }; break;
                case "iso": eye = new double[] { 1, -1, 1 }; break;
                default: throw new ArgumentException("view top|front|right|iso");
            }
            TransientGeometry geometry = application.TransientGeometry;
            Camera camera = application.ActiveView.Camera;
            camera.Target = geometry.CreatePoint();
            // The eye is given as an offset in the view's direction from the target; iso uses
            // (1,-1,1), looking from front, right and above.
            camera.Eye = geometry.CreatePoint(eye[0], eye[1], eye[2]);
            camera.UpVector = geometry.CreateUnitVector(up[0], up[1], up[2]);
            // Fit and Apply come after all three settings, so the fit uses the new direction and
            // the result is then shown.
            camera.Fit();
            camera.Apply();
            Print(application.ActiveView.Describe());
        }

        private void PrintState(string what)
        {
            UserInterfaceManager ui = application.UserInterfaceManager;
            switch (what)
            {
                case "ribbon": Print(ui.DescribeRibbon()); break;
                case "commandbars": Print(ui.DescribeCommandBars()); break;
                case "environments": Print(ui.DescribeEnvironments()); break;
                case "panes": PrintPanes(); break;
                case "view": Print(application.ActiveView.Describe()); break;
                case "command": PrintCommand(); break;
                case "graphics": PrintGraphics(); break;
                case "attributes": Print(ActiveDocument.DescribeAttributes()); break;
                case "model": Print(ActiveDocument.Describe()); break;
                case "transactions": Print(application.TransactionManager.Describe()); break;
                case "documents": PrintDocuments(); break;
                case "connectors": PrintConnectors(); break;
                // An unknown word throws with the full list of choices.
                default: throw new ArgumentException("print ribbon|commandbars|environments|panes|graphics|attributes|model|transactions|documents|connectors|view|command");
            }
        }

        private void PrintPanes()
        {
            BrowserPanes panes = ActiveDocument.BrowserPanes;
            Print(panes.Describe());
            foreach (BrowserPane pane in panes)
                Print(pane.Describe());
        }

        private void PrintCommand()
        {
            InteractionEvents interaction = application.CommandManager.ActiveInteraction;
            Print(interaction == null ? "no command is running"
                : "command: \"" + interaction.StatusBarText + "\" selecting " + interaction.SelectEvents.DescribeFilters());
        }

        private void PrintGraphics()
        {
            string graphics = ClientGraphicsOf(ActiveDocument).Describe();
            // Describe returning empty is reported as no client graphics.
            Print(graphics.Length > 0 ? graphics : "no client graphics");
            // Also shows the running command's preview graphics, when there are any.
            ClientGraphics preview = application.CommandManager.ActiveInteraction?.InteractionGraphics?.PreviewClientGraphics;
            if (preview != null)
                Print("preview:\n" + preview.Describe());
        }

        /// <summary>The connectors the add-in keeps for the active document (its record in CaDocumentManager).</summary>
        private void PrintConnectors()
        {
            // Without a loaded add-in, its document manager is not touched.
            if (addIn == null)
            {
                Print("the add-in is not loaded; it keeps no connectors");
                return;
            }
            var connectors = UtilitiesPartModeler.Data.CaDocumentManager.Instance[ActiveDocument].ConnectorManager.Connectors.Values;
            Print("connectors of " + ActiveDocument.DisplayName + ": " + connectors.Count);
            // Sorted by Index, so the listing does not depend on the collection's order.
            foreach (AdiCtInventorCommon.Data.CaConnector c in connectors.OrderBy(c => c.Index))
                Print(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "  {0} \"{1}\" {2} ({3}) at ({4:0.###} {5:0.###} {6:0.###}) along ({7:0.###} {8:0.###} {9:0.###}) {10}{11}",
                    c.ConnectorId, c.ConnectorName, c.ConnectorType, c.GetType().Name, c.CenterPoint.X, c.CenterPoint.Y, c.CenterPoint.Z,
                    c.Direction.X, c.Direction.Y, c.Direction.Z, c.DisplayState, c.IsSick ? " sick" : ""));
        }

        private void PrintDocuments()
        {
            foreach (Document document in application.Documents)
                Print((document == application.ActiveDocument ? "* " : "  ") + document.DisplayName + " " + document.FullFileName);
        }

        private void Quit()
        {
            // quit is set first, so Run stops reading even if Deactivate throws.
            quit = true;
            ApplicationAddInServer server = addIn;
            // addIn is cleared before Deactivate, so a second quit does not deactivate again.
            addIn = null;
            if (server == null)
            {
                Print("the add-in is not loaded; nothing to deactivate");
                return;
            }
            Print("deactivating the add-in");
            server.Deactivate();
            Print("add-in deactivated");
        }

        private static string NextToken(ref string line)
        {
            line = line.TrimStart();
            // Example: "\"my part\" x" gives the token "\"my part\"" with its quotes kept for
            // Unquote, and leaves " x"; "box on" gives "box" and leaves " on". An unclosed quote
            // or a line with no space makes end 0 or -1, so the whole line becomes the token.
            int end = line.StartsWith("\"") ? line.IndexOf('"', 1) + 1 : line.IndexOf(' ');
            if (end <= 0)
                end = line.Length;
            string token = line.Substring(0, end);
            line = line.Substring(end);
            return token;
        }

        private static string Unquote(string text) =>
            text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;

        /// <summary>Closes what is left open on the UI thread and ends its message loop.</summary>
        public void Dispose()
        {
            // Nothing to do when the thread never made pump or has already ended.
            if (pump == null || !uiThread.IsAlive)
                return;
            pump.BeginInvoke((MethodInvoker)(() =>
            {
                // Copied to an array first, because disposing forms changes OpenForms during the
                // loop.
                foreach (Form form in OpenForms().ToArray())
                    form.Dispose();
                System.Windows.Forms.Application.ExitThread();
                // Mono posts ExitThread's quit to a window of the first UI thread the process had, so a later
                // session's loop never sees it: post the quit (WM_QUIT) to this thread's own window too.
                MonoPostMessage?.Invoke(null, new object[] { pump.Handle, Enum.ToObject(MonoMsg, 0x12), IntPtr.Zero, IntPtr.Zero });
            }));
            // Waits at most five seconds; since the thread is background, a loop that has not
            // ended does not keep the process alive.
            uiThread.Join(5000);
        }
    }
}
