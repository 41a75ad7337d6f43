/*
 * Event delegate that takes its arguments first and the sender second.
 */
namespace ObraTec.MVVMPatterns
{
    public delegate void CommonEventHdler(CommonEventHdlerEventArgs e, object Sender);
}
