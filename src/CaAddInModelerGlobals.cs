using System.Linq;

namespace UtilitiesPartModeler
{
    /// <summary>
    /// Holds references and constants pulled from other places within the library
    /// </summary>
    public static class CaAddInModelerGlobals
    {
        #region Top level global objects
        /// <summary>
        /// The primary environment for referencing Group global objects loaded by Inventor
        /// </summary>
        public static CaEnvironment CaEnvironment
        {
            // Each read returns the shared singleton, so every caller in the library sees the same
            // environment rather than a copy.
            get { return CaEnvironment.Instance; }
        }

        /// <summary>
        /// Monitors an interaction with the Inventor API and initializes/terminates transaction when not already under transaction
        /// </summary>
        public static Processor.CaTransactionManager CaTransactionManager
        {
            // Each read hands back the one shared transaction manager, so nested callers can tell
            // whether a transaction is already open.
            get { return Processor.CaTransactionManager.Instance; }
        }
        #endregion
    }
}
