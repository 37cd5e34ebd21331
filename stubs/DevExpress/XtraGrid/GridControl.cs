// Stand-in for the DevExpress GridControl: a DataGridView that its main view fills with the rows
// of DataSource; it makes the views registered by name and hands its keys to the main view's
// handler.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private object dataSource;
        private BaseView mainView;
        private InfoCollection availableViews;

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
                if (dataSource != null)
                    (value as GridView)?.LoadRows();
            }
        }

        /// <summary>The view that has the focus: the main view.</summary>
        public BaseView FocusedView => MainView;

        /// <summary>The views the grid can make by name (CreateView).</summary>
        protected InfoCollection AvailableViews
        {
            get
            {
                if (availableViews == null)
                {
                    availableViews = new InfoCollection();
                    RegisterAvailableViewsCore(availableViews);
                }
                return availableViews;
            }
        }

        /// <summary>Gives the grid its main view when it has none.</summary>
        public void ForceInitialize()
        {
            if (MainView == null)
                MainView = CreateDefaultView();
        }

        /// <summary>Makes the view registered under the name, with its view info and handler.</summary>
        public BaseView CreateView(string viewName)
        {
            BaseInfoRegistrator registrator = AvailableViews[viewName];
            BaseView view = registrator.CreateView(this);
            view.ViewInfo = registrator.CreateViewInfo(view);
            view.Handler = registrator.CreateHandler(view);
            ViewCollection.Add(view);
            return view;
        }

        protected virtual BaseView CreateDefaultView()
        {
            return new GridView(this);
        }

        protected virtual void RegisterAvailableViewsCore(InfoCollection collection)
        {
            collection.Add(new CardInfoRegistrator());
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            MainView?.Handler?.ProcessKeyDown(e);
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            (MainView as GridView)?.OnShowingEditor(e);
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            (MainView as GridView)?.OnShownEditor();
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            (MainView as GridView)?.StoreCellValue(e.RowIndex, e.ColumnIndex);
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

        /// <summary>Buttons of the form's own, told apart by their Tag.</summary>
        public Collection<NavigatorCustomButton> CustomButtons { get; } = new Collection<NavigatorCustomButton>();
    }

    public class NavigatorButton
    {
        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;
    }
}
