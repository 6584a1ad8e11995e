// Stands in for LateBindingApi, the late-bound COM wrappers of Excel and its VBA editor (VBIDE).
// Excel is a host program that is not rebuilt here: this plain stand-in holds only the members
// that ExcelImporter.CsvExportOld calls; it keeps the opened workbooks but runs no macro.
using System.Collections.Generic;

namespace LateBindingApi.Excel
{
    public class Application
    {
        public bool DisplayAlerts = true;
        public Workbooks Workbooks = new Workbooks();

        public object Run(object macro, params object[] args)
        {
            return null;
        }

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        readonly List<Workbook> _workbooks = new List<Workbook>();

        public Workbook Open(string fileName)
        {
            var workbook = new Workbook();
            _workbooks.Add(workbook);
            return workbook;
        }

        /// <summary>
        /// 1-based, as in Excel.
        /// </summary>
        public Workbook this[object index] { get { return _workbooks[(int)index - 1]; } }
    }

    public class Workbook
    {
        public VBIDE.VBProject VBProject = new VBIDE.VBProject();

        public void Close()
        {
        }
    }
}

namespace LateBindingApi.VBIDE
{
    public class VBProject
    {
        public VBComponents VBComponents = new VBComponents();
    }

    public class VBComponents
    {
        public VBComponent Add(Enums.Vbext_ComponentType componentType)
        {
            return new VBComponent();
        }
    }

    public class VBComponent
    {
        public string Name = "";
        public CodeModule CodeModule = new CodeModule();
    }

    public class CodeModule
    {
        public void InsertLines(int line, string code)
        {
        }
    }
}

namespace LateBindingApi.VBIDE.Enums
{
    public enum Vbext_ComponentType
    {
        vbext_ct_StdModule = 1,
    }
}
