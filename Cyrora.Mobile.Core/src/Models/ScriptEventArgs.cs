/*
 * Event data that passes a script string to the event's handlers.
 */
using System;

namespace Cyrora.Mobile.Core.Models
{
    public class ScriptEventArgs : EventArgs
    {
        public string Script { get; set; }
    }
}
