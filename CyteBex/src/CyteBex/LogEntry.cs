/*
 * Holds one log message with its creation time, severity level and section; ToString returns only
 * the message text.
 */
using System;

namespace CyteBex
{
	public class LogEntry
	{
		#region overrides

		public string Message;
		public override string ToString()
		{
			return Message;
		}
		#endregion

		public DateTime Time = DateTime.Now;
		public MessageCostEnum MessageCost = MessageCostEnum.Debug;
		public string Section = "";

		public enum MessageCostEnum
		{
			Trace
			, Debug
			, Info
			, Warning
			, Error
			, Fatal
		}
	}
}
