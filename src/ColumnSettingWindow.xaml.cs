/*
 * Shows a dialog for changing how the columns of a DataGrid, or the data rows of a Grid, are laid
 * out in the parent view: order, visibility, bold and alignment. The constructor reads the current
 * state of the target control into six parallel lists. On Loaded, ReloadColumns turns those lists
 * into ColumnData rows in the static colDatas collection, which a drag-and-drop ListView displays.
 * Check, bold and alignment edits are sent to the parent PositionMonitorView through
 * ModifyColumnSetting as soon as they happen, and OK sends the final row order as a
 * comma-separated list of tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using WPF.JoshSmith.ServiceProviders.UI;
using PositionMonitor.Views;
using I4Framework;
using Define = I4Framework.Define;

namespace PositionMonitor
{
    /// <summary>
    /// ColumnSettingWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ColumnSettingWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Owning control. Changes reach a view only when this is a PositionMonitorView; with any
        /// other parent the dialog edits only its own list.
        /// </summary>
        private UserControl parent;
        /// <summary>
        /// Snapshot of colDatas taken when name sorting is switched on, so SortBox_UnChecked can
        /// restore the earlier order.
        /// </summary>
        private ObservableCollection<ColumnData> oldColDatas;

        //绑定的集合信息
        public static ObservableCollection<ColumnData> colDatas = new ObservableCollection<ColumnData>();
        /// <summary>
        /// Row targeted by the latest bold or alignment action. Each such handler resets it to null
        /// first, and it is passed on to ModifyColumnSetting even when it is still null.
        /// </summary>
        private ColumnData _SelectData = null;
        /// <summary>
        /// Toggle button in the row that opened AlignMenu.
        /// </summary>
        private ToggleButton AlignItem = null;

        /// <summary>
        /// At most one of UDataGrid and UGrid is set by the constructor. Every handler checks
        /// UDataGrid first, so a DataGrid target always takes precedence.
        /// </summary>
        private DataGrid UDataGrid;
        private Grid UGrid;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 根据传入的数据源不同展示DataGrid一样或者Grid一样的界面
        /// </summary>
        /// <param name="p"></param>
        /// <param name="datagrid"></param>
        public ColumnSettingWindow(UserControl p, object datagrid)
        {
            // Any exception while reading the target is logged, and the window still opens with
            // whatever entries the lists hold by then.
            try
            {
                InitializeComponent();
                this.parent = p;
                // Window bindings resolve against this instance, while the list view binds to the
                // static colDatas. That collection is shared by every instance of the window, and
                // ReloadColumns clears it on each load.
                this.DataContext = this;
                this.Owner = Application.Current.MainWindow;
                this.Icon = Application.Current.MainWindow.Icon;
                myListView.DataContext = colDatas;
                // Lets the user drag rows to reorder them; btn_ok_Click later reads that order
                // back from myListView.Items.
                ListViewDragDropManager<ColumnData> manager = new ListViewDragDropManager<ColumnData>(myListView);
                manager.ShowDragAdorner = true;
                PositionMonitorView pmParent = parent as PositionMonitorView;
                // The type test is exact, so only an object whose runtime type is DataGrid goes to
                // UDataGrid. Anything else goes through "as Grid" and lands in UGrid only if it is
                // a Grid.
                if (datagrid.GetType() == typeof(DataGrid))
                {
                    UDataGrid = datagrid as DataGrid;
                }
                else
                {
                    UGrid = datagrid as Grid;
                }

                // With a null parent nothing is read, so the lists stay empty and the list shows
                // no rows.
                if (p != null)
                {
                    if (UDataGrid != null)
                    {
                        bool IsFirstColumn = false;  //如果第一列是空白，需要去处理索引问题
                        // For the parent's RowDataGrid, the column at display position 0 is
                        // skipped and never listed.
                        if (pmParent != null && UDataGrid == pmParent.RowDataGrid)
                        {
                            IsFirstColumn = true;
                        }
                        // The loop walks display positions 0 to Count-1. ColumnFromDisplayIndex
                        // maps each position to its column, so entries are listed in on-screen
                        // order.
                        int Count = UDataGrid.Columns.Count;
                        Style centerStyle = I4Framework.Func.GetResource("CenterAlignedCellStyle", null) as Style;
                        Style leftStyle = I4Framework.Func.GetResource("LeftAlignedCellStyle", null) as Style;

                        //根据datagrid上放置的文字信息，确定添加哪些，然后返回到ColumnSettingWindow里面的list变量，在该窗口确认再传到PositionMonitorView里面赋值
                        for (int i = 0; i < Count; i++)
                        {
                            //有可能第一个是空白的，所以这里需要处理一下
                            if (IsFirstColumn)
                            {
                                IsFirstColumn = false;
                                continue;
                            }
                            // Columns that are not DataGridTextColumn give null here and are left
                            // out, as are columns with a null or empty header.
                            DataGridTextColumn displayColumn = UDataGrid.ColumnFromDisplayIndex(i) as DataGridTextColumn;
                            if (displayColumn != null && displayColumn.Header != null)
                            {
                                string name = displayColumn.Header.ToString();
                                if (string.IsNullOrEmpty(name))
                                    continue;
                                // Position in the Columns collection, not the display position.
                                // For example, a column declared third but shown first becomes the
                                // first entry, with index 2 and tag 2.
                                int index = UDataGrid.Columns.IndexOf(displayColumn);
                                // All six lists get exactly one entry per accepted column, so
                                // position i in each list describes the same column; ReloadColumns
                                // depends on this.
                                list_column_order.Add(name);
                                if (displayColumn.Visibility == Visibility.Visible)
                                {
                                    list_column.Add(true);
                                }
                                else
                                {
                                    list_column.Add(false);
                                }
                                list_column_index.Add(index);    //记录索引，为了恢复列的正确位置
                                list_column_tag.Add(index);

                                // On the OpenType scale Normal is 400 and Bold is 700, so SemiBold
                                // (600) counts as not bold.
                                if (displayColumn.FontWeight.ToOpenTypeWeight() < 700)  //认为小于700就是不加粗的
                                {
                                    list_column_bold.Add(false);
                                }
                                else
                                {
                                    list_column_bold.Add(true);
                                }

                                // Styles are compared by reference with the shared resources, so a
                                // copied or derived style matches none of them and counts as Right,
                                // the default alignment everywhere else.
                                if (displayColumn.CellStyle == leftStyle)
                                {
                                    list_column_alignment.Add(0);                    //Tag记录不要乱，0：Left，1：Center，2：Right
                                }
                                else if (displayColumn.CellStyle == centerStyle)
                                {
                                    list_column_alignment.Add(1);
                                }
                                else
                                {
                                    list_column_alignment.Add(2);
                                }
                            }
                        }
                    }
                    else if (UGrid != null)
                    {
                        // For a Grid, entries are rows rather than columns: each data row has a
                        // name cell in column 0 and a value cell in column 1.
                        int Count = UGrid.RowDefinitions.Count;
                        for (int i = 2; i < Count; i++)  //因为从第三行开始有数据，第二行是注释，第一行是Header
                        {
                            //左边的效果控件
                            Border b = UGrid.Children.Cast<Border>().First(e => Grid.GetRow(e) == i && Grid.GetColumn(e) == 0);
                            string name = (b.Child as TextBlock).Text;
                            if (string.IsNullOrEmpty(name))
                                continue;
                            list_column_order.Add(name);
                            // A row counts as visible when its height is above 0, so a hidden row
                            // carries height 0.
                            if (UGrid.RowDefinitions.ElementAt(i).Height.Value > 0)
                                list_column.Add(true);
                            else
                                list_column.Add(false);
                            // The tag comes from the Border's Tag, while the index is the grid
                            // row. For example, row 5 whose Border has Tag "1" gives index 5 and
                            // tag 1.
                            int index = Convert.ToInt32(b.Tag); //记录索引，为了恢复Grid的正确位置
                            list_column_tag.Add(index);         //区分grid显示的时候需要按照UIList的原始位置插入，所以使用这个
                            list_column_index.Add(i);

                            //右边的效果控件
                            Viewbox bor = UGrid.Children.Cast<Border>().First(e => Grid.GetRow(e) == i && Grid.GetColumn(e) == 1).Child as Viewbox;
                            // Bold and alignment come from column 1: its Border holds a Viewbox
                            // whose TextBlock carries the weight, and the Viewbox's own
                            // HorizontalAlignment gives the alignment (Stretch counts as Right).
                            if ((bor.Child as TextBlock).FontWeight.ToOpenTypeWeight() < 700)
                            {
                                list_column_bold.Add(false);
                            }
                            else
                            {
                                list_column_bold.Add(true);
                            }

                            // Left maps to 0 and Center to 1; every other value, including Stretch
                            // and Right, maps to 2.
                            if (bor.HorizontalAlignment == HorizontalAlignment.Left)
                            {
                                list_column_alignment.Add(0);                        //Tag记录不要乱，0：Left，1：Center，2：Right
                            }
                            else if (bor.HorizontalAlignment == HorizontalAlignment.Center)
                            {
                                list_column_alignment.Add(1);
                            }
                            else
                            {
                                list_column_alignment.Add(2);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message and stack trace are logged, and the exception is not rethrown.
                Func.SystemLogger(Define.LogStatus.ERROR, this, e.Message + Environment.NewLine + e.StackTrace);
            }
            // Menu and list are built on Loaded, from what the lists above collected.
            this.Loaded += ColumnSettingWindow_Loaded;
        }

        /// <summary>
        /// 加载出列的排列顺序的界面操作替代之前一个DataGrid的拖动方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ColumnSettingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the menu open until selectAlignment_Click closes it.
            AlignMenu.StaysOpen = true;
            // The order of these calls matters: a button's position in AlignMenu.Items is the
            // alignment code (0 left, 1 center, 2 right) that selectAlignment_Click assigns.
            AddMenuButton(AlignMenu, "left-text-alignment.png");
            AddMenuButton(AlignMenu, "center-text-alignment.png");
            AddMenuButton(AlignMenu, "right-text-alignment.png");

            //加载右边列选项，显示成CheckBox，点击是否显示（第一列不记录）
            ReloadColumns();
        }

        /// <summary>
        /// One menu shared by all rows. Alignment_Click records which row it acts on before the
        /// user picks an entry.
        /// </summary>
        private ContextMenu AlignMenu = new ContextMenu();  //只创建一个就好了，操作每个Align的时候去替换父控件和选中的ColumnData

        /// <summary>
        /// 加载UDG中设置的列头
        /// </summary>
        private void ReloadColumns()
        {
            try
            {
                // Rebuilds the list from scratch. If one list were shorter than list_column_order,
                // the indexing would throw and the catch would leave colDatas partly filled.
                colDatas.Clear();
                for (int i = 0; i < list_column_order.Count; i++)
                {
                    string name = list_column_order[i];
                    bool call = list_column[i];
                    int index = list_column_index[i];
                    int tag = list_column_tag[i];
                    // The index argument becomes DisplayIndex and the tag becomes Tag; only Tag is
                    // sent back on OK.
                    ColumnData cd = new ColumnData(name, call, index, tag);
                    cd.Bold = list_column_bold[i];
                    cd.Alignment = list_column_alignment[i];
                    colDatas.Add(cd);
                }
            }
            catch (Exception e)
            {
                Func.SystemLogger(Define.LogStatus.ERROR, this, e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        /// <summary>
        /// 获取窗口中的一些基础组件，比如窗口边框、关闭按钮等
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Template parts that are missing are skipped, so the window then has no custom close
            // button or drag area.
            Button closeButton = this.GetTemplateChild("PART_Close") as Button;
            if (closeButton != null)
            {
                closeButton.Click += btn_close_Click;
            }

            Border border = this.GetTemplateChild("PART_TITLEBAR") as Border;
            if (border != null)
            {
                border.MouseLeftButtonDown += bdr_MouseLeftButtonDown;
            }
        }

        /// <summary>
        /// 拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bdr_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be moved by dragging the title bar, since it uses its own template.
            this.DragMove();
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 关闭窗口，同时修改UDataGrid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // The window closes first, but myListView.Items can still be read afterwards to build
            // the order.
            this.Close();
            PositionMonitorView pm = this.parent as PositionMonitorView;
            if (pm != null)
            {
                //使用更改后的值来进行UDataGrid中列的展示和顺序
                List<int> listIndex = new List<int>();
                if (UDataGrid != null)
                {
                    // Order comes from the list as displayed, so it reflects dragging and an
                    // active name sort.
                    for (int i = 0; i < myListView.Items.Count; i++)
                    {
                        ColumnData cd = myListView.Items.GetItemAt(i) as ColumnData;
                        // DataGrid tags are sent one higher, Grid tags as they are. For example,
                        // tags 2,0,1 give "3,1,2" for a DataGrid and "2,0,1" for a Grid.
                        listIndex.Add(cd.Tag + 1);
                    }
                    string cindex_split = string.Join(",", listIndex.ToArray());
                    pm.ModifyColumnSetting(UDataGrid, cindex_split);
                }
                else if (UGrid != null)
                {
                    for (int i = 0; i < myListView.Items.Count; i++)
                    {
                        ColumnData cd = myListView.Items.GetItemAt(i) as ColumnData;
                        listIndex.Add(cd.Tag);
                    }
                    string cindex_split = string.Join(",", listIndex.ToArray());
                    pm.ModifyColumnSetting(UGrid, cindex_split);
                }
            }
        }

        /// <summary>
        /// 点击每一行的时候让Check联动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // When no row is left checked, the clicked box is set back to checked and nothing is
            // sent, so at least one entry stays visible.
            CheckBox cb = sender as CheckBox;
            bool HasCheck = false;
            foreach (ColumnData cd in colDatas)
            {
                if (cd.Check)
                {
                    HasCheck = true;
                    break;
                }
            }
            if (!HasCheck)
            {
                cb.IsChecked = true;
                return;  //如果没选中一个，则不触发操作。
            }
            if (parent is PositionMonitorView)
            {
                // Visibility changes pass an empty order string rather than a tag list.
                if (UDataGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UDataGrid, "");
                }
                else if (UGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UGrid, "");
                }
            }
        }

        /// <summary>
        /// 恢复默认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            if (parent is PositionMonitorView)
            {
                // Reset is requested by posting a message instead of calling the parent directly,
                // and the window closes without applying anything else.
                Func.SendMessage(this, Define.MessageType.APPEND, null, "PositionMonitor_ResetToGridDefault");
                this.Close();
            }
        }

        /// <summary>
        /// 全选或全不选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Only rows whose state differs are changed, and the parent is notified only when at
            // least one row changed.
            bool Check = (sender as CheckBox).IsChecked.Value;
            bool Update = false;
            foreach (ColumnData cd in colDatas)
            {
                if (cd.Check != Check)
                {
                    cd.Check = Check;
                    Update = true;
                }
            }
            if (parent is PositionMonitorView && Update)
            {
                if (UDataGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UDataGrid, "");
                }
                else if (UGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UGrid, "");
                }
            }
        }

        /// <summary>
        /// 列表按照名字排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SortBox_Checked(object sender, RoutedEventArgs e)
        {
            // The ItemsSource is cleared and set again because colDatas is replaced by a new
            // sorted collection, not sorted in place.
            myListView.ItemsSource = null;
            // The snapshot holds the same ColumnData objects, so check, bold and alignment edits
            // made while sorted survive unsorting, but dragging done while sorted is lost.
            oldColDatas = new ObservableCollection<ColumnData>(colDatas);
            colDatas = new ObservableCollection<ColumnData>(colDatas.OrderBy(i => i.Name));
            myListView.ItemsSource = colDatas;
        }

        private void SortBox_UnChecked(object sender, RoutedEventArgs e)
        {
            myListView.ItemsSource = null;
            // Requires that SortBox_Checked has already run to fill oldColDatas.
            colDatas = new ObservableCollection<ColumnData>(oldColDatas);
            myListView.ItemsSource = colDatas;
        }

        private void Bold_Click(object sender, RoutedEventArgs e)
        {
            // Bold is not changed here. The row is found by climbing from the button's templated
            // ContentPresenter to its GridViewRowPresenter, whose Content is the ColumnData, and
            // it is reported with code 1 (bold).
            _SelectData = null;
            ToggleButton bold = sender as ToggleButton;
            if (bold != null && bold.TemplatedParent != null)
            {
                ContentPresenter cp = bold.TemplatedParent as ContentPresenter;
                GridViewRowPresenter gr = cp.Parent as GridViewRowPresenter;
                _SelectData = gr.Content as ColumnData;
            }
            if (parent is PositionMonitorView)
            {
                if (UDataGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UDataGrid, _SelectData, 1);
                }
                else if (UGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UGrid, _SelectData, 1);
                }
            }
        }

        /// <summary>
        /// 点击对齐方式按钮的时候，显示可选的对齐方式，同时确认是选择的那一行进行修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Alignment_Click(object sender, RoutedEventArgs e)
        {
            // Clears the menu's check marks and the list selection, opens the menu and remembers
            // the row. The alignment itself is set later in selectAlignment_Click.
            _SelectData = null;
            foreach (ToggleButton etb in AlignMenu.Items)
            {
                etb.IsChecked = false;
            }
            myListView.SelectedItem = null;
            AlignMenu.IsOpen = true;
            AlignItem = sender as ToggleButton;
            if (AlignItem != null && AlignItem.TemplatedParent != null)
            {
                ContentPresenter cp = AlignItem.TemplatedParent as ContentPresenter;
                GridViewRowPresenter gr = cp.Parent as GridViewRowPresenter;
                _SelectData = gr.Content as ColumnData;
            }
        }

        /// <summary>
        /// 添加选择对齐方式的菜单
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="path"></param>
        private void AddMenuButton(ContextMenu menu, string path)
        {
            // Each button is 24x24, and its Tag holds the image file name.
            ToggleButton bt = new ToggleButton();
            bt.Width = 24; bt.Height = 24;
            bt.Tag = path;

            Image img = new Image();
            // The image is loaded only if the file exists under the application's Images folder;
            // otherwise the button has no content.
            if (System.IO.File.Exists(Prop.AppDictionariesAPath + "Images\\" + path))
            {
                img.Source = Func.GetBitmapImage(this, path, true, true);
            }
            if (img.Source != null)
            {
                bt.Content = img;
            }

            bt.Click += selectAlignment_Click;
            menu.Items.Add(bt);
        }

        /// <summary>
        /// 选中具体的Align之后，替换该列的Align属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectAlignment_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton tb = sender as ToggleButton;
            // The button's position in the menu becomes the alignment code, and it is reported
            // with code 2 (alignment). A null row still triggers the call.
            int index = AlignMenu.Items.IndexOf(tb);
            if (index > -1 && _SelectData != null)
                _SelectData.Alignment = index;
            AlignMenu.IsOpen = false;
            if (parent is PositionMonitorView)
            {
                if (UDataGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UDataGrid, _SelectData, 2);
                }
                else if (UGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UGrid, _SelectData, 2);
                }
            }
        }

        /// <summary>
        /// 模仿对齐方式的点击，切换对齐方式图片，如果超过了界限则从0开始(每个对齐方式都记录Tag)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _SelectData = null;
            foreach (ToggleButton etb in AlignMenu.Items)
            {
                etb.IsChecked = false;
            }
            myListView.SelectedItem = null;
            Image img = sender as Image;
            if (img != null && img.TemplatedParent != null)
            {
                ContentPresenter cp = img.TemplatedParent as ContentPresenter;
                GridViewRowPresenter gr = cp.Parent as GridViewRowPresenter;
                _SelectData = gr.Content as ColumnData;
            }
            if (_SelectData != null)
            {
                // Cycles 0 to 1, 1 to 2 and 2 to 0; any value above 2 also goes to 0. For example,
                // with Alignment 2, 3 <= 2 is false, so the result is 0.
                _SelectData.Alignment = _SelectData.Alignment + 1 <= 2 ? _SelectData.Alignment + 1 : 0;
            }
            if (parent is PositionMonitorView)
            {
                if (UDataGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UDataGrid, _SelectData, 2);
                }
                else if (UGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UGrid, _SelectData, 2);
                }
            }
        }

        /// <summary>
        /// 模仿加粗图标的点击，切换Check为是否加粗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            _SelectData = null;
            Image img = sender as Image;
            if (img != null && img.TemplatedParent != null)
            {
                ContentPresenter cp = img.TemplatedParent as ContentPresenter;
                GridViewRowPresenter gr = cp.Parent as GridViewRowPresenter;
                _SelectData = gr.Content as ColumnData;
                // Flipping Bold raises Bold and BoldName, so the icon in the row switches right
                // away.
                _SelectData.Bold = !_SelectData.Bold;
            }
            if (parent is PositionMonitorView)
            {
                if (UDataGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UDataGrid, _SelectData, 1);
                }
                else if (UGrid != null)
                {
                    (parent as PositionMonitorView).ModifyColumnSetting(UGrid, _SelectData, 1);
                }
            }
        }

        #region From UColumnSettingWindow
        /// <summary>
        /// Parallel lists filled by the constructor and read by ReloadColumns, giving order,
        /// visibility, index, tag, bold and alignment code for each entry.
        /// </summary>
        public List<string> list_column_order = new List<string>();
        public List<bool> list_column = new List<bool>();
        public List<int> list_column_index = new List<int>();
        public List<int> list_column_tag = new List<int>();
        public List<bool> list_column_bold = new List<bool>();
        public List<int> list_column_alignment = new List<int>();
        #endregion
    }

    /// <summary>
    /// One row of the settings list. Check, Name, Bold and Alignment raise change notifications for
    /// bindings; DisplayIndex and Tag raise none.
    /// </summary>
    public class ColumnData : INotifyPropertyChanged
    {
        #region 绑定类属性
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        //实现接口
        public event PropertyChangedEventHandler PropertyChanged;

        private int _DisplayIndex;
        public ColumnData(string name, bool call, int index, int tag)
        {
            this._Name = name;
            this._Check = call;
            this._DisplayIndex = index;
            this._Tag = tag;
        }

        /// <summary>
        /// Always returns an empty string, and assignments are ignored.
        /// </summary>
        public string RowTitle
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        /// <summary>
        /// The guard skips assignments of the current value.
        /// </summary>
        public int DisplayIndex
        {
            get { return _DisplayIndex; }
            set
            {
                if (this._DisplayIndex == value)
                {
                    return;
                }

                this._DisplayIndex = value;
            }
        }

        private int _Tag;
        /// <summary>
        /// Original position of the entry, sent back in order by btn_ok_Click.
        /// </summary>
        public int Tag
        {
            get { return _Tag; }
            set
            {
                if (this._Tag == value)
                {
                    return;
                }

                this._Tag = value;
            }
        }

        private bool _Check;
        public bool Check
        {
            get { return _Check; }
            set
            {
                if (this._Check == value)
                {
                    return;
                }

                this._Check = value;
                this.Notify("Check");
            }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                if (this._Name == value)
                {
                    return;
                }

                this._Name = value;
                this.Notify("Name");
            }
        }

        private bool _Bold;
        public bool Bold
        {
            get { return _Bold; }
            set
            {
                if (this._Bold == value)
                {
                    return;
                }

                this._Bold = value;
                this.Notify("Bold");
                // BoldName is raised as well, so the bold icon binding is re-read.
                this.Notify("BoldName");
            }
        }

        private int _Alignment;
        public int Alignment
        {
            get { return _Alignment; }
            set
            {
                if (this._Alignment == value)
                {
                    return;
                }

                this._Alignment = value;
                this.Notify("Alignment");
                // AlignmentName is raised as well, so the alignment icon is reloaded.
                this.Notify("AlignmentName");
            }
        }
        /// <summary>
        /// For an Alignment outside 0 to 2, the switch keeps the last name it set, which is null
        /// until one of the cases has run.
        /// </summary>
        private string _AlignmentName;
        /// <summary>
        /// Shared by both image getters. Each getter returns the image it has just loaded, so the
        /// field does not cache anything between reads.
        /// </summary>
        private object _imgSource;
        public object AlignmentName
        {
            get
            {
                switch (Alignment)
                {
                    case 0: _AlignmentName = "left-text-alignment.png"; break;
                    case 1: _AlignmentName = "center-text-alignment.png"; break;
                    case 2: _AlignmentName = "right-text-alignment.png"; break;
                }
                // The image is loaded again on every read. Raising AlignmentName is what makes
                // bindings fetch the new icon.
                _imgSource = Func.GetBitmapImage(this, _AlignmentName, true, true);
                return _imgSource;
            }
        }
        private string _BoldName = "";
        public object BoldName
        {
            get
            {
                // Bold shows bold-text2.png and not bold shows bold-text.png, loaded afresh on
                // each read.
                if (Bold)
                {
                    _BoldName = "bold-text2.png";
                }
                else
                {
                    _BoldName = "bold-text.png";
                }
                _imgSource = Func.GetBitmapImage(this, _BoldName, true, true);
                return _imgSource;
            }
        }
        #endregion
    }
}
