// Stand-in for the CAD host's API (namespace Inventor): browser panes, their nodes and node definitions.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Inventor
{
/// <summary>A folder in a model tree (a native object of a browser node).</summary>
public partial class BrowserFolder
{
}

/// <summary>
/// A document's browser panes: the host's model pane ("PmDefault" for a part, "AmBrowserArrangement" for
/// an assembly), whose first level mirrors the document's model, and the panes add-ins add. Also the
/// registry of client node definitions and icons.
/// </summary>
public partial class BrowserPanes : HostCollection<BrowserPane>
{
    internal const string PartModelPane = "PmDefault";
    internal const string AssemblyModelPane = "AmBrowserArrangement";

    private readonly List<ClientBrowserNodeDefinition> clientDefinitions = new List<ClientBrowserNodeDefinition>();
    private readonly Dictionary<object, BrowserNodeDefinition> nativeDefinitions = new Dictionary<object, BrowserNodeDefinition>();
    private BrowserPane activePane;

    public BrowserPanes(Document document)
    {
        Document = document;
        BrowserPanesEvents = new BrowserPanesEvents();
        ClientNodeResources = new ClientNodeResources();
        string model = document is AssemblyDocument ? AssemblyModelPane : PartModelPane;
        BrowserPane modelPane = new BrowserPane(this, "Model", model, new BrowserNodeDefinition(null, document.DisplayName), true);
        Items.Add(modelPane);
        activePane = modelPane;
    }

    internal Document Document { get; }
    public BrowserPanesEvents BrowserPanesEvents { get; }
    public ClientNodeResources ClientNodeResources { get; }

    /// <summary>The pane last activated; when it is deleted, the first visible pane (or the model pane).</summary>
    public BrowserPane ActivePane
    {
        get
        {
            if (!Items.Contains(activePane))
                activePane = Items.FirstOrDefault(p => p.Visible) ?? Items[0];
            return activePane;
        }
        internal set { activePane = value; }
    }

    /// <summary>The pane with that internal name, or null.</summary>
    public BrowserPane this[string internalName] => Items.FirstOrDefault(p => p.InternalName == internalName);

    public BrowserPane AddTransientTreeBrowserPane(string name, string internalName, BrowserNodeDefinition topNodeDefinition)
    {
        if (this[internalName] != null)
            throw new ArgumentException("browser pane '" + internalName + "' already exists", nameof(internalName));
        BrowserPane pane = new BrowserPane(this, name, internalName, topNodeDefinition, false);
        Items.Add(pane);
        return pane;
    }

    /// <summary>A client node definition for the resource's client; its id must be new for that client.</summary>
    public ClientBrowserNodeDefinition CreateBrowserNodeDefinition(string label, int id, ClientNodeResource icon, object toolTipText, object expandedIcon, object stateIcon, object stateIconToolTipText)
    {
        if (icon == null)
            throw new ArgumentNullException(nameof(icon));
        if (GetClientBrowserNodeDefinition(icon.ClientId, id) != null)
            throw new ArgumentException("client node definition " + id + " already exists", nameof(id));
        ClientBrowserNodeDefinition definition = new ClientBrowserNodeDefinition(this, label, id, icon);
        if (toolTipText is string)
            definition.ToolTipText = (string)toolTipText;
        clientDefinitions.Add(definition);
        return definition;
    }

    /// <summary>The client's definition with that id, or null.</summary>
    public ClientBrowserNodeDefinition GetClientBrowserNodeDefinition(string clientId, int id)
    {
        return clientDefinitions.FirstOrDefault(d => d.Id == id && d.ClientId == clientId);
    }

    /// <summary>Removes a deleted definition and every node showing it.</summary>
    internal void Forget(ClientBrowserNodeDefinitionObject definition)
    {
        clientDefinitions.Remove(definition as ClientBrowserNodeDefinition);
        foreach (BrowserPane pane in Items.ToArray())
            pane.TopNode?.DeleteNodesOf(definition);
        Document.SelectSet?.Forget(definition);
    }

    internal void Remove(BrowserPane pane) => Items.Remove(pane);

    /// <summary>For a transaction: adds what puts the client node definitions and every pane's tree back as they are now.</summary>
    internal void Snapshot(List<Action> restore)
    {
        ClientBrowserNodeDefinition[] definitions = clientDefinitions.ToArray();
        restore.Add(() =>
        {
            clientDefinitions.Clear();
            clientDefinitions.AddRange(definitions);
        });
        foreach (ClientBrowserNodeDefinition definition in definitions)
            definition.Snapshot(restore);
        foreach (BrowserPane pane in Items)
            pane.Snapshot(restore);
    }

    /// <summary>
    /// The native definition of a model object (or of a marker node without one, by its key); the same
    /// object always has the same definition.
    /// </summary>
    internal BrowserNodeDefinition NativeDefinition(object key, object nativeObject, string label)
    {
        BrowserNodeDefinition definition;
        if (!nativeDefinitions.TryGetValue(key, out definition))
        {
            definition = new BrowserNodeDefinition(nativeObject, label);
            nativeDefinitions[key] = definition;
        }
        definition.Label = label;
        return definition;
    }

    /// <summary>The panes, their visibility and which one is active.</summary>
    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("browser panes of " + Document.DisplayName + " (active " + ActivePane?.InternalName + ")");
        foreach (BrowserPane pane in Items)
            text.AppendLine("  " + pane.InternalName + " \"" + pane.Name + "\"" + (pane.Visible ? " visible" : " hidden") + (pane == ActivePane ? " active" : ""));
        return text.ToString();
    }
}

