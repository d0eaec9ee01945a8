using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace WjDataGridExample
{
	/// <summary>
	/// A host form: a WjDataGrid bound to a small table, with one list box per column.
	/// </summary>
	public class ExampleForm : Form
	{
		public ExampleForm()
		{
			DataTable Table = new DataTable("Fruit");
			Table.Columns.Add("Code");
			Table.Columns.Add("Note");
			Table.Columns.Add("Name");
			Table.Columns.Add("Colour");
			Table.Rows.Add("F01", "-", "Apple", "Red");
			Table.Rows.Add("F02", "-", "Banana", "Yellow");
			Table.Rows.Add("F03", "-", "Grape", "Purple");

			WjDataGrid.WjDataGrid Grid = new WjDataGrid.WjDataGrid();
			Grid.SetBounds(10, 10, 460, 220);

			// The table style is registered under the table's name; column 1 has width 0 (hidden).
			DataGridTableStyle Style = new DataGridTableStyle();
			Style.MappingName = Table.TableName;
			foreach (DataColumn Column in Table.Columns)
			{
				DataGridTextBoxColumn ColumnStyle = new DataGridTextBoxColumn();
				ColumnStyle.MappingName = Column.ColumnName;
				ColumnStyle.HeaderText = Column.ColumnName;
				ColumnStyle.Width = Column.Ordinal == 1 ? 0 : 100;
				Style.GridColumnStyles.Add(ColumnStyle);
			}
			Grid.TableStyles.Add(Style);
			Grid.DataSource = new DataView(Table);
			Controls.Add(Grid);

			// One list per column, keyed by the column number as a string. The lists lie on the
			// grid, below its rows, so that the grid's key handling sees the keys they get.
			for (int ColNum = 0; ColNum < Table.Columns.Count; ColNum++)
			{
				ListBox List = new ListBox();
				List.SetBounds(5 + ColNum * 112, 120, 108, 80);
				foreach (DataRow Row in Table.Rows)
				{
					List.Items.Add(Row[ColNum]);
				}
				Grid.Controls.Add(List);
				Grid.HshList.Add(ColNum.ToString(), List);
			}
			Grid.ListShow = 1;
			Grid.ListGotoCell = true;

			Text = "WjDataGrid example";
			ClientSize = new Size(480, 240);
			StartPosition = FormStartPosition.CenterScreen;
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
