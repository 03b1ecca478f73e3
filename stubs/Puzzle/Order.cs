// Stand-in for the host platform's Puzzle.Predefine.Domains.Services.Order: the position and
// greek-summary records that the position service hands out, and the order service's interface.
using System;
using System.Collections.Generic;

namespace Puzzle.Predefine.Domains.Services.Order
{
    public enum SymbolType
    {
    }

    public enum BSType
    {
    }

    public interface IOrderService
    {
        event Action OnAccountUpdate;
        List<string> GetTradingAccount(bool refresh);
        string ConvertToDollarGreeksString(decimal value);
        void QueryPosition(string account, string exchange, string symbol, object filter, string requestId);
    }

    public class Position
    {
        public string Key { get; set; }
        public string LoginID { get; set; }
        public string UserName { get; set; }
        public string BrokerID { get; set; }
        public string BrokerName { get; set; }
        public string AccountID { get; set; }
        public string AccountName { get; set; }
        public DateTime TransactionTimeUTC { get; set; }
        public SymbolType SymbolType { get; set; }
        public string Symbol { get; set; }
        public string SymbolA { get; set; }
        public string SymbolB { get; set; }
        public bool IsMultiLegs { get; set; }
        public string ProductShowName { get; set; }
        public string Exchange { get; set; }
        public string Security { get; set; }
        public string Security2 { get; set; }
        public string Month { get; set; }
        public string Month2 { get; set; }
        public string CallPut { get; set; }
        public string CallPut2 { get; set; }
        public long Strike { get; set; }
        public long Strike2 { get; set; }
        public BSType BSType { get; set; }
        public BSType BSType1 { get; set; }
        public BSType BSType2 { get; set; }
        public int OpenDateUTC { get; set; }
        public decimal AveragePrice { get; set; }
        public string Currency { get; set; }
        public int Covered { get; set; }
        public string Underlying { get; set; }
        public int Quantity { get; set; }
        public decimal FloatProfitByDate { get; set; }
        public decimal FloatProfitByTrade { get; set; }
        public decimal CloseProfitByDate { get; set; }
        public decimal CloseProfitByTrade { get; set; }
        public decimal TodayProfit { get; set; }
        public int YdLongQty { get; set; }
        public int YdShortQty { get; set; }
        public int SumLongQty { get; set; }
        public int SumShortQty { get; set; }
        public int TodayBuyQty { get; set; }
        public int TodaySellQty { get; set; }
        public int TodayTotalQty { get; set; }
        public int TodayNetQty { get; set; }
        public int WorkingLong { get; set; }
        public int WorkingShort { get; set; }
        public decimal LongAvgPrice { get; set; }
        public decimal ShortAvgPrice { get; set; }
        public decimal OpenPrice { get; set; }
        public int TodayLongQty { get; set; }
        public int TodayShortQty { get; set; }
        public decimal DDelta { get; set; }
        public decimal DGamma { get; set; }
        public decimal PctDGamma { get; set; }
        public decimal DRho { get; set; }
        public decimal DVega { get; set; }
        public decimal DTheta { get; set; }
        public decimal TimeValue { get; set; }
        public decimal LongTimeValue { get; set; }
        public decimal ShortTimeValue { get; set; }
        public decimal TdBSPnL { get; set; }
        public decimal TdBSTheoPnL { get; set; }
        public decimal YdTheoPnL { get; set; }
    }

    /// <summary>
    /// The greeks of one month (or the total) of an underlying: held (D_), intraday (D_Td) and
    /// from yesterday's position (D_YdOrg). int.MinValue and decimal.MinValue mark a figure as
    /// unavailable.
    /// </summary>
    public class SumPosGreeks
    {
        public decimal D_Delta { get; set; }
        public decimal D_Gamma { get; set; }
        public decimal D_1PctGamma { get; set; }
        public decimal D_Vega { get; set; }
        public decimal D_Theta { get; set; }
        public decimal D_Rho { get; set; }
        public decimal D_Charm { get; set; }
        public decimal D_Vanna { get; set; }
        public decimal D_Vomma { get; set; }
        public decimal D_Speed { get; set; }
        public decimal D_Zomma { get; set; }
        public decimal TotalTimeValue { get; set; }
        public int D_BSFill { get; set; }
        public int D_BuyFill { get; set; }
        public int D_SellFill { get; set; }
        public int D_CallOI { get; set; }
        public int D_PutOI { get; set; }
        public decimal TotalPnL { get; set; }
        public string TotalPnLString { get; set; }
        public decimal TotalTheoPnL { get; set; }
        public string TotalTheoPnLString { get; set; }
        public int D_LongOI { get; set; }
        public int D_ShortOI { get; set; }
        public int D_TdOpenQty { get; set; }
        public int OrderNumbers { get; set; }
        public int DealNumbers { get; set; }
        public int DeleteNumbers { get; set; }
        public int D_CallPos { get; set; }
        public int D_PutPos { get; set; }
        public decimal EstCommission { get; set; }
        public decimal PosFillRatio { get; set; }
        public string PosFillRatioString
        {
            get { return PosFillRatio.ToString("N2"); }
        }

        public decimal D_TdDelta { get; set; }
        public decimal D_TdGamma { get; set; }
        public decimal D_1PctTdGamma { get; set; }
        public decimal D_TdVega { get; set; }
        public decimal D_TdTheta { get; set; }
        public decimal D_TdRho { get; set; }
        public decimal D_TdCharm { get; set; }
        public decimal D_TdVanna { get; set; }
        public decimal D_TdVomma { get; set; }
        public decimal D_TdSpeed { get; set; }
        public decimal D_TdZomma { get; set; }
        public decimal TdTimeValue { get; set; }
        public decimal TdBSPnL { get; set; }
        public string TdBSPnLString { get; set; }
        public decimal TdBSTheoPnL { get; set; }
        public string TdBSTheoPnLString { get; set; }

        public decimal D_YdOrgDelta { get; set; }
        public decimal D_YdOrgGamma { get; set; }
        public decimal D_1PctYdOrgGamma { get; set; }
        public decimal D_YdOrgVega { get; set; }
        public decimal D_YdOrgTheta { get; set; }
        public decimal D_YdOrgRho { get; set; }
        public decimal YdOrgTimeValue { get; set; }
        public int D_YdOrgCallOI { get; set; }
        public int D_YdOrgPutOI { get; set; }
        public decimal YdOrgPnL { get; set; }
        public string YdOrgPnLString { get; set; }
        public decimal YdOrgTheoPnL { get; set; }
        public string YdOrgTheoPnLString { get; set; }
        public int D_YdOrgLongOI { get; set; }
        public int D_YdOrgShortOI { get; set; }

        public SumPosGreeks Clone()
        {
            return (SumPosGreeks)MemberwiseClone();
        }
    }

    public class UnderlyingSumPosGreeks
    {
        /// <summary>
        /// Month ("yyyyMM") or "Total" to its greeks.
        /// </summary>
        public Dictionary<string, SumPosGreeks> dctSummmary = new Dictionary<string, SumPosGreeks>();
    }
}
