/*
 * Drives a position-monitor view that shows summed option Greeks, P&L, fill counts and
 * open-interest figures per contract month and in total, for one section chosen through
 * setSymbolCollect. setSymbolCollect loads the section's month list, or registers for the
 * PositionMonitor_SymbolCollect framework message until a list exists. It then marks the model
 * ready and, on the view's dispatcher, relabels the OI columns, builds rows with setGridData and
 * fills them with DoUpdateMonthGreeks. Per-account month figures arrive through updateMonthGreeks
 * into _mapAccToMonthGreeks, and DoUpdateMonthGreeks sums them over the accounts passing the
 * view's filter and copies each sum into its row via setMonthData. GridType 1 keeps rows in
 * _mapGreeksBinding keyed "Section-Security" for the column grid, and GridType 2 keeps them in
 * RowGreekSummaries.
 */
using PositionMonitor.DataModels;
using PositionMonitor.Views;
using Prism.Mvvm;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Enum;
using Puzzle.Predefine.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using I4Framework.Define;

namespace PositionMonitor.ViewModels
{
    public class PositionMonitorViewModel : BindableBase
    {
        /// <summary>
        /// The bound view; nothing in this class assigns it, so it must be set before any method
        /// that touches grids or the dispatcher runs.
        /// </summary>
        public PositionMonitorView view;
        /// <summary>
        /// Backing field of Section: the selected section key, used to look up its month list in
        /// _mapMonList and, by its prefix, to choose the OI column labels.
        /// </summary>
        private string _strSection;
        /// <summary>
        /// Backing field of IsReady; set once the section has a month list, and OnAccountUpdate
        /// does nothing until then.
        /// </summary>
        private bool _isInitEnd;

        /// <summary>
        /// Section key to the value passed with it to setSymbolCollect; OnFrameworkMessageEx acts
        /// only when the current Section has an entry here, and Add throws if the same key is
        /// passed twice.
        /// </summary>
        private Dictionary<string, string> _mapSelect = new Dictionary<string, string>();
        /// <summary>
        /// Section key to its month symbols from getSymbolMonthList; an entry is added only once
        /// its list is non-empty, and setGridData and DoUpdateMonthGreeks build rows and lookups
        /// from it.
        /// </summary>
        private Dictionary<string, List<string>> _mapMonList = new Dictionary<string, List<string>>();
        /// <summary>
        /// Account to its figures, keyed "underlying-month" or "underlying-Total"; filled by
        /// updateMonthGreeks, cleared on account updates, and read or written only inside a lock on
        /// this dictionary.
        /// </summary>
        private Dictionary<string, Dictionary<string, SumPosGreeks>> _mapAccToMonthGreeks = new Dictionary<string, Dictionary<string, SumPosGreeks>>();
        /// <summary>
        /// Grid type 1 rows keyed "Section-Security", such as "Day-Total" or "Position-" plus a
        /// month symbol; rebuilt by setGridData and read by getColumnSummary and the update
        /// methods.
        /// </summary>
        private Dictionary<string, PositionSummary> _mapGreeksBinding = new Dictionary<string, PositionSummary>();
        private ObservableCollection<PositionSummary> _positionSummariesByRow = new ObservableCollection<PositionSummary>();

        /// <summary>
        /// 1 selects the column grid fed by _mapGreeksBinding and 2 the row grid fed by
        /// RowGreekSummaries; with any other value, setGridData builds the lists but hands them to
        /// neither grid.
        /// </summary>
        private int _nGridType = 1;
        /// <summary>
        /// Display switches read by setGridData: one row per month, the today rows, and the
        /// total-row label and header visibility; a change takes effect when chgGridData rebuilds
        /// the grid.
        /// </summary>
        private bool _isShowMonth = true;
        private bool _isShowToday = true;
        private bool _isHideNoPos = true;

        private int _ColumnGridSelectIndex = -1;

        #region ========== Init ==========
        

        /// <summary>
        /// All wiring is left to SetService and setSymbolCollect, which must run after view is
        /// assigned.
        /// </summary>
        public PositionMonitorViewModel()
        {
            
        }

        /// <summary>
        /// Detaches the account handler, the topic handler and the symbol-collect registration; any
        /// exception is logged at level 3 and not rethrown to the caller.
        /// </summary>
        public void Dispose()
        {
            try
            {
                PositionMonitorModule.OrderService.OnAccountUpdate -= OnAccountUpdate;
                PositionMonitorModule.QuoteService.OnSetTopic -= QuoteService_OnSetTopic;
                I4Framework.Func.UnRegisterMessage(this, "PositionMonitor_SymbolCollect");
            }
            catch (Exception ex)
            {
                PositionMonitorModule.WriteLog($"{ex.Message}", 3);
            }
        }

        /// <summary>
        /// Subscribes to account updates and runs the handler once so current account state applies
        /// at once; that call returns early unless IsReady is already set. It then subscribes the
        /// two topics handled by QuoteService_OnSetTopic and attaches that handler.
        /// </summary>
        public void SetService()
        {
            PositionMonitorModule.OrderService.OnAccountUpdate += OnAccountUpdate;
            OnAccountUpdate();

            PositionMonitorModule.QuoteService.TopicSub("App_MarginIsInteger");
            PositionMonitorModule.QuoteService.TopicSub("App_ShortDollarGreeks");
            PositionMonitorModule.QuoteService.OnSetTopic += QuoteService_OnSetTopic;
        }

        /// <summary>
        /// Resets what depends on the account set: stored per-account sums, the column rows when no
        /// trading account remains, and the row-grid contents. New figures must then come back
        /// through updateMonthGreeks.
        /// </summary>
        private void OnAccountUpdate()
        {
            if (!this.IsReady)
            {

                return;
            }

            lock (_mapAccToMonthGreeks)
            {
                _mapAccToMonthGreeks.Clear();
            }

            // With no trading accounts the column rows are forgotten; with accounts but no rows
            // yet, for example after such clearing, the grid is rebuilt and refilled.
            if (PositionMonitorModule.OrderService.GetTradingAccount(false).Count == 0)
            {
                _mapGreeksBinding.Clear();
            }
            else
            {
                if (_mapGreeksBinding.Count == 0)
                {
                    // Queued on the view's dispatcher because chgGridData touches view controls;
                    // background priority lets higher-priority UI work run first.
                    view.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (ThreadStart)delegate ()
                    {
                        chgGridData();
                    });
                }
            }

            
            // This part runs whatever the account count: when the row grid has a source, the
            // column grid is cleared on the dispatcher and every row summary is emptied with
            // ClearAll.
            if (view.RowDataGrid.ItemsSource != null)
            {
                view.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (ThreadStart)delegate ()
                {
                    view.clearColGrid();
                });

