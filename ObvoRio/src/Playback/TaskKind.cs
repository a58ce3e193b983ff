/*
 * The kind of a task queued to the playback thread; queued frame steps are dropped together when
 * frame stepping is cancelled.
 */
namespace ObvoRio.Playback
{
    internal enum TaskKind
    {
        FrameStepping,
    }
}
