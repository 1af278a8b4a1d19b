// Stand-in for the CAD host's API (namespace Inventor): client graphics: graphics nodes, data sets and primitives.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Inventor
{
/// <summary>A component definition's client graphics, one ClientGraphics per client id.</summary>
public partial class ClientGraphicsCollection : HostCollection<ClientGraphics>
{
    public ClientGraphicsCollection()
    {
    }

    /// <summary>The graphics of that client, or null.</summary>
    public ClientGraphics this[string clientId] => Items.FirstOrDefault(g => g.ClientId == clientId);

    public ClientGraphics Add(string clientId) => AddNew(new ClientGraphics(clientId), this[clientId] != null, "client graphics '" + clientId + "' already exist", nameof(clientId));

    /// <summary>For a transaction: adds what puts the client graphics, their nodes and primitives back as they are now.</summary>
    internal void Snapshot(List<Action> restore)
    {
        foreach (ClientGraphics client in SnapshotItems(restore))
            client.Snapshot(restore);
    }

    /// <summary>Each client's graphics with its nodes and their primitives.</summary>
    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        foreach (ClientGraphics graphics in Items)
            text.Append(graphics.Describe());
        return text.ToString();
    }
}

/// <summary>One client's graphics: graphics nodes by id.</summary>
public partial class ClientGraphics : HostCollection<GraphicsNode>
{
    internal ClientGraphics(string clientId)
    {
        ClientId = clientId;
        ItemById = new GraphicsNodesById(this);
    }

    public string ClientId { get; }
    public GraphicsNodesById ItemById { get; }

    /// <summary>A new node; its id must not be in use.</summary>
    public GraphicsNode AddNode(int id) => AddNew(new GraphicsNode(this, id), ItemById[id] != null, "graphics node " + id + " already exists", nameof(id));

    internal void Snapshot(List<Action> restore)
    {
        foreach (GraphicsNode node in SnapshotItems(restore))
            node.Snapshot(restore);
    }

    /// <summary>This client's nodes (id, visible, selectable, name, highlighted) and their primitives.</summary>
    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("client graphics " + ClientId + " (" + Items.Count + " nodes)");
        foreach (GraphicsNode node in Items)
        {
            text.AppendLine("  node " + node.Id + (node.DisplayName != null ? " \"" + node.DisplayName + "\"" : "")
                + (node.Visible ? " visible" : " hidden") + (node.Selectable ? " selectable" : "") + (node.Highlighted ? " highlighted" : ""));
            foreach (GraphicsPrimitive primitive in node.Items)
                text.AppendLine("    " + primitive.Describe());
        }
        return text.ToString();
    }
}

/// <summary>A client graphics' nodes by id.</summary>
public partial class GraphicsNodesById
{
    private readonly ClientGraphics owner;

    internal GraphicsNodesById(ClientGraphics owner)
    {
        this.owner = owner;
    }

    /// <summary>The node with that id, or null.</summary>
    public GraphicsNode this[int id] => owner.Items.FirstOrDefault(n => n.Id == id);
}

/// <summary>A node of client graphics: a group of primitives shown, hidden, picked and highlighted together.</summary>
public partial class GraphicsNode : HostCollection<GraphicsPrimitive>
{
    private ClientGraphics owner;

    internal GraphicsNode(ClientGraphics owner, int id)
    {
        this.owner = owner;
        Id = id;
        Visible = true;
        Selectable = true;
    }

    public int Id { get; }
    public string DisplayName { get; set; }
    public bool Selectable { get; set; }
    public bool Visible { get; set; }
    public bool VisibleInActiveEditObject { get; set; }
    /// <summary>Shown highlighted: the node, or a browser node standing for it, is selected.</summary>
    public bool Highlighted { get; internal set; }

    public LineGraphics AddLineGraphics() => Add(new LineGraphics());
    public LineStripGraphics AddLineStripGraphics() => Add(new LineStripGraphics());
    public SurfaceGraphics AddSurfaceGraphics(object surface) => Add(new SurfaceGraphics(surface));
    public TextGraphics AddTextGraphics() => Add(new TextGraphics());
    public TriangleFanGraphics AddTriangleFanGraphics() => Add(new TriangleFanGraphics());
    public TriangleGraphics AddTriangleGraphics() => Add(new TriangleGraphics());
    public TriangleStripGraphics AddTriangleStripGraphics() => Add(new TriangleStripGraphics());

    private T Add<T>(T primitive) where T : GraphicsPrimitive
    {
        if (owner == null)
            throw new InvalidOperationException("the graphics node was deleted");
        Items.Add(primitive);
        return primitive;
    }

    /// <summary>Removes the node with its primitives.</summary>
    public void Delete()
    {
        owner?.Items.Remove(this);
        owner = null;
    }

