/*
 * Stand-in for the disc playback engine's foundation library (COM type library NMCoFoundationLib),
 * which is not available. Only what parts 003 and 004 call: the read-only string list the engine
 * hands out (menu lists) and the event queue through which the engine delivers its signal strings.
 */
namespace NMCoFoundationLib
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Guid("8E44BCCF-D754-4920-8916-46261DE7ECBB")]
    public interface INMCFConstStringList
    {
        int GetCount();

        string GetItem(int index);
    }

    /// <summary>
    /// Receives the engine's events: the signal string (NMPC.Signal.*) and an optional parameter.
    /// The client implements it and hands it to INMPCSetupEventQueue.SetupEventQueue.
    /// </summary>
    [Guid("0F42B322-7C3B-4C76-8B88-024E5B9F1C09")]
    public interface INMCFEventQueue
    {
        void PushEvent(string eventId, object eventParam);
    }

    /// <summary>A fixed list of strings, as the engine returns it.</summary>
    [ComVisible(true)]
    public class NMCFConstStringListClass : INMCFConstStringList
    {
        private readonly List<string> items;

        public NMCFConstStringListClass(IEnumerable<string> items)
        {
            this.items = new List<string>(items);
        }

        public int GetCount()
        {
            return this.items.Count;
        }

        public string GetItem(int index)
        {
            if (index < 0 || index >= this.items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return this.items[index];
        }
    }
}
