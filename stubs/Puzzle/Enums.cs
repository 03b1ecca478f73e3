// Stand-in for the host platform's Puzzle.Predefine.Enum.
namespace Puzzle.Predefine.Enum
{
    public enum MarginIsIntegerTypeEnum
    {
        None,
        Round
    }

    public enum EventPlatformChannelEnum
    {
        ViewChnnel_AddProductToTab,
        ViewChannel_PosService_FilterAccount,
        ViewChannel_PosService_DisplayGrid2
    }
}
