/*
 * A single shared object that starts Inventor transactions and keeps them on its own stack, so
 * that ending or aborting acts on the newest one still open. On first access it also registers the
 * connector requests under this add-in's change definitions. It keeps those requests in a
 * dictionary keyed by internal name, which GetRequest reads and Dispose empties after disposing
 * each request. Callers are expected to pair each BeginTransaction with one EndTransaction or
 * AbortTransaction. Checkpoints go straight to the application's transaction manager and never
 * touch the stack.
 */
using System;
using System.Collections.Generic;

using Inventor;

using AdiCtInventorCommon.Globals;

namespace UtilitiesPartModeler.Processor
{
    public class CaTransactionManager : IDisposable
    {
        #region Members
        /// <summary>
        /// The single shared instance, created on the first read of Instance.
        /// </summary>
        private static CaTransactionManager instance = null;
        private static object instanceLock = new object();

        /// <summary>
        /// Transactions opened by BeginTransaction, newest on top; EndTransaction and
        /// AbortTransaction only act on the top, so nested transactions must be closed innermost
        /// first.
        /// </summary>
        private Stack<Transaction> stackTransactions = new Stack<Transaction>();

        /// <summary>
        /// Registered requests keyed by internal name; registering the same name again replaces the
        /// stored request.
        /// </summary>
        private Dictionary<string, Request.CaRequest> dicRequests = new Dictionary<string, Request.CaRequest>();
        #endregion

        #region Constructors
        private CaTransactionManager()
        {
        }

        public void Dispose()
        {
            // Each request's Dispose unregisters it from its change definition before the
            // dictionary is cleared.
            UnregisterAllRequests();
        }

        #endregion