/// <summary>A browser pane: a tree of nodes under one top node.</summary>
public partial class BrowserPane
{
    private readonly BrowserPanes owner;
    private readonly bool isModelPane;
    private readonly BrowserNode topNode;
    private bool visible = true;

    internal BrowserPane(BrowserPanes owner, string name, string internalName, BrowserNodeDefinition topNodeDefinition, bool isModelPane)
    {
        this.owner = owner;
        this.isModelPane = isModelPane;
        Name = name;
        InternalName = internalName;
        topNode = new BrowserNode(this, null, topNodeDefinition);
    }

    public string Name { get; }
    public string InternalName { get; }
    internal BrowserPanes Owner => owner;

    /// <summary>The top node; in the model pane its children follow the document's model.</summary>
    public BrowserNode TopNode
    {
        get
        {
            if (Deleted)
                return null;
            if (isModelPane)
                ModelTree.Sync(owner, topNode);
            return topNode;
        }
    }

    public bool Visible
    {
        get { return visible; }
        set { visible = value; }
    }

    internal bool Deleted { get; private set; }

    /// <summary>Shows this pane and makes it the active one.</summary>
    public void Activate()
    {
        visible = true;
        owner.ActivePane = this;
    }

    /// <summary>Removes an add-in's pane with its nodes (the host's model pane cannot be deleted).</summary>
    public void Delete()
    {
        if (isModelPane)
            throw new InvalidOperationException("the model pane cannot be deleted");
        Deleted = true;
        owner.Remove(this);
    }

    internal void Snapshot(List<Action> restore) => topNode.Snapshot(restore);

    /// <summary>Brings the pane up to date with its document.</summary>
    public void Refresh()
    {
        if (isModelPane)
            ModelTree.Sync(owner, topNode);
    }

    /// <summary>The pane as an indented tree: label, display state, selected, hidden.</summary>
    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("pane " + InternalName + (Visible ? " (visible" : " (hidden") + (owner.ActivePane == this ? ", active)" : ")"));
        TopNode?.Describe(text, "  ");
        return text.ToString();
    }
}

/// <summary>A node in a pane. Its definition gives the label and (for model nodes) the native object.</summary>
public partial class BrowserNode
{
    private readonly BrowserPane pane;
    private BrowserNode parent;
    internal readonly List<BrowserNode> Children = new List<BrowserNode>();