    internal void Snapshot(List<Action> restore)
    {
        ClientGraphics graphics = owner;
        SnapshotItems(restore);
        string displayName = DisplayName;
        bool selectable = Selectable, visible = Visible, visibleInEdit = VisibleInActiveEditObject;
        restore.Add(() =>
        {
            owner = graphics;
            DisplayName = displayName;
            Selectable = selectable;
            Visible = visible;
            VisibleInActiveEditObject = visibleInEdit;
        });
    }
}

/// <summary>Something drawn in a node. Keeps its data sets and transform behaviour.</summary>
public partial class GraphicsPrimitive
{
    internal GraphicsCoordinateSet Coordinates;
    internal GraphicsColorSet Colors;
    internal GraphicsNormalSet Normals;
    internal Point TransformAnchor;
    internal DisplayTransformBehaviorEnum TransformBehavior;
    internal double PixelScale;

    internal void Transform(Point anchor, DisplayTransformBehaviorEnum behavior, double pixelScale)
    {
        TransformAnchor = anchor;
        TransformBehavior = behavior;
        PixelScale = pixelScale;
    }

    /// <summary>The colour the primitive is drawn in: its colour set's first colour.</summary>
    internal virtual Color DrawColor => Colors != null && Colors.Count > 0 ? Colors.Color[1] : null;

    /// <summary>Kind, point count and colour.</summary>
    internal virtual string Describe()
    {
        Color color = DrawColor;
        return GetType().Name + " " + (Coordinates?.Count ?? 0) + " points" + (Normals != null ? ", " + Normals.Count + " normals" : "")
            + (color != null ? ", color " + color.Describe() : "");
    }
}

/// <summary>The stand-in's own base of the primitives drawn from a coordinate set and a colour set: lines, strips and fans.</summary>
public abstract partial class DataSetGraphics : GraphicsPrimitive
{
    public bool BurnThrough { get; set; }
    public GraphicsColorSet ColorSet { get => Colors; set => Colors = value; }
    public GraphicsCoordinateSet CoordinateSet { get => Coordinates; set => Coordinates = value; }
    public void SetTransformBehavior(Point anchor, DisplayTransformBehaviorEnum behavior, double pixelScale) => Transform(anchor, behavior, pixelScale);
}

public partial class LineGraphics : DataSetGraphics
{
    internal LineGraphics()
    {
    }

    public LineTypeEnum LineType { get; set; }
    public double LineWeight { get; set; }
}

public partial class LineStripGraphics : DataSetGraphics
{
    internal LineStripGraphics()
    {
    }
}

public partial class TriangleGraphics : GraphicsPrimitive
{
    internal TriangleGraphics()
    {
    }
}

public partial class TriangleFanGraphics : DataSetGraphics
{
    internal TriangleFanGraphics()
    {
    }

    public GraphicsNormalSet NormalSet { get => Normals; set => Normals = value; }
}

public partial class TriangleStripGraphics : DataSetGraphics
{
    internal TriangleStripGraphics()
    {
    }

    public GraphicsNormalSet NormalSet { get => Normals; set => Normals = value; }
}

/// <summary>Graphics that show a surface (the object handed in).</summary>
public partial class SurfaceGraphics : GraphicsPrimitive
{
    internal SurfaceGraphics(object surface)
    {
        Surface = surface;
    }

    public object Surface { get; }

    internal override string Describe() => base.Describe() + ", surface " + (Surface?.GetType().Name ?? "none");
}

/// <summary>A text at an anchor point.</summary>
public partial class TextGraphics : GraphicsPrimitive
{
    private Color textColor;

    internal TextGraphics()
    {
    }

    public Point Anchor { get; set; }
    public bool Bold { get; set; }
    public bool BurnThrough { get; set; }
    public string Font { get; set; }
    public int FontSize { get; set; }
    public HorizontalTextAlignmentEnum HorizontalAlignment { get; set; }
    public string Text { get; set; }
    public VerticalTextAlignmentEnum VerticalAlignment { get; set; }

    public void PutTextColor(byte red, byte green, byte blue)
    {
        textColor = new Color(red, green, blue, 1.0);
    }

    public void SetTransformBehavior(Point anchor, DisplayTransformBehaviorEnum behavior, double pixelScale) => Transform(anchor, behavior, pixelScale);

    internal override Color DrawColor => textColor;

    internal override string Describe()
    {
        return "TextGraphics \"" + Text + "\"" + (Anchor != null ? " at " + Renderer.Format(new[] { Anchor.X, Anchor.Y, Anchor.Z }) : "")
            + (textColor != null ? ", color " + textColor.Describe() : "");
    }
}

/// <summary>The graphics data sets of a document, one GraphicsDataSets per client id, 1-based.</summary>
public partial class GraphicsDataSetsCollection : HostCollection<GraphicsDataSets>
{
    public GraphicsDataSetsCollection()
    {
    }

    public GraphicsDataSets Add(string clientId) => AddNew(new GraphicsDataSets(clientId), Items.Any(d => d.ClientId == clientId),
        "graphics data sets '" + clientId + "' already exist", nameof(clientId));
}

