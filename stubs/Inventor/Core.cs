// Stand-in for the CAD host's API (namespace Inventor): the application, the add-in site, name/value maps, object collections and attributes.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
/// <summary>
/// The running host. Building one builds the host's services in a fixed order (see the shared contract);
/// documents are opened and made active through <see cref="Documents"/>.
/// </summary>
public partial class Application
{
    public Application()
    {
        TransientGeometry = new TransientGeometry();
        TransientObjects = new TransientObjects();
        ApplicationEvents = new ApplicationEvents();
        CommandManager = new CommandManager(this);
        UserInterfaceManager = new UserInterfaceManager(this);
        TransactionManager = new TransactionManager(this);
        ChangeManager = new ChangeManager(this);
        Documents = new Documents(this);
        ApplicationAddIns = new ApplicationAddIns();
        ApplicationAddIns.Items.Add(new ApplicationAddIn(Autodesk.iLogic.Interfaces.RuleAutomation.ClassId, new Autodesk.iLogic.Interfaces.RuleAutomation()));
        SoftwareVersion = new SoftwareVersion();
    }

    public ApplicationEvents ApplicationEvents { get; }
    /// <summary>Set by the documents when one is activated or the active one closes.</summary>
    public Document ActiveDocument { get; internal set; }
    /// <summary>The first view of the active document, or null when no document is active.</summary>
    public View ActiveView
    {
        get
        {
            Views views = ActiveDocument?.Views;
            if (views == null)
                return null;
            foreach (View view in views)
                return view;
            return null;
        }
    }
    public ApplicationAddIns ApplicationAddIns { get; }
    public ChangeManager ChangeManager { get; }
    public CommandManager CommandManager { get; }
    public Documents Documents { get; }
    public SoftwareVersion SoftwareVersion { get; }
    public TransactionManager TransactionManager { get; }
    public TransientGeometry TransientGeometry { get; }
    public TransientObjects TransientObjects { get; }
    public UserInterfaceManager UserInterfaceManager { get; }
}

/// <summary>An add-in loaded next to the add-in under test, found by its class id.</summary>
public partial class ApplicationAddIn
{
    internal ApplicationAddIn(string classIdString, object automation)
    {
        ClassIdString = classIdString;
        Automation = automation;
    }

    public object Automation { get; }
    public string ClassIdString { get; }
}

/// <summary>What the host calls on an add-in it loads.</summary>
public interface ApplicationAddInServer
{
    void Activate(ApplicationAddInSite addInSiteObject, bool firstTime);
    void Deactivate();
}

/// <summary>
/// The site the host hands to an add-in it activates. The stand-in has no licence server: every
/// challenge is fresh and every response is refused.
/// </summary>
public partial class ApplicationAddInSite
{
    public ApplicationAddInSite(Application application)
    {
        Application = application;
    }

    public Application Application { get; }

    public string LicenseChallenge()
    {
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>Always throws: the stand-in refuses every licence response.</summary>
    public void LicenseResponse(string licenseChallenge)
    {
        throw new InvalidOperationException("licence response refused");
    }
}

public partial class ApplicationAddIns : HostCollection<ApplicationAddIn>
{
}

/// <summary>A named value in an attribute set: a string or a byte array.</summary>
public partial class Attribute
{
    private object value;

    internal Attribute(AttributeSet parent, string name, ValueTypeEnum valueType, object value)
    {
        Parent = parent;
        Name = name;
        ValueType = valueType;
        this.value = CopyValue(value);
    }

    public string Name { get; }
    public ValueTypeEnum ValueType { get; }
    /// <summary>The set holding this attribute; null once deleted.</summary>
    public AttributeSet Parent { get; private set; }

    /// <summary>Byte arrays are copied in and out, as the host marshals them.</summary>
    public object Value
    {
        get { return CopyValue(value); }
        set { this.value = CopyValue(value); }
    }

    public void Delete()
    {
        if (Parent == null)
            throw new InvalidOperationException("attribute '" + Name + "' is already deleted");
        Parent.Remove(this);
        Parent = null;
    }

