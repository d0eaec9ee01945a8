/*
 * Tests the grid on a Host form with four 60-wide columns, column 1 hidden, three rows and a
 * three-item list per column. Press sends a key-down through PreProcessMessage, Command goes
 * straight to ProcessCmdKey, and focus changes are awaited with Pump, which gives up after three
 * seconds.
 */
using System.Windows.Forms;
using Xunit;

namespace WjDataGrid.Tests
{
	public class WjDataGridTests
	{
		[Fact]
		public void GetGridColCount_ReturnsTheTableStylesColumnCount()
		{
			using (Host Host = new Host(columns: 3))
			{
				Assert.Equal(3, Host.Grid.GetGridColCount());
			}
		}

		[Fact]
		public void ArrowKeys_StopAtTheFirstAndLastColumn()
		{
			using (Host Host = new Host())
			{
				// LeftOrRight becomes 1 after Right or Tab and -1 after Left or Shift+Tab; Right
				// still enters hidden column 1.
				Host.Press(Host.Grid, Keys.Right);
				Assert.Equal(1, Host.Grid.CurrentCell.ColumnNumber);
				Assert.Equal(1, Host.Grid.LeftOrRight);

				// The base grid would wrap to the next row's first column.
				Host.Grid.CurrentCell = new DataGridCell(0, 3);
				Assert.True(Host.Press(Host.Grid, Keys.Right));
				Assert.Equal(new DataGridCell(0, 3), Host.Grid.CurrentCell);

				Host.Grid.CurrentCell = new DataGridCell(0, 0);
				Assert.True(Host.Press(Host.Grid, Keys.Left));
				Assert.Equal(new DataGridCell(0, 0), Host.Grid.CurrentCell);
				Assert.Equal(-1, Host.Grid.LeftOrRight);

				Host.Grid.Command(Keys.Tab);
				Assert.Equal(1, Host.Grid.LeftOrRight);
				Host.Grid.Command(Keys.Tab | Keys.Shift);
				Assert.Equal(-1, Host.Grid.LeftOrRight);
			}
		}

		[Fact]
		public void DownAndUp_MoveThroughTheColumnsListAndBackToTheGrid()
		{
			using (Host Host = new Host())
			{
				Host.Grid.ListShow = 1;
				Host.Grid.ListGotoCell = true;
				ListBox List = Host.List(0);

				// With ListShow 1, Down from the grid moves focus into the current column's list,
				// here column 0.
				Assert.True(Host.Press(Host.Grid, Keys.Down));
				Assert.True(Host.Pump(() => List.Focused));
				// Selection starts at -1; Down steps -1, 0, 1, then stops at 2, the last of three
				// items.
				Host.Press(List, Keys.Down);
				Host.Press(List, Keys.Down);
				Assert.Equal(1, List.SelectedIndex);
				Host.Press(List, Keys.Down);
				Host.Press(List, Keys.Down);
				Assert.Equal(2, List.SelectedIndex);

				Host.Press(List, Keys.Up);
				Host.Press(List, Keys.Up);
				Assert.Equal(0, List.SelectedIndex);
				// Up from index 0 clears the selection and, with ListGotoCell set, hands focus
				// back to the grid.
				Assert.True(Host.Press(List, Keys.Up));
				Assert.Equal(-1, List.SelectedIndex);
				Assert.True(Host.Pump(() => Host.Grid.Focused));
			}
		}

		[Fact]
		public void UpAndDown_WithListShowMinusOne_SwapRolesAndStayInTheListWithoutListGotoCell()
		{
			using (Host Host = new Host())
			{
				Host.Grid.ListShow = -1;
				ListBox List = Host.List(0);

				// With ListShow -1, Up opens the list, and a further Up moves its selection from
				// -1 to 0.
				Host.Press(Host.Grid, Keys.Up);
				Assert.True(Host.Pump(() => List.Focused));
				Host.Press(List, Keys.Up);
				Assert.Equal(0, List.SelectedIndex);
				Host.Press(List, Keys.Down);
				Host.Press(List, Keys.Down);
				Assert.True(Host.Press(List, Keys.Down));
				Assert.Equal(2, List.SelectedIndex);
				// ListGotoCell is unset here, so focus never leaves the list and Pump times out,
				// returning false.
				Assert.False(Host.Pump(() => false == List.Focused));
			}
		}

