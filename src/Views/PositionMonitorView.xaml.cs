/*
 * Shows per-underlying position and Greek summaries in one of two layouts: a Grid, ColumnGrid,
 * whose rows are fields and whose columns are months, and a DataGrid, RowDataGrid, whose columns
 * are fields. The constructor links the view to its view model. The first Loaded event takes a
 * channel, subscribes to three event platforms, restores the saved column settings and installs
 * the context menus. Add-product events, new-tab parameters and restored setting strings all give
 * the view model a symbol and call QueryPos, while Greek updates for the matching underlying go to
 * updateMonthGreeks. Column order and visibility live in the shared app properties
 * PositionMonitor_ColumnIndex and PositionMonitor_ColumnVisible, and bold and alignment live in
 * UserSetting.ini; edits made through ColumnSettingWindow are applied to the grid and written
 * back.
 */
#region Reference

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;

using Puzzle.Interfaces.Infrastructure;
using I4Framework;
using Puzzle.Predefine.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PositionMonitor.ViewModels;
using PositionMonitor.DataModels;
using PositionMonitor.Converter;
using TCoreAPI;
using Predefine.Utilities;
using System.Windows.Threading;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Enum;
using Puzzle.Predefine.Domains.Services;
using Puzzle.Predefine.Exhibitor.DataModels;
#endregion

