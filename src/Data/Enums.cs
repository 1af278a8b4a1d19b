/*
 * Serializable choices for a cover or grate's outline shape and kind.
 */
using System;

namespace UtilitiesPartModeler.Data
{
  [Serializable]
  public enum CoverGrateForm
  {
    Round,
    Rectangular,
    Square
  }
  [Serializable]
  public enum CoverGrateType
  {
    Cover,
    Grate,
    None
  }
}