    internal BrowserNode(BrowserPane pane, BrowserNode parent, BrowserNodeDefinition definition)
    {
        this.pane = pane;
        this.parent = parent;
        BrowserNodeDefinition = definition ?? throw new ArgumentNullException(nameof(definition));
        Visible = true;
        foreach (BrowserNodeDefinition child in definition.NativeChildren)
            Children.Add(new BrowserNode(pane, this, child));
    }

    public BrowserNodeDefinition BrowserNodeDefinition { get; }
    public BrowserNodesEnumerator BrowserNodes => new BrowserNodesEnumerator(Children);
    public object NativeObject => BrowserNodeDefinition.NativeObject;
    public bool Visible { get; set; }
    public bool Expanded { get; set; }

    /// <summary>Whether the node's definition (or native object) is in the document's select set.</summary>
    public bool Selected => pane.Owner.Document.SelectSet?.Contains(SelectionEntity) ?? false;

    private object SelectionEntity => NativeObject ?? BrowserNodeDefinition;

    public BrowserNode AddChild(BrowserNodeDefinition definition)
    {
        BrowserNode node = new BrowserNode(pane, this, definition);
        Children.Add(node);
        return node;
    }

    /// <summary>Adds a child before (or after) one of this node's children.</summary>
    public BrowserNode InsertChild(BrowserNodeDefinition definition, BrowserNode targetNode, bool before)
    {
        int index = Children.IndexOf(targetNode);
        if (index < 0)
            throw new ArgumentException("the target node is not a child of this node", nameof(targetNode));
        BrowserNode node = new BrowserNode(pane, this, definition);
        Children.Insert(before ? index : index + 1, node);
        return node;
    }

    /// <summary>Removes the node and its subtree from the pane.</summary>
    public void Delete()
    {
        if (parent == null)
            throw new InvalidOperationException("the top node goes with its pane");
        parent.Children.Remove(this);
        parent = null;
    }

    /// <summary>The user's click on the node: it becomes the selection (its definition or native object).</summary>
    public void DoSelect()
    {
        pane.Owner.Document.SelectSet.Select(SelectionEntity);
    }

    /// <summary>Expands the nodes above this one.</summary>
    public void EnsureVisible()
    {
        for (BrowserNode node = parent; node != null; node = node.parent)
            node.Expanded = true;
    }

    /// <summary>
    /// The user's rename of the node: OnBrowserNodeLabelEdit before (a handler may cancel: false), the
    /// label changes, then the after event.
    /// </summary>
    public bool EditLabel(string newLabel)
    {
        BrowserPanesEvents events = pane.Owner.BrowserPanesEvents;
        if (!events.RaiseLabelEdit(BrowserNodeDefinition, newLabel, EventTimingEnum.kBefore))
            return false;
        BrowserNodeDefinition.Label = newLabel;
        events.RaiseLabelEdit(BrowserNodeDefinition, newLabel, EventTimingEnum.kAfter);
        return true;
    }

    /// <summary>For a transaction: adds what puts this node's children and visibility (and theirs) back as they are now.</summary>
    internal void Snapshot(List<Action> restore)
    {
        BrowserNode[] children = Children.ToArray();
        bool visible = Visible, expanded = Expanded;
        restore.Add(() =>
        {
            Children.Clear();
            Children.AddRange(children);
            foreach (BrowserNode child in children)
                child.parent = this;
            Visible = visible;
            Expanded = expanded;
        });
        foreach (BrowserNode child in children)
            child.Snapshot(restore);
    }

    internal void DeleteNodesOf(BrowserNodeDefinition definition)
    {
        foreach (BrowserNode child in Children.ToArray())
        {
            if (child.BrowserNodeDefinition == definition)
                child.Delete();
            else
                child.DeleteNodesOf(definition);
        }
    }

