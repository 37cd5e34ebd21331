using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace Syrenor.Lib.Winforms {
    /// <summary>
    /// Keeps grid layouts per form and view as files in the user's application data folder: the
    /// default layout (the designer's) and the user's own.
    /// </summary>
    public static class XtraGridHelper {
        /// <summary>
        /// Restores the saved layout, if there is one.
        /// </summary>
        public static void LoadGridLayout(string formName, GridView view, bool isDefault) {
            var fileName = GetLayoutFilename(formName, view, isDefault);
            if (File.Exists(fileName))
                view.RestoreLayoutFromXml(fileName);
        }

        public static void SaveGridLayout(string formName, GridView view, bool isDefault) {
            var fileName = GetLayoutFilename(formName, view, isDefault);
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            view.SaveLayoutToXml(fileName);
        }

        /// <summary>
        /// Deletes the user's layout; the default one stays.
        /// </summary>
        public static void DeleteGridLayout(string formName, GridView view) {
            File.Delete(GetLayoutFilename(formName, view, false));
        }

        /// <summary>
        /// Whether the user has saved a layout of his own.
        /// </summary>
        public static bool HasGridLayout(string formName, GridView view) {
            return File.Exists(GetLayoutFilename(formName, view, false));
        }

        private static string GetLayoutFilename(string formName, GridView view, bool isDefault) {
            var name = formName + "." + (view.Name ?? "View") + (isDefault ? ".default" : string.Empty) + ".xml";
            return Path.Combine(Application.LocalUserAppDataPath, "Layouts", name);
        }
    }
}