/// <summary>One client's data sets (coordinates, colours, indices, normals); each id names one set, as the host keeps them.</summary>
public partial class GraphicsDataSets
{
    private readonly HashSet<int> ids = new HashSet<int>();

    internal GraphicsDataSets(string clientId)
    {
        ClientId = clientId;
    }

    public string ClientId { get; }
    public int Count => ids.Count;

    public GraphicsColorSet CreateColorSet(int id) => new GraphicsColorSet(Take(id));
    public GraphicsCoordinateSet CreateCoordinateSet(int id) => new GraphicsCoordinateSet(Take(id));
    public GraphicsIndexSet CreateIndexSet(int id) => new GraphicsIndexSet(Take(id));
    public GraphicsNormalSet CreateNormalSet(int id) => new GraphicsNormalSet(Take(id));

    /// <summary>An id already in use is refused, as the host refuses it.</summary>
    private int Take(int id) => ids.Add(id) ? id : throw new ArgumentException("data set " + id + " already exists", nameof(id));
}

/// <summary>The stand-in's own base of the coordinate and normal sets: x, y, z triples.</summary>
public abstract partial class GraphicsTripleSet
{
    internal double[] Values = new double[0];

    internal GraphicsTripleSet(int id)
    {
        Id = id;
    }

    public int Id { get; }
    public int Count => Values.Length / 3;
}

/// <summary>Points as x, y, z triples.</summary>
public partial class GraphicsCoordinateSet : GraphicsTripleSet
{
    internal GraphicsCoordinateSet(int id) : base(id) { }

    public void PutCoordinates(ref double[] coordinates) => Values = (double[])coordinates.Clone();
}

/// <summary>Normals as x, y, z triples.</summary>
public partial class GraphicsNormalSet : GraphicsTripleSet
{
    internal GraphicsNormalSet(int id) : base(id) { }

    public void PutNormals(ref double[] normals) => Values = (double[])normals.Clone();
}

public partial class GraphicsIndexSet
{
    internal GraphicsIndexSet(int id)
    {
        Id = id;
    }

    public int Id { get; }
}

/// <summary>Colours by 1-based index.</summary>
public partial class GraphicsColorSet
{
    internal readonly List<Color> Items = new List<Color>();

    internal GraphicsColorSet(int id)
    {
        Id = id;
        Color = new GraphicsColors(this);
    }

    public int Id { get; }
    public int Count => Items.Count;
    /// <summary>The colours by 1-based index (get and set).</summary>
    public GraphicsColors Color { get; }

    /// <summary>Puts an opaque colour at that 1-based index (the set grows to it).</summary>
    public void Add(int index, byte red, byte green, byte blue)
    {
        set_Color(index, new Color(red, green, blue, 1.0));
    }

    public void set_Color(int index, Color color)
    {
        if (index < 1)
            throw new ArgumentOutOfRangeException(nameof(index));
        while (Items.Count < index)
            Items.Add(null);
        Items[index - 1] = color;
    }
}

public partial class GraphicsColors
{
    private readonly GraphicsColorSet owner;

    internal GraphicsColors(GraphicsColorSet owner)
    {
        this.owner = owner;
    }

    public Color this[int index]
    {
        get { return owner.Items[index - 1]; }
        set { owner.set_Color(index, value); }
    }
}

/// <summary>A colour of the host: red, green, blue and opacity (0 to 1).</summary>
public partial class Color
{
    public Color(byte red, byte green, byte blue, double opacity)
    {
        Red = red;
        Green = green;
        Blue = blue;
        Opacity = opacity;
    }

    public byte Red { get; set; }
    public byte Green { get; set; }
    public byte Blue { get; set; }
    public double Opacity { get; set; }

    internal string Describe()
    {
        return Red + "," + Green + "," + Blue + (Opacity < 1 ? " opacity " + Opacity.ToString("0.##", CultureInfo.InvariantCulture) : "");
    }
}

public partial class TransientObjects
{
    /// <summary>A colour (the add-in calls this late-bound, with byte components).</summary>
    public Color CreateColor(byte red, byte green, byte blue, double opacity)
    {
        return new Color(red, green, blue, opacity);
    }
}

/// <summary>The interaction side of a running command (the base of InteractionEvents).</summary>
public partial class InteractionEventsObject
{
    public InteractionGraphics InteractionGraphics { get; internal set; }
}

/// <summary>Graphics a running command shows as a preview; cleared when the command stops.</summary>
public partial class InteractionGraphics
{
    internal const string PreviewClientId = "InteractionPreview";

    public InteractionGraphics(Document document)
    {
        Document = document;
        Clear();
    }

    internal Document Document { get; }
    public GraphicsDataSets GraphicsDataSets { get; private set; }
    public ClientGraphics PreviewClientGraphics { get; private set; }

    /// <summary>Drops the preview and its data sets.</summary>
    public void Clear()
    {
        PreviewClientGraphics = new ClientGraphics(PreviewClientId);
        GraphicsDataSets = new GraphicsDataSets(PreviewClientId);
    }
}
}
