/*
 * The method signatures match Inventor's InteractionEvents, SelectEvents, MouseEvents and
 * TriadEvents handlers, so each Inventor event can be forwarded straight to one method. Where a
 * method has an out HandlingCodeEnum, the implementer reports through it whether it handled the
 * event, left it to Inventor, or cancelled it.
 */
using Inventor;

namespace UtilitiesPartModeler.Processor.Command
{

  //用户交互命令接口。应用程序级别的交互接口
  public interface IInteractiveCommand
  {
    /// <summary>
    /// Takes no context and returns nothing, unlike the Inventor callbacks below.
    /// </summary>
    void StopCommand();
    //交互动作


    //可将其作为内容帮助命令处理的回调
    void OnHelp(EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

    //获取选择预选模型图素的回调
    void OnPreSelect(object preSelectEntity, out bool doHighlight, ObjectCollection morePreSelectEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view);
    /// <summary>
    /// Fires as the cursor moves while the same entity stays preselected, giving the current model
    /// and view positions.
    /// </summary>
    void OnPreSelectMouseMove(object preSelectEntity, Point modelPosition, Point2d viewPosition, View view);
    /// <summary>
    /// Raised when preselection ends; it carries no entity, only the last cursor position.
    /// </summary>
    void OnStopPreSelect(Point modelPosition, Point2d viewPosition, View view);
    /// <summary>
    /// Receives only the entities added to the selection by this event.
    /// </summary>
    void OnSelect(ObjectsEnumerator justSelectedEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view);
    /// <summary>
    /// Counterpart of OnSelect, for entities removed from the selection.
    /// </summary>
    void OnUnSelect(ObjectsEnumerator unSelectedEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view);


    //回调以便在放置三重体时处理各种事件
    void OnMouseUp(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view);
    void OnMouseDown(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view);
    void OnMouseClick(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view);
    void OnMouseDoubleClick(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view);
    void OnMouseMove(MouseButtonEnum button, ShiftStateEnum shiftKeys, Point modelPosition, Point2d viewPosition, View view);
    /// <summary>
    /// Unlike the other mouse callbacks, it gets no model or view position, because the cursor has
    /// left the view.
    /// </summary>
    void OnMouseLeave(MouseButtonEnum button, ShiftStateEnum shiftKeys, View view);


    //回调以处理激活事件的重复回调
    //当激活命令时，从Inventor接收StartNonDocument方法参数中的相同NameValueMap object
    //若要创建三重体，则可以使用PlaceTriadContext对象，该对象既初始化三重体并启动三重体命令
    void OnActivate(NameValueMap context, out HandlingCodeEnum handlingCode);

    //三重体重新定位回调
    void OnEndMove(TriadSegmentEnum selectedTriadSegment, ShiftStateEnum shiftKeys, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    /// <summary>
    /// Fires repeatedly during a triad drag with the current coordinate system, between OnStartMove
    /// and OnEndMove.
    /// </summary>
    void OnMove(TriadSegmentEnum selectedTriadSegment, ShiftStateEnum shiftKeys, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    /// <summary>
    /// Closes a triad sequence; cancelled tells whether the move was abandoned, and the matrix
    /// holds the final frame.
    /// </summary>
    void OnEndSequence(bool cancelled, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    void OnStartSequence(Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    void OnMoveTriadOnlyToggle(bool moveTriadOnly, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);
    void OnStartMove(TriadSegmentEnum selectedTriadSegment, ShiftStateEnum shiftKeys, Matrix coordinateSystem, NameValueMap context, out HandlingCodeEnum handlingCode);
    //调用以执行终止时的任何操作
    void OnTerminate(bool cancelled, NameValueMap context, out HandlingCodeEnum handlingCode);

    //在三重体上选择一个段时的回调
    void OnSegmentSelectionChange(TriadSegmentEnum selectedTriadSegment, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode);

  }
}
