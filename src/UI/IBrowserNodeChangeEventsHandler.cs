/*
 * Notifies when a connector browser node is added, updated or deleted, passing the node and
 * strNodeDefId.
 */
using Inventor;

namespace UtilitiesPartModeler.UI
{
  public interface IBrowserNodeChangeEventsHandler
  {
    void OnAddingConnectorNode(string strNodeDefId, BrowserNode node);
    void OnUpdatingConnectorNode(string strNodeDefId, BrowserNode node);
    void OnDeletingConnectorNode(string strNodeDefId, BrowserNode node);
  };
}
