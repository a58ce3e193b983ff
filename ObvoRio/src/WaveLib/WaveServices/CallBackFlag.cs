/*
 * Win32 multimedia callback-type values, where the callback argument's meaning is chosen by the
 * type bits.
 */
namespace WaveLib.WaveServices
{
    public enum CallBackFlag
    {
        /// <summary>
        /// ANDing a flag word with this mask isolates the type, e.g. 0x00030000 gives
        /// CALLBACK_FUNCTION.
        /// </summary>
        CALLBACK_TYPEMASK = 0x00070000, /* callback type mask */
        CALLBACK_NULL = 0x00000000, /* no callback */
        CALLBACK_WINDOW = 0x00010000, /* dwCallback is a HWND */
        CALLBACK_TASK = 0x00020000, /* dwCallback is a HTASK */
        CALLBACK_FUNCTION = 0x00030000, /* dwCallback is a FARPROC */
        /// <summary>
        /// Shares 0x00020000 with CALLBACK_TASK, so the two names can't be told apart at runtime.
        /// </summary>
        CALLBACK_THREAD = (CALLBACK_TASK),/* thread ID replaces 16 bit task */
        CALLBACK_EVENT = 0x00050000, /* dwCallback is an EVENT Handle */
    }
}