                RowGreekSummaries.ForEach(x => x.ClearAll());
            }

        }


        /// <summary>
        /// Fires for every subscribed topic, but only the two setting topics make every row-grid
        /// and column-grid summary call NotifyUpdate; the text that DecimalToDisplay produces
        /// depends on those settings.
        /// </summary>
        private void QuoteService_OnSetTopic(string strTopic, int arg2, string arg3, object arg4)
        {
            if (strTopic == "App_MarginIsInteger" || strTopic == "App_ShortDollarGreeks")
            {
                RowGreekSummaries.ForEach(x => x.NotifyUpdate());

                foreach (var item in this._mapGreeksBinding)
                {
                    item.Value.NotifyUpdate();
                }

            }
        }


        /// <summary>
        /// Second path to readiness when setSymbolCollect found no months: on each
        /// PositionMonitor_SymbolCollect message it retries getSymbolMonthList for the current
        /// section. Once the list is non-empty, it unregisters, stores the list and runs the same
        /// UI setup as setSymbolCollect. Other groups, and sections never passed to
        /// setSymbolCollect, are ignored.
        /// </summary>
        public void OnFrameworkMessageEx(object sender, MessageType MsgType, object MsgData, object Group)
        {
            try
            {
                if ((Group as string) == "PositionMonitor_SymbolCollect")
                {
                    if (_mapSelect.ContainsKey(this.Section))
                    {
                        var symMon = PositionMonitorModule.getSymbolMonthList(this.Section);
                        if (symMon.Count > 0)
                        {
                            // Unregistering first stops later messages from reaching this branch,
                            // so the Add below is not repeated for the section.
                            I4Framework.Func.UnRegisterMessage(this, "PositionMonitor_SymbolCollect");
                            _mapMonList.Add(this.Section, symMon);

                            this.IsReady = true;

                            view.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (ThreadStart)delegate ()
                            {
                                // A section whose key starts with "SSE." or "SZSE." takes the
                                // TGrid22/23/25 resources for OI columns 13 to 15 and their
                                // summary labels; any other section takes TGrid18/19/24. Both sets
                                // fall back to the same English text.
                                if (_strSection.IndexOf("SSE.") == 0 || _strSection.IndexOf("SZSE.") == 0)
                                {
                                    view.RowDataGrid.Columns[13].Header = I4Framework.Func.GetResource("PositionTracker.TGrid22", "Call OI").ToString();
                                    view.RowDataGrid.Columns[14].Header = I4Framework.Func.GetResource("PositionTracker.TGrid23", "Put OI").ToString();
                                    view.RowDataGrid.Columns[15].Header = I4Framework.Func.GetResource("PositionTracker.TGrid25", "Net OI").ToString();
                                    view.txtCallOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid22", "Call OI").ToString();
                                    view.txtPutOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid23", "Put OI").ToString();
                                    view.txtNetOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid25", "Net OI").ToString();
                                }
                                else
                                {
                                    view.RowDataGrid.Columns[13].Header = I4Framework.Func.GetResource("PositionTracker.TGrid18", "Call OI").ToString();
                                    view.RowDataGrid.Columns[14].Header = I4Framework.Func.GetResource("PositionTracker.TGrid19", "Put OI").ToString();
                                    view.RowDataGrid.Columns[15].Header = I4Framework.Func.GetResource("PositionTracker.TGrid24", "Net OI").ToString();
                                    view.txtCallOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid18", "Call OI").ToString();
                                    view.txtPutOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid19", "Put OI").ToString();
                                    view.txtNetOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid24", "Net OI").ToString();
                                }

                                setGridData();
                                DoUpdateMonthGreeks();
                            });

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the message together with the source line of the exception's top stack
                // frame, which is 0 when no line information is available.
                int line = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                I4Framework.Func.SystemLogger(LogStatus.Error, this, ex.Message + "  " + line.ToString() + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Formats a money figure by global settings. A ShortDollarGreeks value of 1 hands it to
        /// the order service's dollar-Greeks formatter; otherwise Round margin mode gives a whole
        /// number and any other mode two decimals. For example, 1234.567 gives "1,235" with N0 and
        /// "1,234.57" with N2 under a culture that groups digits with commas.
        /// </summary>
        public static string DecimalToDisplay(decimal dval)
        {
            if (PositionMonitorModule.GobalSetting.ShortDollarGreeks == 1)
            {
                return PositionMonitorModule.OrderService.ConvertToDollarGreeksString(dval);
            }
            else
            {
                if (PositionMonitorModule.GobalSetting.MarginIsIntegerType == MarginIsIntegerTypeEnum.Round)
                {
                    return dval.ToString("N0");
                }
                else
                {
                    return dval.ToString("N2");
                }
            }
        }


        /// <summary>
        /// Requests positions with empty filters, tagged "monitor-" plus this instance's hash code.
        /// </summary>
        public void QueryPos()
        {
            PositionMonitorModule.OrderService.QueryPosition("", "", "", null, "monitor-" + this.GetHashCode());
        }



        /// <summary>
        /// Selects the section for this monitor and records value with it; Add throws if the key
        /// was recorded before. A non-empty month list makes the model ready and builds the grid on
        /// the dispatcher. An empty list registers for PositionMonitor_SymbolCollect and leaves
        /// OnFrameworkMessageEx to finish the setup.
        /// </summary>
        public void setSymbolCollect(string key, string value)
        {
            var symMon = PositionMonitorModule.getSymbolMonthList(key);

            // Section is set before the early return, so DoFilterAccount and OnFrameworkMessageEx
            // see the key while the month list is still awaited.
            this.Section = key;
            _mapSelect.Add(key, value);
            if (symMon.Count > 0)
            {
                _mapMonList.Add(key, symMon);
            }
            else
            {
                I4Framework.Func.RegisterMessage(this, "PositionMonitor_SymbolCollect", false);
                return;
            }

            this.IsReady = true;

            // View work is queued on its dispatcher at background priority. Headers are set first,
            // and setGridData must create the rows before DoUpdateMonthGreeks can find them.
            view.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (ThreadStart)delegate ()
            {

                // Same prefix rule and resource keys as in OnFrameworkMessageEx.
                if (_strSection.IndexOf("SSE.") == 0 || _strSection.IndexOf("SZSE.") == 0)
                {
                    view.RowDataGrid.Columns[13].Header = I4Framework.Func.GetResource("PositionTracker.TGrid22", "Call OI").ToString();
                    view.RowDataGrid.Columns[14].Header = I4Framework.Func.GetResource("PositionTracker.TGrid23", "Put OI").ToString();
                    view.RowDataGrid.Columns[15].Header = I4Framework.Func.GetResource("PositionTracker.TGrid25", "Net OI").ToString();
                    view.txtCallOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid22", "Call OI").ToString();
                    view.txtPutOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid23", "Put OI").ToString();
                    view.txtNetOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid25", "Net OI").ToString();
                }
                else
                {
                    view.RowDataGrid.Columns[13].Header = I4Framework.Func.GetResource("PositionTracker.TGrid18", "Call OI").ToString();
                    view.RowDataGrid.Columns[14].Header = I4Framework.Func.GetResource("PositionTracker.TGrid19", "Put OI").ToString();
                    view.RowDataGrid.Columns[15].Header = I4Framework.Func.GetResource("PositionTracker.TGrid24", "Net OI").ToString();
                    view.txtCallOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid18", "Call OI").ToString();
                    view.txtPutOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid19", "Put OI").ToString();
                    view.txtNetOI.Text = I4Framework.Func.GetResource("PositionTracker.TGrid24", "Net OI").ToString();
                }

                setGridData();
                DoUpdateMonthGreeks();
            });
            
        }

        /// <summary>
        /// Rebuilds rows from the current switches and GridType, then refills them from the stored
        /// per-account figures; the order matters because the fill writes only into rows that
        /// already exist.
        /// </summary>
        public void chgGridData()
        {
            setGridData();
            DoUpdateMonthGreeks();
        }

        /// <summary>
        /// Builds empty Position and Day row summaries for the current section and hands them to
        /// the grid chosen by _nGridType. With months shown, each month symbol gets a Day row and a
        /// Position row, followed by one total of each. With months hidden there is one Position
        /// total and, when IsShowToday is on, one Day total.
        /// </summary>
        private void setGridData()
        {
            string sPosHeadName = I4Framework.Func.GetResource("PositionMonitor.TotalPos", "Position").ToString();
            string sTodayHeadName = I4Framework.Func.GetResource("PositionMonitor.TodayPos", "Day").ToString();

            List<PositionSummary> totalList = new List<PositionSummary>();
            List<PositionSummary> dayList = new List<PositionSummary>();

            if (_isShowMonth)
            {
                // A section with no stored month list leaves both row lists empty here.
                if (_mapMonList.ContainsKey(_strSection))
                {
                    string sName;
                    // Both rows of a month share one Position object; the display name drops the
                    // first two characters of the symbol, so each symbol needs at least two.
                    foreach (var obj in _mapMonList[_strSection])
                    {
                        var totalPos = new Position();
                        var ds = new PositionSummary(totalPos, 0, obj.Substring(2));
                        ds.Security = obj;
                        ds.Section = "Day";
                        ds.isBlock = true;
                        dayList.Add(ds);

                        var ps = new PositionSummary(totalPos, 0, obj.Substring(2));
                        ps.Security = obj;
                        ps.Section = "Position";
                        ps.isBlock = true;
                        totalList.Add(ps);
                    }

                    // The total label joins the "Position" text to "Sum" when rows without
                    // positions are hidden; otherwise it is just "Sum".
                    if (_isHideNoPos)
                    {
                        sName = $"{I4Framework.Func.GetResource("PositionMonitor.TotalPos", "Position").ToString()}{I4Framework.Func.GetResource("PositionTracker.TGrid00", "Sum").ToString()}";
                    }
                    else
                    {
                        sName = I4Framework.Func.GetResource("PositionTracker.TGrid00", "Sum").ToString();
                    }
                    var posTotal = new PositionSummary(new Position(), 0, sName);
                    posTotal.Security = "Total";
                    posTotal.Section = "Position";
                    posTotal.isBlock = false;
                    totalList.Add(posTotal);

                    // The Day total reuses sName. With IsHideNoPos it becomes the first two
                    // characters of the Today resource plus "Sum", so that resource needs at least
                    // two characters; otherwise it keeps the plain "Sum" label set above.
                    if (_isHideNoPos)
                    {
                        sName = $"{I4Framework.Func.GetResource("PositionMonitor.TodayPos", "Today").ToString().Substring(0, 2)}{I4Framework.Func.GetResource("PositionTracker.TGrid00", "Sum").ToString()}";
                    }

                    var dayTotal = new PositionSummary(new Position(), 0, sName);
                    dayTotal.Security = "Total";
                    dayTotal.Section = "Day";
                    dayTotal.isBlock = false;
                    dayList.Add(dayTotal);
                    // The last entry of totalList is the Position total just added, so only that
                    // row gets IsVisibility set here.
                    totalList[totalList.Count - 1].IsVisibility = true;
                }
            }
            else
            {
                // Without months, the Day total is built only when IsShowToday is on and, unlike
                // in the month layout, is marked isBlock.
                var posTotal = new PositionSummary(new Position(), 0, sPosHeadName);
                posTotal.Security = "Total";
                posTotal.Section = "Position";
                posTotal.isBlock = false;
                totalList.Add(posTotal);

                if (_isShowToday)
                {
                    var dayTotal = new PositionSummary(new Position(), 0, sTodayHeadName);
                    dayTotal.Security = "Total";
                    dayTotal.Section = "Day";
                    dayTotal.isBlock = true;
                    dayList.Add(dayTotal);
                }
                
            }

            // Type 1: rows are keyed "Section-Security", such as "Position-Total"; Add throws if a
            // month symbol appears twice in the list.
            if (_nGridType == 1)
            {
                _mapGreeksBinding.Clear();
                foreach (var item in totalList)
                {
                    string key = $"{item.Section}-{item.Security}";
                    _mapGreeksBinding.Add(key, item);
                }

                foreach (var item in dayList)
                {
                    string key = $"{item.Section}-{item.Security}";
                    _mapGreeksBinding.Add(key, item);
                }

                // Column headers for the view are the month symbols, or both header names when
                // months are hidden, even when IsShowToday is off and no Day row exists.
                var lstMonth = new List<string>();

                if (_isShowMonth)
                {
                    if (_mapMonList.ContainsKey(_strSection))
                    {
                        lstMonth = _mapMonList[_strSection].ToList();
                    }
                }
                else
                {
                    lstMonth.Add(sPosHeadName);
                    lstMonth.Add(sTodayHeadName);
                }

                view.resetColGrid(lstMonth);

            }
            else if (_nGridType == 2)
            {
                // Type 2: the row collection is refilled in place, so anything bound to
                // RowGreekSummaries keeps the same instance.
                this.RowGreekSummaries.Clear();

                // The month header row is shown only when months are shown and empty rows are not
                // hidden.
                if (this.IsShowMonth && !this.IsHideNoPos)
                {
                    view.RowGridHeader.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    view.RowGridHeader.Visibility = System.Windows.Visibility.Collapsed;
                }

                foreach (var item1 in totalList)
                {
                    this.RowGreekSummaries.Add(item1);
                }

                if (IsShowToday)
                {
                    view.DayRowHeader.Visibility = System.Windows.Visibility.Visible;
                    foreach (var item1 in dayList)
                    {
                        this.RowGreekSummaries.Add(item1);
                    }
                }
                else
                {
                    view.DayRowHeader.Visibility = System.Windows.Visibility.Collapsed;
                }
                
                {
                    // Height of the position header block is 25 plus 22 per Position row, less 40.
                    // For example, three months plus the total give 25 + 4*22 - 40 = 73, and a
                    // lone total gives 7.
                    double dbH = 25 + (totalList.Count * 22) - 40;
                    view.PosRowHeader.Height = dbH;
                }
            }

        }

        #endregion

        #region ========== Update ==========
        /// <summary>
        /// Merges one account's figures into the store, replacing entries with the same key, then
        /// recomputes every row. The passed objects are stored as they are; DoUpdateMonthGreeks
        /// clones the first account's entry before adding others to it.
        /// </summary>
        public void updateMonthGreeks(string sAccount, Dictionary<string, SumPosGreeks> mapMonthGreeks)
        {
            lock (_mapAccToMonthGreeks)
            {
                Dictionary<string, SumPosGreeks> dicAccountGreeks = null;
                if (_mapAccToMonthGreeks.ContainsKey(sAccount))
                {
                    dicAccountGreeks = _mapAccToMonthGreeks[sAccount];
                }
                else
                {
                    dicAccountGreeks = new Dictionary<string, SumPosGreeks>();
                    _mapAccToMonthGreeks[sAccount] = dicAccountGreeks;
                }

                // Keys absent from mapMonthGreeks keep their earlier values, so an account's month
                // disappears only when OnAccountUpdate clears the whole store.
                foreach (var pair in mapMonthGreeks)
                {
                    if (!dicAccountGreeks.ContainsKey(pair.Key))
                    {
                        dicAccountGreeks.Add(pair.Key, pair.Value);
                    }
                    else
                    {
                        dicAccountGreeks[pair.Key] = pair.Value;
                    }
                }
            }

            DoUpdateMonthGreeks();
        }



        /// <summary>
        /// Sums stored figures across the accounts in view.list_filter_account, or across all
        /// accounts when that list is empty, and writes the sums into rows. mapMonth maps month
        /// symbol to section; when null it is built from the current section's months, and an empty
        /// map returns before any row, even a total, is touched.
        /// </summary>
        private void DoUpdateMonthGreeks(Dictionary<string, string> mapMonth = null)
        {
            if (mapMonth == null)
            {
                mapMonth = new Dictionary<string, string>();
                if (_mapMonList.ContainsKey(this.Section))
                {
                    foreach (var m in _mapMonList[this.Section])
                    {
                        mapMonth.Add(m, this.Section);
                    }
                }
            }

            if (mapMonth.Count == 0) { return; }

            Dictionary<string, SumPosGreeks> sumGreeks = new Dictionary<string, SumPosGreeks>();

            lock (_mapAccToMonthGreeks)
            {
                foreach (var pair in _mapAccToMonthGreeks)
                {
                    // An account counts when the filter list is empty or contains its key.
                    if (view.list_filter_account.Count == 0 || view.list_filter_account.IndexOf(pair.Key) >= 0)
                    {
                        foreach (var monthGreeks in pair.Value)
                        {
                            if (!sumGreeks.ContainsKey(monthGreeks.Key))
                            {
                                //第一次Add
                                sumGreeks.Add(monthGreeks.Key, monthGreeks.Value.Clone());
                            }
                            else
                            {
                                // Later accounts are added field by field. OI counts go through
                                // AddAvailable so unavailable figures never enter a sum, and P&L
                                // strings are reformatted after each addition. Fields not named
                                // here, PosFillRatio among them, stay as cloned from the first
                                // account.
                                SumPosGreeks greeks = sumGreeks[monthGreeks.Key];

                                greeks.D_Delta += monthGreeks.Value.D_Delta;
                                greeks.D_Gamma += monthGreeks.Value.D_Gamma;
                                greeks.D_1PctGamma += monthGreeks.Value.D_1PctGamma;
                                greeks.D_Vega += monthGreeks.Value.D_Vega;
                                greeks.D_Theta += monthGreeks.Value.D_Theta;
                                greeks.D_Rho += monthGreeks.Value.D_Rho;
                                greeks.D_Charm += monthGreeks.Value.D_Charm;
                                greeks.D_Vanna += monthGreeks.Value.D_Vanna;
                                greeks.D_Vomma += monthGreeks.Value.D_Vomma;
                                greeks.D_Speed += monthGreeks.Value.D_Speed;
                                greeks.D_Zomma += monthGreeks.Value.D_Zomma;
                                greeks.D_TdCharm += monthGreeks.Value.D_TdCharm;
                                greeks.D_TdVanna += monthGreeks.Value.D_TdVanna;
                                greeks.D_TdVomma += monthGreeks.Value.D_TdVomma;
                                greeks.D_TdSpeed += monthGreeks.Value.D_TdSpeed;
                                greeks.D_TdZomma += monthGreeks.Value.D_TdZomma;
                                greeks.TotalTimeValue += monthGreeks.Value.TotalTimeValue;
                                greeks.D_BSFill += monthGreeks.Value.D_BSFill;
                                greeks.D_BuyFill += monthGreeks.Value.D_BuyFill;
                                greeks.D_SellFill += monthGreeks.Value.D_SellFill;

                                greeks.D_CallOI = AddAvailable(greeks.D_CallOI, monthGreeks.Value.D_CallOI);

                                greeks.D_PutOI = AddAvailable(greeks.D_PutOI, monthGreeks.Value.D_PutOI);

                                greeks.TotalPnL += monthGreeks.Value.TotalPnL;
                                greeks.TotalPnLString = DecimalToDisplay(greeks.TotalPnL);

                                greeks.TotalTheoPnL += monthGreeks.Value.TotalTheoPnL;
                                greeks.TotalTheoPnLString = DecimalToDisplay(greeks.TotalTheoPnL);
                                greeks.D_LongOI += monthGreeks.Value.D_LongOI;
                                greeks.D_ShortOI += monthGreeks.Value.D_ShortOI;

                                greeks.D_TdOpenQty += monthGreeks.Value.D_TdOpenQty;

                                greeks.OrderNumbers += monthGreeks.Value.OrderNumbers;
                                greeks.DealNumbers += monthGreeks.Value.DealNumbers;
                                greeks.DeleteNumbers += monthGreeks.Value.DeleteNumbers;
                                greeks.D_CallPos += monthGreeks.Value.D_CallPos;
                                greeks.D_PutPos += monthGreeks.Value.D_PutPos;
                                // EstCommission uses decimal.MinValue as its unavailable marker,
                                // like AddAvailable does for counts: values MinValue, 2.5 and 1.5
                                // give 4.0, and an unavailable incoming value leaves the sum
                                // alone.
                                if (greeks.EstCommission != decimal.MinValue && monthGreeks.Value.EstCommission != decimal.MinValue)
                                {
                                    greeks.EstCommission += monthGreeks.Value.EstCommission;
                                }
                                else if (monthGreeks.Value.EstCommission != decimal.MinValue)
                                {
                                    greeks.EstCommission = monthGreeks.Value.EstCommission;
                                }

                                greeks.D_TdDelta += monthGreeks.Value.D_TdDelta;
                                greeks.D_TdGamma += monthGreeks.Value.D_TdGamma;
                                greeks.D_1PctTdGamma += monthGreeks.Value.D_1PctTdGamma;
                                greeks.D_TdVega += monthGreeks.Value.D_TdVega;
                                greeks.D_TdTheta += monthGreeks.Value.D_TdTheta;
                                greeks.D_TdRho += monthGreeks.Value.D_TdRho;
                                greeks.TdTimeValue += monthGreeks.Value.TdTimeValue;
                                greeks.TdBSPnL += monthGreeks.Value.TdBSPnL;
                                greeks.TdBSPnLString = DecimalToDisplay(greeks.TdBSPnL);
                                greeks.TdBSTheoPnL += monthGreeks.Value.TdBSTheoPnL;
                                greeks.TdBSTheoPnLString = DecimalToDisplay(greeks.TdBSTheoPnL);

                                greeks.D_YdOrgDelta += monthGreeks.Value.D_YdOrgDelta;
                                greeks.D_YdOrgGamma += monthGreeks.Value.D_YdOrgGamma;
                                greeks.D_1PctYdOrgGamma += monthGreeks.Value.D_1PctYdOrgGamma;
                                greeks.D_YdOrgVega += monthGreeks.Value.D_YdOrgVega;
                                greeks.D_YdOrgTheta += monthGreeks.Value.D_YdOrgTheta;
                                greeks.D_YdOrgRho += monthGreeks.Value.D_YdOrgRho;
                                greeks.YdOrgTimeValue += monthGreeks.Value.YdOrgTimeValue;

                                greeks.D_YdOrgCallOI = AddAvailable(greeks.D_YdOrgCallOI, monthGreeks.Value.D_YdOrgCallOI);

                                greeks.D_YdOrgPutOI = AddAvailable(greeks.D_YdOrgPutOI, monthGreeks.Value.D_YdOrgPutOI);

                                greeks.YdOrgPnL += monthGreeks.Value.YdOrgPnL;
                                greeks.YdOrgPnLString = DecimalToDisplay(greeks.YdOrgPnL);
                                greeks.YdOrgTheoPnL += monthGreeks.Value.YdOrgTheoPnL;
                                greeks.YdOrgTheoPnLString = DecimalToDisplay(greeks.YdOrgTheoPnL);
                                greeks.D_YdOrgLongOI = AddAvailable(greeks.D_YdOrgLongOI, monthGreeks.Value.D_YdOrgLongOI);

                                greeks.D_YdOrgShortOI = AddAvailable(greeks.D_YdOrgShortOI, monthGreeks.Value.D_YdOrgShortOI);
                            }
                        }
                    }
                }
            }

            // Only months present in the sums are written; rows for months without figures keep
            // their previous values.
            if (sumGreeks.Count > 0)
            {
                string sUnderlying = null;
                foreach (var pair in mapMonth)
                {
                    // The underlying is looked up once, from the first entry's section; both
                    // callers in this class give every entry the current Section.
                    if (Utility.IsNullOrEmpty(sUnderlying))
                    {
                        sUnderlying = PositionMonitorModule._mapUnderlying[pair.Value];
                    }

                    if (_isShowMonth)
                    {
                        SumPosGreeks monthSum = null;
                        // For example, underlying "U" and month "U01" read key "U-U01". In grid
                        // type 1 they write "Day-U01" with today's slice (type 2) and
                        // "Position-U01" with the full slice (type 1).
                        string key = $"{sUnderlying}-{pair.Key}";
                        if (sumGreeks.ContainsKey(key))
                        {
                            monthSum = sumGreeks[key];
                        }

                        if (monthSum != null)
                        {
                            if (_nGridType == 1)
                            {
                                key = $"Day-{pair.Key}";
                                if (_mapGreeksBinding.ContainsKey(key))
                                {
                                    setMonthData(_mapGreeksBinding[key], monthSum, 2);
                                }

                                key = $"Position-{pair.Key}";
                                if (_mapGreeksBinding.ContainsKey(key))
                                {
                                    setMonthData(_mapGreeksBinding[key], monthSum, 1);
                                }
                            }
                            else if (_nGridType == 2)
                            {
                                // FirstOrDefault finds no row when, for instance, Day rows were
                                // left out because IsShowToday is off; setMonthData ignores null.
                                var psDay = RowGreekSummaries.FirstOrDefault(p => p.Security == pair.Key && p.Section == "Day");
                                setMonthData(psDay, monthSum, 2);

                                var psPos = RowGreekSummaries.FirstOrDefault(p => p.Security == pair.Key && p.Section == "Position");
                                setMonthData(psPos, monthSum, 1);
                            }
                        }
                    }
                }

                // Totals are written whether or not months are shown, using the "underlying-Total"
                // sum and the rows whose Security is "Total".
                if (!Utility.IsNullOrEmpty(sUnderlying))
                {
                    SumPosGreeks totalSum = null;
                    string key = $"{sUnderlying}-Total";
                    if (sumGreeks.ContainsKey(key))
                    {
                        totalSum = sumGreeks[key];
                    }

                    if (totalSum != null)
                    {
                        if (_nGridType == 1)
                        {
                            key = "Day-Total";
                            if (_mapGreeksBinding.ContainsKey(key))
                            {
                                setMonthData(_mapGreeksBinding[key], totalSum, 2);
                            }

                            key = "Position-Total";
                            if (_mapGreeksBinding.ContainsKey(key))
                            {
                                setMonthData(_mapGreeksBinding[key], totalSum, 1);
                            }
                        }
                        else if (_nGridType == 2)
                        {
                            var psDay = RowGreekSummaries.FirstOrDefault(p => p.Security == "Total" && p.Section == "Day");
                            setMonthData(psDay, totalSum, 2);

                            var psPos = RowGreekSummaries.FirstOrDefault(p => p.Security == "Total" && p.Section == "Position");
                            setMonthData(psPos, totalSum, 1);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// int.MinValue marks a figure as unavailable. Two available values are added; if only the
        /// incoming one is available it replaces the marker; if the incoming one is unavailable the
        /// sum is left unchanged. Example: accounts with 3, MinValue and 5 give 8.
        /// </summary>
        private static int AddAvailable(int sum, int value)
        {
            if (value == int.MinValue)
            {
                return sum;
            }
            return sum == int.MinValue ? value : sum + value;
        }

        /// <summary>
        /// Reapplies the account filter. It first writes one fresh SumPosGreeks into every month
        /// row and both totals to reset them, then calls DoUpdateMonthGreeks, which overwrites only
        /// rows that have figures among the filtered accounts. An empty Section, or one without
        /// months, changes no row.
        /// </summary>
        public void DoFilterAccount()
        {
            PositionMonitorModule.WriteLog("DoFilterAccount:" + this.Section, 1);

            if (Utility.IsNullOrEmpty(this.Section)) { return; }

            Dictionary<string, string> mapMonth = new Dictionary<string, string>();
            if (this._mapMonList.ContainsKey(this.Section))
            {
                foreach (var m in this._mapMonList[this.Section])
                {
                    mapMonth.Add(m, this.Section);
                }

            }

            // One empty instance serves every reset row; setMonthData only reads it.
            var sumGreeks = new SumPosGreeks();

            string sUnderlying = null;
            foreach (var pair in mapMonth)
            {
                if (Utility.IsNullOrEmpty(sUnderlying))
                {
                    sUnderlying = PositionMonitorModule._mapUnderlying[pair.Value];
                }

                if (_isShowMonth)
                {

                    if (sumGreeks != null)
                    {
                        if (_nGridType == 1)
                        {
                            string key = $"Day-{pair.Key}";
                            if (_mapGreeksBinding.ContainsKey(key))
                            {
                                setMonthData(_mapGreeksBinding[key], sumGreeks, 2);
                            }

                            key = $"Position-{pair.Key}";
                            if (_mapGreeksBinding.ContainsKey(key))
                            {
                                setMonthData(_mapGreeksBinding[key], sumGreeks, 1);
                            }
                        }
                        else if (_nGridType == 2)
                        {
                            var psDay = RowGreekSummaries.FirstOrDefault(p => p.Security == pair.Key && p.Section == "Day");
                            setMonthData(psDay, sumGreeks, 2);

                            var psPos = RowGreekSummaries.FirstOrDefault(p => p.Security == pair.Key && p.Section == "Position");
                            setMonthData(psPos, sumGreeks, 1);
                        }
                    }
                }
            }

            if (!Utility.IsNullOrEmpty(sUnderlying))
            {
                

                if (_nGridType == 1)
                {
                    string key = "Day-Total";
                    if (_mapGreeksBinding.ContainsKey(key))
                    {
                        setMonthData(_mapGreeksBinding[key], sumGreeks, 2);
                    }

                    key = "Position-Total";
                    if (_mapGreeksBinding.ContainsKey(key))
                    {
                        setMonthData(_mapGreeksBinding[key], sumGreeks, 1);
                    }
                }
                else if (_nGridType == 2)
                {
                    var psDay = RowGreekSummaries.FirstOrDefault(p => p.Security == "Total" && p.Section == "Day");
                    setMonthData(psDay, sumGreeks, 2);

                    var psPos = RowGreekSummaries.FirstOrDefault(p => p.Security == "Total" && p.Section == "Position");
                    setMonthData(psPos, sumGreeks, 1);
                }
            }

            DoUpdateMonthGreeks(mapMonth);

        }

        /// <summary>
        /// Copies one summed record into a row: nType 1 writes the whole position, 2 today's
        /// activity and 3 the yesterday-original position. Fields a slice lacks get "-" or a
        /// MinValue marker. A null row is ignored, and NotifyUpdate runs once after all fields are
        /// set.
        /// </summary>
        private void setMonthData(PositionSummary greekRow, SumPosGreeks sumGreeks, int nType)
        {
            if (greekRow != null)
            {
                int netOI = 0;
                int ydOrgNetQty = 0;

                if (nType == 1)
                {
                    greekRow.QtyDelta = sumGreeks.D_Delta;
                    // QtyDelta2 is delta scaled by 0.01, so 250 gives 2.5; QtyGamma2 takes the raw
                    // gamma and QtyGamma the one-percent gamma.
                    greekRow.QtyDelta2 = greekRow.QtyDelta * 0.01m;
                    greekRow.QtyGamma2 = sumGreeks.D_Gamma;
                    greekRow.QtyGamma = sumGreeks.D_1PctGamma;
                    greekRow.QtyVega = sumGreeks.D_Vega;
                    greekRow.QtyTheta = sumGreeks.D_Theta;
                    greekRow.QtyRho = sumGreeks.D_Rho;
                    greekRow.QtyCharm = sumGreeks.D_Charm;
                    greekRow.QtyVanna = sumGreeks.D_Vanna;
                    greekRow.QtyVomma = sumGreeks.D_Vomma;
                    greekRow.QtySpeed = sumGreeks.D_Speed;
                    greekRow.QtyZomma = sumGreeks.D_Zomma;
                    greekRow.QtyTimeValue = sumGreeks.TotalTimeValue;
                    greekRow.TodayNetQty = sumGreeks.D_BSFill;
                    greekRow.TodayFillQty = sumGreeks.D_BuyFill + sumGreeks.D_SellFill;

                    // NetOI is call OI minus put OI, leaving out an unavailable side. Call 10 with
                    // put unavailable gives "10", both unavailable give "0", and an unavailable
                    // column itself shows "-".
                    if (sumGreeks.D_CallOI != int.MinValue)
                    {
                        netOI = netOI + sumGreeks.D_CallOI;
                        greekRow.CallOI = sumGreeks.D_CallOI.ToString();
                    }
                    else
                    {
                        greekRow.CallOI = "-";
                    }

                    if (sumGreeks.D_PutOI != int.MinValue)
                    {
                        netOI = netOI - sumGreeks.D_PutOI;
                        greekRow.PutOI = sumGreeks.D_PutOI.ToString();
                    }
                    else
                    {
                        greekRow.PutOI = "-";
                    }

                    greekRow.NetOI = netOI.ToString();




                    // YdOrgNetQty adds the absolute yesterday-original long and short counts,
                    // skipping unavailable ones: 5 and -3 give 8.
                    if (sumGreeks.D_YdOrgLongOI != int.MinValue)
                    {
                        ydOrgNetQty += System.Math.Abs(sumGreeks.D_YdOrgLongOI);
                    }

                    if (sumGreeks.D_YdOrgShortOI != int.MinValue)
                    {
                        ydOrgNetQty += System.Math.Abs(sumGreeks.D_YdOrgShortOI);
                    }

                    greekRow.YdOrgNetQty = ydOrgNetQty.ToString();


                    greekRow.PNL = sumGreeks.TotalPnLString;
                    greekRow.TheoPNL = sumGreeks.TotalTheoPnLString;

                    greekRow.RightQty = sumGreeks.D_LongOI;
                    greekRow.TotalQty = sumGreeks.D_LongOI + sumGreeks.D_ShortOI;
                    greekRow.OpenQty = sumGreeks.D_TdOpenQty;

                    // The fill ratio shows its preformatted string with a percent sign, or "-"
                    // when the value is decimal.MinValue.
                    if (sumGreeks.PosFillRatio != decimal.MinValue)
                    {
                        greekRow.PosFillRatio = $"{sumGreeks.PosFillRatioString}%";
                    }
                    else
                    {
                        greekRow.PosFillRatio = "-";
                    }

                    greekRow.OrderNumbers = sumGreeks.OrderNumbers;
                    greekRow.DealNumbers = sumGreeks.DealNumbers;
                    greekRow.DeleteNumbers = sumGreeks.DeleteNumbers;

                    greekRow.CallPos = sumGreeks.D_CallPos;
                    greekRow.PutPos = sumGreeks.D_PutPos;
                    greekRow.TotalPos = sumGreeks.D_CallPos + sumGreeks.D_PutPos;
                    greekRow.EstCommission = sumGreeks.EstCommission;
                }
                else if (nType == 2)
                {
                    greekRow.QtyDelta = sumGreeks.D_TdDelta;
                    greekRow.QtyDelta2 = greekRow.QtyDelta * 0.01m;
                    greekRow.QtyGamma2 = sumGreeks.D_TdGamma;
                    greekRow.QtyGamma = sumGreeks.D_1PctTdGamma;
                    greekRow.QtyVega = sumGreeks.D_TdVega;
                    greekRow.QtyTheta = sumGreeks.D_TdTheta;
                    greekRow.QtyRho = sumGreeks.D_TdRho;
                    greekRow.QtyTimeValue = sumGreeks.TdTimeValue;
                    greekRow.QtyCharm = sumGreeks.D_TdCharm;
                    greekRow.QtyVanna = sumGreeks.D_TdVanna;
                    greekRow.QtyVomma = sumGreeks.D_TdVomma;
                    greekRow.QtySpeed = sumGreeks.D_TdSpeed;
                    greekRow.QtyZomma = sumGreeks.D_TdZomma;
                    greekRow.TodayNetQty = sumGreeks.D_BSFill;
                    greekRow.TodayFillQty = sumGreeks.D_BuyFill + sumGreeks.D_SellFill;
                    // Today's slice has no OI data, so all OI columns show "-"; OpenQty and the
                    // position counts get int.MinValue, the same unavailable marker the OI figures
                    // use.
                    greekRow.CallOI = "-";
                    greekRow.PutOI = "-";
                    greekRow.NetOI = "-";
                    greekRow.YdOrgNetQty = "-";
                    // Today's quantities are full counts less yesterday-original ones: long 12,
                    // short 4, yesterday long 10 and short 4 give RightQty 2 and TotalQty 2.
                    greekRow.RightQty = sumGreeks.D_LongOI - sumGreeks.D_YdOrgLongOI;
                    greekRow.TotalQty = sumGreeks.D_LongOI + sumGreeks.D_ShortOI - (sumGreeks.D_YdOrgLongOI + sumGreeks.D_YdOrgShortOI);
                    greekRow.OpenQty = int.MinValue;

                    greekRow.PNL = sumGreeks.TdBSPnLString;
                    greekRow.TheoPNL = sumGreeks.TdBSTheoPnLString;

                    greekRow.PosFillRatio = "-";

                    greekRow.OrderNumbers = sumGreeks.OrderNumbers;
                    greekRow.DealNumbers = sumGreeks.DealNumbers;
                    greekRow.DeleteNumbers = sumGreeks.DeleteNumbers;

                    greekRow.CallPos = int.MinValue;
                    greekRow.PutPos = int.MinValue;
                    greekRow.TotalPos = int.MinValue;
                    greekRow.EstCommission = sumGreeks.EstCommission;
                }
                else if (nType == 3)
                {
                    // This slice does not write Charm through Zomma or the fill and order counts,
                    // so those keep whatever the row held before.
                    greekRow.QtyDelta = sumGreeks.D_YdOrgDelta;
                    greekRow.QtyDelta2 = greekRow.QtyDelta * 0.01m;
                    greekRow.QtyGamma2 = sumGreeks.D_YdOrgGamma;
                    greekRow.QtyGamma = sumGreeks.D_1PctYdOrgGamma;
                    greekRow.QtyVega = sumGreeks.D_YdOrgVega;
                    greekRow.QtyTheta = sumGreeks.D_YdOrgTheta;
                    greekRow.QtyRho = sumGreeks.D_YdOrgRho;
                    greekRow.QtyTimeValue = sumGreeks.YdOrgTimeValue;

                    if (sumGreeks.D_YdOrgCallOI != int.MinValue)
                    {
                        netOI = netOI + sumGreeks.D_YdOrgCallOI;
                        greekRow.CallOI = sumGreeks.D_YdOrgCallOI.ToString();
                    }
                    else
                    {
                        greekRow.CallOI = "-";
                    }

                    if (sumGreeks.D_YdOrgPutOI != int.MinValue)
                    {
                        netOI = netOI - sumGreeks.D_YdOrgPutOI;
                        greekRow.PutOI = sumGreeks.D_YdOrgPutOI.ToString();
                    }
                    else
                    {
                        greekRow.PutOI = "-";
                    }

                    greekRow.NetOI = netOI.ToString();

                    greekRow.RightQty = sumGreeks.D_YdOrgLongOI;
                    greekRow.TotalQty = sumGreeks.D_YdOrgLongOI + sumGreeks.D_YdOrgShortOI;
                    greekRow.PNL = sumGreeks.YdOrgPnLString;
                    greekRow.TheoPNL = sumGreeks.YdOrgTheoPnLString;

                    if (sumGreeks.D_YdOrgLongOI != int.MinValue)
                    {
                        ydOrgNetQty += System.Math.Abs(sumGreeks.D_YdOrgLongOI);
                    }

                    if (sumGreeks.D_YdOrgShortOI != int.MinValue)
                    {
                        ydOrgNetQty += System.Math.Abs(sumGreeks.D_YdOrgShortOI);
                    }

                    greekRow.YdOrgNetQty = ydOrgNetQty.ToString();

                    greekRow.PosFillRatio = "-";

                    greekRow.OpenQty = int.MinValue;

                    greekRow.CallPos = int.MinValue;
                    greekRow.PutPos = int.MinValue;
                    greekRow.TotalPos = int.MinValue;
                    // EstCommission is marked unavailable with decimal.MinValue.
                    greekRow.EstCommission = decimal.MinValue;
                }


                greekRow.NotifyUpdate();
            }
        }

        /// <summary>
        /// Returns the grid type 1 row for a "Section-Security" key such as "Day-Total"; a missing
        /// key is logged at level 2 and gives null, so callers must check for null.
        /// </summary>
        public PositionSummary getColumnSummary(string key)
        {
            if (_mapGreeksBinding.ContainsKey(key))
            {
                return _mapGreeksBinding[key];
            }

            PositionMonitorModule.WriteLog("Cant find " + key, 2);
            return null;
        }

        #endregion

        #region ========== Bindings ==========

        /// <summary>
        /// Rows for grid type 2; setGridData clears and refills this same collection.
        /// </summary>
        public ObservableCollection<PositionSummary> RowGreekSummaries
        {
            get { return _positionSummariesByRow; }
            set
            {
                SetProperty(ref _positionSummariesByRow, value);
            }
        }

        /// <summary>
        /// Selected section key; setting it alone builds no rows, whereas setSymbolCollect both
        /// sets it and builds them.
        /// </summary>
        public string Section
        {
            get { return _strSection; }
            set
            {
                SetProperty(ref _strSection, value);
            }
        }

        /// <summary>
        /// Gate for OnAccountUpdate; set true by setSymbolCollect or OnFrameworkMessageEx once
        /// months exist, and never reset in this class.
        /// </summary>
        public bool IsReady
        {
            get { return _isInitEnd; }
            set
            {
                SetProperty(ref _isInitEnd, value);
            }
        }

        /// <summary>
        /// Setting GridType, or any of the three display switches below, only stores the value
        /// through SetProperty; setGridData reads them when chgGridData runs.
        /// </summary>
        public int GridType
        {
            get { return _nGridType; }
            set
            {
                this.SetProperty(ref _nGridType, value);
            }
        }

        public bool IsShowMonth
        {
            get { return _isShowMonth; }
            set
            {
                this.SetProperty(ref _isShowMonth, value);
            }
        }

        public bool IsShowToday
        {
            get { return _isShowToday; }
            set
            {
                this.SetProperty(ref _isShowToday, value);
            }
        }

        public bool IsHideNoPos
        {
            get { return _isHideNoPos; }
            set
            {
                this.SetProperty(ref _isHideNoPos, value);
            }
        }

        public int ColumnGridSelectIndex
        {
            get { return _ColumnGridSelectIndex; }
            set
            {
                this.SetProperty(ref _ColumnGridSelectIndex, value);
            }
        }

        #endregion

    }
}
