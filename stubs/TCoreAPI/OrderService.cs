// Stand-in for the host platform's order and position service: it holds the host's accounts and,
// per account, the position summary of each underlying, and publishes them as the position
// service does.
using System;
using System.Collections.Generic;
using System.Linq;
using Puzzle.Predefine.Domains.Services;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Enum;

namespace TCoreAPI
{
    public class OrderService : IOrderService
    {
        private readonly IEventPlatformService eventPlatform;
        private readonly Dictionary<string, Dictionary<string, UnderlyingSumPosGreeks>> positions = new Dictionary<string, Dictionary<string, UnderlyingSumPosGreeks>>();

        public OrderService(IEventPlatformService eventPlatform)
        {
            this.eventPlatform = eventPlatform;
        }

        public event Action OnAccountUpdate;

        /// <summary>
        /// Stores an account's summary of an underlying and publishes it. A new account raises
        /// OnAccountUpdate first.
        /// </summary>
        public void SetPosition(string account, string underlying, UnderlyingSumPosGreeks summary)
        {
            bool isNewAccount;
            lock (positions)
            {
                isNewAccount = !positions.ContainsKey(account);
                if (isNewAccount)
                {
                    positions[account] = new Dictionary<string, UnderlyingSumPosGreeks>();
                }
                positions[account][underlying] = summary;
            }
            if (isNewAccount)
            {
                OnAccountUpdate?.Invoke();
            }
            Publish(Tuple.Create(account, underlying, summary));
        }

        public List<string> GetTradingAccount(bool refresh)
        {
            lock (positions)
            {
                return positions.Keys.ToList();
            }
        }

        /// <summary>
        /// Publishes every summary held, each as (account, underlying, summary), on
        /// ViewChannel_PosService_DisplayGrid2.
        /// </summary>
        public void QueryPosition(string account, string exchange, string symbol, object filter, string requestId)
        {
            List<Tuple<string, string, UnderlyingSumPosGreeks>> all;
            lock (positions)
            {
                all = positions.SelectMany(a => a.Value.Select(u => Tuple.Create(a.Key, u.Key, u.Value))).ToList();
            }
            all.ForEach(Publish);
        }

        /// <summary>
        /// The short form of a money figure: 1234567 gives "1.23M", 1234 gives "1.23K".
        /// </summary>
        public string ConvertToDollarGreeksString(decimal value)
        {
            decimal size = Math.Abs(value);
            if (size >= 1000000000m)
            {
                return (value / 1000000000m).ToString("0.##") + "B";
            }
            if (size >= 1000000m)
            {
                return (value / 1000000m).ToString("0.##") + "M";
            }
            if (size >= 1000m)
            {
                return (value / 1000m).ToString("0.##") + "K";
            }
            return value.ToString("0.##");
        }

        private void Publish(Tuple<string, string, UnderlyingSumPosGreeks> position)
        {
            eventPlatform.FetchEventPlatform(EventPlatformChannelEnum.ViewChannel_PosService_DisplayGrid2).Publish(position);
        }
    }
}
