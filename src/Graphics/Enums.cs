/*
 * Names geometric inference kinds, only circle besides unknown, and five dimension fields; just
 * the field enum is marked serializable.
 */
using System;

namespace UtilitiesPartModeler.Graphics
{
  public enum CaGeometricInferenceType
  {
    GeometricInferenceUnknown,
    GeometricInferenceCircle,
  }

  [Serializable]
  public enum CaGeometricInferenceFieldType
  {
    GeometricInferenceFieldLength,
    GeometricInferenceFieldWidth,
    GeometricInferenceFieldHeight,
    GeometricInferenceFieldRadius,
    GeometricInferenceFieldDiameter
  }
}
