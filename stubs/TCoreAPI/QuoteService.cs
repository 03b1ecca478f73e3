// Stand-in for the host platform's quote service: it holds option series (product "EXCHANGE.CODE",
// month "yyyyMM", underlying), says when series are loaded, and passes on the topics it was asked
// for.
using System;
using System.Collections.Generic;
using System.Linq;
using Puzzle.Predefine.Domains.Services.Quote;

namespace TCoreAPI
{
    public class QuoteService : IQuoteService
    {
        private readonly List<Tuple<string, string, string>> series = new List<Tuple<string, string, string>>();
        private readonly HashSet<string> topics = new HashSet<string>();

        public event Action<string, int, string, object> OnSetTopic;
        public event Action OnSymbolReady;

        /// <summary>
        /// Loads a product's option months and raises OnSymbolReady.
        /// </summary>
        public void AddSeries(string product, string underlying, params string[] months)
        {
            lock (series)
            {
                series.AddRange(months.Select(m => Tuple.Create(product, m, underlying)));
            }
            OnSymbolReady?.Invoke();
        }

        public List<string> GetOptionMonths(string product)
        {
            lock (series)
            {
                return series.Where(s => s.Item1 == product).Select(s => s.Item2).Distinct().ToList();
            }
        }

        public string GetUnderlying(string product)
        {
            lock (series)
            {
                return series.FirstOrDefault(s => s.Item1 == product)?.Item3;
            }
        }

        public void TopicSub(string topic)
        {
            lock (topics)
            {
                topics.Add(topic);
            }
        }

        /// <summary>
        /// A topic was set, such as a display setting; subscribers of a subscribed topic hear of it.
        /// </summary>
        public void SetTopic(string topic, int value, string text, object data)
        {
            bool subscribed;
            lock (topics)
            {
                subscribed = topics.Contains(topic);
            }
            if (subscribed)
            {
                OnSetTopic?.Invoke(topic, value, text, data);
            }
        }
    }
}
