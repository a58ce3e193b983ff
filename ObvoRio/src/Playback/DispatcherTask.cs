/*
 * Pairs a queued WPF DispatcherOperation with the TaskKind it was queued for; both are fixed at
 * construction.
 */
using System.Windows.Threading;

namespace ObvoRio.Playback
{
  internal class DispatcherTask
  { 
    internal DispatcherTask(TaskKind taskKind, DispatcherOperation operation)
    {
      TaskKind = taskKind;
      Operation = operation;
    }
    
    internal TaskKind TaskKind { get; private set; }
    internal DispatcherOperation Operation { get; private set; }
  }
}