    internal static object CopyValue(object value)
    {
        byte[] bytes = value as byte[];
        return bytes != null ? (byte[])bytes.Clone() : value;
    }
}

/// <summary>A named set of attributes on a document or a browser node definition.</summary>
public partial class AttributeSet : HostCollection<Attribute>
{
    internal AttributeSet(AttributeSets parent, string name)
    {
        Parent = parent;
        Name = name;
    }

    public string Name { get; }
    /// <summary>The sets holding this set; null once deleted.</summary>
    public AttributeSets Parent { get; private set; }

    public Attribute Add(string attribName, ValueTypeEnum kStringType, object value)
    {
        if (string.IsNullOrEmpty(attribName))
            throw new ArgumentException("an attribute needs a name", nameof(attribName));
        return AddNew(new Attribute(this, attribName, kStringType, value), get_NameIsUsed(attribName),
            "attribute '" + attribName + "' already exists in set '" + Name + "'", nameof(attribName));
    }

    public void Delete()
    {
        if (Parent == null)
            throw new InvalidOperationException("attribute set '" + Name + "' is already deleted");
        Parent.Remove(this);
        Parent = null;
    }

    public Attribute get_Item(string attribName) => Find(attribName) ?? throw new ArgumentException("no attribute '" + attribName + "' in set '" + Name + "'", nameof(attribName));

    public bool get_NameIsUsed(string attribName) => Find(attribName) != null;

    internal void Remove(Attribute attribute)
    {
        Items.Remove(attribute);
    }

    private Attribute Find(string attribName)
    {
        return Items.Find(a => string.Equals(a.Name, attribName, StringComparison.Ordinal));
    }
}

/// <summary>
/// The attribute sets of a document or a browser node definition. The transaction manager takes
/// snapshots of a document's sets to undo and redo.
/// </summary>
public partial class AttributeSets : HostCollection<AttributeSet>
{
    /// <summary>As the host's: walks the live sets by position, so a set deleted on the way moves the next one into its place.</summary>
    public new IEnumerator GetEnumerator()
    {
        for (int i = 0; i < Items.Count; i++)
            yield return Items[i];
    }

    public AttributeSet Add(string attribSetName)
    {
        if (string.IsNullOrEmpty(attribSetName))
            throw new ArgumentException("an attribute set needs a name", nameof(attribSetName));
        return AddNew(new AttributeSet(this, attribSetName), get_NameIsUsed(attribSetName), "attribute set '" + attribSetName + "' already exists", nameof(attribSetName));
    }

    public AttributeSet get_Item(string attribSetName) => Find(attribSetName) ?? throw new ArgumentException("no attribute set '" + attribSetName + "'", nameof(attribSetName));

    public bool get_NameIsUsed(string attribSetName) => Find(attribSetName) != null;

    internal void Remove(AttributeSet set)
    {
        Items.Remove(set);
    }

    /// <summary>A deep copy of the sets (names, types, values; byte arrays copied).</summary>
    internal object Snapshot()
    {
        List<SetState> state = new List<SetState>(Items.Count);
        foreach (AttributeSet set in Items)
        {
            SetState setState = new SetState { Name = set.Name };
            foreach (Attribute attribute in set)
                setState.Attributes.Add(new AttributeState { Name = attribute.Name, ValueType = attribute.ValueType, Value = attribute.Value });
            state.Add(setState);
        }
        return state;
    }

    /// <summary>Puts the sets back as they were at a snapshot; the set objects handed out before are left deleted.</summary>
    internal void Restore(object snapshot)
    {
        foreach (AttributeSet set in Items.ToArray())
            set.Delete();
        foreach (SetState setState in (List<SetState>)snapshot)
        {
            AttributeSet set = Add(setState.Name);
            foreach (AttributeState attributeState in setState.Attributes)
                set.Add(attributeState.Name, attributeState.ValueType, attributeState.Value);
        }
    }

    private AttributeSet Find(string attribSetName)
    {
        return Items.Find(s => string.Equals(s.Name, attribSetName, StringComparison.Ordinal));
    }

    private sealed class SetState
    {
        public string Name;
        public readonly List<AttributeState> Attributes = new List<AttributeState>();
    }

