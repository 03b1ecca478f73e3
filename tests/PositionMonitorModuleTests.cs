/*
 * Starts the position monitor module on the stub host services and checks two things. A product's
 * option months must appear only once the quote service reports its symbols, sorted ascending and
 * with the product's underlying recorded. Decimal display must follow the global settings object
 * as it stands at each call.
 */
using System.Globalization;
using CommonServiceLocator;
using I4Framework;
using I4Framework.Define;
using PositionMonitor;
using PositionMonitor.ViewModels;
using Puzzle.Predefine.Domains.Services;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Domains.Services.Quote;
using Puzzle.Predefine.Enum;
using Puzzle.Predefine.Interfaces.Services;
using TCoreAPI;
using Xunit;

namespace PositionMonitor.Tests
{
    /// <summary>
    /// Through the module as the platform starts it: the host's services in the service locator,
    /// then Initialize.
    /// </summary>
    public class PositionMonitorModuleTests
    {
        /// <summary>
        /// One EventPlatformService is shared by the locator and the OrderService, so the order
        /// service publishes on the same event platform the locator hands out. SetLocatorProvider
        /// replaces the process-wide provider, so each test's call supersedes the previous test's
        /// services.
        /// </summary>
        private static QuoteService StartModule(GobalSetting setting)
        {
            EventPlatformService eventPlatform = new EventPlatformService();
            QuoteService quotes = new QuoteService();
            HostServiceLocator locator = new HostServiceLocator();
            locator.Register<IEventPlatformService>(eventPlatform);
            locator.Register<IOrderService>(new OrderService(eventPlatform));
            locator.Register<IQuoteService>(quotes);
            locator.Register<IGobalSetting>(setting);
            ServiceLocator.SetLocatorProvider(() => locator);
            PositionMonitorModule.Initialize();
            return quotes;
        }

        /// <summary>
        /// Counts framework messages delivered to it, so a test can see how often a message it
        /// registered for was sent.
        /// </summary>
        public class SymbolCollectReceiver
        {
            public int Received;

            public void OnFrameworkMessageEx(object sender, MessageType type, object data, object group)
            {
                Received++;
            }
        }

        [Fact]
        public void MonthsWaitForTheSymbolsThenComeAscendingWithTheUnderlying()
        {
            QuoteService quotes = StartModule(new GobalSetting());
            SymbolCollectReceiver waiting = new SymbolCollectReceiver();
            // Before any series is loaded, the product has no months.
            Assert.Empty(PositionMonitorModule.getSymbolMonthList("DEMO.IDX"));

            // The receiver is registered only around AddSeries, so Received counts only the
            // messages raised while the series load and OnSymbolReady fires; exactly one is
            // expected.
            Func.RegisterMessage(waiting, "PositionMonitor_SymbolCollect", false);
            // The months are given out of order so that the sorted result below proves ordering
            // rather than insertion order.
            quotes.AddSeries("DEMO.IDX", "IDX.F", "202703", "202701", "202702");
            Func.UnRegisterMessage(waiting, "PositionMonitor_SymbolCollect");

            Assert.Equal(1, waiting.Received);
            Assert.Equal(new[] { "202701", "202702", "202703" }, PositionMonitorModule.getSymbolMonthList("DEMO.IDX"));
            // The underlying comes from the series just loaded: "IDX.F" for "DEMO.IDX".
            Assert.Equal("IDX.F", PositionMonitorModule._mapUnderlying["DEMO.IDX"]);
        }

        [Fact]
        public void DecimalToDisplayFollowsTheDisplaySettings()
        {
            // The invariant culture fixes "," as the group separator and "." as the decimal point,
            // so the expected strings do not depend on the machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            GobalSetting setting = new GobalSetting { MarginIsIntegerType = MarginIsIntegerTypeEnum.Round };
            StartModule(setting);

            // With Round, 1234.567 rounds to 1235 and shows with a group separator.
            Assert.Equal("1,235", PositionMonitorViewModel.DecimalToDisplay(1234.567m));
            // The settings object is changed after startup and the next call already follows it,
            // so the setting is read at each call rather than once at Initialize.
            setting.MarginIsIntegerType = MarginIsIntegerTypeEnum.None;
            // With None, two decimals are kept: 1234.567 becomes "1,234.57".
            Assert.Equal("1,234.57", PositionMonitorViewModel.DecimalToDisplay(1234.567m));
            // The short dollar-greeks form takes precedence over either setting.
            setting.ShortDollarGreeks = 1;
            // With the stub order service the expected text is "1.23K", because 1234.567 / 1000 is
            // formatted with "0.##".
            Assert.Equal(PositionMonitorModule.OrderService.ConvertToDollarGreeksString(1234.567m), PositionMonitorViewModel.DecimalToDisplay(1234.567m));
        }
    }
}
