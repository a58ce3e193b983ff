/*
 * Event arguments that carry an array of folder strings in Folders.
 */
using System;

namespace ObvoRio.Helper
{
    public class StreamStringArgs : EventArgs
    {
        public string[] Folders
        {
            get;
            set;
        }
    }
}
