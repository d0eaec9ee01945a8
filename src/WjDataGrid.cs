/*
 * Extends the WinForms DataGrid so arrow, Tab, Return, Shift+arrow, Ctrl+0 and Delete keys steer
 * either the grid's current cell or a per-column ListBox stored in HshList under the column number
 * as a string. ProcessCmdKey reads and updates the shared public fields ListShow, LeftOrRight and
 * ListGotoCell. ListShow is 1 when Down leads into the list, -1 when Up does, and 0 when no list
 * is in use. GridHScrolled turns small horizontal scroll steps into large ones of ReadOffset,
 * using HScrollPos to spot a repeated step. SetNextCell, SetPrevCell, ControlUp and ControlDown
 * give callers the same moves outside key handling.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

//拡張データグリッドコントロール(WjDataGrid)
namespace WjDataGrid
{
	public class WjDataGrid:System.Windows.Forms.DataGrid
	{
		//テーブルのカラム数を取得
		public object   GetGridColCount()
		{
			//カラム数を戻す
			string TableName = ((System.Data.DataView) this.DataSource).Table.TableName;
			int ColNum = this.TableStyles[TableName].GridColumnStyles.Count;
			// The count comes back boxed as object, so callers must unbox it to int.
			return ColNum;
		}

		protected override void GridHScrolled(System.Object sender, System.Windows.Forms.ScrollEventArgs se)
		{
			// Step size for every rewritten scroll: each small step becomes a large step placed
			// ReadOffset from zero or from se.NewValue.
			int ReadOffset = 80;
			System.Windows.Forms.ScrollEventArgs SESub;

			//横スクロール時の不具合を回避する為,下の方法で処理する

			//ScrollBarオブジェクトのValue値(横スクロールさせている時のバー位置)を見る.
			if (((System.Windows.Forms.ScrollBar) sender).Value == 0)
			{
				//バーが先頭の時に右にスクロールしようとした場合,上手く横スクロールしない(０で停まる)
				//バグを回避するために,スクロール量を指定して処理する.
				if (se.Type == System.Windows.Forms.ScrollEventType.SmallIncrement)
				{
					// At the leftmost position a small right step becomes a LargeIncrement to the
					// fixed value 80 (0 + ReadOffset), whatever se.NewValue was.
					SESub = new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.LargeIncrement, 0 + ReadOffset);
					//オーバーライドなので,MyBaseにて指定する.
					base.GridHScrolled(sender, SESub);
					return;
				}
			}
			else if (((System.Windows.Forms.ScrollBar) sender).Value == ((System.Windows.Forms.ScrollBar) sender).Maximum)
			{
				//バーが最後の時に左にスクロールしようとした場合
				if (se.Type == System.Windows.Forms.ScrollEventType.SmallDecrement)
				{
					// HScrollPos holds the bar value from the last small step passed through
					// unchanged; only when the bar has not moved since then is the step rewritten.
					// For example, with the bar at Maximum, HScrollPos equal to it and se.NewValue
					// 500, the step becomes a large decrement to 420.
					if ((HScrollPos == this.HorizScrollBar.Value))
					{

						SESub = new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.LargeDecrement, se.NewValue - ReadOffset);
						//オーバーライドなので,MyBaseにて指定する.
						base.GridHScrolled(sender, SESub);
						return;
					}
					else
					{
						//バーの位置を記憶しておき,次回の時にこの処理を実行する.
						HScrollPos = this.HorizScrollBar.Value;
					}
				}
			}
			else
			{
				// Between the two ends, both directions use the same repeat test against
				// HScrollPos.
				if (se.Type == System.Windows.Forms.ScrollEventType.SmallDecrement)
				{
					if ((HScrollPos == this.HorizScrollBar.Value))
					{

						//(関連機能)僅少移動はPgUp動作にしている.
						SESub = new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.LargeDecrement, se.NewValue - ReadOffset);
						//オーバーライドなので,MyBaseにて指定する.
						base.GridHScrolled(sender, SESub);
						return;
					}
					else
					{
						HScrollPos = this.HorizScrollBar.Value;
					}
				}
				else if (se.Type == System.Windows.Forms.ScrollEventType.SmallIncrement)
				{
					// A repeated right step goes ReadOffset further, as a repeated left step goes
					// ReadOffset back.
					if ((HScrollPos == this.HorizScrollBar.Value))
					{

						//(関連機能)僅少移動はPgDn動作にしている.
						SESub = new System.Windows.Forms.ScrollEventArgs(System.Windows.Forms.ScrollEventType.LargeIncrement, se.NewValue + ReadOffset);
						//オーバーライドなので,MyBaseにて指定する.
						base.GridHScrolled(sender, SESub);
						return;
					}
					else
					{
						HScrollPos = this.HorizScrollBar.Value;
					}
				}

            }

			// Reached by every event not rewritten above, including the first small step at a new
			// bar position, which only records HScrollPos.
			base.GridHScrolled(sender, se);

		}

		//セル選択の移動方向
		public int LeftOrRight = 0;
		//リストの表示状態
		public int ListShow = 0;
		//リストの端でグリッドにフォーカスを戻すかどうか
		public bool ListGotoCell = false;
		//カラム番号ごとのリストボックス
		public System.Collections.Hashtable HshList = null;
		/// <summary>
		/// GridHScrolled compares this with HorizScrollBar.Value to tell a repeated small step from
		/// a first one.
		/// </summary>
		public int HScrollPos = 0;
		public bool OnlySelect = false;

		public WjDataGrid()
		{
			//この呼び出しは、Windows Form デザイナで必要です。
			InitializeComponent();

			//この位置に初期化を追加します。
			this.GotFocus += new System.EventHandler(WjDataGrid_GotFocus);

		   // The owner must fill this with ListBox values keyed "0", "1" and so on from
		   // ColumnNumber.ToString(). The handlers read the entry directly, so every column
		   // reached while ListShow is nonzero needs one.
		   HshList = new System.Collections.Hashtable();

			// Repeats the field initializers, so a new grid starts with no list mode and no
			// recorded scroll position.
			LeftOrRight = 0;
			ListShow = 0;
			ListGotoCell = false;
			HScrollPos = 0;
			OnlySelect = false;

		}

		//カラムの総数を取得する為に使用
		private System.Windows.Forms.GridColumnStylesCollection GridColStyles;

		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form デザイナで生成されたコード
		//デザイナ サポートに必要なメソッドです。
		//このメソッドの内容をコード エディタで変更しないでください。
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Runs before the grid's own key handling; returning true consumes the key, while break
		/// falls through to base.ProcessCmdKey so the grid still acts on it.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			const int WM_KEYDOWN = 0x100;
			const int WM_SYSKEYDOWN = 0x104;

			// Only WM_KEYDOWN and WM_SYSKEYDOWN are examined; other messages go straight to the
			// base handler.
			if ((msg.Msg == WM_KEYDOWN | msg.Msg == WM_SYSKEYDOWN))
			{
				switch (keyData)
				{
					case System.Windows.Forms.Keys.Down:
						LeftOrRight = 0;

						// With ListShow 1, the first Down focuses the visible list and later Downs
						// advance its selection, stopping at the last item. The key is consumed so
						// the grid row does not change.
						if ((ListShow == 1))
						{
							if ((((System.Windows.Forms.Control) this.HshList[CurrentCell.ColumnNumber.ToString()]).Visible))
							{
								System.Windows.Forms.ListBox ListBoxDown = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
								if ((!ListBoxDown.Focused))
								{
									ListBoxDown.Focus();
								}
								else
								{
									if ((ListBoxDown.SelectedIndex < (ListBoxDown.Items.Count - 1)))
									{
										ListBoxDown.SelectedIndex = (ListBoxDown.SelectedIndex + 1);
									}
								}
								return true;
							}
						}

						// With ListShow -1, Down walks back toward the grid. At the last item it
						// clears the selection and refocuses the grid only if ListGotoCell is set;
						// otherwise the key is simply swallowed.
						if ((ListShow == -1))
						{
							if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused))
							{
								System.Windows.Forms.ListBox ListBoxDown = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
								if ((ListBoxDown.SelectedIndex < (ListBoxDown.Items.Count - 1)))
								{
									ListBoxDown.SelectedIndex = (ListBoxDown.SelectedIndex + 1);
								}
								else
								{
									if ((ListGotoCell))
									{
										//コントロールの選択を解除
										ListBoxDown.SelectedIndex = -1;
										//グリッドコントロールにフォーカスを移す
										this.Focus();
									}
								}
								return true;
							}
						}
						break;

					case System.Windows.Forms.Keys.Up:
						LeftOrRight = 0;

						// Up mirrors Down with the directions swapped; at the top the selection is
						// held at 0, and an index of -1 (nothing selected) also becomes 0.
						if ((ListShow == -1))
						{
							if ((((System.Windows.Forms.Control) this.HshList[CurrentCell.ColumnNumber.ToString()]).Visible))
							{
								System.Windows.Forms.ListBox ListBoxUp = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
								if ((!ListBoxUp.Focused))
								{
									ListBoxUp.Focus();
								}
								else
								{
									if ((ListBoxUp.SelectedIndex > 0))
									{
										ListBoxUp.SelectedIndex = (ListBoxUp.SelectedIndex - 1);
									}
									else
									{
										ListBoxUp.SelectedIndex = 0;
									}
								}
								return true;
							}
						}

						if ((ListShow == 1))
						{
							if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused))
							{
								System.Windows.Forms.ListBox ListBoxUp = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
								if ((ListBoxUp.SelectedIndex > 0))
								{
									ListBoxUp.SelectedIndex = (ListBoxUp.SelectedIndex - 1);
								}
								else
								{
									if ((ListGotoCell))
									{
										//コントロールの選択を解除
										ListBoxUp.SelectedIndex = -1;
										//グリッドコントロールにフォーカスを移す
										this.Focus();
									}
								}
								return true;
							}
						}
						break;

					case System.Windows.Forms.Keys.Right:

						LeftOrRight = 1;

						// The column styles are taken from TableStyles[0] on the first Right press
						// and reused on every later press.
						if ((GridColStyles == null))
						{
							//カラムの総数を取得するために設定
							GridColStyles = this.TableStyles[0].GridColumnStyles;
						}
						// Right in the last column is consumed so the cell does not move; for
						// example, column 4 of 5 gives 4 >= 4. Hidden columns count toward this
						// total.
						if ((CurrentCell.ColumnNumber >= (GridColStyles.Count - 1)))
						{
							//最終列で右矢印を押した場合,それ以上移動させない
							return true;
						}

						break;

					case System.Windows.Forms.Keys.Left:

						LeftOrRight = -1;

						// Left in column 0 is consumed the same way.
						if ((CurrentCell.ColumnNumber <= 0))
						{
							//一列目で左矢印を押した場合,それ以上移動させない
							return true;
						}

						break;

					case System.Windows.Forms.Keys.Return:

						// Return never reaches the base handler. It sends F16 through KB.Send when
						// the column's list has focus, and a synthesized Right key press
						// otherwise.
						if (0 != ListShow)
						{
							if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused))
							{
								KB.Send((byte) Keys.F16);
							}
							else
							{
								KB.Send((byte) Keys.Right);
							}
						}
						else
						{
							//OFFの状態で”Return”を押下した場合の処理
							KB.Send((byte) Keys.Right);
						}

						return true;

					//shift+up
					case (Keys.Up | Keys.Shift):

						// When ListShow is 1 and the list has focus, Shift+Up sends F2 and is
						// consumed. In any other nonzero ListShow case it unselects the current
						// row and lets the grid handle the key.
						if (0 != ListShow)
						{
							if ((1 == ListShow))
							{
								if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused))
								{
									KB.Send((byte) Keys.F2);
									return true;
								}
							}

							UnSelect(CurrentRowIndex);
						}
						break;

					//shift+down
					case (Keys.Down | Keys.Shift):

						// Shift+Down mirrors Shift+Up, with the F2 case tied to ListShow -1.
						if (0 != ListShow)
						{
							if ((-1 == ListShow))
							{
								if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused))
								{
									KB.Send((byte) Keys.F2);
									return true;
								}
							}

							UnSelect(CurrentRowIndex);
						}
						break;

					case (Keys.D0 | Keys.Control):

						if (0 != ListShow)
						{
							// Hides the focused list and sets ListShow to 0, turning list mode
							// off; the key still goes on to the base handler.
							if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused))
							{
						  System.Windows.Forms.Control ListBoxHide = ((System.Windows.Forms.ListBox)this.HshList[this.CurrentCell.ColumnNumber.ToString()]);
						  ListBoxHide.Visible = false;
								ListShow = 0;
							}
						}
						break;

					// Tab and Shift+Tab only record the direction in LeftOrRight, as Right and
					// Left do, and leave the move itself to the grid.
					case System.Windows.Forms.Keys.Tab:
						LeftOrRight = 1;
						break;
					case (Keys.Tab | Keys.Shift):
						LeftOrRight = -1;
						break;

					case Keys.Delete:

						// Unselects the current row before the grid processes Delete.
						UnSelect(CurrentRowIndex);
						break;

					default:
						//上記以外のキー
						LeftOrRight = 0;
						break;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
			
		}

		//標準の右矢印動作ではカーソル移動しない場合がある為,
		//表示中の次(前)のカラムへ移動する処理を下記に置いておく(以下２件).
		public void SetNextCell()
		{
			int CurrenCol = CurrentCell.ColumnNumber;
			string TableName = ((System.Data.DataView) this.DataSource).Table.TableName;
			System.Windows.Forms.GridColumnStylesCollection Styles = this.TableStyles[TableName].GridColumnStyles;
			int ColCount = Styles.Count;

			// Scans right from the next column and stops at the first one with positive Width,
			// skipping hidden zero-width columns. From column 1 with columns 2 and 3 at width 0,
			// it lands on column 4; if no visible column is found, the cell stays put.
			for (int ColNum = CurrenCol + 1; ColNum <= (ColCount - 1); ColNum++)
			{
				System.Windows.Forms.DataGridColumnStyle Style = Styles[ColNum];
				if (0 < (Style.Width))
				{
					this.CurrentCell = new System.Windows.Forms.DataGridCell(CurrentRowIndex, ColNum);
					break;
				}
			}
			//エディットのフォーカスを戻す.
			LeftOrRight = 0;
			// LeftOrRight is cleared and the grid refocused whether or not the cell moved.
			this.Focus();
		}

		public void SetPrevCell()
		{
			int CurrenCol = CurrentCell.ColumnNumber;

			//0カラム目では何もしない.
			if (CurrenCol == 0)
			{
				return;
			}
			string TableName = ((System.Data.DataView) this.DataSource).Table.TableName;
			System.Windows.Forms.GridColumnStylesCollection Styles = this.TableStyles[TableName].GridColumnStyles;
			int ColCount = Styles.Count;

			// Scans left in the same way; column 0 has already returned before DataSource is read.
			for (int ColNum = CurrenCol - 1; ColNum >= 0; ColNum--)
			{
				System.Windows.Forms.DataGridColumnStyle Style = Styles[ColNum];
				if (0 < (Style.Width))
				{
					this.CurrentCell = new System.Windows.Forms.DataGridCell(CurrentRowIndex, ColNum);
					break;
				}
			}
			//エディットのフォーカスを戻す.
			LeftOrRight = 0;
			this.Focus();
		}

		//削除等で,上下のリスト選択項目をSelectするため【Control + up or down】
		public object ControlUp()
		{
			// Works like the Up key but returns true when it handled the move and null otherwise.
			// Unlike the key, a single call both focuses the list and moves the selection.
			if (ListShow == -1)
			{
				if (((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Visible)
				{
					System.Windows.Forms.ListBox ListBoxUp = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
					if ((!ListBoxUp.Focused))
					{
						ListBoxUp.Focus();
					}
					if ((ListBoxUp.SelectedIndex > 0))
					{
						 ListBoxUp.SelectedIndex = (ListBoxUp.SelectedIndex - 1);
					}
					return true;
				}
			}

			// At the top item this refocuses the grid without clearing the selection and without
			// checking ListGotoCell.
			if (ListShow == 1)
			{
				if (((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused)
				{
					System.Windows.Forms.ListBox ListBoxUp = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
					if ((ListBoxUp.SelectedIndex > 0))
					{
						ListBoxUp.SelectedIndex = (ListBoxUp.SelectedIndex - 1);
					}
					else
					{
						this.Focus();
					}
					return true;
				}
			}
			return null;
		}

		public object ControlDown()
		{
			// Mirrors ControlUp. ListShow 1 focuses the list and advances the selection, and
			// ListShow -1 at the last item hands focus back to the grid.
			if ((ListShow == 1))
			{
				if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Visible))
				{
					System.Windows.Forms.ListBox ListBoxDown = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
					if ((!ListBoxDown.Focused))
					{
						ListBoxDown.Focus();
					}
					if ((ListBoxDown.SelectedIndex < (ListBoxDown.Items.Count - 1)))
					{
						ListBoxDown.SelectedIndex = (ListBoxDown.SelectedIndex + 1);
					}
					return true;
				}
			}

			if ((ListShow == -1))
			{
				if ((((System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()]).Focused))
				{
					System.Windows.Forms.ListBox ListBoxDown = (System.Windows.Forms.ListBox) this.HshList[CurrentCell.ColumnNumber.ToString()];
					if ((ListBoxDown.SelectedIndex < (ListBoxDown.Items.Count - 1)))
					{
						ListBoxDown.SelectedIndex = (ListBoxDown.SelectedIndex + 1);
					}
					else
					{
						this.Focus();
					}
					return true;
				}
			}

			return null;
		}

		private void WjDataGrid_GotFocus(object sender, System.EventArgs e)
		{
		}
	}
}
