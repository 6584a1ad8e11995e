using System;
using MySql.Data.MySqlClient;

namespace CyteBex
{
	/// <summary>
	/// Adds the requests a task used to its order (order_requests, whose requests_limit the
	/// ordering side sets; NULL is no limit) and to the task itself (task_requests) in the MySQL
	/// database of ExternalInfoSqlConnectionString. The tables are created on first use.
	/// </summary>
	public class TaskInfoSetExternalOrder
	{
		private readonly int _processId;
		private readonly int _orderId;
		private readonly string _sqlConnectionString;
		private bool _tablesChecked;

		public TaskInfoSetExternalOrder(int processId, int orderId, string sqlConnectionString, TaskInfo ti)
		{
			_processId = processId;
			_orderId = orderId;
			_sqlConnectionString = sqlConnectionString;
		}

		/// <summary>
		/// Returns true when the order has now used more requests than its limit.
		/// </summary>
		public bool OrderRequestsUsedUpdate(int requestsUsed)
		{
			var exceeded = Execute("INSERT INTO order_requests (order_id, requests_used) VALUES (@order_id, @used) "
				+ "ON DUPLICATE KEY UPDATE requests_used = requests_used + @used; "
				+ "SELECT requests_used > requests_limit FROM order_requests WHERE order_id = @order_id", requestsUsed);
			return Convert.ToInt64(exceeded is DBNull ? 0 : exceeded) == 1;
		}

		public void TasksRequestsUsedUpdate(int requestsUsed)
		{
			Execute("INSERT INTO task_requests (process_id, order_id, requests_used) VALUES (@process_id, @order_id, @used) "
				+ "ON DUPLICATE KEY UPDATE order_id = @order_id, requests_used = requests_used + @used", requestsUsed);
		}

		private object Execute(string sql, int requestsUsed)
		{
			using (var connection = new MySqlConnection(_sqlConnectionString))
			{
				connection.Open();
				if (!_tablesChecked)
				{
					new MySqlCommand("CREATE TABLE IF NOT EXISTS order_requests (order_id INT NOT NULL PRIMARY KEY, "
						+ "requests_limit INT NULL, requests_used INT NOT NULL DEFAULT 0); "
						+ "CREATE TABLE IF NOT EXISTS task_requests (process_id INT NOT NULL PRIMARY KEY, "
						+ "order_id INT NOT NULL, requests_used INT NOT NULL DEFAULT 0)", connection).ExecuteNonQuery();
					_tablesChecked = true;
				}
				var command = new MySqlCommand(sql, connection);
				command.Parameters.AddWithValue("@process_id", _processId);
				command.Parameters.AddWithValue("@order_id", _orderId);
				command.Parameters.AddWithValue("@used", requestsUsed);
				return command.ExecuteScalar();
			}
		}
	}
}
