using System;
using MySql.Data.MySqlClient;

namespace CyteBex
{
	/// <summary>
	/// Writes a task's progress to the MySQL database of ExternalInfoSqlConnectionString: one row
	/// per process id in task_status, created on first use.
	/// </summary>
	public class TaskInfoSetExternalStatus
	{
		private readonly int _processId;
		private readonly string _sqlConnectionString;
		private readonly TaskInfo _ti;
		private bool _tableChecked;

		public TaskInfoSetExternalStatus(int processId, string sqlConnectionString, TaskInfo ti)
		{
			_processId = processId;
			_sqlConnectionString = sqlConnectionString;
			_ti = ti;
		}

		/// <summary>
		/// A database error is logged as a warning and never stops the task.
		/// </summary>
		public void SendInfoToDb(long percent, string text)
		{
			try
			{
				using (var connection = new MySqlConnection(_sqlConnectionString))
				{
					connection.Open();
					if (!_tableChecked)
					{
						new MySqlCommand("CREATE TABLE IF NOT EXISTS task_status (process_id INT NOT NULL PRIMARY KEY, "
							+ "percent BIGINT NOT NULL, status_text TEXT, updated DATETIME NOT NULL)", connection).ExecuteNonQuery();
						_tableChecked = true;
					}
					var command = new MySqlCommand("INSERT INTO task_status (process_id, percent, status_text, updated) "
						+ "VALUES (@process_id, @percent, @text, NOW()) ON DUPLICATE KEY UPDATE "
						+ "percent = @percent, status_text = @text, updated = NOW()", connection);
					command.Parameters.AddWithValue("@process_id", _processId);
					command.Parameters.AddWithValue("@percent", percent);
					command.Parameters.AddWithValue("@text", text);
					command.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				_ti.AddLogWarning(ex);
			}
		}
	}
}
