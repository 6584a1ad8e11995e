/*
 * Switches the UI language of a WinForms application and re-applies localized resources to a form
 * that is already on screen. SupportLanguagesNameToCodeGet supplies the display-name-to-code map
 * for a picker. CultureLanguageSet sets the thread cultures from an explicit code or from the
 * CultureName held by the UTexts singleton. LocalizeForm rebuilds a live form from its own
 * resource set by passing the control tree to SetToolTips, SetListControls and SetPropertyControls
 * in turn. Each looks up keys in the designer pattern "name.Property" or "$this.Property" and
 * leaves a value unchanged when no resource is found.
 */
namespace CyteBex
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;

    using CyteBex.ResourcesCulture.CultureLanguageResources;

    #endregion

    /// <summary>The culture language.</summary>
    public class CultureLanguage
    {
        #region Static Fields

        /// <summary>The english.</summary>
        public static string English = "en";

        /// <summary>The russian.</summary>
        public static string Russian = "ru";

        /// <summary>The default.</summary>
        public static string Default = "en";

        #endregion

        #region Public Methods and Operators

        /// <summary>The supported languages name to code get.</summary>
        /// <returns>The <see cref="Dictionary" />.</returns>
        public static Dictionary<string, string> SupportLanguagesNameToCodeGet()
        {
            // Keys are the localized display names shown to the user, and the Default entry maps
            // to the same "en" code as English. The initializer calls Add, so if two display names
            // resolve to the same text the call throws ArgumentException.
            return new Dictionary<string, string>
                       {
                           { CultureLanguageResource.Default, Default },
                           { CultureLanguageResource.English, English },
                           { CultureLanguageResource.Russian, Russian }
                       };
        }

        /// <summary>The culture language set.</summary>
        /// <param name="culture">The culture.</param>
        public static void CultureLanguageSet(string culture = null)
        {
            string currentCulture;
            // An explicit code wins; a null or empty argument falls back to the CultureName stored
            // on the UTexts singleton.
            if (!string.IsNullOrEmpty(culture))
            {
                currentCulture = culture;
            }
            else
            {
                currentCulture = UTexts.InstanceGet().CultureName;
            }

            // GetCultureInfo throws for an unknown culture name.
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(currentCulture);
            // Both cultures are set on the calling thread only: CurrentUICulture drives resource
            // lookup and CurrentCulture drives number and date formatting.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(currentCulture);
        }

        /// <summary>The localize form.</summary>
        /// <param name="control">The control.</param>
        public static void LocalizeForm(Control control)
        {
            var cultureName = UTexts.InstanceGet().CultureName;
            // Falls back to the application's current culture when UTexts holds no name. Unlike
            // CultureLanguageSet, this constructs a new CultureInfo rather than asking for the
            // cached one.
            var culture = !string.IsNullOrEmpty(cultureName) ? new CultureInfo(cultureName) : new CultureInfo(Application.CurrentCulture.Name);
            // Only the UI culture is changed here; CurrentCulture keeps its previous value.
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            Type type = control.GetType();
            // Resources are looked up by the control's runtime type, so a derived form reads its
            // own resource set rather than its base class's.
            var res = new ResourceManager(type);

            // Tooltips are refreshed only when the form keeps a ToolTip in one of its fields.
            var toolTip = GetToolTip(control);
            if (toolTip != null)
            {
                SetToolTips(toolTip, control, res, culture);
            }

            SetListControls(control, res, culture);

            // Properties are applied last, and SetPropertyControls builds its own ResourceManager
            // for the same type.
            SetPropertyControls(control, culture);
        }

        /// <summary>The set property controls.</summary>
        /// <param name="control">The control.</param>
        /// <param name="cultureInfo">The cultureInfo.</param>
        private static void SetPropertyControls(Control control, CultureInfo cultureInfo)
        {
            // Only these four property names are re-read; other localized values such as fonts
            // keep their current values.
            string[] props = { "Text", "Location", "Size", "Image" };
            Type type = control.GetType();
            var res = new ResourceManager(type);

            foreach (var p in props)
            {
                // DeclaredOnly restricts the search to fields declared on the runtime type itself,
                // so controls held in base-class fields are not touched.
                FieldInfo[] infos = type.GetFields(
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance);
                foreach (FieldInfo info in infos)
                {
                    var pi = info.FieldType.GetProperty(p);
                    if (pi == null)
                    {
                        continue;
                    }

                    // The key follows the designer naming: for a Button field named buttonClose
                    // and the property Text, the key is "buttonClose.Text". A missing key returns
                    // null, and the field keeps its current value.
                    var obj = res.GetObject(string.Format("{0}.{1}", info.Name, pi.Name), cultureInfo);
                    if (obj == null)
                    {
                        continue;
                    }

                    // A field that is declared but not yet assigned holds null and is skipped.
                    var objValue = info.GetValue(control);
                    if (objValue != null)
                    {
                        pi.SetValue(objValue, obj, null);
                    }
                }

                // After the fields, the same property on the form itself is read from a key such
                // as "$this.Text". The continue statements below skip only this step, not the next
                // property name.
                var ownProperty = type.GetProperty(p);
                if (ownProperty == null)
                {
                    continue;
                }

                var ownValue = res.GetObject("$this." + ownProperty.Name, cultureInfo);
                if (ownValue == null)
                {
                    continue;
                }

                ownProperty.SetValue(control, ownValue, null);
            }
        }

        /// <summary>The set list controls.</summary>
        /// <param name="ctrl">The ctrl.</param>
        /// <param name="res">The res.</param>
        /// <param name="cultureInfo">The cultureInfo.</param>
        private static void SetListControls(Control ctrl, ResourceManager res, CultureInfo cultureInfo)
        {
            // ComboBox and ListBox are handled the same way: the item count is kept and each item
            // is replaced by a resource string.
            if (ctrl is ComboBox)
            {
                if ((ctrl as ComboBox).Items.Count > 0)
                {
                    // The selected index is saved because Clear resets it, and it is restored
                    // after the rebuild.
                    int idx = (ctrl as ComboBox).SelectedIndex;
                    // For a combo named comboX with three items, the keys read are "comboX.Items",
                    // "comboX.Items1" and "comboX.Items2".
                    string key = ctrl.Name + ".Items";
                    var obj = res.GetString(key, cultureInfo);
                    // If the first key is missing, the existing items are left as they are.
                    if (obj != null)
                    {
                        var count = (ctrl as ComboBox).Items.Count;
                        (ctrl as ComboBox).Items.Clear();

                        (ctrl as ComboBox).Items.Add(obj);
                        for (int i = 1; i < count; i++)
                        {
                            (ctrl as ComboBox).Items.Add(res.GetString(key + i, cultureInfo));
                        }
                    }

                    (ctrl as ComboBox).SelectedIndex = idx;
                }
            }
            else if (ctrl is ListBox)
            {
                // This is the same rebuild as the ComboBox branch, with the keys built from the
                // ListBox's own name.
                if ((ctrl as ListBox).Items.Count > 0)
                {
                    int idx = (ctrl as ListBox).SelectedIndex;
                    string key = ctrl.Name + ".Items";
                    var obj = res.GetString(key, cultureInfo);
                    if (obj != null)
                    {
                        var count = (ctrl as ListBox).Items.Count;
                        (ctrl as ListBox).Items.Clear();

                        (ctrl as ListBox).Items.Add(obj);
                        for (int i = 1; i < count; i++)
                        {
                            (ctrl as ListBox).Items.Add(res.GetString(key + i, cultureInfo));
                        }
                    }

                    (ctrl as ListBox).SelectedIndex = idx;
                }
            }
            else if (ctrl is DataGridView)
            {
                var grid = ctrl as DataGridView;
                // Only grids named "dataGridView" or "dataGridViewClpFiles" are changed. In each,
                // button cells get a localized caption chosen by column index, and their column
                // gets a width from resources. The width is set again for every row, and the width
                // resource must parse as an integer or int.Parse throws FormatException.
                foreach (DataGridViewRow row in grid.Rows)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        if (cell is DataGridViewButtonCell)
                        {
                            var buttonCell = cell as DataGridViewButtonCell;
                            if (grid.Name.Equals("dataGridView"))
                            {
                                buttonCell.OwningColumn.Width = int.Parse(
                                  ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.ButtonCellWidth);
                                if (buttonCell.ColumnIndex == 4)
                                {
                                    buttonCell.Value = ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.ParserBuy;
                                }
                                else if (buttonCell.ColumnIndex == 6)
                                {
                                    buttonCell.Value = ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.ParserRun;
                                }
                                else if (buttonCell.ColumnIndex == 5)
                                {
                                    buttonCell.Value = ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.ParserDescription;
                                }
                            }
                            else if (grid.Name.Equals("dataGridViewClpFiles"))
                            {
                                buttonCell.OwningColumn.Width = int.Parse(
                                    ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.ButtonCellClpFilesWidth);
                                if (buttonCell.ColumnIndex == 2)
                                {
                                    buttonCell.Value = ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.OpenClp;
                                }
                                else if (buttonCell.ColumnIndex == 3)
                                {
                                    buttonCell.Value = ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.ExportClp;
                                }
                                else if (buttonCell.ColumnIndex == 4)
                                {
                                    buttonCell.Value = ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource.DownloadImagesFromClp;
                                }
                                else if (buttonCell.ColumnIndex == 5)
                                {
                                    // Column 5 of the file grid gets a fixed width of 27, which
                                    // overrides the resource width set just above.
                                    buttonCell.OwningColumn.Width = 27;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Any other control is treated as a container and searched recursively; the
                // children of a ComboBox, ListBox or grid are not visited.
                foreach (Control c in ctrl.Controls)
                {
                    SetListControls(c, res, cultureInfo);
                }
            }
        }

        /// <summary>The set tool tips.</summary>
        /// <param name="toolTip">The toolTip.</param>
        /// <param name="ctrl">The ctrl.</param>
        /// <param name="res">The res.</param>
        /// <param name="cultureInfo">The cultureInfo.</param>
        private static void SetToolTips(ToolTip toolTip, Control ctrl, ResourceManager res, CultureInfo cultureInfo)
        {
            // The key is the control name plus ".ToolTip". The root control is checked first, then
            // every descendant. A found value is cast to string, so the resource must hold text.
            object obj = res.GetObject(ctrl.Name + ".ToolTip", cultureInfo);
            if (obj != null)
            {
                toolTip.SetToolTip(ctrl, (string)obj);
            }

            foreach (Control c in ctrl.Controls)
            {
                SetToolTips(toolTip, c, res, cultureInfo);
            }
        }

        /// <summary>The get tool tip.</summary>
        /// <param name="control">The control.</param>
        /// <returns>The <see cref="ToolTip" />.</returns>
        private static ToolTip GetToolTip(Control control)
        {
            // Scans the public and non-public instance fields of the control's type and returns
            // the first one holding a ToolTip. Returns null when no field holds one or when all
            // such fields are unassigned.
            FieldInfo[] infos =
                control.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo info in infos)
            {
                var toolTip = info.GetValue(control) as ToolTip;
                if (toolTip != null)
                {
                    return toolTip;
                }
            }

            return null;
        }

        #endregion
    }
}
