// Stand-in for the host platform's global display settings.
using Puzzle.Predefine.Enum;

namespace Puzzle.Predefine.Interfaces.Services
{
    public interface IGobalSetting
    {
        int AvgPriceShowDigitLength { get; }
        /// <summary>
        /// 1: money figures in the short dollar-greeks form.
        /// </summary>
        int ShortDollarGreeks { get; }
        MarginIsIntegerTypeEnum MarginIsIntegerType { get; }
    }

    public class GobalSetting : IGobalSetting
    {
        public int AvgPriceShowDigitLength { get; set; }
        public int ShortDollarGreeks { get; set; }
        public MarginIsIntegerTypeEnum MarginIsIntegerType { get; set; }
    }
}