    private sealed class AttributeState
    {
        public string Name;
        public ValueTypeEnum ValueType;
        public object Value;
    }
}

/// <summary>
/// Runs the user's commands: the control definitions, the context menu, and the one interaction
/// that is running at a time.
/// </summary>
public partial class CommandManager
{
    private readonly Application application;

    public CommandManager(Application application)
    {
        this.application = application;
        UserInputEvents = new UserInputEvents();
        ControlDefinitions = new ControlDefinitions(application);
    }

    public UserInputEvents UserInputEvents { get; }
    public ControlDefinitions ControlDefinitions { get; }
    /// <summary>The interaction that is running (set by its Start, cleared by its Stop), or null.</summary>
    public InteractionEvents ActiveInteraction { get; internal set; }

    internal Application Application => application;

    /// <summary>A new interaction whose preview graphics belong to the active document.</summary>
    public InteractionEvents CreateInteractionEvents()
    {
        return new InteractionEvents(this, application.ActiveDocument);
    }

    /// <summary>Ends the running interaction as the host does: raises its OnTerminate, then stops it.</summary>
    public void StopActiveCommand()
    {
        InteractionEvents interaction = ActiveInteraction;
        if (interaction == null)
            return;
        interaction.RaiseTerminate(true);
        interaction.Stop();
    }

    /// <summary>
    /// Host action: the user's right click. Builds an empty context menu, lets the add-ins fill it
    /// through UserInputEvents.OnContextMenu, and returns it.
    /// </summary>
    public CommandBar ShowContextMenu(SelectionDeviceEnum device)
    {
        CommandBar menu = new CommandBar("ContextMenu");
        UserInputEvents.RaiseContextMenu(device, new NameValueMap(), menu);
        return menu;
    }
}

/// <summary>Named values handed with an event; names are 1-based by position.</summary>
public partial class NameValueMap
{
    private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

    public int Count => entries.Count;

    public string get_Name(int inx)
    {
        if (inx < 1 || inx > entries.Count)
            throw new ArgumentOutOfRangeException(nameof(inx));
        return entries[inx - 1].Key;
    }

    public object get_Value(string iDS_Inventor_NameValueMap_Content_Undo)
    {
        int index = IndexOf(iDS_Inventor_NameValueMap_Content_Undo);
        if (index < 0)
            throw new ArgumentException("no value named '" + iDS_Inventor_NameValueMap_Content_Undo + "'");
        return entries[index].Value;
    }

    private int IndexOf(string name)
    {
        return entries.FindIndex(e => string.Equals(e.Key, name, StringComparison.Ordinal));
    }
}

/// <summary>A 1-based list of any objects.</summary>
public partial class ObjectCollection : HostCollection<object>
{
    public void Add(object obj)
    {
        Items.Add(obj);
    }

    public void RemoveByObject(object selectedEntity)
    {
        int index = Items.FindIndex(o => ReferenceEquals(o, selectedEntity));
        if (index < 0)
            throw new ArgumentException("the object is not in the collection", nameof(selectedEntity));
        Items.RemoveAt(index);
    }
}

/// <summary>A read-only 1-based list handed out by the host (selections, resets); its elements come late-bound.</summary>
public partial class ObjectsEnumerator : HostCollection<object>
{
    internal ObjectsEnumerator(IEnumerable items)
    {
        if (items != null)
            Items.AddRange(items.Cast<object>());
    }

    public new dynamic this[int p0] => base[p0];
}

public partial class SoftwareVersion
{
}

public partial class TransientObjects
{
    public ObjectCollection CreateObjectCollection()
    {
        return new ObjectCollection();
    }

    /// <summary>A collection holding the seed's elements when it is enumerable, the seed itself otherwise, or nothing for null.</summary>
    public ObjectCollection CreateObjectCollection(object p0)
    {
        ObjectCollection collection = new ObjectCollection();
        if (p0 is IEnumerable items && !(p0 is string))
        {
            foreach (object item in items)
                collection.Add(item);
        }
        else if (p0 != null)
        {
            collection.Add(p0);
        }
        return collection;
    }
}
}
