// Stand-in for the CAD host's API (namespace Inventor): transactions with undo and redo, and the change manager that runs requests.
// A plain stand-in that keeps real state; members are the ones the add-in calls.
// What a transaction records is the attribute sets of its documents, before and after, with the add-ins' browser nodes and
// client graphics, which the host transacts too; undo and redo put them back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Inventor
{
/// <summary>A registered kind of change (a request of an add-in); each run goes through a new change processor.</summary>
public partial class ChangeDefinition
{
    internal ChangeDefinition(ChangeDefinitions parent, string internalName, string displayName)
    {
        Parent = parent;
        InternalName = internalName;
        DisplayName = displayName;
    }

    public string InternalName { get; }
    /// <summary>The name the undo list shows for a run of this change.</summary>
    public string DisplayName { get; }
    public ChangeDefinitions Parent { get; private set; }

    public ChangeProcessor CreateChangeProcessor()
    {
        if (Parent == null)
            throw new InvalidOperationException("change definition '" + InternalName + "' is deleted");
        return new ChangeProcessor(this);
    }

    public void Delete()
    {
        if (Parent == null)
            throw new InvalidOperationException("change definition '" + InternalName + "' is already deleted");
        Parent.Remove(this);
        Parent = null;
    }

#pragma warning disable CS0067 // the stand-in never replays a change
    public event ChangeDefinitionSink_OnReplayEventHandler OnReplay;
#pragma warning restore CS0067

    internal TransactionManager TransactionManager => Parent?.ChangeManager.TransactionManager;
}

/// <summary>The change definitions of one client (add-in).</summary>
public partial class ChangeDefinitions : HostCollection<ChangeDefinition>
{
    internal ChangeDefinitions(ChangeManager changeManager, string clientId)
    {
        ChangeManager = changeManager;
        ClientId = clientId;
    }

    public string ClientId { get; }
    internal ChangeManager ChangeManager { get; }

    public ChangeDefinition Add(string caInternalName, string p1) => AddNew(new ChangeDefinition(this, caInternalName, p1),
        Items.Exists(d => string.Equals(d.InternalName, caInternalName, StringComparison.Ordinal)),
        "change definition '" + caInternalName + "' already exists for client '" + ClientId + "'", nameof(caInternalName));

    internal void Remove(ChangeDefinition definition)
    {
        Items.Remove(definition);
    }
}

/// <summary>The change definitions of every client, keyed by client id.</summary>
public partial class ChangeManager : HostCollection<ChangeDefinitions>
{
    private readonly Application application;

    public ChangeManager(Application application)
    {
        this.application = application;
    }

    internal TransactionManager TransactionManager => application.TransactionManager;

    public ChangeDefinitions Add(string clientID) => AddNew(new ChangeDefinitions(this, clientID),
        Items.Exists(c => string.Equals(c.ClientId, clientID, StringComparison.Ordinal)), "client '" + clientID + "' already has change definitions", nameof(clientID));
}

/// <summary>
/// One run of a change definition. Execute raises OnExecute inside one transaction named after the
/// definition's display name (a handler reporting failure aborts it and Execute throws), then OnTerminate.
/// </summary>
public partial class ChangeProcessor
{
    private readonly ChangeDefinition definition;
    private bool executed;

    internal ChangeProcessor(ChangeDefinition definition)
    {
        this.definition = definition;
        Transact = true;
    }

    public bool GlobalChangeProcess { get; set; }
    public bool MergeWithPrevious { get; set; }
    public bool Transact { get; set; }

    public event ChangeProcessorSink_OnExecuteEventHandler OnExecute;
    public event ChangeProcessorSink_OnTerminateEventHandler OnTerminate;

    public void Execute(_Document p0)
    {
        if (executed)
            throw new InvalidOperationException("a change processor runs once");
        executed = true;

        TransactionManager manager = definition.TransactionManager;
        if (manager == null)
            throw new InvalidOperationException("change definition '" + definition.InternalName + "' is deleted");

        try
        {
            Transaction transaction = null;
            if (Transact)
            {
                transaction = GlobalChangeProcess ? manager.StartGlobalTransaction(p0, definition.DisplayName)
                                                  : manager.StartTransaction(p0, definition.DisplayName);
            }

            bool succeeded = true;
            try
            {
                OnExecute?.Invoke(p0, new NameValueMap(), ref succeeded);
            }
            catch
            {
                transaction?.Abort();
                throw;
            }

            if (transaction != null)
            {
                if (!succeeded)
                {
                    transaction.Abort();
                }
                else
                {
                    transaction.MergeWithPrevious = MergeWithPrevious;
                    transaction.End();
                }
            }
            // The host's Execute fails (throws) when the handler reports failure.
            if (!succeeded)
                throw new InvalidOperationException("change '" + definition.InternalName + "' failed");
        }
        finally
        {
            OnTerminate?.Invoke();
        }
    }
}

/// <summary>
/// A point that GoToCheckPoint rolls back to: the length of the undo list, the open transactions,
/// and the attribute sets of the documents open at the time.
/// </summary>
public partial class CheckPoint
{
    internal CheckPoint(int committedCount, int openCount, List<KeyValuePair<Document, object>> snapshots)
    {
        CommittedCount = committedCount;
        OpenCount = openCount;
        Snapshots = snapshots;
    }

    internal int CommittedCount { get; }
    internal int OpenCount { get; }
    internal List<KeyValuePair<Document, object>> Snapshots { get; }
}

/// <summary>
/// A unit of change of one document (or of every open document for a global one). It records the
/// documents' attribute sets when it starts and when it is committed.
/// </summary>
public partial class Transaction
{
    internal enum State { Open, Committed, Aborted, Merged }

    private readonly TransactionManager manager;
    private bool mergeWithPrevious;

    internal Transaction(TransactionManager manager, string displayName, IEnumerable<Document> documents)
    {
        this.manager = manager;
        DisplayName = displayName;
        foreach (Document document in documents)
            TakeBefore(document);
    }

    public string DisplayName { get; }
    internal State Status { get; set; }
    /// <summary>Each document's state (DocumentState) when the transaction started, in the order first touched.</summary>
    internal List<KeyValuePair<Document, object>> Before { get; } = new List<KeyValuePair<Document, object>>();
    /// <summary>Each document's state (DocumentState) when the transaction was committed.</summary>
    internal List<KeyValuePair<Document, object>> After { get; } = new List<KeyValuePair<Document, object>>();

    /// <summary>
    /// Set on an open transaction, it merges into the previous committed one when it ends; set on the
    /// last committed one, it merges now. The stand-in refuses (throws) when there is nothing to merge
    /// with or a check point lies between them; a transaction merged into an open outer one ignores it.
    /// </summary>
    public bool MergeWithPrevious
    {
        get { return mergeWithPrevious; }
        set
        {
            if (!value)
            {
                if (Status == State.Open)
                    mergeWithPrevious = false;
                return;
            }
            switch (Status)
            {
                case State.Open:
                    mergeWithPrevious = true;
                    break;
                case State.Committed:
                    manager.MergeIntoPrevious(this);
                    mergeWithPrevious = true;
                    break;
                case State.Merged:
                    break;
                default:
                    throw new InvalidOperationException("transaction '" + DisplayName + "' was aborted");
            }
        }
    }

    public void Abort()
    {
        manager.Abort(this);
    }

    public void End()
    {
        manager.End(this);
    }

    internal IEnumerable<Document> Documents
    {
        get
        {
            foreach (KeyValuePair<Document, object> entry in Before)
                yield return entry.Key;
        }
    }

    internal bool Covers(Document document) => Before.Exists(e => ReferenceEquals(e.Key, document));

    internal void TakeBefore(Document document)
    {
        if (document?.AttributeSets == null || Covers(document))
            return;
        Before.Add(new KeyValuePair<Document, object>(document, DocumentState.Take(document)));
    }

    internal void TakeAfter()
    {
        After.Clear();
        foreach (KeyValuePair<Document, object> entry in Before)
            After.Add(new KeyValuePair<Document, object>(entry.Key, DocumentState.Take(entry.Key)));
    }

    internal void RestoreBefore()
    {
        for (int i = Before.Count - 1; i >= 0; i--)
            DocumentState.Restore(Before[i].Value);
    }

    internal void RestoreAfter()
    {
        foreach (KeyValuePair<Document, object> entry in After)
            DocumentState.Restore(entry.Value);
    }
}

/// <summary>
/// The host's undo list: transactions started and ended by add-ins, undone and redone by the user
/// (host actions Undo and Redo).
/// </summary>
public partial class TransactionManager
{
    private readonly Application application;
    private readonly List<Transaction> open = new List<Transaction>();
    private readonly List<Transaction> committed;
    private readonly List<Transaction> undone = new List<Transaction>();
    private readonly List<CheckPoint> checkPoints = new List<CheckPoint>();

    public TransactionManager(Application application)
    {
        this.application = application;
        TransactionEvents = new TransactionEvents();
        CommittedTransactions = new Transactions();
        committed = CommittedTransactions.Items;
    }

    public TransactionEvents TransactionEvents { get; }
    /// <summary>The undo list, oldest first.</summary>
    public Transactions CommittedTransactions { get; }

    public Transaction StartTransaction(_Document p0, string strName)
    {
        Document document = p0 ?? throw new ArgumentNullException(nameof(p0), "a transaction needs a document");
        return Start(strName, new[] { document });
    }

    /// <summary>A transaction over every open document.</summary>
    public Transaction StartGlobalTransaction(_Document p0, string strName)
    {
        return Start(strName, OpenDocuments(p0));
    }

    /// <summary>A transaction without a name, over the active document if there is one.</summary>
    public Transaction _StartUnidentifiedTransaction()
    {
        Document document = application.ActiveDocument;
        return Start(string.Empty, document != null ? new[] { document } : new Document[0]);
    }

    public CheckPoint SetCheckPoint()
    {
        List<KeyValuePair<Document, object>> snapshots = new List<KeyValuePair<Document, object>>();
        foreach (Document document in OpenDocuments(null))
        {
            if (document.AttributeSets != null)
                snapshots.Add(new KeyValuePair<Document, object>(document, DocumentState.Take(document)));
        }
        CheckPoint checkPoint = new CheckPoint(committed.Count, open.Count, snapshots);
        checkPoints.Add(checkPoint);
        return checkPoint;
    }

    /// <summary>
    /// Rolls back everything after the check point: aborts the transactions started since, drops
    /// the ones committed since, and puts the documents' attribute sets back as they were. Throws
    /// when the check point can no longer be reached (undone past it, or its outer transaction is gone).
    /// </summary>
    public void GoToCheckPoint(CheckPoint checkPoint)
    {
        if (checkPoint == null)
            throw new ArgumentNullException(nameof(checkPoint));
        if (!checkPoints.Contains(checkPoint) || committed.Count < checkPoint.CommittedCount || open.Count < checkPoint.OpenCount)
            throw new InvalidOperationException("the check point can no longer be reached");

        while (open.Count > checkPoint.OpenCount)
            Abort(open[open.Count - 1]);
        if (committed.Count > checkPoint.CommittedCount)
        {
            for (int i = committed.Count - 1; i >= checkPoint.CommittedCount; i--)
                committed[i].RestoreBefore();
            committed.RemoveRange(checkPoint.CommittedCount, committed.Count - checkPoint.CommittedCount);
            undone.Clear();
        }
        foreach (KeyValuePair<Document, object> entry in checkPoint.Snapshots)
            DocumentState.Restore(entry.Value);
        checkPoints.RemoveAll(c => c.CommittedCount > committed.Count);
    }

    /// <summary>
    /// Host action: the user's undo. Raises TransactionEvents.OnUndo before, puts the last committed
    /// transaction's documents back as they were before it, raises OnUndo after. False when there is
    /// nothing to undo.
    /// </summary>
    public bool Undo()
    {
        if (open.Count > 0)
            throw new InvalidOperationException("cannot undo while a transaction is open");
        if (committed.Count == 0)
            return false;

        Transaction transaction = committed[committed.Count - 1];
        TransactionEvents.RaiseUndo(transaction, EventTimingEnum.kBefore);
        committed.RemoveAt(committed.Count - 1);
        transaction.RestoreBefore();
        undone.Add(transaction);
        checkPoints.RemoveAll(c => c.CommittedCount > committed.Count);
        TransactionEvents.RaiseUndo(transaction, EventTimingEnum.kAfter);
        return true;
    }

    /// <summary>
    /// Host action: the user's redo. Raises TransactionEvents.OnRedo before, puts the last undone
    /// transaction's documents back as they were after it, raises OnRedo after. False when there is
    /// nothing to redo.
    /// </summary>
    public bool Redo()
    {
        if (open.Count > 0)
            throw new InvalidOperationException("cannot redo while a transaction is open");
        if (undone.Count == 0)
            return false;

        Transaction transaction = undone[undone.Count - 1];
        TransactionEvents.RaiseRedo(transaction, EventTimingEnum.kBefore);
        undone.RemoveAt(undone.Count - 1);
        transaction.RestoreAfter();
        committed.Add(transaction);
        TransactionEvents.RaiseRedo(transaction, EventTimingEnum.kAfter);
        return true;
    }

    /// <summary>The undo list, the redo list and the open transactions.</summary>
    public string Describe()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("Undo list (" + committed.Count + "):");
        for (int i = committed.Count - 1; i >= 0; i--)
            text.AppendLine("  " + Describe(committed[i]));
        text.AppendLine("Redo list (" + undone.Count + "):");
        for (int i = undone.Count - 1; i >= 0; i--)
            text.AppendLine("  " + Describe(undone[i]));
        text.AppendLine("Open transactions (" + open.Count + "):");
        for (int i = open.Count - 1; i >= 0; i--)
            text.AppendLine("  " + Describe(open[i]));
        return text.ToString();
    }

    private static string Describe(Transaction transaction)
    {
        List<string> names = new List<string>();
        foreach (Document document in transaction.Documents)
            names.Add(document.DisplayName ?? document.FullFileName ?? "(unnamed document)");
        string name = string.IsNullOrEmpty(transaction.DisplayName) ? "(unnamed)" : transaction.DisplayName;
        return "\"" + name + "\" [" + string.Join(", ", names) + "]";
    }

    /// <summary>The given document first, then every other open document.</summary>
    private List<Document> OpenDocuments(Document first)
    {
        List<Document> documents = new List<Document>();
        if (first != null)
            documents.Add(first);
        documents.AddRange(application.Documents.Items.Where(d => d != first));
        return documents;
    }

    private Transaction Start(string name, IEnumerable<Document> documents)
    {
        Transaction transaction = new Transaction(this, name, documents);
        open.Add(transaction);
        return transaction;
    }

    /// <summary>The innermost open transaction commits onto the undo list, or merges into the open outer one.</summary>
    internal void End(Transaction transaction)
    {
        RequireInnermost(transaction, "end");
        open.RemoveAt(open.Count - 1);

        if (open.Count > 0)
        {
            Transaction outer = open[open.Count - 1];
            foreach (KeyValuePair<Document, object> entry in transaction.Before)
            {
                if (!outer.Covers(entry.Key))
                    outer.Before.Add(entry);
            }
            transaction.Status = Transaction.State.Merged;
            return;
        }

        transaction.TakeAfter();
        transaction.Status = Transaction.State.Committed;
        committed.Add(transaction);
        undone.Clear();

        if (transaction.MergeWithPrevious)
        {
            try
            {
                MergeIntoPrevious(transaction);
            }
            catch (InvalidOperationException)
            {
                // Refused: the transaction stays a step of its own.
            }
        }
    }

    /// <summary>The innermost open transaction (and any opened inside it) is rolled back.</summary>
    internal void Abort(Transaction transaction)
    {
        int index = open.IndexOf(transaction);
        if (index < 0)
            throw new InvalidOperationException("transaction '" + transaction.DisplayName + "' is not open");
        for (int i = open.Count - 1; i >= index; i--)
        {
            open[i].RestoreBefore();
            open[i].Status = Transaction.State.Aborted;
            open.RemoveAt(i);
        }
        checkPoints.RemoveAll(c => c.OpenCount > open.Count);
    }

    /// <summary>The last committed transaction joins the one before it: one undo step for both.</summary>
    internal void MergeIntoPrevious(Transaction transaction)
    {
        int index = committed.Count - 1;
        if (index < 0 || !ReferenceEquals(committed[index], transaction))
            throw new InvalidOperationException("only the last committed transaction can merge with the previous one");
        if (index == 0)
            throw new InvalidOperationException("there is no previous transaction to merge with");
        if (checkPoints.Exists(c => c.CommittedCount == index))
            throw new InvalidOperationException("a check point lies between the transaction and the previous one");

        Transaction previous = committed[index - 1];
        foreach (KeyValuePair<Document, object> entry in transaction.Before)
        {
            if (!previous.Covers(entry.Key))
                previous.Before.Add(entry);
        }
        foreach (KeyValuePair<Document, object> entry in transaction.After)
        {
            int at = previous.After.FindIndex(e => ReferenceEquals(e.Key, entry.Key));
            if (at >= 0)
                previous.After[at] = entry;
            else
                previous.After.Add(entry);
        }
        committed.RemoveAt(index);
        transaction.Status = Transaction.State.Merged;
    }

    private void RequireInnermost(Transaction transaction, string action)
    {
        if (open.Count == 0 || !ReferenceEquals(open[open.Count - 1], transaction))
        {
            string why = open.Contains(transaction) ? "an inner transaction is still open" : "it is not open";
            throw new InvalidOperationException("cannot " + action + " transaction '" + transaction.DisplayName + "': " + why);
        }
    }

}

/// <summary>The committed transactions (the undo list), 1-based, oldest first.</summary>
public partial class Transactions : HostCollection<Transaction>
{
    internal Transactions() { }
}

/// <summary>
/// What a transaction records of a document: its attribute sets, and the add-ins' browser nodes and client
/// graphics, which the host transacts as well (an undo takes back a node or graphics made in the step).
/// </summary>
internal static class DocumentState
{
    internal static object Take(Document document)
    {
        List<Action> restore = new List<Action>();
        object attributes = document.AttributeSets.Snapshot();
        restore.Add(() => document.AttributeSets.Restore(attributes));
        document.BrowserPanes?.Snapshot(restore);
        document.Graphics?.Snapshot(restore);
        return restore;
    }

    internal static void Restore(object state)
    {
        foreach (Action restore in (List<Action>)state)
            restore();
    }
}
}
