namespace UtilitiesPartModeler.Processor
{
  /// <summary>
  /// Numbering starts at 1, so a field left at its default of 0 matches no named member and must be
  /// checked for when read.
  /// </summary>
  public enum CaTransactionType
  {

    CaTransactionNormal = 1, // All data is added as parent feature is altered (steps beneath original point in tree are unaffected)
                             // Modifying an old feature afterwards can freeze or cause errors when trying to propagate the changes 
    CaTransactionGlobal = 2, // All data is added as parent feature is altered and steps beneath original point are deleted. 
                             // Safe to do after modifying an old model, but deletes later tree entries.  

    CaTransactionUnidentified = 3, // Previous versions do not save verison information. Some errors may occur when adding new Transaction data to old files.
                                   // This Should not be used.
  };
}
