/*
 * Base list form with a reload-and-close ribbon; Dispose logs errors through its logger.
 */
using TormeRa.Core.Logging;

namespace TormeRa.Forms
{
  public partial class BaseListForm : ObservableForm
  {
    private static ILog Log = LogProvider.GetCurrentClassLogger();

    public BaseListForm()
    {
      InitializeComponent();
    }
  }
}
