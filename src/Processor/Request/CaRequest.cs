/*
 * Base for the connector requests, built on Inventor change definitions and change processors. A
 * request is registered on one change definition and listens for its replay. Each Execute and each
 * replay creates a fresh change processor. That processor's execute event runs the subclass's
 * OnCommit with browser change events suspended, and its terminate event unhooks and drops the
 * processor. RequestContext carries the input that OnCommit reads and is cleared when a replayed
 * run ends.
 */
using System;
using Inventor;
using AdiCtInventorCommon.Globals;
using UtilitiesPartModeler.UI;

namespace UtilitiesPartModeler.Processor.Request
{
    /// <summary>
    /// Suspends the document browser's change events for as long as a using block lasts, and
    /// resumes them on Dispose.
    /// </summary>
    sealed class CaBrowserOnChangeSuspender : IDisposable
    {
        /// <summary>
        /// Null when the environment has no browser for the document, in which case the constructor
        /// and Dispose both do nothing.
        /// </summary>
        CaBrowser browser;
        public CaBrowserOnChangeSuspender(Document document)
        {
            CaEnvironment environment = CaAddInModelerGlobals.CaEnvironment;
            browser = environment.GetBrowser(document);
            if (browser != null)
            {
                browser.SuspendOnChangeEvents(enable: true);
            }
        }

        public void Dispose()
        {
            if (browser != null)
            {
                browser.SuspendOnChangeEvents(enable: false);
            }
        }
    }

    public abstract class CaRequest : IDisposable
    {
        #region Members
        /// <summary>
        /// Created once in the constructor and kept in fields, so the same objects that were
        /// subscribed are the ones unsubscribed.
        /// </summary>
        ChangeDefinitionSink_OnReplayEventHandler onReplayDelegate;
        ChangeProcessorSink_OnExecuteEventHandler onExecuteDelegate;
        ChangeProcessorSink_OnTerminateEventHandler onTerminateDelegate;

        private ChangeDefinition changeDef = null;
        private ChangeProcessor changeProcessor = null;

        /// <summary>
        /// Set by OnReplay and read by OnTerminate, so only a replayed run clears RequestContext.
        /// </summary>
        private bool isReplay = false;
        /// <summary>
        /// Copied to the processor's Transact flag on every Execute; true by default.
        /// </summary>
        private bool isTransact = true;
        #endregion

        protected CaRequest()
        {
            onReplayDelegate = new ChangeDefinitionSink_OnReplayEventHandler(OnReplay);
            onExecuteDelegate = new ChangeProcessorSink_OnExecuteEventHandler(OnExecute);
            onTerminateDelegate = new ChangeProcessorSink_OnTerminateEventHandler(OnTerminate);
        }

        #region Functions
        public abstract string GetInternalName();
        public abstract string GetCommandName();
        protected abstract bool OnCommit(Document document, bool secondCall = false);
        #endregion

        #region IDisposable members
        public void Dispose()
        {
            UnRegister();
        }
        #endregion

        #region Properties
        public bool IsTransact
        {
            get { return isTransact; }
            set { isTransact = value; }
        }

        public object RequestContext
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Must be called before Execute or a replay, because InitChangeProcessor reads changeDef.
        /// Only the replay handler is attached here; processor handlers are attached for each run.
        /// </summary>
        public void Register(ChangeDefinition changeDef)
        {
            this.changeDef = changeDef;

            this.changeDef.OnReplay += this.onReplayDelegate;
        }

        public void UnRegister()
        {
            if (changeDef != null)
            {
                changeDef.OnReplay -= this.onReplayDelegate;
                // After deletion the request cannot run again until Register is called once more.
                changeDef.Delete();
                changeDef = null;
            }

            DeinitChangeProcessor();
        }

        /// <summary>
        /// Returns false on any exception, including when no change definition is registered.
        /// Merging is requested only when at least one transaction has already been committed, so a
        /// first action with no history stays separate even when merging is asked for.
        /// </summary>
        public bool Execute(Document document, bool bGlobalChangeProc = false, bool bMergeWithPrevious = false)
        {
            bool bSucceeded = true;
            try
            {
                InitChangeProcessor();

                if (bGlobalChangeProc)
                    changeProcessor.GlobalChangeProcess = true;

                if (bMergeWithPrevious)
                {
                    TransactionManager transMgr = CaAddInGlobals.Application.TransactionManager;
                    if (transMgr.CommittedTransactions.Count > 0)
                        changeProcessor.MergeWithPrevious = true;
                }

                changeProcessor.Transact = IsTransact;

                changeProcessor.Execute(document as _Document);
            }
            catch (Exception)
            {
                bSucceeded = false;
            }

            return bSucceeded;
        }

        #endregion

        #region Events
        /// <summary>
        /// Hands Inventor a new processor wired to this request's handlers and marks the run as a
        /// replay.
        /// </summary>
        protected virtual void OnReplay(NameValueMap context, out ChangeProcessor resultProcessor)
        {
            InitChangeProcessor();
            resultProcessor = changeProcessor;

            isReplay = true;
        }

        /// <summary>
        /// The using block resumes browser events even if OnCommit throws, and OnCommit's result
        /// becomes the processor's success flag.
        /// </summary>
        protected virtual void OnExecute(_Document document, NameValueMap context, ref bool succeeded)
        {
            using (CaBrowserOnChangeSuspender caBrowserOnChangeSuspender = new CaBrowserOnChangeSuspender(document))
            {
                succeeded = OnCommit(document, false);
            }
        }

        /// <summary>
        /// Dropping the processor after each run means every Execute or replay starts with a fresh
        /// one from InitChangeProcessor.
        /// </summary>
        protected virtual void OnTerminate()
        {
            DeinitChangeProcessor();

            if (isReplay)
            {
                this.RequestContext = null;
                isReplay = false;
            }
        }
        #endregion

        #region Help
        private void InitChangeProcessor()
        {
            this.changeProcessor = this.changeDef.CreateChangeProcessor();
            this.changeProcessor.OnExecute += this.onExecuteDelegate;
            this.changeProcessor.OnTerminate += this.onTerminateDelegate;
        }

        private void DeinitChangeProcessor()
        {
            if (changeProcessor != null)
            {
                changeProcessor.OnExecute -= this.onExecuteDelegate;
                changeProcessor.OnTerminate -= this.onTerminateDelegate;

                changeProcessor = null;
            }
        }
        #endregion
    }
}
