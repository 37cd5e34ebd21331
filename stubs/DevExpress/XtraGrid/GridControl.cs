// Stand-in for the DevExpress GridControl: a DataGridView that its main view fills with the rows
// of DataSource.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private object dataSource;
        private BaseView mainView;

        public GridControl()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            MultiSelect = false;
        }

        /// <summary>A list of objects; the main view shows one row per object.</summary>
        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                (MainView as GridView)?.LoadRows();
            }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null)
                    value.GridControl = this;
            }
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public bool UseEmbeddedNavigator { get; set; }

        /// <summary>The record navigator's settings; the stand-in draws no navigator.</summary>
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            (MainView as GridView)?.CheckFocusedRow();
        }
    }

    public class ControlNavigator
    {
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
    }

    public class NavigatorButtons
    {
        public NavigatorButton Append { get; } = new NavigatorButton();

        public NavigatorButton CancelEdit { get; } = new NavigatorButton();

        public NavigatorButton Edit { get; } = new NavigatorButton();

        public NavigatorButton EndEdit { get; } = new NavigatorButton();

        public NavigatorButton Remove { get; } = new NavigatorButton();
    }

    public class NavigatorButton
    {
        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;
    }
}
