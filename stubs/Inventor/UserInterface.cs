// Stand-in for the CAD host's API (namespace Inventor): the user interface: environments, ribbons, command bars, command definitions, the select set and views.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Inventor
{
/// <summary>
/// The host's user interface: its environments (and the ones add-ins add), ribbons, command bars and
/// the events of environment changes and UI resets. Things the host ships with carry no client id;
/// a reset drops what add-ins put on them and then raises the reset event so add-ins can rebuild.
/// </summary>
public partial class UserInterfaceManager
{
    /// <summary>Environments the host ships with; the zero-document one is active until a document is.</summary>
    internal static readonly string[] BuiltInEnvironments =
    {
        "ZeroDocEnvironment", "PMxPartEnvironment", "PMxPartSketchEnvironment", "AMxAssemblyEnvironment", "MBxSheetMetalEnvironment"
    };

    // The base environment suspended when a parallel (add-in) environment was entered; resumed on return.
    private Environment suspendedBase;

    public UserInterfaceManager(Application application)
    {
        UserInterfaceEvents = new UserInterfaceEvents();
        Environments = new Environments();
        ParallelEnvironments = new EnvironmentList();
        Ribbons = new Ribbons();
        CommandBars = new CommandBars();
        InterfaceStyle = InterfaceStyleEnum.kRibbonInterface;
        ActiveEnvironment = Environments["ZeroDocEnvironment"];
    }

    public UserInterfaceEvents UserInterfaceEvents { get; }
    public Environment ActiveEnvironment { get; private set; }
    public CommandBars CommandBars { get; }
    public Environments Environments { get; }
    /// <summary>The style the host runs in; the example host may switch it before the add-in loads.</summary>
    public InterfaceStyleEnum InterfaceStyle { get; set; }
    /// <summary>Environments offered beside the active one (the user enters them from there).</summary>
    public EnvironmentList ParallelEnvironments { get; }
    public Ribbons Ribbons { get; }

    /// <summary>
    /// The host's environment switch. Entering a parallel or add-in environment suspends the active one
    /// and activates the new one; leaving it (activating any other) suspends it and resumes the base it
    /// was entered from (or activates another). Between two host environments the old one is terminated.
    /// Each gets its before event, then the switch, then the after events.
    /// </summary>
    public void ActivateEnvironment(string internalName)
    {
        Environment target = Environments[internalName];
        if (target == null)
            throw new ArgumentException("no environment named '" + internalName + "'", nameof(internalName));
        Environment previous = ActiveEnvironment;
        if (previous == target)
            return;

        bool entering = IsParallel(target);
        bool leaving = previous != null && IsParallel(previous);
        EnvironmentStateEnum previousState = entering || leaving ? EnvironmentStateEnum.kSuspendEnvironmentState : EnvironmentStateEnum.kTerminateEnvironmentState;
        EnvironmentStateEnum targetState = leaving && target == suspendedBase ? EnvironmentStateEnum.kResumeEnvironmentState : EnvironmentStateEnum.kActivateEnvironmentState;
        if (entering && !leaving)
            suspendedBase = previous;
        else if (!entering)
            suspendedBase = null;

        if (previous != null)
            UserInterfaceEvents.RaiseEnvironmentChange(previous, previousState, EventTimingEnum.kBefore);
        UserInterfaceEvents.RaiseEnvironmentChange(target, targetState, EventTimingEnum.kBefore);
        ActiveEnvironment = target;
        if (previous != null)
            UserInterfaceEvents.RaiseEnvironmentChange(previous, previousState, EventTimingEnum.kAfter);
        UserInterfaceEvents.RaiseEnvironmentChange(target, targetState, EventTimingEnum.kAfter);
    }

    private bool IsParallel(Environment env)
    {
        return env.ClientId != null || ParallelEnvironments.Contains(env);
    }

    /// <summary>The host's ribbon reset: add-ins' tabs and panels go, then OnResetRibbonInterface.</summary>
    public void ResetRibbon()
    {
        Ribbons.Reset();
        foreach (Environment env in Environments)
        {
            env.AdditionalVisibleRibbonTabs = null;
            env.DefaultRibbonTab = null;
        }
        UserInterfaceEvents.RaiseResetRibbonInterface();
    }

    /// <summary>The host's command bar reset: every bar is emptied (add-ins' bars stay), then OnResetCommandBars.</summary>
    public void ResetCommandBars()
    {
        foreach (CommandBar bar in CommandBars)
            bar.Controls.Items.Clear();
        UserInterfaceEvents.RaiseResetCommandBars(new ObjectsEnumerator(CommandBars));
    }

    /// <summary>
    /// The host's environment reset: panel bars, default toolbars and context menus go back to empty
    /// (environments and their disabled commands stay), then OnResetEnvironments.
    /// </summary>
    public void ResetEnvironments()
    {
        foreach (Environment env in Environments)
        {
            env.PanelBar = new PanelBarObject();
            env.DefaultToolBar = null;
            env.ContextMenuList = new CommandBarList();
        }
        UserInterfaceEvents.RaiseResetEnvironments(new ObjectsEnumerator(Environments));
    }

    /// <summary>Every ribbon with its tabs, panels and controls.</summary>
    public string DescribeRibbon()
    {
        StringBuilder text = new StringBuilder();
        foreach (Ribbon ribbon in Ribbons)
        {
            text.AppendLine("ribbon " + ribbon.InternalName);
            foreach (RibbonTab tab in ribbon.RibbonTabs)
            {
                text.AppendLine("  tab " + tab.InternalName + " \"" + tab.DisplayName + "\"" + Owner(tab.ClientId));
                foreach (RibbonPanel panel in tab.RibbonPanels)
                {
                    text.AppendLine("    panel " + panel.InternalName + " \"" + panel.DisplayName + "\"" + Owner(panel.ClientId));
                    panel.CommandControls.Describe(text, "      ");
                }
            }
        }
        return text.ToString();
    }

    /// <summary>Every command bar with its controls.</summary>
    public string DescribeCommandBars()
    {
        StringBuilder text = new StringBuilder();
        foreach (CommandBar bar in CommandBars)
            text.Append(bar.Describe());
        return text.ToString();
    }

    /// <summary>The active environment, the parallel list and each environment's settings and disabled commands.</summary>
    public string DescribeEnvironments()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("active environment: " + ActiveEnvironment?.InternalName);
        text.AppendLine("parallel environments: " + string.Join(", ", ParallelEnvironments.Items.Select(e => e.InternalName)));
        foreach (Environment env in Environments)
        {
            text.AppendLine("environment " + env.InternalName + " \"" + env.DisplayName + "\"" + Owner(env.ClientId));
            if (env.AdditionalVisibleRibbonTabs != null || env.DefaultRibbonTab != null)
                text.AppendLine("  ribbon tabs: " + string.Join(", ", env.AdditionalVisibleRibbonTabs ?? new string[0]) + " (default " + env.DefaultRibbonTab + ")");
            if (env.PanelBar.CommandBarList.Count > 0 || env.PanelBar.DefaultCommandBar != null)
                text.AppendLine("  panel bar: " + env.PanelBar.CommandBarList.Names() + " (default " + env.PanelBar.DefaultCommandBar?.InternalName + ")");
            if (env.DefaultToolBar != null)
                text.AppendLine("  default toolbar: " + ((env.DefaultToolBar as CommandBar)?.InternalName ?? env.DefaultToolBar.ToString()));
            if (env.ContextMenuList.Count > 0)
                text.AppendLine("  context menus: " + env.ContextMenuList.Names());
            List<ControlDefinition> disabled = env.DisabledCommandList.Items;
            if (disabled.Count > 0)
                text.AppendLine("  disabled commands (" + disabled.Count + "): " + string.Join(", ", disabled.Select(d => d.InternalName)));
        }
        return text.ToString();
    }

    internal static string Owner(string clientId)
    {
        return clientId == null ? " (host)" : " client " + clientId;
    }
}

