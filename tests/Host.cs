using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;

namespace WjDataGrid.Tests
{
	/// <summary>
	/// The grid with its protected members opened to the tests.
	/// </summary>
	public class TestGrid : WjDataGrid
	{
		public bool Command(Keys keyData)
		{
			Message msg = Message.Create(Handle, 0x100, (IntPtr) (keyData & Keys.KeyCode), IntPtr.Zero);
			return ProcessCmdKey(ref msg, keyData);
		}

		public void ScrollRight(int newValue)
		{
			GridHScrolled(HorizScrollBar, new ScrollEventArgs(ScrollEventType.SmallIncrement, newValue));
		}

		public ScrollBar HorizontalBar { get { return HorizScrollBar; } }
	}

	/// <summary>
	/// A host form joined to the grid as a program joins it: a DataView bound, a table style under
	/// the table's name with column 1 hidden (width 0), and one list per column in HshList, on the
	/// grid. It stands at the screen's centre, where Xvfb's pointer sends synthesized keys, and
	/// records the key events it sees.
	/// </summary>
	public class Host : Form
	{
		public readonly TestGrid Grid = new TestGrid();
		public readonly DataTable Table = new DataTable("Items");
		public readonly List<string> KeysSeen = new List<string>();

		public Host(int columns = 4, int columnWidth = 60)
		{
			DataGridTableStyle Style = new DataGridTableStyle();
			Style.MappingName = Table.TableName;
			for (int ColNum = 0; ColNum < columns; ColNum++)
			{
				Table.Columns.Add("C" + ColNum);
				DataGridTextBoxColumn ColumnStyle = new DataGridTextBoxColumn();
				ColumnStyle.MappingName = "C" + ColNum;
				ColumnStyle.Width = ColNum == 1 ? 0 : columnWidth;
				Style.GridColumnStyles.Add(ColumnStyle);
			}
			for (int RowNum = 0; RowNum < 3; RowNum++)
			{
				DataRow Row = Table.NewRow();
				Row[0] = "row " + RowNum;
				Table.Rows.Add(Row);
			}
			Grid.TableStyles.Add(Style);
			Grid.DataSource = new DataView(Table);
			Grid.SetBounds(0, 0, 300, 200);
			Controls.Add(Grid);
			for (int ColNum = 0; ColNum < columns; ColNum++)
			{
				ListBox List = new ListBox();
				List.Items.AddRange(new object[] { "a", "b", "c" });
				List.SetBounds(ColNum * 10, 120, 10, 60);
				Grid.Controls.Add(List);
				Grid.HshList.Add(ColNum.ToString(), List);
			}
			KeyPreview = true;
			KeyDown += (sender, e) => KeysSeen.Add("down " + e.KeyCode);
			KeyUp += (sender, e) => KeysSeen.Add("up " + e.KeyCode);
			StartPosition = FormStartPosition.CenterScreen;
			Show();
			Pump(() => Grid.ContainsFocus);
		}

		public ListBox List(int ColNum)
		{
			return (ListBox) Grid.HshList[ColNum.ToString()];
		}

		/// <summary>A key-down as the message loop hands it to the focused control.</summary>
		public static bool Press(Control Target, Keys Key)
		{
			Message msg = Message.Create(Target.Handle, 0x100, (IntPtr) Key, IntPtr.Zero);
			return Target.PreProcessMessage(ref msg);
		}

		/// <summary>Runs the message loop until the condition holds, for three seconds at most.</summary>
		public static bool Pump(Func<bool> Condition)
		{
			DateTime Deadline = DateTime.Now.AddSeconds(3);
			while (!Condition() && DateTime.Now < Deadline)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return Condition();
		}
	}
}
