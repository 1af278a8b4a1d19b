/*
 * Callbacks from a connector dialog: starting and ending selection under Inventor selection
 * filters, apply or OK for a connector or material, cancel, and preview refresh.
 */
using AdiCtInventorCommon.Data;
using Inventor;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Common;
using System.Collections.Generic;

namespace UtilitiesPartModeler.Processor.Command
{

  public delegate void ConnectorCommand_OnIrregularFaceSelected();

  public interface IConnectorDialogEventsHandler
  {
    //初始选择
    void OnBeginSelection(IList<SelectionFilterEnum> filters, FaceShapeType fType = FaceShapeType.Undefined, bool isDirection = false);
    void OnEndSelection();

    void OnApply(CaConnector connector);
    void OnOK(CaConnector connector);

    void OnApply(CaMaterial material);
    void OnOK(CaMaterial material);
    void OnCancel();
    void OnUpdatePreview();
    /// <summary>
    /// Handlers use the parameterless delegate above, so no face details come with this event.
    /// </summary>
    event ConnectorCommand_OnIrregularFaceSelected OnIrregularFaceSelected;

  };

}