/// <summary>An environment: the host's own, or one an add-in added through Environments.Add.</summary>
public partial class Environment
{
    internal Environment(string displayName, string internalName, string clientId)
    {
        DisplayName = displayName;
        InternalName = internalName;
        ClientId = clientId;
        DisabledCommandList = new DisabledCommandList();
        PanelBar = new PanelBarObject();
        ContextMenuList = new CommandBarList();
    }

    public string DisplayName { get; }
    public string InternalName { get; }
    /// <summary>The add-in that added it; null for the host's own.</summary>
    public string ClientId { get; }
    public string[] AdditionalVisibleRibbonTabs { get; set; }
    public CommandBarList ContextMenuList { get; internal set; }
    public string DefaultRibbonTab { get; set; }
    public object DefaultToolBar { get; set; }
    public DisabledCommandList DisabledCommandList { get; }
    public PanelBarObject PanelBar { get; internal set; }
}

public partial class Environments : HostCollection<Environment>
{
    internal Environments()
    {
        foreach (string name in UserInterfaceManager.BuiltInEnvironments)
            Items.Add(new Environment(name, name, null));
    }

    /// <summary>The environment with that internal name, or null.</summary>
    public Environment this[string environmentName] => Items.FirstOrDefault(e => e.InternalName == environmentName);

