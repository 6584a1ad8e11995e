/*
 * Entry point. Before any UI appears, CheckReg reports whether certain Office registry keys need
 * changing. If they do, the user is asked with OK or Cancel; on OK the keys are written and a
 * message reports success or failure. The main form starts whatever the outcome.
 */
using DataConvertor;
using System;
using System.Windows.Forms;



namespace ImportToCLP
{
    internal static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            var check = new CheckReg();
            if (check.RequireChangeOfficeKeys()) { 
                if (MessageBox.Show("Для корректной работы программы необходимо изменить ключи в реестре.", Application.ProductName,MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    if (check.SetNewOfficeKeys())
                    {
                        MessageBox.Show("Данные успешно изменены.", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Ошибка записи в реестр.\r\nПрограмма может работать не правильно.", Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                    }
                }
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Reached both when the registry check is declined and when writing the keys fails.
            Application.Run(new DataConvertor.MainForm());
        }
    }
}
