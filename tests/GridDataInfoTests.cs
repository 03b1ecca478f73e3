/*
 * Checks how a grid cell draws the selection frame. Cells built with first argument 5 and second
 * 1, 2 and 3 are told that index 5 is selected; their border thickness and brush must frame that
 * row, while a cell built with 6 keeps the plain grid line. Moving the selection away must then
 * remove the frame.
 */
using PositionMonitor.DataModels;
using Xunit;

namespace PositionMonitor.Tests
{
    public class GridDataInfoTests
    {
        [Fact]
        public void SelectedRowIsFramedAcrossTheColumnsAndLosesTheFrameWhenLeft()
        {
            GridDataInfo first = new GridDataInfo(5, 1);
            GridDataInfo middle = new GridDataInfo(5, 2);
            GridDataInfo last = new GridDataInfo(5, 3);
            GridDataInfo otherRow = new GridDataInfo(6, 1);
            // The cell of row 6 is never selected, so its brush at this point is taken as the
            // plain grid-line brush for the comparisons below.
            string lineBrush = otherRow.BorderBrush;

            foreach (GridDataInfo cell in new[] { first, middle, last, otherRow })
            {
                cell.SetColumnGridSelectIndex(5);
            }

            // Thickness strings read left,top,right,bottom. Each selected cell gets top and bottom
            // edges, only the first column a left edge and only the last a right edge, while the
            // unselected row keeps just its right and bottom lines.
            Assert.Equal("1,1,0,1", first.BorderThickness);
            Assert.Equal("0,1,0,1", middle.BorderThickness);
            Assert.Equal("0,1,1,1", last.BorderThickness);
            Assert.NotEqual(lineBrush, middle.BorderBrush);
            Assert.Equal("0,0,1,1", otherRow.BorderThickness);
            Assert.Equal(lineBrush, otherRow.BorderBrush);

            // Moving the selection to index 6 must give the first cell back its plain
            // right-and-bottom line and brush.
            first.SetColumnGridSelectIndex(6);
            Assert.Equal("0,0,1,1", first.BorderThickness);
            Assert.Equal(lineBrush, first.BorderBrush);
        }
    }
}