namespace PositionMonitor.Views
{
    /// <summary>
    /// PositionMonitorView.xaml 的互動邏輯
    /// </summary>
    public partial class PositionMonitorView : UserControl, IMasterWidget, IDisposable
    {
        /// <summary>
        /// These brushes are looked up once per type from framework resources; a resource that is
        /// missing or is not a SolidColorBrush leaves the field null because of the as-cast.
        /// </summary>
        public static SolidColorBrush FG_Par = I4Framework.Func.GetResource("PT_FG_Par") as SolidColorBrush;
        public static SolidColorBrush BG_Par = I4Framework.Func.GetResource("PT_BG_Par") as SolidColorBrush;
        public static SolidColorBrush FG_Up = I4Framework.Func.GetResource("PT_FG_Up") as SolidColorBrush;
        public static SolidColorBrush FG_Down = I4Framework.Func.GetResource("PT_FG_Down") as SolidColorBrush;
        /// <summary>
        /// White and Black are built from fixed RGB values instead of resources, so theme changes
        /// do not affect them.
        /// </summary>
        public static SolidColorBrush White = new SolidColorBrush { Color = Color.FromRgb(255, 255, 255) };
        public static SolidColorBrush Black = new SolidColorBrush { Color = Color.FromRgb(0, 0, 0) };
        /// <summary>
        /// The channel stays Guid.Empty until the first Loaded event. UserControl_Loaded uses that
        /// to run its one-time setup, and SetNewTabParameter only queries positions once a channel
        /// has been set.
        /// </summary>
        private Guid channel = Guid.Empty;
        private IMdiWindow mdiWindow;
        private IEventPlatform eventPlatform;//主要取DerivativeInfo以便後續取盤口 & 訂閱State
        private IEventPlatform eventPlatformPositionService;//Greek 部位資訊
        private IEventPlatform eventPlatformFilterAccount;//FilterAccount 篩選帳號
        /// <summary>
        /// The view model is taken from the XAML DataContext in the constructor and given a
        /// back-reference to this view.
        /// </summary>
        private PositionMonitorViewModel viewModel;
        /// <summary>
        /// Holds the display name of the monitored product, which is also copied to Tag and saved
        /// as "Tag" in _sInitParam.
        /// </summary>
        private string _sMonitorSymbol = "";
        /// <summary>
        /// Holds the compact JSON with Tag, SelKey and SelName that the host keeps for this widget.
        /// GetSettingString adds GridType to it, and SetSettingString replaces it.
        /// </summary>
        private string _sInitParam = "";
        private ContextMenu RowGridRightButtonMenu;
        private ContextMenu ColumnGridRightButtonMenu;
        /// <summary>
        /// Backing field for IsHScrollVis; it starts Hidden, so border_hscroll stays collapsed
        /// until the DataGrid reports a horizontal scroll bar.
        /// </summary>
        private Visibility _hScrollVis = Visibility.Hidden;
        /// <summary>
        /// The flag is static, so every PositionMonitorView instance shares it. Once any instance
        /// has taken its first product or restored a setting string, add-product events with
        /// IsAddNewTab open new tabs instead of setting the symbol.
        /// </summary>
        private static bool _FirstLoaded = false;
        /// <summary>
        /// Maps a ColumnGrid row index to the Borders placed in that row. As resetColGrid builds
        /// it, the column-0 header comes first and the value cells from setBindValue follow, so a
        /// whole field row can be moved, restyled or hidden as one.
        /// </summary>
        private Dictionary<int, List<Border>> m_mapColumnTag = new Dictionary<int, List<Border>>();
        /// <summary>
        /// Bold flags per field row, read from UserSetting.ini by RestoreColumnSetting.
        /// setBindValue indexes this list by row minus 2, and 1 means bold.
        /// </summary>
        private List<int> colBoldSetting = new List<int>();
        /// <summary>
        /// Alignment codes per field row, also indexed by row minus 2: 0 is left, 1 is center and 2
        /// is right. A row without an entry gets right alignment in setBindValue.
        /// </summary>
        private List<int> colAlignSetting = new List<int>();
        /// <summary>
        /// Copy of the month list last passed to resetColGrid, taken before the total entry is
        /// appended, so clearColGrid can rebuild the same columns.
        /// </summary>
        private List<string> m_list_month = new List<string>();
        /// <summary>
        /// Settings menu items, created once by SetSettingItem and handed to the MDI window on
        /// every load.
        /// </summary>
        private List<MenuItem> list_menuItem = new List<MenuItem>();
        /// <summary>
        /// One GridDataInfo per value cell that setBindValue creates. Border_MouseLeftButtonUp
        /// tells each of them the selected row, and resetColGrid empties the list before
        /// rebuilding.
        /// </summary>
        private List<GridDataInfo> list_gridItem = new List<GridDataInfo>();
        /// <summary>
        /// Replaced by a copy of each account list that FilterAccount receives.
        /// </summary>
        public List<string> list_filter_account = new List<string>();
        /// <summary>
        /// The order matters here: InitializeComponent creates ColumnGrid, RowDataGrid and the
        /// DataContext before anything below reads them.
        /// </summary>
        public PositionMonitorView()
        {
            InitializeComponent();
            // Each column-0 header carries the row it is declared on, which the Column Setting
            // dialog sends back as the order, before RestoreColumnSetting moves any of them.
            foreach (Border header in ColumnGrid.Children)
                header.Tag = Grid.GetRow(header);
            // A DataContext that is not a PositionMonitorViewModel gives null here, and the next
            // line then throws.
            viewModel = this.DataContext as PositionMonitorViewModel;
            viewModel.view = this;
            viewModel.ColumnGridSelectIndex = -1;
            // ColumnGridSelectIndex starts at -1, so no row is selected and the first header click
            // always counts as a change.
            viewModel.SetService();
        }
        /// <summary>
        /// Loaded can fire again when the control is re-shown. The channel check limits the
        /// subscriptions, restores and menu setup to the first time, while the settings menu is
        /// pushed to the MDI window on every load.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (channel == Guid.Empty)
            {
                SetChannelId(this.TryGetChannel());
                // RestoreRowColumnSetting runs before the DisplayIndexChanged handler is attached,
                // so the columns it reorders through SetRowColumnIndex do not call
                // SaveRowColumnSetting and rewrite the stored order.
                RestoreRowColumnSetting();

                RowDataGrid.ColumnDisplayIndexChanged += RowGrid_ColumnDisplayIndexChanged;
                // This applies the same saved order and visibility strings to the ColumnGrid rows,
                // so both layouts start out consistent.
                RestoreColumnSetting();

                // Subscribes to the framework broadcast that resets the grids to default;
                // OnFrameworkMessageEx handles it and Dispose unregisters it.
                I4Framework.Func.RegisterMessage(this, "PositionMonitor_ResetToGridDefault", false);

                // Both context menus come from this control's resources; the Tags on their items
                // choose the target grid in Meunitem_Click.
                RowGridRightButtonMenu = this.Resources["RowGridRightButtonMenu"] as ContextMenu;
                RowDataGrid.ContextMenu = RowGridRightButtonMenu;
                ColumnGridRightButtonMenu = this.Resources["ColumnGridRightButtonMenu"] as ContextMenu;
                ColumnGrid.ContextMenu = ColumnGridRightButtonMenu;
            }
            // SetSettingItem builds the menu only once but hands it to the MDI window each time,
            // and it does nothing while SetMdiWindow has not been called.
            SetSettingItem();
        }
        /// <summary>
        /// Only the reset-to-default group is acted on, and the group is compared as a string; any
        /// exception is logged with its message, top-frame line number and stack trace instead of
        /// being rethrown.
        /// </summary>
        public void OnFrameworkMessageEx(object sender, I4Framework.Define.MessageType MsgType, object MsgData, object Group)
        {
            try
            {
                if (Group as string == "PositionMonitor_ResetToGridDefault")
                {
                    RestoreGridDefault();
                }
            }
            catch (Exception ex)
            {
                // GetFileLineNumber gives 0 when no symbol information is available, so the logged
                // line number can be 0.
                var line = new System.Diagnostics.StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + "  " + line + System.Environment.NewLine + ex.StackTrace });
            }
        }

        /// <summary>
        /// Stays null until the host calls SetMdiWindow.
        /// </summary>
        public IMdiWindow MdiWindow
        {
            get { return mdiWindow; }
        }

        public Guid GetChannelId()
        {
            return channel;
        }

        /// <summary>
        /// Rebinds to three event platforms: one keyed by this channel's string form, and two fixed
        /// position-service channels for Greek summaries and account filters. Each earlier handler
        /// is unsubscribed before the new platform is fetched, so calling this twice does not
        /// deliver messages twice.
        /// </summary>
        public void SetChannelId(Guid channel)
        {
            this.channel = channel;

            if (eventPlatform != null)
            {
                eventPlatform.Unsubscribe(OnEventPlatformMessage);
            }
            // The platform for this widget is fetched by the channel GUID's string, so other
            // widgets on other channels get their own platform.
            eventPlatform = PositionMonitorModule.EventPlatform.FetchEventPlatform(this.channel.ToString());
            eventPlatform.Subscribe(OnEventPlatformMessage);

            if (eventPlatformPositionService != null)
            {
                eventPlatformPositionService.Unsubscribe(SummaryPositionGreeksUpdate);
            }
            // This platform is shared by channel enum, so SummaryPositionGreeksUpdate receives
            // every underlying's summaries and filters them itself.
            eventPlatformPositionService = PositionMonitorModule.EventPlatform.FetchEventPlatform(EventPlatformChannelEnum.ViewChannel_PosService_DisplayGrid2);
            eventPlatformPositionService.Subscribe(SummaryPositionGreeksUpdate);

            if (eventPlatformFilterAccount != null)
            {
                eventPlatformFilterAccount.Unsubscribe(FilterAccount);
            }
            // The account-filter platform is shared the same way; its messages go straight to
            // FilterAccount.
            eventPlatformFilterAccount = PositionMonitorModule.EventPlatform.FetchEventPlatform(EventPlatformChannelEnum.ViewChannel_PosService_FilterAccount);
            eventPlatformFilterAccount.Subscribe(FilterAccount);

            // An empty Section skips the query here; in that case the symbol arrives later through
            // SetNewTabParameter, an add-product event or SetSettingString, and each of those
            // calls QueryPos.
            if (viewModel.Section != "")
            {
                viewModel.QueryPos();
            }
        }

        /// <summary>
        /// Messages are handled only when they carry this widget's channel Guid, so traffic meant
        /// for other widgets on a shared platform is ignored.
        /// </summary>
        private void OnEventPlatformMessage(object obj)
        {
            EventPlatformArgs e;

            e = obj as EventPlatformArgs;
            if (e != null && e.Guid == channel)
            {
                switch (e.EventPlatformChannel)
                {
                    case EventPlatformChannelEnum.ViewChnnel_AddProductToTab:
                        {
                            AddNewTabEventPlatformArgs newTabArg = e as AddNewTabEventPlatformArgs;
                            // There are two paths. When the event asks for a new tab and some
                            // instance has already loaded, every product opens as its own MDI tab.
                            // Otherwise this view takes the first product as its own symbol and
                            // opens the others as background tabs.
                            if (newTabArg != null && newTabArg.IsAddNewTab && _FirstLoaded)
                            {
                                // Args is read as any IList here; if the cast fails, nothing
                                // returns and control falls through to the break.
                                IList<ClassTypeInfo> args = e.Args as IList<ClassTypeInfo>;
                                if (args != null)
                                {
                                    for (var iSub = 0; iSub < args.Count; iSub++)//支援加入多個商品
                                    {
                                        ClassTypeInfo cInfo = args[iSub];
                                        // Only the first new tab is activated; the rest open
                                        // without taking focus.
                                        if(iSub==0)
                                            mdiWindow.AddTab(cInfo, cInfo.Name, true);
                                        else
                                            mdiWindow.AddTab(cInfo, cInfo.Name, false);
                                    }
                                    return;
                                }
                            }
                            else//First Loaded
                            {
                                // On this path Args must be a List<ClassTypeInfo>; any other
                                // collection type leaves args null, and the event is ignored.
                                List<ClassTypeInfo> args = e.Args as List<ClassTypeInfo>;
                                if (args != null)
                                {
                                    // Setting the shared static flag here sends later IsAddNewTab
                                    // events from every instance down the new-tab path.
                                    _FirstLoaded = true;
                                    for (var iSub = 0; iSub < args.Count; iSub++)//支援加入多個商品
                                    {
                                        ClassTypeInfo cInfo = args[iSub];
                                        PositionMonitorModule.WriteLog("[OnEventPlatformMessage]" + args[iSub].Name + ", " + args[iSub].Code + ", " + args[iSub].ClissifyName + ", " + args[iSub].ExchangeInfo.Code, 1);

                                        // Only the first product changes this view; every later
                                        // one opens in another tab, so one view monitors one
                                        // symbol.
                                        if (iSub == 0)
                                        {
                                            // The key is the exchange code and the product code
                                            // joined by a dot, for example exchange "X" and code
                                            // "Y" give "X.Y", which is the same form SelKey takes
                                            // in saved settings.
                                            string symbol = args[iSub].ExchangeInfo.Code + "." + args[iSub].Code;
                                            viewModel.setSymbolCollect(symbol, args[iSub].Code);
                                            _sMonitorSymbol = cInfo.Name;
                                            JObject init = new JObject();
                                            init["Tag"] = _sMonitorSymbol;
                                            init["SelKey"] = symbol;
                                            init["SelName"] = args[iSub].Code;
                                            // Stored in compact form so GetSettingString can later
                                            // add GridType and the host can give it back through
                                            // SetSettingString.
                                            _sInitParam = init.ToString(Formatting.None);
                                   
                                            // Tag is set through BeginInvoke, so the assignment
                                            // runs on the control's dispatcher thread whatever
                                            // thread delivered the event.
                                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                                            {
                                                this.Tag = _sMonitorSymbol;//For NewTab Title
                                            }));

                                            // The query runs after setSymbolCollect, so it uses
                                            // the symbol just given to the view model.
                                            viewModel.QueryPos();
                                        }
                                        else
                                            mdiWindow.AddTab(cInfo, cInfo.Name, false);
                                    }
                                    return;
                                }
                            }
                            break;
                        }
                    // A filter message on this channel goes to the same handler as the dedicated
                    // filter platform and ends processing.
                    case EventPlatformChannelEnum.ViewChannel_PosService_FilterAccount:
                        {
                            FilterAccount(obj);
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Two payload shapes are accepted: (month, underlying, greeks) and (underlying, greeks),
        /// and the second leaves the month as "All". The update is dropped when the summary is
        /// empty, the view model is not ready, the Section has no mapped underlying, or the
        /// underlying differs from that mapping.
        /// </summary>
        private void SummaryPositionGreeksUpdate(object obj)
        {
            string strUnderlying = "";
            string strMonth = "All";
            UnderlyingSumPosGreeks posGreeks = null;

            //先取月份資料
            var args_month = obj as Tuple<string, string, UnderlyingSumPosGreeks>;
            // The three-item tuple is tried first; a payload matching neither shape leaves the
            // underlying empty and is dropped below.
            if (args_month != null)
            {
                strMonth = args_month.Item1;
                strUnderlying = args_month.Item2;
                posGreeks = args_month.Item3;
            }
            else
            {
                var args = obj as Tuple<string, UnderlyingSumPosGreeks>;
                if (args != null)
                {
                    strUnderlying = args.Item1;
                    posGreeks = args.Item2;
                }
            }

            // An empty underlying or a null greeks object ends processing here.
            if (strUnderlying.Length > 0 && posGreeks != null)
            {
                // An empty summary or a view model that is not ready drops the update; nothing
                // queues it for later.
                if (posGreeks.dctSummmary.Count() == 0 || viewModel.IsReady == false)
                {
                    return;
                }

                // _mapUnderlying links the view model's Section to its underlying; a Section
                // missing from it is logged at level 3 and the update is dropped.
                if (!PositionMonitorModule._mapUnderlying.ContainsKey(viewModel.Section))
                {
                    PositionMonitorModule.WriteLog("SummaryPositionGreeksUpdate:cant find:" + viewModel.Section, 3);
                    return;
                }
                // Only summaries whose underlying equals this mapped value are shown, so updates
                // for other underlyings on the shared channel are skipped.
                var verifying = PositionMonitorModule._mapUnderlying[viewModel.Section];

                // An empty month string from the three-item tuple also skips the update.
                if (strUnderlying == verifying && strMonth.Length > 0)
                {
                    Dictionary<string, SumPosGreeks> greeks = new Dictionary<string, SumPosGreeks>();
                    foreach (var key in posGreeks.dctSummmary.Keys)
                    {
                        // Each summary key is prefixed with the underlying and a dash, for example
                        // underlying "U" and key "K" give "U-K", which is the key form
                        // updateMonthGreeks receives.
                        string symbol_month = string.Format("{0}-{1}", strUnderlying, key);
                        greeks.Add(symbol_month, posGreeks.dctSummmary[key]);
                    }

                    if (greeks.Count() > 0)
                    {
                        // The month label from the payload, or "All" for the two-item shape, is
                        // passed with the re-keyed summaries.
                        viewModel.updateMonthGreeks(strMonth, greeks);
                    }
                }
            }
        }

        /// <summary>
        /// This is the host window used by AddTab in the add-product handler and by SetSettingItem.
        /// </summary>
        public void SetMdiWindow(IMdiWindow mdiWindow)
        {
            this.mdiWindow = mdiWindow;
        }

        /// <summary>
        /// The host calls this when it opens this view as a new tab for a product. It builds the
        /// same Tag, SelKey and SelName JSON as the first-load path, and a parameter that is not a
        /// ClassTypeInfo is ignored.
        /// </summary>
        public void SetNewTabParameter(IMdiWindow mdiWindow, object parameter)
        {
            var args = parameter as ClassTypeInfo;
            if (args != null)
            {
                _sMonitorSymbol = args.Name;
                JObject json = new JObject();
                json["Tag"] = _sMonitorSymbol;
                string symbol = args.ExchangeInfo.Code + "." + args.Code;
                json["SelKey"] = symbol;
                json["SelName"] = args.Code;
                _sInitParam = json.ToString(Formatting.None);
                viewModel.setSymbolCollect(symbol, args.Code);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    this.Tag = _sMonitorSymbol;//For NewTab Title
                }));
                // Before Loaded has set a channel, the query is left to SetChannelId, which runs
                // it once the Section is non-empty.
                if (channel != Guid.Empty)
                {
                    viewModel.QueryPos();
                }
            }
        }

        /// <summary>
        /// Returns the saved JSON with GridType added or overwritten (1 for ColumnGrid, 2 for
        /// RowGrid), and keeps the result in _sInitParam.
        /// </summary>
        public string GetSettingString()
        {
            // If parsing does not give a JSON object, a new one is used, so the result holds at
            // least GridType.
            JObject init = JsonConvert.DeserializeObject(_sInitParam) as JObject;
            if (init == null)
                init = new JObject();
            init["GridType"] = viewModel.GridType;
            _sInitParam = init.ToString(Formatting.None);
            return _sInitParam;
        }

        /// <summary>
        /// Accepts either the JSON form or a string of three parts split by "||" in the order
        /// SelKey||SelName||Tag. For example "A||B||C" becomes
        /// {"Tag":"C","SelKey":"A","SelName":"B"}.
        /// </summary>
        public void SetSettingString(string setting)
        {
            _sInitParam = setting;
            // IndexOf must be above 0, so a string that begins with "||" is not split and goes
            // straight to JSON parsing.
            if (setting.IndexOf("||") > 0)
            {
                string[] stringSeparators = new string[] { "||" };
                string[] ayStr = _sInitParam.Split(stringSeparators, StringSplitOptions.None);
                // Only exactly three parts are converted; any other count leaves the string
                // unchanged, and the JSON parse below then reads it as it is.
                if (ayStr.Count() == 3)
                {
                    JObject init = new JObject();
                    init["Tag"] = ayStr[2];
                    init["SelKey"] = ayStr[0];
                    init["SelName"] = ayStr[1];
                    _sInitParam = init.ToString(Formatting.None);
                }
            }
            // When all three keys are present, the symbol is restored and queried, and the layout
            // follows the saved GridType.
            JObject setting_obj = JsonConvert.DeserializeObject(_sInitParam) as JObject;
            //[{"SelKey":"TAIFEX.MXFR1","SelName":"CON0","Tag":"Position-TMF|PositionMonitor"}]
            if (setting_obj["Tag"] != null && setting_obj["SelKey"] != null && setting_obj["SelName"] != null)
            {
                // Marks the shared flag as loaded, so add-product events with IsAddNewTab open
                // tabs instead of replacing this restored symbol.
                _FirstLoaded = true;
                _sMonitorSymbol = (setting_obj["Tag"]).ToString();
                this.Tag = _sMonitorSymbol;//For NewTab Title
                viewModel.setSymbolCollect((setting_obj["SelKey"]).ToString(), (setting_obj["SelName"]).ToString());
                viewModel.QueryPos();

                // Only GridType 2 switches to the RowGrid layout; any other value keeps the
                // ColumnGrid layout from XAML.
                if ((setting_obj["GridType"]).ToDecimal() == 2)
                {
                    ColumnGrid.Visibility = Visibility.Hidden;
                    viewModel.GridType = 2;
                    RowGrid.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Builds the four settings items once: ChangeType plus three checkable toggles that start
        /// checked. Their headers come from resources with English fallbacks, and each Tag names
        /// its action in Item_Click.
        /// </summary>
        private void SetSettingItem()
        {
            if (list_menuItem.Count == 0)
            {
                MenuItem item = null;
                item = new MenuItem();
                list_menuItem.Add(item);
                item.Header = I4Framework.Func.GetResource("PositionMonitor.ChangeType", "ChangeType").ToString();
                item.Tag = "ChangeType";
                item.Click += Item_Click;

                item = new MenuItem();
                list_menuItem.Add(item);
                item.IsCheckable = true;
                item.IsChecked = true;
                item.Header = I4Framework.Func.GetResource("PositionMonitor.HideNoPos", "HideNoPos").ToString();
                item.Tag = "HideNoPos";
                item.Click += Item_Click;

                item = new MenuItem();
                list_menuItem.Add(item);
                item.IsCheckable = true;
                item.IsChecked = true;
                item.Header = I4Framework.Func.GetResource("PositionMonitor.ShowMonth", "ShowMonth").ToString();
                item.Tag = "ShowMonth";
                item.Click += Item_Click;

                item = new MenuItem();
                list_menuItem.Add(item);
                item.IsCheckable = true;
                item.IsChecked = true;
                item.Header = I4Framework.Func.GetResource("PositionMonitor.ShowToday", "ShowToday").ToString();
                item.Tag = "ShowToday";
                item.Click += Item_Click;


            }
            // Without a host window the items stay built but are not shown; the next Loaded event
            // tries again.
            if (mdiWindow != null)
            {
                mdiWindow.SetSettingItem(list_menuItem);
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree: each child is checked before its subtree is
        /// searched, the first match of the type is returned, and null means there was none.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
      where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is childItem)
                    return (childItem)child;

                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Dispatches on the clicked item's Tag. Every case ends in chgGridData, so the shown data
        /// is rebuilt after each change.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e)
        {
            MenuItem nToggle = sender as MenuItem;
            if (nToggle != null && nToggle.Tag != null)
            {
                string cHeader = nToggle.Tag.ToString();
                // ShowMonth and ShowToday invert the view model flag instead of reading IsChecked,
                // so the flag and the checkmark stay in step only while they start equal.
                if (cHeader == "ShowMonth")
                {
                    if (viewModel.IsShowMonth)
                    {
                        viewModel.IsShowMonth = false;
                    }
                    else
                    {
                        viewModel.IsShowMonth = true;
                    }
                    viewModel.chgGridData();
                }
                else if (cHeader == "ShowToday")
                {
                    if (viewModel.IsShowToday)
                    {
                        viewModel.IsShowToday = false;
                    }
                    else
                    {
                        viewModel.IsShowToday = true;
                    }
                    viewModel.chgGridData();
                }
                else if (cHeader == "HideNoPos")
                {
                    // HideNoPos copies the item's checkmark, so its state always follows the menu.
                    viewModel.IsHideNoPos = (bool)nToggle.IsChecked;
                    viewModel.chgGridData();
                }
                else if (cHeader == "ChangeType")
                {
                    // ChangeType swaps between GridType 1, the ColumnGrid, and GridType 2, the
                    // RowGrid, by hiding one grid and showing the other.
                    if (viewModel.GridType == 1)
                    {
                        ColumnGrid.Visibility = Visibility.Hidden;
                        viewModel.GridType = 2;
                        // Each switch applies the saved settings again before showing the grid, so
                        // changes made in the other layout take effect. As on load, reordering
                        // columns during restore does not save the settings back.
                        RowDataGrid.ColumnDisplayIndexChanged -= RowGrid_ColumnDisplayIndexChanged;
                        RestoreRowColumnSetting();
                        RowDataGrid.ColumnDisplayIndexChanged += RowGrid_ColumnDisplayIndexChanged;
                        RowGrid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Switching back re-applies the saved ColumnGrid order, visibility, bold
                        // and alignment before the grid is shown; this path has no display-index
                        // event to detach.
                        ColumnGrid.Visibility = Visibility.Visible;
                        viewModel.GridType = 1;
                        RestoreColumnSetting();
                        RowGrid.Visibility = Visibility.Hidden;
                    }
                    viewModel.chgGridData();
                }
            }
        }
        /// <summary>
        /// The Tag of the context-menu item picks the dialog target: 1 is RowDataGrid and 2 is
        /// ColumnGrid. Any other number does nothing, and a Tag that does not parse as an integer
        /// throws and is logged.
        /// </summary>
        private void Meunitem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem nToggle = sender as MenuItem;
            try
            {
                int nTag = int.Parse(nToggle.Tag.ToString());

                switch (nTag)
                {
                    case 1:
                        {
                            // The mouse position relative to the item is converted to screen
                            // coordinates, which ShowSettingWindow then offsets to place the
                            // dialog.
                            Point p = Mouse.GetPosition(nToggle);
                            Point point = nToggle.PointToScreen(p);
                            ShowSettingWindow(point, RowDataGrid);
                            break;
                        }
                    case 2:
                        {
                            Point p = Mouse.GetPosition(nToggle);
                            Point point = nToggle.PointToScreen(p);
                            ShowSettingWindow(point, ColumnGrid);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                var stackTrace = new System.Diagnostics.StackTrace(ex, true);
                var line = stackTrace.GetFrame(0).GetFileLineNumber();
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + "  " + line + System.Environment.NewLine + ex.StackTrace });
            }
        }


        /// <summary>
        /// Copies the DataGrid's computed horizontal scroll-bar visibility into IsHScrollVis, and
        /// only when it differs, which shows or collapses border_hscroll.
        /// </summary>
        private void RowGridScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var vs = this.FindVisualChild<ScrollViewer>(RowDataGrid);

            if (IsHScrollVis != vs.ComputedHorizontalScrollBarVisibility)
                //如果 UI 不一致,就顯示 ScrollBar
                IsHScrollVis = vs.ComputedHorizontalScrollBarVisibility;
        }

        /// <summary>
        /// Only wheel events from vScroll are handled. Each event moves the view by 22 units, the
        /// height ColumnGrid gives a visible row, and scrolling up stops at 0.
        /// </summary>
        private void RowDataGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if ((sender as ScrollViewer) == vScroll)//RowData同步捲動
            {
                double position = vScroll.VerticalOffset;
                if (e.Delta > 0) //Scroll UP
                {
                    position -= 22;
                    if (position < 0)
                    {
                        position = 0;
                    }
                    vScroll.ScrollToVerticalOffset(position);
                }
                else //Scroll DOWN
                {
                    position += 22;
                    if (position > vScroll.MaxHeight)
                    {
                        position = vScroll.MaxHeight;
                    }
                }
                vScroll.ScrollToVerticalOffset(position);
            }
        }

        /// <summary>
        /// The vertical scroll bar shows only while the mouse is over the viewer; on leave it is
        /// hidden again.
        /// </summary>
        private void ScrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as ScrollViewer).VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }

        private void ScrollViewer_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as ScrollViewer).VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        /// <summary>
        /// Any value other than Visible, including Hidden, collapses border_hscroll, so it takes no
        /// layout space.
        /// </summary>
        public Visibility IsHScrollVis
        {
            get { return _hScrollVis; }

            set
            {
                _hScrollVis = value;
                if (_hScrollVis == Visibility.Visible)
                {
                    border_hscroll.Visibility = _hScrollVis;
                }
                else
                    border_hscroll.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A click on a ColumnGrid border selects its row. The row index becomes
        /// ColumnGridSelectIndex, and only when it changes is every GridDataInfo told, so the cells
        /// can show the selection.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var nBorder = sender as Border;
            if (nBorder != null)
            {
                int last_setting = viewModel.ColumnGridSelectIndex;
                // The row is read from the clicked border itself, so clicks on the header and on
                // any value cell of the same row select the same index.
                viewModel.ColumnGridSelectIndex = Grid.GetRow(nBorder);
                if (last_setting != viewModel.ColumnGridSelectIndex)
                {
                    foreach (var item in list_gridItem)
                    {
                        item.SetColumnGridSelectIndex(viewModel.ColumnGridSelectIndex);
                    }
                }
            }
        }

        #region 解除註冊
        /// <summary>
        /// Undoes the framework registration and the three subscriptions that SetChannelId makes,
        /// then disposes the view model; a platform that was never fetched is skipped.
        /// </summary>
        public void Dispose()
        {
            I4Framework.Func.UnRegisterMessage(this, "PositionMonitor_ResetToGridDefault");
            if (eventPlatform != null)
            {
                eventPlatform.Unsubscribe(OnEventPlatformMessage);
            }
            if (eventPlatformPositionService != null)
            {
                eventPlatformPositionService.Unsubscribe(SummaryPositionGreeksUpdate);
            }
            if (eventPlatformFilterAccount != null)
            {
                eventPlatformFilterAccount.Unsubscribe(FilterAccount);
            }
            viewModel.Dispose();
        }
        #endregion


        #region 測試用
        /// <summary>
        /// Rebuilds ColumnGrid's data columns for the given months. It first keeps only the
        /// column-0 headers, then adds a Position block when ShowMonth is on, then a Day block. The
        /// caller's list gets the total entry appended when ShowMonth is on.
        /// </summary>
        public void resetColGrid(List<string> arList)
        {
            list_gridItem.Clear();
            // More than one column definition means a previous build exists. Its value cells,
            // titles and separators are removed, and the headers are recorded again by row.
            if (ColumnGrid.ColumnDefinitions.Count > 1)
            {
                m_mapColumnTag.Clear();
                // The children are copied to a list first, so removing from ColumnGrid.Children
                // inside the loop does not disturb the enumeration.
                List<Border> children = ColumnGrid.Children.Cast<Border>().ToList();
                foreach (var child in children)
                {
                    if (Grid.GetColumn(child) == 0)
                    {
                        var eIndex = Grid.GetRow(child);
                        if (!m_mapColumnTag.ContainsKey(eIndex))
                        {
                            List<Border> list = new List<Border>();
                            m_mapColumnTag.Add(eIndex, list);
                        }
                        m_mapColumnTag[eIndex].Add(child);
                    }
                    else
                        ColumnGrid.Children.Remove(child);
                }
                // Removes every column definition except column 0, which holds the field names.
                ColumnGrid.ColumnDefinitions.RemoveRange(1, ColumnGrid.ColumnDefinitions.Count - 1);
            }
            else
            {
                // On a first build there are no value cells yet, so the headers are only recorded
                // by their row.
                List<Border> children = ColumnGrid.Children.Cast<Border>().ToList();
                foreach (var child in children)
                {
                    if (Grid.GetColumn(child) == 0)
                    {
                        var eIndex = Grid.GetRow(child);
                        if (!m_mapColumnTag.ContainsKey(eIndex))
                        {
                            List<Border> list = new List<Border>();
                            m_mapColumnTag.Add(eIndex, list);
                        }
                        m_mapColumnTag[eIndex].Add(child);
                    }
                }
            }
            // Row 0 is the title row for the "Position" and "Day" block headers; it is 22 units
            // tall with months and collapsed to 0 without them.
            RowDefinition titleRow = ColumnGrid.RowDefinitions.First();
            // The list is copied before the total entry is added below, so clearColGrid rebuilds
            // from the plain month list.
            m_list_month = arList.ToList();
            string strTotal = I4Framework.Func.GetResource("PositionTracker.TGrid00", "Sum").ToString();

            int nPlus = 0;
            if (viewModel.IsShowMonth)
            {
                titleRow.Height = new GridLength(22);
                // The total entry is appended last, so it becomes the rightmost column of the
                // Position block.
                arList.Add(strTotal);

                foreach (string k in arList)
                {
                    // nIdx is the entry's position from IndexOf; the entry at position c goes to
                    // grid column c+1, after the field-name column.
                    int nIdx = arList.IndexOf(k);
                    Border bComponent = new Border();
                    bComponent.Background = this.Resources["GridHeaderBG"] as SolidColorBrush;
                    bComponent.Tag = k;

                    TextBlock tblComponent = new TextBlock();
                    tblComponent.Style = this.Resources["ColumnSpanHeaderTextStyle"] as Style;
                    // Month labels drop their first two characters, so a six-character entry shows
                    // its last four. A month entry shorter than two characters makes Substring
                    // throw.
                    tblComponent.Text = (k == strTotal ? k : k.Substring(2));
                    tblComponent.Tag = k;
                    bComponent.Child = tblComponent;

                    Grid.SetColumn(bComponent, nIdx + 1);
                    Grid.SetRow(bComponent, 1);

                    ColumnDefinition cdef = new ColumnDefinition();
                    string section;
                    // The section key, "Position-<month>" or "Position-Total", selects the
                    // PositionSummary that both the width and the cell bindings read.
                    if (k != strTotal)
                        section = string.Format("Position-{0}", k);
                    else
                        section = "Position-Total";
                    PositionMonitor.DataModels.PositionSummary data = viewModel.getColumnSummary(section);
                    // With HideNoPos, a month without a summary gets width 0, and one with a
                    // summary has its width bound through IsEnableConverter to TotalQty and
                    // TodayFillQty, so it follows those values as they change.
                    if (viewModel.IsHideNoPos && (k != strTotal))
                    {
                        if (data == null)
                        {
                            cdef.Width = new GridLength(0);
                        }
                        else//再細分月份區間有沒有部位
                        {
                            MultiBinding mWidthBinding = new MultiBinding();
                            mWidthBinding.Converter = new IsEnableConverter();

                            var widgetWidth = new Binding();
                            widgetWidth.Path = new PropertyPath("TotalQty");
                            widgetWidth.Source = data;
                            widgetWidth.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                            mWidthBinding.Bindings.Add(widgetWidth);

                            var deltaWidgetWidth = new Binding();
                            deltaWidgetWidth.Path = new PropertyPath("TodayFillQty");
                            deltaWidgetWidth.Source = data;
                            deltaWidgetWidth.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                            mWidthBinding.Bindings.Add(deltaWidgetWidth);

                            mWidthBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

                            BindingOperations.SetBinding(cdef, ColumnDefinition.WidthProperty, mWidthBinding);
                        }
                    }
                    else//全部
                    {
                        // Without HideNoPos, and always for the total column, the column shares
                        // the width equally by star sizing.
                        cdef.Width = new GridLength(1, GridUnitType.Star);
                    }

                    ColumnGrid.ColumnDefinitions.Add(cdef);
                    ColumnGrid.Children.Add(bComponent);

                    // The first position column is built with type 1 and the others with 2;
                    // setBindValue passes the type to each cell's GridDataInfo.
                    if (nIdx == 0)
                        setBindValue(k, section, nIdx, 1);
                    else
                        setBindValue(k, section, nIdx, 2);
                }
                // nPlus counts the columns used by the Position block; for example three months
                // plus the total give 4.
                nPlus = arList.Count;

                {
                    // This title border stays in row 0 and spans every Position column, starting
                    // at column 1.
                    string strPos = I4Framework.Func.GetResource("PositionMonitor.TotalPos", "Position").ToString();
                    Border bComponent = new Border();
                    bComponent.Background = this.Resources["GridHeaderBG"] as SolidColorBrush;
                    bComponent.Tag = strPos;
                    {
                        TextBlock tblComponent = new TextBlock();
                        tblComponent.Style = this.Resources["ColumnSpanHeaderTextStyle"] as Style;
                        tblComponent.Text = strPos;
                        tblComponent.Tag = strPos;
                        bComponent.Child = tblComponent;

                        Grid.SetColumn(bComponent, 1);
                        Grid.SetColumnSpan(bComponent, nPlus);

                        ColumnGrid.Children.Add(bComponent);

                        // With ShowToday, a 5-unit separator column follows the Position block,
                        // and nPlus grows by one, so the Day columns start after it. With three
                        // months, the Position columns are 1 to 4, the separator is 5 and the Day
                        // columns start at 6.
                        if (viewModel.IsShowToday)//多塞一個
                        {
                            Border spreadLine = new Border();
                            spreadLine.Tag = "SpreadLine";
                            Rectangle rcComponent = new Rectangle();
                            rcComponent.StrokeThickness = 5;
                            rcComponent.Stroke = new SolidColorBrush { Color = Color.FromRgb(20, 20, 20) };//#FF141414
                            rcComponent.Width = 5;
                            rcComponent.HorizontalAlignment = HorizontalAlignment.Right;
                            spreadLine.Child = rcComponent;

                            ColumnDefinition cdef = new ColumnDefinition();
                            cdef.Width = new GridLength(5);
                            ColumnGrid.ColumnDefinitions.Add(cdef);

                            nPlus++;

                            Grid.SetColumn(spreadLine, nPlus);
                            Grid.SetRowSpan(spreadLine, 34);

                            ColumnGrid.Children.Add(spreadLine);
                        }
                    }
                }
            }
            else
            {
                // Without months, the title row is collapsed, and the loop below builds only plain
                // total columns.
                titleRow.Height = new GridLength(0);
            }

            // nIdx2 counts only the entries that reach the end of the loop, so entries skipped by
            // continue do not advance it.
            int nIdx2 = 0;//For showSummary
            foreach (string k in arList)
            {
                // Day columns are offset by nPlus, so they sit after the Position block and any
                // separator.
                int nIdx = arList.IndexOf(k) + nPlus;
                Border bComponent = new Border();
                bComponent.Background = this.Resources["GridHeaderBG"] as SolidColorBrush;
                bComponent.Tag = k;

                TextBlock tblComponent = new TextBlock();
                tblComponent.Style = this.Resources["ColumnSpanHeaderTextStyle"] as Style;
                string section;
                ColumnDefinition cdef = new ColumnDefinition();
                // In month mode, a Day column is added for each entry only when ShowToday is on;
                // its section is "Day-<month>" or "Day-Total".
                if (viewModel.IsShowMonth)
                {
                    if (!viewModel.IsShowToday)
                        continue;
                    tblComponent.Text = (k == strTotal ? k : k.Substring(2));
                    if (k != strTotal)
                        section = string.Format("Day-{0}", k);
                    else
                        section = "Day-Total";

                    PositionMonitor.DataModels.PositionSummary data = viewModel.getColumnSummary(section);

                    // With HideNoPos, a Day column without a summary is collapsed, and one with a
                    // summary takes its width from TodayFillQty through ValueToWidthConverter.
                    if (viewModel.IsHideNoPos && (k != strTotal))
                    {
                        if (data == null)
                        {
                            cdef.Width = new GridLength(0);
                        }
                        else
                        {
                            Binding widthBinding = new Binding();
                            widthBinding.Path = new PropertyPath("TodayFillQty");
                            widthBinding.Source = data;
                            widthBinding.Converter = new ValueToWidthConverter();
                            widthBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                            BindingOperations.SetBinding(cdef, ColumnDefinition.WidthProperty, widthBinding);
                        }
                    }
                    else//全部
                    {
                        cdef.Width = new GridLength(1, GridUnitType.Star);
                    }
                }
                else
                {
                    // Without months, the first entry becomes the Position-Total column, and each
                    // later entry becomes a Day-Total column only when ShowToday is on.
                    cdef.Width = new GridLength(1, GridUnitType.Star);
                    tblComponent.Text = k;
                    if (nIdx2 == 0)
                        section = "Position-Total";
                    else
                    {
                        if (!viewModel.IsShowToday)
                            continue;
                        section = "Day-Total";
                    }
                }
                tblComponent.Tag = k;
                bComponent.Child = tblComponent;

                Grid.SetColumn(bComponent, nIdx + 1);
                Grid.SetRow(bComponent, 1);

                ColumnGrid.ColumnDefinitions.Add(cdef);
                ColumnGrid.Children.Add(bComponent);

                // The column for the last list entry is built with type 3 and the others with 2.
                if(nIdx2 != arList.Count - 1)
                    setBindValue(k, section, nIdx, 2);
                else
                    setBindValue(k, section, nIdx, 3);
                nIdx2++;
            }

            // The "Day" title starts right after the Position block and its separator, and spans
            // nPlus columns.
            if (viewModel.IsShowToday && viewModel.IsShowMonth)
            {
                string strToday = I4Framework.Func.GetResource("PositionMonitor.TodayPos", "Day").ToString();
                Border bComponent = new Border();
                bComponent.Background = this.Resources["GridHeaderBG"] as SolidColorBrush;
                bComponent.Tag = strToday;

                TextBlock tblComponent = new TextBlock();
                tblComponent.Style = this.Resources["ColumnSpanHeaderTextStyle"] as Style;
                tblComponent.Text = strToday;
                tblComponent.Tag = strToday;
                bComponent.Child = tblComponent;

                Grid.SetColumn(bComponent, 1 + nPlus);
                Grid.SetColumnSpan(bComponent, nPlus);

                ColumnGrid.Children.Add(bComponent);
            }
        }

        /// <summary>
        /// Rebuilds the grid from the stored month list. The stored copy is emptied first, and
        /// resetColGrid fills it again from the list it receives.
        /// </summary>
        public void clearColGrid()
        {
            List<string> arList = m_list_month.ToList();
            m_list_month.Clear();
            resetColGrid(arList);
        }

        /// <summary>
        /// Fills one ColumnGrid column, at grid column index+1, with a value cell for each field
        /// row from 2 to the last, bound to the PositionSummary for mapKey. Rows 0 and 1 hold the
        /// block title and the month header.
        /// </summary>
        private void setBindValue(string month, string mapKey, int index, int nType = 2)
        {
            PositionMonitor.DataModels.PositionSummary data = viewModel.getColumnSummary(mapKey);
            int nRowCnt = ColumnGrid.RowDefinitions.Count;

            List<string> list_col = new List<string>();
            // The saved order says which field each row shows: entry idx holds the original row of
            // the field now at row idx, the same string RestoreColumnSetting uses to move the
            // headers.
            var custom_index = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnIndex", ("")).ToString();
            if (custom_index != "")
            {
                list_col = (custom_index).Split(',').ToList();
            }

            // Field rows start at 2, because rows 0 and 1 are the title and header rows.
            for (int idx = 2; idx < nRowCnt; idx++)
            {
                Border border_temp = new Border();
                border_temp.Style = this.Resources["Border_Value"] as Style;
                border_temp.Tag = month;
                TextBlock temp = new TextBlock();
                temp.Foreground = this.Resources["DataGridFG"] as SolidColorBrush;
                temp.FontSize = 13;
                temp.HorizontalAlignment = HorizontalAlignment.Right;
                temp.Margin = new Thickness(5, 3, 15, 0);
                temp.Tag = month;
                // nIndx is the field's place among the field rows; it indexes the bold and
                // alignment lists, and entries they lack mean normal weight and right alignment.
                int nIndx = idx - 2;
                if (nIndx < colBoldSetting.Count)
                {
                    if (colBoldSetting[nIndx] == 1)
                    {
                        temp.FontWeight = FontWeights.Bold;
                    }
                }

                Binding valueBinding = new Binding();
                // Without a saved entry for this row, the row's own index picks the field.
                int nOriginalIndex = idx;
                // A saved entry that is not an integer makes int.Parse throw out of this method.
                if (list_col.Count > idx)
                {
                    nOriginalIndex = int.Parse(list_col[idx]);
                }
                // Subtracting one gives the case number. With no saved order, row 2 gives case 1
                // (QtyDelta). With the order "0,1,3,2", row 2 reads 3 and gives case 2
                // (QtyDelta2).
                nOriginalIndex--;

                // The Greek fields, the time value and the estimated commission go through
                // NumToStringConverter with parameter "1"; the counters, quantities and strings
                // bind directly.
                switch (nOriginalIndex)
                {
                    case 1:
                        valueBinding.Path = new PropertyPath("QtyDelta");//"Δ");//Delta
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 2:
                        valueBinding.Path = new PropertyPath("QtyDelta2");//"Δ2");
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 3:
                        valueBinding.Path = new PropertyPath("QtyGamma2");//"Γ2");
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 4:
                        valueBinding.Path = new PropertyPath("QtyGamma");//"Γ");
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 5:
                        valueBinding.Path = new PropertyPath("QtyTheta"); //"Θ");
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 6:
                        valueBinding.Path = new PropertyPath("QtyVega");//"V");
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 7:
                        valueBinding.Path = new PropertyPath("QtyRho");
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 8:
                        valueBinding.Path = new PropertyPath("QtyCharm");//--GreekCol.CHARM
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 9:
                        valueBinding.Path = new PropertyPath("QtyVanna");//--GreekCol.VANNA
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 10:
                        valueBinding.Path = new PropertyPath("QtyVomma");//--GreekCol.VOMMA
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 11:
                        valueBinding.Path = new PropertyPath("QtySpeed");//--GreekCol.SPEED
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 12:
                        valueBinding.Path = new PropertyPath("QtyZomma");//--GreekCol.ZOMMA
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 13:
                        valueBinding.Path = new PropertyPath("CallOI");
                        break;
                    case 14:
                        valueBinding.Path = new PropertyPath("PutOI");
                        break;
                    case 15:
                        valueBinding.Path = new PropertyPath("NetOI");
                        break;
                    case 16:
                        valueBinding.Path = new PropertyPath("TodayNetQty");//"今淨部位"==今成交部位
                        break;
                    case 17:
                        valueBinding.Path = new PropertyPath("TodayFillQty");//"今成交部位"
                        break;
                    case 18:
                        valueBinding.Path = new PropertyPath("QtyTimeValue");//"TimeValue";
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    case 19:
                        valueBinding.Path = new PropertyPath("PNL");//"PNL";//timeval * qty * pointvalue = pnl
                        break;
                    case 20:
                        valueBinding.Path = new PropertyPath("TheoPNL");//"今平倉損益";//timeval * qty * pointvalue = pnl
                        break;
                    case 21:
                        valueBinding.Path = new PropertyPath("RightQty");//"行權";
                        break;
                    case 22:
                        valueBinding.Path = new PropertyPath("YdOrgNetQty");//"昨日留倉"
                        break;
                    case 23:
                        valueBinding.Path = new PropertyPath("TotalQty");//"留倉位";
                        break;
                    case 24:
                        valueBinding.Path = new PropertyPath("OpenQtyString");//"開留/留倉";
                        break;
                    case 25:
                        valueBinding.Path = new PropertyPath("PosFillRatio");//"成交率";
                        break;
                    case 26:
                        valueBinding.Path = new PropertyPath("OrderNumbers");//"送單數";
                        break;
                    case 27:
                        valueBinding.Path = new PropertyPath("DealNumbers");//"成交數";
                        break;
                    case 28:
                        valueBinding.Path = new PropertyPath("DeleteNumbers");//"刪單數";
                        break;
                    case 29:
                        valueBinding.Path = new PropertyPath("CallPosString");//"買賣權部位";
                        break;
                    case 30:
                        valueBinding.Path = new PropertyPath("PutPosString");//"買賣權部位";
                        break;
                    case 31:
                        valueBinding.Path = new PropertyPath("TotalPosString");//"買賣權部位";
                        break;
                    case 32:
                        valueBinding.Path = new PropertyPath("EstCommissionString"); //"預估手續費";
                        valueBinding.Converter = new NumToStringConverter();
                        valueBinding.ConverterParameter = "1";
                        break;
                    // A number outside 1 to 32 leaves Path unset, so the cell binds to the summary
                    // object itself.
                    default: break;
                }
                // Each binding is explicit about its source; PropertyChanged on the summary
                // updates the text.
                valueBinding.Source = data;
                valueBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(temp, TextBlock.TextProperty, valueBinding);

                temp.DataContext = data;
                Viewbox viewbox = new Viewbox();
                // An alignment code outside 0 to 2 leaves the Viewbox at its default alignment; a
                // missing code gives right alignment.
                if (nIndx < colAlignSetting.Count)
                {
                    if (colAlignSetting[nIndx] == 0)
                    {
                        viewbox.HorizontalAlignment = HorizontalAlignment.Left;
                    }
                    else if (colAlignSetting[nIndx] == 1)
                    {
                        viewbox.HorizontalAlignment = HorizontalAlignment.Center;
                    }
                    else if (colAlignSetting[nIndx] == 2)
                    {
                        viewbox.HorizontalAlignment = HorizontalAlignment.Right;
                    }
                }
                else
                {
                    viewbox.HorizontalAlignment = HorizontalAlignment.Right;
                }
                viewbox.Child = temp;
                border_temp.Child = viewbox;

                // The cell's row and type go into a GridDataInfo, which becomes the border's
                // DataContext and is kept in list_gridItem for selection updates.
                GridDataInfo gridData = new GridDataInfo(idx, nType);
                list_gridItem.Add(gridData);
                border_temp.DataContext = gridData;

                // Adding the cell to its row's list lets the reorder and restyle code move or
                // format it together with the header.
                if (!m_mapColumnTag.ContainsKey(idx))
                {
                    List<Border> list = new List<Border>();
                    m_mapColumnTag.Add(idx, list);
                }
                m_mapColumnTag[idx].Add(border_temp);

                // The cell's grid position follows its column index and field row, matching the
                // header border for that column.
                Grid.SetColumn(border_temp, index + 1);
                Grid.SetRow(border_temp, idx);
                ColumnGrid.Children.Add(border_temp);
            }
        }

        #endregion


        #region 篩選帳號

        /// <summary>
        /// Expects EventPlatformArgs whose Args is a List&lt;string&gt;; any other payload is
        /// ignored. The list is copied before filtering is applied.
        /// </summary>
        private void FilterAccount(object obj)
        {
            EventPlatformArgs e = obj as EventPlatformArgs;
            if (e != null)
            {
                // Args must be exactly a List<string>; other collection types make the cast give
                // null.
                List<string> args = e.Args as List<string>;
                if (args != null)
                {
                    list_filter_account = args.ToList();
                    DoFilterAccount();
                }
            }
        }

        /// <summary>
        /// The filtering itself is done by the view model.
        /// </summary>
        private void DoFilterAccount()
        {
            viewModel.DoFilterAccount();
        }

        #endregion

        #region 使用者設定:RowGrid

        //欄位位置和欄位顯示 更動完儲存(for RowDataGrid)
        private void SaveRowColumnSetting()
        {
            // Writes the RowDataGrid settings as two comma lists. The visible list is a leading 1
            // followed by 1 or 0 for each column in Columns order. The order list puts 0 first,
            // and then slot d+1 holds the 1-based Columns position of the column shown at display
            // index d.
            try
            {
                List<int> list_col = new List<int>();
                // The leading 1 takes the place of ColumnGrid row 0, so entry n refers to the same
                // field in both layouts.
                list_col.Add(1);
                // The array is one longer than the column count, and slot 0 is fixed at 0.
                int[] col_order = new int[RowDataGrid.Columns.Count + 1];
                col_order[0] = 0;
                int nIndex = 1;
                // Example: three columns where the second and third have swapped display positions
                // give the order string "0,1,3,2".
                foreach (var item in RowDataGrid.Columns)
                {
                    if (item is DataGridTextColumn)
                    {
                        DataGridTextColumn column = item as DataGridTextColumn;
                        list_col.Add(column.Visibility == Visibility.Visible ? 1 : 0);
                        // nIndex advances for every column, so the positions written stay aligned
                        // with Columns even if a column is neither a text nor a template column.
                        col_order[column.DisplayIndex + 1] = nIndex;
                    }
                    else if (item is DataGridTemplateColumn)
                    {
                        DataGridTemplateColumn column = item as DataGridTemplateColumn;
                        list_col.Add(column.Visibility == Visibility.Visible ? 1 : 0);
                        col_order[column.DisplayIndex + 1] = nIndex;
                    }
                    nIndex++;
                }
                // Both strings go to the shared app properties that RestoreRowColumnSetting,
                // RestoreColumnSetting and setBindValue read back.
                I4Framework.Func.SetAppCommonProperty("PositionMonitor_ColumnVisible", string.Join(",", list_col.ToArray()), false, null);
                I4Framework.Func.SetAppCommonProperty("PositionMonitor_ColumnIndex", string.Join(",", col_order.ToArray()), false, null);
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        //欄位位置和欄位顯示 還原(for RowDataGrid)
        private void RestoreRowColumnSetting()
        {
            // Reads the visibility and order strings from the app properties and the bold and
            // alignment lists from UserSetting.ini. Only DataGridTextColumns are styled. A failure
            // anywhere is logged and skips the rest, including the reorder.
            try
            {
                //設定Column可視度
                var colVisible = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnVisible", ("")).ToString();
                var colIndexOrder = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnIndex", ("")).ToString();
                // The ini path is the application root plus UserSetting.ini; the same file is
                // written by the single-field ModifyColumnSetting overloads.
                var cFile = I4Framework.Prop.AppRootPath + "UserSetting.ini";

                //粗體設定 Column Bold
                string colBold = Util.ReadValue("PositionMonitor", "ColumnBold", cFile, "");
                List<int> column_bold = new List<int>();
                if (colBold != "")
                {
                    // A leading placeholder shifts the ini entries by one, so ini entry j applies
                    // to Columns[j+1] here and to ColumnGrid row j+2 in setBindValue.
                    column_bold.Add(0);
                    foreach (string i in colBold.Split(','))
                    {
                        if (i == "1")
                        {
                            column_bold.Add(1);
                        }
                        else
                        {
                            column_bold.Add(0);
                        }
                    }
                }

                List<int> column_align = new List<int>();
                string colAlign = Util.ReadValue("PositionMonitor", "ColumnAlign", cFile, "");
                if (colAlign != "")
                {
                    column_align.Add(2);
                    foreach (string i in colAlign.Split(','))
                    {
                        int result = 2;
                        // TryParse sets result to 0 when it fails, so an unreadable entry means
                        // left alignment, not the initial 2.
                        int.TryParse(i, out result);
                        column_align.Add(result);
                    }
                }

                List<string> list_visible = new List<string>();
                //設定Column可視度
                if (colVisible != "")
                {
                    string[] ayVisible = (colVisible).Split(',');
                    foreach (var str in ayVisible)
                    {
                        list_visible.Add(str);
                    }
                    // Dropping the leading entry lines the list up with Columns, so entry k is
                    // Columns[k].
                    list_visible.RemoveAt(0);

                    if (list_visible.Count < RowDataGrid.Columns.Count)
                    {
                        // Padded to the column count, so a column with no saved entry is hidden.
                        for (int nItr = 1; nItr <= RowDataGrid.Columns.Count - (ayVisible.Length - 1); nItr++)
                        {
                            list_visible.Add("0");
                        }
                    }
                }

                // With nothing saved at all, the columns keep their XAML settings. Once any list
                // exists, every text column's cell style is set again, with right alignment by
                // default.
                if (column_align.Count > 0 || column_bold.Count > 0 || list_visible.Count > 0)
                {
                    //設定Column可視度
                    foreach (var o in RowDataGrid.Columns)
                    {
                        // Template columns are not text columns, so they keep their XAML
                        // visibility, weight and style here.
                        DataGridTextColumn proper = o as DataGridTextColumn;
                        if (proper != null)
                        {
                            int nIndex = RowDataGrid.Columns.IndexOf(proper);
                            if (list_visible.Count > nIndex)
                            {
                                if (list_visible[nIndex] == "0")
                                {
                                    proper.Visibility = Visibility.Hidden;
                                }
                                else
                                {
                                    proper.Visibility = Visibility.Visible;
                                }
                            }

                            if (column_bold.Count > nIndex)
                            {
                                if (column_bold[nIndex] == 1)
                                {
                                    ((DataGridTextColumn)RowDataGrid.Columns[nIndex]).FontWeight = FontWeights.Bold;
                                }
                                else
                                {
                                    ((DataGridTextColumn)RowDataGrid.Columns[nIndex]).FontWeight = FontWeights.Normal;
                                }
                            }

                            // Right alignment is used when no alignment entry exists for the
                            // column.
                            string sName = "RightAlignedCellStyle";
                            if (column_align.Count > nIndex)
                            {
                                if (column_align[nIndex] == 0)
                                {
                                    sName = "LeftAlignedCellStyle";
                                }
                                else if (column_align[nIndex] == 1)
                                {
                                    sName = "CenterAlignedCellStyle";
                                }
                            }
                            ((DataGridTextColumn)RowDataGrid.Columns[nIndex]).CellStyle = I4Framework.Func.GetResource(sName) as Style;
                        }
                    }
                }
                // Runs whether or not the other settings exist; an empty order string changes
                // nothing.
                SetRowColumnIndex(colIndexOrder);
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        /// <summary>
        /// Any display-index change while this handler is attached, by a user drag or by code
        /// setting DisplayIndex, saves both strings.
        /// </summary>
        private void RowGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            SaveRowColumnSetting();
        }
        #endregion

        #region 使用者設定:ColumnGrid

        //欄位顯示 更動完儲存(for ColumnGrid)
        private void SaveColumnSetting()
        {
            // Writes ColumnGrid visibility as one entry per RowDefinition, 1 for a row with height
            // and 0 for a collapsed one. Entry 0 reflects the title row, which ShowMonth controls.
            try
            {
                List<int> colHeight = new List<int>();
                foreach (RowDefinition row in ColumnGrid.RowDefinitions)
                {
                    // Only the height decides the entry, so a row collapsed for any reason is
                    // saved as hidden.
                    colHeight.Add(row.Height.Value > 0 ? 1 : 0);
                }

                // This overwrites the same visible string that the RowDataGrid uses, so the last
                // edit in either layout wins.
                I4Framework.Func.SetAppCommonProperty("PositionMonitor_ColumnVisible", string.Join(",", colHeight.ToArray()), false, null);
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        //欄位顯示 還原(for ColumnGrid)
        private void RestoreColumnSetting()
        {
            // Applies the saved order by moving column-0 headers, then loads bold and alignment,
            // then sets row heights. An exception in the reorder is logged and skips the later
            // steps.
            try
            {
                int nRowCnt = ColumnGrid.RowDefinitions.Count;

                // For each field row n, entry n names the current row of the header that belongs
                // at n. With "0,1,3,2", row 2 takes the header from row 3 and row 3 takes the one
                // from row 2.
                var colIndexOrder = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnIndex", ("")).ToString();
                if (colIndexOrder != "")
                {
                    Dictionary<int, Border> from_to = new Dictionary<int, Border>();
                    List<string> temp_col_order = new List<string>(colIndexOrder.Split(','));
                    // Rows 0 and 1 are never moved, because they are the title and header rows.
                    for (int n = 2; n < nRowCnt; n++)//#0:,#1:col_name:中文,#2:col_name:英文
                    {
                        // A row without a saved entry keeps its header where it is.
                        if (temp_col_order.Count - 1 < n)
                        {

                        }
                        else
                        {
                            // An entry that is not an integer throws here, and the catch below
                            // logs it.
                            int nIndex = int.Parse(temp_col_order[n]);
                            if (nIndex != n)
                            {
                                Border target = ColumnGrid.Children.Cast<Border>().First(e => Grid.GetRow(e) == (nIndex) && Grid.GetColumn(e) == 0);
                                if (target != null)
                                {
                                    from_to.Add(n, target);
                                }
                            }
                        }
                    }
                    // The moves are collected first and applied afterwards, so each lookup sees
                    // the rows as they were before any move. Only the headers move; the value
                    // cells take their field from the same order in setBindValue.
                    foreach(var row in from_to)
                    {
                        Grid.SetRow(row.Value, row.Key);
                    }
                }
               
                // The bold and alignment lists are read from the same ini file the row layout
                // uses.
                var cFile = I4Framework.Prop.AppRootPath + "UserSetting.ini";

                //載入粗體設定 Column Bold
                string colBold = Util.ReadValue("PositionMonitor", "ColumnBold", cFile, "");
                // The lists are cleared only when the ini holds a value, so an empty setting keeps
                // what was loaded before.
                if (colBold != "")
                {
                    colBoldSetting.Clear();
                    foreach (string i in colBold.Split(','))
                    {
                        if (i == "1")
                        {
                            colBoldSetting.Add(1);
                        }
                        else
                        {
                            colBoldSetting.Add(0);
                        }
                    }
                }

                //載入對齊設定 Column Align
                string colAlign = Util.ReadValue("PositionMonitor", "ColumnAlign", cFile, "");
                // The alignment list is likewise replaced only when a value exists.
                if (colAlign != "")
                {
                    colAlignSetting.Clear();
                    foreach (string i in colAlign.Split(','))
                    {
                        // A failed parse stores 0, which is left alignment.
                        int result = 2;
                        int.TryParse(i, out result);
                        colAlignSetting.Add(result);
                    }
                }

                //設定Column可視度
                var colVisible = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnVisible", ("")).ToString();
                // With no saved visibility string, the row heights stay as they are.
                if (colVisible != "")
                {
                    string[] ayVisible = colVisible.Split(',');
                    List<string> temp_visible = new List<string>(ayVisible);

                    // Missing entries are padded with "0", so rows beyond the saved list are
                    // hidden.
                    if (temp_visible.Count < nRowCnt)
                    {
                        for (int nItr = 1; nItr <= nRowCnt - ayVisible.Length; nItr++)
                        {
                            temp_visible.Add("0");
                        }
                    }

                    // Visibility is applied by row position: entry n hides ColumnGrid row n when
                    // it is "0" and gives it back its 22-unit height otherwise; the title row (0)
                    // is left to ShowMonth.
                    for (int n = 0; n < nRowCnt; n++)//#0:,#1:col_name:中文,#2:col_name:英文
                    {
                        RowDefinition row = ColumnGrid.RowDefinitions.ElementAt(n);
                        if (temp_visible.Count > n && temp_visible[n] == "0")
                            row.Height = new GridLength(0);
                        else if (n > 0)
                            row.Height = new GridLength(22);
                    }
                }
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        /// <summary>
        /// Restores the default visibility string to both layouts and then saves the ColumnGrid
        /// heights as the current string. When the current string already equals the default,
        /// nothing is changed.
        /// </summary>
        private void RestoreGridDefault()
        {
            var colVisibleDefault = I4Framework.Func.GetAppCommonDefaultProperty("PositionMonitor_ColumnVisible", ("")).ToString();
            var colVisible = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnVisible", ("")).ToString();
            // The comparison is on the raw strings, so any difference in content or length counts
            // as changed.
            if (colVisible == colVisibleDefault)
                return;

            int nRowCnt = ColumnGrid.RowDefinitions.Count;
            // An empty default string takes the else branch below, which shows every collapsed row
            // and every text column.
            if (colVisibleDefault != "")
            {
                //設定Column可視度
                string[] ayVisible = colVisibleDefault.Split(',');
                List<string> temp_visible = new List<string>(ayVisible);

                if (temp_visible.Count < nRowCnt)
                {
                    for (int nItr = 1; nItr <= nRowCnt - ayVisible.Length; nItr++)
                    {
                        temp_visible.Add("0");
                    }
                }

                // Rows the default shows get back their 22-unit height; the title row (0) is left
                // to ShowMonth.
                for (int n = 0; n < nRowCnt; n++)//#0:,#1:col_name:中文,#2:col_name:英文
                {
                    RowDefinition row = ColumnGrid.RowDefinitions.ElementAt(n);
                    if (temp_visible.Count > n && temp_visible[n] == "0")
                        row.Height = new GridLength(0);
                    else if (n > 0)
                        row.Height = new GridLength(22);
                }

                // The same padded list is reused for RowDataGrid, and entries are read by Columns
                // position.
                if (temp_visible.Count < RowDataGrid.Columns.Count)
                {
                    for (int nItr = 1; nItr <= RowDataGrid.Columns.Count - ayVisible.Length; nItr++)
                    {
                        temp_visible.Add("0");
                    }
                }

                // Only text columns are changed; template columns keep their visibility.
                foreach (var o in RowDataGrid.Columns)
                {
                    DataGridTextColumn proper = o as DataGridTextColumn;
                    if (proper != null)
                    {
                        int nIndex = RowDataGrid.Columns.IndexOf(proper);
                        if (temp_visible.Count > (nIndex))
                        {
                            if (temp_visible[nIndex] == "0")
                            {
                                proper.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                proper.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
            else
            {
                // Every collapsed row, the title row included, gets back a height of 22.
                for (int n = 0; n < nRowCnt; n++)//#0:,#1:col_name:中文,#2:col_name:英文
                {
                    RowDefinition row = ColumnGrid.RowDefinitions.ElementAt(n);
                    if (row.Height.Value == 0)
                        row.Height = new GridLength(22);
                }
                // All text columns become visible in the empty-default case.
                foreach (var o in RowDataGrid.Columns)
                {
                    DataGridTextColumn proper = o as DataGridTextColumn;
                    if (proper != null)
                    {
                        proper.Visibility = Visibility.Visible;
                    }
                }
            }
            // The saved string is built from the ColumnGrid heights just set, not copied from the
            // default.
            SaveColumnSetting();
        }
        #endregion

        #region 設定 Grid 可視 & 粗體 & 排序
        //Modify for RowGrid
        public void ModifyColumnSetting(DataGrid datagrid, string indexParam = "")
        {
            // Two modes. With indexParam from the dialog, the display order is applied and stored.
            // Without it, visibility is taken from ColumnSettingWindow.colDatas by matching header
            // text, and unchecked columns are collapsed.
            try
            {
                if (indexParam != "")
                {
                    var colIndexOrder = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnIndex", ("")).ToString();
                    // The fixed "0,1," prefix turns the dialog's field order into the full stored
                    // form, for example "3,2,4" becomes "0,1,3,2,4".
                    string colIndexParam = string.Format("0,1,{0}", indexParam);
                    if (colIndexOrder != colIndexParam)
                    {
                        // Setting DisplayIndex here can fire RowGrid_ColumnDisplayIndexChanged,
                        // which saves its own computed order; the explicit save after this leaves
                        // colIndexParam as the stored value.
                        SetRowColumnIndex(colIndexParam);
                        // The order is stored only when it differs from the current string.
                        I4Framework.Func.SetAppCommonProperty("PositionMonitor_ColumnIndex", colIndexParam, false, null);
                    }
                }
                else
                {
                    // Columns with no matching colDatas name keep their visibility.
                    foreach (var o in datagrid.Columns)
                    {
                        var tblproperty = o as DataGridTextColumn;
                        if (tblproperty != null && tblproperty.Header != null)
                        {
                            foreach (var item in ColumnSettingWindow.colDatas)
                            {
                                if (tblproperty.Header.ToString() == item.Name)
                                {
                                    // An unchecked column is Collapsed here, while the restore
                                    // paths use Hidden.
                                    tblproperty.Visibility = (item.Check ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
                                    break;
                                }
                            }
                        }
                        else//此為checkbox template
                        {
                            var template_ = o as DataGridTemplateColumn;
                            if (template_ != null && template_.Header != null)
                            {
                                foreach (var item in ColumnSettingWindow.colDatas)
                                {
                                    if (template_.Header.ToString() == item.Name)
                                    {
                                        template_.Visibility = (item.Check ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Only the RowDataGrid settings are saved from this overload.
                    if (datagrid == RowDataGrid)
                    {
                        SaveRowColumnSetting();
                    }
                }
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        //單一欄位Modify for RowGrid
        public void ModifyColumnSetting(DataGrid datagrid, ColumnData data, int type)
        {
            // Applies one field's bold (type 1) or alignment (type 2) to the RowDataGrid column
            // whose header matches data.Name, then writes that setting for every colDatas entry to
            // the ini.
            if (datagrid != RowDataGrid)
            {
                return;
            }

           try
           {
                // The search stops at the first matching header, so duplicate headers affect only
                // the first.
                foreach (var o in datagrid.Columns)
                {
                    var tblproperty = o as DataGridTextColumn;
                    if (tblproperty != null && tblproperty.Header != null)
                    {
                        if (tblproperty.Header.ToString() == data.Name)
                        {
                            // Bold is applied directly to the matched column.
                            if (type == 1)//Bold
                            {
                                if (data.Bold)
                                {
                                    tblproperty.FontWeight = FontWeights.Bold;
                                }
                                else
                                {
                                    tblproperty.FontWeight = FontWeights.Normal;
                                }
                                break;
                            }
                            else if (type == 2)//Alignment
                            {
                                string sName = "RightAlignedCellStyle";
                                if (data.Alignment == 0)
                                {
                                    sName = "LeftAlignedCellStyle";
                                }
                                else if (data.Alignment == 1)
                                {
                                    sName = "CenterAlignedCellStyle";
                                }
                                // data.DisplayIndex is the column's place in Columns, which the
                                // dialog records, so this is the column matched by header.
                                if (RowDataGrid.Columns.Count > data.DisplayIndex)
                                    RowDataGrid.Columns[data.DisplayIndex].CellStyle = I4Framework.Func.GetResource(sName) as Style;
                                break;
                            }
                        }
                    }
                }

                // The ini string is rebuilt from all of colDatas in its list order, not only the
                // changed field; a type other than 1 or 2 writes nothing.
                var temp_setting = new List<int>();
                foreach (var item in ColumnSettingWindow.colDatas)
                {
                    if (type == 1)
                    {
                        if (item.Bold)
                            temp_setting.Add(1);
                        else
                            temp_setting.Add(0);
                    }
                    else if (type == 2)
                    {
                        temp_setting.Add(item.Alignment);
                    }
                }
                var cFile = I4Framework.Prop.AppRootPath + "UserSetting.ini";
                // Bold and alignment go under separate keys of the PositionMonitor section,
                // written as UTF-8.
                if (type == 1)//Bold
                {
                    Util.WriteString("PositionMonitor", "ColumnBold", string.Join(",", temp_setting.ToArray()), cFile, "utf-8");
                }
                else if (type == 2)//Alignment
                {
                    Util.WriteString("PositionMonitor", "ColumnAlign", string.Join(",", temp_setting.ToArray()), cFile, "utf-8");
                }
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        //Modify RowGridColumnOrder
        private void SetRowColumnIndex(string ColumnOrder)
        {
            // Applies a saved order string to RowDataGrid. The leading 0 is dropped and each entry
            // is reduced by one to a Columns index; then the column listed at position i gets
            // DisplayIndex i, starting at 1, so position 0 is left to the first column.
            if (ColumnOrder != "")
            {
                string[] temp_col = (ColumnOrder).Split(',');
                // The array holds one fewer item than the string, because the leading entry is
                // dropped.
                int[] col_order = new int[temp_col.Length - 1];

                // Example: "0,1,3,2" gives [0,2,1], so Columns[2] moves to display 1 and
                // Columns[1] moves to display 2.
                for (int i = 1; i < temp_col.Length; i++)
                {
                    col_order[i - 1] = int.Parse(temp_col[i]) - 1;//少0
                }

                // Entries that point past the last column are skipped, and a non-integer entry
                // throws to the caller's handler.
                for (int i = 1; i < col_order.Length; i++)
                {
                    if (RowDataGrid.Columns.Count > col_order[i])
                    {
                        RowDataGrid.Columns[col_order[i]].DisplayIndex = i;
                    }
                }

                //此判斷式滿重要，若factory多個欄位,可能會有欄位掉到後面去
                if (col_order.Length < RowDataGrid.Columns.Count)
                {
                    // Columns beyond the saved list take their Columns position as display index.
                    // With 3 saved positions and 5 columns, Columns[3] gets 3 and Columns[4] gets
                    // 4.
                    for (int i = 1; i <= (RowDataGrid.Columns.Count - col_order.Length); i++)
                    {
                        RowDataGrid.Columns[(col_order.Length - 1) + i].DisplayIndex = ((col_order.Length - 1) + i); //因Grid有多一個欄位,故index要+1
                    }
                }
            }
        }

        //Modify for ColumnGrid
        public void ModifyColumnSetting(Grid datagrid, string indexParam = "")
        {
            // ColumnGrid counterpart of the DataGrid overload. With indexParam, field rows are
            // re-sorted by moving whole rows of borders and the order is stored. Without it, row
            // heights and cell styles follow the dialog's check, bold and alignment for each
            // header name.
            try
            {
                if (indexParam != "")
                {
                    var colIndexOrder = I4Framework.Func.GetAppCommonProperty("PositionMonitor_ColumnIndex", ("")).ToString();
                    // The stored form carries the same "0,1," prefix as the RowDataGrid order, so
                    // both layouts share one string.
                    string colIndexParam = string.Format("0,1,{0}", indexParam);
                    if (colIndexOrder != colIndexParam)
                    {
                        string[] temp_col = (indexParam).Split(',');
                        // Each entry of indexParam is a DisplayIndex from the dialog; a
                        // non-integer entry throws to the outer handler.
                        int[] col_order = new int[temp_col.Length];

                        for (int i = 0; i < temp_col.Length; i++)
                        {
                            col_order[i] = int.Parse(temp_col[i]);
                        }
                        // Maps a destination row to the row whose borders move there.
                        Dictionary<int, int> dicchanges = new Dictionary<int, int>();
                        for (int i = 0; i < col_order.Length; i++)
                        {
                            // For each requested DisplayIndex, the colDatas entry carrying it is
                            // found; First throws when none exists, and the outer handler logs it.
                            var data = ColumnSettingWindow.colDatas.Cast<ColumnData>().First(p => p.DisplayIndex == col_order[i]);
                            // The entry's position in colDatas plus 2 gives its field row, because
                            // rows 0 and 1 are the title and header rows.
                            int from_i = ColumnSettingWindow.colDatas.IndexOf(data) + 2;
                            TextBlock from_blk = (TextBlock)(m_mapColumnTag[data.DisplayIndex][0].Child);
                            string from_name = from_blk.Text;
                            int to_i = data.DisplayIndex;
                            // Only rows whose position and DisplayIndex differ are moved, and the
                            // destination row's height follows that entry's check.
                            if(from_i != to_i)
                            {
                                TextBlock to_blk = (TextBlock)(m_mapColumnTag[from_i][0].Child);
                                string to_name = to_blk.Text;
                                dicchanges.Add(from_i, to_i);
                                // Row heights stay with the row index, so the height is set on the
                                // destination row and not carried with the borders.
                                var def = datagrid.RowDefinitions.ElementAt(from_i);
                                def.Height = (data.Check) ? new GridLength(22) : new GridLength(0);
                            }
                        }

                        // The moved lists are re-added only after every removal, so a row filled
                        // early in the loop is not removed by a later pair whose source is that
                        // same row.
                        Dictionary<int, List<Border>> maproollback = new Dictionary<int, List<Border>>();
                        foreach (var from_to in dicchanges)
                        {
                            List<Border> nFrom = m_mapColumnTag[from_to.Value];
                            foreach(var item in nFrom)
                            {
                                Grid.SetRow(item, from_to.Key);
                            }
                            maproollback.Add(from_to.Key, nFrom);
                            // Moving a row's borders changes its key, so the old key is removed
                            // here and the list is re-added under its new row below.
                            m_mapColumnTag.Remove(from_to.Value);
                        }
                        // Each moved list is now keyed by the row its borders occupy.
                        foreach (var back in maproollback)
                        {
                            m_mapColumnTag.Add(back.Key, back.Value);
                        }

                        // A failure to store the order is logged on its own, so the visibility
                        // save below still runs.
                        try
                        {
                            I4Framework.Func.SetAppCommonProperty("PositionMonitor_ColumnIndex", colIndexParam, false, null);
                        }
                        catch (Exception ex)
                        {
                            I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
                        }

                        // Saves the current ColumnGrid row heights as the visibility string.
                        SaveColumnSetting();
                    }
                }
                else
                {
                    // Walks the children in order and stops at the first border outside column 0,
                    // so it sees only the headers that come before every value cell in Children,
                    // as resetColGrid leaves them.
                    List<Border> children = datagrid.Children.Cast<Border>().ToList();
                    foreach (var border in children)
                    {
                        // Break, not continue, so nothing after the first non-header child is
                        // examined.
                        if (Grid.GetColumn(border) != 0)
                        {
                            break;
                        }
                        int nIndex = Grid.GetRow(border);
                        TextBlock child = border.Child as TextBlock;
                        string sheader = child.Text;
                        // Headers with empty text are skipped, so unnamed rows keep their height.
                        if (!string.IsNullOrEmpty(sheader))
                        {
                            foreach (var item in ColumnSettingWindow.colDatas)
                            {
                                if (sheader == item.Name)
                                {
                                    // Rows are addressed by the header's current row, so this
                                    // follows any reorder applied earlier.
                                    var def = datagrid.RowDefinitions.ElementAt(nIndex);
                                    if (item.Check)
                                    {
                                        def.Height = new GridLength(22);
                                        // The header itself is in this list and is skipped; only
                                        // the value cells get bold and alignment.
                                        foreach(var bord in m_mapColumnTag[nIndex])
                                        {
                                            if(border != bord)
                                            {
                                                Viewbox view = (bord.Child as Viewbox);
                                                if (view != null)
                                                {
                                                    TextBlock child2 = (view.Child as TextBlock);
                                                    if (child2 != null)
                                                    {
                                                        if (item.Bold)
                                                        {
                                                            child2.FontWeight = FontWeights.Bold;
                                                        }
                                                        else
                                                        {
                                                            child2.FontWeight = FontWeights.Normal;
                                                        }

                                                        // An alignment code outside 0 to 2 leaves the cell's
                                                        // alignment unchanged.
                                                        if(item.Alignment == 0)
                                                        {
                                                            view.HorizontalAlignment = HorizontalAlignment.Left;
                                                        }
                                                        else if (item.Alignment == 1)
                                                        {
                                                            view.HorizontalAlignment = HorizontalAlignment.Center;
                                                        }
                                                        else if (item.Alignment == 2)
                                                        {
                                                            view.HorizontalAlignment = HorizontalAlignment.Right;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // An unchecked field collapses its row, and its cells keep
                                        // their style.
                                        def.Height = new GridLength(0);
                                    }

                                    break;
                                }
                            }
                        }
                    }


                    // This overload saves only when it was given the ColumnGrid.
                    if (datagrid == ColumnGrid)
                    {
                        SaveColumnSetting();
                    }
                }
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        //Modify for ColumnGrid
        public void ModifyColumnSetting(Grid datagrid, ColumnData data, int type)
        {
            // Applies one field's bold (type 1) or alignment (type 2) to the value cells in the
            // ColumnGrid row whose header text equals data.Name, then writes that setting for all
            // of colDatas to the ini.
            if (datagrid != ColumnGrid)
            {
                return;
            }

            // As in the overload above, the search stops at the first child outside column 0, so
            // only the leading headers are checked.
            List<Border> children = ColumnGrid.Children.Cast<Border>().ToList();
            foreach (var border in children)
            {
                if (Grid.GetColumn(border) != 0)
                {
                    break;
                }
                var nIndex = Grid.GetRow(border);
                TextBlock child = border.Child as TextBlock;
                string sheader = child.Text;
                if (!string.IsNullOrEmpty(sheader) && sheader == data.Name)
                {
                    // The row's list in m_mapColumnTag includes the header, which is skipped; the
                    // other entries are value cells wrapped in a Viewbox.
                    foreach (var bord in m_mapColumnTag[nIndex])
                    {
                        if (border != bord)
                        {
                            Viewbox view = (bord.Child as Viewbox);
                            if (view != null)
                            {
                                TextBlock child2 = (view.Child as TextBlock);
                                if (child2 != null)
                                {
                                    if (type == 1)
                                    {
                                        if (data.Bold)
                                        {
                                            child2.FontWeight = FontWeights.Bold;
                                        }
                                        else
                                        {
                                            child2.FontWeight = FontWeights.Normal;
                                        }
                                    }
                                    else if (type == 2)
                                    {
                                        if (data.Alignment == 0)
                                        {
                                            view.HorizontalAlignment = HorizontalAlignment.Left;
                                        }
                                        else if (data.Alignment == 1)
                                        {
                                            view.HorizontalAlignment = HorizontalAlignment.Center;
                                        }
                                        else if (data.Alignment == 2)
                                        {
                                            view.HorizontalAlignment = HorizontalAlignment.Right;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            }

            // The saved list follows colDatas order, one entry per field, matching how
            // RestoreColumnSetting reads it by row minus 2.
            var temp_setting = new List<int>();
            foreach (var item in ColumnSettingWindow.colDatas)
            {
                if (type == 1)
                {
                    if (item.Bold)
                        temp_setting.Add(1);
                    else
                        temp_setting.Add(0);
                }
                else if (type == 2)
                {
                    temp_setting.Add(item.Alignment);
                }
            }
            // Only the ini write is guarded here; a failure there is logged, and the grid keeps
            // the new style.
            try
            {
                var cFile = I4Framework.Prop.AppRootPath + "UserSetting.ini";
                if (type == 1)//Bold
                {
                    Util.WriteString("PositionMonitor", "ColumnBold", string.Join(",", temp_setting.ToArray()), cFile, "utf-8");
                }
                else if (type == 2)//Alignment
                {
                    Util.WriteString("PositionMonitor", "ColumnAlign", string.Join(",", temp_setting.ToArray()), cFile, "utf-8");
                }
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        //顯示 ColumnSettingWindow
        private void ShowSettingWindow(Point point, object datagrid)
        {
            // Opens the column-settings dialog for the given grid, passing this view with it, and
            // an error while opening is logged.
            try
            {
                ColumnSettingWindow nNewClass = new ColumnSettingWindow(this, datagrid);
                // The dialog is placed 100 units above and 70 units left of the screen point taken
                // from the mouse.
                nNewClass.Top = point.Y - 100;
                nNewClass.Left = point.X - 70;
                // ShowDialog is modal, so this method returns only after the dialog is closed.
                nNewClass.ShowDialog();
            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.ERR, this, new string[] { ex.Message + System.Environment.NewLine + ex.StackTrace });
            }
        }

        #endregion
    }
}