    public Environment Add(string displayName, string internalName, string clientId, stdole.IPictureDisp standardIcon, stdole.IPictureDisp largeIcon)
        => AddNew(new Environment(displayName, internalName, clientId), this[internalName] != null, "environment '" + internalName + "' already exists", nameof(internalName));
}

/// <summary>A list of environments, 1-based (the parallel environments).</summary>
public partial class EnvironmentList : HostCollection<Environment>
{
    internal EnvironmentList()
    {
    }

    public void Add(Environment environment) => Items.Add(environment);
    public void Remove(int index) => Items.RemoveAt(index - 1);
    internal bool Contains(Environment environment) => Items.Contains(environment);
}

/// <summary>The commands an environment disables while it is active.</summary>
public partial class DisabledCommandList : HostCollection<ControlDefinition>
{
    internal DisabledCommandList()
    {
    }

    public void Add(ControlDefinition cmdDef)
    {
        if (!Items.Contains(cmdDef))
            Items.Add(cmdDef);
    }
}

/// <summary>An environment's panel bar (classic interface): its command bars and the default one.</summary>
public partial class PanelBarObject
{
    internal PanelBarObject()
    {
        CommandBarList = new CommandBarList();
    }

    public CommandBarList CommandBarList { get; }
    public CommandBar DefaultCommandBar { get; set; }
}

/// <summary>A list of command bars, 1-based (panel bar lists and context menu lists).</summary>
public partial class CommandBarList : HostCollection<CommandBar>
{
    internal CommandBarList()
    {
    }

    public void Add(CommandBar commandBar) => Items.Add(commandBar);
    internal string Names() => string.Join(", ", Items.Select(b => b.InternalName));
}

/// <summary>The host's command bars (toolbars and menus) and those add-ins add.</summary>
public partial class CommandBars : HostCollection<CommandBar>
{
    internal CommandBars()
    {
        Items.Add(new CommandBar("Part Standard", "PMxPartStandardCmdBar", null));
        Items.Add(new CommandBar("Assembly Standard", "AMxAssemblyStandardCmdBar", null));
    }

    /// <summary>The bar with that internal name; throws for an unknown name, as the host does.</summary>
    public CommandBar this[string internalName] => FindOrThrow(b => b.InternalName == internalName, "no command bar named '" + internalName + "'", nameof(internalName));

    public CommandBar Add(string displayName, string internalName, CommandBarTypeEnum barType, string clientId) => AddNew(new CommandBar(displayName, internalName, clientId),
        Items.Any(b => b.InternalName == internalName), "command bar '" + internalName + "' already exists", nameof(internalName));
}

/// <summary>A toolbar or menu: an ordered list of buttons.</summary>
public partial class CommandBar
{
    /// <summary>An empty bar, as the host makes for a context menu it is about to show.</summary>
    public CommandBar(string internalName) : this(internalName, internalName, null)
    {
    }