    internal void Describe(StringBuilder text, string indent)
    {
        text.Append(indent + BrowserNodeDefinition.Label);
        ClientBrowserNodeDefinition client = BrowserNodeDefinition as ClientBrowserNodeDefinition;
        if (client != null && client.DisplayState != BrowserNodeDisplayStateEnum.kDefaultDisplayState)
            text.Append(" [" + ClientBrowserNodeDefinition.StateName(client.DisplayState) + "]");
        if (!Visible)
            text.Append(" [hidden]");
        if (Selected)
            text.Append(" [selected]");
        text.AppendLine();
        foreach (BrowserNode child in Children)
            child.Describe(text, indent + "  ");
    }
}

/// <summary>A node's children, 1-based (a snapshot: deleting while enumerating is fine).</summary>
public partial class BrowserNodesEnumerator : IEnumerable
{
    private readonly BrowserNode[] items;

    internal BrowserNodesEnumerator(IEnumerable<BrowserNode> items)
    {
        this.items = items.ToArray();
    }

    public int Count => items.Length;

    /// <summary>The child at that 1-based position, or null past the end.</summary>
    public BrowserNode this[int index] => index >= 1 && index <= items.Length ? items[index - 1] : null;

    public IEnumerator GetEnumerator() => items.GetEnumerator(); // BrowserNode
}

/// <summary>What a node shows: a model object's node (native) or an add-in's (ClientBrowserNodeDefinition).</summary>
public partial class BrowserNodeDefinition
{
    internal BrowserNodeDefinition(object nativeObject, string label)
    {
        NativeObject = nativeObject;
        Label = label;
        AttributeSets = new AttributeSets();
    }

    public AttributeSets AttributeSets { get; }
    public string Label { get; internal set; }
    internal object NativeObject { get; }
    /// <summary>A model node's own children: a node made for this definition gets nodes for them too.</summary>
    internal List<BrowserNodeDefinition> NativeChildren = new List<BrowserNodeDefinition>();
}

public partial class ClientBrowserNodeDefinitionObject : BrowserNodeDefinition
{
    private readonly BrowserPanes owner;

    internal ClientBrowserNodeDefinitionObject(BrowserPanes owner, string label) : base(null, label)
    {
        this.owner = owner;
    }

    /// <summary>Deletes the definition and every node that shows it.</summary>
    public void Delete()
    {
        owner.Forget(this);
    }
}

/// <summary>An add-in's node definition: label, icon, display state and tool tips.</summary>
public partial class ClientBrowserNodeDefinition : ClientBrowserNodeDefinitionObject
{
    internal ClientBrowserNodeDefinition(BrowserPanes owner, string label, int id, ClientNodeResource icon) : base(owner, label)
    {
        Id = id;
        Icon = icon;
        ClientId = icon.ClientId;
    }

    public int Id { get; }
    public string ClientId { get; }
    public ClientNodeResource Icon { get; }
    public BrowserNodeDisplayStateEnum DisplayState { get; set; }
    public ClientNodeResource ExpandedIcon { get; set; }
    public string StateIconToolTipText { get; set; }
    public string ToolTipText { get; set; }

    public void SetLabel(string label)
    {
        Label = label;
    }

    /// <summary>For a transaction: adds what puts the label, state, tool tips and attributes back as they are now.</summary>
    internal void Snapshot(List<Action> restore)
    {
        string label = Label, toolTip = ToolTipText, stateToolTip = StateIconToolTipText;
        BrowserNodeDisplayStateEnum state = DisplayState;
        ClientNodeResource expandedIcon = ExpandedIcon;
        object attributes = AttributeSets.Snapshot();
        restore.Add(() =>
        {
            Label = label;
            ToolTipText = toolTip;
            StateIconToolTipText = stateToolTip;
            DisplayState = state;
            ExpandedIcon = expandedIcon;
            AttributeSets.Restore(attributes);
        });
    }

    internal static string StateName(BrowserNodeDisplayStateEnum state)
    {
        switch ((int)state)
        {
            case 1: return "disabled";
            case 2: return "missing reference";
            case 3: return "transition";
            case 4: return "grey red";
            default: return state.ToString();
        }
    }
}

