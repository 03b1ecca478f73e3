// Stand-in for the host platform's Puzzle.Predefine.Domains.Services.Quote interface.
using System;
using System.Collections.Generic;

namespace Puzzle.Predefine.Domains.Services.Quote
{
    public interface IQuoteService
    {
        /// <summary>
        /// A subscribed topic was set: topic, value, text, data.
        /// </summary>
        event Action<string, int, string, object> OnSetTopic;
        /// <summary>
        /// The symbol lists are loaded.
        /// </summary>
        event Action OnSymbolReady;
        void TopicSub(string topic);
        /// <summary>
        /// The option months ("yyyyMM") of a product ("EXCHANGE.CODE").
        /// </summary>
        List<string> GetOptionMonths(string product);
        /// <summary>
        /// The underlying of a product, as the position service names it; null when unknown.
        /// </summary>
        string GetUnderlying(string product);
    }
}