		[Fact]
		public void Return_MovesOneColumnRight_OrSendsF16ToTheFocusedList()
		{
			using (Host Host = new Host())
			{
				Assert.True(Host.Press(Host.Grid, Keys.Return));
				Assert.True(Host.Pump(() => Host.Grid.CurrentCell.ColumnNumber == 1));

				Host.Grid.ListShow = 1;
				Host.Grid.CurrentCell = new DataGridCell(0, 2);
				Host.Press(Host.Grid, Keys.Down);
				Assert.True(Host.Pump(() => Host.List(2).Focused));
				Host.KeysSeen.Clear();
				Assert.True(Host.Press(Host.List(2), Keys.Return));
				// Return in a focused list leaves the current cell at column 2; the F16 it sends
				// reaches the form as a recorded key-down.
				Assert.True(Host.Pump(() => Host.KeysSeen.Contains("down F16")));
				Assert.Equal(new DataGridCell(0, 2), Host.Grid.CurrentCell);
			}
		}

		[Fact]
		public void ShiftUp_InTheFocusedListSendsF2_AndDeleteUnselectsTheCurrentRow()
		{
			using (Host Host = new Host())
			{
				Host.Grid.ListShow = 1;
				Host.Press(Host.Grid, Keys.Down);
				Assert.True(Host.Pump(() => Host.List(0).Focused));
				// Command goes through ProcessCmdKey, where Shift+Up with a list focused sends F2.
				Assert.True(Host.Grid.Command(Keys.Up | Keys.Shift));
				Assert.True(Host.Pump(() => Host.KeysSeen.Contains("down F2")));

				// The base grid deletes selected rows on Delete; the current one is unselected first.
				Host.Grid.CurrentCell = new DataGridCell(1, 0);
				Host.Grid.Select(1);
				Host.Press(Host.Grid, Keys.Delete);
				Assert.False(Host.Grid.IsSelected(1));
				Assert.Equal(3, Host.Table.Rows.Count);
			}
		}

		[Fact]
		public void CtrlZero_HidesTheFocusedListAndEndsListMode()
		{
			using (Host Host = new Host())
			{
				Host.Grid.ListShow = 1;
				Host.Press(Host.Grid, Keys.Down);
				Assert.True(Host.Pump(() => Host.List(0).Focused));
				Host.Grid.Command(Keys.D0 | Keys.Control);
				Assert.False(Host.List(0).Visible);
				Assert.Equal(0, Host.Grid.ListShow);
			}
		}

		[Fact]
		public void SetNextCellAndSetPrevCell_SkipHiddenColumns()
		{
			using (Host Host = new Host())
			{
				// From column 0 the next shown column is 2, as column 1 has width 0; the previous
				// one from 2 is 0.
				Host.Grid.SetNextCell();
				Assert.Equal(2, Host.Grid.CurrentCell.ColumnNumber);
				Host.Grid.SetPrevCell();
				Assert.Equal(0, Host.Grid.CurrentCell.ColumnNumber);

				Host.Grid.CurrentCell = new DataGridCell(0, 3);
				Host.List(3).Focus();
				// At the last column SetNextCell keeps the cell and moves focus from list 3 back
				// to the grid.
				Host.Grid.SetNextCell();
				Assert.Equal(3, Host.Grid.CurrentCell.ColumnNumber);
				Assert.True(Host.Pump(() => Host.Grid.Focused));
			}
		}

		[Fact]
		public void ControlDownAndControlUp_MoveTheListSelection_OrReturnNull()
		{
			using (Host Host = new Host())
			{
				// ListShow is left at its default here, and ControlDown returns null.
				Assert.Null(Host.Grid.ControlDown());

				Host.Grid.ListShow = 1;
				// With ListShow 1, ControlDown selects item 0 of column 0's list and focuses it;
				// ControlUp returns focus to the grid.
				Assert.Equal(true, Host.Grid.ControlDown());
				Assert.Equal(0, Host.List(0).SelectedIndex);
				Assert.True(Host.Pump(() => Host.List(0).Focused));
				Assert.Equal(true, Host.Grid.ControlUp());
				Assert.True(Host.Pump(() => Host.Grid.Focused));
				Assert.Null(Host.Grid.ControlUp());
			}
		}

		[Fact]
		public void GridHScrolled_TurnsARepeatedSmallRightStepIntoALargeOne()
		{
			using (Host Host = new Host(columns: 40, columnWidth: 20))
			{
				// Read-only, so that ending the cell edit does not reset the scroll position.
				Host.Grid.ReadOnly = true;
				// The bar stands between the edges and does not move between the two steps.
				Host.Grid.HorizontalBar.Value = 300;
				Host.Grid.ScrollRight(301);
				int FirstColumn = Host.Grid.FirstVisibleColumn;
				// The repeat is expected to advance FirstVisibleColumn by 80 / 20 = 4 more of the
				// 20-wide columns.
				Host.Grid.ScrollRight(301);
				Assert.Equal(FirstColumn + 80 / 20, Host.Grid.FirstVisibleColumn);
			}
		}
	}
}
