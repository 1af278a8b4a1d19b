using System;
using Inventor;
using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler
{
    /// <summary>
    /// Transaction evts
    /// </summary>
    public class CaTransactionEvts : IDisposable
    {
        private Application application;

        private TransactionEvents transactionEvts;
        private bool isEnvBeforeUndo;
        private bool isEnvBeforeRedo;

        public CaTransactionEvts(Application application)
        {
            this.application = application;
            transactionEvts = application.TransactionManager.TransactionEvents;
            transactionEvts.OnUndo += OnUndo;
            transactionEvts.OnRedo += OnRedo;
        }

        public void Dispose()
        {
            if (transactionEvts == null)
                return;
            transactionEvts.OnUndo -= OnUndo;
            transactionEvts.OnRedo -= OnRedo;
            transactionEvts = null;
        }

        #region Undo Evt
        //Upon Undo, we need to see if we leave the Ca Environment to update the model.
        private void OnUndo(Transaction transactionObject, NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
        {
            // Undo fires twice, before and after; the before call only records state for the after
            // call to compare.
            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                // Keep track of whether we are in an Infrastructure Modeler environment BEFORE the undo (we may exit into a non-Infrastructure environment as a result of the undo).
                isEnvBeforeUndo = IsCaEnvironment();

            }
            else if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                // Determine if the undo result causes us to exit out of an Infrastructure Modeler environment (or enter one).
                if (isEnvBeforeUndo == true || IsCaEnvironment() == true)
                {
                    OnTransactionUndoRedo();
                }

            }
            // Always left unhandled so the undo itself still proceeds normally.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
        #endregion

        #region Redo Evt
        //Upon Redo, we need to see if we leave the Ca Environment to update the model.
        private void OnRedo(Transaction transactionObject, NameValueMap context, EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
        {
            if (beforeOrAfter == EventTimingEnum.kBefore)
            {
                // Keep track of whether we are in an Infrastructure Modeler environment BEFORE the redo (we may exit into a non-Infrastructure environment as a result of the redo).
                isEnvBeforeRedo = IsCaEnvironment();

            }
            else if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                // Determine if the redo result causes us to exit out of an Infrastructure Modeler environment (or enter one).
                if (isEnvBeforeRedo == true || IsCaEnvironment() == true)
                {
                    OnTransactionUndoRedo();
                }
            }
            handlingCode = HandlingCodeEnum.kEventNotHandled;
        }
        #endregion

        #region Undo/Redo Evt
        /// <summary>
        /// Handles sync of the environment after undo or redo
        /// </summary>
        private void OnTransactionUndoRedo()
        {
            //Using sync environment, we may exit the current environment if the transaction was supposed to exit it and vice versa.
            // Sync environment using whether we are in an Infrastructure Modeler environment after the undo/redo.
            CaAddInModelerGlobals.CaEnvironment.SyncEnvironment(IsCaEnvironment());
        }
        #endregion

        #region Is Ca Environment
        //Check to see if the Ca environment is ACTUALLY active.
        private bool IsCaEnvironment(Inventor.Environment env = null)
        {
            bool pStatus = false;

            // With no environment given, the currently active UI environment is checked.
            if (env is null)
            {
                env = application.UserInterfaceManager.ActiveEnvironment;
            }
            if (env != null)
            {
                // Ordinal, case-sensitive match on the internal name; a null active environment
                // counts as not the environment.
                pStatus = string.Equals(env.InternalName, CaModelerConstants.EnvironmentName, StringComparison.Ordinal);
            }
            return pStatus;
        }
        #endregion
    }
}