    internal CommandBar(string displayName, string internalName, string clientId)
    {
        DisplayName = displayName;
        InternalName = internalName;
        ClientId = clientId;
        Controls = new CommandBarControls();
    }

    public string DisplayName { get; }
    public string InternalName { get; }
    /// <summary>The add-in that added it; null for the host's own.</summary>
    public string ClientId { get; }
    public CommandBarControls Controls { get; }

    /// <summary>The bar and its buttons in order, one a line.</summary>
    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("command bar " + InternalName + UserInterfaceManager.Owner(ClientId));
        foreach (ButtonDefinition button in Controls)
            text.AppendLine("  button " + button.InternalName + " \"" + button.DisplayName + "\"" + (button.Enabled ? "" : " [disabled]"));
        return text.ToString();
    }
}

/// <summary>The buttons on a command bar, 1-based.</summary>
public partial class CommandBarControls : HostCollection<ButtonDefinition>
{
    internal CommandBarControls()
    {
    }

    /// <summary>Puts the button before the control at that 1-based position (at the end when past it).</summary>
    public void AddButton(ButtonDefinition buttonDefinition, int before)
    {
        if (buttonDefinition == null)
            throw new ArgumentNullException(nameof(buttonDefinition));
        Items.Insert(Math.Max(0, Math.Min(before - 1, Items.Count)), buttonDefinition);
    }

    public void AddButton(ButtonDefinition buttonDefinition)
    {
        AddButton(buttonDefinition, Items.Count + 1);
    }
}

/// <summary>The host's ribbons by name: "ZeroDoc", "Part", "Assembly".</summary>
public partial class Ribbons : HostCollection<Ribbon>
{
    internal Ribbons()
    {
        Items.Add(new Ribbon("ZeroDoc", "GetStarted"));
        Items.Add(new Ribbon("Part", "Model", "Sketch", "View"));
        Items.Add(new Ribbon("Assembly", "Assemble", "Model", "View"));
    }

    /// <summary>The ribbon with that name; throws for an unknown one.</summary>
    public Ribbon this[string internalName] => FindOrThrow(r => r.InternalName == internalName, "no ribbon named '" + internalName + "'", nameof(internalName));

    internal void Reset()
    {
        foreach (Ribbon ribbon in Items)
            ribbon.RibbonTabs.Reset();
    }
}

public partial class Ribbon
{
    internal Ribbon(string internalName, params string[] hostTabs)
    {
        InternalName = internalName;
        RibbonTabs = new RibbonTabs();
        foreach (string tab in hostTabs)
            RibbonTabs.Add(tab, tab, null, string.Empty, false, false);
    }

    public string InternalName { get; }
    public RibbonTabs RibbonTabs { get; }
}

/// <summary>A ribbon's tabs in order.</summary>
public partial class RibbonTabs : HostCollection<RibbonTab>
{
    internal RibbonTabs()
    {
    }

    public RibbonTab this[string internalName] => Items.FirstOrDefault(t => t.InternalName == internalName);

    /// <summary>Adds a tab at the end, or beside the target tab when one is named.</summary>
    public RibbonTab Add(string displayName, string internalName, string clientId, string targetTabInternalName, bool insertBeforeTargetTab, bool contextual)
    {
        if (this[internalName] != null)
            throw new ArgumentException("ribbon tab '" + internalName + "' already exists", nameof(internalName));
        RibbonTab tab = new RibbonTab(displayName, internalName, clientId, contextual);
        Items.Insert(Position(Items.FindIndex(t => t.InternalName == targetTabInternalName), insertBeforeTargetTab, Items.Count), tab);
        return tab;
    }

    internal static int Position(int target, bool before, int count)
    {
        return target < 0 ? count : before ? target : target + 1;
    }

    internal void Reset()
    {
        Items.RemoveAll(t => t.ClientId != null);
        foreach (RibbonTab tab in Items)
            tab.RibbonPanels.Reset();
    }
}

public partial class RibbonTab
{
    internal RibbonTab(string displayName, string internalName, string clientId, bool contextual)
    {
        DisplayName = displayName;
        InternalName = internalName;
        ClientId = clientId;
        Contextual = contextual;
        RibbonPanels = new RibbonPanels();
    }

