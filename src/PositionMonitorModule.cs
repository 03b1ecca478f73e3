using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using I4Framework.Define;
using Puzzle.Predefine.Domains.Services;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Domains.Services.Quote;
using Puzzle.Predefine.Interfaces.Services;

namespace PositionMonitor
{
    /// <summary>
    /// The widget's start: the platform calls Initialize once its services are in the service
    /// locator. The services and the product-to-underlying map are shared by every open monitor.
    /// </summary>
    public class PositionMonitorModule
    {
        public static IOrderService OrderService { get; private set; }
        public static IQuoteService QuoteService { get; private set; }
        public static IEventPlatformService EventPlatform { get; private set; }
        public static IGobalSetting GobalSetting { get; private set; }

        /// <summary>
        /// Product ("EXCHANGE.CODE") to the underlying that the position service names.
        /// </summary>
        public static Dictionary<string, string> _mapUnderlying = new Dictionary<string, string>();

        public static void Initialize()
        {
            OrderService = ServiceLocator.Current.GetInstance<IOrderService>();
            QuoteService = ServiceLocator.Current.GetInstance<IQuoteService>();
            EventPlatform = ServiceLocator.Current.GetInstance<IEventPlatformService>();
            GobalSetting = ServiceLocator.Current.GetInstance<IGobalSetting>();
            // Monitors opened before their product's months were known wait for this message.
            QuoteService.OnSymbolReady += () => I4Framework.Func.SendMessage(null, MessageType.APPEND, null, "PositionMonitor_SymbolCollect");
        }

        /// <summary>
        /// The product's option months ("yyyyMM") ascending, empty while the quote service has
        /// none. The product's underlying is recorded in _mapUnderlying when known.
        /// </summary>
        public static List<string> getSymbolMonthList(string product)
        {
            string underlying = QuoteService.GetUnderlying(product);
            if (!string.IsNullOrEmpty(underlying))
            {
                _mapUnderlying[product] = underlying;
            }
            return QuoteService.GetOptionMonths(product).OrderBy(m => m).ToList();
        }

        /// <summary>
        /// level: 1 info, 2 warning, 3 error.
        /// </summary>
        public static void WriteLog(string text, int level)
        {
            LogStatus status = level == 3 ? LogStatus.ERROR : (level == 2 ? LogStatus.WARN : LogStatus.INFO);
            I4Framework.Func.SystemLogger(status, null, text);
        }
    }
}
