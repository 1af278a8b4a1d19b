/*
 * A single callback for reacting when a closable dialog closes.
 */
namespace UtilitiesPartModeler.Processor.Command
{
  public interface IClosableDialogEventsHandler
  {
    void OnClose();
  };
}
