// Stand-in for the host platform's MDI window and the widget contract: a Window with a settings
// menu and tabs, each tab holding one widget of the window's widget type.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Puzzle.Predefine.Exhibitor.DataModels;

namespace Puzzle.Predefine.Interfaces
{
    /// <summary>
    /// What the host calls on a widget.
    /// </summary>
    public interface IMasterWidget
    {
        IMdiWindow MdiWindow { get; }
        void SetMdiWindow(IMdiWindow mdiWindow);
        void SetNewTabParameter(IMdiWindow mdiWindow, object parameter);
        string GetSettingString();
        void SetSettingString(string setting);
    }

    public interface IMdiWindow
    {
        /// <summary>
        /// The channel the window gives its widgets.
        /// </summary>
        Guid Channel { get; }
        void AddTab(ClassTypeInfo product, string title, bool focus);
        void SetSettingItem(List<MenuItem> items);
    }

    public class MdiWindow : Window, IMdiWindow
    {
        private readonly Type widgetType;
        private readonly MenuItem settingMenu = new MenuItem { Header = "Settings" };
        private readonly TabControl tabs = new TabControl();

        public MdiWindow(Type widgetType)
        {
            this.widgetType = widgetType;
            Menu menu = new Menu();
            menu.Items.Add(settingMenu);
            DockPanel.SetDock(menu, Dock.Top);
            DockPanel panel = new DockPanel();
            panel.Children.Add(menu);
            panel.Children.Add(tabs);
            Content = panel;
            Closed += (s, e) =>
            {
                foreach (TabItem tab in tabs.Items)
                {
                    (tab.Content as IDisposable)?.Dispose();
                }
            };
        }

        public Guid Channel { get; } = Guid.NewGuid();

        /// <summary>
        /// Opens a tab with a new widget, handing it the product when one is given. The tab shows
        /// the widget's Tag as its title once the widget sets one.
        /// </summary>
        public void AddTab(ClassTypeInfo product, string title, bool focus)
        {
            IMasterWidget widget = (IMasterWidget)Activator.CreateInstance(widgetType);
            widget.SetMdiWindow(this);
            if (product != null)
            {
                widget.SetNewTabParameter(this, product);
            }
            TabItem tab = new TabItem { Content = widget };
            tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Tag") { Source = widget, TargetNullValue = title });
            tabs.Items.Add(tab);
            if (focus)
            {
                tabs.SelectedItem = tab;
            }
        }

        /// <summary>
        /// Shows the active widget's items in the settings menu.
        /// </summary>
        public void SetSettingItem(List<MenuItem> items)
        {
            settingMenu.Items.Clear();
            foreach (MenuItem item in items)
            {
                settingMenu.Items.Add(item);
            }
        }
    }
}
