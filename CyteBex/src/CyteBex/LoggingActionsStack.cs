/*
 * Keeps an in-memory, numbered and timestamped record of recent user clicks, process lifecycle
 * events and error log messages, all through static methods over one lazily created instance.
 * UserActionProcessing turns a control and up to two of its ancestors into a path string,
 * RunnableProcessForActionLoggingAdd subscribes to a process's events, and a global handler
 * installed when the instance is created forwards error-cost log entries. Every source funnels
 * into ActionAdd, which drops an action equal to the one before it. UserActionsToString returns
 * the newest entries first, and Clear drops the list so the next access starts again at entry 1.
 */
using CatalogLoader;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyteBex
{
    public class LoggingActionsStack
    {
        /// <summary>
        /// Entries are stored already formatted as "N. [yyyy-MM-dd HH:mm:ss] action", oldest first.
        /// </summary>
        List<string> _userActionsList;

        [NonSerialized]
        private static LoggingActionsStack _instance;

        private static TaskInfo.LogAdded _logAddedHandler;

        #region singleton

        private LoggingActionsStack()
        {
            _userActionsList = new List<string>();
        }

        /// <summary>
        /// Called by ActionAdd and UserActionsToString, so the first of either after start or after
        /// Clear creates the instance and hooks the global log handler.
        /// </summary>
        private static LoggingActionsStack InstanceGet()
        {
            if (_instance == null)
            {
                // One handler at a time: the one of a cleared instance is removed.
                TaskInfo.OnLogAddedGlobal -= _logAddedHandler;
                TaskInfo.OnLogAddedGlobal += _logAddedHandler = (logEntry) =>
                    {
                        if (logEntry != null && logEntry.MessageCost == LogEntry.MessageCostEnum.Error)
                            ActionAdd(logEntry.Message);
                    };

                _instance = new LoggingActionsStack();
            }
            return _instance;
        }

        public static void Clear()
        {
            _instance = null;
        }
        #endregion

        /// <summary>
        /// Returns without subscribing anything if the process or its m_ti is null. Each call adds
        /// new handlers, but a second identical message is then dropped by ActionAdd's repeat
        /// check.
        /// </summary>
        public static void RunnableProcessForActionLoggingAdd(Runnable process)
        {
            if (process == null || process.m_ti == null) return;

            // The runtime type is used, so a derived process logs its own class name.
            var processType = process.GetType();

            process.OnStartMainProcess += () =>
                ActionAdd(string.Format("Process \"{0}\" is running..", processType.Name));

            process.OnTaskFinished += (object result) =>
                ActionAdd(string.Format("Process \"{0}\" was finished..", processType.Name));

            process.m_ti.OnStop += () =>
                ActionAdd(string.Format("Process \"{0}\" stops..", processType.Name));

            process.m_ti.OnPauseSet += () =>
                ActionAdd(string.Format("Process \"{0}\" paused..", processType.Name));

            process.m_ti.OnPauseUnSet += () =>
                ActionAdd(string.Format("Process \"{0}\" unpaused..", processType.Name));
        }

        /// <summary>
        /// Shared by every source, not only user clicks: clicking the same button twice in a row
        /// records it once.
        /// </summary>
        static string _previousUserAction = null;

        /// <summary>
        /// ControlNameGet returns a non-empty string on success, so the branch below is in practice
        /// chosen by how many ancestors exist; e.g. a button in a panel on a form gives "form(Text:
        /// …)-&gt;panel(Text: …)-&gt;button(Text: …)".
        /// </summary>
        public static void UserActionProcessing(Control control)
        {
            string controlName = ControlNameGet(control);

            string parentControlName = "";
            if (control.Parent != null)
            {
                parentControlName = ControlNameGet(control.Parent);
            }

            string grandParentControlName = "";
            if (control.Parent != null && control.Parent.Parent != null)
            {
                grandParentControlName = ControlNameGet(control.Parent.Parent);
            }

            string actionString = "";
            if (!string.IsNullOrEmpty(grandParentControlName))
            {
                actionString = string.Format("{0}->{1}->{2}", grandParentControlName, parentControlName, controlName);
            }
            else if (!string.IsNullOrEmpty(parentControlName))
            {
                actionString = string.Format("{0}->{1}", parentControlName, controlName);
            }
            else
            {
                actionString = controlName;
            }

            ActionAdd(actionString);
        }

        /// <summary>
        /// A drop-down menu is named by its last selected item, which also replaces the text; a
        /// grid by its current row; other controls by Name, then AccessibleName, then "Unknown".
        /// Any exception makes its message the whole result.
        /// </summary>
        private static string ControlNameGet(Control control)
        {
            try
            {
                string controlName = "";
                string controlText = control.Text;
                ToolStripDropDownMenu toolstripDropDownControl = control as ToolStripDropDownMenu;

                if (toolstripDropDownControl != null)
                {
                    foreach (var item in toolstripDropDownControl.Items)
                    {
                        ToolStripDropDownItem crItem = item as ToolStripDropDownItem;
                        // The loop does not stop, so with several selected items the last one
                        // wins; with none, the name stays empty and only the text is shown.
                        if (crItem != null && crItem.Selected)
                        {
                            controlName = crItem.Name;
                            controlText = crItem.Text;
                        }
                    }
                }
                else if (control is DataGridView)
                {
                    var dataGridViewControl = control as DataGridView;
                    // Rows with two or fewer cells leave the name empty. When the third cell shows
                    // "...", the first cell is used instead.
                    if (dataGridViewControl != null && dataGridViewControl.CurrentRow != null && dataGridViewControl.CurrentRow.Cells.Count > 2)
                    {
                        string cellValue = dataGridViewControl.CurrentRow.Cells[2].FormattedValue.ToString();
                        controlName = cellValue.Equals("...") ?
                            dataGridViewControl.CurrentRow.Cells[0].FormattedValue.ToString() :
                            cellValue;
                    }
                }
                else if (!string.IsNullOrEmpty(control.Name))
                {
                    controlName = control.Name;
                }
                else if (!string.IsNullOrEmpty(control.AccessibleName))
                {
                    controlName = control.AccessibleName;
                }
                else
                {
                    controlName = "Unknown";
                }

                return string.Format("{0}(Text: {1})", controlName, controlText);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        static void ActionAdd(string action)
        {
            if (string.Equals(_previousUserAction, action))
                return;

            List<string> userActionsList = InstanceGet()._userActionsList;

            // The number is the list count plus one, so after Clear the next entry is again "1.".
            string toAdd = string.Format("{0}. [{1}] {2}",
                userActionsList.Count + 1, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), action);

            userActionsList.Add(toAdd);
            _previousUserAction = action;
        }

        /// <summary>
        /// Works on a copy, so reversing does not reorder the stored list. With five entries and
        /// lastActionsCount 2 the result is entries 5 and 4, each ending in CRLF; zero or a
        /// negative count gives "".
        /// </summary>
        public static string UserActionsToString(int lastActionsCount)
        {
            string resultString = "";

            List<string> uActions = new List<string>(InstanceGet()._userActionsList);
            uActions.Reverse();

            int k = 0;
            foreach (string action in uActions)
            {
                k++;
                if (k > lastActionsCount)
                    break;

                resultString += string.Format("{0}\r\n", action);
            }

            return resultString;
        }
    }
}
