// Stand-in for WPF.JoshSmith.ServiceProviders.UI.ListViewDragDropManager (not served by the
// registry), written from how ColumnSettingWindow uses it: dragging a row of the ListView moves
// that item inside the ListView's current ItemsSource, an ObservableCollection read at drag time;
// with ShowDragAdorner a ghost of the dragged row follows the mouse.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace WPF.JoshSmith.ServiceProviders.UI
{
    public class ListViewDragDropManager<T> where T : class
    {
        private readonly ListView listView;
        private Point? dragStart;
        private DragAdorner adorner;

        public ListViewDragDropManager(ListView listView)
        {
            this.listView = listView;
            listView.AllowDrop = true;
            listView.PreviewMouseLeftButtonDown += (s, e) => dragStart = e.GetPosition(listView);
            listView.PreviewMouseMove += OnPreviewMouseMove;
            listView.DragOver += OnDragOver;
            listView.Drop += OnDrop;
        }

        /// <summary>
        /// ShowDragAdorner starts false in this stub, while the library's manager starts with the
        /// drag ghost shown.
        /// </summary>
        public bool ShowDragAdorner { get; set; }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (dragStart == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Vector moved = e.GetPosition(listView) - dragStart.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            ListViewItem row = RowAt(dragStart.Value);
            dragStart = null;
            if (row == null || !(row.Content is T))
            {
                return;
            }
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(listView);
            if (ShowDragAdorner && layer != null)
            {
                adorner = new DragAdorner(listView, row);
                layer.Add(adorner);
            }
            DragDrop.DoDragDrop(row, row.Content, DragDropEffects.Move);
            if (adorner != null)
            {
                layer.Remove(adorner);
                adorner = null;
            }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            e.Effects = e.Data.GetData(typeof(T)) is T ? DragDropEffects.Move : DragDropEffects.None;
            adorner?.MoveTo(e.GetPosition(listView));
            e.Handled = true;
        }

        /// <summary>
        /// This stub has no ProcessDrop event and moves the item itself, while the library raises
        /// ProcessDrop so that a subscriber can handle the drop instead.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            ObservableCollection<T> items = listView.ItemsSource as ObservableCollection<T>;
            T item = e.Data.GetData(typeof(T)) as T;
            if (items == null || item == null)
            {
                return;
            }
            ListViewItem target = RowAt(e.GetPosition(listView));
            int from = items.IndexOf(item);
            int to = target == null ? items.Count - 1 : items.IndexOf(target.Content as T);
            if (from >= 0 && to >= 0 && from != to)
            {
                items.Move(from, to);
            }
        }

        private ListViewItem RowAt(Point point)
        {
            DependencyObject hit = listView.InputHitTest(point) as DependencyObject;
            return hit == null ? null : ItemsControl.ContainerFromElement(listView, hit) as ListViewItem;
        }

        /// <summary>
        /// A see-through picture of the dragged row, drawn at the mouse's height.
        /// </summary>
        private class DragAdorner : Adorner
        {
            private readonly Brush ghost;
            private readonly Size size;
            private Point position;

            public DragAdorner(UIElement listView, FrameworkElement row) : base(listView)
            {
                // The ghost's opacity is fixed at 0.6 here, while the library exposes it as
                // DragAdornerOpacity.
                ghost = new VisualBrush(row) { Opacity = 0.6 };
                size = new Size(row.ActualWidth, row.ActualHeight);
                IsHitTestVisible = false;
            }

            public void MoveTo(Point point)
            {
                position = point;
                InvalidateVisual();
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                drawingContext.DrawRectangle(ghost, null, new Rect(new Point(0, position.Y - size.Height / 2), size));
            }
        }
    }
}