/// <summary>An icon an add-in registered for its nodes.</summary>
public partial class ClientNodeResource
{
    internal ClientNodeResource(string clientId, int id, stdole.IPictureDisp picture)
    {
        ClientId = clientId;
        Id = id;
        Picture = picture;
    }

    public string ClientId { get; }
    public int Id { get; }
    public stdole.IPictureDisp Picture { get; }
}

/// <summary>The registered icons, 1-based.</summary>
public partial class ClientNodeResources : HostCollection<ClientNodeResource>
{
    internal ClientNodeResources()
    {
    }

    public ClientNodeResource Add(string clientId, int resourceId, stdole.IPictureDisp picture) => AddNew(new ClientNodeResource(clientId, resourceId, picture),
        Items.Any(r => r.ClientId == clientId && r.Id == resourceId), "client node resource " + resourceId + " already exists", nameof(resourceId));
}

/// <summary>
/// The model pane's tree, read from the document. A part: its solid bodies, the origin folder (origin planes,
/// axes and centre point), its sketches, its other work features and an end-of-part marker; an assembly: its
/// occurrences. The top node carries the document's name.
/// </summary>
internal static class ModelTree
{
    private static readonly string[] OriginNames = { "YZ Plane", "XZ Plane", "XY Plane", "X Axis", "Y Axis", "Z Axis", "Center Point" };

    internal static void Sync(BrowserPanes panes, BrowserNode top)
    {
        Document document = panes.Document;
        top.BrowserNodeDefinition.Label = document.DisplayName;
        List<BrowserNodeDefinition> wanted = new List<BrowserNodeDefinition>();
        PartComponentDefinition part = (document as PartDocument)?.ComponentDefinition;
        if (part != null)
        {
            BrowserNodeDefinition bodies = panes.NativeDefinition("Solid Bodies", null, "Solid Bodies(" + part.SurfaceBodies.Count + ")");
            bodies.NativeChildren = part.SurfaceBodies.Items.Select(b => panes.NativeDefinition(b, b, b.Id)).ToList();
            wanted.Add(bodies);
            List<ModelEntity> features = part.WorkPlanes.Items.Cast<ModelEntity>().Concat(part.WorkAxes.Items).Concat(part.WorkPoints.Items).ToList();
            BrowserNodeDefinition origin = panes.NativeDefinition("Origin", new BrowserFolder(), "Origin");
            origin.NativeChildren = features.Where(f => OriginNames.Contains(f.Id)).Select(f => panes.NativeDefinition(f, f, f.Id)).ToList();
            wanted.Add(origin);
            wanted.AddRange(part.Sketches.Items.Select(k => panes.NativeDefinition(k, k, k.Name)));
            wanted.AddRange(features.Where(f => !OriginNames.Contains(f.Id)).Select(f => panes.NativeDefinition(f, f, f.Id)));
            wanted.Add(panes.NativeDefinition("End of Part", null, "End of Part"));
        }
        AssemblyComponentDefinition assembly = (document as AssemblyDocument)?.ComponentDefinition;
        if (assembly != null)
            wanted.AddRange(assembly.Occurrences.Items.Select(o => panes.NativeDefinition(o, o, o.Name)));
        Update(top, wanted);
    }

    /// <summary>Makes the node's children show these definitions in order, keeping the nodes that already do.</summary>
    private static void Update(BrowserNode node, List<BrowserNodeDefinition> wanted)
    {
        List<BrowserNode> kept = new List<BrowserNode>(node.Children);
        node.Children.Clear();
        foreach (BrowserNodeDefinition definition in wanted)
        {
            BrowserNode child = kept.FirstOrDefault(n => n.BrowserNodeDefinition == definition);
            if (child != null)
            {
                node.Children.Add(child);
                Update(child, definition.NativeChildren);
            }
            else
                node.AddChild(definition);
        }
    }
}
}
