using Prism.Mvvm;

namespace PositionMonitor.DataModels
{
    /// <summary>
    /// The look of one value cell of the column grid, which the Border_Value style binds to: the
    /// grid lines on its right and bottom, or, while its row is the selected one, its part of a
    /// frame around that row: top and bottom on every column, the left edge on type 1 (the first
    /// column), the right edge on type 3 (the last). WPF converts the strings to a brush and a
    /// thickness.
    /// </summary>
    public class GridDataInfo : BindableBase
    {
        private const string LineBrush = "#FF141414";
        private const string LineThickness = "0,0,1,1";
        private const string SelectBrush = "#FFFFA500";

        private readonly int _row;
        private readonly int _type;
        private string _borderBrush = LineBrush;
        private string _borderThickness = LineThickness;

        public GridDataInfo(int row, int type)
        {
            _row = row;
            _type = type;
        }

        public string BorderBrush
        {
            get { return _borderBrush; }
            private set { SetProperty(ref _borderBrush, value); }
        }

        public string BorderThickness
        {
            get { return _borderThickness; }
            private set { SetProperty(ref _borderThickness, value); }
        }

        public void SetColumnGridSelectIndex(int selectedRow)
        {
            if (selectedRow == _row)
            {
                BorderBrush = SelectBrush;
                BorderThickness = $"{(_type == 1 ? 1 : 0)},1,{(_type == 3 ? 1 : 0)},1";
            }
            else
            {
                BorderBrush = LineBrush;
                BorderThickness = LineThickness;
            }
        }
    }
}
