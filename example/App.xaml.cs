using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using PositionMonitor;
using PositionMonitor.Views;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Domains.Services;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Domains.Services.Quote;
using Puzzle.Predefine.Enum;
using Puzzle.Predefine.Exhibitor.DataModels;
using Puzzle.Predefine.Interfaces;
using Puzzle.Predefine.Interfaces.Services;
using Puzzle.Predefine.Models;
using TCoreAPI;

namespace Example
{
    /// <summary>
    /// Does the platform's part and no more: its services with two products and two accounts,
    /// the module's start, an MDI window with one empty monitor, and then the add-product message.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            EventPlatformService eventPlatform = new EventPlatformService();
            QuoteService quotes = new QuoteService();
            quotes.AddSeries("DEMO.IDX", "IDX.F", "202701", "202702", "202703");
            quotes.AddSeries("DEMO.STK", "STK.F", "202701", "202702");
            OrderService orders = new OrderService(eventPlatform);
            orders.SetPosition("ACC-1", "IDX.F", Summary(1, "202701", "202702"));
            orders.SetPosition("ACC-2", "IDX.F", Summary(2, "202701", "202702"));

            HostServiceLocator locator = new HostServiceLocator();
            locator.Register<IEventPlatformService>(eventPlatform);
            locator.Register<IOrderService>(orders);
            locator.Register<IQuoteService>(quotes);
            locator.Register<IGobalSetting>(new GobalSetting { AvgPriceShowDigitLength = 2 });
            ServiceLocator.SetLocatorProvider(() => locator);
            PositionMonitorModule.Initialize();

            MdiWindow window = new MdiWindow(typeof(PositionMonitorView)) { Title = "Position Monitor", Width = 1000, Height = 700 };
            window.AddTab(null, "Position Monitor", true);
            MainWindow = window;
            // The monitor subscribes to its window's channel on Loaded, so the message waits until
            // the window has rendered. The first product fills the open monitor, the second opens
            // a new tab.
            window.ContentRendered += (s, args) => eventPlatform.FetchEventPlatform(window.Channel.ToString()).Publish(new AddNewTabEventPlatformArgs
            {
                Guid = window.Channel,
                EventPlatformChannel = EventPlatformChannelEnum.ViewChnnel_AddProductToTab,
                IsAddNewTab = true,
                Args = new List<ClassTypeInfo> { Product("IDX"), Product("STK") }
            });
            window.Show();
        }

        private static ClassTypeInfo Product(string code)
        {
            return new ClassTypeInfo { Name = code + " Options", Code = code, ClissifyName = "Option", ExchangeInfo = new ExchangeInfo { Code = "DEMO" } };
        }

        /// <summary>
        /// An account's greeks for each of the given months and their total, scaled by the
        /// account's size; a month not given has no position.
        /// </summary>
        private static UnderlyingSumPosGreeks Summary(int size, params string[] months)
        {
            UnderlyingSumPosGreeks summary = new UnderlyingSumPosGreeks();
            foreach (string month in months)
            {
                summary.dctSummmary[month] = Greeks(size);
            }
            summary.dctSummmary["Total"] = Greeks(size * months.Length);
            return summary;
        }

        private static SumPosGreeks Greeks(int size)
        {
            return new SumPosGreeks
            {
                D_Delta = 1250.5m * size, D_Gamma = 32.25m * size, D_1PctGamma = 3.2m * size, D_Vega = -410m * size,
                D_Theta = 95.75m * size, D_TdDelta = 150m * size, D_TdTheta = 12m * size,
                D_LongOI = 10 * size, D_ShortOI = 4 * size, D_YdOrgLongOI = 6 * size, D_BuyFill = 3 * size, D_SellFill = size,
                D_CallOI = 7 * size, D_PutOI = 5 * size, D_CallPos = 8 * size, D_PutPos = 6 * size, EstCommission = 35m * size,
                PosFillRatio = 40m,
                // The figures and the display strings the position service gives with them.
                TotalPnL = 15300.4m * size, TotalPnLString = (15300.4m * size).ToString("N2"),
                TdBSPnL = 2100m * size, TdBSPnLString = (2100m * size).ToString("N2")
            };
        }
    }
}
