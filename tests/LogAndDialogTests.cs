/*
 * Drives the WinForms log window and several settings dialogs in process. OnSta runs each scenario
 * on a fresh STA thread and rethrows its exception; Every polls through a message-loop timer, so a
 * test acts on a form only once the form is visible or has reached a given state. RunInLogWindow
 * joins the two: a timer finds the LogView opened for one Runnable, copies its list box lines when
 * it closes, and can run a callback after the task ends. Settings tests first point UtilSmall at a
 * fresh temp data directory, then check what the dialogs save there and what the next run does
 * with it; some also touch the current user's registry and the application folder and undo that in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CyteBex;
using DataStudio;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The log window and the library dialogs. Windows run on an STA thread of
    /// their own; a dialog is driven by a timer of its own message loop.
    /// </summary>
    public class LogAndDialogTests
    {
        /// <summary>
        /// A minimal Runnable whose work is the Body delegate; Success decides whether
        /// FinishSuccessSet is called, which drives the window's close-on-success path.
        /// </summary>
        private class DemoTask : Runnable
        {
            public Action<TaskInfo> Body;
            public bool Success;

            public override void MainProcess(object[] parameters, out object result)
            {
                // m_ti is the running task's TaskInfo, so every log call in Body lands in the open
                // log window.
                Body(m_ti);
                if (Success)
                    FinishSuccessSet();
                result = null;
            }
        }

        private static string DataDirSet()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cltest_b_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Sets a static field, so every later settings read and write in the process uses this
            // folder; each test calls this first so it never sees files left by an earlier test.
            UtilSmall._applicationDataDirectory = dir;
            return dir;
        }

        private static void OnSta(Action a)
        {
            Exception err = null;
            // The exception is caught on the UI thread, where an unhandled one would end the
            // process, and rethrown on the caller's thread after Join.
            var t = new Thread(() => { try { a(); } catch (Exception ex) { err = ex; } });
            // WinForms windows and dialogs need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // A hung dialog fails the test after a minute instead of blocking it.
            Assert.True(t.Join(60000), "the UI thread did not end");
            if (err != null)
                throw new Exception("UI thread failed", err);
        }

        /// <summary>Calls act every 50 ms on this thread's message loop until it returns true.</summary>
        private static System.Windows.Forms.Timer Every(Func<bool> act)
        {
            // A WinForms timer ticks on the thread that runs the message loop, so act may touch
            // forms directly, but it ticks only while a loop such as ShowDialog or DoEvents is
            // pumping.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (o, e) => { if (act()) timer.Stop(); };
            timer.Start();
            return timer;
        }

        private static DialogResult ShowAndDo(Form f, Action act)
        {
            // The dialog's own modal loop drives the timer; act waits for Visible so it never runs
            // before the dialog is on screen, and ShowDialog returns once act has closed it.
            Every(() => { if (!f.Visible) return false; act(); return true; });
            return f.ShowDialog();
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches nested controls as well; Single fails if the name is missing or appears
            // twice.
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Runs the task in the log window; returns the lines shown when it closed.</summary>
        private static List<string> RunInLogWindow(Runnable task, bool closeAutoOnSuccess, Action<LogView> whileOpen = null)
        {
            List<string> lines = null;
            OnSta(() =>
            {
                Every(() =>
                {
                    // RunStandartOnGui below blocks in the window's loop, which keeps this timer
                    // ticking until the LogView for this very task appears.
                    var lv = Application.OpenForms.OfType<LogView>().FirstOrDefault(f => f.RunnableProcess == task);
                    if (lv == null) return false;
                    // The lines are copied on FormClosed while the list box still exists, because
                    // the caller reads them after the window is gone.
                    lv.FormClosed += (o, e) => lines = lv._logControl.listBoxLog.Items.Cast<string>().ToList();
                    // The caption is set when the task starts; the task has ended once _activeTaskInfo is cleared.
                    if (whileOpen != null)
                        Every(() => { if (lv.Text == "Log" || lv._logControl._activeTaskInfo != null) return false; whileOpen(lv); return true; });
                    return true;
                });
                // Shown as a dialog, so this call returns only once the window closes; with
                // closeAutoOnSuccess a successful run closes it without help.
                task.RunStandartOnGui(LogViewMode.TaskBundle, false, closeAutoOnSuccess);
            });
            return lines;
        }

        [Fact]
        public void LogWindow_RunsTask_ShowsLinesProgressStatus_AndClosesOnSuccess()
        {
            DataDirSet();
            string status = null;
            int percent = -1;
            var task = new DemoTask
            {
                Success = true,
                Body = ti => { ti.AddLogInfo("step one"); ti.AddLogProduct(new Product(), "added"); ti.StatusTextSet("half way"); }
            };
            // The task succeeds and the window closes itself, so no callback is needed.
            var lines = RunInLogWindow(task, true);

            Assert.Contains("step one", lines);
            // A product line starts with its label in brackets.
            Assert.Contains(lines, l => l.StartsWith("[added] "));
            Assert.Contains(lines, l => l.Contains("[DemoTask] finished"));

            // Reused Runnable (as SimpleWrapper does): the second run starts again; a failed one leaves the window open.
            task.Success = false;
            task.Body = ti => ti.AddLogError("second run failed");
            // A failed run leaves the window open, so the callback reads the status and progress
            // bar and then closes it.
            lines = RunInLogWindow(task, true, lv =>
            {
                status = lv._logControl.labelStatus.Text;
                percent = lv._logControl.progressBar.Value;
                lv.Close();
            });
            Assert.Contains("[Error] second run failed", lines);
            Assert.StartsWith("Finished", status);
            // Even after a failed run the status begins with "Finished" and progress reads 100.
            Assert.Equal(100, percent);

            // Not as a dialog: the window is shown and the call returns while the task runs.
            var release = new ManualResetEvent(false);
            bool waitedInVain = false;
            task.Success = true;
            // Body blocks until release is set, for at most 5 s; a timeout sets waitedInVain,
            // which would mean the call below did not return before the task ended.
            task.Body = ti => waitedInVain |= !release.WaitOne(5000);
            OnSta(() =>
            {
                // With dialog: false the call returns while Body is still blocked.
                task.RunStandartOnGui(LogViewMode.TaskBundle, false, true, dialog: false);
                var lv = Application.OpenForms.OfType<LogView>().Single(f => f.RunnableProcess == task);
                Assert.True(lv.Visible);
                release.Set();
                // No modal loop runs here, so DoEvents pumps messages, for at most 20 s, until the
                // window disposes itself after the successful run.
                for (var sw = Stopwatch.StartNew(); !lv.IsDisposed && sw.ElapsedMilliseconds < 20000; Thread.Sleep(10))
                    Application.DoEvents();
                Assert.True(lv.IsDisposed, "the log window did not close on success");
            });
            Assert.False(waitedInVain, "the call waited for the task");
        }

        [Fact]
        public void EventLogSettings_SavedOnOk_LoadedBack_AndHonouredByTheNextRun()
        {
            string dir = DataDirSet();
            string marker = Path.Combine(dir, "extra_app_ran");
            string script = Path.Combine(dir, "extra.sh");
            // A shell script that only touches the marker is the extra program for auto stop;
            // chmod makes it executable, so this test needs sh and chmod on the system.
            File.WriteAllText(script, "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x '" + script + "'").WaitForExit();

            OnSta(() =>
            {
                var dlg = new EventLogSettingsDlg();
                dlg.checkBoxLogUiEnable.Checked = true;
                Find<CheckBox>(dlg, "productShowOnlyCheck").Checked = true;
                dlg.checkBoxPauseOnError.Checked = true;
                dlg.numericUpDownPauseOnErrorSeconds.Value = 1;
                dlg.checkBoxAutoLogStop.Checked = true;
                dlg.numericUpDownAutoLogRange.Value = 3;
                dlg.checkBoxRunExtraAppOnAutoStop.Checked = true;
                dlg.textBoxRunExtraAppOnAutoStop.Text = script;
                // Clicking the accept button must close the dialog with OK and save every value
                // set above.
                Assert.Equal(DialogResult.OK, ShowAndDo(dlg, () => ((Button)dlg.AcceptButton).PerformClick()));
            });
            var loaded = new LogViewSettings();
            // A new LogViewSettings instance loads from the redirected data directory, showing the
            // values were written there.
            loaded.Load();
            Assert.True(loaded.ProductsShowOnly && loaded.DelayAfterErrorsEnabled && loaded.AutoLogStop && loaded.ExtraAppOnAutoStopEnable);
            Assert.Equal(1, loaded.DelayAfterErrorsSeconds);
            Assert.Equal(3, loaded.AutoLogRange);
            Assert.Equal(script, loaded.ExtraAppOnAutoStopPath);

            // Auto stop after 3 errors within a minute: 2 errors and 100 other lines run to the end.
            TimeSpan delay = TimeSpan.Zero;
            // Body reads errors when it runs, so the second run with errors = 3 reuses the same
            // task object.
            int loops = 0, errors = 2;
            bool stopped = false;
            var task = new DemoTask
            {
                Body = ti =>
                {
                    ti.AddLogProduct(new Product(), "p1");
                    var sw = Stopwatch.StartNew();
                    ti.AddLogError("boom");
                    // After an error, CanContinue should pause for the configured 1 s; delay
                    // measures that pause.
                    ti.CanContinue();
                    delay = sw.Elapsed;
                    // The loop stops early only if CanContinue turns false; with 1 error in a
                    // range of 3 it should run all 100 lines.
                    for (loops = 0; loops < 100 && ti.CanContinue(); loops++)
                        ti.AddLogInfo("line " + loops);
                    // Adds errors - 1 more errors: with 2, one more gives 2 in all, below the
                    // range of 3; with 3, two more give 3, which should trip the auto stop.
                    for (int i = 1; i < errors; i++)
                        ti.AddLogError("boom " + i);
                    stopped = !ti.CanContinue();
                }
            };
            var lines = RunInLogWindow(task, false, lv => lv.Close());

            // 900 ms leaves some slack below the 1 s pause.
            Assert.True(delay.TotalMilliseconds >= 900, "no pause after the error: " + delay);
            Assert.Equal(100, loops);
            Assert.False(stopped);
            Assert.False(File.Exists(marker));
            // With ProductsShowOnly on, the list keeps only the product line; the info and error
            // lines are not shown.
            Assert.Single(lines);
            Assert.StartsWith("[p1] ", lines[0]);

            errors = 3;
            RunInLogWindow(task, false, lv => lv.Close());
            Assert.True(stopped);
            // The extra program is started without waiting, so the marker is polled for up to 5 s.
            for (int i = 0; i < 50 && !File.Exists(marker); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(marker), "the extra program did not run on the auto stop");
        }

        [Fact]
        public void EventLogSettings_NegativeRangeKeepsDesignerDefaults_CancelSavesNothing()
        {
            string dir = DataDirSet();
            string cfg = Path.Combine(dir, "LogView.config");
            // The keys are in alphabetical order. The assertions show that AutoLogStop, which
            // comes before the negative range, is applied, while the range and the keys after it
            // keep the dialog's designer values.
            string stored = "AutoLogStop=True\r\nAutoLogRange=-5\r\nBeepOnErrorsEnabled=True\r\nLogEnabled=True\r\n";
            File.WriteAllText(cfg, stored);
            var errors = new List<string>();

            OnSta(() =>
            {
                // Any error box shown while the dialog is constructed has its text recorded and is
                // closed; the callback never returns true, so the timer is stopped by hand right
                // after construction.
                var closer = Every(() =>
                {
                    // InvokeRequired skips boxes owned by another thread, which this thread may
                    // not touch.
                    foreach (var box in Application.OpenForms.OfType<MsgBoxErrorDlg>().Where(b => !b.InvokeRequired).ToList())
                    {
                        errors.Add(box.textBox.Text);
                        box.Close();
                    }
                    return false;
                });
                var dlg = new EventLogSettingsDlg();
                closer.Stop();
                Assert.True(dlg.checkBoxAutoLogStop.Checked);
                Assert.False(dlg.checkBoxBeepOnError.Checked);
                Assert.False(dlg.checkBoxLogUiEnable.Checked);
                Assert.Equal(0, dlg.numericUpDownAutoLogRange.Value);

                dlg.checkBoxBeepOnError.Checked = true;
                Assert.Equal(DialogResult.Cancel, ShowAndDo(dlg, () => ((Button)dlg.CancelButton).PerformClick()));
            });
            Assert.Single(errors);
            // Cancel must leave the config file exactly as written, the negative range included.
            Assert.Equal(stored, File.ReadAllText(cfg));
        }

        [Fact]
        public void UserParameters_SavedOnOk_ReadByParserName_AndShownOnNextOpening()
        {
            DataDirSet();
            const string project = "www.shop-b.test";
            OnSta(() =>
            {
                var dlg = new UserParametersDlg(project);
                // Grid values are given before showing; the OK click saves them together with the
                // dialog's own settings.
                dlg.ParametersShowInGrid(new Dictionary<string, string> { { "Login", "bob" } });
                Assert.Equal(DialogResult.OK, ShowAndDo(dlg, () =>
                {
                    dlg.numericUpDownDelay.Value = 500;
                    dlg.checkBoxProxy.Checked = true;
                    dlg.checkBoxSpecificCountOfProduct.Checked = true;
                    dlg.numericUpDownCountProductsInCategory.Value = 25;
                    ((Button)dlg.AcceptButton).PerformClick();
                }));
            });

            // The SYS_ keys store the dialog's own settings as strings next to the grid
            // parameters.
            var pars = UtilSmall.UserParametersFromFileByParserNameGet("shop-b.test");
            Assert.Equal("bob", pars["Login"]);
            Assert.Equal("500", pars[UserParametersDlg.SYS_DELAY]);
            Assert.Equal("True", pars[UserParametersDlg.SYS_PROXY_USE]);

            OnSta(() =>
            {
                var dlg = new UserParametersDlg(project);
                // The default Login given here is overridden by the saved "bob", as ParametersGet
                // shows.
                dlg.ParametersShowInGrid(new Dictionary<string, string> { { "Login", "default" } });
                ShowAndDo(dlg, () =>
                {
                    Assert.Equal(500, dlg.numericUpDownDelay.Value);
                    Assert.True(dlg.checkBoxProxy.Checked);
                    Assert.True(dlg.checkBoxSpecificCountOfProduct.Checked);
                    Assert.Equal(25, dlg.numericUpDownCountProductsInCategory.Value);
                    Assert.Equal("bob", dlg.ParametersGet()["Login"]);
                    ((Button)dlg.AcceptButton).PerformClick();
                });
            });
        }

        [Fact]
        public void UserData_CopiedOnceInTheLogWindow_NeverOverwritten_DontShowAgainPerSku()
        {
            string dir = DataDirSet();
            // A unique sku gives a settings file name and a registry value that no other run uses.
            string sku = "test_" + Guid.NewGuid().ToString("N");
            string oldDir = Path.Combine(Application.StartupPath, "SiteSearchPlugins");
            string oldParams = Path.Combine(Application.StartupPath, "UserParameters_" + sku + ".settings");
            // Old user data sits beside the executable; the folder must not exist beforehand,
            // because the finally block deletes it.
            Assert.False(Directory.Exists(oldDir));
            Directory.CreateDirectory(Path.Combine(oldDir, "sub"));
            File.WriteAllText(Path.Combine(oldDir, "sub", "a.txt"), "old");
            File.WriteAllText(oldParams, "old");
            // A file of the same name already in the data directory checks that copying never
            // overwrites it.
            File.WriteAllText(Path.Combine(dir, Path.GetFileName(oldParams)), "mine");
            int asked = 0;
            try
            {
                OnSta(() =>
                {
                    // Answers the confirmation form by ticking its only check box and pressing
                    // Yes; asked counts how often the form appeared.
                    Every(() =>
                    {
                        var f = Application.OpenForms.OfType<ConfirmMovingUserDataForm>().FirstOrDefault(c => !c.InvokeRequired);
                        if (f == null) return false;
                        asked++;
                        f.Controls.OfType<CheckBox>().Single().Checked = true;
                        f.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.Yes).PerformClick();
                        return true;
                    });
                    UtilSmall.ReplaceUserDataToAppData(sku);
                    // The source changes after the first copy and the call is repeated, to check
                    // that the copy happens once and the form is not shown again for this sku.
                    File.WriteAllText(Path.Combine(oldDir, "sub", "a.txt"), "newer");
                    UtilSmall.ReplaceUserDataToAppData(sku);
                });

                Assert.Equal(1, asked);
                Assert.Equal("old", File.ReadAllText(Path.Combine(dir, "SiteSearchPlugins", "sub", "a.txt")));
                Assert.Equal("mine", File.ReadAllText(Path.Combine(dir, Path.GetFileName(oldParams))));
                // NeedCopyFile is false once the data has been copied.
                Assert.False(new ReplaceUserDataToAppDataDlg().NeedCopyFile());
                // The don't-show choice is stored per sku, so another sku would still be asked.
                Assert.False(new ConfirmMovingUserDataForm(sku).NeedShowMsg);
                Assert.True(new ConfirmMovingUserDataForm(sku + "_other").NeedShowMsg);
            }
            finally
            {
                Directory.Delete(oldDir, true);
                File.Delete(oldParams);
                // Removes the per-sku registry value left by the ticked box; passing false means a
                // missing value raises no error.
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\catalogvendor.example\CatalogLoader\OtherSettings", true))
                    key?.DeleteValue("show_msg_replace_user_data_" + sku, false);
            }
        }

        [Fact]
        public void Language_StoredOnSet_KeptOnCancel_AppliedToThread_AndPicksBrandInfo()
        {
            string dir = DataDirSet();
            // UTexts is a shared instance, so the original culture name is restored in finally.
            var u = UTexts.InstanceGet();
            string original = u.CultureName;
            try
            {
                OnSta(() =>
                {
                    var dlg = new CultureLanguageChangeDlg();
                    var combo = Find<ComboBox>(dlg, "comboBoxLanguages");
                    Assert.Equal(new[] { "Default", "English", "Russian" }, combo.Items.Cast<string>());
                    // buttonLanguageSet stores the chosen language at once, as ru.
                    ShowAndDo(dlg, () => { combo.SelectedItem = "Russian"; Find<Button>(dlg, "buttonLanguageSet").PerformClick(); });
                    Assert.Equal("ru", u.CultureName);

                    dlg = new CultureLanguageChangeDlg();
                    combo = Find<ComboBox>(dlg, "comboBoxLanguages");
                    Assert.Equal("Russian", combo.SelectedItem);
                    // buttonClose discards the new selection, so the culture stays ru.
                    ShowAndDo(dlg, () => { combo.SelectedItem = "English"; Find<Button>(dlg, "buttonClose").PerformClick(); });
                    Assert.Equal("ru", u.CultureName);

                    // Passing null applies the stored culture, ru, to the current thread's UI
                    // culture.
                    CultureLanguage.CultureLanguageSet(null);
                    Assert.Equal("ru", Thread.CurrentThread.CurrentUICulture.Name);
                });
                // The culture name is also kept in the current user's registry.
                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\catalogvendor.example\CatalogLoader"))
                    Assert.Equal("ru", key.GetValue("CultureName"));

                // BrandInfo.Init picks up the strings file carrying the current culture's suffix,
                // ru, from the data directory.
                File.WriteAllText(Path.Combine(dir, "BrandInfo_ru.strings"), "Phone=+7 000\r\n");
                var brand = new BrandInfo();
                brand.Init();
                Assert.Equal("+7 000", brand.Phone);
            }
            finally
            {
                u.CultureName = original;
            }
        }

        [Fact]
        public void LicenceNotice_OkOnlyWhileTheBoxIsTicked()
        {
            OnSta(() =>
            {
                var dlg = new ActivateNotificationDlg();
                var ok = Find<Button>(dlg, "buttonOk");
                var box = Find<CheckBox>(dlg, "checkBoxLic");
                // OK follows the licence box both ways: disabled, enabled when ticked, disabled
                // again when cleared.
                Assert.False(ok.Enabled);
                box.Checked = true;
                Assert.True(ok.Enabled);
                box.Checked = false;
                Assert.False(ok.Enabled);
                // The dialog is never shown, so it is disposed by hand.
                dlg.Dispose();
            });
        }
    }
}