    public string DisplayName { get; }
    public string InternalName { get; }
    /// <summary>The add-in that added it; null for the host's own.</summary>
    public string ClientId { get; }
    public bool Contextual { get; }
    public RibbonPanels RibbonPanels { get; }
}

/// <summary>A tab's panels in order.</summary>
public partial class RibbonPanels : HostCollection<RibbonPanel>
{
    internal RibbonPanels()
    {
    }

    public RibbonPanel this[string internalName] => Items.FirstOrDefault(p => p.InternalName == internalName);

    public RibbonPanel Add(string displayName, string internalName, string clientId, string targetPanelInternalName, bool insertBeforeTargetPanel)
    {
        if (this[internalName] != null)
            throw new ArgumentException("ribbon panel '" + internalName + "' already exists", nameof(internalName));
        RibbonPanel panel = new RibbonPanel(displayName, internalName, clientId);
        Items.Insert(RibbonTabs.Position(Items.FindIndex(p => p.InternalName == targetPanelInternalName), insertBeforeTargetPanel, Items.Count), panel);
        return panel;
    }

    internal void Reset() => Items.RemoveAll(p => p.ClientId != null);
}

public partial class RibbonPanel
{
    internal RibbonPanel(string displayName, string internalName, string clientId)
    {
        DisplayName = displayName;
        InternalName = internalName;
        ClientId = clientId;
        CommandControls = new CommandControls();
    }

    public string DisplayName { get; }
    public string InternalName { get; }
    /// <summary>The add-in that added it; null for the host's own.</summary>
    public string ClientId { get; }
    public CommandControls CommandControls { get; }
}

/// <summary>The controls on a ribbon panel in order: buttons and separators (a separator is a null button).</summary>
public partial class CommandControls
{
    private readonly List<KeyValuePair<ButtonDefinition, bool>> items = new List<KeyValuePair<ButtonDefinition, bool>>();

    internal CommandControls()
    {
    }

    /// <summary>Adds a button at the end, or beside the control of the target command when one is named.</summary>
    public void AddButton(ButtonDefinition buttonDefinition, bool useLargeIcon, bool showText, string targetControlInternalName, bool insertBeforeTargetControl)
    {
        if (buttonDefinition == null)
            throw new ArgumentNullException(nameof(buttonDefinition));
        Insert(buttonDefinition, useLargeIcon, targetControlInternalName, insertBeforeTargetControl);
    }

    public void AddSeparator()
    {
        AddSeparator(string.Empty, false);
    }

    public void AddSeparator(string targetControlInternalName, bool insertBeforeTargetControl)
    {
        Insert(null, false, targetControlInternalName, insertBeforeTargetControl);
    }

    private void Insert(ButtonDefinition button, bool large, string target, bool before)
    {
        int index = string.IsNullOrEmpty(target) ? -1 : items.FindIndex(c => c.Key != null && c.Key.InternalName == target);
        items.Insert(RibbonTabs.Position(index, before, items.Count), new KeyValuePair<ButtonDefinition, bool>(button, large));
    }

    internal void Describe(StringBuilder text, string indent)
    {
        foreach (KeyValuePair<ButtonDefinition, bool> control in items)
        {
            if (control.Key == null)
                text.AppendLine(indent + "separator");
            else
                text.AppendLine(indent + "button " + control.Key.InternalName + (control.Value ? " large" : "") + (control.Key.Enabled ? "" : " [disabled]"));
        }
    }
}

/// <summary>A command the host knows by its internal name.</summary>
public partial class ControlDefinition
{
    internal ControlDefinition(string displayName, string internalName, string clientId)
    {
        DisplayName = displayName;
        InternalName = internalName;
        ClientId = clientId;
    }

    public string DisplayName { get; }
    public string InternalName { get; }
    /// <summary>The add-in that registered it; null for the host's own commands.</summary>
    public string ClientId { get; }
}