        #region Properties
        public static CaTransactionManager Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two racing threads from both constructing it.
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            instance = new CaTransactionManager();
                            instance.RegisterAllRequests();
                        }
                    }
                }

                return instance;
            }
        }
        #endregion

        #region Transaction methods
        /// <summary>
        /// Without arguments this opens a normal transaction on the active document under the
        /// default name; the unidentified type ignores both document and name.
        /// </summary>
        public Transaction BeginTransaction(Document document = null,
                                            string strName = null,
                                            CaTransactionType type = CaTransactionType.CaTransactionNormal)
        {
            TransactionManager TransMan = CaAddInGlobals.Application.TransactionManager;
            
            if (null == document)
                document = CaAddInGlobals.Application.ActiveDocument;

            if (string.IsNullOrEmpty(strName))
                strName = AdiCtInventorCommon.Common.CaConstants.DefaultTransaction;

            Transaction trans = null;
            switch (type)
            {
                case CaTransactionType.CaTransactionNormal:
                    trans = TransMan.StartTransaction(document as _Document, strName);
                    break;
                case CaTransactionType.CaTransactionGlobal:
                    trans = TransMan.StartGlobalTransaction(document as _Document, strName);
                    break;
                case CaTransactionType.CaTransactionUnidentified:
                    trans = TransMan._StartUnidentifiedTransaction();
                    break;
            }

            // Pushed so that EndTransaction and AbortTransaction can find the transaction without
            // the caller passing it back.
            stackTransactions.Push(trans);

            return trans;
        }

        public CheckPoint SetCheckPoint()
        {
            return CaAddInGlobals.Application.TransactionManager.SetCheckPoint();
        }

        /// <summary>
        /// A null checkpoint does nothing, and any error raised while rolling back is swallowed, so
        /// the caller gets no sign that it failed.
        /// </summary>
        public void GoToCheckPoint(CheckPoint checkPoint = null)
        {
            if (checkPoint != null)
            {
                try
                {
                    CaAddInGlobals.Application.TransactionManager.GoToCheckPoint(checkPoint);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Does nothing when no transaction is open. The transaction is ended first and only then
        /// flagged to merge with the previous one; if setting that flag throws, the transaction
        /// stays separate.
        /// </summary>
        public void EndTransaction(bool bMergeWithPrevious = true)
        {
            if (stackTransactions.Count > 0)
            {
                Transaction transaction = stackTransactions.Peek();
                transaction.End();

                if (bMergeWithPrevious)
                {
                    try
                    {
                        transaction.MergeWithPrevious = true;
                    }
                    catch (Exception)
                    {
                    }
                }

                // Popped only after End returns; if End throws, the exception propagates and the
                // entry stays on the stack.
                stackTransactions.Pop();
            }
        }

        /// <summary>
        /// Aborts and removes the newest open transaction; does nothing on an empty stack.
        /// </summary>
        public void AbortTransaction()
        {
            if (stackTransactions.Count > 0)
            {
                Transaction transaction = stackTransactions.Peek();
                transaction.Abort();

                stackTransactions.Pop();
            }
        }
        #endregion

        #region Request methods
        /// <summary>
        /// Every registration is attempted even after an earlier one fails, and &amp;= makes the
        /// result true only if all five succeed; if the suppress request fails, the result is false
        /// but the other four are still registered.
        /// </summary>
        public bool RegisterAllRequests()
        {
            bool bSucceeded = true;

            Request.CaDeleteConnectorRequest deleteRequest = new Request.CaDeleteConnectorRequest();
            bSucceeded &= RegisterRequest(deleteRequest);

            Request.CaAddConnectorRequest addRequest = new Request.CaAddConnectorRequest();
            bSucceeded &= RegisterRequest(addRequest);

            Request.CaSuppressConnectorRequest suppressRequest = new Request.CaSuppressConnectorRequest();
            bSucceeded &= RegisterRequest(suppressRequest);

            Request.CaEditConnectorRequest editConnectorRequest = new Request.CaEditConnectorRequest();
            bSucceeded &= RegisterRequest(editConnectorRequest);

            Request.CaRenameConnectorRequest renameConnectorRequest = new Request.CaRenameConnectorRequest();
            bSucceeded &= RegisterRequest(renameConnectorRequest);

            return bSucceeded;
        }

        public void UnregisterAllRequests()
        {
            foreach (KeyValuePair<string, Request.CaRequest> request in dicRequests)
            {
                Request.CaRequest caRequest = request.Value;
                caRequest.Dispose();
            }

            dicRequests.Clear();
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public Request.CaRequest GetRequest(string strInternalName)
        {
            if (!dicRequests.ContainsKey(strInternalName))
                return null;

            return dicRequests[strInternalName];
        }
        #endregion

        #region Help
        /// <summary>
        /// Finds or creates the change definitions collection for this add-in's client ID, then
        /// finds or creates the definition named after the request's internal name, so registering
        /// again reuses existing definitions. The request is stored only when every step succeeds,
        /// and any exception yields false.
        /// </summary>
        private bool RegisterRequest(Request.CaRequest request)
        {
            bool bSucceeded = true;
            try
            {
                string clientID = CaAddInGlobals.ClientID;

                ChangeManager chgMgr = CaAddInGlobals.Application.ChangeManager;
                ChangeDefinitions chgDefs = null;
                foreach (ChangeDefinitions changeDef in chgMgr)
                {
                    // The ordinal, case-sensitive match does not break out of the loop, so if
                    // several collections match, the last one wins; the definition lookup below
                    // works the same way.
                    if (string.Equals(changeDef.ClientId, clientID, StringComparison.Ordinal))
                        chgDefs = changeDef;
                }
                if (chgDefs == null)
                    chgDefs = chgMgr.Add(clientID);

                string caInternalName = request.GetInternalName();
                ChangeDefinition changedef = null;
                foreach (ChangeDefinition def in chgDefs)
                {
                    if (string.Equals(def.InternalName, caInternalName, StringComparison.Ordinal))
                        changedef = def;
                }
                if (changedef == null)
                    changedef = chgDefs.Add(caInternalName, request.GetCommandName());

                request.Register(changedef);

                dicRequests[caInternalName] = request;
            }
            catch (Exception)
            {
                bSucceeded = false;
            }

            return bSucceeded;
        }
        #endregion
    }
}
