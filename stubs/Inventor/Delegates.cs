// Stand-in for the CAD host's API (namespace Inventor): the event handler types the add-in subscribes with.
namespace Inventor
{
    public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap context);
    public delegate void ChangeDefinitionSink_OnReplayEventHandler(NameValueMap context, out ChangeProcessor resultProcessor);
    public delegate void ChangeProcessorSink_OnExecuteEventHandler(_Document document, NameValueMap context, ref bool succeeded);
    public delegate void ChangeProcessorSink_OnTerminateEventHandler();
}