/// <summary>A button command. Execute (a click) raises OnExecute unless the button is disabled.</summary>
public partial class ButtonDefinition : ControlDefinition
{
    internal ButtonDefinition(string displayName, string internalName, string clientId, string description, string toolTipText)
        : base(displayName, internalName, clientId)
    {
        Description = description;
        ToolTipText = toolTipText;
        Enabled = true;
    }

    public string Description { get; }
    public string ToolTipText { get; }
    public bool Enabled { get; set; }
    public bool Pressed { get; set; }
    public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;

    public void Execute()
    {
        if (Enabled)
            OnExecute?.Invoke(new NameValueMap());
    }
}

/// <summary>Every command the host knows: a few of its own, then those add-ins register.</summary>
public partial class ControlDefinitions : HostCollection<ControlDefinition>
{
    public ControlDefinitions(Application application)
    {
        string[,] hostCommands =
        {
            { "AppDeleteCmd", "Delete" }, { "AppMeasureDistanceCmd", "Measure" }, { "PartNewSketchCmd", "Start 2D Sketch" },
            { "PartExtrudeCmd", "Extrude" }, { "PartRevolveCmd", "Revolve" }, { "PartFilletCmd", "Fillet" },
            { "AssemblyPlaceComponentCmd", "Place Component" }
        };
        for (int i = 0; i < hostCommands.GetLength(0); i++)
            Items.Add(new ButtonDefinition(hostCommands[i, 1], hostCommands[i, 0], null, string.Empty, hostCommands[i, 1]));
    }

    /// <summary>The command with that internal name; throws for an unknown name, as the host does.</summary>
    public ControlDefinition this[string internalName] => FindOrThrow(d => d.InternalName == internalName, "no control definition named '" + internalName + "'", nameof(internalName));

    public ButtonDefinition AddButtonDefinition(string displayName, string internalName, CommandTypesEnum classification, string clientId, string description, string toolTipText, object standardIcon, object largeIcon, ButtonDisplayEnum buttonDisplay)
        => (ButtonDefinition)AddNew(new ButtonDefinition(displayName, internalName, clientId, description, toolTipText), Items.Any(d => d.InternalName == internalName),
            "control definition '" + internalName + "' already exists", nameof(internalName));
}

/// <summary>
/// What is selected in a document, 1-based. Every change raises the document's OnChangeSelectSet (after)
/// and re-highlights: selected graphics nodes, and the display objects the browser events give for
/// selected client browser nodes.
/// </summary>
public partial class SelectSet : HostCollection<object>
{
    private readonly Document document;
    private readonly List<GraphicsNode> highlighted = new List<GraphicsNode>();

    public SelectSet(Document document)
    {
        this.document = document;
    }

    public void Remove(int index)
    {
        Items.RemoveAt(index - 1);
        Changed();
    }

    /// <summary>The user's pick (in the view or the browser): replaces the selection, or adds to it.</summary>
    public void Select(object entity, bool addToSelection = false)
    {
        if (!addToSelection)
            Items.Clear();
        if (!Items.Contains(entity))
            Items.Add(entity);
        Changed();
    }

    internal bool Contains(object entity) => entity != null && Items.Contains(entity);

    /// <summary>Drops an entity that no longer exists (a deleted node), without an event.</summary>
    internal void Forget(object entity)
    {
        if (Items.Remove(entity))
            Highlight();
    }

    private void Changed()
    {
        Highlight();
        document.DocumentEvents?.RaiseChangeSelectSet(EventTimingEnum.kAfter);
    }

    private void Highlight()
    {
        foreach (GraphicsNode node in highlighted)
            node.Highlighted = false;
        highlighted.Clear();
        foreach (object item in Items.ToArray())
        {
            if (item is GraphicsNode)
                highlighted.Add((GraphicsNode)item);
            else if (item is ClientBrowserNodeDefinition)
            {
                ObjectCollection shown = document.BrowserPanes?.BrowserPanesEvents.RaiseGetDisplayObjects(item);
                if (shown != null)
                    highlighted.AddRange(shown.OfType<GraphicsNode>());
            }
        }
        foreach (GraphicsNode node in highlighted)
            node.Highlighted = true;
    }
}

