/*
 * NetworkEvent stores one timestamped log entry: a type, an address, a message and a description,
 * with missing text turned into empty strings. NetworkEventLog gathers these entries in memory
 * under a lock, so any thread can add one. Flush appends only the entries written since the
 * previous Flush to a single UTF-8 file, one tab-separated line per entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Quatevia.ePMSI.Network
{
    /// <summary>One entry of the network log, shown in the server's grid and balloon.</summary>
    public class NetworkEvent
    {
        private DateTime eventTime;
        private NetworkEventType eventType;
        private string eventAddress;
        private string eventMessage;
        private string eventDescription;

        public NetworkEvent(NetworkEventType _type, string _address, string _message, string _description)
        {
            // Local time taken when the event is built, not when it is flushed.
            this.eventTime = DateTime.Now;
            this.eventType = _type;
            // Nulls become empty strings, so ToString and Flush can use Length and Replace without
            // null checks.
            this.eventAddress = _address ?? string.Empty;
            this.eventMessage = _message ?? string.Empty;
            this.eventDescription = _description ?? string.Empty;
        }

        public DateTime EventTime { get { return this.eventTime; } }
        public string EventTimeHour { get { return this.eventTime.ToString("HH:mm:ss"); } }
        public NetworkEventType EventType { get { return this.eventType; } }
        public string EventAddress { get { return this.eventAddress; } }
        public string EventMessage { get { return this.eventMessage; } }
        public string EventDescription { get { return this.eventDescription; } }

        public override string ToString()
        {
            // Empty parts are left out. For example, ListenerClosed with no address, message
            // "Ecoute arrêtée" and no description gives "ListenerClosed : Ecoute arrêtée".
            StringBuilder sb = new StringBuilder();
            sb.Append(this.eventType.ToString());
            if (this.eventAddress.Length > 0)
                sb.Append(" ").Append(this.eventAddress);
            if (this.eventMessage.Length > 0)
                sb.Append(" : ").Append(this.eventMessage);
            if (this.eventDescription.Length > 0)
                sb.Append(Environment.NewLine).Append(this.eventDescription);
            return sb.ToString();
        }
    }

    /// <summary>
    /// The events of a run, kept in memory and written to one file by Flush; events may be added
    /// from several threads.
    /// </summary>
    public class NetworkEventLog
    {
        private string path;
        private List<NetworkEvent> events = new List<NetworkEvent>();
        /// <summary>
        /// Number of events already written; Flush resumes from this index.
        /// </summary>
        private int flushedCount;

        public NetworkEventLog(string _path)
        {
            this.path = _path;
        }

        public List<NetworkEvent> Events { get { return this.events; } }

        public void AddEvent(NetworkEvent _event)
        {
            lock (this.events)
                this.events.Add(_event);
        }

        /// <summary>Appends the events not yet written to the file, one tab-separated line each.</summary>
        public void Flush()
        {
            // Holding the events lock keeps AddEvent from adding during the write and keeps
            // flushedCount in step with the list.
            lock (this.events)
            {
                // Nothing new, so the directory and the file are not touched.
                if (this.flushedCount >= this.events.Count)
                    return;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(this.path)));
                StringBuilder sb = new StringBuilder();
                // For example, with 5 events and flushedCount 3, events 3 and 4 are written and
                // flushedCount ends at 5.
                for (; this.flushedCount < this.events.Count; this.flushedCount++)
                {
                    NetworkEvent e = this.events[this.flushedCount];
                    // Line breaks in the message and the description become spaces, so each event
                    // stays on one line of the file.
                    sb.AppendLine(string.Join("\t", e.EventTime.ToString("yyyy-MM-dd HH:mm:ss"), e.EventType.ToString(), e.EventAddress, e.EventMessage.Replace(Environment.NewLine, " "), e.EventDescription.Replace(Environment.NewLine, " ")));
                }
                File.AppendAllText(this.path, sb.ToString(), Encoding.UTF8);
            }
        }
    }
}
