/*
 * Keeps the task log in the Log string instead of a file, stamping each line with HH:mm:ss.
 */
using System;
using System.Diagnostics;

namespace CyteBex
{
	public class TaskInfoInMemory: TaskInfo
	{
		public string Log = "";

		public override void WriteToFolder(string str)
		{
			var line = DateTime.Now.ToString("HH:mm:ss") + " - " + str + "\r\n";
			Debug.Print(line);

			Log += line;
		}
	}
}