/// <summary>A document's views; the stand-in gives each document one.</summary>
public partial class Views : HostCollection<View>
{
    public Views(Document document)
    {
        Items.Add(new View(document));
    }
}

/// <summary>
/// A view of a document. Its camera is handed out as a copy (View.Camera); changes show once the copy is
/// applied. Until something sets it, the camera frames the model from the front-right-top.
/// </summary>
public partial class View
{
    internal double[] Eye, Target, Up;

    public View(Document document)
    {
        Document = document;
        DisplayMode = DisplayModeEnum.kShadedDisplayMode;
    }

    internal Document Document { get; }
    public DisplayModeEnum DisplayMode { get; set; }
    /// <summary>How many times the view was asked to redraw.</summary>
    internal int UpdateCount { get; private set; }

    /// <summary>A copy of the view's camera; Camera.Apply puts it back.</summary>
    public Camera Camera
    {
        get
        {
            if (Eye == null)
            {
                Camera initial = new Camera(this, new[] { 1.0, -1.0, 1.0 }, new double[3], new[] { 0.0, 0.0, 1.0 });
                initial.Fit();
                initial.Apply();
            }
            return new Camera(this, Eye, Target, Up);
        }
    }

    public void Update()
    {
        UpdateCount++;
    }

    /// <summary>The display mode and the applied camera.</summary>
    public string Describe()
    {
        Camera camera = Camera;
        return "view of " + Document?.DisplayName + ": " + DisplayMode + ", " + camera.Describe() + System.Environment.NewLine;
    }
}

/// <summary>A camera: eye, target and up vector; Fit frames the model, Apply shows it in the view.</summary>
public partial class Camera
{
    private readonly View view;
    private double[] eye, target, up;

    internal Camera(View view, double[] eye, double[] target, double[] up)
    {
        this.view = view;
        this.eye = (double[])eye.Clone();
        this.target = (double[])target.Clone();
        this.up = (double[])up.Clone();
    }

    public Point Eye
    {
        get { return new Point(eye[0], eye[1], eye[2]); }
        set { eye = new[] { value.X, value.Y, value.Z }; }
    }

    public Point Target
    {
        get { return new Point(target[0], target[1], target[2]); }
        set { target = new[] { value.X, value.Y, value.Z }; }
    }

    public UnitVector UpVector
    {
        get { return new UnitVector(up[0], up[1], up[2]); }
        set { up = new[] { value.X, value.Y, value.Z }; }
    }

    /// <summary>Shows this camera in its view.</summary>
    public void Apply()
    {
        view.Eye = (double[])eye.Clone();
        view.Target = (double[])target.Clone();
        view.Up = (double[])up.Clone();
    }

    /// <summary>
    /// Keeps the viewing direction and puts the target at the centre of the model's box, the eye back far
    /// enough to see all of it (a default box round the origin when the model has nothing to frame).
    /// </summary>
    public void Fit()
    {
        double[] min, max;
        Renderer.Bounds(view.Document, out min, out max);
        double[] direction = Renderer.Normalize(Renderer.Minus(eye, target));
        if (direction == null)
            direction = Renderer.Normalize(new[] { 1.0, -1.0, 1.0 });
        double radius = Math.Max(Renderer.Length(Renderer.Minus(max, min)) / 2, 1e-6);
        for (int i = 0; i < 3; i++)
        {
            target[i] = (min[i] + max[i]) / 2;
            eye[i] = target[i] + direction[i] * radius * Renderer.FitDistance;
        }
    }

    /// <summary>Writes a picture of what this camera sees (see Renderer); the format follows the file's extension.</summary>
    public void SaveAsBitmap(string fileName, int width, int height, System.Drawing.Color background)
    {
        Renderer.Save(view.Document, eye, target, up, fileName, width, height, background);
    }

    /// <summary>Eye, target and up vector.</summary>
    public string Describe()
    {
        return "eye " + Renderer.Format(eye) + " target " + Renderer.Format(target) + " up " + Renderer.Format(up);
    }
}
}
